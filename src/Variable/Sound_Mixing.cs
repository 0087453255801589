/*
 * Models four mix slots of one channel, each with a mute flag and a volume, and sends a slot's
 * pair to the device whenever either half changes. All eight slot properties share
 * MixPropertyChanged. It maps the property name to a slot 0..3 and reads both current values of
 * that slot from the instance. It then passes them to UDP.SendStruct with TDNums as the channel.
 * YN and TDNums have no callback, so changing either one sends nothing.
 */
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The four mix slots of one input channel. A change is sent as a routing_matrix for that slot
    /// while YN is true and the property is not data-bound, as in Channels.
    /// </summary>
    public class Sound_Mixing : DependencyObject
    {
        /// <summary>
        /// Clear YN before loading values read from the device, then set it again; values stored in
        /// the meantime are not resent when it returns to true.
        /// </summary>
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register(
"YN", typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(true));
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }

        /// <summary>
        /// Channel number for every send, cast to a byte. Set it before changing slot values,
        /// because a later change of TDNums does not resend them.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty = DependencyProperty.Register(
"TDNums", typeof(int), typeof(Sound_Mixing), new PropertyMetadata(0));
        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }

        public static readonly DependencyProperty Mute_Mix1Property = DependencyProperty.Register(
"Mute_Mix1", typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(false, MixPropertyChanged));
        public bool Mute_Mix1
        {
            get { return (bool)GetValue(Mute_Mix1Property); }
            set { SetValue(Mute_Mix1Property, value); }
        }
        public static readonly DependencyProperty Mute_Mix2Property = DependencyProperty.Register(
"Mute_Mix2", typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(false, MixPropertyChanged));
        public bool Mute_Mix2
        {
            get { return (bool)GetValue(Mute_Mix2Property); }
            set { SetValue(Mute_Mix2Property, value); }
        }
        public static readonly DependencyProperty Mute_Mix3Property = DependencyProperty.Register(
"Mute_Mix3", typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(false, MixPropertyChanged));
        public bool Mute_Mix3
        {
            get { return (bool)GetValue(Mute_Mix3Property); }
            set { SetValue(Mute_Mix3Property, value); }
        }
        public static readonly DependencyProperty Mute_Mix4Property = DependencyProperty.Register(
"Mute_Mix4", typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(false, MixPropertyChanged));
        public bool Mute_Mix4
        {
            get { return (bool)GetValue(Mute_Mix4Property); }
            set { SetValue(Mute_Mix4Property, value); }
        }

        /// <summary>
        /// Volumes start at 0.0 and mutes at false; these defaults are never sent, because WPF
        /// raises no change callback for them.
        /// </summary>
        public static readonly DependencyProperty Vol_Mix1Property = DependencyProperty.Register(
"Vol_Mix1", typeof(double), typeof(Sound_Mixing), new PropertyMetadata(0.0, MixPropertyChanged));
        public double Vol_Mix1
        {
            get { return (double)GetValue(Vol_Mix1Property); }
            set { SetValue(Vol_Mix1Property, value); }
        }
        public static readonly DependencyProperty Vol_Mix2Property = DependencyProperty.Register(
"Vol_Mix2", typeof(double), typeof(Sound_Mixing), new PropertyMetadata(0.0, MixPropertyChanged));
        public double Vol_Mix2
        {
            get { return (double)GetValue(Vol_Mix2Property); }
            set { SetValue(Vol_Mix2Property, value); }
        }
        public static readonly DependencyProperty Vol_Mix3Property = DependencyProperty.Register(
"Vol_Mix3", typeof(double), typeof(Sound_Mixing), new PropertyMetadata(0.0, MixPropertyChanged));
        public double Vol_Mix3
        {
            get { return (double)GetValue(Vol_Mix3Property); }
            set { SetValue(Vol_Mix3Property, value); }
        }
        public static readonly DependencyProperty Vol_Mix4Property = DependencyProperty.Register(
"Vol_Mix4", typeof(double), typeof(Sound_Mixing), new PropertyMetadata(0.0, MixPropertyChanged));
        public double Vol_Mix4
        {
            get { return (double)GetValue(Vol_Mix4Property); }
            set { SetValue(Vol_Mix4Property, value); }
        }

        /// <summary>
        /// Each slot goes out with both its mute (1 = muted, as read back by setSound_MixData)
        /// and its volume; the slot number 0..3 is the index argument.
        /// </summary>
        private static void MixPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)obj.GetValue(YNProperty) || BindingOperations.IsDataBound(obj, e.Property))
            {
                return;
            }
            Sound_Mixing mix = (Sound_Mixing)obj;
            int duan;
            bool mute;
            double vol;
            // Example: setting Vol_Mix3 to -6 picks slot 2 and sends the current Mute_Mix3
            // together with -6.
            switch (e.Property.Name)
            {
                case "Mute_Mix1":
                case "Vol_Mix1":
                    // Both values are read from the instance rather than from e.NewValue, so the
                    // pair sent always reflects the slot's full current state.
                    duan = 0; mute = mix.Mute_Mix1; vol = mix.Vol_Mix1;
                    break;
                case "Mute_Mix2":
                case "Vol_Mix2":
                    duan = 1; mute = mix.Mute_Mix2; vol = mix.Vol_Mix2;
                    break;
                case "Mute_Mix3":
                case "Vol_Mix3":
                    duan = 2; mute = mix.Mute_Mix3; vol = mix.Vol_Mix3;
                    break;
                case "Mute_Mix4":
                case "Vol_Mix4":
                    duan = 3; mute = mix.Mute_Mix4; vol = mix.Vol_Mix4;
                    break;
                // No registered property reaches this case; it keeps duan, mute and vol definitely
                // assigned.
                default:
                    return;
            }
            Struct_test.routing_matrix rm = new Struct_test.routing_matrix();
            // Mute is encoded as 1 or 0, and the volume is narrowed from double to float.
            rm.mute_matrix = new Struct_test.mute_data { mute = (byte)(mute ? 1 : 0) };
            rm.vol_matrix = new Struct_test.vol_data { vol = (float)vol };
            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.Mtx_ctrl_mute_gain_data, (byte)mix.TDNums,
                (byte)duan, rm);
        }
    }
}
