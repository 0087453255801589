/*
 * Holds one EQ point's frequency, gain, bandwidth, type and enable state as dependency properties
 * and turns each change into a device message. A property set runs DotPropertyChanged
 * synchronously inside SetValue, which picks a header code and payload and hands them to send.
 * send fills the header from the point's channel, index and direction and then calls UDP.send. The
 * set* methods raise the shared isSetting flag around the same assignment, so the callback sees
 * the flag and sends nothing.
 */
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// One EQ point of a channel. A change made through a property (or a binding that writes to
    /// it) is sent to the device with the EQ header codes of Page_Input_Tongdao_one: 30 type,
    /// 31 gain, 32 frequency, 33 frequency and gain, 34 Q. The set* methods only store the value,
    /// for data read back from the device.
    /// </summary>
    public class EQDotData_CH : DependencyObject
    {
        /// <summary>
        /// Channel, point index and direction are fixed at construction and go into every header
        /// that send builds.
        /// </summary>
        private readonly byte CH;
        private readonly int Dot;
        private readonly bool IsInput;
        /// <summary>
        /// True only while a set* method is assigning; because the change callback runs inside that
        /// assignment, it can check this flag to skip sending.
        /// </summary>
        private bool isSetting;

        public EQDotData_CH(byte ch, int dot, bool isInput)
        {
            CH = ch;
            Dot = dot;
            IsInput = isInput;
        }

        /// <summary>
        /// WPF calls DotPropertyChanged only when the effective value really changes, so assigning
        /// 1000 to a fresh point sends nothing, and the defaults are never sent.
        /// </summary>
        public static readonly DependencyProperty HZProperty = DependencyProperty.Register(
"HZ", typeof(double), typeof(EQDotData_CH), new PropertyMetadata(1000.0, DotPropertyChanged));
        public double HZ
        {
            get { return (double)GetValue(HZProperty); }
            set { SetValue(HZProperty, value); }
        }

        public static readonly DependencyProperty GainProperty = DependencyProperty.Register(
"Gain", typeof(double), typeof(EQDotData_CH), new PropertyMetadata(0.0, DotPropertyChanged));
        public double Gain
        {
            get { return (double)GetValue(GainProperty); }
            set { SetValue(GainProperty, value); }
        }

        public static readonly DependencyProperty BWProperty = DependencyProperty.Register(
"BW", typeof(double), typeof(EQDotData_CH), new PropertyMetadata(1.41, DotPropertyChanged));
        public double BW
        {
            get { return (double)GetValue(BWProperty); }
            set { SetValue(BWProperty, value); }
        }

        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register(
"Type", typeof(int), typeof(EQDotData_CH), new PropertyMetadata(0, DotPropertyChanged));
        public int Type
        {
            get { return (int)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
"IsEnabled", typeof(bool), typeof(EQDotData_CH), new PropertyMetadata(true, DotPropertyChanged));
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public void setHZ(double hz)
        {
            isSetting = true;
            HZ = hz;
            isSetting = false;
        }

        public void setGain(double gain)
        {
            isSetting = true;
            Gain = gain;
            isSetting = false;
        }

        public void setBW(double bw)
        {
            isSetting = true;
            BW = bw;
            isSetting = false;
        }

        public void setType(int type)
        {
            isSetting = true;
            Type = type;
            isSetting = false;
        }

        public void setIsEnabled(bool isEnabled)
        {
            isSetting = true;
            IsEnabled = isEnabled;
            isSetting = false;
        }

        /// <summary>
        /// The device reports a bypassed point as -type - 1, so -1 is type 0 bypassed.
        /// </summary>
        public void setReviceType(sbyte type)
        {
            // Example: -3 gives IsEnabled false and Type 2, while 0 gives IsEnabled true and Type
            // 0. Both sets are silent, so the read-back value is not echoed to the device.
            if (type < 0)
            {
                setIsEnabled(false);
                setType(-type - 1);
            }
            else
            {
                setIsEnabled(true);
                setType(type);
            }
        }

        /// <summary>
        /// The type byte carries the bypass: a bypassed point goes out as -type - 1.
        /// </summary>
        public sbyte getSendType()
        {
            if (IsEnabled)
            {
                return (sbyte)Type;
            }
            // This is the inverse of setReviceType: Type 2 while bypassed goes out as -3 and Type
            // 0 as -1, so a non-negative byte always means enabled.
            return (sbyte)(Type * -1 - 1);
        }

        /// <summary>
        /// Sends frequency and gain together under code 33 without storing either into HZ or Gain,
        /// so those properties keep their old values until they are set separately.
        /// </summary>
        public void SendHZ_Gain(double hz, double gain)
        {
            Struct_test.filter_freq_and_boost_data fb = new Struct_test.filter_freq_and_boost_data();
            fb.f_boost = new Struct_test.boost_data { boost_datas = (float)gain };
            fb.f_freq = new Struct_test.freq_data { freq_datas = (float)hz };
            send(33, fb);
        }

        private void send(int functionCode, object data)
        {
            Struct_test.structHeader sh = new Struct_test.structHeader();
            sh.Head = 0x55;
            sh.Function_code = (byte)functionCode;
            sh.chx = CH;
            sh.Segment = (byte)Dot;
            sh.Status_code = 0x01;
            // The direction byte is 0 for an input point and 1 for an output point, and the link
            // number is looked up per direction for this channel.
            sh.in_out_flag = (byte)(IsInput ? 0x00 : 0x01);
            sh.Link = LinkFunction.getLinkNum(IsInput ? LinkFunction.LinkName.link_InEQ : LinkFunction.LinkName.link_OutEQ, CH);
            上位机控制程序1.Udp.UDP.send(sh, data);
        }

        private static void DotPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EQDotData_CH dot = (EQDotData_CH)obj;
            // Returns without sending while a set* call is storing read-back data, or when this
            // object's own property is the target of a binding.
            if (dot.isSetting || BindingOperations.IsDataBound(obj, e.Property))
            {
                return;
            }
            switch (e.Property.Name)
            {
                case "HZ":
                    dot.send(32, new Struct_test.freq_data { freq_datas = (float)dot.HZ });
                    break;
                case "Gain":
                    dot.send(31, new Struct_test.boost_data { boost_datas = (float)dot.Gain });
                    break;
                case "BW":
                    // Bandwidth goes out as a bare float, while the other values are wrapped in a
                    // payload struct.
                    dot.send(34, (float)dot.BW);
                    break;
                // Type and enable share code 30 because both travel in the one signed byte from
                // getSendType.
                case "Type":
                case "IsEnabled":
                    dot.send(30, new Struct_test.type_data { type_datas = dot.getSendType() });
                    break;
            }
        }
    }
}
