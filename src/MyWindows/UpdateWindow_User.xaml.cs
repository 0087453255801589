/*
 * Guides a firmware update for one device. openFile loads a .bin file into bs and enables the
 * update button. setVersion asks the device for its version text over UDP, and VN_change rewrites
 * that text into the name that matches the chosen file. SendTip then reports the outcome and
 * closes the window. questVersion clears UDP.Version before each request so that setVersion and
 * ResendName can poll it until a reply fills it in; init must run before the window loads, because
 * Window_Loaded copies the stored device name into its label.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using 上位机控制程序1.Udp;
using Microsoft.Win32;
using System.IO;
using System.Windows.Threading;
using 上位机控制程序1.Variable;
namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// UpdateWindow_User.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateWindow_User : Window
    {
        // Button_Click_1, Button_Click_4, sendUpdate, sendName, init(Device_Info) and the WEB upload
        // stand in UpdateWindow_User.Upload.cs.
        /// <summary>
        /// Raw bytes of the chosen .bin file. It is null until a file has been read, and sendUpdate
        /// does nothing while it is null.
        /// </summary>
        private byte[] bs = null;
        /// <summary>
        /// Device version text from setVersion, later rewritten in place by VN_change; ResendName
        /// parses the same text, so it depends on setVersion having filled it.
        /// </summary>
        private string name = "";
        /// <summary>
        /// Name given to init and shown by Window_Loaded; it stays empty if init was not called
        /// first.
        /// </summary>
        private string Device_names = "";
        /// <summary>
        /// Read by sendOldName, which returns false while it is null.
        /// </summary>
        private Device_Info UpdatedDevice;
        public UpdateWindow_User()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        /// <summary>
        /// 关闭更新窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Mouse按下则移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        /// <summary>
        /// 绑定设备名称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once when the window loads, so a later call to init does not change the label.
            device_name.Content = Device_names;
        }
        /// <summary>
        /// 打开文件
        /// </summary>
        public void openFile()
        {
            OpenFileDialog openFiles = new OpenFileDialog();
            openFiles.Filter = "(*.bin)|*.bin";
            if (openFiles.ShowDialog() == true)
            {
                try
                {
                    // The StreamReader only supplies the file stream; the bytes are read raw
                    // through BinaryReader, so the encoding argument has no effect on bs.
                    using (StreamReader streamReader = new StreamReader(openFiles.FileName, System.Text.Encoding.Default))
                    {

                        BinaryReader binaryReader = new BinaryReader(streamReader.BaseStream);
                        // Reads the whole file in one call, e.g. a 70,000-byte file yields a
                        // 70,000-element bs.
                        bs = binaryReader.ReadBytes((int)streamReader.BaseStream.Length);
                        binaryReader.Close();
                        streamReader.Close();
                        file_name.Content = openFiles.SafeFileName;
                        // The update button is enabled only after a successful read; on a failed
                        // read bs is cleared and the button keeps its earlier state.
                        Bt_update.IsEnabled = true;
                    }
                }
                catch
                {
                    bs = null;
                }

            }
        }
        /// <summary>
        /// 查询DRV版本号
        /// </summary>
        private void questVersion()
        {
            Struct_test.structHeader strh = new Struct_test.structHeader();
            strh.Status_code = (byte)0x2;
            strh.Function_code = (byte)0x1C;
            // Clearing UDP.Version before sending lets callers poll it for a non-empty value that
            // marks the reply.
            UDP.Version = "";
            UDP.send(strh, null);           //获取版本
        }

        //发送升级指令（长度和总数）
        public void sendLenth(int maxPack_Count, int LastPack_lenth)
        {
            // Packet count and last-packet length are cast to short, so values above 32767 wrap to
            // negative numbers.
            Struct_test.Receive_zhenma zhenma = new Struct_test.Receive_zhenma();
            zhenma.re_zhenma_lastbyt_lenth = (short)LastPack_lenth;
            zhenma.re_zhenma_max_length = (short)maxPack_Count;
            Struct_test.structHeader head = new Struct_test.structHeader();
            head.Status_code = (byte)0x1;
            head.Function_code = (byte)UDP_CommunitionId.UpdateLength;
            UDP.send(head, zhenma);
        }
        private bool sendOldName()
        {
            if (UpdatedDevice == null)
                return false;
            if ((Uesr.IsIAG_Software()) && UpdatedDevice.FlowNum == "B" && UpdatedDevice.V_num != 118)
            {
                int vn = UpdatedDevice.V_num;
            }
            return false;
        }
        private void ResendName()
        {
            // The length guard keeps the fixed-index Substring calls in range: index 5 is taken as
            // the rank character and indexes 12 to 14 as a three-digit number, e.g. 118 passes the
            // vn > 116 test, while a non-numeric field leaves vn at 0.
            if (name.Length > 15)
            {
                string rank = name.Substring(5, 1);
                string str_vn = name.Substring(0xc, 3);
                int vn = 0;
                Int32.TryParse(str_vn, out vn);
                if (vn > 116 || rank.Equals("D") || rank.Equals("h"))
                {
                    int step = 0;
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        la_tip.Content = (string)FindResource("Restarting");
                        la_tip.Visibility = Visibility.Visible;
                    }), DispatcherPriority.Send);
                    // Requests the version once per second until a reply arrives or 15 requests
                    // have gone out, about 15 seconds at most; only the label changes go through
                    // the dispatcher, so this loop blocks the calling thread.
                    do
                    {
                        step++;
                        questVersion();
                        Thread.Sleep(1000);

                    } while (UDP.Version == "" && step < 15);

                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        la_tip.Content = "";
                        la_tip.Visibility = Visibility.Collapsed;
                    }), DispatcherPriority.Send);

                    // step reaches 15 both when every attempt fails and when the reply only
                    // arrives after the fifteenth request, and in both cases sendName is skipped.
                    if (step < 15)
                        sendName();
                }
            }
        }
        /// <summary>
        /// 查询版本号，并根据文件名生产对应产品版本号
        /// </summary>
        /// <returns></returns>
        private bool setVersion()
        {
            // name is cleared first so that a missing reply leaves it empty and the length test
            // below returns false.
            name = "";
            questVersion();
            // Polls UDP.Version up to 100 times with MainWindow.Sleep(10) between polls and keeps
            // the first non-empty reply.
            for (int i = 0; i < 100; i++)
            {
                MainWindow.Sleep(10);
                if (UDP.Version != "")
                {
                    name = UDP.Version;
                    break;
                }

            }


            if (name.Length > 15)
            {
                // file_name holds the SafeFileName set by openFile, so the chosen .bin file's own
                // name supplies the target version.
                string fileVN = file_name.Content.ToString();
                return VN_change(fileVN);
            }
            return false;
        }
        private bool VN_change(string fileVN)
        {
            // The file name must have at least 16 characters and a hyphen at index 8, which the
            // Substring calls below rely on.
            if (fileVN.Length < 16 || (fileVN.Substring(8, 1).Equals("-") == false))
                return false;
            int code = Char.ConvertToUtf32(name, 5);
            // A hyphen at index 8 of the device text means it already has the file-name layout;
            // otherwise the else branch reshapes it into that layout first.
            bool isConverted = name.Substring(8, 1).Equals("-");

            if (isConverted)
            {
                // Characters 3 and 5 must match between device and file, and the three digits at 9
                // to 11 are compared as numbers, e.g. device 105 with file 107 goes on, device 107
                // with file 105 returns false, and equal numbers go on.
                if (name.Substring(3, 1) != fileVN.Substring(3, 1) ||
                    name.Substring(5, 1) != fileVN.Substring(5, 1))
                {
                    return false;
                }
                string nameVer = name.Substring(9, 3);
                string fileVer = fileVN.Substring(9, 3);
                int nameVerNum, fileVerNum;
                if (int.TryParse(nameVer, out nameVerNum) && int.TryParse(fileVer, out fileVerNum))
                {
                    //文件版本小于设备版本，返回。
                    if (fileVerNum < nameVerNum)
                        return false;
                }
                else
                {
                    return false;
                }
                // string.Replace swaps every occurrence of the device's six characters at 9 to 14
                // for the file's, which puts the file's version into name.
                name = name.Replace(name.Substring(9, 6), fileVN.Substring(9, 6));
            }
            else
            {
                // code is the UTF-32 value of name[5]; 57 or less covers the digits, and then
                // characters 5 and 2 are dropped and B0 is inserted at 5, keeping the length
                // unchanged.
                if (code <= 57)
                {
                    name = name.Remove(5, 1);
                    name = name.Remove(2, 1);
                    name = name.Insert(5, "B0");
                }
                // Dropping two characters at 6 and inserting -0 at 8 keeps the length and leaves
                // the hyphen at index 8 that the converted branch tests for.
                name = name.Remove(6, 2);
                name = name.Insert(8, "-0");
                name = name.Replace(name.Substring(9, 6), fileVN.Substring(9, 6));

            }
            return true;
        }
        /// <summary>
        /// 升级后提示
        /// </summary>
        /// <param name="pack_step"></param>
        /// <param name="maxPack_Count"></param>
        private void SendTip(int pack_step, int maxPack_Count)
        {
            // MergedDictionaries[0] must exist and hold these keys, as the cast lookups here
            // require.
            ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
            la_tip.Visibility = Visibility.Visible;
            string str = (string)dic["export_successful"];

            // A UDP.retryStep of -1 takes precedence over the packet count; otherwise pack_step
            // beyond maxPack_Count means every packet went through, e.g. 5 after a 4-packet file,
            // and anything lower is reported as a failure with message type 1.
            if (UDP.retryStep == -1)
            {
                str = (string)dic["Its_the_latest_version"];
                la_tip.Content = str;
                MainWindow.TipMessage(0, str);
            }
            else if (pack_step > maxPack_Count)
            {
                str = (string)dic["Update_successfully"];
                la_tip.Content = str;
                MainWindow.TipMessage(0, str);
            }
            else
            {
                str = (string)dic["Update_failed"];
                la_tip.Content = str;
                MainWindow.TipMessage(1, str);
            }
            // Restores the first two rows and collapses the third before re-enabling and closing
            // the window.
            gd_update.RowDefinitions[0x0].Height = new GridLength(1, GridUnitType.Star);
            gd_update.RowDefinitions[0x1].Height = new GridLength(1, GridUnitType.Star);
            gd_update.RowDefinitions[0x2].Height = new GridLength(0);
            this.IsEnabled = true;
            Close();
        }
        public void init(string ip,string Name)
        {
         // Sets the UDP target address; the name is only stored here and shown when the window
         // loads.
         UDP.setSendIP(ip);           
            Device_names = Name;
        }
    }
}
