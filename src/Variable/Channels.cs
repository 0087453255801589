/*
 * Holds one channel's input settings as WPF dependency properties and sends each change to the
 * device over UDP. Double, int and bool properties share three static change callbacks. When YN is
 * true and the property has no binding on this object, a callback turns the new value into a
 * protocol struct and sends it with TDNums as the channel byte. The double and bool callbacks
 * first offer the change to DeviceLinkTable and stop if it takes it. The constructor sets YN
 * false, sets its index-based values and builds the mixer, limiter and EQ objects, then sets YN
 * true; the mixer's and limiter's own YN follow this one through one-way bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using 上位机控制程序1.Udp;
using Newtonsoft.Json.Linq;
namespace 上位机控制程序1.Variable
{
    public class Channels : DependencyObject
    {
        /// <summary>
        /// Values of SignalType. IntPropertyChanged compares against AESSource and rewrites it to
        /// AnalogSource when LineMode is 6. The gain-matching messages use the same numbers 0, 1
        /// and 2 for the Ana, Dig and AES property pairs.
        /// </summary>
        public const byte AnalogSource = 0;
        public const byte DigitalSource = 1;
        public const byte AESSource = 2;
        /// <summary>
        /// Built in the constructor from the zero-based channel index, the input flag and 10.
        /// </summary>
        public EQdata_CH EQdata;
        public double EQ_HP_Fre = 20;
        /// <summary>
        /// n is one-based: n = 1 gives TDNums 0, which every callback then sends as the channel
        /// byte.
        /// </summary>
        public Channels(int n)
        {
            YN = false;
            TDNums = n - 1;
            SignalOut = n - 1;
            AnalogType = n - 1;
            Init_sound_Mix(n-1);
            Init_Limiter(n-1);
            
            // The index is cast to byte, so channel numbers above 256 would wrap.
            EQdata = new EQdata_CH((byte)(n-1), Struct_test.in_out_flag.input, 10);

            YN = true;
        }
        #region 依赖属性

        /// <summary>
        /// 控制属性是否有效，无效的时候可以直接改变属性，不触发发送
        /// </summary>
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register(
 "YN", typeof(bool), typeof(Channels), new PropertyMetadata(true));
        /// <summary>
        /// Every change callback reads this flag before sending. It defaults to true, so an object
        /// that was never switched off sends at once.
        /// </summary>
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }

        /// <summary>
        /// Sent as disp_to_data_serial_number with the value truncated to one byte.
        /// </summary>
        public static readonly DependencyProperty DanteOutSourceNumProperty = DependencyProperty.Register(
"DanteOutSourceNum", typeof(int), typeof(Channels), new PropertyMetadata(0,IntPropertyChanged));
        public int DanteOutSourceNum
        {
            get { return (int)GetValue(DanteOutSourceNumProperty); }
            set { SetValue(DanteOutSourceNumProperty, value); }
        }

        /// <summary>
        /// Has no callback, so changing it sends nothing. It is the zero-based channel number that
        /// every send uses.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty = DependencyProperty.Register(
"TDNums", typeof(int), typeof(Channels), new PropertyMetadata(0));
        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }


        /// <summary>
        /// Sent as Analog_Single_Double with the channel and one byte.
        /// </summary>
        public static readonly DependencyProperty AnalogTypeProperty = DependencyProperty.Register(
"AnalogType", typeof(int), typeof(Channels), new PropertyMetadata(0, IntPropertyChanged));
        public int AnalogType
        {
            get { return (int)GetValue(AnalogTypeProperty); }
            set { SetValue(AnalogTypeProperty, value); }
        }
        /// <summary>
        /// Uses the same command as AnalogType but passes an extra argument of 1 before the value
        /// byte.
        /// </summary>
        public static readonly DependencyProperty DanteTypeProperty = DependencyProperty.Register(
"DanteType", typeof(int), typeof(Channels), new PropertyMetadata(0, IntPropertyChanged));
        public int DanteType
        {
            get { return (int)GetValue(DanteTypeProperty); }
            set { SetValue(DanteTypeProperty, value); }
        }
        /// <summary>
        /// Sent with command Dc_ as a single byte.
        /// </summary>
        public static readonly DependencyProperty DanteSchemeProperty = DependencyProperty.Register(
"DanteScheme", typeof(int), typeof(Channels), new PropertyMetadata(0, IntPropertyChanged));
        public int DanteScheme
        {
            get { return (int)GetValue(DanteSchemeProperty); }
            set { SetValue(DanteSchemeProperty, value); }
        }

        //所有信号源类型
        public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register(
"SignalType", typeof(int), typeof(Channels), new PropertyMetadata(0, IntPropertyChanged));
        /// <summary>
        /// On change, builds a Source_data with the link index for link_source. It then picks the
        /// SendStruct overload that takes Responsed.No whenever VALLALOR_tcpSever has at least one
        /// client.
        /// </summary>
        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        } 
        /// <summary>
        /// Has no change callback; it is stored locally only.
        /// </summary>
        public static readonly DependencyProperty SignalAutoTypeProperty = DependencyProperty.Register(
"SignalAutoType", typeof(int), typeof(Channels), new PropertyMetadata(0));
        public int SignalAutoType
        {
            get { return (int)GetValue(SignalAutoTypeProperty); }
            set { SetValue(SignalAutoTypeProperty, value); }
        }


        /// <summary>
        /// The default is 1. A change sends an Input_signal_routing whose Routing is the value
        /// truncated to a byte.
        /// </summary>
        public static readonly DependencyProperty SignalInputProperty = DependencyProperty.Register(
"SignalInput", typeof(int), typeof(Channels), new PropertyMetadata(1, IntPropertyChanged));
        public int SignalInput
        {
            get { return (int)GetValue(SignalInputProperty); }
            set { SetValue(SignalInputProperty, value); }
        }
        public static readonly DependencyProperty SignalOutProperty = DependencyProperty.Register(
"SignalOut", typeof(int), typeof(Channels), new PropertyMetadata(1, IntPropertyChanged));
        public int SignalOut
        {
            get { return (int)GetValue(SignalOutProperty); }
            set { SetValue(SignalOutProperty, value); }
        }


        /// <summary>
        /// Truncated toward zero and sent as one signed byte. For example, 5.9 is sent as 5 and
        /// -3.7 as -3.
        /// </summary>
        public static readonly DependencyProperty GainInputProperty = DependencyProperty.Register(
"GainInput", typeof(double), typeof(Channels), new PropertyMetadata(1.0, MyPropertyChanged));
        public double GainInput
        {
            get { return (double)GetValue(GainInputProperty); }
            set { SetValue(GainInputProperty, value); }
        }
        /// <summary>
        /// The device byte is inverted: true (muted) sends 0x00 and false sends 0x01.
        /// </summary>
        public static readonly DependencyProperty muteInputProperty = DependencyProperty.Register(
"muteInput", typeof(bool), typeof(Channels), new PropertyMetadata(false, BoolPropertyChanged));
        public bool muteInput
        {
            get { return (bool)GetValue(muteInputProperty); }
            set { SetValue(muteInputProperty, value); }
        }


        /// <summary>
        /// Sent as a float in delay_data, using the link index for link_Indelay.
        /// </summary>
        public static readonly DependencyProperty DelayInputProperty = DependencyProperty.Register(
"DelayInput", typeof(double), typeof(Channels), new PropertyMetadata(2.0, MyPropertyChanged));
        public double DelayInput
        {
            get { return (double)GetValue(DelayInputProperty); }
            set { SetValue(DelayInputProperty, value); }
        }


        /// <summary>
        /// Sent as a float in vol_data, using the link index for link_Involume.
        /// </summary>
        public static readonly DependencyProperty VolumeInputProperty = DependencyProperty.Register(
"VolumeInput", typeof(double), typeof(Channels), new PropertyMetadata(-10.0, MyPropertyChanged));
        public double VolumeInput
        {
            get { return (double)GetValue(VolumeInputProperty); }
            set { SetValue(VolumeInputProperty, value); }
        }

        /// <summary>
        /// Has no change callback; setting it does not reach the device.
        /// </summary>
        public static readonly DependencyProperty VolumeGroupProperty = DependencyProperty.Register(
"VolumeGroup", typeof(double), typeof(Channels), new PropertyMetadata(0.0));
        public double VolumeGroup
        {
            get { return (double)GetValue(VolumeGroupProperty); }
            set { SetValue(VolumeGroupProperty, value); }
        }

        //有限长脉冲响应FIR bypass控制; 1：bypass; 0：enable
        public static readonly DependencyProperty fir_BypassProperty = DependencyProperty.Register(
"fir_Bypass", typeof(bool), typeof(Channels), new PropertyMetadata(false, BoolPropertyChanged));
        /// <summary>
        /// True sends 0x01 and false sends 0x00. It is sent with the output flag and the link index
        /// for link_FIR.
        /// </summary>
        public bool fir_Bypass
        {
            get { return (bool)GetValue(fir_BypassProperty); }
            set { SetValue(fir_BypassProperty, value); }
        }


        /// <summary>
        /// Delay_Ana, Delay_Dig and Delay_AES each travel with the matching Gain_ property in one
        /// Gain_matching message. The message carries source byte 0, 1 or 2.
        /// </summary>
        public static readonly DependencyProperty Delay_AnaProperty = DependencyProperty.Register(
"Delay_Ana", typeof(double), typeof(Channels), new PropertyMetadata(2.0, MyPropertyChanged));
        public double Delay_Ana
        {
            get { return (double)GetValue(Delay_AnaProperty); }
            set { SetValue(Delay_AnaProperty, value); }
        }

        /// <summary>
        /// A change sends this delay together with the current Gain_Dig under source byte 1.
        /// </summary>
        public static readonly DependencyProperty Delay_DigProperty = DependencyProperty.Register(
"Delay_Dig", typeof(double), typeof(Channels), new PropertyMetadata(2.0, MyPropertyChanged));
        public double Delay_Dig
        {
            get { return (double)GetValue(Delay_DigProperty); }
            set { SetValue(Delay_DigProperty, value); }
        }


        /// <summary>
        /// A change sends this delay together with the current Gain_AES under source byte 2.
        /// </summary>
        public static readonly DependencyProperty Delay_AESProperty = DependencyProperty.Register(
"Delay_AES", typeof(double), typeof(Channels), new PropertyMetadata(2.0, MyPropertyChanged));
        public double Delay_AES
        {
            get { return (double)GetValue(Delay_AESProperty); }
            set { SetValue(Delay_AESProperty, value); }
        }


        /// <summary>
        /// A change sends this gain together with the current Delay_Ana under source byte 0. Both
        /// values go out as floats.
        /// </summary>
        public static readonly DependencyProperty Gain_AnaProperty = DependencyProperty.Register(
"Gain_Ana", typeof(double), typeof(Channels), new PropertyMetadata(21.0, MyPropertyChanged));
        public double Gain_Ana
        {
            get { return (double)GetValue(Gain_AnaProperty); }
            set { SetValue(Gain_AnaProperty, value); }
        }

        /// <summary>
        /// A change sends this gain together with the current Delay_Dig under source byte 1.
        /// </summary>
        public static readonly DependencyProperty Gain_DigProperty = DependencyProperty.Register(
"Gain_Dig", typeof(double), typeof(Channels), new PropertyMetadata(21.0, MyPropertyChanged));
        public double Gain_Dig
        {
            get { return (double)GetValue(Gain_DigProperty); }
            set { SetValue(Gain_DigProperty, value); }
        }
        /// <summary>
        /// A change sends this gain together with the current Delay_AES under source byte 2.
        /// </summary>
        public static readonly DependencyProperty Gain_AESProperty = DependencyProperty.Register(
"Gain_AES", typeof(double), typeof(Channels), new PropertyMetadata(21.0, MyPropertyChanged));
        public double Gain_AES
        {
            get { return (double)GetValue(Gain_AESProperty); }
            set { SetValue(Gain_AESProperty, value); }
        }

        /// <summary>
        /// Has no callback; it is stored locally only.
        /// </summary>
        public static readonly DependencyProperty VolumeKnobProperty = DependencyProperty.Register(
"VolumeKnob", typeof(double), typeof(Channels), new PropertyMetadata(-10.0));
        public double VolumeKnob
        {
            get { return (double)GetValue(VolumeKnobProperty); }
            set { SetValue(VolumeKnobProperty, value); }
        }
        /// <summary>
        /// Has no callback; it is stored locally only.
        /// </summary>
        public static readonly DependencyProperty SignalValueProperty = DependencyProperty.Register(
"SignalValue", typeof(double), typeof(Channels), new PropertyMetadata(0.0));
        public double SignalValue
        {
            get { return (double)GetValue(SignalValueProperty); }
            set { SetValue(SignalValueProperty, value); }
        }


        /// <summary>
        /// Has no callback and defaults to 1.
        /// </summary>
        public static readonly DependencyProperty SignalStateProperty = DependencyProperty.Register(
"SignalState", typeof(int), typeof(Channels), new PropertyMetadata(1));
        public int SignalState
        {
            get { return (int)GetValue(SignalStateProperty); }
            set { SetValue(SignalStateProperty, value); }
        }

        /// <summary>
        /// True sends 0x01 in Inverted_data with link index 0.
        /// </summary>
        public static readonly DependencyProperty PhaseProperty = DependencyProperty.Register(
"Phase", typeof(bool), typeof(Channels), new PropertyMetadata(false, BoolPropertyChanged));
        public bool Phase
        {
            get { return (bool)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }
        /// <summary>
        /// Truncated and sent as one unsigned byte. The default 1.0 is sent as 1.
        /// </summary>
        public static readonly DependencyProperty FeedBackProperty = DependencyProperty.Register(
"FeedBack", typeof(double), typeof(Channels), new PropertyMetadata(1.0, MyPropertyChanged));
        public double FeedBack
        {
            get { return (double)GetValue(FeedBackProperty); }
            set { SetValue(FeedBackProperty, value); }
        }

        /// <summary>
        /// Has no callback, so changing it alone sends nothing. It reaches the device only when
        /// AutoThreshold or IsBackup changes, because those rebuild the priority struct. It goes in
        /// as First or as mode, depending on the struct.
        /// </summary>
        public static readonly DependencyProperty AutoPriority1Property = DependencyProperty.Register(
"AutoPriority1", typeof(int), typeof(Channels), new PropertyMetadata(0));
        public int AutoPriority1
        {
            get { return (int)GetValue(AutoPriority1Property); }
            set { SetValue(AutoPriority1Property, value); }
        }        
        /// <summary>
        /// Packed only into StruPriority as Second; getPriorityDD leaves it out.
        /// </summary>
        public static readonly DependencyProperty AutoPriority2Property = DependencyProperty.Register(
"AutoPriority2", typeof(int), typeof(Channels), new PropertyMetadata(0));
        public int AutoPriority2
        {
            get { return (int)GetValue(AutoPriority2Property); }
            set { SetValue(AutoPriority2Property, value); }

        }
        /// <summary>
        /// A change resends the whole priority struct. It is packed as 0x01 or 0x00.
        /// </summary>
        public static readonly DependencyProperty IsBackupProperty = DependencyProperty.Register(
"IsBackup", typeof(bool), typeof(Channels), new PropertyMetadata(false , BoolPropertyChanged));
        public bool IsBackup
        {
            get { return (bool)GetValue(IsBackupProperty); }
            set { SetValue(IsBackupProperty, value); }

        }        
        /// <summary>
        /// True sends 0x01 with command disp_stereo2mono.
        /// </summary>
        public static readonly DependencyProperty IsStereoProperty = DependencyProperty.Register(
"IsStereo", typeof(bool), typeof(Channels), new PropertyMetadata(false , BoolPropertyChanged));
        public bool IsStereo
        {
            get { return (bool)GetValue(IsStereoProperty); }
            set { SetValue(IsStereoProperty, value); }
        }


        /// <summary>
        /// The default is -80. It is packed as a signed byte, so -80 goes out as -80. A change
        /// resends the whole priority struct.
        /// </summary>
        public static readonly DependencyProperty AutoThresholdProperty = DependencyProperty.Register(
"AutoThreshold", typeof(int), typeof(Channels), new PropertyMetadata(-80, IntPropertyChanged));
        public int AutoThreshold
        {
            get { return (int)GetValue(AutoThresholdProperty); }
            set { SetValue(AutoThresholdProperty, value); }
        }


        /// <summary>
        /// Sent as a float with command Mtx_ctrl_mute_gain_data and link index 0.
        /// </summary>
        public static readonly DependencyProperty GainSetProperty = DependencyProperty.Register(
"GainSet", typeof(double), typeof(Channels), new PropertyMetadata(36.0, MyPropertyChanged));
        public double GainSet
        {
            get { return (double)GetValue(GainSetProperty); }
            set { SetValue(GainSetProperty, value); }
        }


        /// <summary>
        /// Sent as one byte with command Channel_Delay.
        /// </summary>
        public static readonly DependencyProperty DelaySwitchProperty = DependencyProperty.Register(
"DelaySwitch", typeof(int), typeof(Channels), new PropertyMetadata(0, IntPropertyChanged));
        public int DelaySwitch
        {
            get { return (int)GetValue(DelaySwitchProperty); }
            set { SetValue(DelaySwitchProperty, value); }
        }


        /// <summary>
        /// True sends 0xFF and false sends 0x00 with command Uut_bypass.
        /// </summary>
        public static readonly DependencyProperty InputBypassProperty = DependencyProperty.Register(
"InputBypass", typeof(bool), typeof(Channels), new PropertyMetadata(false, BoolPropertyChanged));
        public bool InputBypass
        {
            get { return (bool)GetValue(InputBypassProperty); }
            set { SetValue(InputBypassProperty, value); }
        }
        #endregion

        #region 依赖属性发生改变的处理
        /// <summary>
        /// Handles every double property. First it may hand the change to DeviceLinkTable.
        /// Otherwise it runs two switches over the property name: the first sends per-channel gain,
        /// delay, volume, GainSet and FeedBack commands, and the second sends source gain matching.
        /// A name matches at most one case across both switches.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            // Nothing is sent while YN is false, for example during construction. Nothing is sent
            // either when this property on this object has a binding set, so values that come in
            // through a binding are not sent back out.
            if ((bool)obj.GetValue(YNProperty) && !BindingOperations.IsDataBound(obj, e.Property))
            {
                int i = (int)obj.GetValue(TDNumsProperty);
                // When the device link table reports that it sent the change, no UDP struct is
                // built here.
                if (DeviceLinkTable.mDeviceLinkTable.SendDeviceData(e.Property.Name, i, e.NewValue, QuanJu.Basic1.BasicDevice))
                {
                    return;
                }
                // m keeps the full value for float fields. k truncates toward zero for integer
                // fields: for example, m = -10.6 gives k = -10.
                double m = double.Parse(e.NewValue.ToString());
                short k = (short)m;
                int index = 0;
                Struct_test.gain_data gain_Data;
                Struct_test.delay_data delay_Data;
                Struct_test.vol_data vol_Data;

                switch (e.Property.Name)
                {
                    case "GainInput":
                        gain_Data = new Struct_test.gain_data { gain = (sbyte)k};
                        // The link index returned for this channel goes into the message next to
                        // the channel byte.
                        index = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Ingain, i);
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.SetInputGain, (byte)i,
                            Struct_test.in_out_flag.input, index, gain_Data);
                        break;
                    case "DelayInput":
                        delay_Data = new Struct_test.delay_data { delay = (float)m};
                        index = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Indelay, i);
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.SetInputDelay,(byte)i,
                            Struct_test.in_out_flag.input, index, delay_Data);
                        break;
                    case "VolumeInput":
                        vol_Data = new Struct_test.vol_data { vol = (float)m };
                        index = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume, i);
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.SetInputVolume, (byte)i,
                            Struct_test.in_out_flag.input, index, vol_Data);
                        break;
                    case "GainSet":
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Mtx_ctrl_mute_gain_data, (byte)i,
                            Struct_test.in_out_flag.input, 0, (float)m);
                        break;
                    case "FeedBack":
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Feedback, (byte)i,
                         Struct_test.in_out_flag.input, 0, (byte)k);
                        break;
                    default:break;
                }

                // Each Gain_matching message carries both the delay and the gain of one source.
                // The changed value comes from m and its partner is read from the object. For
                // example, setting Gain_Dig to 18 while Delay_Dig is 2 sends vol 18, delay 2,
                // source byte 1.
                Struct_test.gain_matching_data gm = new Struct_test.gain_matching_data();
                switch (e.Property.Name)
                {
                    case "Delay_Ana":
                        gm.delay_matching.delay = (float)m;
                        gm.vol_matching.vol =(float)(double)obj.GetValue(Gain_AnaProperty);
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Gain_matching, (byte)i, 
                            (byte)0, gm);
                        return;
                    case "Gain_Ana":
                        gm.vol_matching.vol = (float)m;
                        gm.delay_matching.delay = (float)(double)obj.GetValue(Delay_AnaProperty);
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Gain_matching, (byte)i, 
                            (byte)0, gm);
                        return;
                    case "Delay_Dig":
                        gm.delay_matching.delay = (float)m;
                        gm.vol_matching.vol = (float)(double)obj.GetValue(Gain_DigProperty);
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Gain_matching, (byte)i, 
                            (byte)1, gm);
                        return;
                    case "Gain_Dig":
                        gm.vol_matching.vol = (float)m;
                        gm.delay_matching.delay = (float)(double)obj.GetValue(Delay_DigProperty);
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Gain_matching, (byte)i, 
                            (byte)1, gm);
                        return;
                    case "Delay_AES":
                        gm.delay_matching.delay = (float)m;
                        gm.vol_matching.vol = (float)(double)obj.GetValue(Gain_AESProperty);
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Gain_matching, (byte)i, 
                            (byte)2, gm);
                        return;
                    case "Gain_AES":
                        gm.vol_matching.vol = (float)m;
                        gm.delay_matching.delay = (float)(double)obj.GetValue(Delay_AESProperty);
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Gain_matching, (byte)i, 
                            (byte)2, gm);
                        return;
                    default:return;
                }
            }
        }
        /// <summary>
        /// Handles the int properties. Unlike the other two callbacks, it does not consult
        /// DeviceLinkTable. k is the new value cast to a byte, so 300 would become 44.
        /// </summary>
        private static void IntPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)obj.GetValue(YNProperty) && !BindingOperations.IsDataBound(obj, e.Property))
            {
                int i = (int)obj.GetValue(TDNumsProperty);
                int typeValue = (int)e.NewValue;
                byte k = (byte)typeValue;
                switch (e.Property.Name)
                {
                    case "SignalInput":
                        Struct_test.Input_signal_routing inRouting = new Struct_test.Input_signal_routing { Routing = k };
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Input_signal_routing, (byte)i, inRouting);
                        break;
                    case "SignalOut":
                        break;
                    
                    case "SignalType":
                        // The LineMode check reads global state at the moment of sending, so the
                        // same SignalType value can go out as different bytes.
                        if (k==Channels.AESSource && QuanJu.Basic1.LineMode ==6 )//判断AES源是通道1或通道2
                        {
                            k =Channels.AnalogSource;
                        }
                        Struct_test.Source_data sourceData = new Struct_test.Source_data { Source = k};
                        int index = LinkFunction.getLinkNum(LinkFunction.LinkName.link_source,i);
                        if (QuanJu.VALLALOR_tcpSever.dic_clients.Count > 0)
                        {
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Source_select, Struct_test.Responsed.No, (byte)i,
                                Struct_test.in_out_flag.input, index, sourceData);
                        }
                        else
                        {
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Source_select, (byte)i,
                                Struct_test.in_out_flag.input, index, sourceData);
                        }

                        break;
                    case "AnalogType":
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Analog_Single_Double, (byte)i, k);
                        break;
                    case "DanteType":
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Analog_Single_Double, 
                            (byte)i, 1,k);
                        break;
                    case "DanteScheme":
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Dc_,(byte)i, k);
                        break;
                    // Uesr.IsFlow("K") picks which priority struct is sent: PriorityDD without
                    // AutoPriority2, or StruPriority with both priorities.
                    case "AutoThreshold":
                        
                        if(Uesr.IsFlow("K"))                        
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.StatusPriority,(byte)i,
                             Struct_test.in_out_flag.input,0, ((Channels)obj).getPriorityDD());
                        else
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.StatusPriority,(byte)i,
                             Struct_test.in_out_flag.input,0,((Channels)obj).getStruPriority());
                        break;
                    case "DelaySwitch":
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Channel_Delay, (byte)i, k);
                        break;
                    case "DanteOutSourceNum":
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.disp_to_data_serial_number, (byte)i, k);
                        break;
                    default: break;
                }
            }   
        }
        /// <summary>
        /// Handles the bool properties. chls is used only by the IsBackup case.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Channels chls = obj as Channels;
            if ((bool)obj.GetValue(YNProperty) && !BindingOperations.IsDataBound(obj, e.Property))
            {
                // Like MyPropertyChanged, the device link table gets the first chance to send, and
                // a true result ends the callback.
                int i = (int)obj.GetValue(TDNumsProperty);//通道数
                //设备联动数据发送
                if (DeviceLinkTable.mDeviceLinkTable.SendDeviceData(e.Property.Name, i, e.NewValue,QuanJu.Basic1.BasicDevice))
                {
                    return;
                }
                // Despite its name, this variable holds the new value.
                bool oldValue = (bool)e.NewValue;
                // The inverted default (true gives 0x00) is kept only by muteInput. The other
                // cases set dataByte again from the new value.
                byte dataByte = 0x01;
                if (oldValue)
                {
                    dataByte = 0x00;
                }
                switch (e.Property.Name)
                {
                    case "muteInput":
                        Struct_test.mute_data mtdata = new Struct_test.mute_data { mute=dataByte };
                        int index = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Inmute,i);
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Input_Mute, (byte)i,
                            Struct_test.in_out_flag.input, index, mtdata);                   
                        break;
                    case "fir_Bypass":
                        if (oldValue)
                        {
                            dataByte = 0x01;
                        }
                        else
                        {
                            dataByte = 0x00;
                        }
                        Struct_test.FIR_Bypass fir = new Struct_test.FIR_Bypass() { fir_bypass = dataByte }; 
                        int index1 = LinkFunction.getLinkNum(LinkFunction.LinkName.link_FIR, i);//FIR滤波器
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.FIR_ctrl, (byte)i, 
                            Struct_test.in_out_flag.output, index1, fir);
                        break;
                    case "Phase":
                        if (oldValue)
                        {
                            dataByte = 0x01;
                        }
                        else
                        {
                            dataByte = 0x00;
                        }
                        Struct_test.Inverted_data invertedData = new Struct_test.Inverted_data { Inverted = dataByte }; 
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Inverted, (byte)i, 
                            Struct_test.in_out_flag.input,0, invertedData);
                        break;
                    case "IsBackup":
                        // Sends the same priority struct choice as the AutoThreshold change, built
                        // from the current properties.
                        if (Uesr.IsFlow("K"))
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.StatusPriority, (byte)i,
                             Struct_test.in_out_flag.input, 0, chls.getPriorityDD());
                        else
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.StatusPriority, (byte)i,
                             Struct_test.in_out_flag.input, 0, chls.getStruPriority());
                        break;
                    case "InputBypass":
                        if (oldValue)
                        {
                            dataByte = 0xFF;
                        }
                        else
                        {
                            dataByte = 0x00;
                        }
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Uut_bypass, (byte)i, Struct_test.in_out_flag.input,
                        dataByte);
                        break;
                    case "IsStereo":
                        if (oldValue)
                        {
                            dataByte = 0x01;
                        }
                        else
                        {
                            dataByte = 0x00;
                        }
                        上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.disp_stereo2mono, (byte)i, Struct_test.in_out_flag.input,
                        dataByte);
                        break;
                    default: break;
                }
            }
        }
        #endregion
        #region 封装结构体类
        /// <summary>
        /// Packs the four priority-related properties. Int values are truncated to a byte, so
        /// AutoPriority1 = 257 would be sent as 1. AutoThreshold is cast to a signed byte.
        /// </summary>
        public StruPriority getStruPriority()
        {           
            return new StruPriority()
            {
                First = (byte)AutoPriority1,
                Second = (byte)AutoPriority2,
                Backup = IsBackup ? (byte)0x01 : (byte)0x00,
                Threshold = (sbyte)AutoThreshold,
            };
        }
        /// <summary>
        /// Packs the same source as getStruPriority but without AutoPriority2. AutoPriority1
        /// becomes mode and IsBackup becomes sourceIden.
        /// </summary>
        public PriorityDD getPriorityDD()
        {
            return new PriorityDD
            {
                mode = (byte)AutoPriority1,
                sourceIden = IsBackup ? (byte)0x01 : (byte)0x00,
                threshold = (sbyte)AutoThreshold,
            };
        }
        #endregion
        //混音
        private void Init_sound_Mix(int td)
        {
            // Sets the mixer's channel number. Its YN then follows this object's YN one way, so
            // the mixer's sending is switched on and off together with this channel's.
            sound_Mix.TDNums = td;
            Binding bind = new Binding("YN");
            bind.Source = this;
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(sound_Mix, Sound_Mixing.YNProperty, bind);
        }
        //Limit
        private void Init_Limiter(int td)
        {
            // Sets the limiter's channel number through setTD. Its YN is then bound one way to
            // this object's YN, the same as the mixer's.
            Limiter.setTD(td);   
            Binding bind = new Binding("YN");
            bind.Source = this;
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(Limiter, Limiters.YNProperty, bind);
        }
        /// <summary>
        /// Field initializers run before the constructor body, so this object and Limiter already
        /// exist when the Init methods configure them.
        /// </summary>
        public Sound_Mixing sound_Mix = new Sound_Mixing();
        public Limiters Limiter = new Limiters(0);
    }
    
}
