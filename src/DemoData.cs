/*
 * Stands in for a device in demo mode. setDemo writes fixed values into the models of the eight
 * input and output channels and rebuilds the in-memory EQ and FIR stores. It then passes the
 * stored EQs to RD_All for the EQ pages. The EQ getters hand out copies of the stored band arrays,
 * the FIR getters hand out the stored arrays themselves, and getLimiterStruct and getAllChOut_bs
 * build device-format records from the live models. ExportData serializes the channel values and
 * the stores into a DemoPreset file; Importdata reads one back into the models and stores and
 * refreshes the EQ pages.
 */
using System;
using System.Text;
using Struct_test;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Virtuals;

namespace 上位机控制程序1
{
    /// <summary>
    /// Demo mode's device data. setDemo fills the models of the opened demo device (Basic1,
    /// CH1..CH8, CH_out1..CH_out8) directly; the EQ and FIR data of its channels are kept here,
    /// in memory, and stand in for the device's replies to copy, save and export.
    /// </summary>
    public static class DemoData
    {
        /// <summary>
        /// Size of every store below and bound of every channel loop; DemoPreset.Channels is a
        /// separate literal 8, so both must change together.
        /// </summary>
        const int CHs = 8;

        /// <summary>
        /// Each store gets default values when the class is first used and is rebuilt by setDemo,
        /// so reopening the demo device drops EQ, FIR and name edits made earlier.
        /// </summary>
        static input_filter_data[] InEQs = newEQs();
        static input_filter_data[] Out10EQs = newEQs();
        static input_filter_data[] OutYWEQs = newEQs();
        static out_filter_data[] OutEQs = newOutEQs();
        static float[][] FIRs = newFIRs();
        static byte[][] FIRNames = newFIRNames();

        #region 演示设备
        /// <summary>
        /// Fills the opened demo device with plausible values: all channels routed straight,
        /// 0 dB, no delay, limiters at the channel maxima, flat EQ and FIR, a signal on every
        /// meter. The models do not send while they are filled (YN false).
        /// </summary>
        public static void setDemo()
        {
            // Rebuilt before the channels are filled, because setDemoInput reads InEQs for the
            // high-pass frequency and the EQ it applies.
            InEQs = newEQs();
            Out10EQs = newEQs();
            OutYWEQs = newEQs();
            OutEQs = newOutEQs();
            FIRs = newFIRs();
            FIRNames = newFIRNames();

            // Only the readings of Basic1: its settings send to the device when they change.
            Basic basic = QuanJu.Basic1;
            basic.PowrT = 38;
            basic.MAX_T = 40;
            basic.FanPercent = 30;

            // Input i and output i are filled in the same pass; getAllChOut_bs also pairs them,
            // reading fir_Bypass from input index.
            for (int i = 0; i < CHs; i++)
            {
                setDemoInput(Clipboard.getCHInput(i), i);
                setDemoOutput(Clipboard.getCHOutput(i), i);
            }
            // Runs after the loop so the pages show the stores just rebuilt.
            showEQs();
        }

        /// <summary>
        /// The input and ten-band output EQ pages of the device's channels show the demo EQ, as
        /// they show a device's after its sync.
        /// </summary>
        static void showEQs()
        {
            // Bounded by both the device's channel count and CHs: with 4 inputs only channels 0 to
            // 3 are shown, and with 12 the loop stops at 8 because the stores hold only 8.
            for (int i = 0; i < QuanJu.Basic1.InputTDNum && i < CHs; i++)
            {
                RD_All.Input_eq(getInput_eq(i), (byte)i);
            }
            for (int i = 0; i < QuanJu.Basic1.OutTDNum && i < CHs; i++)
            {
                RD_All.Output10_eq(getOutput10_eq(i), (byte)i);
            }
        }

        static void setDemoInput(Channels chn, int i)
        {
            // Every field is set while YN is false, and YN is set back to true only after the last
            // one.
            chn.YN = false;
            chn.SignalType = Channels.AnalogSource;
            chn.GainInput = 0;
            chn.VolumeInput = 0;
            chn.DelayInput = 0;
            chn.muteInput = false;
            chn.Phase = false;
            chn.fir_Bypass = true;
            chn.Gain_Ana = 0;
            chn.Gain_Dig = 0;
            chn.Gain_AES = 0;
            chn.Delay_Ana = 0;
            chn.Delay_Dig = 0;
            chn.Delay_AES = 0;
            chn.SignalValue = 0.1; // volts: -20 dBV on the input meters
            // Each output mixes its own input only.
            chn.sound_Mix.Mute_Mix1 = i != 0;
            chn.sound_Mix.Mute_Mix2 = i != 1;
            chn.sound_Mix.Mute_Mix3 = i != 2;
            chn.sound_Mix.Mute_Mix4 = i != 3;
            chn.sound_Mix.Vol_Mix1 = 0;
            chn.sound_Mix.Vol_Mix2 = 0;
            chn.sound_Mix.Vol_Mix3 = 0;
            chn.sound_Mix.Vol_Mix4 = 0;
            // The high-pass frequency is taken from band 0 of this input's default EQ, so the
            // model and the stored EQ agree.
            chn.EQ_HP_Fre = InEQs[i].input[0].f_freq.freq_datas;
            chn.YN = true;
            // The stored EQ itself is passed here, not a copy from getInput_eq.
            RD_All.setEQ_LDCData(InEQs[i], (byte)i);
        }

        static void setDemoOutput(Channels_out chnOut, int i)
        {
            chnOut.YN = false;
            chnOut.VolumeOut = 0;
            chnOut.DelayOut = 0;
            chnOut.muteOut = false;
            chnOut.Polarity = false;
            chnOut.CPCR = 0;
            // RMS_max and peak_max are read from the model, so both thresholds end at whatever
            // maxima the channel already holds.
            chnOut.RMS_Value = chnOut.RMS_max;
            chnOut.RMS_StartTime = 10;
            chnOut.RMS_endTime = 500;
            chnOut.RMS_Auto = false;
            chnOut.RMS_Bypass = false;
            chnOut.Peak_Value = chnOut.peak_max;
            chnOut.Peak_KeepTime = 10;
            chnOut.Peak_endTime = 100;
            chnOut.Peak_Bypass = false;
            chnOut.NoiseSwitch = false;
            chnOut.NoiseGate = -70;
            chnOut.LoadData = 8;
            chnOut.CHV = 20;
            chnOut.CHA = 2.5;
            chnOut.CHT = 38;
            chnOut.CHZ = 8;
            // Damping is computed for 8, the same value as CHZ and LoadData above.
            chnOut.CHdamp = VirtualTool.calculateDamping(8);
            chnOut.LimitdB = 0;
            chnOut.YN = true;
            chnOut.EQdata.setIsEnabled(true);
        }
        #endregion

        #region EQ
        static input_filter_data[] newEQs()
        {
            // getEQ10 is called once per channel, so each channel gets its own default EQ.
            input_filter_data[] eqs = new input_filter_data[CHs];
            for (int i = 0; i < CHs; i++)
            {
                eqs[i] = VirtualDatas.getEQ10();
            }
            return eqs;
        }

        /// <summary>
        /// Seven-band output EQ: the first seven bands of the ten-band default.
        /// </summary>
        static out_filter_data[] newOutEQs()
        {
            out_filter_data[] eqs = new out_filter_data[CHs];
            for (int i = 0; i < CHs; i++)
            {
                // Each channel parses the ten-band default bytes separately, giving it its own
                // out_filter_data.
                eqs[i] = (out_filter_data)UDP_tool.BytesToStuct(VirtualDatas.VirtualEQ10, typeof(out_filter_data));
            }
            return eqs;
        }

        // The stores are handed out as copies, so a caller that changes a band does not change
        // them.
        static input_filter_data copy(input_filter_data eq)
        {
            // The band array is cloned, so writing into the returned array does not change the
            // array held in the store.
            eq.input = (filter_data[])eq.input.Clone();
            return eq;
        }

        public static input_filter_data getInput_eq(int ch)
        {
            return copy(InEQs[ch]);
        }

        public static input_filter_data getOutput10_eq(int ch)
        {
            return copy(Out10EQs[ch]);
        }

        public static input_filter_data getOutput_EQ_YW(int ch)
        {
            return copy(OutYWEQs[ch]);
        }

        public static out_filter_data getOutput_eq(int ch)
        {
            // Same copy as copy(), done inline because out_filter_data keeps its bands in output
            // rather than input.
            out_filter_data eq = OutEQs[ch];
            eq.output = (filter_data[])eq.output.Clone();
            return eq;
        }

        /// <summary>
        /// Resets the EQ of a channel to the default and shows it on the EQ page that asked.
        /// </summary>
        public static void EQ_Reset(byte ch, bool isInput)
        {
            // ch is a byte, so only the upper bound needs a check; channels 8 and above are
            // ignored without a message.
            if (ch >= CHs)
                return;
            if (isInput)
            {
                InEQs[ch] = VirtualDatas.getEQ10();
                RD_All.Input_eq(getInput_eq(ch), ch);
            }
            else
            {
                // An output reset rebuilds both the ten-band and the YW store but shows only the
                // YW one, through Output23_eq; the seven-band OutEQs entry keeps its values.
                Out10EQs[ch] = VirtualDatas.getEQ10();
                OutYWEQs[ch] = VirtualDatas.getEQ10();
                RD_All.Output23_eq(getOutput_EQ_YW(ch), ch);
            }
        }
        #endregion

        #region 限幅器与扬声器
        /// <summary>
        /// Limiter of output n as the device sends it (StruLimiter_R_P).
        /// </summary>
        public static StruLimiter_R_P getLimiterStruct(byte n)
        {
            // Read from the live output model on each call, so the result reflects edits made on
            // the page.
            Channels_out chnOut = Clipboard.getCHOutput(n);
            StruLimiter_R_P limiter = new StruLimiter_R_P();
            limiter.RMS_Threshold = (float)chnOut.RMS_Value;
            // The short casts drop any fraction of the times, so 10.7 becomes 10.
            limiter.RMS_Attack = (short)chnOut.RMS_StartTime;
            limiter.RMS_Release = (short)chnOut.RMS_endTime;
            limiter.RMS_Bypass = (byte)(chnOut.RMS_Bypass ? 1 : 0);
            // Auto maps inverted: RMS_Auto true gives 0 and false gives 1, while the bypass flags
            // map true to 1.
            limiter.RMS_Auto = (byte)(chnOut.RMS_Auto ? 0 : 1);
            limiter.peak_Threshold = (float)chnOut.Peak_Value;
            limiter.peak_Keep = (short)chnOut.Peak_KeepTime;
            limiter.peak_Release = (short)chnOut.Peak_endTime;
            limiter.peak_Bypass = (byte)(chnOut.Peak_Bypass ? 1 : 0);
            limiter.LimterLoad = (float)chnOut.LoadData;
            return limiter;
        }

        /// <summary>
        /// All data of output index as the device sends it: the 117 speaker record, followed by
        /// the default DEQ block on devices of version 118.
        /// </summary>
        public static byte[] getAllChOut_bs(int index)
        {
            Channels_out chnOut = Clipboard.getCHOutput(index);
            SpeakerData_117 sp = new SpeakerData_117();
            // A 64-byte device name field left all zero.
            sp.Machine_Dname = new byte[64];
            // The FIR store's arrays are placed in the record directly.
            sp.fir512_data.fir_data = FIRs[index];
            sp.fir512_data.fir_name = FIRNames[index];
            sp.fir_bypass = (byte)(Clipboard.getCHInput(index).fir_Bypass ? 1 : 0);
            // filter_out takes the ten-band output EQ copy, not the seven-band OutEQs entry.
            sp.filter_out = getOutput10_eq(index);
            sp.vol_out = (float)chnOut.VolumeOut;
            sp.delay_out = (float)chnOut.DelayOut;
            sp.Inverted_data_out = (byte)(chnOut.Polarity ? 1 : 0);
            // Mute is written inverted: muteOut true gives 0.
            sp.mute_out = (byte)(chnOut.muteOut ? 0 : 1);
            sp.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds = (float)chnOut.RMS_Value;
            sp.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks = (short)chnOut.RMS_StartTime;
            sp.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases = (short)chnOut.RMS_endTime;
            sp.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass = (byte)(chnOut.RMS_Bypass ? 1 : 0);
            sp.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto = (byte)(chnOut.RMS_Auto ? 0 : 1);
            sp.RMS_Limiter_out.RMS_Limiter_max = chnOut.RMS_max;
            sp.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds = (float)chnOut.Peak_Value;
            sp.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds = (short)chnOut.Peak_KeepTime;
            sp.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays = (short)chnOut.Peak_endTime;
            sp.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass = (byte)(chnOut.Peak_Bypass ? 1 : 0);
            sp.peak_data_out.peak_Limiter_max = chnOut.peak_max;
            sp.load_data = (float)chnOut.LoadData;
            // The output's name is converted into the 16-byte SpeakerName field.
            sp.SpeakerName = Clipboard.getBytes4Str(QuanJu.OutNames.getOutName(index), 16);
            byte[] bs = UDP_tool.StructToBytes(sp);
            // On version 118 the default DEQ bytes from VirtualTool.Virtual_SynDEQ are appended
            // after the speaker record.
            if (Uesr.ISVN(118))
            {
                bs = UDP_tool.byteMerger(bs, VirtualTool.Virtual_SynDEQ);
            }
            return bs;
        }
        #endregion

        #region FIR
        /// <summary>
        /// A flat FIR: a unit impulse of 512 taps.
        /// </summary>
        static float[][] newFIRs()
        {
            float[][] firs = new float[CHs][];
            for (int i = 0; i < CHs; i++)
            {
                // Tap 0 is 1 and taps 1 to 511 stay 0, so the filter passes the signal unchanged.
                firs[i] = new float[512];
                firs[i][0] = 1;
            }
            return firs;
        }

        static byte[][] newFIRNames()
        {
            byte[][] names = new byte[CHs][];
            for (int i = 0; i < CHs; i++)
            {
                names[i] = new byte[32];
                // The four bytes of "Flat" fill the start of the 32-byte name; the other 28 bytes
                // stay zero.
                Encoding.Default.GetBytes("Flat").CopyTo(names[i], 0);
            }
            return names;
        }

        public static float[] getDemo_FIR(int ch)
        {
            // Unlike the EQ getters, this returns the stored array itself, so a caller that writes
            // into it changes the store.
            return FIRs[ch];
        }

        public static byte[] getDemo_FIRName(int ch)
        {
            return FIRNames[ch];
        }

        public static void setDemo_FIR(int ch, float[] fir)
        {
            // A null FIR keeps the previous one; Importdata relies on this when a channel in the
            // file has no FIR.
            if (fir == null)
                return;
            FIRs[ch] = fir;
        }

        public static void setDemo_FIR(int ch, float[] fir, string name)
        {
            setDemo_FIR(ch, fir);
            // The name is converted into the 32-byte form the name store uses before it is stored.
            setDemo_FIRName(ch, Clipboard.getBytes4Str(name, 32));
        }

        public static void setDemo_FIRName(int ch, byte[] name)
        {
            if (name == null)
                return;
            FIRNames[ch] = name;
        }
        #endregion

        #region 导出导入
        /// <summary>
        /// Preset to PC in demo mode: the channel data of the demo device into a file of the
        /// device's type.
        /// </summary>
        public static void ExportData(Device_Info devi)
        {
            // The preset always holds the eight channels, whatever the device's channel counts
            // are.
            DemoPreset preset = new DemoPreset();
            for (int i = 0; i < CHs; i++)
            {
                Channels chn = Clipboard.getCHInput(i);
                Channels_out chnOut = Clipboard.getCHOutput(i);
                DemoChannel c = new DemoChannel();
                c.VolumeInput = chn.VolumeInput;
                c.DelayInput = chn.DelayInput;
                c.muteInput = chn.muteInput;
                c.Phase = chn.Phase;
                c.fir_Bypass = chn.fir_Bypass;
                c.VolumeOut = chnOut.VolumeOut;
                c.DelayOut = chnOut.DelayOut;
                c.muteOut = chnOut.muteOut;
                c.Polarity = chnOut.Polarity;
                // The limiter is saved as the bytes of the StruLimiter_R_P built from the current
                // output model.
                c.Limiter = UDP_tool.StructToBytes(getLimiterStruct((byte)i));
                // The EQs are saved as raw struct bytes; Importdata turns them back with
                // BytesToStuct for the same types.
                c.InEQ = UDP_tool.StructToBytes(InEQs[i]);
                c.Out10EQ = UDP_tool.StructToBytes(Out10EQs[i]);
                c.OutYWEQ = UDP_tool.StructToBytes(OutYWEQs[i]);
                c.OutEQ = UDP_tool.StructToBytes(OutEQs[i]);
                c.FIR = FIRs[i];
                c.FIRName = FIRNames[i];
                preset.Channels[i] = c;
            }
            byte[] bs = Clipboard.ObjectToBytes(preset);
            // A FlowNum of "M" saves a .sp file; any other value saves a .sd file.
            bool ok = devi.FlowNum == "M" ? Clipboard.Savedata_Stream(bs, "sp", "(*.sp)|*.sp") : Clipboard.Savedata_Stream(bs, "sd", "(*.sd)|*.sd");
            if (ok)
            {
                // The tip appears only when the save succeeds; a save that is not done shows
                // nothing.
                UDP_tool.showTip(TipIndex.tip, true);
            }
        }

        /// <summary>
        /// Preset from PC in demo mode: a file written by ExportData is put into the demo device.
        /// </summary>
        public static void Importdata(Device_Info devi)
        {
            // The extension is chosen the same way as in ExportData, so the open dialog offers
            // only files of this device type.
            byte[] bs = devi.FlowNum == "M" ? Clipboard.Opendata_Stream("(*.sp)|*.sp") : Clipboard.Opendata_Stream("(*.sd)|*.sd");
            // A null result ends the import with no tip.
            if (bs == null)
                return;
            DemoPreset preset = null;
            try
            {
                // A file that fails to deserialize throws; the exception is caught and preset
                // stays null, so the failure tip below is shown.
                preset = Clipboard.DeserializeWithByte<DemoPreset>(bs);
            }
            catch (Exception)
            {
            }
            if (preset == null || preset.Channels == null)
            {
                UDP_tool.showTip(TipIndex.tip, false);
                return;
            }
            // A file with fewer than eight channels loads only those it has; any channels beyond
            // eight are ignored.
            for (int i = 0; i < CHs && i < preset.Channels.Length; i++)
            {
                DemoChannel c = preset.Channels[i];
                // A null entry leaves that channel's models and stores as they are.
                if (c == null)
                    continue;
                Channels chn = Clipboard.getCHInput(i);
                chn.YN = false;
                chn.VolumeInput = c.VolumeInput;
                chn.DelayInput = c.DelayInput;
                chn.muteInput = c.muteInput;
                chn.Phase = c.Phase;
                chn.fir_Bypass = c.fir_Bypass;
                chn.YN = true;
                Channels_out chnOut = Clipboard.getCHOutput(i);
                chnOut.YN = false;
                chnOut.VolumeOut = c.VolumeOut;
                chnOut.DelayOut = c.DelayOut;
                chnOut.muteOut = c.muteOut;
                chnOut.Polarity = c.Polarity;
                chnOut.YN = true;
                // The limiter bytes go to RD_All.setLimiterData as one block instead of being
                // written field by field.
                RD_All.setLimiterData(i, c.Limiter);
                InEQs[i] = (input_filter_data)UDP_tool.BytesToStuct(c.InEQ, typeof(input_filter_data));
                Out10EQs[i] = (input_filter_data)UDP_tool.BytesToStuct(c.Out10EQ, typeof(input_filter_data));
                OutYWEQs[i] = (input_filter_data)UDP_tool.BytesToStuct(c.OutYWEQ, typeof(input_filter_data));
                OutEQs[i] = (out_filter_data)UDP_tool.BytesToStuct(c.OutEQ, typeof(out_filter_data));
                // The imported input EQ is applied to the channel the same way setDemoInput
                // applies the default.
                RD_All.setEQ_LDCData(InEQs[i], (byte)i);
                // Null FIR data or a null name keeps the current values, because the setters
                // ignore null.
                setDemo_FIR(i, c.FIR);
                setDemo_FIRName(i, c.FIRName);
            }
            // Refreshes the EQ pages once, after every channel is loaded.
            showEQs();
            UDP_tool.showTip(TipIndex.tip, true);
        }
        #endregion
    }

    [Serializable]
    class DemoPreset
    {
        /// <summary>
        /// Sized to eight to match CHs; ExportData fills every slot.
        /// </summary>
        public DemoChannel[] Channels = new DemoChannel[8];
    }

    /// <summary>
    /// Input and output i of the demo device; the EQ and limiter as the device's structs.
    /// </summary>
    [Serializable]
    class DemoChannel
    {
        /// <summary>
        /// Only these fields go into the preset file; signal type, input gains, per-source delays
        /// and mix settings are not saved, so an import leaves them unchanged.
        /// </summary>
        public double VolumeInput;
        public double DelayInput;
        public bool muteInput;
        public bool Phase;
        public bool fir_Bypass;
        public double VolumeOut;
        public double DelayOut;
        public bool muteOut;
        public bool Polarity;
        /// <summary>
        /// Holds the bytes of the StruLimiter_R_P from getLimiterStruct, which Importdata passes to
        /// RD_All.setLimiterData.
        /// </summary>
        public byte[] Limiter;
        public byte[] InEQ;
        public byte[] Out10EQ;
        public byte[] OutYWEQ;
        public byte[] OutEQ;
        public float[] FIR;
        public byte[] FIRName;
    }
}
