/*
 * Holds the per-channel state of units on the group canvas, with one shared base and input and
 * output variants that turn a measured level into a dB figure for the meter. Each property setter
 * does nothing when the value is unchanged. Otherwise it stores the value and raises
 * PropertyChanged; for mute, volume, delay and polarity it also builds a struct and sends it over
 * UDP to the channel's IP. A send goes out only when IP is set.
 */
using System;
using System.ComponentModel;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// One channel of a unit on the group canvas. Name, mute, volume, delay, polarity and EQ on/off
    /// are the channel's own settings; a change of mute, volume, delay or polarity is sent to the
    /// unit at IP. ControlIndex is the canvas mode the channel tile shows, IsSelect marks it as a
    /// member of the group being assigned, and a flip of RefreshFlag makes its tiles redraw.
    /// </summary>
    [Serializable()]
    public class NGroupChInfo : INotifyPropertyChanged
    {
        private string name;
        private int controlIndex;
        private bool mute;
        private float vol;
        private float delay;
        private bool polarity;
        /// <summary>
        /// EQ starts enabled, so a new channel shows EQ on until told otherwise.
        /// </summary>
        private bool eqEnable = true;
        private bool isSelect;
        /// <summary>
        /// Starts at -40, the same floor that OutSignal uses for weak signals.
        /// </summary>
        private double sigdB = -40;
        private bool refreshFlag;

        public int Index { get; set; }
        public bool IsInput { get; set; }
        public string MAC { get; set; }
        public string IP { get; set; }

        public string Name
        {
            get { return name; }
            set { if (name != value) { name = value; OnPropertyChanged("Name"); } }
        }

        public int ControlIndex
        {
            get { return controlIndex; }
            set { if (controlIndex != value) { controlIndex = value; OnPropertyChanged("ControlIndex"); } }
        }

        public bool Mute
        {
            get { return mute; }
            set
            {
                if (mute != value)
                {
                    mute = value;
                    OnPropertyChanged("Mute");
                    // The unit takes 0 for muted and 1 for sounding.
                    Struct_test.mute_data data = new Struct_test.mute_data();
                    data.mute = (byte)(mute ? 0 : 1);
                    // Field and event are updated before the send, so bound views already show the
                    // new state even if no packet goes out for lack of an IP.
                    send(Struct_test.Gongneng.静音, data);
                }
            }
        }

        public float Vol
        {
            get { return vol; }
            set
            {
                // An exact float comparison, so only a bit-identical value is skipped; any other
                // value, however close, is sent again.
                if (vol != value)
                {
                    vol = value;
                    OnPropertyChanged("Vol");
                    Struct_test.vol_data data = new Struct_test.vol_data();
                    data.vol = vol;
                    send(Struct_test.Gongneng.调音量, data);
                }
            }
        }

        public float Delay
        {
            get { return delay; }
            set
            {
                if (delay != value)
                {
                    delay = value;
                    OnPropertyChanged("Delay");
                    Struct_test.delay_data data = new Struct_test.delay_data();
                    data.delay = delay;
                    send(Struct_test.Gongneng.延时, data);
                }
            }
        }

        public bool Polarity
        {
            get { return polarity; }
            set
            {
                if (polarity != value)
                {
                    polarity = value;
                    OnPropertyChanged("Polarity");
                    Struct_test.Inverted_data data = new Struct_test.Inverted_data();
                    // The inverse of the mute encoding: 1 means inverted and 0 means normal.
                    data.Inverted = (byte)(polarity ? 1 : 0);
                    send(Struct_test.Gongneng.倒相, data);
                }
            }
        }

        /// <summary>
        /// Kept only locally; unlike mute, volume, delay and polarity, toggling it sends nothing to
        /// the unit.
        /// </summary>
        public bool EQEnable
        {
            get { return eqEnable; }
            set { if (eqEnable != value) { eqEnable = value; OnPropertyChanged("EQEnable"); } }
        }

        public bool IsSelect
        {
            get { return isSelect; }
            set { if (isSelect != value) { isSelect = value; OnPropertyChanged("IsSelect"); } }
        }

        /// <summary>
        /// Signal level in dB, shown by the tile's meter.
        /// </summary>
        public double SigdB
        {
            get { return sigdB; }
            set { if (sigdB != value) { sigdB = value; OnPropertyChanged("SigdB"); } }
        }

        /// <summary>
        /// Only the change matters; setting it to the opposite of its current value raises the
        /// event that makes the tiles redraw.
        /// </summary>
        public bool RefreshFlag
        {
            get { return refreshFlag; }
            set { if (refreshFlag != value) { refreshFlag = value; OnPropertyChanged("RefreshFlag"); } }
        }

        /// <summary>
        /// Copies the channel settings of another channel (name, mute, volume, delay, polarity, EQ
        /// on/off); the ones that change are sent to this channel's unit.
        /// </summary>
        public void CopySettings(NGroupChInfo from)
        {
            // Name and EQEnable take part in the copy but are never transmitted, because their
            // setters do not call send.
            Name = from.Name;
            Mute = from.Mute;
            Vol = from.Vol;
            Delay = from.Delay;
            Polarity = from.Polarity;
            EQEnable = from.EQEnable;
        }

        private void send(Struct_test.Gongneng gn, object data)
        {
            // A channel without an IP can still be edited, but the changes stay local and no
            // packet is sent.
            if (string.IsNullOrEmpty(IP))
            {
                return;
            }
            // The destination is set right before every send, so each struct is addressed to this
            // channel's own unit.
            UDP.setSendIP(IP);
            // Index is cast to byte without a check, so only its low 8 bits reach the unit. For
            // example, 256 is sent as 0. IsInput picks the input or output flag.
            UDP.SendStruct(gn, (byte)Index, IsInput ? Struct_test.in_out_flag.Input : Struct_test.in_out_flag.Output, 0, data);
        }

        /// <summary>
        /// The event's backing field is left out of serialization, so subscribers are not stored;
        /// after deserializing it is null until rebound, which the ?. in OnPropertyChanged
        /// tolerates.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [Serializable()]
    public class NGroupInChInfo : NGroupChInfo
    {
        private double inSignal;

        public NGroupInChInfo() { }
        /// <summary>
        /// Name is not assigned here, so it stays null unless set later.
        /// </summary>
        public NGroupInChInfo(int index, string mac,string ip)//测试板通道编号,MAC
        {
            Index = index;
            IsInput = true;//输入通道测试板编号
            MAC = mac;
            IP = ip;
        }

        #region 模拟输入属性
        /// <summary>
        /// 输入信号大小折合到测试板内部的电压
        /// </summary>
        public double InSignal
        {
            get { return inSignal; }
            set
            {
                if (inSignal != value)
                {
                    inSignal = value;
                    // Converts a voltage ratio to dB with 20·log10: 0.1 gives -20 dB and 1 gives 0
                    // dB. A value of 0 yields negative infinity.
                    SigdB = Math.Log10(value) * 20;
                    OnPropertyChanged("InSignal");
                }
            }
        }
        #endregion
    }

    [Serializable()]
    public class NGroupOutChInfo : NGroupChInfo
    {
        private double outSignal;

        public NGroupOutChInfo() { }
        /// <summary>
        /// IsInput keeps its default of false, so sends from this channel carry the output flag.
        /// </summary>
        public NGroupOutChInfo(int index, double maxGain, string mac, string ip)//测试板通道编号
        {
            Index = index;
            MaxGain = maxGain;
            MAC = mac;
            IP = ip;

            // Letters follow the index: 0 becomes "A" and 2 becomes "C".
            Name = ((char)('A' + index)).ToString();
        }

        #region 模拟输出属性
        /// <summary>
        /// 最大增益
        /// </summary>
        public double MaxGain { get; set; }

        /// <summary>
        /// 输出信号大小折合到测试板内部的电压
        /// </summary>
        public double OutSignal
        {
            get { return outSignal; }
            set
            {
                if (outSignal != value)
                {
                    outSignal = value;
                    // Anything below 1 is pinned to -40 dB instead of running the logarithm toward
                    // large negative values.
                    if (outSignal < 1)
                    {
                        SigdB = -40;
                    }
                    else
                    {
                        // The gain is subtracted after the conversion. With a signal of 100 and a
                        // MaxGain of 20, log10(100)·20 = 40, minus 20 gives 20 dB.
                        SigdB = Math.Log10(value) * 20-MaxGain;
                    }
                    OnPropertyChanged("OutSignal");
                }
            }
        }
        #endregion
    }
}
