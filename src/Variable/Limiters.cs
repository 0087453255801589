/*
 * Holds one channel's peak and RMS limiter settings as dependency properties and forwards each
 * change to the device through UDP.SendStruct. Numeric properties route to MyPropertyChanged and
 * switches route to BoolPropertyChanged. Both callbacks first check YN and skip while it is false
 * or the property is bound. Callers can therefore clear YN, load values read from the device, and
 * set YN again without echoing those values back. The channel number TD is read at send time, so
 * setTD redirects later changes without resending anything.
 */
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The peak and RMS limiter of one input channel. Changes are sent with the same commands as
    /// the output limiter of Channels_out, flagged as input and with no link number, while YN is
    /// true and the property is not data-bound.
    /// </summary>
    public class Limiters : DependencyObject
    {
        /// <summary>
        /// Channel number that every send targets; it is cast to a byte, so it must stay within
        /// 0..255.
        /// </summary>
        private int TD;
        public float peak_max = 70.8f;//峰值限幅电平上限
        public float RMS_max = 50.1f;//有效值限幅电平上限

        public Limiters(int td)
        {
            TD = td;
        }

        /// <summary>
        /// Changes only the target of future sends; the current values are not resent to the new
        /// channel.
        /// </summary>
        public void setTD(int td)
        {
            TD = td;
        }

        /// <summary>
        /// YN has no change callback, so setting it back to true does not resend values stored
        /// while it was false.
        /// </summary>
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register(
"YN", typeof(bool), typeof(Limiters), new PropertyMetadata(true));
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        /// <summary>
        /// The defaults 1.0 and 0.7 are only local starting values; WPF raises no change callback
        /// for a default, so they are not sent when the object is created.
        /// </summary>
        public static readonly DependencyProperty Peak_ValueProperty = DependencyProperty.Register(
"Peak_Value", typeof(double), typeof(Limiters), new PropertyMetadata(1.0, MyPropertyChanged));
        public double Peak_Value
        {
            get { return (double)GetValue(Peak_ValueProperty); }
            set { SetValue(Peak_ValueProperty, value); }
        }
        public static readonly DependencyProperty Peak_KeepTimeProperty = DependencyProperty.Register(
"Peak_KeepTime", typeof(double), typeof(Limiters), new PropertyMetadata(0.0, MyPropertyChanged));
        public double Peak_KeepTime
        {
            get { return (double)GetValue(Peak_KeepTimeProperty); }
            set { SetValue(Peak_KeepTimeProperty, value); }
        }
        public static readonly DependencyProperty Peak_endTimeProperty = DependencyProperty.Register(
"Peak_endTime", typeof(double), typeof(Limiters), new PropertyMetadata(0.0, MyPropertyChanged));
        public double Peak_endTime
        {
            get { return (double)GetValue(Peak_endTimeProperty); }
            set { SetValue(Peak_endTimeProperty, value); }
        }
        public static readonly DependencyProperty Peak_BypassProperty = DependencyProperty.Register(
"Peak_Bypass", typeof(bool), typeof(Limiters), new PropertyMetadata(false, BoolPropertyChanged));
        public bool Peak_Bypass
        {
            get { return (bool)GetValue(Peak_BypassProperty); }
            set { SetValue(Peak_BypassProperty, value); }
        }
        public static readonly DependencyProperty RMS_ValueProperty = DependencyProperty.Register(
"RMS_Value", typeof(double), typeof(Limiters), new PropertyMetadata(0.7, MyPropertyChanged));
        public double RMS_Value
        {
            get { return (double)GetValue(RMS_ValueProperty); }
            set { SetValue(RMS_ValueProperty, value); }
        }
        public static readonly DependencyProperty RMS_StartTimeProperty = DependencyProperty.Register(
"RMS_StartTime", typeof(double), typeof(Limiters), new PropertyMetadata(0.0, MyPropertyChanged));
        public double RMS_StartTime
        {
            get { return (double)GetValue(RMS_StartTimeProperty); }
            set { SetValue(RMS_StartTimeProperty, value); }
        }
        public static readonly DependencyProperty RMS_endTimeProperty = DependencyProperty.Register(
"RMS_endTime", typeof(double), typeof(Limiters), new PropertyMetadata(0.0, MyPropertyChanged));
        public double RMS_endTime
        {
            get { return (double)GetValue(RMS_endTimeProperty); }
            set { SetValue(RMS_endTimeProperty, value); }
        }
        public static readonly DependencyProperty RMS_BypassProperty = DependencyProperty.Register(
"RMS_Bypass", typeof(bool), typeof(Limiters), new PropertyMetadata(false, BoolPropertyChanged));
        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }
        public static readonly DependencyProperty RMS_AutoProperty = DependencyProperty.Register(
"RMS_Auto", typeof(bool), typeof(Limiters), new PropertyMetadata(false, BoolPropertyChanged));
        public bool RMS_Auto
        {
            get { return (bool)GetValue(RMS_AutoProperty); }
            set { SetValue(RMS_AutoProperty, value); }
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)obj.GetValue(YNProperty) || BindingOperations.IsDataBound(obj, e.Property))
            {
                return;
            }
            // The callback is static and shared by every instance, so the channel is taken from
            // the object whose property changed.
            byte td = (byte)((Limiters)obj).TD;
            // The new value is turned into text and parsed back into a double, which gives one
            // number for every numeric property whatever its boxed type.
            double num = double.Parse(e.NewValue.ToString());
            // Casting double to short drops the fraction, so a time of 12.7 goes out as 12;
            // thresholds skip this and are sent as float.
            short num1 = (short)num;
            // Names other than the six numeric properties match no case and send nothing; the bool
            // properties use the other callback.
            switch (e.Property.Name)
            {
                case "Peak_Value":
                    Struct_test.peak_Limiter_Threshold data3 = new Struct_test.peak_Limiter_Threshold();
                    data3.peak_Limiter_Thresholds = (float)num;
                    // Every send in both callbacks passes the input flag and link number 0, so
                    // only the TD channel is addressed.
                    上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.峰值动态门限, td, Struct_test.in_out_flag.input, 0, data3);
                    break;
                case "Peak_KeepTime":
                    Struct_test.peak_Limiter_hold data4 = new Struct_test.peak_Limiter_hold();
                    data4.peak_Limiter_holds = num1;
                    上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.峰值保持时间, td, Struct_test.in_out_flag.input, 0, data4);
                    break;
                case "Peak_endTime":
                    Struct_test.peak_Limiter_Decay data5 = new Struct_test.peak_Limiter_Decay();
                    data5.peak_Limiter_Decays = num1;
                    上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.峰值释放时间, td, Struct_test.in_out_flag.input, 0, data5);
                    break;
                case "RMS_Value":
                    Struct_test.RMS_Limiter_Threshold data6 = new Struct_test.RMS_Limiter_Threshold();
                    data6.RMS_Limiter_Thresholds = (float)num;
                    上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值限幅门限, td, Struct_test.in_out_flag.input, 0, data6);
                    break;
                case "RMS_StartTime":
                    Struct_test.RMS_Limiter_Attack data7 = new Struct_test.RMS_Limiter_Attack();
                    data7.RMS_Limiter_Attacks = num1;
                    上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值限幅起始时间, td, Struct_test.in_out_flag.input, 0, data7);
                    break;
                case "RMS_endTime":
                    Struct_test.RMS_Limiter_Release data8 = new Struct_test.RMS_Limiter_Release();
                    // The release time is narrowed again, this time to a byte, so only values
                    // 0..255 pass through unchanged.
                    data8.RMS_Limiter_Releases = (byte)num1;
                    上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值释放时间, td, Struct_test.in_out_flag.input, 0, data8);
                    break;
            }
        }

        /// <summary>
        /// Bypass sends 1 for true; RMS auto is inverted (on sends 0), as read back in
        /// setInputRMSLimiter.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)obj.GetValue(YNProperty) || BindingOperations.IsDataBound(obj, e.Property))
            {
                return;
            }
            byte td = (byte)((Limiters)obj).TD;
            // Both bypass flags send the switch directly: true is 1 and false is 0.
            byte num2 = (byte)((bool)e.NewValue ? 1 : 0);
            switch (e.Property.Name)
            {
                case "Peak_Bypass":
                    Struct_test.peak_Limiter_Bypass data0 = new Struct_test.peak_Limiter_Bypass();
                    data0.peak_Limiter_bypass = num2;
                    上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.峰值限幅器旁路, td, Struct_test.in_out_flag.input, 0, data0);
                    break;
                case "RMS_Bypass":
                    Struct_test.RMS_Limiter_Bypass data1 = new Struct_test.RMS_Limiter_Bypass();
                    data1.RMS_Limiter_bypass = num2;
                    上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值限幅旁路, td, Struct_test.in_out_flag.input, 0, data1);
                    break;
                case "RMS_Auto":
                    Struct_test.RMS_Limiter_Auto data2 = new Struct_test.RMS_Limiter_Auto();
                    // Example: RMS_Auto set to true makes num2 1 and sends 0; false sends 1.
                    data2.RMS_Limiter_auto = (byte)(num2 == 1 ? 0 : 1);
                    上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.有效值限幅自动计算开关, td, Struct_test.in_out_flag.input, 0, data2);
                    break;
            }
        }
    }
}
