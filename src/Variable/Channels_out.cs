/*
 * Models one output channel of the device as a WPF DependencyObject and turns changes to its
 * settings into UDP commands. Its dependency properties hold the channel's volume, gain, delay,
 * limiter, mute, bridge and related settings. Each property that has a change callback goes to one
 * of three static handlers, chosen by value type. A handler sends only while YN is true and the
 * property is not data-bound, and it packs the value into a Struct_test payload addressed by the
 * channel index in TDNums. When sending is held back, the numeric handler instead keeps Peak_Value
 * and RMS_Value consistent through a 1.414 ratio.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MessageBox = System.Windows.MessageBox;

namespace 上位机控制程序1.Variable
{
    public class Channels_out : DependencyObject
    {
        #region 变量定义

        /// <summary>
        /// EQ settings for this channel, created in the constructor with the zero-based channel
        /// index and the Output flag.
        /// </summary>
        public EQdata_CH EQdata;
        public DEQ_Out DEQData;
        public float peak_max = 70.8f;//后板峰值限幅电平
        public float RMS_max = 50.1f;//后板有效值限幅电平
        
        /// <summary>
        /// Banded RMS limiter for this channel. Init_limiter_fre gives it the channel index and
        /// TYPE 0, and binds its YN to this object's YN.
        /// </summary>
        public Limiter_Fre RMS_FreSet = new Limiter_Fre();//频段有效值限幅器
        /// <summary>
        /// Banded peak limiter, set up the same way as RMS_FreSet but with TYPE 1.
        /// </summary>
        public Limiter_Fre Peak_FreSet = new Limiter_Fre();//频段峰值限幅器
        #endregion

        #region 构造函数
        /// <summary>
        /// n is the one-based channel number, and every stored index and packet uses n - 1, so
        /// channel 1 becomes TDNums 0. TDNums is assigned first because its value is then passed to
        /// both Init methods.
        /// </summary>
        public Channels_out(int n)
        {
            // TDNums has no change callback, so this assignment sends nothing to the device.
            TDNums = n - 1;
            Init_limiter_fre(TDNums);
            InitDEQData(TDNums);
            // The EQ data gets the same zero-based index narrowed to a byte, so an n above 256
            // would wrap around.
            EQdata = new EQdata_CH((byte)(n - 1), Struct_test.in_out_flag.Output, 17);
        }
        #endregion

        #region DependencyProperty set
        //------调试系列
        public bool YN
        {
            // YN is the send gate read by all three change handlers and is true by default. While
            // it is true, changes to unbound properties go to the device. MyPropertyChanged also
            // sets it to false for a short time so that its own Peak/RMS adjustments are not sent.
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        public int TDNums
        {
            // Zero-based channel index used as the channel byte in every packet. The bridge switch
            // halves it to address a channel pair instead.
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }
        public double VolumeOut
        {
            get { return (double)GetValue(VolumeOutProperty); }
            set { SetValue(VolumeOutProperty, value); }
        }
        public double GainOut
        {
            get { return (double)GetValue(GainOutProperty); }
            set { SetValue(GainOutProperty, value); }
        }
        public bool muteOut
        {
            get { return (bool)GetValue(muteOutProperty); }
            set { SetValue(muteOutProperty, value); }
        }
        public bool bridgeOut
        {
            get { return (bool)GetValue(bridgeOutProperty); }
            set { SetValue(bridgeOutProperty, value); }
        }
        public double DelayOut
        {
            get { return (double)GetValue(DelayOutProperty); }
            set { SetValue(DelayOutProperty, value); }
        }
        public bool Polarity
        {
            get { return (bool)GetValue(PolarityProperty); }
            set { SetValue(PolarityProperty, value); }
        }
        public byte CPCR
        {
            get { return (byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }
        public bool Peak_Bypass
        {
            get { return (bool)GetValue(Peak_BypassProperty); }
            set { SetValue(Peak_BypassProperty, value); }
        }
        public double Peak_Value
        {
            get { return (double)GetValue(Peak_ValueProperty); }
            set { SetValue(Peak_ValueProperty, value); }
        }
        public double Peak_KeepTime
        {
            get { return (double)GetValue(Peak_KeepTimeProperty); }
            set { SetValue(Peak_KeepTimeProperty, value); }
        }
        public double Peak_endTime
        {
            get { return (double)GetValue(Peak_endTimeProperty); }
            set { SetValue(Peak_endTimeProperty, value); }
        }
        public double RMS_Value
        {
            get { return (double)GetValue(RMS_ValueProperty); }
            set { SetValue(RMS_ValueProperty, value); }
        }
        public double RMS_StartTime
        {
            get { return (double)GetValue(RMS_StartTimeProperty); }
            set { SetValue(RMS_StartTimeProperty, value); }
        }
        public bool RMS_Auto
        {
            get { return (bool)GetValue(RMS_AutoProperty); }
            set { SetValue(RMS_AutoProperty, value); }
        }

        public double RMS_endTime
        {
            get { return (double)GetValue(RMS_endTimeProperty); }
            set { SetValue(RMS_endTimeProperty, value); }
        }
        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }
        public bool NoiseSwitch
        {
            get { return (bool)GetValue(NoiseSwitchProperty); }
            set { SetValue(NoiseSwitchProperty, value); }
        }
        public bool AutoMute
        {
            get { return (bool)GetValue(AutoMuteProperty); }
            set { SetValue(AutoMuteProperty, value); }
        }
        public double LoadData
        {
            get { return (double)GetValue(LoadDataProperty); }
            set { SetValue(LoadDataProperty, value); }
        }

        /// <summary>
        /// FilterType, BridgeType and the CH*, Clip, LimitdB and Allot* properties are registered
        /// without a change callback, so setting them from this class sends nothing.
        /// </summary>
        public int FilterType
        {
            get { return (int)GetValue(FilterTypeProperty); }
            set { SetValue(FilterTypeProperty, value); }
        }
        public double FilterHZ
        {
            get { return (double)GetValue(FilterHZProperty); }
            set { SetValue(FilterHZProperty, value); }
        }
        public int BridgeType
        {
            get { return (int)GetValue(BridgeTypeProperty); }
            set { SetValue(BridgeTypeProperty, value); }
        }

        public double CHV
        {
            get { return (double)GetValue(CHVProperty); }
            set { SetValue(CHVProperty, value); }
        }

        public double CHA
        {
            get { return (double)GetValue(CHAProperty); }
            set { SetValue(CHAProperty, value); }
        }

        public double CHT
        {
            get { return (double)GetValue(CHTProperty); }
            set { SetValue(CHTProperty, value); }
        }

        public double CHZ
        {
            get { return (double)GetValue(CHZProperty); }
            set { SetValue(CHZProperty, value); }
        }

        public double CHdamp
        {
            get { return (double)GetValue(CHdampProperty); }
            set { SetValue(CHdampProperty, value); }
        }

        public int Clip
        {
            get { return (int)GetValue(ClipProperty); }
            set { SetValue(ClipProperty, value); }
        }
        public double LimitdB
        {
            get { return (double)GetValue(LimitdBProperty); }
            set { SetValue(LimitdBProperty, value); }
        }

        public double AllotVoltage
        {
            get { return (double)GetValue(AllotVoltageProperty); }
            set { SetValue(AllotVoltageProperty, value); }
        }

        public double AllotLoad
        {
            get { return (double)GetValue(AllotLoadProperty); }
            set { SetValue(AllotLoadProperty, value); }
        }

        public int AllotSEN
        {
            get { return (int)GetValue(AllotSENProperty); }
            set { SetValue(AllotSENProperty, value); }
        }

        public int AllotDzDy
        {
            get { return (int)GetValue(AllotDzDyProperty); }
            set { SetValue(AllotDzDyProperty, value); }
        }

        public int NoiseGate
        {
            get { return (int)GetValue(NoiseGateProperty); }
            set { SetValue(NoiseGateProperty, value); }
        }

        #region 依赖项
        //---------调试
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register("YN", typeof(bool), typeof(Channels_out), new PropertyMetadata(true));

        public static readonly DependencyProperty TDNumsProperty =
            DependencyProperty.Register("TDNums", typeof(int), typeof(Channels_out), new PropertyMetadata(0));

        /// <summary>
        /// These numeric properties use MyPropertyChanged. Their default values never trigger it,
        /// because WPF calls a change callback only when the effective value actually changes.
        /// Setting a property to the value it already holds sends nothing either.
        /// </summary>
        public static readonly DependencyProperty VolumeOutProperty =
            DependencyProperty.Register("VolumeOut", typeof(double), typeof(Channels_out), new PropertyMetadata((double)-10.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty GainOutProperty =
            DependencyProperty.Register("GainOut", typeof(double), typeof(Channels_out), new PropertyMetadata((double)1.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty muteOutProperty =
           DependencyProperty.Register("muteOut", typeof(bool), typeof(Channels_out), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        public static readonly DependencyProperty bridgeOutProperty =
          DependencyProperty.Register("bridgeOut", typeof(bool), typeof(Channels_out), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        public static readonly DependencyProperty DelayOutProperty =
            DependencyProperty.Register("DelayOut", typeof(double), typeof(Channels_out), new PropertyMetadata((double)(2.0), new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty PolarityProperty =
            DependencyProperty.Register("Polarity", typeof(bool), typeof(Channels_out), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        /// <summary>
        /// CPCR is registered as a byte, so its changes go to BytePropertyChanged rather than the
        /// boolean handler.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty =
           DependencyProperty.Register("CPCR", typeof(byte), typeof(Channels_out), new PropertyMetadata((byte)0, new PropertyChangedCallback(BytePropertyChanged)));

        public static readonly DependencyProperty Peak_BypassProperty =
            DependencyProperty.Register("Peak_Bypass", typeof(bool), typeof(Channels_out), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        public static readonly DependencyProperty Peak_ValueProperty =
            DependencyProperty.Register("Peak_Value", typeof(double), typeof(Channels_out), new PropertyMetadata((double)1.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty Peak_KeepTimeProperty =
            DependencyProperty.Register("Peak_KeepTime", typeof(double), typeof(Channels_out), new PropertyMetadata((double)1.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty Peak_endTimeProperty =
            DependencyProperty.Register("Peak_endTime", typeof(double), typeof(Channels_out), new PropertyMetadata((double)1.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty RMS_ValueProperty =
            DependencyProperty.Register("RMS_Value", typeof(double), typeof(Channels_out), new PropertyMetadata((double)0.70, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty RMS_StartTimeProperty =
            DependencyProperty.Register("RMS_StartTime", typeof(double), typeof(Channels_out), new PropertyMetadata((double)1.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty RMS_AutoProperty =
          DependencyProperty.Register("RMS_Auto", typeof(bool), typeof(Channels_out), new PropertyMetadata(true, new PropertyChangedCallback(BoolPropertyChanged)));

        public static readonly DependencyProperty RMS_endTimeProperty =
            DependencyProperty.Register("RMS_endTime", typeof(double), typeof(Channels_out), new PropertyMetadata((double)1.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty RMS_BypassProperty =
            DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(Channels_out), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        public static readonly DependencyProperty NoiseSwitchProperty =
            DependencyProperty.Register("NoiseSwitch", typeof(bool), typeof(Channels_out), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        public static readonly DependencyProperty AutoMuteProperty =
            DependencyProperty.Register("AutoMute", typeof(bool), typeof(Channels_out), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        public static readonly DependencyProperty LoadDataProperty =
            DependencyProperty.Register("LoadData", typeof(double), typeof(Channels_out), new PropertyMetadata((double)8.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty FilterTypeProperty =
            DependencyProperty.Register("FilterType", typeof(int), typeof(Channels_out), new PropertyMetadata((int)0));

        public static readonly DependencyProperty FilterHZProperty =
            DependencyProperty.Register("FilterHZ", typeof(double), typeof(Channels_out), new PropertyMetadata((double)20.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty BridgeTypeProperty =
            DependencyProperty.Register("BridgeType", typeof(int), typeof(Channels_out), new PropertyMetadata((int)1));

        public static readonly DependencyProperty CHVProperty =
            DependencyProperty.Register("CHV", typeof(double), typeof(Channels_out), new PropertyMetadata((double)(10.0 / 1000.0)));//V

        public static readonly DependencyProperty CHAProperty =
            DependencyProperty.Register("CHA", typeof(double), typeof(Channels_out), new PropertyMetadata((double)(1)));//A

        public static readonly DependencyProperty CHTProperty =
            DependencyProperty.Register("CHT", typeof(double), typeof(Channels_out), new PropertyMetadata((double)(1)));//C

        public static readonly DependencyProperty CHZProperty =
            DependencyProperty.Register("CHZ", typeof(double), typeof(Channels_out), new PropertyMetadata((double)(0)));//H

        public static readonly DependencyProperty CHdampProperty =
           DependencyProperty.Register("CHdamp", typeof(double), typeof(Channels_out), new PropertyMetadata((double)(0)));//damp

        public static readonly DependencyProperty ClipProperty =
            DependencyProperty.Register("Clip", typeof(int), typeof(Channels_out), new PropertyMetadata((int)0));

        public static readonly DependencyProperty LimitdBProperty =
           DependencyProperty.Register("LimitdB", typeof(double), typeof(Channels_out), new PropertyMetadata((double)0));

        public static readonly DependencyProperty AllotVoltageProperty =
           DependencyProperty.Register("AllotVoltage", typeof(double), typeof(Channels_out), new PropertyMetadata((double)60));

        public static readonly DependencyProperty AllotLoadProperty =
         DependencyProperty.Register("AllotLoad", typeof(double), typeof(Channels_out), new PropertyMetadata((double)8));

        public static readonly DependencyProperty AllotSENProperty =
         DependencyProperty.Register("AllotSEN", typeof(int), typeof(Channels_out), new PropertyMetadata((int)0));

        public static readonly DependencyProperty AllotDzDyProperty =
         DependencyProperty.Register("AllotDzDy", typeof(int), typeof(Channels_out), new PropertyMetadata((int)0));

        /// <summary>
        /// NoiseGate is an int routed to BytePropertyChanged, which narrows it to sbyte. The
        /// default of -100 fits, but values outside -128..127 would wrap.
        /// </summary>
        public static readonly DependencyProperty NoiseGateProperty =
         DependencyProperty.Register("NoiseGate", typeof(int), typeof(Channels_out), new PropertyMetadata(-100, new PropertyChangedCallback(BytePropertyChanged)));//+1=dB

        #endregion
        #endregion


        #region 依赖项变化处理
        /// <summary>
        /// Handles every numeric property change. If YN is true and the property is not data-bound,
        /// it sends the new value and returns. Otherwise, when YN is false or the property is
        /// bound, it does not send. In that case, unless Uesr.IsLF_Software() is true, it adjusts
        /// the partner limiter value so that Peak_Value and RMS_Value stay consistent.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            //发送设备数据
            if ((bool)obj.GetValue(YNProperty)
                 && BindingOperations.IsDataBound(obj, e.Property) == false)
            {
                // The channel index is read from the instance that raised the change, because this
                // handler is static and shared by all channels.
                int TDNums = (int)obj.GetValue(Channels_out.TDNumsProperty);

                // If the device link table takes the change, it is sent that way and the UDP
                // packet below is skipped.
                if (DeviceLinkTable.mDeviceLinkTable.SendDeviceData(e.Property.Name, TDNums, e.NewValue, QuanJu.Basic1.BasicDevice))
                    return;

                // The value is normalised through its text form. num keeps the full double, num1
                // truncates it toward zero to a short, and num2 keeps only the low byte of num1.
                // For example, GainOut -3.7 gives num1 = -3, and RMS_endTime 300 gives num2 = 44,
                // since only 300 mod 256 survives.
                double num = double.Parse(e.NewValue.ToString());
                short num1 = (short)num;
                byte num2 = (byte)(num1);//还有一个拆分字节

                        switch(e.Property .Name)
                        {
                            // Every property registered with this handler has a case here. Volume
                            // is sent as a float with link index 0, so no link lookup is made.
                            case "VolumeOut":
                                 Struct_test.vol_data data0=new Struct_test.vol_data();
                                data0.vol=  (float)(num);
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.浮点数显, (byte)TDNums, Struct_test.in_out_flag.Output, 0, data0);
                                break;
                            // Gain is sent as a whole sbyte, so any fraction is lost to the short
                            // truncation above.
                            case "GainOut":
                                Struct_test.gain_data data1=new Struct_test.gain_data();
                                data1.gain=(sbyte)num1;
                                // getLinkNum picks the link index for this kind of setting and
                                // channel. The later cases reuse this num_link variable, each with
                                // its own LinkName.
                                int num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_Outgain ,TDNums);
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.增益, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data1);
                                break;
                            case "DelayOut":
                                Struct_test.delay_data data2=new Struct_test.delay_data();
                                data2.delay=(float)(num);
                                num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_Outdelay ,TDNums);
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.延时, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data2);
                                break;
                            case "Peak_Value":
                                Struct_test.peak_Limiter_Threshold data3= new Struct_test.peak_Limiter_Threshold();
                                data3.peak_Limiter_Thresholds=(float)(num);
                                num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_Outpeak ,TDNums);
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.峰值动态门限, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data3);
                                break;
                            // Peak hold time, peak release time and RMS attack time are sent as
                            // truncated shorts. The three peak cases share link_Outpeak and the
                            // three RMS cases share link_OutRMS.
                            case "Peak_KeepTime" :
                                Struct_test.peak_Limiter_hold data4 =new Struct_test.peak_Limiter_hold();
                                data4.peak_Limiter_holds=(short)num1;
                                num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_Outpeak ,TDNums);
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.峰值保持时间, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data4);
                                break;
                            case "Peak_endTime":
                                Struct_test.peak_Limiter_Decay data5=new Struct_test.peak_Limiter_Decay();
                                data5.peak_Limiter_Decays=(short)num1;//double 被近似为 short类型
                                num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_Outpeak ,TDNums);
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.峰值释放时间, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data5);
                                break;
                            case "RMS_Value":
                                Struct_test.RMS_Limiter_Threshold data6=new Struct_test.RMS_Limiter_Threshold();
                                data6.RMS_Limiter_Thresholds=(float)num;
                                num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_OutRMS ,TDNums);
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值限幅门限, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data6);
                                break;
                            case "RMS_StartTime":
                                Struct_test.RMS_Limiter_Attack data7=new Struct_test.RMS_Limiter_Attack();
                                data7.RMS_Limiter_Attacks =(short)num1;
                                num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_OutRMS ,TDNums);
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值限幅起始时间, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data7);
                                break;
                            // RMS release is the only field sent as a single byte, so values above
                            // 255 wrap as in the example above.
                            case "RMS_endTime":
                                Struct_test.RMS_Limiter_Release data8 =new Struct_test.RMS_Limiter_Release();
                                data8.RMS_Limiter_Releases=(byte)num2;
                                num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_OutRMS ,TDNums);
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值释放时间, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data8);
                                break;

                            //关于电子阻抗
                            case "LoadData":
                                // Load impedance is sent as a bare float, not wrapped in a struct,
                                // with link index 0.
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.平衡衰减器阻抗, (byte)TDNums, Struct_test.in_out_flag.Output, 0, (float)(num));
                                break;

                            // The filter frequency is sent in a Back_SW_Filter payload with link
                            // index 0 and keeps its fractional part as a float.
                            case "FilterHZ":
                                Back_SW_Filter  data15 = new Back_SW_Filter ();
                                data15.filterHz  = (float)num;
                                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.后板SW滤波, (byte)TDNums, Struct_test.in_out_flag.Output, 0, data15 );
                                break;

                        }
                // Returning here means the Peak/RMS coupling below runs only for changes that were
                // not sent.
                return;
            }
            

            // When IsLF_Software is true, no coupling is done and YN is left untouched.
            if (Uesr.IsLF_Software())
                return;
            // YN is saved and forced to false so that the SetValue calls below re-enter this
            // handler on the non-sending path instead of sending packets.
            bool YN = (bool)obj.GetValue(YNProperty);
            obj.SetValue(YNProperty, false);
            double data = double.Parse(e.NewValue.ToString());

            switch (e.Property.Name)
            {
                // A Peak_Value equal to its default of 1 is left alone. Otherwise RMS is capped at
                // Peak / 1.414, rounded to 3 places. For example, Peak 0.5 gives 0.354, so an
                // RMS_Value of 0.7 is lowered to 0.354.
                case "Peak_Value":
                    if (data == 1)
                        break;
                    data = Math.Round(data / 1.414, 3);
                    double peak = (double)obj.GetValue(RMS_ValueProperty);
                    if (peak > data)
                        obj.SetValue(RMS_ValueProperty, data);
                    break;
                // This is the mirror rule. An RMS_Value equal to its default of 0.7 is skipped;
                // otherwise Peak is raised to at least RMS * 1.414. Continuing the example, RMS
                // 0.354 re-enters here and gives 0.501, which is above 0.5, so Peak_Value becomes
                // 0.501. That change gives 0.354 again, RMS is not above it, and the chain stops.
                case "RMS_Value":
                    if (data == 0.7)
                        break;
                    data = Math.Round(data * 1.414, 3);
                    double rms = (double)obj.GetValue(Peak_ValueProperty);
                    if (rms < data)
                        obj.SetValue(Peak_ValueProperty, data);
                    break;
                default:break;
            }

            // Each nested call restores the value it saved, which is the false set above, so only
            // the outermost call brings back the caller's YN.
            obj.SetValue(YNProperty, YN);
        }

        /// <summary>
        /// Handles boolean property changes with the same YN and binding gate and the same device
        /// link table check as the numeric handler, but has no non-sending fallback. True is sent
        /// as 1 and false as 0, except for RMS_Auto, muteOut and bridgeOut, whose payloads are
        /// inverted.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
           
            //发送设备数据
            if ((bool)obj.GetValue(YNProperty)&& BindingOperations.IsDataBound(obj, e.Property) == false)
            {
                int TDNums = (int)obj.GetValue(Channels_out.TDNumsProperty);         

                if (DeviceLinkTable.mDeviceLinkTable.SendDeviceData(e.Property.Name, TDNums, e.NewValue, QuanJu.Basic1.BasicDevice))
                    return;
                    // This local YN holds the new property value, not the send gate, which was
                    // already checked above.
                    bool YN = (bool)e.NewValue;
                    byte num2 = 0;
                    if (YN)
                        num2 = 1;             
                    int num_link = 0;
                // When Uesr.IsLF_Software() is true, no UDP packet is sent for any boolean
                // property.
                if (Uesr.IsLF_Software() == false)
                {
                    switch (e.Property.Name)
                    {                       
                        case "Peak_Bypass"://峰值限幅旁路
                            Struct_test.peak_Limiter_Bypass data0=new Struct_test.peak_Limiter_Bypass();
                            data0.peak_Limiter_bypass=num2;
                            num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_Outpeak ,TDNums);
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.峰值限幅器旁路, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data0);
                            break;
                        case "RMS_Bypass"://有效值限幅器旁路
                            Struct_test.RMS_Limiter_Bypass data1=new Struct_test.RMS_Limiter_Bypass();
                            data1.RMS_Limiter_bypass=num2;
                            num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_OutRMS ,TDNums);
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值限幅旁路, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data1);
                            break;
                        case "RMS_Auto"://自动限幅
                            Struct_test.RMS_Limiter_Auto data2=new Struct_test.RMS_Limiter_Auto();
                            byte num__;
                            // The payload is inverted: turning auto calculation on sends 0 and
                            // turning it off sends 1.
                            if (YN == false)
                                num__ = 1;
                            else num__ = 0;
                            data2.RMS_Limiter_auto = num__;
                            num_link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, TDNums);
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值限幅自动计算开关, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data2);
                            // After the packet is sent, this is called with only the channel
                            // index.
                            Clipboard.getCH_RMS_Auto(TDNums);
                            break;
                        case "muteOut"://输出静音
                            Struct_test.mute_data data3 = new Struct_test.mute_data();
                            byte mut__;
                            // The payload is inverted: muted (true) sends 0 and unmuted sends 1.
                            if (YN == false)
                                mut__ = 1;
                            else mut__ = 0;
                            data3.mute = mut__;
                            num_link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outmute, TDNums);                          
                            // When QuanJu.dic_clients holds any entry, mute is sent through the
                            // overload that takes Responsed.Yes; otherwise the plain overload is
                            // used.
                            if (QuanJu.dic_clients.Count > 0)
                                 上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.静音, Struct_test.Responsed.Yes,(Byte)TDNums, Struct_test.in_out_flag.Output, num_link, data3);
                            else 上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.静音, (Byte)TDNums, Struct_test.in_out_flag.Output, num_link, data3);
                            break;
                        case "Polarity"://倒相
                            Struct_test.Inverted_data data4 = new Struct_test.Inverted_data();
                            data4.Inverted = num2;
                            num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_Outinvert ,TDNums);                            
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.倒相, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data4);
                            break;
                        case "bridgeOut"://桥接开关
                            Struct_test.Bridge_data data5 = new Struct_test.Bridge_data();
                            byte num_data;
                            // The payload is inverted here as well: bridging on sends 0.
                            if (YN == false)
                                num_data = 1;
                            else num_data = 0;
                            data5.Bridge = num_data;
                            // Bridging addresses a channel pair through integer division of TDNums
                            // by 2, so channels 0 and 1 both send 0 and channels 2 and 3 send 1.
                            // No link index is passed.
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.桥接, (byte)(TDNums / 2), Struct_test.in_out_flag.Output, data5);
                            break;
                        case "CPCR"://动态动态压缩
                            Struct_test.DZ_DY data6 = new Struct_test.DZ_DY();
                            data6.CPCR = num2;
                            num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_OutCPCR ,TDNums);
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.动态动态压缩, (byte)TDNums, Struct_test.in_out_flag.Output, num_link, data6);
                            break;
                        case "NoiseSwitch"://噪声发生器
                            // The noise generator and auto-mute switches send the raw 0/1 byte
                            // with link index 0 and no struct.
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.噪声发生器开关, (byte)TDNums, Struct_test.in_out_flag.Output, 0, num2);
                            break;
                        case "AutoMute"://自动静音
                            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.自动静音开关, (byte)TDNums, Struct_test.in_out_flag.Output, 0, num2);
                            break;
                    }
                }                   
                        
           }
         
        }

        /// <summary>
        /// Handles CPCR and NoiseGate with the same YN and binding gate. It does not consult the
        /// device link table and sends nothing under IsLF_Software. num_link stays 0 for NoiseGate.
        /// </summary>
        private static void BytePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            //发送设备数据
            if ((bool)obj.GetValue(YNProperty) && BindingOperations.IsDataBound(obj, e.Property) == false)
            {
                int TDNums = (int)obj.GetValue(Channels_out.TDNumsProperty);
                int num_link = 0;
                if (Uesr.IsLF_Software() == false)
                {
                    switch (e.Property.Name)
                    {
                        case "CPCR":
                             Struct_test.DZ_DY  data0=new Struct_test.DZ_DY ();
                            // The new value is unboxed directly as a byte, which matches the type
                            // CPCR was registered with.
                            data0.CPCR=(byte)e.NewValue;
                            num_link= LinkFunction.getLinkNum (LinkFunction.LinkName .link_OutCPCR ,TDNums);
                             上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.动态动态压缩, Struct_test.Responsed.Yes,(byte)TDNums, Struct_test.in_out_flag.Output, num_link, data0);
                            break;
                        case "NoiseGate":
                           // The value is unboxed as int first, its registered type, and then
                           // narrowed. Unboxing a boxed int straight to sbyte would throw
                           // InvalidCastException.
                           sbyte  data1 =(sbyte)(int)e.NewValue;
                             上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.噪声发生器电平量, Struct_test.Responsed.No,(byte)TDNums, Struct_test.in_out_flag.Output, num_link, data1);
                            break;                       
                        default:
                            break;
                    }
                }
            }
        }



        #endregion

        #region 百叶限幅器
        /// <summary>
        /// Gives both banded limiters this channel's index and sets one to TYPE 0 for RMS and the
        /// other to TYPE 1 for peak. It binds each one's YN to this object's YN, so switching YN
        /// here switches it there as well.
        /// </summary>
        private void Init_limiter_fre(int td)
        {
            RMS_FreSet.TDNums = td;
            RMS_FreSet.TYPE = 0;

            Peak_FreSet.TDNums = td;
            Peak_FreSet.TYPE = 1;

            Binding myBinding_Apro = new Binding("YN")
            {
                Source = this,
            };
            // OneWay means the limiter follows this channel's YN, but a change to the limiter's
            // own YN is not written back here.
            myBinding_Apro.Mode = System.Windows.Data.BindingMode.OneWay;
            myBinding_Apro.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(RMS_FreSet, Limiter_Fre.YNProperty, myBinding_Apro);

            Binding myBinding_Apro2 = new Binding("YN")
            {
                Source = this,
            };
            myBinding_Apro2.Mode = System.Windows.Data.BindingMode.OneWay;
            myBinding_Apro2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The peak limiter gets its own Binding object, configured the same way as the RMS
            // one.
            BindingOperations.SetBinding(Peak_FreSet, Limiter_Fre.YNProperty, myBinding_Apro2);
        }
        #endregion

        #region DEQ//后板DEQ初始化
        /// <summary>
        /// Creates the DEQ block with the zero-based channel index and binds its YN one-way to this
        /// object's YN, in the same way as the limiters.
        /// </summary>
        private void InitDEQData(int n)
        {

            DEQData = new DEQ_Out(n);
           
            Binding myBinding_Apro = new Binding("YN")
            {
                Source = this,
            };
            myBinding_Apro.Mode = System.Windows.Data.BindingMode.OneWay;
            myBinding_Apro.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(DEQData, DEQ_Out.YNProperty, myBinding_Apro);
        }

        #endregion

        /// <summary>
        /// Sends an RMS threshold straight to the device with link index 0. It skips the YN gate,
        /// the device link table and the link lookup, and leaves RMS_Value unchanged.
        /// </summary>
        public void sendRMSThreshold(float num)
        {
            Struct_test.RMS_Limiter_Threshold data6 = new Struct_test.RMS_Limiter_Threshold();
            data6.RMS_Limiter_Thresholds = (float)num;
            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值限幅门限, (byte)TDNums, Struct_test.in_out_flag.Output, 0, data6);
        }
        /// <summary>
        /// The peak counterpart of sendRMSThreshold: it sends directly with link index 0 and does
        /// not update Peak_Value.
        /// </summary>
        public void sendPeakThreshold(float num)
        {
            Struct_test.peak_Limiter_Threshold data3 = new Struct_test.peak_Limiter_Threshold();
            data3.peak_Limiter_Thresholds = (float)num;
            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.峰值动态门限, (byte)TDNums, Struct_test.in_out_flag.Output, 0, data3);
        }
    }
}
