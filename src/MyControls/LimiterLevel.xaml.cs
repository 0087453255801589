/*
 * Draws a limiter meter. The slider sl_ani is animated to the level V, and two markers, border_RMS
 * and border_peak, are raised by their bottom margin to show RMSValue and PeakValue.
 * UserControl_Loaded caches the slider height and places everything; after that, the TextChanged
 * handlers move the markers and re-animate the slider. Markers use a linear scale from
 * minRMS/minPeak up to MaxRMS/MaxPeak. If IsDisplaydB is set, they use a 40 dB window ending at
 * MaxRMS/MaxPeak instead. setOnlyPeakLimiterView and IsDisplaydB take effect only if applied
 * before Loaded, and setLimitState binds State so that it drives the slider's Tag.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// LimiterLevel.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterLevel : UserControl
    {
        /// <summary>
        /// PeakValue and RMSValue share ValuePropertyChanged, which undoes a NaN assignment. MaxRMS
        /// and MaxPeak have no change callback, so changing them moves nothing until a handler next
        /// computes positions.
        /// </summary>
        public static readonly DependencyProperty PeakValueProperty = DependencyProperty.Register("PeakValue", typeof(double), typeof(LimiterLevel), new PropertyMetadata((double)15, ValuePropertyChanged));
        public static readonly DependencyProperty RMSValueProperty = DependencyProperty.Register("RMSValue", typeof(double), typeof(LimiterLevel), new PropertyMetadata((double)10, ValuePropertyChanged));
        public static readonly DependencyProperty MaxRMSProperty = DependencyProperty.Register("MaxRMS", typeof(double), typeof(LimiterLevel), new UIPropertyMetadata(71.0));
        public static readonly DependencyProperty MaxPeakProperty = DependencyProperty.Register("MaxPeak", typeof(double), typeof(LimiterLevel), new UIPropertyMetadata(89.0));
        public static readonly DependencyProperty peak_BypassProperty = DependencyProperty.Register("peak_Bypass", typeof(bool), typeof(LimiterLevel), new PropertyMetadata(false));
        public static readonly DependencyProperty RMS_BypassProperty = DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(LimiterLevel), new PropertyMetadata(false));
        /// <summary>
        /// In dB mode, any V at or below zero, including this default of -1, is shown as the -40
        /// floor.
        /// </summary>
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(LimiterLevel), new UIPropertyMetadata(-1.0));
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(LimiterLevel), new UIPropertyMetadata(0, StatePropertyChanged));

        /// <summary>
        /// Slider height, cached in UserControl_Loaded. It stays 0 before that, which
        /// TextBox_TextChanged treats as not ready.
        /// </summary>
        double height;
        /// <summary>
        /// Lower ends of the linear marker scale: a value equal to them gives a zero bottom margin.
        /// setMinNum replaces them.
        /// </summary>
        double minPeak = 14.1;
        double minRMS = 10;
        /// <summary>
        /// Full scale in dB that readings are made relative to. LoadDisplaydB recomputes it as
        /// 20·log10(MaxRMS), about 37.0 for the default 71.
        /// </summary>
        double maxdB = 38;

        /// <summary>
        /// Read only in UserControl_Loaded, so setOnlyPeakLimiterView must run before the control
        /// loads.
        /// </summary>
        bool isOnlyPeak = false;
        /// <summary>
        /// Must be set before loading, because maxdB and the -40..0 slider range are set up only in
        /// LoadDisplaydB.
        /// </summary>
        public Boolean IsDisplaydB = false;

        public LimiterLevel()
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
        /// Shrinks the control to one bar with its reading: the peak marker and RMS text are
        /// hidden, and the box is narrowed.
        /// </summary>
        public void setOnlyPeakLimiterView(bool isdBu)
        {
            border_peak.Visibility = Visibility.Hidden;
            tb_RMS.Visibility = Visibility.Hidden;
            border_RMS.Width = 20;
            gds.Width = 60;

            tb_value.FontSize = 12;
            tb_value.Height = 19;
            // This binding replaces tb_value's Text with V formatted by a converter. It is one-way
            // because both converters throw in ConvertBack.
            Binding b = new Binding("V");
            b.Source = this;

            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // In dBu mode the RMS marker is hidden too.
            if (isdBu)
            {
                b.Converter = new fromat_VtodBuString();
                border_RMS.Visibility = Visibility.Hidden;
            }
            else
            {
                b.Converter = new fromat_VtoVpString();
            }


            tb_value.SetBinding(TextBox.TextProperty, b);

            isOnlyPeak = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Every position and the animation scale by this height, so the handlers do nothing
            // useful before this point.
            height = sl_ani.ActualHeight;
            if (isOnlyPeak)
            {
                // In only-peak mode the slider top is MaxRMS / 1.414 (≈√2), e.g. 71 / 1.414 ≈
                // 50.2. LoadDisplaydB overrides the range when IsDisplaydB is set.
                sl_ani.Maximum = MaxRMS / 1.414;
            }
            else
            {
                sl_ani.Maximum = MaxRMS;
            }


            // Linear mapping: the bottom margin is the value's fraction of the span times the
            // height. For example, RMSValue 40.5 with minRMS 10 and MaxRMS 71 gives 30.5 / 61 =
            // 0.5 of the height.
            double y = (RMSValue - minRMS) / (MaxRMS - minRMS) * height;
            border_RMS.Margin = new Thickness(0, 0, 0, y);

            y = (PeakValue - minPeak) / (MaxPeak - minPeak) * height;
            border_peak.Margin = new Thickness(0, 0, 0, y);

            // Runs after the linear placement so that, in dB mode, it overwrites both margins.
            LoadDisplaydB();


            // Both arguments go unused, so nulls are acceptable. This starts the first animation
            // now that height is known.
            TextBox_TextChanged(null, null);
        }
        /// <summary>
        /// Sets up dB mode: the slider covers -40 to 0 and the label replaces the TextBox. Each
        /// marker gets 20·log10(value / max) / 40, clamped to [-1, 0], and its margin (y +
        /// 1)·height runs from the bottom at -40 dB to the top at 0 dB. For example, RMSValue 35.5
        /// with MaxRMS 71 gives -6.02 / 40 ≈ -0.15, so the margin is about 0.85·height.
        /// </summary>
        private void LoadDisplaydB()
        {
            if (!IsDisplaydB)
                return;

            
            maxdB = Math.Log10(MaxRMS) * 20;

            tb_value.Visibility = Visibility.Hidden;
            la_dB.Visibility = Visibility.Visible;

            sl_ani.Minimum = -40;
            sl_ani.Maximum = 0;


            if (V > 0)
            {
                // The reading is relative to MaxRMS: with maxdB ≈ 37.0, V = 7.1 shows 17.0 − 37.0
                // = -20.0.
                la_dB.Content = Math.Round(Math.Log10(V) * 20 - maxdB, 1);
            }
            else
            {
                la_dB.Content = -40;
            }


            double y;
            y = y = Math.Log10(RMSValue / MaxRMS) * 20 / 40;
            if (y > 0)
            {
                y = 0;
            }
            else if (y < -1)
            {
                y = -1;
            }
            border_RMS.Margin = new Thickness(0, 0, 0, (y + 1) * height);

            y = Math.Log10(PeakValue / MaxPeak) * 20 / 40;
            if (y > 0)
            {
                y = 0;
            }
            else if (y < -1)
            {
                y = -1;
            }
            // NaN, for instance from the log of a negative ratio, slips past both comparisons and
            // is sent to the bottom here.
            if (double.IsNaN(y))
            {
                y = -1;
            }
            border_peak.Margin = new Thickness(0, 0, 0, (y + 1) * height);
        }
        /// <summary>
        /// Animates the slider to the current level over 0.12 s. HoldEnd keeps the final value.
        /// SnapshotAndReplace starts each new animation from the present animated value, so rapid
        /// updates glide instead of jumping.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (height == 0)
                return;

            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            da.FillBehavior = FillBehavior.HoldEnd;

            if (!IsDisplaydB)
            {
                da.To = V;
            }
            else
            {
                // In dB mode the target is V relative to maxdB, set to -40 when V ≤ 0 and capped
                // at 0. The label shows the same number.
                double value = -40;
                if (V > 0)
                {
                    value = Math.Round(Math.Log10(V) * 20 - maxdB, 1);
                }
                if (value > 0)
                {
                    value = 0;
                }
                la_dB.Content = value;
                da.To = value;
            }
            
            sl_ani.BeginAnimation(Slider.ValueProperty, da, HandoffBehavior.SnapshotAndReplace);

        }
        /// <summary>
        /// Moves the RMS marker once loaded, using either the linear mapping or, in dB mode, the
        /// clamped 40 dB mapping from LoadDisplaydB.
        /// </summary>
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if (!IsLoaded)
                return;

            double y = (RMSValue - minRMS) / (MaxRMS - minRMS) * height;

            if (IsDisplaydB)
            {
                y = Math.Log10(RMSValue / MaxRMS) * 20 / 40;
                if (y > 0)
                {
                    y = 0;
                }
                else if (y < -1)
                {
                    y = -1;
                }
                y = (y + 1) * height;
            }


            // NaN would otherwise reach Thickness, so it puts the marker at the bottom.
            if (double.IsNaN(y))
            {
                y = 0;
            }
            border_RMS.Margin = new Thickness(0, 0, 0, y);
        }

        /// <summary>
        /// Same as the RMS handler, applied to border_peak with PeakValue, minPeak and MaxPeak.
        /// </summary>
        private void TextBox_TextChanged_2(object sender, TextChangedEventArgs e)
        {
            if (!IsLoaded)
                return;
            double y = (PeakValue - minPeak) / (MaxPeak - minPeak) * height;
            if (IsDisplaydB)
            {
                y = Math.Log10(PeakValue / MaxPeak) * 20 / 40;
                if (y > 0)
                {
                    y = 0;
                }
                else if (y < -1)
                {
                    y = -1;
                }
                y = (y + 1) * height;
            }
            if (double.IsNaN(y))
            {
                y = 0;
            }
            border_peak.Margin = new Thickness(0, 0, 0, y);
        }

        /// <summary>
        /// Binds State one-way to the Clip property of the object Clipboard.getCHOutput returns for
        /// this channel index. Each change in Clip then runs StatePropertyChanged.
        /// </summary>
        public void setLimitState(int index)
        {
            Binding b = new Binding("Clip");
            b.Source = Clipboard.getCHOutput(index);

            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(LimiterLevel.StateProperty, b);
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
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// Rejects NaN for RMSValue and PeakValue by writing the old value back. That write
        /// re-enters this callback with a number, so it stops after one round.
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
        /// Maps State to the slider's Tag: "0" for states 5 and 10, and an empty string for any
        /// other value.
        /// </summary>
        static void StatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterLevel my = obj as LimiterLevel;

            int state = my.State;
            switch (state)
            {
                case 5:
                case 10:
                    my.sl_ani.Tag = "0";
                    break;
                default:
                    my.sl_ani.Tag = "";
                    break;
            }
        }




        /// <summary>
        /// Shows an RMS voltage as peak volts: times 1.414, rounded to one decimal, so 10 becomes
        /// "14.1Vp".
        /// </summary>
        private class fromat_VtoVpString : System.Windows.Data.IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                double v = (double)value;

                v = Math.Round(v * 1.414, 1);

                return v + "Vp";
            }
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Shows a voltage as dBu, 20·log10(v / 0.775) to one decimal, so 7.75 becomes "20dBu".
        /// Zero or negative input returns an empty string instead of taking a log.
        /// </summary>
        class fromat_VtodBuString : System.Windows.Data.IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {

                double v = (double)value;

                if (v <= 0)
                    return "";

                v = Math.Round(Math.Log10(v / 0.775) * 20, 1);

                return v + "dBu";
            }
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

    }
}
