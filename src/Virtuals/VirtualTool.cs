using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Virtuals
{
    /// <summary>
    /// Offline virtual devices: each keeps a sync image of its layout in its row's
    /// VirtualDevice_Info.SynData, which is loaded into the channel models when it is opened and
    /// taken back from them when its control window closes. The project file and .svds files hold
    /// the virtual device table with these images.
    /// </summary>
    public static class VirtualTool
    {
        const string FileName = "ProjectData";

        /// <summary>
        /// Default dynamic EQ block of a channel (SynDEQ_Data).
        /// </summary>
        public static byte[] Virtual_SynDEQ = UDP_tool.StructToBytes(VirtualDatas.getSynDEQ());

        /// <summary>
        /// Data of the virtual device that is open, null for a real or demo device.
        /// </summary>
        public static VirtualGroupData CurrentVGData;

        /// <summary>
        /// Output impedance of the amplifier stage, in ohms.
        /// </summary>
        const double OutImpedance = 0.02;

        #region 工程文件
        /// <summary>
        /// 读取虚拟设备
        /// </summary>
        public static void ReadProjectData()
        {
            try
            {
                byte[] data = Clipboard.ReadData_DefaultPath(FileName);
                if (data == null)
                    return;
                ProjectData project = Clipboard.DeserializeWithByte<ProjectData>(data);
                if (project == null)
                    return;
                if (project.VDevicesTable == null || project.VDevicesTable.VDInfoS == null)
                    return;
                VirtualDevice_Table table = MainWindow.VDevicesTable;
                if (table.VDInfoS == null)
                    table.VDInfoS = new List<VirtualDevice_Info>();
                foreach (VirtualDevice_Info vd in project.VDevicesTable.VDInfoS)
                {
                    // The saved entry replaces the one rebuilt from the device list at start.
                    table.VDInfoS.RemoveAll(item => item.VirtualMAC == vd.VirtualMAC);
                    table.VDInfoS.Add(vd);
                    if (MainWindow.main_Table.getDeiveInfo_MAC(vd.VirtualMAC) == null)
                        MainWindow.main_Table.addVirtualDeives(vd);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 保存虚拟设备
        /// </summary>
        public static void SaveProjectData()
        {
            ProjectData project = new ProjectData();
            project.VDevicesTable = MainWindow.VDevicesTable;
            Clipboard.WriteData_DefaultPath(FileName, project);
        }
        #endregion

        #region 打开与关闭
        /// <summary>
        /// A virtual device (MAC containing "MAC"; QuanJu.setBasicDevice opens it as connected)
        /// gets its data loaded into the models; any other device clears the current virtual
        /// data.
        /// </summary>
        public static void InitVirtualDevice(Device_Info di)
        {
            CurrentVGData = null;
            if (di == null || di.MAC == null || !di.MAC.Contains("MAC"))
                return;
            CurrentVGData = getVGData(di);
            // Like a device's sync reply, the data arrives once the control window is open.
            byte[] bs = CurrentVGData.SynData;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => LoadSynData(bs)));
        }

        /// <summary>
        /// The control window of a virtual device closes: its models are kept in its image.
        /// </summary>
        public static void CloseSaveData()
        {
            if (CurrentVGData == null)
                return;
            CurrentVGData.SynData = EditSyncs(CurrentVGData.SynData, (syncs, mutes_in) =>
            {
                for (int i = 0; i < syncs.Length; i++)
                {
                    Channels chn = Clipboard.getCHInput(i);
                    Channels_out chnOut = Clipboard.getCHOutput(i);
                    ModelsToSynch(ref syncs[i], chn, chnOut);
                    mutes_in[i] = (byte)(chn.muteInput ? 0 : 1);
                }
            });
        }

        /// <summary>
        /// Factory reset of the open virtual device: its image goes back to the default.
        /// </summary>
        public static void ResetCurrentVDInfo()
        {
            if (CurrentVGData == null)
                return;
            CurrentVGData.SynData = getDefaultSynData(QuanJu.Basic1.BasicDevice);
            LoadSynData(CurrentVGData.SynData);
        }
        #endregion

        #region 群组
        /// <summary>
        /// The designer closes: the group values of every virtual device go into its image.
        /// </summary>
        public static void GroupTable_SetVirtualData(List<DeviceGroup_Info> dgis)
        {
            foreach (DeviceGroup_Info dgi in dgis)
            {
                if (dgi.CH_Groups == null || dgi.CH_Groups.Count == 0)
                    continue;
                SaveGroup_Info sgi = dgi.CH_Groups[0].SGInfo;
                string mac = string.IsNullOrEmpty(sgi.VirtualMAC) ? sgi.MAC : sgi.VirtualMAC;
                VirtualDevice_Info vd = MainWindow.VDevicesTable.VDInfoS.FirstOrDefault(item => item.VirtualMAC == mac);
                if (vd != null)
                    new VirtualGroupData { VDInfo = vd }.SetVirtualSynData(dgi);
            }
        }
        #endregion

        #region 规则
        /// <summary>
        /// Version number of the program for a device version string such as "006118" (118): the
        /// last three digits; 0 when they are not a number.
        /// </summary>
        public static int getPCVN4DeviceVN(string deviceVN)
        {
            if (deviceVN == null || deviceVN.Length < 3)
                return 0;
            int vn;
            if (!int.TryParse(deviceVN.Substring(deviceVN.Length - 3, 3), out vn))
                return 0;
            return vn;
        }

        /// <summary>
        /// Damping factor of a channel for its load impedance.
        /// </summary>
        public static double calculateDamping(float impedance)
        {
            if (impedance <= 0)
                return 0;
            return Math.Round(impedance / OutImpedance, 0);
        }

        /// <summary>
        /// Two packed device names (a file's sync name and a device Name) have the same power
        /// level when the model after position 16 is the same; a name without a model passes.
        /// </summary>
        public static bool IsSamePowerLevel(string fileName, string deviceName)
        {
            string m1 = getModel(fileName);
            string m2 = getModel(deviceName);
            if (m1 == "" || m2 == "")
                return true;
            return m1 == m2;
        }

        /// <summary>
        /// The input delays of a 118 or 119 image exceed the device's limit. Devices of version
        /// "106", and 119 devices other than "006", take at most 300 ms at the input.
        /// </summary>
        public static bool IsExceedDelayRange(string deviceName, string fileName, byte[] synData)
        {
            float max = getMaxInputDelay(deviceName);
            if (max <= 0 || synData == null)
                return false;
            bool exceed = false;
            EditSyncs(synData, (syncs, mutes_in) =>
            {
                foreach (Synch_Fentetro118 s in syncs)
                {
                    if (s.delay_in > max)
                        exceed = true;
                }
            });
            return exceed;
        }

        static float getMaxInputDelay(string deviceName)
        {
            if (deviceName == null || deviceName.Length <= 16)
                return 0;
            string flow, version;
            int modeNum, v_num, v_tag;
            string v_dev = UDP_tool.ParseSynName(deviceName, out flow, out modeNum, out v_num, out v_tag, out version);
            if (v_dev == "106" || (v_num == 119 && v_dev != "006"))
                return 300;
            return 0;
        }

        static string getModel(string name)
        {
            if (name == null || name.Length <= 16)
                return "";
            return name.Substring(16).Trim('\0', ' ');
        }
        #endregion

        #region 镜像数据
        /// <summary>
        /// The image of the device's row in the virtual device table (the row is registered when
        /// missing), the default image of its layout when the row holds none.
        /// </summary>
        static VirtualGroupData getVGData(Device_Info di)
        {
            VirtualGroupData data = new VirtualGroupData();
            data.VDInfo = MainWindow.VDevicesTable.addVirtualDevice(di);
            if (data.SynData == null)
                data.SynData = getDefaultSynData(di);
            return data;
        }

        /// <summary>
        /// Default image of a device's layout: flow "n" and "r" the Flow_n layout, flow "B" the
        /// 118 layout (119 for version 119); other flows keep no image.
        /// </summary>
        static byte[] getDefaultSynData(Device_Info di)
        {
            if (di == null)
                return null;
            switch (di.FlowNum)
            {
                case "n":
                case "r":
                    return (byte[])VirtualDatas.VirtualSyncData_n.Clone();
                case "B":
                    if (di.V_num == 119)
                        return UDP_tool.StructToBytes(VirtualDatas.getSynData119());
                    return UDP_tool.StructToBytes(VirtualDatas.getSynData118());
            }
            return null;
        }

        static void LoadSynData(byte[] bs)
        {
            if (bs == null)
                return;
            if (bs.Length == Marshal.SizeOf(typeof(SynData_Fentetro118)))
            {
                RD_44.setSynData_Fentetro118((SynData_Fentetro118)UDP_tool.BytesToStuct(bs, typeof(SynData_Fentetro118)));
            }
            else if (bs.Length == Marshal.SizeOf(typeof(SynData_Whole119)))
            {
                RD_44.setSynData_Whole119((SynData_Whole119)UDP_tool.BytesToStuct(bs, typeof(SynData_Whole119)));
            }
            else
            {
                RD_Active.setSynData_Flow_n(bs);
            }
        }

        /// <summary>
        /// Calls edit with the four channel records and the input mutes of a 118, 119 or Flow_n
        /// image and returns the image with the edits; another layout is returned as it is.
        /// </summary>
        internal static byte[] EditSyncs(byte[] bs, Action<Synch_Fentetro118[], byte[]> edit)
        {
            if (bs == null)
                return bs;
            if (bs.Length == Marshal.SizeOf(typeof(SynData_Fentetro118)))
            {
                SynData_Fentetro118 syn = (SynData_Fentetro118)UDP_tool.BytesToStuct(bs, typeof(SynData_Fentetro118));
                edit(syn.Syncs, syn.Mutes_in);
                return UDP_tool.StructToBytes(syn);
            }
            if (bs.Length == Marshal.SizeOf(typeof(SynData_Whole119)))
            {
                SynData_Whole119 syn = (SynData_Whole119)UDP_tool.BytesToStuct(bs, typeof(SynData_Whole119));
                edit(syn.SynData118.Syncs, syn.SynData118.Mutes_in);
                return UDP_tool.StructToBytes(syn);
            }
            if (bs.Length == Marshal.SizeOf(typeof(SynData_Flow_n)))
            {
                SynData_Flow_n syn = (SynData_Flow_n)UDP_tool.BytesToStuct(bs, typeof(SynData_Flow_n));
                edit(syn.Syncs, syn.Mutes_in);
                return UDP_tool.StructToBytes(syn);
            }
            return bs;
        }

        /// <summary>
        /// The reverse of RD_44.setSynData_Fentetro118 for the values the models hold.
        /// </summary>
        static void ModelsToSynch(ref Synch_Fentetro118 s, Channels chn, Channels_out chnOut)
        {
            s.vol_In = (float)chn.VolumeInput;
            s.delay_in = (float)chn.DelayInput;
            s.Ana_gain_matching.delay_matching.delay = (float)chn.Delay_Ana;
            s.Ana_gain_matching.vol_matching.vol = (float)chn.Gain_Ana;
            s.Dante_gain_matching.delay_matching.delay = (float)chn.Delay_Dig;
            s.Dante_gain_matching.vol_matching.vol = (float)chn.Gain_Dig;
            s.AES_gain_matching.delay_matching.delay = (float)chn.Delay_AES;
            s.AES_gain_matching.vol_matching.vol = (float)chn.Gain_AES;
            s.fir_bypass = (byte)(chn.fir_Bypass ? 1 : 0);
            bool[] mix_mutes = { chn.sound_Mix.Mute_Mix1, chn.sound_Mix.Mute_Mix2, chn.sound_Mix.Mute_Mix3, chn.sound_Mix.Mute_Mix4 };
            double[] mix_vols = { chn.sound_Mix.Vol_Mix1, chn.sound_Mix.Vol_Mix2, chn.sound_Mix.Vol_Mix3, chn.sound_Mix.Vol_Mix4 };
            for (int j = 0; j < 4; j++)
            {
                s.routing_mixing.matrixs[j].mute_matrix.mute = (byte)(mix_mutes[j] ? 1 : 0);
                s.routing_mixing.matrixs[j].vol_matrix.vol = (float)mix_vols[j];
            }
            s.filter_in.f_CH_bypass.bypass_datas = (byte)(chn.EQdata.IsEnabled ? 0 : 1);

            s.vol_out = (float)chnOut.VolumeOut;
            s.delay_out = (float)chnOut.DelayOut;
            s.Inverted_data_out = (byte)(chnOut.Polarity ? 1 : 0);
            s.mute_out = (byte)(chnOut.muteOut ? 0 : 1);
            s.dzdy = chnOut.CPCR;
            s.Noise_out = (byte)(chnOut.NoiseSwitch ? 0 : 1);
            s.load_data = (float)chnOut.LoadData;
            s.filter_out.f_CH_bypass.bypass_datas = (byte)(chnOut.EQdata.IsEnabled ? 0 : 1);
            s.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds = (float)chnOut.RMS_Value;
            s.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks = (short)chnOut.RMS_StartTime;
            s.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases = (short)chnOut.RMS_endTime;
            s.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass = (byte)(chnOut.RMS_Bypass ? 1 : 0);
            s.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto = (byte)(chnOut.RMS_Auto ? 0 : 1);
            s.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds = (float)chnOut.Peak_Value;
            s.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays = (short)chnOut.Peak_endTime;
            s.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds = (short)chnOut.Peak_KeepTime;
            s.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass = (byte)(chnOut.Peak_Bypass ? 1 : 0);
        }
        #endregion
    }

    /// <summary>
    /// Sync image of one virtual device, kept in its row's VirtualDevice_Info.SynData.
    /// </summary>
    [Serializable]
    public class VirtualGroupData
    {
        public VirtualDevice_Info VDInfo;

        public byte[] SynData
        {
            get { return VDInfo.SynData; }
            set { VDInfo.SynData = value; }
        }

        /// <summary>
        /// Writes the group values of the device's channels into its image: volume and delay of
        /// the input, mute and phase of the output, and the input EQ switch.
        /// </summary>
        public void SetVirtualSynData(DeviceGroup_Info dgi)
        {
            if (dgi == null || dgi.CH_Groups == null)
                return;
            SynData = VirtualTool.EditSyncs(SynData, (syncs, mutes_in) =>
            {
                for (int i = 0; i < dgi.CH_Groups.Count && i < syncs.Length; i++)
                {
                    EQGroup_Info eq = dgi.CH_Groups[i].EQItem;
                    if (eq == null)
                        continue;
                    syncs[i].vol_In = eq.Vol;
                    syncs[i].delay_in = eq.Delay;
                    syncs[i].mute_out = (byte)(eq.Mute ? 0 : 1);
                    syncs[i].Inverted_data_out = (byte)(eq.Phase ? 1 : 0);
                    syncs[i].filter_in.f_CH_bypass.bypass_datas = (byte)(eq.IsEnabled ? 0 : 1);
                }
            });
        }
    }

    [Serializable]
    class ProjectData
    {
        public VirtualDevice_Table VDevicesTable;
    }
}
