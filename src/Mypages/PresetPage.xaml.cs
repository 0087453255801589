/*
 * Drives a WPF page with three tabs for mirror files, device presets and speaker names, exchanging
 * data with the device over UDP. A mirror file (.sm) is read from disk and its header is checked
 * against either a 16-byte model signature or the 32-byte device name. The rest of the file is
 * then sent in 2048-byte packets on a background thread, which waits for UDP.isSendSuccess after
 * each packet. Saving a mirror asks the device for its data and polls QuanJu.IOS_Step until an end
 * marker arrives or the value stops changing. Preset and speaker actions send a
 * Struct_test.Save_Recall_data whose mode selects the operation: 0 requests names, 1 saves, 2
 * recalls, 3 clears all, 5 reads speaker names, 6 saves a speaker name and 7 loads one. Visibility
 * helpers show or hide preset slots in the Pre_CM_Names combo box by flow and keep maxItemIndex
 * equal to the highest selectable index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Virtuals;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// PresetPage.xaml 的交互逻辑
    /// </summary>
    public partial class PresetPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Page DataContext; its saveNames holds the preset and speaker names that are updated
        /// locally once the device confirms a save.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Flipped by setPreVisibility. While it is true and Uesr.IsPreserFixed8() holds, slots 1-8
        /// cannot be stored to.
        /// </summary>
        bool IsFixed = true;
        /// <summary>
        /// Device name bytes set by InitMirror. They form the 32-byte header of same-model-only
        /// mirror files and are the reference for CheckMirrorData.
        /// </summary>
        byte[] DeviceVN = new byte[32];
        /// <summary>
        /// Model signature built by InitMirror. Characters past 16 bytes are dropped, and shorter
        /// signatures keep trailing zero bytes because a new array starts zeroed.
        /// </summary>
        byte[] Mirror_model_bs = new byte[16];
        /// <summary>
        /// Highest selectable zero-based index in Pre_CM_Names; 15 means slots 1-16. The visibility
        /// helpers change it whenever they hide or show slots.
        /// </summary>
        int maxItemIndex = 15;
        /// <summary>
        /// Library folder used by InitVirtualPreset, under the current working directory.
        /// </summary>
        string VPreFile_Path = "";
        /// <summary>
        /// File contents from the virtual preset library, in the same order as the save names that
        /// InitVirtualPreset assigns to slots 1, 2, 3 and so on.
        /// </summary>
        List<byte[]> VPreDatas = new List<byte[]>();
        /// <summary>
        /// Becomes true only when InitVirtualPreset finds and reads a matching library; while true,
        /// setPresetFeixed disables storing.
        /// </summary>
        bool isVirtualPreset = false;
        public PresetPage()
        {
            // The Init methods below run after InitializeComponent because they read and change
            // controls declared in the XAML.
            InitializeComponent();
            DataContext = quan;
            InitMirror();
            InitPreset();
            InitSpeaker();
        }
        #region Mirror
        /// <summary>
        /// Mirror payload with its header removed. It stays null until a file passes the checks,
        /// and the send button does nothing while it is null.
        /// </summary>
        byte[] Mirror_Data_bs;
        /// <summary>
        /// Whole synchronisation file, header included, kept only when PreOpenSyn_FIRFile finds
        /// that it matches this device.
        /// </summary>
        byte[] Preset_Data_bs;
        /// <summary>
        /// Builds the two references used to validate mirror files. The model signature is "Flow=="
        /// plus the flow number, then ",vd" when V_devcie is three characters other than "000",
        /// then, for flow "n", the input count, output count and V_Tag in hex. Example: flow "n",
        /// vd "000", 4 inputs, 8 outputs and V_Tag 26 give "Flow==n,481A".
        /// </summary>
        public void InitMirror()
        {
            // Hides the mirror tab only; the signatures are still built so that the preset code
            // can use them.
            if (!Uesr.isHasMirror())
            {
                TabI_Mir.Visibility = Visibility.Collapsed;
            }
            string mr_md = "Flow==" + QuanJu.Basic1.FlowNum;
            string vd = QuanJu.Basic1.BasicDevice.V_devcie;
            if (vd != null && vd.Length == 3 && !vd.Equals("000"))
            {
                mr_md += "," + vd;
            }
            if (Uesr.IsFlow("n"))
            {
                mr_md += "," + QuanJu.Basic1.InputTDNum + QuanJu.Basic1.OutTDNum + QuanJu.Basic1.BasicDevice.V_Tag.ToString("X");
            }
            // Encoding.Default is the system ANSI code page, so the signature bytes depend on the
            // machine's locale settings.
            byte[] bs0 = System.Text.Encoding.Default.GetBytes(mr_md);
            if (bs0 != null)
            {
                // Copies at most 16 bytes; a longer signature is silently truncated, so two
                // signatures that differ only after byte 16 compare equal.
                for (int i = 0; i < bs0.Length; i++)
                {
                    if (i < 16)
                        Mirror_model_bs[i] = bs0[i];
                }
            }
            // DeviceVN is requested at length 32, matching the 32-byte header that CheckMirrorData
            // compares and saveIOSData writes.
            DeviceVN = Clipboard.getBytes4Str(quan.Basic.BasicDevice.Name, 32);
        }
        /// <summary>
        /// Set when a mirror send finishes, whether or not it succeeded. StackPanel_Loaded clears
        /// it and requests the preset names once.
        /// </summary>
        bool isSendMirror = false;
        private void MirrorButton_Click(object sender, RoutedEventArgs e)
        {
            // Dispatches on the XAML control name, so renaming a button in the XAML silently
            // disables its action here.
            Button bt = sender as Button;

            switch (bt.Name)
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
        /// Checks a 16-byte file header against Mirror_model_bs. Byte 12 carries a data flag that
        /// saveIOSData writes as getDataFlag()+1. When it is nonzero on a specific device and
        /// VerifyDFlag accepts the value minus one, it is zeroed before the comparison. That
        /// zeroing writes into the caller's array. Any other mismatch shows the firmware-version
        /// tip and returns false.
        /// </summary>
        public bool isSameModel(byte[] bm)
        {
            // A null header or one of any length other than 16 bytes is rejected without showing a
            // tip.
            if (bm == null || bm.Length != 16)
                return false;
            if (bm[12] != 0)
            {
                if (Uesr.IsSpecificDevice() && SoftwareTool.VerifyDFlag(bm[12] - 1))
                {
                    bm[12] = 0;
                }
            }
            for (int i = 0; i < 16; i++)
            {
                if (Mirror_model_bs[i] != bm[i])
                {
                    TipTools.showFirmwareVersionTip();
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Loads a mirror file chosen by the user. The previous payload and label are cleared
        /// first, so a cancelled or rejected open leaves nothing to send. Read errors are swallowed
        /// and leave bs null. In same-model-only mode the header is 32 bytes and is checked by
        /// CheckMirrorData. Otherwise the header is the first 16 bytes and is checked by
        /// isSameModel.
        /// </summary>
        private void openIOSData()
        {
            Mirror_Data_bs = null;
            Mir_la_Name.Content = "";
             Microsoft.Win32.OpenFileDialog openfiledialog = new Microsoft.Win32.OpenFileDialog();
            openfiledialog.Filter = "(*.sm)|*.sm";
            byte[] bs = null;
            string fname = "";
            // ShowDialog returns a nullable bool; cancelling yields false and skips the read.
            if ((bool)openfiledialog.ShowDialog())
            {
                try
                {
                    using (StreamReader sr = new StreamReader(openfiledialog.FileName, System.Text.Encoding.Default))
                    {
                        BinaryReader reader = new BinaryReader(sr.BaseStream);
                        // Reads the entire file; the int cast limits this to files under 2 GB.
                        bs = reader.ReadBytes((int)sr.BaseStream.Length);
                        fname = openfiledialog.SafeFileName;
                        reader.Close();
                        sr.Close();
                    }
                }
                catch { }
            }
            if (bs != null)
            {
                if (SoftwareTool.IsOnlySameModelData())
                {
                    CheckMirrorData(bs, fname);
                    return;
                }
                byte[] bsm = UDP_tool.byteCut(bs, 0, 16);
                // A file of 32000 bytes or fewer is rejected silently, before the model check can
                // show any tip.
                if (bsm != null && bs.Length > 32000 && isSameModel(bsm))
                {
                    Mirror_Data_bs = UDP_tool.byteCut(bs, 16, bs.Length - 16);
                    Mir_la_Name.Content = fname;
                }
            }
        }
        /// <summary>
        /// Validates a 32-byte device-name header. The name comparison is skipped when byte 31 is
        /// 0x12 or byte 5 is 0x72. Otherwise every byte must match DeviceVN, with one allowance:
        /// when DeviceVN[5] is 0x42 and byte 11 of both headers is 0x35 or 0x36, the loop jumps
        /// from index 9 to 12, so bytes 9-11 are not compared. The payload starts at offset 32.
        /// </summary>
        private void CheckMirrorData(byte[] bs, string FileName)
        {
            byte[] bsm = UDP_tool.byteCut(bs, 0, 32);
            // As in the 16-byte path, the file must be longer than 32000 bytes, and a shorter one
            // is ignored without a tip.
            if (bsm != null && bs.Length > 32000)
            {
                bool IsCont = true;
                if (bs[31] > 0)
                {
                    if (bs[31] == 0x12)
                        IsCont = false;
                }
                if (IsCont)
                {
                    if (bsm[5] == 0x72 && bsm[5] == bs[5])
                        IsCont = false;
                }
                if (IsCont)
                {
                    for (int c = 0; c < 32; c++)
                    {
                        // Setting c to 12 inside the loop means the comparison below runs for 12
                        // and the loop then continues at 13.
                        if(c==9 && DeviceVN[5]==0x42)
                        {
                            if(DeviceVN[11]==0x35 || DeviceVN[11] == 0x36)
                            {
                                if(bsm[11]==0x35|| bsm[11] == 0x36)
                                c = 12;
                            }
                        }
                        if (DeviceVN[c] != bsm[c])
                        {
                            TipTools.showFirmwareVersionTip();
                            return;
                        }
                    }
                }
                Mirror_Data_bs = UDP_tool.byteCut(bs, 32, bs.Length - 32);
                Mir_la_Name.Content = FileName;
            }
        }
        /// <summary>
        /// Splits the payload into 2048-byte packets. Example: 5000 bytes gives 2 full packets plus
        /// 904, so 3 packets with a last length of 904. For 4096 bytes the remainder is 0, so there
        /// are 2 packets and the last one keeps length 2048. The page is disabled and UDP refresh
        /// is paused until the worker thread restores both.
        /// </summary>
        private void sendIOSData(byte[] bs)
        {
            int maxPack_Count = bs.Length / 2048;
            int LastPack_lenth = bs.Length % 2048;
            if (LastPack_lenth != 0)
                maxPack_Count++;
            else
                LastPack_lenth = 2048;
            Mir_la_maxCount.Content = maxPack_Count;
            Mir_la_step.Content = 0;
            Mir_sl_Pr.Maximum = maxPack_Count;
            Mir_sl_Pr.Value = 0;
            Mir_la_tip.Content = FindResource(("Sending")).ToString();
            Mir_SP_sli.Visibility = Visibility.Visible;
            this.IsEnabled = false;
            UDP.isRefresh = false;
            // The transfer runs on a plain thread so the UI stays responsive, and every control
            // update goes through Dispatcher.Invoke.
            new System.Threading.Thread(delegate ()
            {
                Struct_test.structHeader s_header = new Struct_test.structHeader();
                // A header with Status_code 3 and no data goes first; data packets then use
                // Status_code 1 after a 50 ms pause.
                s_header.Status_code = 0x03;
                s_header.Function_code = (byte)UDP_CommunitionId.Mirror;
                s_header.packet = 0;
                s_header.data_count = 0;
                UDP.send(s_header, null);
                System.Threading.Thread.Sleep(50);
                s_header.Status_code = 1;
                Struct_test.IOS_send_data ios_data = new Struct_test.IOS_send_data();
                ios_data.sum_packets_count = (short)maxPack_Count;
                short pack_step = 1;
                short lenth_time = 2048;
                do
                {
                    if (pack_step == maxPack_Count)
                    {
                        lenth_time = (short)LastPack_lenth;
                    }
                    byte[] bs1 = UDP_tool.byteCut(bs, (pack_step - 1) * 2048, lenth_time);
                    // Every packet is padded with zeros to 2048 bytes, while packets_lenth still
                    // reports the real length, for example 904.
                    if (bs1.Length < 2048)
                    {
                        bs1 = UDP_tool.byteMerger(bs1, new byte[2048 - bs1.Length]);
                    }
                    ios_data.packets_lenth = lenth_time;
                    ios_data.step_count = pack_step;
                    ios_data.send_data = bs1;
                    // The flag is cleared before each send, so only an acknowledgement of this
                    // packet ends the wait.
                    UDP.isSendSuccess = false;
                    UDP.send(s_header, ios_data);
                    int i = 0;
                    // Polls up to 150 times at 20 ms, about 3 seconds, then pauses another 100 ms
                    // before checking the result.
                    do
                    {
                        System.Threading.Thread.Sleep(20);
                        i++;
                    } while (i < 150 && !UDP.isSendSuccess);
                    System.Threading.Thread.Sleep(100);
                    if (!UDP.isSendSuccess)
                    {
                        // A packet without an acknowledgement stops the transfer; later packets
                        // are not sent.
                        break;
                    }
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Mir_la_step.Content = pack_step;
                        Mir_sl_Pr.Value = pack_step;
                    });
                    pack_step++;
                } while (pack_step <= maxPack_Count);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Success means the loop got past the last packet; a break leaves pack_step at
                    // or below maxPack_Count.
                    bool flag_send = pack_step > maxPack_Count;
                    UDP_tool.showTip(TipIndex.tip, flag_send);
                    Mir_SP_sli.Visibility = Visibility.Collapsed;
                    this.IsEnabled = true;
                    UDP.sendSync();
                    isSendMirror = true;
                    UDP.isRefresh = true;
                });
            }).Start();
        }
        /// <summary>
        /// Asks the device to upload its mirror data with Status_code 2, then polls QuanJu.IOS_Step
        /// every 20 ms. IOS_Step is changed outside this page as data arrives. Each change updates
        /// the progress bar and resets the idle counter. The loop ends when the value equals
        /// 0x494F53 or has not changed for more than 200 polls, about 4 seconds.
        /// </summary>
        private void saveIOSData()
        {
            Struct_test.structHeader s_header = new Struct_test.structHeader();
            s_header.Status_code = 0x02;
            s_header.Function_code = (byte)UDP_CommunitionId.Mirror;
            s_header.packet = 0;
            s_header.data_count = 0;
            this.IsEnabled = false;
            UDP.isRefresh = false;
            UDP.send(s_header, null);
            Mirror_ShowSlider();
            new System.Threading.Thread(delegate ()
            {
                // The step is reset before polling so that a value left over from an earlier
                // transfer cannot end this one at once.
                QuanJu.IOS_Step = 0;
                int pack_step = 0;
                int bf_step = 0;
                do
                {
                    if (pack_step == QuanJu.IOS_Step)
                    {
                        bf_step++;
                    }
                    else
                    {
                        // Invoke is synchronous, so the label shows the previous step plus one
                        // before pack_step takes the new value; for example, a change from 0 to 1
                        // displays 1.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Mir_la_maxCount.Content = QuanJu.IOS_MaxStep;
                            Mir_sl_Pr.Maximum = QuanJu.IOS_MaxStep;
                            Mir_la_step.Content = pack_step + 1;
                            Mir_sl_Pr.Value = pack_step + 1;
                        });
                        bf_step = 0;
                        pack_step = QuanJu.IOS_Step;
                    }
                    if ((bf_step > 200) || (QuanJu.IOS_Step == 0x494F53))
                        break;
                    System.Threading.Thread.Sleep(20);
                } while (true);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Mir_SP_sli.Visibility = Visibility.Collapsed;
                    bool flag = QuanJu.IOS_Step == 0x494F53;
                    if (flag)
                    {
                        // Data of 10 bytes or less is discarded, and in that case no tip is shown.
                        if (QuanJu.IOS_Data.Length > 10)
                        {
                            byte[] bs = new byte[0];
                            // The header written here matches what openIOSData expects: DeviceVN
                            // in same-model-only mode, otherwise the 16-byte model signature.
                            if (SoftwareTool.IsOnlySameModelData())
                            {
                                bs = UDP_tool.byteMerger(DeviceVN, QuanJu.IOS_Data);
                            }
                            else
                            {
                                bs = UDP_tool.byteMerger(Mirror_model_bs, QuanJu.IOS_Data);
                                if (Uesr.IsSpecificDevice())
                                {
                                    // Stores the data flag plus one at byte 12, so a zero flag
                                    // still makes the byte nonzero; isSameModel subtracts the one
                                    // again when it checks the flag.
                                    bs[12] = (byte)(SoftwareTool.getDataFlag() + 1);
                                }
                            }
                            if (Clipboard.Savedata_Stream(bs, "sm", "(*.sm)|*.sm"))
                            {
                                UDP_tool.showTip(TipIndex.tip, true);
                            }
                        }
                    }
                    else
                        UDP_tool.showTip(TipIndex.tip, flag);

                    this.IsEnabled = true;
                    UDP.isRefresh = true;
                });
            }).Start();

        }
        /// <summary>
        /// The totals start at zero because the device reports QuanJu.IOS_MaxStep only after the
        /// upload begins.
        /// </summary>
        private void Mirror_ShowSlider()
        {
            Mir_la_maxCount.Content = 0;
            Mir_la_step.Content = 0;
            Mir_sl_Pr.Maximum = 0;
            Mir_sl_Pr.Value = 0;
            Mir_la_tip.Content = FindResource(("Receiving")).ToString();
            Mir_SP_sli.Visibility = Visibility.Visible;
        }
        #endregion
        #region Preset
        /// <summary>
        /// Binds the recall button to slot 1. The preset tab is hidden only when the device has
        /// neither a mirror nor a speaker. Virtual devices lose clear-all and both action panels.
        /// Flow "o", except V_device "001", also loses clear-all and shows the speaker-name
        /// selector.
        /// </summary>
        public void InitPreset()
        {
            BingSaveNames(1);
            if (!Uesr.isHasMirror() && !Uesr.isHasSpeaker())
            {
                TabI_preset.Visibility = Visibility.Collapsed;
            }
            if (Uesr.IsVirtualDevice())
            {
                Pre_bt_clearAll.IsEnabled = false;
                Pre_sp1.IsEnabled = false;
                Pre_sp2.IsEnabled = false;
            }
            if (Uesr.IsFentetro_Software())
            {
                Pre_bt_restore.Content = "System Reset";
            }
            if (Uesr.IsFlow("o") && !Uesr.IsV_device("001"))
            {
                Pre_bt_clearAll.IsEnabled = false;
                sp_SpeakerName.Visibility = Visibility.Visible;
                Pre_cb_SpeakerName.ItemsSource = quan.saveNames.preSpeakerNameLs;
            }
        }
        /// <summary>
        /// Loads a local preset library for virtual devices on flow "q". It needs the folder
        /// VPreset_Library and a subfolder found with quan.Basic.Model as the search pattern; only
        /// the first match is used. Each .sd file becomes save name i+1 without its 3-character
        /// ".sd" suffix, and its bytes are appended to VPreDatas. Any read error turns the feature
        /// off, although names already set remain.
        /// </summary>
        private void InitVirtualPreset()
        {
            isVirtualPreset = Uesr.IsVirtualDevice() && Uesr.IsFlow("q");
            if (!isVirtualPreset)
                return;
            VPreFile_Path = Environment.CurrentDirectory + "/VPreset_Library";
            if (!Directory.Exists(VPreFile_Path))
            {
                isVirtualPreset = false;
                return;
            }
            DirectoryInfo folder = new DirectoryInfo(VPreFile_Path);
            DirectoryInfo[] dirInfo = folder.GetDirectories(quan.Basic.Model);
            if (dirInfo.Length < 1)
            {
                isVirtualPreset = false;
                return;
            }
            FileSystemInfo[] fileInfo = dirInfo[0].GetFiles("*.sd");
            try
            {
                // Clearing first keeps VPreDatas aligned with slot numbers when the library is
                // loaded again.
                VPreDatas.Clear();
                for (int i = 0; i < fileInfo.Length; i++)
                {
                    FileSystemInfo f = fileInfo[i];
                    quan.saveNames.setSaveName(i + 1, f.Name.Substring(0, f.Name.Length - 3));
                    using (StreamReader sr = new StreamReader(f.FullName, System.Text.Encoding.Default))
                    {
                        BinaryReader reader = new BinaryReader(sr.BaseStream);
                        byte[] bs = reader.ReadBytes((int)sr.BaseStream.Length);
                        VPreDatas.Add(bs);
                        reader.Close();
                        sr.Close();
                    }
                }
            }
            catch
            {
                isVirtualPreset = false;
                return;
            }
            Pre_sp1.IsEnabled = true;
            Pre_sp2.IsEnabled = true;
        }
        /// <summary>
        /// Dispatches on the button Tag text, so the tags in the XAML must match these strings
        /// exactly. SelectedIndex is a zero-based slot and is passed on unchanged. The page is
        /// disabled for the duration and re-enabled at the end, including after early returns
        /// inside the called methods.
        /// </summary>
        private void PresetButton_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            this.IsEnabled = false;
            switch (bt.Tag.ToString())
            {
                case "ClearAll":
                    PreClearAll();
                    break;
                case "Restore":
                    PreRestore_default();
                    break;
                case "Stroe_device":
                    PreSave(Pre_CM_Names.SelectedIndex);
                    break;
                case "Recall_device":
                    // UDP refresh is paused around the recall and the PC export so that periodic
                    // polling does not interleave with these transfers.
                    UDP.isRefresh = false;
                    PreRecall(Pre_CM_Names.SelectedIndex);
                    UDP.isRefresh = true;
                    break;
                case "Stroe_PC":
                    LoadingWindow_Dot loading = new LoadingWindow_Dot();
                    loading.showLoadTip_loading();
                    UDP.isRefresh = false;
                    UDP_tool.ExportSyn_FIR(quan.Basic.BasicDevice);
                    UDP.isRefresh = true;
                    loading.closeLoadTip();
                    break;
                case "Recall_PC":
                    // The whole window, not just this page, is disabled during import.
                    Window.GetWindow(this).IsEnabled = false;
                    UDP_tool.ImportSyn_FIR(quan.Basic.BasicDevice);
                    Window.GetWindow(this).IsEnabled = true;
                    break;
                case "Save_SpeakerName":
                    PreSaveSpeakerName();
                    break;
                case "Load_SpeakerName":
                    PreLoadSpeakerName();
                    break;
            }
            this.IsEnabled = true;
        }
        /// <summary>
        /// Omega software first requires the rank-2 password. A confirmation dialog then gates a
        /// mode-3 request, followed by a 100 ms pause. Cancelling either step simply returns, and
        /// PresetButton_Click re-enables the page.
        /// </summary>
        private void PreClearAll()
        {
            if (Uesr.IsOmega_Software())
            {
                Window_input_pwd inp = new Window_input_pwd();
                if (!inp.showboolMessage(Uesr.PWD_rank2, "UnLock Password 2"))
                    return;
            }
            this.IsEnabled = false;
                if (MainWindow.Show_isokWindow(FindResource("ClearAll_tip").ToString()))
                {
                    Struct_test.Save_Recall_data recallD = new Struct_test.Save_Recall_data();
                    recallD.mode = 3;
                UDP.SendStruct(Struct_test.Gongneng.Save_or_Recall_function, Struct_test.Responsed.请求, 0, 0, 0, recallD);
                MainWindow.Sleep(100);
                }
                this.IsEnabled = true;
        }
        /// <summary>
        /// td is zero-based and save names are one-based, so slot index 0 uses name 1. Slots chosen
        /// by isSaveOldName reuse their current name without a prompt. Otherwise a dialog asks for
        /// a name, limited to English on flow "C"; an empty result cancels. The name goes out as 32
        /// bytes in mode 1.
        /// </summary>
        private void PreSave(int td)
        {
            string stm = "";
            string tip = (string)FindResource("replace_tip1")+" " + quan.saveNames.getSaveName(td + 1) + " "+(string)FindResource("replace_tip2");
            Window_inputText iptd = new Window_inputText();
            if (isSaveOldName(td + 1))
            {
                stm = quan.saveNames.getSaveName(td + 1);
            }
            else
            {
                if (Uesr.IsFlow("C"))
                {
                    iptd.setOnlyEnglish();
                }
                stm = iptd.showTextMessage("Save", tip, quan.saveNames.getSaveName(td + 1));
            }
            if (stm != "")
            {
                byte[] bs = Clipboard.getBytes4Str(stm, 32);
                Struct_test.Save_Recall_data recallD = new Struct_test.Save_Recall_data();
                recallD.mode = 1;
                recallD.ch_x = (byte)td;
                // The name bytes are zero-padded to fill the 32-byte buffer.
                recallD.buffers = UDP_tool.byteMerger(bs, new byte[32 - bs.Length]);
                // The flag is reset before sending so that waitResponse sees only this reply; the
                // local name changes only if the reply arrives.
                UDP.IsResponse = false;
                UDP.SendStruct(Struct_test.Gongneng.Save_or_Recall_function, Struct_test.Responsed.请求, 0, 0, 0, recallD);

                UDP_tool.waitResponse(5);
                UDP_tool.showTip(TipIndex.tip, UDP.IsResponse);
                if (UDP.IsResponse)
                {
                    quan.saveNames.setSaveName(td + 1, stm);
                }
            }
        }
        /// <summary>
        /// Sends a mode-2 recall for zero-based slot td after clearing links, then waits on the
        /// loading window and shows the success message. On devices with scenario mode, the
        /// scenario name becomes the recalled slot's name.
        /// </summary>
        private void PreRecall(int td)
        {
            Struct_test.Save_Recall_data recallD = new Struct_test.Save_Recall_data();
            recallD.mode = 2;
            recallD.ch_x = (byte)td;
            LinkFunction.Clear_Link();
            UDP.SendStruct(Struct_test.Gongneng.Save_or_Recall_function, 0, recallD);
            WindowTool.WaitLoading(5000);
            MainWindow.TipMessage(2, (string)FindResource("successfully"));
            if (Uesr.IsHasScenarioMode())
            {
                quan.Basic.ScenarioModeName = quan.saveNames.getSaveName(td + 1);
            }
        }
        /// <summary>
        /// Decides which one-based slots keep their current name on store. On HS1to3 without a
        /// flow, DVN 0 keeps slots above 12 and DVN 18 keeps slots 12 and up. On HS1to3 with a
        /// flow, flow "a" keeps 1-4 and flow "b" keeps 12 and up. Outside HS1to3, flow "g" keeps
        /// 1-5. Example: slot 12 with DVN 0 returns false, so the user is prompted.
        /// </summary>
        private bool isSaveOldName(int num)
        {
            if (Uesr.IsHS1to3())
            {
                if (!Uesr.IsHasFlow())
                {
                    if (Uesr.isDVN_Number(0))
                    {
                        return num > 12;
                    }
                    else if (Uesr.isDVN_Number(18))
                    {
                        return num >= 12;
                    }
                }
                else
                {
                    if (Uesr.IsFlow("a"))
                    {
                        return num < 5;
                    }
                    else if (Uesr.IsFlow("b"))
                    {
                        return num >= 12;
                    }
                }
            }
            else if (Uesr.IsFlow("g"))
            {
                return num < 6;
            }
            return false;
        }
        /// <summary>
        /// Mode 0 asks the device for the preset names without waiting; the reply is handled
        /// elsewhere.
        /// </summary>
        private void PreRequestNames()
        {
            Struct_test.Save_Recall_data recallD = new Struct_test.Save_Recall_data();
            recallD.mode = 0;
            UDP.SendStruct(Struct_test.Gongneng.Save_or_Recall_function, Struct_test.Responsed.接收, 0, 0, 0, recallD);
        }
        /// <summary>
        /// Binds the recall button's IsEnabled to property "Name"+TD on QuanJu.SaveNames through
        /// format_StringIsNull, so TD 3 binds to Name3. Recall thereby follows whether the selected
        /// slot has a name. The store button is then set for the same slot.
        /// </summary>
        private void BingSaveNames(int TD)
        {
            Binding b = new Binding("Name" + TD)
            {
                Source = QuanJu.SaveNames,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new format_StringIsNull(),
                Mode = BindingMode.OneWay
            };
            Pre_bt_Racall.SetBinding(Button.IsEnabledProperty, b);

            setPresetFeixed(TD);
        }
        /// <summary>
        /// TD is one-based. The virtual preset library always blocks storing. Otherwise store is
        /// enabled unless IsFixed and IsPreserFixed8 both hold and TD is 1-8; slot 9 and above can
        /// always be stored to.
        /// </summary>
        private void setPresetFeixed(int TD)
        {
            if (isVirtualPreset)
            {
                Pre_bt_Stroe.IsEnabled = false;
                return;
            }
            Pre_bt_Stroe.IsEnabled = true;
            if (IsFixed && Uesr.IsPreserFixed8() && TD < 9)
            {
                Pre_bt_Stroe.IsEnabled = false;
            }
        }
        /// <summary>
        /// 恢复出厂
        /// </summary>
        private void PreRestore_default()
        {
            this.IsEnabled = false;
            UDP.isRefresh = false;
            // Reads the message from the first merged dictionary rather than through FindResource,
            // so that dictionary must exist and contain Factory_Reset_tip.
            ResourceDictionary dictionary = Application.Current.Resources.MergedDictionaries[0];
            string mess = (string)dictionary["Factory_Reset_tip"];
            if (MainWindow.Show_isokWindow(mess))
            {
                LinkFunction.Clear_Link();
                QuanJu.ResetInputGroupVol();
                // Virtual devices and the test flag reset locally. Only real devices receive the
                // Factory_Reset command, and on flow "i" the names are requested again 100 ms
                // later.
                if (Uesr.IsVirtualDevice())
                {
                    VirtualTool.ResetCurrentVDInfo();
                }
                else if (QuanJu.TestFalge)
                {
                    DemoData.setDemo();
                }
                else
                {
                    UDP.SendStruct(Struct_test.Gongneng.Factory_Reset, 0, (byte)1);
                    if (Uesr.IsFlow("i"))
                    {
                        MainWindow.Sleep(100);
                        PreRequestNames();
                    }
                    WindowTool.WaitLoading(5000);
                }
            }
            this.IsEnabled = true;
            UDP.isRefresh = true;
        }
        /// <summary>
        /// Accepts a synchronisation file only when it matches this device. The file needs at least
        /// 32 bytes, and its count of whole 2048-byte blocks must be 0 or OutTDNum; with 8 outputs
        /// that means a length from 16384 to 18431. The 32-byte header is decoded, stripped of
        /// trailing NULs, must keep at least 16 characters, and is split by ParseSynName into
        /// fields that are compared with the device.
        /// </summary>
        public void PreOpenSyn_FIRFile()
        {
            byte[] bs = null;
            Microsoft.Win32.OpenFileDialog openfiledialog = new Microsoft.Win32.OpenFileDialog();
            openfiledialog.Filter = "(*.sd)|*.sd|(*.txt)|*.txt";
            if ((bool)openfiledialog.ShowDialog())
            {
                try
                {
                    using (StreamReader sr = new StreamReader(openfiledialog.FileName, System.Text.Encoding.Default))
                    {
                        BinaryReader reader = new BinaryReader(sr.BaseStream);
                        bs = reader.ReadBytes((int)sr.BaseStream.Length);
                        string name = openfiledialog.SafeFileName;
                        reader.Close();
                        sr.Close();
                    }
                }
                catch
                { }
            }
            if (bs == null)
                return;
            if (bs.Length < 32)
                return;
            byte[] bsm = UDP_tool.byteCut(bs, 0, 32);
            int blenth = bs.Length % 2048;
            int TD_num = bs.Length / 2048;
            // Length modulo 2048 is computed but not used in these checks; only the whole-block
            // count is checked.
            if (TD_num != 0 && TD_num != QuanJu.Basic1.OutTDNum)
                return;
            string bf_name = System.Text.Encoding.Default.GetString(bsm);
            char[] delimit = { '\0' };
            string str = bf_name.TrimEnd(delimit);
            if (str.Length < 16)
                return;
            string FrequencyNum, VN_ts;
            int type_device, Mode_N, Vd_V;
            UDP_tool.ParseSynName(str, out FrequencyNum, out Mode_N, out type_device, out Vd_V, out VN_ts);
            bool flag = false;
            if (FrequencyNum.Equals("0")) //老的同步数据
            {
                // Old format: ModeNumber and V_Tag must match. If neither V_num nor the file's
                // type is 111 the file is accepted; otherwise the version strings must also be
                // equal.
                if (QuanJu.Basic1.BasicDevice.ModeNumber.Equals(Mode_N)
                    && QuanJu.Basic1.BasicDevice.V_Tag.Equals(Vd_V))
                {
                    if (QuanJu.Basic1.BasicDevice.V_num != 111 && type_device != 111)
                    {
                        flag = true;
                    }
                    else if (QuanJu.Basic1.BasicDevice.Version.Equals(VN_ts))
                    {
                        flag = true;
                    }
                }
            }
            else if (QuanJu.Basic1.BasicDevice.FlowNum.Equals(FrequencyNum) && !FrequencyNum.Equals("0"))
            {
                flag = true;
            }
            if (flag)
                Preset_Data_bs = bs;
        }
        #endregion

        #region Speaker
        /// <summary>
        /// Mode 5 asks for the speaker names, but only when the speaker selector was made visible
        /// by InitPreset.
        /// </summary>
        public void PreReadSpeakerName()
        {
            if (sp_SpeakerName.Visibility != Visibility.Visible)
                return;
            Struct_test.Save_Recall_data recallD = new Struct_test.Save_Recall_data();
            recallD.mode = 5;
            UDP.SendStruct(Struct_test.Gongneng.Save_or_Recall_function, Struct_test.Responsed.接收, 0, 0, 0, recallD);
            MainWindow.Sleep(100);
        }
        /// <summary>
        /// Loads the selected speaker slot with mode 7; with no selection, SelectedIndex is -1 and
        /// nothing is sent.
        /// </summary>
        public void PreLoadSpeakerName()
        {
            int td = Pre_cb_SpeakerName.SelectedIndex;
            if (td < 0)
                return;
            Struct_test.Save_Recall_data recallD = new Struct_test.Save_Recall_data();
            recallD.mode = 7;
            recallD.ch_x = (byte)td;
            UDP.SendStruct(Struct_test.Gongneng.Save_or_Recall_function, Struct_test.Responsed.请求, 0, 0, 0, recallD);
            MainWindow.Sleep(100);
        }
        /// <summary>
        /// Prompts with the slot's current name and sends the new one with mode 6. The local list
        /// changes only after the device responds, and an empty input cancels.
        /// </summary>
        public void PreSaveSpeakerName()
        {
            int td = Pre_cb_SpeakerName.SelectedIndex;
            if (td < 0)
                return;
            Window_inputText iptd = new Window_inputText();
            // preSpeakerNameLs must hold at least as many entries as the combo box, because it is
            // indexed with the selected index.
            string stm = iptd.showTextMessage("", "Set Speaker Name", quan.saveNames.preSpeakerNameLs[td]);
            if (stm != "")
            {
                byte[] bs = Clipboard.getBytes4Str(stm, 32);
                Struct_test.Save_Recall_data recallD = new Struct_test.Save_Recall_data();
                recallD.mode = 6;
                recallD.ch_x = (byte)td;
                recallD.buffers = bs;
                UDP.IsResponse = false;
                UDP.SendStruct(Struct_test.Gongneng.Save_or_Recall_function, Struct_test.Responsed.请求, 0, 0, 0, recallD);

                UDP_tool.waitResponse(5);
                UDP_tool.showTip(TipIndex.tip, UDP.IsResponse);
                if (UDP.IsResponse)
                {
                    quan.saveNames.preSpeakerNameLs[td] = stm;
                }
            }
        }
        #endregion
        /// <summary>
        /// Ignores changes raised before the page loads. A selection beyond maxItemIndex is pulled
        /// back; for example, with maxItemIndex 11, choosing index 14 becomes 11. Setting
        /// SelectedIndex raises this handler again, and the recall binding then follows the
        /// one-based slot.
        /// </summary>
        private void Pre_CM_Names_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsLoaded)
                return;
            ComboBox cm = sender as ComboBox;
            if (cm.SelectedIndex > maxItemIndex)
            {
                cm.SelectedIndex = maxItemIndex;
            }
            BingSaveNames(cm.SelectedIndex + 1);
        }
        /// <summary>
        /// Only the exact strings "Null" and "null" count as an empty slot; other casings such as
        /// "NULL" count as a name.
        /// </summary>
        public bool IsNotNull_saveName(ComboBox com)
        {
            string str = quan.saveNames.getSaveName(com.SelectedIndex + 1);
            bool BL = true;
            if (str.Equals("Null") || str.Equals("null"))
            {
                BL = false;
            }
            return BL;
        }
        #region 预置位可见性
        /// <summary>
        /// Toggles slots 17-24 based on the current state of item 17. Hiding them sets maxItemIndex
        /// to 15 and moves a selection at index 16 or above back to slot 1. Showing them sets it to
        /// 23.
        /// </summary>
        private void setPreVis17_24()
        {
            Visibility BL = Pre_cbI17.Visibility;
            if (BL == Visibility.Visible)
            {
                BL = Visibility.Collapsed;
                maxItemIndex = 15;
                if (Pre_CM_Names.SelectedIndex >= 16)
                {
                    Pre_CM_Names.SelectedIndex = 0;
                }
            }
            else
            {
                BL = Visibility.Visible;
                maxItemIndex = 23;
            }
            Pre_cbI17.Visibility = BL;
            Pre_cbI18.Visibility = BL;
            Pre_cbI19.Visibility = BL;
            Pre_cbI20.Visibility = BL;
            Pre_cbI21.Visibility = BL;
            Pre_cbI22.Visibility = BL;
            Pre_cbI23.Visibility = BL;
            Pre_cbI24.Visibility = BL;
        }
        /// <summary>
        /// Sets slots 33-40 explicitly rather than toggling them. Hidden gives maxItemIndex 31,
        /// with any selection at index 32 or above reset to slot 1; visible gives 39.
        /// </summary>
        private void setPreVis33_40(bool IsVis)
        {
            Visibility BL = IsVis ? Visibility.Visible : Visibility.Collapsed;
            if (BL == Visibility.Collapsed)
            {
                maxItemIndex = 31;
                if (Pre_CM_Names.SelectedIndex >= 32)
                {
                    Pre_CM_Names.SelectedIndex = 0;
                }
            }
            else
            {
                maxItemIndex = 39;
            }
            Pre_cbI33.Visibility = BL;
            Pre_cbI34.Visibility = BL;
            Pre_cbI35.Visibility = BL;
            Pre_cbI36.Visibility = BL;
            Pre_cbI37.Visibility = BL;
            Pre_cbI38.Visibility = BL;
            Pre_cbI39.Visibility = BL;
            Pre_cbI40.Visibility = BL;
        }
        /// <summary>
        /// Only shows slots; it never hides any, and it raises maxItemIndex to 23.
        /// </summary>
        private void ShowPreVis17_24()
        {
            Visibility BL = Visibility.Visible;
            Pre_cbI17.Visibility = BL;
            Pre_cbI18.Visibility = BL;
            Pre_cbI19.Visibility = BL;
            Pre_cbI20.Visibility = BL;
            Pre_cbI21.Visibility = BL;
            Pre_cbI22.Visibility = BL;
            Pre_cbI23.Visibility = BL;
            Pre_cbI24.Visibility = BL;
            maxItemIndex = 23;
        }
        /// <summary>
        /// Slots 25-32 have no toggle of their own here, so this is the only path that shows them;
        /// maxItemIndex becomes 39.
        /// </summary>
        private void ShowPreVis17_40()
        {
            ShowPreVis17_24();
            Visibility BL = Visibility.Visible;
            Pre_cbI25.Visibility = BL;
            Pre_cbI26.Visibility = BL;
            Pre_cbI27.Visibility = BL;
            Pre_cbI28.Visibility = BL;
            Pre_cbI29.Visibility = BL;
            Pre_cbI30.Visibility = BL;
            Pre_cbI31.Visibility = BL;
            Pre_cbI32.Visibility = BL;
            Pre_cbI33.Visibility = BL;
            Pre_cbI34.Visibility = BL;
            Pre_cbI35.Visibility = BL;
            Pre_cbI36.Visibility = BL;
            Pre_cbI37.Visibility = BL;
            Pre_cbI38.Visibility = BL;
            Pre_cbI39.Visibility = BL;
            Pre_cbI40.Visibility = BL;
            maxItemIndex = 39;
        }
        /// <summary>
        /// Toggles slots 13-16 based on item 13; hiding resets a selection at index 12 or above and
        /// sets maxItemIndex to 11.
        /// </summary>
        private void setPreVis13_16()
        {
            Visibility BL = Pre_cbI13.Visibility;
            if (BL == Visibility.Visible)
            {
                BL = Visibility.Collapsed;
                if (Pre_CM_Names.SelectedIndex >= 12)
                {
                    Pre_CM_Names.SelectedIndex = 0;
                }
                maxItemIndex = 11;
            }
            else
            {
                BL = Visibility.Visible;
                maxItemIndex = 15;
            }
            Pre_cbI13.Visibility = BL;
            Pre_cbI14.Visibility = BL;
            Pre_cbI15.Visibility = BL;
            Pre_cbI16.Visibility = BL;
        }
        /// <summary>
        /// Toggles slots startNum to endNum among items 9-16, reading the current state from item
        /// endNum; only 14, 15 and 16 are handled as endNum. Hiding sets maxItemIndex to
        /// startNum-2. Example (9,14): if item 14 is visible, items 9-14 are hidden, maxItemIndex
        /// becomes 7 and a selection at index 8 or above goes back to slot 1.
        /// </summary>
        private void setPreVis_numTo16(int startNum, int endNum)
        {
            Visibility vi = Pre_cbI16.Visibility;
            switch (endNum)
            {
                case 15:
                    vi = Pre_cbI15.Visibility;
                    break;
                case 14:
                    vi = Pre_cbI14.Visibility;
                    break;
            }
            if (vi == Visibility.Visible)
            {
                vi = Visibility.Collapsed;
                if (Pre_CM_Names.SelectedIndex >= startNum - 1)
                {
                    Pre_CM_Names.SelectedIndex = 0;
                }
                maxItemIndex = startNum - 2;
            }
            else
            {
                vi = Visibility.Visible;
                maxItemIndex = endNum - 1;
            }
            if (endNum >= 16 && startNum <= 16)
            {
                Pre_cbI16.Visibility = vi;
            }
            if (endNum >= 15 && startNum <= 15)
            {
                Pre_cbI15.Visibility = vi;
            }
            if (endNum >= 14 && startNum <= 14)
            {
                Pre_cbI14.Visibility = vi;
            }
            if (endNum >= 13 && startNum <= 13)
            {
                Pre_cbI13.Visibility = vi;
            }
            if (endNum >= 12 && startNum <= 12)
            {
                Pre_cbI12.Visibility = vi;
            }
            if (endNum >= 11 && startNum <= 11)
            {
                Pre_cbI11.Visibility = vi;
            }
            if (endNum >= 10 && startNum <= 10)
            {
                Pre_cbI10.Visibility = vi;
            }
            if (endNum >= 9 && startNum <= 9)
            {
                Pre_cbI9.Visibility = vi;
            }
        }
        /// <summary>
        /// Each call toggles the flow's extra slots, flips IsFixed and re-evaluates the store
        /// button, so a second call brings the visibility and lock state back. Selections reset
        /// while hiding are not restored. Where IsPresetVis33_40 holds, slots 33-40 flip as well.
        /// </summary>
        public void setPreVisibility()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "d":
                case "h":
                case "k":
                case "l":
                case "m":
                    setPreVis17_24();
                    break;
                case "a":
                case "f":
                case "j":
                    setPreVis_numTo16(13, 16);
                    break;
                case "g":
                    setPreVis_numTo16(12, 16);
                    break;
                case "s":
                    setPreVis_numTo16(9, 14);
                    break;
            }
            IsFixed = !IsFixed;
            setPresetFeixed(Pre_CM_Names.SelectedIndex + 1);
            if (Uesr.IsPresetVis33_40())
            {
                setPreVis33_40(Pre_cbI33.Visibility != Visibility.Visible);
            }
        }
        /// <summary>
        /// Only hides slots: items num+1 through 16 (down to item 9), and items 6-8 as well when
        /// num is 5. maxItemIndex becomes num-1. Example: num 12 hides 13-16 and allows indices
        /// 0-11.
        /// </summary>
        public void setPrevis_num(int num)
        {
            if (num < 16)
            {
                Pre_cbI16.Visibility = Visibility.Collapsed;
            }
            if (num < 15)
            {
                Pre_cbI15.Visibility = Visibility.Collapsed;
            }
            if (num < 14)
            {
                Pre_cbI14.Visibility = Visibility.Collapsed;
            }
            if (num < 13)
            {
                Pre_cbI13.Visibility = Visibility.Collapsed;
            }
            if (num < 12)
            {
                Pre_cbI12.Visibility = Visibility.Collapsed;
            }
            if (num < 11)
            {
                Pre_cbI11.Visibility = Visibility.Collapsed;
            }
            if (num < 10)
            {
                Pre_cbI10.Visibility = Visibility.Collapsed;
            }
            if (num < 9)
            {
                Pre_cbI9.Visibility = Visibility.Collapsed;
            }
            if (num == 5)
            {
                Pre_cbI8.Visibility = Visibility.Collapsed;
                Pre_cbI7.Visibility = Visibility.Collapsed;
                Pre_cbI6.Visibility = Visibility.Collapsed;
            }
            maxItemIndex = num - 1;
        }
        #endregion

        /// <summary>
        /// After a mirror send, the preset names are requested once, because the device data may
        /// have changed. Slot visibility is then set by device type. Preset40 devices start with
        /// all 40 slots, and 33-40 are hidden again for IsPresetVis33_40 or flow "r". Other devices
        /// are cut down by flow, for example to 11 slots for "g" or 5 for "o".
        /// </summary>
        private void StackPanel_Loaded(object sender, RoutedEventArgs e)
        {
            if (isSendMirror)
            {
                isSendMirror = false;
                PreRequestNames();
            }
            if (Uesr.IsPreset40())
            {
                ShowPreVis17_40();
                if (Uesr.IsPresetVis33_40())
                {
                    setPreVis33_40(false);
                }
                if (Uesr.IsFlow("r"))
                {
                    setPreVis33_40(false);
                }
            }
            else
            {
                if (Uesr.IsFlow("s"))
                {
                    // Flow "s" is limited to 8 slots before the chain below, which can change the
                    // slots again.
                    setPrevis_num(8);
                }
                if (Uesr.IsFlow("B") && "004118".Equals(quan.Basic.BasicDevice.Version))
                {
                    ShowPreVis17_24();
                }
                else if (Uesr.ISVN(118) && Uesr.IsFlow("B"))
                {
                    ShowPreVis17_40();
                }
                else if (Uesr.ISVN(117) && Uesr.IsWhole())
                {
                    ShowPreVis17_24();
                }
                else if (Uesr.IsFlow("D") || (Uesr.IsFlow("B") && Uesr.ISVN(116)) || Uesr.IsFlow("E"))
                {
                    setPrevis_num(15);
                }
                else if (Uesr.IsFlow("a") || Uesr.IsFlow("f") || Uesr.IsFlow("j"))
                {
                    setPrevis_num(12);
                }
                else if (Uesr.IsFlow("g"))
                {
                    setPrevis_num(11);
                }
                else if (Uesr.IsFlow("o"))
                {
                    setPrevis_num(5);
                }
            }

        }

        public void InitSpeaker()
        {
            // The speaker tab is set explicitly both ways, so the XAML default does not matter.
            if (Uesr.isHasSpeaker())
            {
                TabI_Speaker.Visibility = Visibility.Visible;
            }
            else
            {
                TabI_Speaker.Visibility = Visibility.Collapsed;
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Both requests are sent without waiting; the replies fill the names asynchronously.
            PreReadSpeakerName();
            PreRequestNames();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            SpPage.firstShow = false;
        }
    }
}
