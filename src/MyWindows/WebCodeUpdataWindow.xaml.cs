/*
 * Uploads web page code to a device over UDP. openFile reads a text file that must contain the
 * markers H128 and J10000000. It takes the first two brace-delimited lists of comma-separated
 * decimal numbers as the HTML block and the JS block, and ExtractBytes turns each list into bytes.
 * sendWebCode then sends the blocks as segments 0 and 1 on a worker thread, in 2048-byte packets
 * that each wait for an acknowledgement flag before the next one, and posts progress and the final
 * result back through the dispatcher. refresh_IP fills the address list that setSendIP reads to
 * choose the UDP target.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using 上位机控制程序1.Udp;
using System.Windows.Threading;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows
{
    public partial class WebCodeUpdataWindow : Window
    {
        public byte[] bs = new byte[1538];
        private byte[] bs1=null;
        private byte[] bs2=null;
        /// <summary>
        /// Floor counts and remainders of the two blocks. sendWebCode computes its own rounded-up
        /// counts and does not read these.
        /// </summary>
        private int LastHtmlPack_lenth = 0;
        private int maxHtmlPack_Count = 0;
        private int LastJsPack_lenth = 0;
        private int maxJsPack_Count = 0;
        public string name = "";
        public WebCodeUpdataWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

        }
        private void window_mouseleftbuttondown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        private void Button_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// 打开文件按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOpen_Click(object sender, RoutedEventArgs e)
        {
            // Clearing every buffer before the dialog means a cancelled or failed open leaves
            // nothing to upload.
            bs = null;
            bs1 = null;
            bs2 = null;
            tx_Webflile_name.Text = "";
            openFile();
          
        }
        public void openFile()
        {
            OpenFileDialog openFiles = new OpenFileDialog();
            openFiles.Filter = "(*.html,*.txt,*.js,*.css)|*.html;*.txt;*.js;*.css";
            if (openFiles.ShowDialog() == true)
            {
                try
                {
                    string path = openFiles.FileName;
                    tx_Webflile_name.Text = openFiles.FileName;
                    string content = File.ReadAllText(path);
                     // Both markers must be present. Otherwise the method returns and bs1 and bs2
                     // stay cleared, so nothing is uploaded.
                     int Assignment_Js=content.IndexOf("J10000000");
                    int Assignment_html = content.IndexOf("H128");
                    Console.WriteLine("我来了哦0"+ Assignment_Js+"      "+ Assignment_html);
                    if (Assignment_html < 0 || Assignment_Js < 0)
                        return;

                    // The first {...} pair is the HTML block; removing it together with both
                    // braces (length + 2) lets the next IndexOf find the JS block. Braces are
                    // searched from the start of the text, not from the markers, e.g.
                    // H128{1,2}J10000000{3} gives HTML text 1,2, leaves H128J10000000{3}, then
                    // gives JS text 3.
                    string stringHtmlContent = content.Substring(content.IndexOf("{") + 1, content.IndexOf("}") - content.IndexOf("{") - 1);
                    content = content.Remove(content.IndexOf("{"), stringHtmlContent.Length + 2);

                    string stringJsContent = content.Substring(content.IndexOf("{") + 1,content.IndexOf("}") - content.IndexOf("{") - 1);


                    bs1 = ExtractBytes(stringHtmlContent);
                    maxHtmlPack_Count = bs1.Length / 2048;
                    // For example, 5000 bytes store 2 full packets and a remainder of 904.
                    LastHtmlPack_lenth = bs1.Length % 2048;


                    bs2 = ExtractBytes(stringJsContent);
                    maxJsPack_Count = bs2.Length / 2048;
                    LastJsPack_lenth = bs2.Length % 2048;
                    Console.WriteLine(bs1.Length + " 读取数据长度 " + bs2.Length + "JS数据打印：" + bs2[0] + "  " + bs2[1] + "  " + bs2[2] + "  " + bs2[3]);

                }
                catch (Exception ex)
                {
                    // A failure such as a missing brace, which makes Substring throw, is only
                    // written to the console; buffers assigned before the failure keep their
                    // values.
                    Console.WriteLine(ex.Message);
                }

            }
        }
        /// <summary>
        /// 获取十进制数据流
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static byte[] ExtractBytes(string content)
        {
            // Each comma-separated item becomes one byte, so the output has exactly as many bytes
            // as there are items; byte.TryParse with default styles accepts whitespace around an
            // item.
            string[] byteString = content.Split(',');

            byte[] bytes = new byte[byteString.Length];

            for (int i = 0; i < byteString.Length; i++)
            {
                byte itemByte = (byte)0;
                // An item that does not parse as 0 to 255 is logged and left at 0.
                if (!byte.TryParse(byteString[i], out itemByte))
                {
                    Console.WriteLine(byteString[i] + "--转换失败");
                }

                // Eight is subtracted and the int result is cast back to byte, wrapping below
                // zero: 100 becomes 92, 3 becomes 251, and an unparsed 0 becomes 248.
                bytes[i] = (byte)(itemByte - 8);

            }

            return bytes;
        }
        /// <summary>
        /// 升级丝网代码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonUpdata_Click(object sender, RoutedEventArgs e)
        {
            // sendWebCode returns as soon as the worker thread starts, so this log line runs
            // before the packets are sent.
            sendWebCode();
            Console.WriteLine("代码发送完毕");
        }

        /// <summary>
        /// 刷新IP
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonIpRefresh_Click(object sender, RoutedEventArgs e)
        {
            refresh_IP();
        }
        public void refresh_IP()
        {
            // Sends refresh requests over UDP and RS485 and waits with MainWindow.Sleep(500) for
            // replies to collect in UDP.refresh_IP_List, then rebuilds the combo box from that
            // list.
            UDP.Sendrefrash();
            UDP.Rs485.Sendrefrash_RS485();

            MainWindow.Sleep(500);
            // The list is cleared even when nothing answered, which leaves no selection, so
            // setSendIP then returns false.
            cb_IPs.Items.Clear();
            if (UDP.refresh_IP_List.Count > 0)
            {
                //记录查找到的IP地址
                foreach (string str in UDP.refresh_IP_List)
                {
                    cb_IPs.Items.Add(str);
                }
                cb_IPs.SelectedIndex = 0;
            }
        }
        private bool setSendIP()
        {
            // Points UDP at the selected address as a side effect; with no selection the previous
            // target stays in place and false is returned.
            if (cb_IPs.Items.Count > 0 && cb_IPs.SelectedIndex != -1)
            {
                string ip = (string)cb_IPs.SelectedItem;
                UDP.setSendIP(ip);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 升级丝网指令
        /// </summary>
        public void sendWebCode()
        {
            // Returns only when both blocks are null; the worker then reads both segments in turn.
            if (bs1 == null && bs2 == null)
                return;
            // hea and iosD are created once and reused for every packet of both segments, with
            // their fields overwritten before each send.
            Struct_test.structHeader hea = new Struct_test.structHeader();
            Struct_test.WebCode_send_data iosD = new Struct_test.WebCode_send_data();
            //部分功能代码共用Resource[0]
            ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];

            hea.Function_code = (byte)89;
            hea.Status_code = (byte)0x01;



            int htmlsendFlag = 0;

            // Shows the progress row (row 2), hides row 1, disables the window and clears
            // UDP.isRefresh before the worker starts; the final dispatcher block reverses the rows
            // and the enablement.
            web_update.RowDefinitions[0x2].Height = new GridLength(60);
            web_update.RowDefinitions[0x1].Height = new GridLength(0);
            la_tip.Visibility = Visibility.Hidden;
            this.IsEnabled = false;
            UDP.isRefresh = false;
            // The return value is ignored, so with nothing selected the upload goes to whatever
            // address UDP already had.
            setSendIP();
            Thread Wthread = new Thread(() =>
            {
                for (byte seg = 0; seg < 2; seg++)
                {
                    byte[] bs = null;
                    // Segment 0 carries the HTML bytes and segment 1 the JS bytes, told apart by
                    // hea.Segment.
                    hea.Segment = seg;
                    if (seg == 0)
                        bs = bs1;
                    else if (seg == 1)
                        bs = bs2;
                    // Rounds the packet count up: 5000 bytes give 2 full packets plus 904, so
                    // maxCount is 3, while 4096 bytes give exactly 2 with lenth 0.
                    int maxCount = bs.Length / 2048;
                    int lenth = bs.Length % 2048;
                    if (lenth != 0)
                        maxCount++;
                    iosD.sum_packets_count = (short)maxCount;
                    short pack_step = 1;
                    short lenths = 2048;
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        la_maxCount.Content = maxCount;
                        la_step.Content = 0;
                        sl_Pr.Maximum = maxCount;
                    }), DispatcherPriority.Send);
                    do
                    {
                        // Only the last packet of a block with a remainder gets the shorter
                        // length, e.g. packet 3 of the 5000-byte block carries 904.
                        if (pack_step == maxCount && lenth != 0)
                        {
                            lenths = (short)lenth;
                        }
                        // Takes lenths bytes starting at (pack_step - 1) * 2048, e.g. offset 4096
                        // for packet 3.
                        byte[] sendbytes = UDP_tool.byteCut(bs, (pack_step - 1) * 2048, lenths);

                        // Short packets are padded with zeros to a fixed 2048 bytes, while
                        // packets_lenth still reports the real length.
                        if (sendbytes.Length < 2048)
                        {
                            sendbytes = UDP_tool.byteMerger(sendbytes, new byte[2048 - sendbytes.Length]);
                        }

                        iosD.packets_lenth = lenths;
                        iosD.step_count = pack_step;
                        iosD.send_data = sendbytes;
                        // The flag is cleared before each send so that a value left over from the
                        // previous packet cannot count as this packet's acknowledgement.
                        UDP.isSendSuccess = false;
                        UDP.send(hea, iosD);
                        int i = 0;
                        // Waits up to 150 polls of 20 ms, about 3 seconds, then 100 ms more before
                        // checking the flag.
                        do
                        {
                            Thread.Sleep(20);
                            i++;
                        } while (i < 150 && !UDP.isSendSuccess);
                        Thread.Sleep(100);
                        if (!UDP.isSendSuccess)
                        {
                            // An unacknowledged packet ends only this segment; the outer loop
                            // still moves on to the next segment.
                            break;
                        }

                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            la_step.Content = pack_step;
                            sl_Pr.Value = pack_step;
                        }), DispatcherPriority.Send);

                        pack_step++;
                    } while (pack_step <= maxCount);

                    // htmlsendFlag counts the segments that were sent completely.
                    if (pack_step > maxCount)
                        htmlsendFlag++;
                    Console.WriteLine("代码长度:" + bs.Length + "   最大包数:" + maxCount + "   最后一包长度:" + lenth);
                    // The result is shown after the last segment. Until then the window stays
                    // disabled.
                    if (seg == 1)
                    {
                        // The result is chosen on the UI thread: a retryStep of -1 comes first,
                        // then success only if htmlsendFlag is 2, meaning both segments finished,
                        // and otherwise failure.
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            la_tip.Visibility = Visibility.Visible;
                            string str = (string)dic["export_successful"];

                            if(UDP.retryStep == -1)
                            {
                                str = (string)dic["Its_the_latest_version"];
                                la_tip.Content = str;
                                MainWindow.TipMessage(0, str);
                            }
                            else if (htmlsendFlag == 2)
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

                            web_update.RowDefinitions[0x2].Height = new GridLength(0);
                            web_update.RowDefinitions[0x1].Height = new GridLength(1, GridUnitType.Star);
                            la_step.Content = 0;
                            sl_Pr.Value = 0;
                            this.IsEnabled = true;
                            // refresh_IP runs inside this dispatcher call, so its
                            // MainWindow.Sleep(500) runs on the UI thread.
                            refresh_IP();
                        }), DispatcherPriority.Send);
                    }
                }
            });
            Wthread.Start();
        }
        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            Window_Combox win = new Window_Combox();
            win.showPort("Set SerialPort");
        }
        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
            NetworkWindow wind = new NetworkWindow();
            wind.ShowDialog();

        }
        /// <summary>
        /// 设置升级按钮可用
        /// </summary>
        public void setUpdateIsEnabled()
        {
            bool flag = false;
            // flag becomes true only when a file name is shown and setSendIP finds a selected
            // address; each setSendIP call also sets the UDP target.
            if (tx_Webflile_name.Text != "" && setSendIP())
            {
                flag = true;
            }
            if (!setSendIP() && tx_Webflile_name.Text == "")
            {
                flag = false;
            }
            bt_update.IsEnabled = flag;
        }
    }
}
