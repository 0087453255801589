using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// UpdateWindow_User.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateWindow_User : Window
    {
        private byte[] bs;

        private String name = "";

        private String Device_names = "";
        
        private Variable.Device_Info UpdatedDevice;

        public UpdateWindow_User()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // bs and webBs1 are cleared, but webBs2..4 keep their old data. A later web file with
            // fewer blocks can still send stale trailing segments.
            bs = null;
            webBs1 = null;
            file_name.Content = "Null";           
            Bt_update.IsEnabled = false;
            var bt = sender as Button;
            switch(bt.Name)
            {
                case "bt_binfile":
                    openFile();
                    break;
                case "bt_webfile":
                    openWebFile();
                    break;
            }
        }

        

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            // Both senders start their own threads and return at once. sendWebCode does nothing
            // without web data, and sendUpdate does nothing without a bin file. Choosing a file
            // clears the other kind, so only one of them runs.
            sendWebCode();
            sendUpdate();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            device_name.Content = Device_names;
        }

        public void openFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "(*.bin)|*.bin";
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(openFileDialog.FileName, System.Text.Encoding.Default))
                    {
                        BinaryReader binaryReader = new BinaryReader(sr.BaseStream);
                        bs = binaryReader.ReadBytes((int)sr.BaseStream.Length);

                        binaryReader.Close();
                        sr.Close();
                        file_name.Content = openFileDialog.SafeFileName;                        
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
        /// 查询版本，发送，切割
        /// </summary>
        private void questVersion()
        {
            Struct_test.structHeader sh = new Struct_test.structHeader();
            sh.Status_code = 2;
            sh.Function_code = 28;
            UDP.Version = "";
            UDP.send(sh, null);
        }
        /// <summary>
        /// 进行设备更新操作
        /// </summary>
        public void sendUpdate()
        {
            if (bs == null)
                return;
            // Example: 4096 bytes give 2 full packets and a remainder of 0, so maxPack_Count stays
            // 2.
            int maxPack_Count = bs.Length / 2048;
            int LastPack_lenth = bs.Length % 2048;
            if (LastPack_lenth != 0)
                maxPack_Count++;

            la_tip.Visibility = Visibility.Hidden;
            la_maxCount.Content = maxPack_Count;
            la_step.Content = 0;
            sl_Pr.Maximum = maxPack_Count;
            gd_update.RowDefinitions[2].Height = new GridLength(2, GridUnitType.Star);
            gd_update.RowDefinitions[1].Height = new GridLength(0);
            gd_update.RowDefinitions[0].Height = new GridLength(0);
            this.IsEnabled = false;
            // If the version query gets no reply, or the file name does not fit the device,
            // nothing is sent. Step 0 is passed to SendTip, which reports failure unless retryStep
            // is already -1.
            if (!setVersion())//发送需要更新的文件名
            {
                SendTip(0, maxPack_Count);
                return;
            }
            var thread = new System.Threading.Thread(() => {
                try
                {
                    // sendOldName always returns false, so sendName always runs here.
                    if (!sendOldName())
                        sendName();
                    ResendName();   //重复确认极低的机型是否正确

                    // The name goes out three more times, 2 seconds apart, before any packet is
                    // sent.
                    System.Threading.Thread.Sleep(2000);  // 循环发送 3 次，每次间隔 2 秒
                    sendName();
                    System.Threading.Thread.Sleep(2000);//返回程序版本需要时间
                    sendName();

                    // These shared flags are reset so that a reply left over from an earlier run
                    // cannot start packet sending.
                    UDP.isUpdateSend = false;
                    UDP.retryStep = 0;
                    int pack_step = 0;                 //包步骤
                    int Maxlength = 2048;              //应发送包字节大小
                    int exceed = 0;
                    // Packets go out only after the UDP layer sets isUpdateSend and retryStep
                    // equals pack_step. Each idle 10 ms pass adds one to exceed, so about 5
                    // seconds with no reply (500 passes) ends the loop. retryStep == -1 also ends
                    // it, and SendTip then reports "latest version".
                    while (exceed <= 500 && UDP.retryStep != -1)
                    {
                        // When the device asks for a resend, pack_step goes back to the step the
                        // UDP layer gives, so the next packet sent is that one again.
                        if (UDP.isRetry)
                        {
                            pack_step = UDP.retryStep;
                            UDP.isRetry = false;
                        }
                        if (!UDP.isUpdateSend || pack_step != UDP.retryStep)
                        {
                            exceed++;
                            System.Threading.Thread.Sleep(10);
                        }
                        else
                        {
                            exceed = 0;
                            UDP.isUpdateSend = false;
                            // Step 0 sends only the total packet count and the length of the last
                            // packet. Packet numbers for file data start at 1, so packet n holds
                            // the bytes from (n-1)*2048.
                            if (pack_step == 0)
                            {
                                pack_step++;
                                UDP.retryStep = pack_step;
                                sendLenth(maxPack_Count, LastPack_lenth);
                                System.Threading.Thread.Sleep(10);//延时10ms,等待更新板接收到信息
                            }
                            else
                            {
                                // Example: a 5000-byte file gives 3 packets, sent as 2048, 2048
                                // and 904 bytes.
                                if (pack_step == maxPack_Count && LastPack_lenth != 0)//如果是最后一包，将lenth置小
                                {
                                    Maxlength = LastPack_lenth;
                                }
                                byte[] buffer = UDP_tool.byteCut(bs, (pack_step - 1) * 2048, Maxlength);
                                UDP.isSendSuccess = false;
                                UDP.SendBinFile(buffer, pack_step);
                                Application.Current.Dispatcher.Invoke(new Action(() => {
                                    la_step.Content = pack_step;
                                    sl_Pr.Value = pack_step;
                                    la_percent.Content = (int)(sl_Pr.Value / sl_Pr.Maximum * 100);
                                }));
                                pack_step++;
                                // The loop ends right after the last packet is sent. pack_step is
                                // then maxPack_Count+1, so SendTip reports success.
                                if (pack_step > maxPack_Count)
                                {
                                    break;
                                }
                            }

                        }
                    }
                    // SendTip touches controls and closes the window, so it runs on the UI thread.
                    Application.Current.Dispatcher.Invoke(new System.Action(() => { SendTip(pack_step, maxPack_Count); }));
                }
                catch(Exception ex)
                {
                    MainWindow.TipMessage(1, ex.Message);
                }
            });
            thread.Start();
        }
        /// <summary>
        /// 发送二进制包的长度
        /// </summary>
        /// <param name="maxPack_Count"> 最大包数</param>
        /// <param name="LastPack_lenth">最后一包长度</param>
        public void sendLenth(int maxPack_Count, int LastPack_lenth)
        {
            Struct_test.structHeader sh = new Struct_test.structHeader();
            Struct_test.Receive_zhenma re_zhenma = new Struct_test.Receive_zhenma();
            re_zhenma.re_zhenma_lastbyt_lenth = (short)LastPack_lenth;
            re_zhenma.re_zhenma_max_length = (short)maxPack_Count;
            sh.Status_code = 1;
            sh.Function_code = 29;
            UDP.send(sh, re_zhenma);

        }

        private void sendName()
        {
            byte[] bufName = Clipboard.getBytes4Str(name, 32);
            Struct_test.structHeader sh = new Struct_test.structHeader();
            sh.Status_code = 1;
            sh.Function_code = 28;
            UDP.send(sh, bufName);
        }

        private bool sendOldName()
        {
            if (UpdatedDevice == null)
                return false;
            if (Uesr.IsIAG_Software() && UpdatedDevice.FlowNum == "B" && UpdatedDevice.V_num != 118)
            { 
                return false; 
            }
            return false;
        }
        /// <summary>
        /// 根据Type 再重复读取几次，防止机型读取不正确的情况
        /// </summary>
        private void ResendName()
        {
            // The name needs more than 15 characters so that both substrings below fit.
            if (name.Length > 15)
            {
                string Type = name.Substring(5, 1);
                string board = name.Substring(12, 3);
                int int32 = 0;
                int.TryParse(board, out int32);
                // A board number above 116, or type "D" or "h", makes the code ask for the version
                // again, up to 15 times at 1 s each. The name is sent again only if an answer came
                // back.
                if (int32 > 116 || Type.Equals("D") || Type.Equals("h"))
                {
                    int resend = 0;
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        la_tip.Content = this.FindResource("Restarting");
                        la_tip.Visibility = Visibility.Visible;
                    }));
                    do
                    {
                        resend++;
                        questVersion();
                        System.Threading.Thread.Sleep(1000);
                    } while (UDP.Version == "" && resend < 15);
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        la_tip.Content = "";
                        la_tip.Visibility = Visibility.Collapsed;
                    }));
                    // When resend is 15, the last query got no answer and the name is not sent
                    // again.
                    if (resend < 15)
                        sendName();//重读后再重发一次名字
                }
            }
        }
        /// <summary>
        ///  获取设备的软件版本号
        /// </summary>
        private bool setVersion()
        {
            name = "";
            questVersion();
            
            // The code waits up to 100 × 10 ms for the UDP layer to fill UDP.Version.
            for (int i = 0; i < 100; i++)
            {
                MainWindow.Sleep(10);
                if (UDP.Version != "")
                {
                    name = UDP.Version;
                    break;
                }
            }
            // A version string of 15 characters or fewer, including an empty reply, counts as
            // failure.
            if (name.Length > 15)
            {
                // The displayed file name is used as the file's version string, so the chosen file
                // must be named in this pattern.
                string fileVN = file_name.Content.ToString();
                return VN_change(fileVN);
            }
            return false;
        }
        /// <summary>
        /// 将身为A0的机型的版本号对应修改成B0
        /// </summary>
        /// <param name="fileVN">文件的版本号</param>
        private bool VN_change(string fileVN)
        {
            // The file name must have at least 16 characters, with '-' at index 8.
            if (fileVN.Length < 16 || fileVN.Substring(8, 1).Equals("-") == false)//不符合 U5-100001
                return false;
            // This is the code point of the character at index 5. The value 57 is the character
            // '9', so "value <= 57" means a digit.
            int value = char.ConvertToUtf32(name, 5);
            bool change = name.Substring(8, 1).Equals("-");
            // If the device version already has '-' at index 8, only the type characters (indexes
            // 3 and 5) are checked. The file number must not be older than the device number. Then
            // the six characters after the dash are replaced.
            if (change)
            {
                //判断机种代码
                if (name.Substring(3, 1) != fileVN.Substring(3, 1) || name.Substring(5, 1) != fileVN.Substring(5, 1))
                {
                    return false;
                }
                string serialNumber = name.Substring(9, 3);
                string fileNumber = fileVN.Substring(9, 3);
                int iserialNumber;
                int ifileNumber;
                if (int.TryParse(serialNumber, out iserialNumber) && int.TryParse(fileNumber, out ifileNumber))
                {
                    // Only the three digits at 9..11 are compared, so a file with the same number
                    // passes.
                    if (ifileNumber < iserialNumber)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                // Replace swaps every occurrence of that substring, not only the one at index 9.
                name = name.Replace(name.Substring(9, 6), fileVN.Substring(9, 6));
            }
            else
            {
                // Otherwise the device version is reshaped in place into the file's pattern. The
                // index shifts depend on the order of these Remove and Insert calls.
                if (value <= 57)//如果 不为C 则是A 程序
                {
                    name = name.Remove(5, 1);     // 去除 D0-xxxxxx 的 D  A0及C0
                    name = name.Remove(2, 1);     // 去除 D0-xxxxxx 的0
                    name = name.Insert(5, "B0"); //A0-->B0
                }
                name = name.Remove(6, 2);         // 去除 D0-xxxxxxRM 的 RMS C0-->A0
                name = name.Insert(8, "-0");      // 插入 D0-xxxxxx
                name = name.Replace(name.Substring(9, 6), fileVN.Substring(9, 6));     // 将 xxxxxx 替换为文件版本号
            }

            return true;
        }

        private void SendTip(int pack_step, int maxPack_Count)
        {
            // The strings come from the first merged resource dictionary, so that dictionary must
            // hold these keys.
            ResourceDictionary res = Application.Current.Resources.MergedDictionaries[0];
            //进行恢复
            la_tip.Visibility = Visibility.Visible;
            
            String tip = (String)res["export_successful"];
            if (UDP.retryStep == -1)
            {
                tip = (String)res["Its_the_latest_version"];
                la_tip.Content = tip;
                MainWindow.TipMessage(0, tip);
            }
            else if (pack_step >= maxPack_Count)
            {
                tip = (String)res["Update_successfully"];
                la_tip.Content = tip;
                MainWindow.TipMessage(0, tip);
            }
            else
            {
                tip = (String)res["Update_failed"];
                la_tip.Content = tip;
                MainWindow.TipMessage(1, tip);
            }
            gd_update.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
            gd_update.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
            gd_update.RowDefinitions[2].Height = new GridLength(0);
            this.IsEnabled = true;

            // The window closes in every case, so the layout restore above only matters if Close
            // is cancelled.
            this.Close();
        }

        public void init(String ip , String Name)
        {
            UDP.setSendIP(ip);
            Device_names = Name;
        }

        public void init(Variable.Device_Info di)
        {
            UDP.setSendIP(di.IP);
            Device_names =di.AutoName;
            UpdatedDevice = di;
            // The web-code button shows only for devices whose FlowNum is "R".
            bt_webfile.Visibility = di.FlowNum == "R" ? Visibility.Visible : Visibility.Collapsed;
        }
        byte[] webBs1, webBs2, webBs3, webBs4;
        public void openWebFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "(*.txt)|*.txt";
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    string input = File.ReadAllText(openFileDialog.FileName);
                    int LoginHTML_Idx = input.IndexOf("LoginHTML");
                    int MainHTML_Idx = input.IndexOf("MainHTML");
                    int html1Idx = input.IndexOf("HTML1");
                    int html2Idx = input.IndexOf("HTML2");
                    if (LoginHTML_Idx < 0)
                        return;
                    // Each block is the text between the first '{' and the next '}'. The block is
                    // removed with its braces, so the next search finds the next block. Blocks are
                    // taken in file order, not by the positions of the label words.
                    string matchedContent = input.Substring(input.IndexOf("{") + 1, input.IndexOf("}") - input.IndexOf("{") - 1);
                    input = input.Remove(input.IndexOf("{"), matchedContent.Length + 2);
                    webBs1 = ExtractBytes(matchedContent);
                    // The later blocks are read only if their label word appears after position 0.
                    // The labels set how many blocks are read, not which block is which.
                    if (MainHTML_Idx > 0)
                    {
                        string matchedContent2 = input.Substring(input.IndexOf("{") + 1, input.IndexOf("}") - input.IndexOf("{") - 1);
                        input = input.Remove(input.IndexOf("{"), matchedContent2.Length + 2);
                        webBs2 = ExtractBytes(matchedContent2);
                    }
                    if (html1Idx > 0)
                    {
                        string matchedContent3 = input.Substring(input.IndexOf("{") + 1, input.IndexOf("}") - input.IndexOf("{") - 1);
                        input = input.Remove(input.IndexOf("{"), matchedContent3.Length + 2);
                        webBs3 = ExtractBytes(matchedContent3);
                    }
                    if (html2Idx > 0)
                    {
                        string matchedContent4 = input.Substring(input.IndexOf("{") + 1, input.IndexOf("}") - input.IndexOf("{") - 1);
                        input = input.Remove(input.IndexOf("{"), matchedContent4.Length + 2);
                        webBs4 = ExtractBytes(matchedContent4);
                    }
                    if (webBs1 != null)
                    {
                        file_name.Content = openFileDialog.SafeFileName;
                        Bt_update.IsEnabled = true;
                    }
                }
                catch
                {
                    // On a parse error only bs is cleared. Web buffers filled before the error
                    // stay set.
                    bs = null;
                }
            }
        }
        /// <summary>
        /// The input is comma-separated decimal bytes, and each one has 8 taken away. Byte
        /// arithmetic wraps, so 3 becomes 251. Any part that is not a byte makes the result null.
        /// </summary>
        public static byte[] ExtractBytes(string content)
        {
            string[] parts = content.Split(',');

            byte[] byteArray = new byte[parts.Length];

            for (int i = 0; i < parts.Length; i++)
            {
                if (!byte.TryParse(parts[i], out byteArray[i]))
                {
                    Console.WriteLine($"{parts[i]}--转换失败");
                    return null;
                }
                // Example: the text "72,80" gives the bytes 64 and 72.
                byteArray[i] -= 8;
            }

            return byteArray;
        }
        //发送代码包
        public void sendWebCode()
        {

            if (webBs1 == null)
                return;
            Struct_test.structHeader sh = new Struct_test.structHeader();
            Struct_test.WebCode_send_data ios_data=new Struct_test.WebCode_send_data();
            sh.Function_code = 89;
            sh.Status_code = 1;
            la_tip.Visibility = Visibility.Hidden;
            gd_update.RowDefinitions[2].Height = new GridLength(2, GridUnitType.Star);
            gd_update.RowDefinitions[1].Height = new GridLength(0);
            gd_update.RowDefinitions[0].Height = new GridLength(0);
            this.IsEnabled = false;
            int maxCount = 1;
            short pack_step = 0;
            var thread = new System.Threading.Thread(() => {
                // Segments 0..3 are sent in order. The first null buffer ends the sequence.
                for (byte Segment = 0;Segment < 4; Segment++)
                {
                    sh.Segment = Segment;
                    byte[] datas = null;
                    switch(Segment)
                    {
                        case 0: datas= webBs1; break;
                        case 1:datas= webBs2; break;
                        case 2:datas= webBs3; break;
                        case 3:datas= webBs4; break;
                    }
                    if(datas==null)
                        break;
                    maxCount = datas.Length / 2048;
                    int oddBytes = datas.Length % 2048;
                    if (oddBytes != 0)
                        maxCount++;
                    ios_data.sum_packets_count =(short) maxCount;
                    pack_step = 1;                 //包步骤
                    short Maxlength = 2048;              //应发送包字节大小
                    Application.Current.Dispatcher.Invoke(new System.Action(() => {
                        la_maxCount.Content = maxCount;
                        la_step.Content = 0;    
                        sl_Pr.Maximum = maxCount;

                    }));
                    do
                    {
                        //发包头
                        if (pack_step == maxCount && oddBytes != 0)//如果是最后一包，将lenth置小
                        {
                            Maxlength =(short) oddBytes;
                        }
                        //发包内容
                        byte[] buffer = UDP_tool.byteCut(datas, (pack_step - 1) * 2048, Maxlength);
                        // Every packet is padded with zeros to 2048 bytes, and packets_lenth
                        // carries the real length.
                        if(buffer.Length<2048)
                        {
                            buffer = UDP_tool.byteMerger(buffer, new byte[2048-buffer.Length] );
                        }
                        ios_data.packets_lenth = Maxlength;
                        ios_data.step_count=pack_step;
                        ios_data.send_data = buffer;
                        UDP.isSendSuccess = false;
                        //发包函数
                        UDP.send(sh, ios_data);
                        //发送完包后，等待至回复
                        int exceed = 0;
                        // The code waits up to 150 × 20 ms (about 3 s) for the device to
                        // acknowledge. With no acknowledgement, the segment stops, and the next
                        // segment still starts.
                        do
                        {
                            System.Threading.Thread.Sleep(20);
                            exceed++;
                        } while (exceed < 150 && !UDP.isSendSuccess);
                        System.Threading.Thread.Sleep(100);//延迟100ms防止数据丢失
                        if (!UDP.isSendSuccess)
                        {
                            break;
                        }
                        //刷新进度条
                        Application.Current.Dispatcher.Invoke(new System.Action(() => {
                        la_step.Content = pack_step;
                        sl_Pr.Value = pack_step;
                        la_percent.Content = (int)(sl_Pr.Value / sl_Pr.Maximum * 100);
                    }));
                        pack_step++;
                    } while (pack_step <= maxCount);
                    Console.WriteLine(string.Format("代码长度:{0}   最大包数:{1}   最后一包长度:{2}",datas.Length,maxCount,oddBytes));
                }
                // Only the last segment's step and count reach SendTip, so an earlier failed
                // segment can still be shown as success.
                Application.Current.Dispatcher.Invoke(new System.Action(() => { SendTip(pack_step, maxCount); }));
            });
            thread.Start();
        }
    }
}
