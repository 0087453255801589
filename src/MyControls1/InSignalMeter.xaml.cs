/*
 * Implements a signal level meter whose reading is the double dependency property V, with the
 * control as its own DataContext so its XAML can bind to V. Each change of V runs
 * VPropertyChanged, which calls jugeCilp. jugeCilp lifts a non-positive V to 0.01 and paints the
 * SCB brush yellow when V passes a threshold that depends on whether Uesr.IsFlow("M") holds. On
 * load, the same flow check raises the proBardB maximum to 18.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// InSignalMeter.xaml 的交互逻辑
    /// </summary>
    public partial class InSignalMeter : UserControl
    {
        public InSignalMeter()
        {
            InitializeComponent();
            this.DataContext = this;
            
        }
        
        public static readonly DependencyProperty VProperty =
             DependencyProperty.Register(
                 nameof(V),
                 typeof(double), typeof(InSignalMeter), new UIPropertyMetadata(0.01, VPropertyChanged));
            public double V
        {
            get => (double)GetValue(VProperty);
            set =>SetValue(VProperty, value);
        }
        public void jugeCilp()
        {
            // Assigning V here raises VPropertyChanged again, so jugeCilp re-enters with 0.01
            // before this outer call goes on to colour the meter with the same value.
            if (V <= 0) V = 0.01;
            // The threshold is 7.5 for flow "M" and 1 otherwise. For example, V = 2 keeps
            // DefaultColor1 under "M" but turns yellow otherwise.
            if (Uesr.IsFlow("M"))
            {
                if (V > 7.5)
                {
                    SCB.Color = System.Windows.Media.Colors.Yellow;
                }
                else
                {
                    SCB.Color = (Color)FindResource("DefaultColor1");
                }
            }
            else
            {
                if (V > 1)
                {
                    SCB.Color = System.Windows.Media.Colors.Yellow;
                }
                else
                {
                    SCB.Color = (Color)FindResource("DefaultColor1");
                }
            }
           
        }
        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {

            InSignalMeter s = obj as InSignalMeter;
            // The property is registered on InSignalMeter, so the callback receives an instance of
            // this control.
            s.jugeCilp();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Uesr.IsFlow("M"))
            {
                // In other flows the maximum is left as it is.
                proBardB.Maximum = 18;
            }
        }
    }
}
