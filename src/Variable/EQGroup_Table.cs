/*
 * Keeps one EQ group as a WPF dependency object. A group value set in code, rather than through a
 * binding and not during loading, is applied to each member EQGroup_Info and sent over UDP to that
 * member's device, with a pause after each send. Volume moves members by the change and is clamped
 * to -80..18, while delay, mute, phase and the EQ switch are copied outright. Releasing mute or
 * phase asks CheckChangedFunc first. The 10-point EQ in EQData is sent only by sendEQData and is
 * read or loaded as a Xaml_EQInfo or as raw filter-struct bytes. SaveAction copies all of this
 * into SaveGroup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Udp;
using 上位机控制程序1.XamlData;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// One EQ group of the designer: member channels (groupData), a 10-point input EQ and the
    /// group's volume, delay, mute, phase, input bypass and EQ switch. A change of a group value
    /// that is not pushed in through a binding is applied to the members and sent to their devices.
    /// </summary>
    public class EQGroup_Table : DependencyObject
    {
        /// <summary>
        /// Start frequencies of the 10 EQ points; points 0 and 9 are the high- and low-pass filters.
        /// </summary>
        public static double[] InitFres = { 30, 63, 125, 250, 500, 1000, 2000, 4000, 8000, 15000 };

        public int Id;
        public ObservableCollection<EQGroup_Info> groupData = new ObservableCollection<EQGroup_Info>();
        public List<EQ_dot> EQData = new List<EQ_dot>();
        public SaveGroup_Table SaveGroup;
        /// <summary>
        /// Set to SetSGTableData by the constructor, so invoking it refreshes SaveGroup from the
        /// current members, EQ and group values.
        /// </summary>
        public Action SaveAction;
        /// <summary>
        /// Asked before a member is unmuted (type 0) or its phase restored (type 1); false when
        /// another group still holds that member muted or inverted.
        /// </summary>
        public Func<EQGroup_Table, EQGroup_Info, int, bool> CheckChangedFunc;
        public bool IsNoDelay;
        /// <summary>
        /// True while setEQData assigns group properties, so GroupPropertyChanged stores the loaded
        /// values without sending them.
        /// </summary>
        private bool isLoading;

        public EQGroup_Table()
        {
            SaveAction = SetSGTableData;
            for (int i = 0; i < InitFres.Length; i++)
            {
                EQData.Add(new EQ_dot(InitFres[i], i) { IsEnabled = true });
            }
            // These types are set before resetEQDataView, which only sets the types of points 1 to
            // 8, so the two filter points keep HP and LP.
            EQData[0].Type = EQ_TYPE.HP;
            EQData[9].Type = EQ_TYPE.LP;
            resetEQDataView();
        }

        #region 依赖属性
        /// <summary>
        /// Name has no change callback, so renaming a group sends nothing to the devices.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
"Name", typeof(string), typeof(EQGroup_Table), new PropertyMetadata(""));
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public static readonly DependencyProperty VolProperty = DependencyProperty.Register(
"Vol", typeof(double), typeof(EQGroup_Table), new PropertyMetadata(0.0, GroupPropertyChanged));
        public double Vol
        {
            get { return (double)GetValue(VolProperty); }
            set { SetValue(VolProperty, value); }
        }

        public static readonly DependencyProperty DelayProperty = DependencyProperty.Register(
"Delay", typeof(double), typeof(EQGroup_Table), new PropertyMetadata(0.0, GroupPropertyChanged));
        public double Delay
        {
            get { return (double)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register(
"Mute", typeof(bool), typeof(EQGroup_Table), new PropertyMetadata(false, GroupPropertyChanged));
        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        public static readonly DependencyProperty PhaseProperty = DependencyProperty.Register(
"Phase", typeof(bool), typeof(EQGroup_Table), new PropertyMetadata(false, GroupPropertyChanged));
        public bool Phase
        {
            get { return (bool)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }

        public static readonly DependencyProperty CHBypass_InProperty = DependencyProperty.Register(
"CHBypass_In", typeof(bool), typeof(EQGroup_Table), new PropertyMetadata(false, GroupPropertyChanged));
        public bool CHBypass_In
        {
            get { return (bool)GetValue(CHBypass_InProperty); }
            set { SetValue(CHBypass_InProperty, value); }
        }

        /// <summary>
        /// Defaults to true, like EQGroup_Info.IsEnabled, so a new group's EQ switch matches fresh
        /// members.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
"IsEnabled", typeof(bool), typeof(EQGroup_Table), new PropertyMetadata(true, GroupPropertyChanged));
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        private static void GroupPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EQGroup_Table table = (EQGroup_Table)obj;
            // WPF calls this only when the value really changes. A value pushed by a data binding,
            // or loaded by setEQData, is only stored. Sending happens only for values set directly
            // in code.
            if (table.isLoading || BindingOperations.IsDataBound(obj, e.Property))
            {
                return;
            }
            switch (e.Property.Name)
            {
                case "Vol":
                    // Relative, as in BasicGroup_Table, so members keep their offsets.
                    table.setVol((float)((double)e.NewValue - (double)e.OldValue));
                    break;
                case "Delay":
                    // The delay is absolute, so every member gets the same delay and differing
                    // member delays are replaced.
                    table.setDelay((float)(double)e.NewValue);
                    break;
                case "Mute":
                    table.setMute((bool)e.NewValue);
                    break;
                case "Phase":
                    table.setPhase((bool)e.NewValue);
                    break;
                case "CHBypass_In":
                    table.setCHBypass_In((bool)e.NewValue);
                    break;
                case "IsEnabled":
                    table.setIsEnabled((bool)e.NewValue);
                    break;
            }
        }
        #endregion

        #region 成员发送
        private static int getDelay(EQGroup_Info gi)
        {
            // A member whose device IP string contains "RS" waits 75 ms after each send, and any
            // other member waits 25 ms.
            return gi.SGInfo.IP.Contains("RS") ? 75 : 25;
        }

        private static byte CH(EQGroup_Info gi)
        {
            // The channel number is truncated to a byte for the packet header.
            return (byte)gi.SGInfo.CH;
        }

        private static void sendVol(EQGroup_Info gi)
        {
            UDP.setSendIP(gi.SGInfo.IP);
            UDP.SendStruct(Struct_test.Gongneng.调音量, CH(gi), Struct_test.in_out_flag.输出, 0, gi.Vol);
            // Waits getDelay(gi) before the next packet, so a group change takes roughly members ×
            // delay.
            MainWindow.Sleep(getDelay(gi));
        }

        private static void sendDelay(EQGroup_Info gi)
        {
            UDP.setSendIP(gi.SGInfo.IP);
            UDP.SendStruct(Struct_test.Gongneng.SetInputDelay, CH(gi), Struct_test.in_out_flag.input, 0, new Struct_test.delay_data { delay = gi.Delay });
            MainWindow.Sleep(getDelay(gi));
        }

        private static void sendMute(EQGroup_Info gi)
        {
            UDP.setSendIP(gi.SGInfo.IP);
            // The device expects 0 for muted and 1 for unmuted.
            UDP.SendStruct(Struct_test.Gongneng.静音, CH(gi), Struct_test.in_out_flag.输入, 0, (byte)(gi.Mute ? 0 : 1));
            MainWindow.Sleep(getDelay(gi));
        }

        private static void sendPhase(EQGroup_Info gi)
        {
            UDP.setSendIP(gi.SGInfo.IP);
            UDP.SendStruct(Struct_test.Gongneng.倒相, CH(gi), Struct_test.in_out_flag.Output, 0, new Struct_test.Inverted_data { Inverted = (byte)(gi.Phase ? 1 : 0) });
            MainWindow.Sleep(getDelay(gi));
        }

        private static void sendEQEnabled(EQGroup_Info gi)
        {
            UDP.setSendIP(gi.SGInfo.IP);
            // Function code 36 carries the EQ switch: bypass 0 when the member's EQ is on, 1 when
            // it is off.
            UDP.send(getHeader(gi, 36, 0), new Struct_test.CH_bypass_data { bypass_datas = (byte)(gi.IsEnabled ? 0 : 1) });
            MainWindow.Sleep(getDelay(gi));
        }

        private static Struct_test.structHeader getHeader(EQGroup_Info gi, byte functionCode, int dot)
        {
            Struct_test.structHeader sh = new Struct_test.structHeader();
            sh.Head = 0x55;
            sh.Function_code = functionCode;
            sh.chx = CH(gi);
            // Segment holds the EQ point index for the per-point codes 30, 33 and 34, and 0 for
            // whole-channel codes.
            sh.Segment = (byte)dot;
            sh.Status_code = 0x01;
            sh.in_out_flag = 0x00;
            return sh;
        }

        private void setVol(float change)
        {
            foreach (EQGroup_Info gi in groupData)
            {
                // Worked example: group Vol going from 0 to -3 gives a change of -3. A member at
                // 17.5 moves to 14.5, and a member at -78 reaches -81, which is clamped to -80.
                // Rounding to one decimal keeps float drift out of repeated steps.
                float vol = (float)Math.Round(gi.Vol + change, 1);
                if (vol > 18)
                {
                    vol = 18;
                }
                else if (vol < -80)
                {
                    vol = -80;
                }
                // A member already at a limit is neither updated nor sent. Once a member is
                // clamped, its offset to the others shrinks: after the step above, the -80 member
                // is 1 dB closer than before.
                if (gi.Vol != vol)
                {
                    gi.Vol = vol;
                    // TotalVol is kept as the channel's own trim plus the group volume.
                    gi.TotalVol = gi.trimVol + vol;
                    sendVol(gi);
                }
            }
        }

        private void setDelay(float delay)
        {
            foreach (EQGroup_Info gi in groupData)
            {
                gi.Delay = delay;
                sendDelay(gi);
            }
        }

        private void setMute(bool mute)
        {
            foreach (EQGroup_Info gi in groupData)
            {
                // Only unmuting is checked; muting always applies. A member that CheckChangedFunc
                // refuses keeps its state and is not sent, and with no CheckChangedFunc every
                // member follows.
                if (!mute && CheckChangedFunc != null && !CheckChangedFunc(this, gi, 0))
                {
                    continue;
                }
                gi.Mute = mute;
                sendMute(gi);
            }
        }

        private void setPhase(bool phase)
        {
            foreach (EQGroup_Info gi in groupData)
            {
                // Same rule as mute with check type 1: setting phase always applies, while
                // restoring it can be refused per member.
                if (!phase && CheckChangedFunc != null && !CheckChangedFunc(this, gi, 1))
                {
                    continue;
                }
                gi.Phase = phase;
                sendPhase(gi);
            }
        }

        /// <summary>
        /// Input bypass of flow "q" members, sent as Channels sends InputBypass (0xFF on).
        /// </summary>
        private void setCHBypass_In(bool bypass)
        {
            foreach (EQGroup_Info gi in groupData)
            {
                UDP.setSendIP(gi.SGInfo.IP);
                // The bypass is not stored on the members, so SyncAllCHData and SendEQCH_info
                // neither copy nor resend it.
                UDP.SendStruct(Struct_test.Gongneng.Uut_bypass, CH(gi), Struct_test.in_out_flag.input, (byte)(bypass ? 0xFF : 0x00));
                MainWindow.Sleep(getDelay(gi));
            }
        }

        private void setIsEnabled(bool isEnabled)
        {
            foreach (EQGroup_Info gi in groupData)
            {
                gi.IsEnabled = isEnabled;
                sendEQEnabled(gi);
            }
        }

        /// <summary>
        /// Sends each channel's volume, delay, mute, phase and EQ switch to its device, for
        /// channels that join or leave groups.
        /// </summary>
        public static void SendEQCH_info(List<EQGroup_Info> infos)
        {
            foreach (EQGroup_Info gi in infos)
            {
                // All five values are sent for every channel, whether changed or not, each
                // followed by the channel's pause.
                sendVol(gi);
                sendDelay(gi);
                sendMute(gi);
                sendPhase(gi);
                sendEQEnabled(gi);
            }
        }

        /// <summary>
        /// Sends the group EQ to the input EQ of every member: type (code 30), frequency and gain
        /// (33) and Q (34) of each point.
        /// </summary>
        public void sendEQData()
        {
            foreach (EQGroup_Info gi in groupData)
            {
                UDP.setSendIP(gi.SGInfo.IP);
                for (int i = 0; i < EQData.Count; i++)
                {
                    EQ_dot dot = EQData[i];
                    // A disabled point's type is encoded as -t-1: type 0 becomes -1 and type 2
                    // becomes -3, so any negative value means off. setEQData reverses this.
                    sbyte type = (sbyte)(dot.IsEnabled ? dot.Type : dot.Type * -1 - 1);
                    UDP.send(getHeader(gi, 30, i), new Struct_test.type_data { type_datas = type });
                    // A point's packets are spaced 10 ms apart, with the longer getDelay pause
                    // after its last packet.
                    MainWindow.Sleep(10);
                    Struct_test.filter_freq_and_boost_data fb = new Struct_test.filter_freq_and_boost_data();
                    fb.f_boost.boost_datas = (float)dot.Gain;
                    fb.f_freq.freq_datas = (float)dot.Hz;
                    UDP.send(getHeader(gi, 33, i), fb);
                    MainWindow.Sleep(10);
                    UDP.send(getHeader(gi, 34, i), (float)dot.Q);
                    MainWindow.Sleep(getDelay(gi));
                }
            }
        }

        /// <summary>
        /// Resets the input EQ of every member (code 35) and the group's EQ view.
        /// </summary>
        public void sendReset_In()
        {
            foreach (EQGroup_Info gi in groupData)
            {
                UDP.setSendIP(gi.SGInfo.IP);
                UDP.send(getHeader(gi, 35, 0), (byte)1);
                MainWindow.Sleep(getDelay(gi));
            }
            // Only the group's own points return to the defaults here, without a further send.
            resetEQDataView();
        }
        #endregion

        #region 成员与数据
        /// <summary>
        /// The reset rule of FIR_EQ_Page: points 1 to 8 peaking at Q 1.41 and 0 dB, the filter
        /// points at 30 Hz and 15 kHz with Q 1.
        /// </summary>
        public void resetEQDataView()
        {
            for (int i = 0; i < EQData.Count; i++)
            {
                EQData[i].Hz = InitFres[i];
                EQData[i].Gain = 0;
                EQData[i].IsEnabled = true;
                if (i > 0 && i < 9)
                {
                    EQData[i].Q = 1.41;
                    EQData[i].Type = 0;
                }
                else
                {
                    // These are the same values as InitFres[0] and InitFres[9], so only Q changes
                    // for the filter points.
                    EQData[i].Hz = i == 0 ? 30 : 15000;
                    EQData[i].Q = 1;
                }
            }
        }

        /// <summary>
        /// The smallest maximum delay of the members, 0 for an empty group.
        /// </summary>
        public double getMaxDelay()
        {
            if (groupData.Count == 0)
            {
                return 0;
            }
            // Taking the lowest member limit means a group delay within it fits every member.
            return groupData.Min(item => item.SGInfo.MaxDelay);
        }

        /// <summary>
        /// Members leave the group; returns them so their own values can be sent back.
        /// </summary>
        public List<EQGroup_Info> RecoverAllCHData()
        {
            // The list is copied before Clear so the returned members survive emptying the group.
            List<EQGroup_Info> ls = groupData.ToList();
            groupData.Clear();
            return ls;
        }

        /// <summary>
        /// Writes the group values into every member and returns the members.
        /// </summary>
        public List<EQGroup_Info> SyncAllCHData()
        {
            foreach (EQGroup_Info gi in groupData)
            {
                // Unlike setVol, this is absolute, so offsets between members are dropped and
                // every member takes the group volume.
                gi.Vol = (float)Vol;
                gi.TotalVol = gi.trimVol + gi.Vol;
                gi.Delay = (float)Delay;
                gi.Mute = Mute;
                gi.Phase = Phase;
                // CHBypass_In is not copied, because members hold no bypass value.
                gi.IsEnabled = IsEnabled;
            }
            return groupData.ToList();
        }

        public void DeleteEQGroupTable()
        {
            // Former members leave, and their current values, which are the ones the group last
            // set, are sent to their devices.
            SendEQCH_info(RecoverAllCHData());
        }

        /// <summary>
        /// Marks each member online or offline from the device list.
        /// </summary>
        public void refreshState()
        {
            foreach (EQGroup_Info gi in groupData)
            {
                Device_Info di = MainWindow.main_Table.getDeiveInfo_MAC(gi.SGInfo.MAC);
                // A device missing from the list counts as offline.
                gi.OnLine = di != null && di.Online;
            }
        }

        public Xaml_EQInfo getXamlEQInfo()
        {
            Xaml_EQInfo info = new Xaml_EQInfo();
            // Only type, frequency, gain and Q are copied per point. Point enable survives only in
            // getEQData's bytes, through the negative type.
            info.dotList = EQData.Select(d => new Xaml_EQDot { Type = d.Type, Hz = d.Hz, Gain = d.Gain, Q = d.Q }).ToList();
            info.IsEnabled = IsEnabled;
            info.vol = (float)Vol;
            info.delay = (float)Delay;
            info.mute = Mute;
            info.phase = Phase;
            info.chbypass_in = CHBypass_In;
            return info;
        }

        /// <summary>
        /// The group EQ as the raw input_filter_data struct of the EQ windows' .eq8 files (a
        /// bypassed point has type -t-1, bypass 0 is EQ on).
        /// </summary>
        public byte[] getEQData()
        {
            Struct_test.input_filter_data data = new Struct_test.input_filter_data();
            // A bypass of 0 means the group EQ is on, the same encoding sendEQEnabled uses.
            data.f_CH_bypass.bypass_datas = (byte)(IsEnabled ? 0 : 1);
            data.input = new Struct_test.filter_data[EQData.Count];
            for (int i = 0; i < EQData.Count; i++)
            {
                EQ_dot dot = EQData[i];
                data.input[i] = FileTools.VirtualDatas.getFilter((sbyte)(dot.IsEnabled ? dot.Type : dot.Type * -1 - 1), (float)dot.Hz, (float)dot.Gain, (float)dot.Q);
            }
            return UDP_tool.StructToBytes(data);
        }

        /// <summary>
        /// Loads group EQ and values from a Xaml_EQInfo, or the EQ from .eq8 bytes, without
        /// sending them; bytes of another size or an empty value are ignored.
        /// </summary>
        public void setEQData(object data)
        {
            Xaml_EQInfo info = data as Xaml_EQInfo;
            byte[] bs = data as byte[];
            // Data of a different size than the struct is skipped instead of parsed.
            if (bs != null && System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.input_filter_data)) == bs.Length)
            {
                Struct_test.input_filter_data eq = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(bs, typeof(Struct_test.input_filter_data));
                isLoading = true;
                // Copies up to the shorter of the stored points and EQData.
                for (int i = 0; i < eq.input.Length && i < EQData.Count; i++)
                {
                    int type = eq.input[i].f_Type.type_datas;
                    EQData[i].IsEnabled = type > -1;
                    EQData[i].Type = type > -1 ? type : type * -1 - 1;
                    EQData[i].Hz = eq.input[i].f_freq.freq_datas;
                    EQData[i].Gain = eq.input[i].f_boost.boost_datas;
                    EQData[i].Q = eq.input[i].f_Q.Q_datas;
                }
                // Set while isLoading is true, so the switch is not sent.
                IsEnabled = eq.f_CH_bypass.bypass_datas == 0;
                isLoading = false;
            }
            // Byte data and null both stop here, because only a Xaml_EQInfo carries group values.
            if (info == null)
            {
                return;
            }
            isLoading = true;
            if (info.dotList != null)
            {
                for (int i = 0; i < info.dotList.Count && i < EQData.Count; i++)
                {
                    EQData[i].Type = info.dotList[i].Type;
                    EQData[i].Hz = info.dotList[i].Hz;
                    EQData[i].Gain = info.dotList[i].Gain;
                    EQData[i].Q = info.dotList[i].Q;
                }
            }
            // These setters still raise GroupPropertyChanged, but isLoading blocks sending.
            // Members keep their own values until SyncAllCHData or a later change, and the next
            // Vol change is measured from the loaded volume.
            IsEnabled = info.IsEnabled;
            Vol = info.vol;
            Delay = info.delay;
            Mute = info.mute;
            Phase = info.phase;
            CHBypass_In = info.chbypass_in;
            isLoading = false;
        }

        /// <summary>
        /// Copies the members and the group EQ and values into the save record (Type 1: EQ group).
        /// </summary>
        private void SetSGTableData()
        {
            if (SaveGroup == null)
            {
                // The save record is created on first use and reused afterwards.
                SaveGroup = new SaveGroup_Table();
            }
            SaveGroup.Type = 1;
            SaveGroup.Header = Name;
            // Stores the members' SGInfo records, not the EQGroup_Info objects.
            SaveGroup.GroupData = groupData.Select(item => item.SGInfo).ToList();
            SaveGroup.xamlEqdata = getXamlEQInfo();
            // The EQ is saved in both forms: the Xaml values above and the raw struct bytes.
            SaveGroup.bs_EQ = getEQData();
        }
        #endregion
    }
}
