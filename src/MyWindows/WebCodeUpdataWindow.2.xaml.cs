/*
 * Reads a text file holding up to four brace-delimited, comma-separated number lists, turns each
 * list into a byte array, and uploads the arrays over UDP to a device chosen from a refreshed IP
 * list. openFile fills bs1 to bs4 from those blocks. sendWebCode then starts a thread that sends
 * each block as numbered 2048-byte packets. After each packet it polls Udp.UDP.isSendSuccess for
 * an acknowledgment. The window is disabled during the upload, and the UI thread later re-enables
 * it, shows the result and refreshes the IP list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// WebCodeUpdataWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WebCodeUpdataWindow : Window
    {

        /// <summary>
        /// Segments 0 to 3 of the upload, filled in the order their brace blocks appear in the
        /// file; null means the block was not read, and sendWebCode stops at the first null one.
        /// </summary>
        private byte[] bs1;
        private byte[] bs2;
        private byte[] bs3;
        private byte[] bs4;
        public byte[] bs = new byte[1538];
        public string name = "";
        public WebCodeUpdataWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

        }
        private void window_mouseleftbuttondown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Button_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void ButtonOpen_Click(object sender, RoutedEventArgs e)
        {
            // Clearing every buffer first means a cancelled dialog, or a file without LoginHTML,
            // leaves bs1 and bs2 null, so sendWebCode returns without sending anything.
            this.bs = null;
            this.bs1 = null;
            this.bs2 = null;
            this.bs3 = null;
            this.bs4 = null;
            this.tx_Webflile_name.Text = "";
            openFile();
        }
        public void openFile()
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Filter = "(*.html,*.txt,*.js,*.css)|*.html;*.txt;*.js;*.css";       //只允许选择该类型文件
            if (openFile.ShowDialog() == true)  //如果选择了文件
            {
                try     //读取并保存文件
                {
                    string filename = openFile.FileName;
                    this.tx_Webflile_name.Text = openFile.FileName;
                    string content = File.ReadAllText(filename);
                    // The keywords only decide how many blocks are read; each block is taken from
                    // the next "{...}" in the text, not from the text after its keyword.
                    int posLogin = content.IndexOf("LoginHTML");
                    int posMain = content.IndexOf("MainHTML");
                    int posHTML1 = content.IndexOf("HTML1");
                    int posHTML2 = content.IndexOf("HTML2");
                    if (posLogin < 0)
                    {
                        return;
                    }
                    // With no "{" or "}" the Substring or Remove throws and the catch only logs,
                    // so only the blocks read before that are set.
                    string webcode = content.Substring(content.IndexOf("{") + 1, (content.IndexOf("}") - content.IndexOf("{") - 1));
                    // Removing the block plus its two braces makes the next IndexOf("{") find the
                    // following block, e.g. "A{1,2}B{3}" becomes "AB{3}" after webcode "1,2" is
                    // read.
                    content = content.Remove(content.IndexOf("{"), webcode.Length + 2);
                    bs1 = ExtractBytes(webcode);
                    // A keyword counts only when it is found past index 0.
                    if (posMain > 0)
                    {
                        webcode = content.Substring(content.IndexOf("{") + 1, (content.IndexOf("}") - content.IndexOf("{") - 1));
                        content = content.Remove(content.IndexOf("{"), webcode.Length + 2);
                        bs2 = ExtractBytes(webcode);
                    }
                    if (posHTML1 > 0)
                    {
                        webcode = content.Substring(content.IndexOf("{") + 1, (content.IndexOf("}") - content.IndexOf("{") - 1));
                        content = content.Remove(content.IndexOf("{"), webcode.Length + 2);
                        bs3 = ExtractBytes(webcode);
                    }
                    if (posHTML2 > 0)
                    {
                        webcode = content.Substring(content.IndexOf("{") + 1, (content.IndexOf("}") - content.IndexOf("{") - 1));
                        content = content.Remove(content.IndexOf("{"), webcode.Length + 2);
                        bs4 = ExtractBytes(webcode);
                    }
                }
                catch (Exception error)
                {
                    Console.WriteLine(error.Message);
                }
            }
        }

        /// <summary>
        /// Splits on commas, parses each token as a byte and subtracts 8 with byte wraparound, e.g.
        /// "10,3" gives 2 and 251. A token that fails to parse is logged and keeps b = 0, so it is
        /// stored as 248. An input with no comma yields a one-byte array.
        /// </summary>
        public static byte[] ExtractBytes(string content)
        {
            string[] str = content.Split(',');
            byte[] bs = new byte[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                byte b = 0;
                if (!(byte.TryParse(str[i], out b)))
                {
                    Console.WriteLine(str[i] + "--转换失败");
                }
                bs[i] = (byte)(b - 8);
            }
            return bs;
        }
        private void ButtonIpRefresh_Click(object sender, RoutedEventArgs e)
        {
            refresh_IP();
        }
        /// <summary>
        /// Sends refresh requests over UDP and RS485 and pauses 500 so replies can fill
        /// Udp.UDP.refresh_IP_List. It then rebuilds the combo box from that list and selects the
        /// first entry when there is one.
        /// </summary>
        public void refresh_IP()
        {
            Udp.UDP.Sendrefrash();
            Udp.UDP.Rs485.Sendrefrash_RS485();
            MainWindow.Sleep(500);
            this.cb_IPs.Items.Clear();
            if (Udp.UDP.refresh_IP_List.Count > 0)
            {
                foreach (string i in Udp.UDP.refresh_IP_List)
                {
                    this.cb_IPs.Items.Add(i);
                }
                this.cb_IPs.SelectedIndex = 0;
            }
        }

        private void ButtonUpdata_Click(object sender, RoutedEventArgs e)
        {
            sendWebCode();
            System.Console.WriteLine("代码发送完毕");
        }

        /// <summary>
        /// Pushes the selected combo entry to Udp.UDP as the send target; returns false, and leaves
        /// the target unchanged, when nothing is selected.
        /// </summary>
        private bool setSendIP()
        {
            if (this.cb_IPs.Items.Count > 0 && this.cb_IPs.SelectedIndex != -1)
            {
                string str_ip = (string)this.cb_IPs.SelectedItem;
                Udp.UDP.setSendIP(str_ip);
                return true;
            }
            return false;
        }
        public void sendWebCode()
        {
            // Only bs1 and bs2 are checked here; if bs1 is null the loop below stops at segment 0
            // and no packet is sent.
            if (this.bs1 == null && this.bs2 == null)
            {
                return;
            }
            Struct_test.structHeader hea = new Struct_test.structHeader();
            Struct_test.WebCode_send_data iosD = new Struct_test.WebCode_send_data();
            // The dictionary is fetched here on the UI thread and captured by the worker; its
            // strings are read only inside the later Dispatcher.Invoke.
            ResourceDictionary dic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            hea.Function_code = (byte)Udp.UDP_CommunitionId.WEBCODE;
            hea.Status_code = (byte)1;
            int htmlsendFlag = 0;
            // Switches the layout to the progress row and hides the old result. The window stays
            // disabled until the completion handler restores both.
            this.web_update.RowDefinitions[2].Height = new GridLength(60);
            this.web_update.RowDefinitions[1].Height = new GridLength(0);
            la_tip.Visibility = Visibility.Hidden;
            this.IsEnabled = false;
            Udp.UDP.isRefresh = false;
            setSendIP();
            new System.Threading.Thread(() =>
            {
                //udp
                for (byte i = 0; i < 4; i++)
                {
                    hea.Segment = i;
                    byte[] bs = null;
                    switch (i)
                    {
                        case 0:
                            bs = bs1;
                            break;
                        case 1:
                            bs = bs2;
                            break;
                        case 2:
                            bs = bs3;
                            break;
                        case 3:
                            bs = bs4;
                            break;
                        default:
                            break;
                    }
                    // The first missing segment ends the loop, so a set bs3 is not sent when bs2
                    // is null.
                    if (bs == null)
                    {
                        break;
                    }
                    htmlsendFlag = 0;
                    // Example: 5000 bytes gives 5000 / 2048 = 2 and 5000 % 2048 = 904, so maxCount
                    // becomes 3.
                    int maxCount = bs.Length / 2048;
                    int lastLenth = bs.Length % 2048;
                    if (lastLenth != 0)
                    {
                        maxCount++;
                    }
                    iosD.sum_packets_count = (short)maxCount;
                    Int16 pack_step = 1;

                    // Every packet but the last carries 2048 bytes; the last carries lastLenth
                    // when the length is not a multiple of 2048.
                    int lastcount = 2048;
                    this.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            this.la_maxCount.Content = maxCount;
                            this.la_step.Content = "0";
                            this.sl_Pr.Maximum = maxCount;
                        }
                        ));
                    do
                    {
                        if (pack_step == maxCount && lastLenth != 0)
                        {
                            lastcount = lastLenth;
                        }
                        byte[] sendbyte;
                        // Cuts from offset (pack_step - 1) * 2048. A short last slice is padded
                        // with zeros to 2048, so every packet body has the same size.
                        // packets_lenth carries the real count, e.g. 904 bytes plus 1144 zeros.
                        sendbyte = Udp.UDP_tool.byteCut(bs, (pack_step - 1) * 2048, lastcount);
                        if (sendbyte.Length < 2048)
                        {
                            sendbyte = Udp.UDP_tool.byteMerger(sendbyte, new byte[2048 - sendbyte.Length]);
                        }
                        iosD.packets_lenth = (Int16)lastcount;
                        iosD.step_count = pack_step;
                        iosD.send_data = sendbyte;
                        Udp.UDP.isSendSuccess = false;
                        Udp.UDP.send(hea, iosD);
                        // Polls up to 150 times at 20 ms, about 3 seconds, then waits another 100
                        // ms before judging the acknowledgment.
                        for (int j = 0; j < 150; j++)
                        {
                            System.Threading.Thread.Sleep(20);
                            if (Udp.UDP.isSendSuccess)
                            {
                                break;
                            }
                        }
                        System.Threading.Thread.Sleep(100);
                        if (Udp.UDP.isSendSuccess)
                        {
                            this.Dispatcher.Invoke(new Action(
                                () =>
                                {
                                    this.la_step.Content = pack_step;
                                    this.sl_Pr.Value = pack_step;
                                }
                                ));
                        }
                        else
                        {
                            // A missing acknowledgment stops the segment with pack_step still at
                            // or below maxCount, which the check after the loop uses to end the
                            // whole upload.
                            break;
                        }
                        pack_step++;
                    } while (pack_step <= maxCount);
                    // The flag is set only when every packet of this segment was acknowledged; a
                    // segment that is not ends the upload with the flag at 0.
                    if (pack_step <= maxCount)
                    {
                        break;
                    }
                    htmlsendFlag = 1;
                    Console.WriteLine("代码长度:" + bs.Length + "   最大包数:" + maxCount + "   最后一包长度:" + lastLenth);
                }
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        string message;
                        this.la_tip.Visibility = Visibility.Visible;
                        message = (string)dic["export_successful"];
                        // A retryStep of -1 is reported as "latest version" whatever htmlsendFlag
                        // holds.
                        if (Udp.UDP.retryStep == -1)
                        {
                            message = (string)dic["Its_the_latest_version"];
                            this.la_tip.Content = message;
                            MainWindow.TipMessage(0, message);
                        }
                        else
                        {
                            if (htmlsendFlag == 1)
                            {
                                message = (string)dic["Update_successfully"];
                                this.la_tip.Content = message;
                                MainWindow.TipMessage(0, message);
                            }
                            else
                            {
                                message = (string)dic["Update_failed"];
                                this.la_tip.Content = message;
                                MainWindow.TipMessage(1, message);
                            }
                        }
                        
                        // Restores the file and IP row and re-enables the window. Refreshing the
                        // IP list here also re-selects the first device found.
                        this.web_update.RowDefinitions[2].Height = new GridLength(0);
                        this.web_update.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
                        this.la_step.Content = 0;
                        this.sl_Pr.Value = 0;
                        this.IsEnabled = true;
                        refresh_IP();
                    }));
            }).Start();
        }
        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            Window_Combox window_combox = new Window_Combox();
            window_combox.showPort("Set SerialPort");
        }

        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
            NetworkWindow window = new NetworkWindow();
            window.ShowDialog();
        }
        /// <summary>
        /// The button is enabled only when a file name is shown and an IP is selected; each
        /// setSendIP call here also pushes the selected IP to Udp.UDP.
        /// </summary>
        public void setUpdateIsEnabled()
        {
            bool flag = false;
            if (this.tx_Webflile_name.Text != "" && setSendIP())
            {
                flag = true;
            }
            if (!setSendIP() && this.tx_Webflile_name.Text == "")
            {
                flag = false;
            }
            this.bt_update.IsEnabled = flag;
        }
    }
}
