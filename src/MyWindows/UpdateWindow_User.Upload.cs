/*
 * Loads either a device image or a set of web-page code blocks and streams it to the selected
 * device over UDP in 2048-byte packs. Button_Click_1 clears every loaded buffer and then fills
 * either bs (through openFile) or the four web buffers (through openWebFile). The update button
 * then runs sendWebCode and sendUpdate, and each returns at once when its own buffer is null. Both
 * senders lock the window and switch the grid to its progress row. Each does its transfer on a
 * background thread, paces packs by polling flags on UDP and pushes progress back through the
 * dispatcher.
 */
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
        // The BIN/WEB choice, the .bin sending and the WEB upload; the rest of the window stands in
        // UpdateWindow_User.xaml.cs.
        /// <summary>
        /// 打开文件按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // bs and all web buffers are cleared.
            bs = null;
            webBs1 = null;
            webBs2 = null;
            webBs3 = null;
            webBs4 = null;
            // The update button stays disabled until a loader succeeds; a sender whose Name
            // matches neither case leaves everything cleared.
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
        /// <summary>
        /// 升级按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            // Web code is handed over first; each call that finds data starts its own worker
            // thread and returns without waiting for it.
            sendWebCode();
            sendUpdate();
        }
        /// <summary>
        /// 进行设备更新操作
        /// </summary>
        public void sendUpdate()
        {
            if (bs == null)
                return;
            // The pack count rounds up: a 5000-byte image gives 2 full packs plus a 904-byte
            // remainder, so maxPack_Count is 3 and LastPack_lenth is 904; an exact multiple of
            // 2048 leaves LastPack_lenth at 0.
            int maxPack_Count = bs.Length / 2048;
            int LastPack_lenth = bs.Length % 2048;
            if (LastPack_lenth != 0)
                maxPack_Count++;

            la_tip.Visibility = Visibility.Hidden;
            la_maxCount.Content = maxPack_Count;
            la_step.Content = 0;
            sl_Pr.Maximum = maxPack_Count;
            // Showing only row 2 swaps the file-selection rows for the progress row.
            gd_update.RowDefinitions[2].Height = new GridLength(2, GridUnitType.Star);
            gd_update.RowDefinitions[1].Height = new GridLength(0);
            gd_update.RowDefinitions[0].Height = new GridLength(0);
            this.IsEnabled = false;
            // When setVersion fails, nothing is sent and SendTip gets step 0.
            if (!setVersion())//发送需要更新的文件名
            {
                SendTip(0, maxPack_Count);
                return;
            }
            // The transfer runs off the UI thread, so every control update inside it goes through
            // Dispatcher.Invoke.
            var thread = new System.Threading.Thread(() => {
                try
                {
                    if (!sendOldName())
                        sendName();
                    ResendName();   //重复确认极低的机型是否正确

                    System.Threading.Thread.Sleep(2000);  // 循环发送 3 次，每次间隔 2 秒
                    sendName();
                    System.Threading.Thread.Sleep(2000);//返回程序版本需要时间
                    sendName();

                    // These resets make the loop wait for a fresh go-ahead on step 0 before
                    // anything is sent.
                    UDP.isUpdateSend = false;
                    UDP.retryStep = 0;
                    int pack_step = 0;                 //包步骤
                    int Maxlength = 2048;              //应发送包字节大小
                    int exceed = 0;
                    // Each pass sends one step only when UDP.isUpdateSend is set and UDP.retryStep
                    // equals pack_step; otherwise it sleeps 10 ms. After more than 500 idle passes
                    // in a row (roughly 5 s), or when retryStep is -1, the loop gives up.
                    while (exceed <= 500 && UDP.retryStep != -1)
                    {
                        // A retry request moves pack_step to the step given in UDP.retryStep, so
                        // packs can be sent again.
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
                            // Step 0 carries no image data: it announces the pack count and
                            // last-pack length, then sets retryStep to 1 so pack 1 is expected
                            // next.
                            if (pack_step == 0)
                            {
                                pack_step++;
                                UDP.retryStep = pack_step;
                                sendLenth(maxPack_Count, LastPack_lenth);
                                System.Threading.Thread.Sleep(10);//延时10ms,等待更新板接收到信息
                            }
                            else
                            {
                                // With 5000 bytes, pack 3 starts at offset 4096 and is cut to 904
                                // bytes; earlier packs use the full 2048.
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
                                // After the last pack pack_step is maxPack_Count + 1, and that
                                // value is what SendTip receives on success.
                                if (pack_step > maxPack_Count)
                                {
                                    break;
                                }
                            }

                        }
                    }
                    Application.Current.Dispatcher.Invoke(new System.Action(() => { SendTip(pack_step, maxPack_Count); }));
                }
                catch(Exception ex)
                {
                    // Errors on the worker thread are only reported through MainWindow.TipMessage.
                    MainWindow.TipMessage(1, ex.Message);
                }
            });
            thread.Start();
        }
        //发送DRV名
        private void sendName()
        {
            // The name field becomes a fixed 32-byte buffer, sent with status 1 and the UpdateName
            // function code.
            byte[] bufName = Clipboard.getBytes4Str(name, 32);
            Struct_test.structHeader sh = new Struct_test.structHeader();
            sh.Status_code = 1;
            sh.Function_code = (byte)UDP_CommunitionId.UpdateName;
            UDP.send(sh, bufName);
        }
        public void init(Variable.Device_Info di)
        {
            // Later sends from this window go to the device's IP; the web-file button is only
            // offered when FlowNum is "R".
            UDP.setSendIP(di.IP);
            Device_names =di.AutoName;
            UpdatedDevice = di;
            bt_webfile.Visibility = di.FlowNum == "R" ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// The four web code blocks, in file order; only webBs1 is required, and sendWebCode stops
        /// at the first null one.
        /// </summary>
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
                    // The marker positions only decide how many blocks are read; each block is
                    // taken as the first remaining {...} in the text. Without LoginHTML the method
                    // returns with all buffers still null.
                    int LoginHTML_Idx = input.IndexOf("LoginHTML");
                    int MainHTML_Idx = input.IndexOf("MainHTML");
                    int html1Idx = input.IndexOf("HTML1");
                    int html2Idx = input.IndexOf("HTML2");
                    if (LoginHTML_Idx < 0)
                        return;
                    // For "LoginHTML{1,2}MainHTML{3}" this takes "1,2", then Remove deletes
                    // "{1,2}" (3 + 2 characters), so the next block found is "3".
                    string matchedContent = input.Substring(input.IndexOf("{") + 1, input.IndexOf("}") - input.IndexOf("{") - 1);
                    input = input.Remove(input.IndexOf("{"), matchedContent.Length + 2);
                    webBs1 = ExtractBytes(matchedContent);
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
                    // ExtractBytes returns null on any bad value, which leaves the update button
                    // disabled.
                    if (webBs1 != null)
                    {
                        file_name.Content = openFileDialog.SafeFileName;
                        Bt_update.IsEnabled = true;
                    }
                }
                catch
                {
                    // A malformed file, such as one missing a closing brace, ends here with the
                    // update button still disabled.
                    bs = null;
                }
            }
        }
        public static byte[] ExtractBytes(string content)
        {
            // Values are comma-separated decimals in 0–255; an empty string, or the empty item
            // after a trailing comma, fails parsing and makes the whole result null.
            string[] parts = content.Split(',');

            byte[] byteArray = new byte[parts.Length];

            for (int i = 0; i < parts.Length; i++)
            {
                if (!byte.TryParse(parts[i], out byteArray[i]))
                {
                    Console.WriteLine($"{parts[i]}--转换失败");
                    return null;
                }
                // Each value is lowered by 8 with byte wrap-around in the default unchecked
                // context, so 3 becomes 251.
                byteArray[i] -= 8;
            }

            return byteArray;
        }
        //发送代码包
        public void sendWebCode()
        {

            // Runs only when at least the first web block was loaded.
            if (webBs1 == null)
                return;
            Struct_test.structHeader sh = new Struct_test.structHeader();
            Struct_test.WebCode_send_data ios_data=new Struct_test.WebCode_send_data();
            sh.Function_code = (byte)UDP_CommunitionId.WEBCODE;
            sh.Status_code = 1;
            la_tip.Visibility = Visibility.Hidden;
            gd_update.RowDefinitions[2].Height = new GridLength(2, GridUnitType.Star);
            gd_update.RowDefinitions[1].Height = new GridLength(0);
            gd_update.RowDefinitions[0].Height = new GridLength(0);
            this.IsEnabled = false;
            // maxCount and pack_step live outside the worker so their final values reach SendTip
            // after the loop.
            int maxCount = 1;
            short pack_step = 0;
            var thread = new System.Threading.Thread(() => {
                // Segments 0 to 3 map to webBs1 to webBs4, and the index is written into the
                // header's Segment field for each pack.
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
                    // A 3000-byte block gives maxCount 2 and oddBytes 952: pack 1 covers bytes
                    // 0–2047 and pack 2 covers bytes 2048–2999.
                    maxCount = datas.Length / 2048;
                    int oddBytes = datas.Length % 2048;
                    if (oddBytes != 0)
                        maxCount++;
                    ios_data.sum_packets_count =(short) maxCount;
                    pack_step = 1;                 //包步骤
                    // Declared per segment, so a shortened last-pack length never carries into the
                    // next segment.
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
                        // Every pack goes out as 2048 bytes; a short last pack is padded with
                        // zeros (1096 for the 952-byte example), while packets_lenth keeps the
                        // real length.
                        if(buffer.Length<2048)
                        {
                            buffer = UDP_tool.byteMerger(buffer, new byte[2048-buffer.Length] );
                        }
                        ios_data.packets_lenth = Maxlength;
                        ios_data.step_count=pack_step;
                        ios_data.send_data = buffer;
                        // Cleared before sending, so only an acknowledgement that arrives after
                        // this send can end the wait below.
                        UDP.isSendSuccess = false;
                        //发包函数
                        UDP.send(sh, ios_data);
                        //发送完包后，等待至回复
                        int exceed = 0;
                        // The code waits up to 150 × 20 ms (about 3 s) for the device to
                        // acknowledge. With no acknowledgement, sending stops.
                        do
                        {
                            System.Threading.Thread.Sleep(20);
                            exceed++;
                        } while (exceed < 150 && !UDP.isSendSuccess);
                        // This pause follows every pack, acknowledged or not.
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
                    // A failed pack abandons the remaining segments as well.
                    if (!UDP.isSendSuccess)
                    {
                        pack_step = 0;
                        break;
                    }
                    Console.WriteLine(string.Format("代码长度:{0}   最大包数:{1}   最后一包长度:{2}",datas.Length,maxCount,oddBytes));
                }
                // Only the last segment's step and count reach SendTip. A failed segment ends
                // sending with step 0, so it is shown as failure.
                Application.Current.Dispatcher.Invoke(new System.Action(() => { SendTip(pack_step, maxCount); }));
            });
            thread.Start();
        }
    }
}
