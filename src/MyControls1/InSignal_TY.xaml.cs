using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// One input on the gain overviews: its name, signal level and clip state, and where the page
    /// asks for them its analog gain and its mute.
    /// </summary>
    public partial class InSignal_TY : UserControl
    {
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(InSignal_TY),
            new PropertyMetadata(0.0, MyPropertyChanged));
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(InSignal_TY),
            new PropertyMetadata(0, MyPropertyChanged));
        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName", typeof(string), typeof(InSignal_TY),
            new PropertyMetadata("", MyPropertyChanged));
        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register("isMute", typeof(bool), typeof(InSignal_TY),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, MyPropertyChanged));
        public static readonly DependencyProperty MuteEnabledProperty = DependencyProperty.Register("MuteEnabled", typeof(bool), typeof(InSignal_TY),
            new PropertyMetadata(true, MyPropertyChanged));

        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        /// <summary>
        /// The input state from the device; 2 and above light CLIP.
        /// </summary>
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        public bool isMute
        {
            get { return (bool)GetValue(isMuteProperty); }
            set { SetValue(isMuteProperty, value); }
        }

        public bool MuteEnabled
        {
            get { return (bool)GetValue(MuteEnabledProperty); }
            set { SetValue(MuteEnabledProperty, value); }
        }

        /// <summary>
        /// The input number shown in the rename dialog.
        /// </summary>
        public string InName { get; set; } = "";

        public static readonly RoutedEvent CustomNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent(
            "CustomNameMouseLeftDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InSignal_TY));

        /// <summary>
        /// Raised when the name is clicked, so the page can ask for a new one.
        /// </summary>
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }

        public InSignal_TY()
        {
            InitializeComponent();
            showAll();
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((InSignal_TY)obj).showAll();
        }

        private void showAll()
        {
            TB_Custom.Text = CustomName;
            pb_V.Value = V > 0 ? Math.Log10(V) * 20 : pb_V.Minimum;
            la_V.Content = Math.Round(V, 2) + "V";
            SCB_Clip.Opacity = State >= 2 ? 1 : 0.1;
            cb_mute.IsChecked = isMute;
            cb_mute.IsEnabled = MuteEnabled;
        }

        private void CustomName_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(CustomNameMouseLeftDownEvent, this));
        }

        private void cb_mute_Click(object sender, RoutedEventArgs e)
        {
            isMute = cb_mute.IsChecked == true;
        }

        /// <summary>
        /// Shows the input mute (bound through isMuteProperty).
        /// </summary>
        public void showMuteView()
        {
            cb_mute.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Dims the signal display when the chosen source carries no signal to show.
        /// </summary>
        public void setSignalEnable(bool isEnable)
        {
            sp_signal.IsEnabled = isEnable;
            sp_signal.Opacity = isEnable ? 1 : 0.4;
        }

        /// <summary>
        /// Shows the analog gain of source.path, offset by maxGain as the source config window
        /// shows it: a stored 0 shows as maxGain, and the range is maxGain ± 18.
        /// </summary>
        public void setGainBinding(string path, object source, double maxGain)
        {
            nb_gain.max = maxGain + 18;
            nb_gain.min = maxGain - 18;
            nb_gain.change = 0.5;
            nb_gain.danwei = "dB";
            Binding b = new Binding(path) { Source = source };
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Delay = 50;
            b.Converter = new OffsetConverter(maxGain);
            nb_gain.SetBinding(Page.NumericBox.numberProperty, b);
            nb_gain.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Adds the offset when shown and removes it when written back, in 0.1 steps.
        /// </summary>
        class OffsetConverter : IValueConverter
        {
            double offset;
            public OffsetConverter(double offset)
            {
                this.offset = offset;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return Math.Round(System.Convert.ToDouble(value) + offset, 1);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return System.Convert.ChangeType(Math.Round(System.Convert.ToDouble(value) - offset, 1), targetType);
            }
        }
    }
}
