/*
 * Draws the limiter meter on an absolute dBu scale. The slider and markers run from minRMS/minPeak
 * up to MaxRMS and MaxPeak converted to dBu. UserControl_Loaded caches the slider height and
 * converts the maximums with VtodBu, clamping them to at least 0. It then calls LoadDisplaydB to
 * set the range, label and markers, and dBuTextChange for the first animation. After that, each
 * change of V re-animates through VPropertyChanged, and the TextChanged handlers move the markers.
 * setOnlyPeakLimiterView only keeps tb_value visible if it runs before Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// LimiterLevel_XC44.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterLevel_XC44 : System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty PeakValueProperty = DependencyProperty.Register("PeakValue", typeof(double), typeof(LimiterLevel_XC44), new PropertyMetadata((double)15, ValuePropertyChanged));
        public static readonly DependencyProperty RMSValueProperty = DependencyProperty.Register("RMSValue", typeof(double), typeof(LimiterLevel_XC44), new PropertyMetadata((double)10, ValuePropertyChanged));
        public static readonly DependencyProperty MaxRMSProperty = DependencyProperty.Register("MaxRMS", typeof(double), typeof(LimiterLevel_XC44), new UIPropertyMetadata(71.0));
        public static readonly DependencyProperty MaxPeakProperty = DependencyProperty.Register("MaxPeak", typeof(double), typeof(LimiterLevel_XC44), new UIPropertyMetadata(89.0));
        public static readonly DependencyProperty peak_BypassProperty = DependencyProperty.Register("peak_Bypass", typeof(bool), typeof(LimiterLevel_XC44), new PropertyMetadata(false));
        public static readonly DependencyProperty RMS_BypassProperty = DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(LimiterLevel_XC44), new PropertyMetadata(false));
        /// <summary>
        /// Changes of V drive dBuTextChange directly instead of going through a text box.
        /// </summary>
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(LimiterLevel_XC44), new UIPropertyMetadata(-1.0, VPropertyChanged));


        /// <summary>
        /// Slider height, cached at Loaded. It is 0 before that, which dBuTextChange treats as not
        /// ready.
        /// </summary>
        double height;
        /// <summary>
        /// Bottom of the dBu scale. minRMS is also the slider minimum and the floor of the reading;
        /// setMinNum replaces both values.
        /// </summary>
        double minPeak = -49;
        double minRMS = -52;
        /// <summary>
        /// dBu forms of MaxRMS and MaxPeak, set in UserControl_Loaded and used as the top of every
        /// mapping. With the defaults 71 and 89 they are about 39.2 and 41.2.
        /// </summary>
        double maxRMS;
        double maxPeak;

        bool isOnlyPeak = false;
        public LimiterLevel_XC44()
        {
            this.InitializeComponent();
            this.DataContext = this;
        }

        public void setMinNum(double min_Peak, double min_RMS)
        {
            minRMS = min_RMS;
            minPeak = min_Peak;
        }
        /// <summary>
        /// Narrows the control to a single bar and shows V as peak volts in tb_value. isOnlyPeak
        /// then stops LoadDisplaydB from hiding tb_value.
        /// </summary>
        public void setOnlyPeakLimiterView()
        {
            border_peak.Visibility = Visibility.Hidden;
            tb_RMS.Visibility = Visibility.Hidden;
            border_RMS.Width = 20;
            gds.Width = 60;

            tb_value.FontSize = 12;
            tb_value.Height = 19;
            Binding b = new Binding("V");
            b.Source = this;
            b.Converter = new fromat_VtoVpString();
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            tb_value.SetBinding(TextBox.TextProperty, b);

            isOnlyPeak = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            height = sl_ani.ActualHeight;
            maxRMS = VtodBu(MaxRMS);
            maxPeak = VtodBu(MaxPeak);

            // A maximum below 0.775 V converts to a negative dBu value and is raised to 0.
            if (maxRMS < 0)
            {
                maxRMS = 0;
            }
            if (maxPeak < 0)
            {
                maxPeak = 0;
            }
            if (isOnlyPeak)
            {
                sl_ani.Maximum = maxRMS;
            }
            else
            {
                sl_ani.Maximum = maxRMS;
            }

            // These first margins are clamped to 0 and then overwritten by LoadDisplaydB below.
            double y = (RMSValue - maxRMS) / (maxRMS - minRMS) * height;
            if (y < 0)
            {
                y = 0;
            }

            if (double.IsNaN(y))
            {
                y = 0;
            }
            border_RMS.Margin = new Thickness(0, 0, 0, y);

            y = (PeakValue - maxPeak) / (maxPeak - minPeak) * height;

            if (y < 0)
            {
                y = 0;
            }

            border_peak.Margin = new Thickness(0, 0, 0, y);
            LoadDisplaydB();

            dBuTextChange();
        }
        /// <summary>
        /// Sets the slider range to [minRMS, maxRMS], fills the la_dB reading and places both
        /// markers on the dBu scale.
        /// </summary>
        private void LoadDisplaydB()
        {
            if (!isOnlyPeak)
            {
                tb_value.Visibility = Visibility.Hidden;
            }
            la_dB.Visibility = Visibility.Visible;


            sl_ani.Minimum = minRMS;
            sl_ani.Maximum = maxRMS;


            double db = Math.Round(VtodBu(V), 1);


            // Under Uesr.IsFlow("M"), the label shows the dBu reading, or minRMS when V ≤ 0 or the
            // reading falls below it. Otherwise it shows the reading only when V ≥ 1, and 0 for
            // anything smaller.
            if (Uesr.IsFlow("M"))
            {
                if (V > 0)
                {
                    la_dB.Content = db;
                }
                else
                {
                    la_dB.Content = minRMS;
                }
                if (db < minRMS)
                {
                    la_dB.Content = minRMS;
                }
            }
            else
            {
                if (db < minRMS)
                {
                    la_dB.Content = minRMS;
                }
                if (V >= 1)
                {
                    la_dB.Content = db;
                }
                else
                {
                    la_dB.Content = 0;
                }
            }

            double y;

            y = y = (RMSValue - maxRMS) / (maxRMS - minRMS) * height;
            // An RMSValue of exactly 0 gives y = 0, which after the shift puts the marker at the
            // top. Otherwise y is the distance below maxRMS as a fraction of the span, clamped to
            // [-1, 0]. For example, maxRMS 40, minRMS -52 and RMSValue -6 give -46 / 92 = -0.5, a
            // margin of half the height.
            if (RMSValue == 0)
            {
                y = 0;
            }
            else
            {
                y = (RMSValue - maxRMS) / (maxRMS - minRMS);
            }
            if (y > 0)
            {
                y = 0;
            }
            else if (y < -1)
            {
                y = -1;
            }
            y = (y + 1) * height;

            border_RMS.Margin = new Thickness(0, 0, 0, y);

            // The same rule applies to the peak marker, against maxPeak and minPeak.
            if (PeakValue == 0)
            {
                y = 0;
            }
            else
            {
                y = (PeakValue - maxPeak) / (maxPeak - minPeak);
            }
            if (y > 0)
            {
                y = 0;
            }
            else if (y < -1)
            {
                y = -1;
            }
            y = (y + 1) * height;

            border_peak.Margin = new Thickness(0, 0, 0, y);
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Moves the RMS marker with the clamped mapping from LoadDisplaydB, but without the
        /// special case for 0.
        /// </summary>
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if (!IsLoaded)
                return;
            double y = (RMSValue - maxRMS) / (maxRMS - minRMS) * height;

            y = (RMSValue - maxRMS) / (maxRMS - minRMS);

            if (y > 0)
            {
                y = 0;
            }
            else if (y < -1)
            {
                y = -1;
            }
            y = (y + 1) * height;


            border_RMS.Margin = new Thickness(0, 0, 0, y);
        }

        /// <summary>
        /// Same as the RMS handler, applied to border_peak with PeakValue, maxPeak and minPeak.
        /// </summary>
        private void TextBox_TextChanged_2(object sender, TextChangedEventArgs e)
        {
            if (!IsLoaded)
                return;

            double y = (PeakValue - maxPeak) / (maxPeak - minPeak) * height;

            y = (PeakValue - maxPeak) / (maxPeak - minPeak);
            if (y > 0)
            {
                y = 0;
            }
            else if (y < -1)
            {
                y = -1;
            }
            y = (y + 1) * height;
            border_peak.Margin = new Thickness(0, 0, 0, y);
        }

        public double PeakValue
        {
            get { return (double)GetValue(PeakValueProperty); }
            set { SetValue(PeakValueProperty, value); }
        }
        public double RMSValue
        {
            get { return (double)GetValue(RMSValueProperty); }
            set { SetValue(RMSValueProperty, value); }
        }
        public double MaxRMS
        {
            get { return (double)GetValue(MaxRMSProperty); }
            set { SetValue(MaxRMSProperty, value); }
        }
        public double MaxPeak
        {
            get { return (double)GetValue(MaxPeakProperty); }
            set { SetValue(MaxPeakProperty, value); }
        }
        public bool peak_Bypass
        {
            get { return (bool)GetValue(peak_BypassProperty); }
            set { SetValue(peak_BypassProperty, value); }
        }
        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        /// <summary>
        /// Rejects NaN for RMSValue and PeakValue by restoring the old value. That write re-enters
        /// here with a number, so it stops after one round.
        /// </summary>
        static void ValuePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            double newvalue = double.Parse(e.NewValue.ToString());
            if (double.IsNaN(newvalue))
            {
                double oldvalue = double.Parse(e.OldValue.ToString());
                switch (e.Property.Name)
                {
                    case "RMSValue":
                        obj.SetValue(RMSValueProperty, oldvalue);
                        break;
                    case "PeakValue":
                        obj.SetValue(PeakValueProperty, oldvalue);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Every change of V, including ones before load, reaches dBuTextChange, which waits until
        /// height is set.
        /// </summary>
        static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterLevel_XC44 my = obj as LimiterLevel_XC44;
            my.dBuTextChange();
        }
        /// <summary>
        /// Converts V to dBu, rounds it to one decimal and clamps it into [minRMS, maxRMS] as the
        /// target; V ≤ 0 becomes minRMS. The label shows that number under Uesr.IsFlow("M");
        /// otherwise it shows it only when V ≥ 1. For example, V = 0.5 still moves the slider to
        /// about -3.8 while the label shows 0.
        /// </summary>
        private void dBuTextChange()
        {
            if (height == 0)
                return;

            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            da.FillBehavior = FillBehavior.HoldEnd;

            double dB = minRMS;
            if (V > 0)
            {
                dB = Math.Round(VtodBu(V), 1);
            }
            if (dB > maxRMS)
            {
                dB = Math.Round(maxRMS, 1);
            }
            if (dB < minRMS)
            {
                dB = Math.Round(minRMS, 1);
            }
            if (Uesr.IsFlow("M"))
            {
                la_dB.Content = dB;
            }
            else if (V >= 1)
            {
                la_dB.Content = dB;
            }
            else
            {
                la_dB.Content = 0;
            }

            da.To = dB;
            // SnapshotAndReplace starts the new animation from the current animated value, and
            // HoldEnd keeps the slider at the target afterwards.
            sl_ani.BeginAnimation(Slider.ValueProperty, da, HandoffBehavior.SnapshotAndReplace);

        }
        /// <summary>
        /// Volts to dBu with 0.775 V as 0 dBu, so 7.75 gives 20. An input of 0 gives negative
        /// infinity, and a negative input gives NaN.
        /// </summary>
        public double VtodBu(double V)
        {
            return Math.Log10(V / 0.775) * 20;
        }
        /// <summary>
        /// Shows an RMS voltage as peak volts: times 1.414, rounded to one decimal, so 10 becomes
        /// "14.1Vp". Conversion back is not supported.
        /// </summary>
        public  class fromat_VtoVpString : System.Windows.Data.IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                double v = (double)value;

                v = Math.Round(v * 1.414, 1);

                return v + "Vp";
            }
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

    }
}
