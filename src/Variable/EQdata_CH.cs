/*
 * Holds one channel's EQ points and its EQ switch as a WPF dependency object. The constructor
 * builds the points once, each given its channel, position and direction. Changing IsEnabled runs
 * IsEnabledPropertyChanged, which builds a bypass packet and sends it over UDP. It skips the send
 * when the change came through setIsEnabled or the property is data bound. IsRefresh has no change
 * handler.
 */
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The EQ of one channel: its points and the channel EQ switch. IsEnabled changed through the
    /// property is sent as the channel bypass (header code 36, 1 = bypassed); setIsEnabled only
    /// stores it. IsRefresh is raised by the receive code while it rewrites the points.
    /// </summary>
    public class EQdata_CH : DependencyObject
    {
        private readonly byte CH;
        private readonly bool IsInput;
        private bool isSetting;
        private readonly EQDotData_CH[] dots;

        /// <summary>
        /// count is the number of EQ points (10 on inputs, 17 on outputs).
        /// </summary>
        public EQdata_CH(byte ch, Struct_test.in_out_flag flag, int count)
        {
            CH = ch;
            Index = ch;
            // Only these four flag values count as input; every other flag is treated as output,
            // which sets the flag byte and link group used when sending.
            IsInput = flag == Struct_test.in_out_flag.input || flag == Struct_test.in_out_flag.Input
                || flag == Struct_test.in_out_flag.In || flag == Struct_test.in_out_flag.输入;
            dots = new EQDotData_CH[count];
            for (int i = 0; i < count; i++)
            {
                dots[i] = new EQDotData_CH(ch, i, IsInput);
            }
        }

        public int Index { get; set; }

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
"IsEnabled", typeof(bool), typeof(EQdata_CH), new PropertyMetadata(true, IsEnabledPropertyChanged));
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public static readonly DependencyProperty IsRefreshProperty = DependencyProperty.Register(
"IsRefresh", typeof(bool), typeof(EQdata_CH), new PropertyMetadata(false));
        public bool IsRefresh
        {
            get { return (bool)GetValue(IsRefreshProperty); }
            set { SetValue(IsRefreshProperty, value); }
        }

        /// <summary>
        /// The index must be below the count given to the constructor, or the array access throws.
        /// </summary>
        public EQDotData_CH getEQDotData(int index)
        {
            return dots[index];
        }

        public void setIsEnabled(bool isEnabled)
        {
            // While isSetting is true the change handler returns early, so a value read from the
            // device is stored without being sent back.
            isSetting = true;
            IsEnabled = isEnabled;
            isSetting = false;
        }

        private static void IsEnabledPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EQdata_CH eq = (EQdata_CH)obj;
            // A data-bound IsEnabled also sends nothing from here.
            if (eq.isSetting || BindingOperations.IsDataBound(obj, e.Property))
            {
                return;
            }
            Struct_test.structHeader sh = new Struct_test.structHeader();
            sh.Head = 0x55;
            sh.Function_code = 36;
            sh.chx = eq.CH;
            sh.Segment = 0x00;
            sh.Status_code = 0x01;
            sh.in_out_flag = (byte)(eq.IsInput ? 0x00 : 0x01);
            // The link number comes from the input or output EQ link group, chosen by direction.
            sh.Link = LinkFunction.getLinkNum(eq.IsInput ? LinkFunction.LinkName.link_InEQ : LinkFunction.LinkName.link_OutEQ, eq.CH);
            Struct_test.CH_bypass_data bypass = new Struct_test.CH_bypass_data();
            // Enabled true becomes 0 (not bypassed) and false becomes 1.
            bypass.bypass_datas = (byte)((bool)e.NewValue ? 0 : 1);
            上位机控制程序1.Udp.UDP.send(sh, bypass);
        }
    }
}
