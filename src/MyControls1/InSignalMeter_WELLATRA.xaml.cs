/*
 * Implements a signal level meter like InSignalMeter, but with a single fixed threshold. V is a
 * double dependency property, and the control is its own DataContext. Each change of V runs
 * jugeCilp through VPropertyChanged, and jugeCilp paints the SCB brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// InSignalMeter_WELLATRA.xaml 的交互逻辑
    /// </summary>
    public partial class InSignalMeter_WELLATRA : UserControl
    {
        public InSignalMeter_WELLATRA()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public static readonly DependencyProperty VProperty =
             DependencyProperty.Register(
                 nameof(V),
                 typeof(double), typeof(InSignalMeter_WELLATRA), new UIPropertyMetadata(0.01, VPropertyChanged));
        public double V
        {
            get => (double)GetValue(VProperty);
            set => SetValue(VProperty, value);
        }
        public void jugeCilp()
        {
            // Setting V here re-enters VPropertyChanged, so the method runs once more with 0.01
            // before this call finishes.
            if (V <= 0) V = 0.01;

                // The comparison is strict. V = 0.95 turns the brush yellow, while V = 0.9 keeps
                // DefaultColor1.
                if (V > 0.9)
                {
                    SCB.Color = System.Windows.Media.Colors.Yellow;
                }
                else
                {
                    SCB.Color = (Color)FindResource("DefaultColor1");
                }
          
        }
        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {

            InSignalMeter_WELLATRA s = obj as InSignalMeter_WELLATRA;
            // The callback is registered only for this type, so s is this control.
            s.jugeCilp();
        }
    }
}
