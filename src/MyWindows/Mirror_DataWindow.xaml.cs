// Written for the Mirror item of the main window's device list menu. It does what the
// Mirror tab of PresetPage does, for the device chosen in the list.
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 镜像数据: 从设备读出保存为 .sm 文件, 或打开 .sm 文件发送到设备
    /// </summary>
    public partial class Mirror_DataWindow : Window
    {
        /// <summary>
        /// First 16 bytes of a mirror file in model mode: the text built in init, in the system's
        /// default encoding, cut at 16 bytes.
        /// </summary>
        byte[] Mirror_model_bs = new byte[16];
        /// <summary>
        /// 32-byte header used in same-model mode; init fills it from the device name through
        /// Clipboard.getBytes4Str.
        /// </summary>
        byte[] DeviceVN = new byte[32];
        /// <summary>
        /// File contents after the header. Only a successful open sets it, and Send does nothing
        /// while it is null.
        /// </summary>
        byte[] Mirror_Data_bs;

        public Mirror_DataWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sends to the device's IP and builds the same file headers as PresetPage.InitMirror,
        /// taking the variant and channel counts from the device's row in the main table.
        /// </summary>
        public void init(string ip, string name, string flowNum)
        {
            // Every later UDP.send from this window goes to this IP.
            UDP.setSendIP(ip);
            la_device.Content = name + "  " + ip;
            // Example: flowNum "n", V_devcie "012", InputTD 4, OutputTD 8 and V_Tag 10 give
            // "Flow==n,012,48A".
            string mr_md = "Flow==" + flowNum;
            Device_Info di = null;
            // The last row with a matching IP wins; with no match, only the flow part is written
            // and DeviceVN keeps its initial contents.
            foreach (Device_Info d in MainWindow.main_Table.Main_DeivesData)
            {
                if (d.IP == ip)
                    di = d;
            }
            if (di != null)
            {
                string vd = di.V_devcie;
                if (vd != null && vd.Length == 3 && !vd.Equals("000"))
                    mr_md += "," + vd;
                if (flowNum == "n")
                    mr_md += "," + di.InputTD + di.OutputTD + di.V_Tag.ToString("X");
                DeviceVN = Clipboard.getBytes4Str(di.Name, 32);
            }
            // Text longer than 16 bytes is cut, and shorter text leaves the remaining bytes as
            // they were.
            byte[] bs0 = System.Text.Encoding.Default.GetBytes(mr_md);
            for (int i = 0; i < bs0.Length && i < 16; i++)
                Mirror_model_bs[i] = bs0[i];
        }

        private void MirrorButton_Click(object sender, RoutedEventArgs e)
        {
            // Dispatches on the Name of the clicked button.
            switch ((sender as Button).Name)
            {
                case "Mir_bt_open":
                    openIOSData();
                    break;
                case "Mir_bt_send":
                    if (Mirror_Data_bs != null)
                        sendIOSData(Mirror_Data_bs);
                    break;
                case "Mir_bt_save":
                    saveIOSData();
                    break;
            }
        }

        /// <summary>
        /// The file header must match this device (the 32-byte name block in same-model mode,
        /// otherwise the 16-byte model block) and the file be longer than 32000 bytes.
        /// </summary>
        private void openIOSData()
        {
            // Cleared first, so a cancelled or failed open also leaves nothing to send.
            Mirror_Data_bs = null;
            Mir_la_Name.Content = "";
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Filter = "(*.sm)|*.sm";
            if (ofd.ShowDialog() != true)
                return;
            byte[] bs;
            try
            {
                bs = File.ReadAllBytes(ofd.FileName);
            }
            catch
            {
                // An unreadable file loads nothing and shows no message.
                return;
            }
            byte[] head = SoftwareTool.IsOnlySameModelData() ? DeviceVN : Mirror_model_bs;
            // Files of 32000 bytes or less are rejected without a message.
            if (bs.Length <= 32000)
                return;
            // The header is compared byte for byte; a mismatch shows the firmware version tip and
            // loads nothing.
            for (int i = 0; i < head.Length; i++)
            {
                if (head[i] != bs[i])
                {
                    TipTools.showFirmwareVersionTip();
                    return;
                }
            }
            // Strips the header, so only the payload is sent.
            Mirror_Data_bs = UDP_tool.byteCut(bs, head.Length, bs.Length - head.Length);
            Mir_la_Name.Content = ofd.SafeFileName;
        }

        /// <summary>
        /// Resets the progress display to 0 of max and shows the resource text found under tipKey.
        /// </summary>
        void showSlider(string tipKey, int max)
        {
            Mir_la_maxCount.Content = max;
            Mir_la_step.Content = 0;
            Mir_sl_Pr.Maximum = max;
            Mir_sl_Pr.Value = 0;
            Mir_la_tip.Content = FindResource(tipKey).ToString();
            Mir_SP_sli.Visibility = Visibility.Visible;
        }

        void setStep(double max, int step)
        {
            Mir_la_maxCount.Content = max;
            Mir_sl_Pr.Maximum = max;
            Mir_la_step.Content = step;
            Mir_sl_Pr.Value = step;
        }

        /// <summary>
        /// Same transfer as PresetPage.sendIOSData: 2048-byte packets, each acknowledged within
        /// about 3 s, or the transfer stops.
        /// </summary>
        private void sendIOSData(byte[] bs)
        {
            // Example: 5000 bytes give 2 full packets and 904 bytes left over, so 3 packets with a
            // last one of 904 bytes; 4096 bytes give exactly 2 packets, the last a full 2048.
            int maxPack_Count = bs.Length / 2048;
            int LastPack_lenth = bs.Length % 2048;
            if (LastPack_lenth != 0)
                maxPack_Count++;
            else
                LastPack_lenth = 2048;
            showSlider("Sending", maxPack_Count);
            // The window stays disabled and UDP.isRefresh stays false for the whole transfer; the
            // final Dispatcher.Invoke restores both whatever the outcome.
            this.IsEnabled = false;
            UDP.isRefresh = false;
            new Thread(delegate ()
            {
                Struct_test.structHeader s_header = new Struct_test.structHeader();
                // A header-only message with status 0x03 goes first. After a 50 ms pause, the data
                // packets follow with status 1.
                s_header.Status_code = 0x03;
                s_header.Function_code = (byte)UDP_CommunitionId.Mirror;
                UDP.send(s_header, null);
                Thread.Sleep(50);
                s_header.Status_code = 1;
                Struct_test.IOS_send_data ios_data = new Struct_test.IOS_send_data();
                ios_data.sum_packets_count = (short)maxPack_Count;
                short pack_step = 1;
                short lenth_time = 2048;
                do
                {
                    // The last packet reports its real length, but its buffer is zero-padded to
                    // 2048 bytes so every packet has the same size.
                    if (pack_step == maxPack_Count)
                        lenth_time = (short)LastPack_lenth;
                    byte[] bs1 = UDP_tool.byteCut(bs, (pack_step - 1) * 2048, lenth_time);
                    if (bs1.Length < 2048)
                        bs1 = UDP_tool.byteMerger(bs1, new byte[2048 - bs1.Length]);
                    ios_data.packets_lenth = lenth_time;
                    ios_data.step_count = pack_step;
                    ios_data.send_data = bs1;
                    // Cleared before each send and polled after it: 150 checks 20 ms apart, then a
                    // further 100 ms.
                    UDP.isSendSuccess = false;
                    UDP.send(s_header, ios_data);
                    int i = 0;
                    do
                    {
                        Thread.Sleep(20);
                        i++;
                    } while (i < 150 && !UDP.isSendSuccess);
                    Thread.Sleep(100);
                    // A missing acknowledgment stops the loop with pack_step at most
                    // maxPack_Count, which the tip reports as failure.
                    if (!UDP.isSendSuccess)
                        break;
                    short step = pack_step;
                    Dispatcher.Invoke(() => setStep(maxPack_Count, step));
                    pack_step++;
                } while (pack_step <= maxPack_Count);
                Dispatcher.Invoke(() =>
                {
                    // Success means pack_step passed maxPack_Count, which happens only after every
                    // packet was acknowledged.
                    UDP_tool.showTip(TipIndex.tip, pack_step > maxPack_Count);
                    Mir_SP_sli.Visibility = Visibility.Collapsed;
                    this.IsEnabled = true;
                    UDP.isRefresh = true;
                });
            }).Start();
        }

        /// <summary>
        /// Same read as PresetPage.saveIOSData: progress follows QuanJu.IOS_Step until it reads
        /// 0x494F53 (done) or stands still for about 4 s.
        /// </summary>
        private void saveIOSData()
        {
            Struct_test.structHeader s_header = new Struct_test.structHeader();
            s_header.Status_code = 0x02;
            s_header.Function_code = (byte)UDP_CommunitionId.Mirror;
            this.IsEnabled = false;
            UDP.isRefresh = false;
            UDP.send(s_header, null);
            showSlider("Receiving", 0);
            new Thread(delegate ()
            {
                QuanJu.IOS_Step = 0;
                int pack_step = 0;
                int bf_step = 0;
                do
                {
                    // bf_step counts 20 ms ticks without a change. It restarts whenever IOS_Step
                    // moves, so a slow but steady transfer never times out.
                    if (pack_step == QuanJu.IOS_Step)
                    {
                        bf_step++;
                    }
                    else
                    {
                        // The bar shows the previously seen step plus one, against IOS_MaxStep as
                        // read at that moment.
                        int step = pack_step + 1;
                        Dispatcher.Invoke(() => setStep(QuanJu.IOS_MaxStep, step));
                        bf_step = 0;
                        pack_step = QuanJu.IOS_Step;
                    }
                    if ((bf_step > 200) || (QuanJu.IOS_Step == 0x494F53))
                        break;
                    Thread.Sleep(20);
                } while (true);
                Dispatcher.Invoke(() =>
                {
                    Mir_SP_sli.Visibility = Visibility.Collapsed;
                    bool flag = QuanJu.IOS_Step == 0x494F53;
                    // A finished read of 10 bytes or less saves nothing and shows no tip;
                    // otherwise the header for the current mode is put in front of the data before
                    // saving.
                    if (flag && QuanJu.IOS_Data.Length > 10)
                    {
                        byte[] head = SoftwareTool.IsOnlySameModelData() ? DeviceVN : Mirror_model_bs;
                        // The success tip appears only when Savedata_Stream returns true.
                        if (Clipboard.Savedata_Stream(UDP_tool.byteMerger(head, QuanJu.IOS_Data), "sm", "(*.sm)|*.sm"))
                            UDP_tool.showTip(TipIndex.tip, true);
                    }
                    else if (!flag)
                    {
                        UDP_tool.showTip(TipIndex.tip, false);
                    }
                    this.IsEnabled = true;
                    UDP.isRefresh = true;
                });
            }).Start();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
