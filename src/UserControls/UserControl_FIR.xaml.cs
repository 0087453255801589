/*
 * Shows and edits the FIR coefficients of the current input channel. On load it takes the channel
 * record from Clipboard.getCHInput and fills firInfo, either from demo data in test mode or by
 * querying the device over UDP and polling QuanJu.Copy_FIR; setCHData then copies firInfo and the
 * bypass flag into the controls. Import parses a text file of 128-512 numbers, pads it to 512 taps
 * and sends it with an optional 32-byte name, updating firInfo only after the send is confirmed.
 * Export writes firInfo.Data one value per line, and delete resets the channel to a unit impulse.
 * During every device exchange UDP.isRefresh is cleared and the control is disabled, and both are
 * restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using Microsoft.Win32;
using System.Text;
using System.Windows.Threading;
using Struct_test;

namespace 上位机控制程序1.UserControls
{
    /// <summary>
    /// UserControl_FIR.xaml 的交互逻辑
    /// </summary>
    public partial class UserControl_FIR : UserControl
    {
        //读取资源文件
        ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];

        /// <summary>
        /// Channel index used in every FIR command. The initial 2 is replaced by
        /// QuanJu.This_TONGDAO when the control loads.
        /// </summary>
        public int TD = 2;

        /// <summary>
        /// Built for the channel that is current when the control is constructed. setFIRData
        /// refills it on load, import and delete, and setCHData reads it for display.
        /// </summary>
        FIRInfo firInfo = new FIRInfo(QuanJu.This_TONGDAO);

        /// <summary>
        /// Coefficients parsed by ReadFIR_file; null means the last read was cancelled or failed.
        /// </summary>
        float[] new_fir;

        /// <summary>
        /// Channel record whose fir_Bypass backs the bypass check box.
        /// </summary>
        Channels ch_in;

        private string danwei = "taps";

        public UserControl_FIR()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 加载完成
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Uesr.IsSpecificDevice())
            {
                bt_export.Visibility = Visibility.Collapsed;
            }
            if (Uesr.IsFentetro_Software())
            {
                bt_delete.Visibility = Visibility.Visible;
            }
            // TD and ch_in must be set before getDeviceData, which sends TD in its query, and
            // before setCHData, which reads ch_in.
            TD = QuanJu.This_TONGDAO;
            ch_in = null;
            ch_in = Clipboard.getCHInput(TD);
            getDeviceData();
            setCHData();
        }

        private void Ck_bypass_Click(object sender, RoutedEventArgs e)
        {
            // Stores the check state straight into ch_in; nothing is sent to the device here.
            ch_in.fir_Bypass = Ck_bypass.IsChecked.Value;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // A resource reference is used so the Tag follows the "Disable" resource if it
            // changes; unchecking switches it to "Enable".
            ck.SetResourceReference(FrameworkElement.TagProperty, "Disable");
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ck.SetResourceReference(FrameworkElement.TagProperty, "Enable");
        }

        /// <summary>
        /// 获取设备数据
        /// </summary>
        private void getDeviceData()
        {
            // The control stays disabled for the whole exchange, so no other action can start
            // while the reply is awaited.
            this.IsEnabled = false;
            if (QuanJu.TestFalge)
            {
                // Test mode takes coefficients and name from DemoData and never touches the
                // network.
                string name = Clipboard.BytestoString(DemoData.getDemo_FIRName(TD));
                firInfo.setFIRData(DemoData.getDemo_FIR(TD), name, true);
            }
            else
            {
                //标识：禁止刷新
                上位机控制程序1.Udp.UDP.isRefresh = false;
                //清空数据准备接收
                MainWindow.Sleep(20);
                //发送获取指令
                try
                {
                    UDP.SendStruct(Struct_test.Gongneng.这是FIR滤波器部分, Struct_test.Responsed.询问, (byte)TD, Struct_test.in_out_flag.输入, 0, null);
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex);
                }
                int num = 0;
                // Copy_FIR is cleared so that the loop below ends only once it has been set again.
                QuanJu.Copy_FIR = null;
                QuanJu.Copy_FIRName = "";
                // Poll limit in 20 ms steps: 200 tries is about 4 s, and 400 (about 8 s) when
                // UDP.Rs485 is in use. If no reply arrives, Copy_FIR stays null and is passed on
                // as is.
                int size_ = 200;
                if (UDP.Rs485.isUse)
                {
                    size_ = 400;
                }
                do
                {
                    MainWindow.Sleep(20);
                    num++;
                }
                while (QuanJu.Copy_FIR == null && num < size_);
                //传入数据，更新UI
                bool isRS485 = false;
                if(QuanJu.Copy_FIR_bs != null)
                {
                    // 4 * 512 + 32 = 2080 bytes, which is 512 four-byte values plus a 32-byte
                    // block: the same layout sendFIRdata sends when a name is included.
                    isRS485 = (QuanJu.Copy_FIR_bs.Length == 4 * 512 + 32);
                }
                firInfo.setFIRData(QuanJu.Copy_FIR, QuanJu.Copy_FIRName, isRS485);
                //标识：开启刷新
                上位机控制程序1.Udp.UDP.isRefresh = true;
            }
            this.IsEnabled = true;
        }

        /// <summary>
        /// 点击导入按钮
        /// </summary>
        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            // Cleared first, so a cancelled or failed read shows up as new_fir still being null;
            // the returned name itself is not checked.
            new_fir = null;
            string name = ReadFIR_file();
            if(new_fir == null)
            {
                return;
            }
            // Drops the extension, so "lowpass.txt" becomes "lowpass".
            name = name.Remove(name.LastIndexOf("."));
            if (QuanJu.TestFalge)
            {
                DemoData.setDemo_FIR(TD, new_fir, name);
                MainWindow.TipMessage(2, (string)dic["successfully"]);
                firInfo.setFIRData(new_fir, name);
                setCHData();
            }
            else
            {
                this.IsEnabled = false;
                //标识：禁止刷新
                上位机控制程序1.Udp.UDP.isRefresh = false;
                MainWindow.Sleep(20);
                //发送获取指令
                float[] fir = new float[512];
                // The device always takes 512 taps. Shorter files are copied to the front and the
                // rest stays zero; for example, 300 taps leave indices 300-511 at 0.
                for (int i = 0; i < new_fir.Length; i++)
                {
                    fir[i] = new_fir[i];
                }
                // Reset before sending so that waitSendSuccess reports only this transfer's
                // outcome.
                UDP.isSendSuccess = false;
                string last_name = sendFIRdata(fir, name);
                UDP_tool.waitSendSuccess(4);
                //传入数据，更新UI
                if (UDP.isSendSuccess)
                {
                    MainWindow.TipMessage(2, (string)dic["successfully"]);
                    // firInfo is updated only on success, using the name actually sent. That name
                    // may be shortened to fit 32 bytes, or empty when the device has no name
                    // field.
                    firInfo.setFIRData(new_fir, last_name);
                    setCHData();
                }
                else
                {
                    MainWindow.TipMessage(1, (string)dic["failure"]);
                }
                this.IsEnabled = true;
                //标识：开启刷新
                上位机控制程序1.Udp.UDP.isRefresh = true;
            }
        }

        /// <summary>
        /// 点击导出按钮
        /// </summary>
        private void bt_export_Click(object sender, RoutedEventArgs e)
        {
            // Export does nothing while firInfo is not enabled.
            if (firInfo.isEnable)
            {
                ExportFIR_file();
            }
        }

        /// <summary>
        /// 点击删除按钮
        /// </summary>
        private void bt_delete_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation first; declining leaves both device and display unchanged.
            if (!MainWindow.Show_isokWindow((string)FindResource("tip_to_remove")))
            {
                return;
            }
            UDP.SendStruct(Gongneng.这是FIR滤波器部分, Responsed.删除FIR, (byte)TD, in_out_flag.输入, 0, null);
            // No reply is checked; after a fixed 200 ms wait the display is reset locally.
            MainWindow.Sleep(200);
            float[] fir = new float[512];
            // A first tap of 1 with all others 0 is a unit impulse, which passes the signal
            // unchanged. The display shows this with no name after a delete.
            fir[0] = 1;

            firInfo.setFIRData(fir, "", true);
            setCHData();
        }


        //读取FIR文件
        public string ReadFIR_file()
        {
            OpenFileDialog tidaiYSxj_file = new OpenFileDialog();
            tidaiYSxj_file.Filter = "(*.xls,*.text,*.csv)|*.xls;*.txt;*.csv";
            if (tidaiYSxj_file.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(tidaiYSxj_file.FileName, System.Text.Encoding.Default))
                    {
                        string file_name = tidaiYSxj_file.SafeFileName;

                        string content;
                        List<float> filterData_list = new List<float>();

                        float t = 2;
                        int lines = 0;//空行数
                        // Each line keeps only its last field: the text after the last space or,
                        // if there is no space, after the first comma. So "1,0.25" gives "0.25"
                        // and "3 0.5" gives "0.5". Lines that do not parse as a float, such as
                        // headers, are skipped; parsing follows the current culture.
                        while ((content = sr.ReadLine()) != null)
                        {
                            if (content.LastIndexOf(" ") > -1)
                            {
                                content = content.Substring(content.LastIndexOf(" ") + 1, content.Length - content.LastIndexOf(" ") - 1);
                            }
                            else if(content.IndexOf(",") > -1)
                            {
                                content = content.Substring(content.IndexOf(",") + 1, content.Length - content.IndexOf(",") - 1);
                            }
                            if (float.TryParse(content, out t))
                            {
                                lines++;
                                filterData_list.Add(t);
                            }
                        }
                        // Accepts 128 to 512 values. Any other count shows the Read_failure
                        // message and falls through to return "Null", with new_fir left null.
                        if (lines <= 512 && lines >= 128)
                        {
                            new_fir = filterData_list.ToArray();
                            return file_name;
                        }
                        else
                        {
                            ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
                            MainWindow.TipMessage(1, (string)dic["Read_failure"]);
                        }
                    }
                }
                catch (Exception e)
                {
                    ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
                    // Any read error is shown as its exception message.
                    MainWindow.TipMessage(1, e.Message);
                }
            }
            return "Null";
        }

        /// <summary>
        /// 更新界面ui
        /// </summary>
        public void setCHData()
        {
            // The name row is shown only when firInfo reports that the device's FIR block carries
            // a name.
            if (firInfo.isHasName)
            {
                SP_FName.Visibility = Visibility.Visible;
            }
            else
            {
                SP_FName.Visibility = Visibility.Collapsed;
            }
            Ck_bypass.IsChecked = ch_in.fir_Bypass;
            device_order.Content = firInfo.Order + danwei;
            device_name.Text = firInfo.Name;
            bt_import.IsEnabled = firInfo.isEnable;
            bt_export.IsEnabled = firInfo.isEnable;
            // The delay is half the tap count in samples at 48 kHz, rounded to 0.01 ms; for
            // example, 512 taps give 256 / 48000 s = 5.33 ms.
            delay.Content = Math.Round(firInfo.Order / 2.0 / 48000 * 1000, 2) + "ms";
        }


        /// <summary>
        /// 发送FIR数据
        /// </summary>
        private string sendFIRdata(float[] fir, string name)
        {
            // The link number for this channel's FIR is sent along with the data.
            int link_num1 = LinkFunction.getLinkNum(LinkFunction.LinkName.link_FIR, TD);
            if (firInfo.isHasName)
            {
                //暂时数据发送为32字节要求
                byte[] name_bytee = Encoding.Default.GetBytes(name);
                // Characters are trimmed from the end until the encoded name fits in 32 bytes,
                // then the bytes are zero-padded to exactly 32. A 40-character ASCII name keeps
                // its first 32 characters.
                while (name_bytee.Length > 32)
                {
                    name = name.Remove(name.Length - 1);
                    name_bytee = Encoding.Default.GetBytes(name);
                }
                if (name_bytee.Length < 32)
                {
                    name_bytee = 上位机控制程序1.Udp.UDP_tool.byteMerger(name_bytee, new byte[32 - name_bytee.Length]);
                }
                UDP.SendStruct(Gongneng.这是FIR滤波器部分, (byte)TD, in_out_flag.输入, link_num1, new FIR_DATA { fir_data = fir, fir_name = name_bytee });
                return name;
            }
            else
            {
                // Without a name field only the 512 taps are sent, and an empty name is returned.
                UDP.SendStruct(Gongneng.这是FIR滤波器部分, (byte)TD, in_out_flag.输入, link_num1, new FIR_DATA512 { fir_data = fir });
            }
            return "";
        }

        #region FIR独奏数据导出导入
        /// <summary>
        /// 导出FIR文件
        /// </summary>
        public void ExportFIR_file()
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Title = "Save FIR Files";
            saveFileDialog1.DefaultExt = "txt";
            saveFileDialog1.Filter = "(*.txt)|*.txt";
            saveFileDialog1.FilterIndex = 1;
            // Offers the current name as the file name when the device keeps names.
            if (firInfo.isHasName)
            {
                saveFileDialog1.FileName = firInfo.Name;
            }
            saveFileDialog1.RestoreDirectory = true;
            float[] temp = firInfo.Data;
            try
            {
                if (saveFileDialog1.ShowDialog().Value)
                {
                    // FileMode.Create overwrites an existing file, and the StreamWriter closes the
                    // stream when it is disposed.
                    var fs = new FileStream(saveFileDialog1.FileName, FileMode.Create);
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        // Writes one value per line in default float format; ReadFIR_file accepts
                        // this same one-column layout.
                        foreach(float c in temp)
                        {
                            float s = (float)c;
                            sw.WriteLine(s);
                        }
                        sw.Close();
                        UDP_tool.showTip(TipIndex.export, true);
                    }
                }
            }
            catch
            {
                // Any exception during the save shows the File_opened message.
                MainWindow.TipMessage(1, (string)dic["File_opened"]);
            }
        }
        #endregion

        private void bt_setting_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal window over the current coefficients; the call returns when that
            // window closes.
            new FIR_Window() { data = firInfo.Data }.ShowDialog();
        }
    }
}
