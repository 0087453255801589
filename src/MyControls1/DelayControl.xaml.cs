using System;
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// A channel delay. The bound value is in ms; it is shown and typed in the unit of
    /// Uesr.delayType (0 ms, 1 m, 2 ft), which the unit button switches for every delay box.
    /// </summary>
    public partial class DelayControl : UserControl
    {
        /// <summary>
        /// Metres sound travels in 1 ms (343 m/s).
        /// </summary>
        const double M_per_ms = 0.343;
        const double Ft_per_m = 3.2808;
        static readonly string[] units = { "ms", "m", "ft" };

        /// <summary>
        /// Raised when a unit button switches Uesr.delayType, so every shown delay box follows.
        /// </summary>
        static event Action delayTypeChanged;

        public double delay
        {
            get { return (double)GetValue(delayProperty); }
            set { SetValue(delayProperty, value); }
        }

        public static readonly DependencyProperty delayProperty =
            DependencyProperty.Register("delay", typeof(double), typeof(DelayControl),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(delayChanged)));

        private static void delayChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((DelayControl)obj).showDelay();
        }

        private int _max = 1000;
        /// <summary>
        /// The largest delay in ms.
        /// </summary>
        public int Max
        {
            get { return _max; }
            set
            {
                _max = value;
                showDelay();
            }
        }

        /// <summary>
        /// Set while the box is filled from delay, so that filling it is not taken as an edit.
        /// </summary>
        private bool isShowing;

        public DelayControl()
        {
            InitializeComponent();
            showDelay();
        }

        private static double unitFactor()
        {
            switch (Uesr.delayType)
            {
                case 1:
                    return M_per_ms;
                case 2:
                    return M_per_ms * Ft_per_m;
                default:
                    return 1;
            }
        }

        private void showDelay()
        {
            int type = Uesr.delayType >= 0 && Uesr.delayType < units.Length ? Uesr.delayType : 0;
            double f = unitFactor();
            isShowing = true;
            bt_unit.Content = units[type];
            nb_delay.danwei = "";
            nb_delay.min = 0;
            nb_delay.max = Math.Round(Max * f, 3);
            nb_delay.change = type == 0 ? 0.1 : 0.01;
            nb_delay.number = Math.Round(delay * f, 3);
            isShowing = false;
        }

        private void nb_delay_NumberChanged(object sender, RoutedEventArgs e)
        {
            if (isShowing)
            {
                return;
            }
            double ms = Math.Round(nb_delay.number / unitFactor(), 2);
            delay = ms > Max ? Max : ms;
        }

        private void bt_unit_Click(object sender, RoutedEventArgs e)
        {
            Uesr.delayType = (Uesr.delayType + 1) % units.Length;
            delayTypeChanged?.Invoke();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            delayTypeChanged -= showDelay;
            delayTypeChanged += showDelay;
            showDelay();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            delayTypeChanged -= showDelay;
        }
    }
}
