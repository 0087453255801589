/*
 * Shows one output's live readings and settings: voltage drives an animated meter, while current,
 * temperature, name, mute, mode lamps and a state lamp are refreshed together. All dependency
 * properties share one change callback. A change of V only updates the voltage label and the
 * meter, and any other change redraws the rest through showAll. The mute box writes back to
 * isMute, which binds two-way by default. Clicking the name raises a bubbling routed event for the
 * host to handle, setMaxV rescales the meter, and setHitTestVisible locks and dims the view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// One output on the overview: name, output level (V) against its maximum, current, temperature,
    /// state lamps, mode (CPCR, and the pair partner's CPCR for bridging) and the output mute.
    /// </summary>
    public partial class OutSignalView : UserControl
    {
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(OutSignalView),
            new PropertyMetadata(0.0, MyPropertyChanged));
        public static readonly DependencyProperty AProperty = DependencyProperty.Register("A", typeof(double), typeof(OutSignalView),
            new PropertyMetadata(0.0, MyPropertyChanged));
        public static readonly DependencyProperty TProperty = DependencyProperty.Register("T", typeof(double), typeof(OutSignalView),
            new PropertyMetadata(0.0, MyPropertyChanged));
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(OutSignalView),
            new PropertyMetadata(0, MyPropertyChanged));
        /// <summary>
        /// Only this property binds two-way by default, since it is the one value the view writes
        /// back.
        /// </summary>
        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register("isMute", typeof(bool), typeof(OutSignalView),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, MyPropertyChanged));
        public static readonly DependencyProperty IsMuteLinkProperty = DependencyProperty.Register("IsMuteLink", typeof(bool), typeof(OutSignalView),
            new PropertyMetadata(false, MyPropertyChanged));
        public static readonly DependencyProperty MuteEnabledProperty = DependencyProperty.Register("MuteEnabled", typeof(bool), typeof(OutSignalView),
            new PropertyMetadata(true, MyPropertyChanged));
        public static readonly DependencyProperty CPCRProperty = DependencyProperty.Register("CPCR", typeof(byte), typeof(OutSignalView),
            new PropertyMetadata((byte)0, MyPropertyChanged));
        public static readonly DependencyProperty CPCR_BridgeProperty = DependencyProperty.Register("CPCR_Bridge", typeof(byte), typeof(OutSignalView),
            new PropertyMetadata((byte)0, MyPropertyChanged));
        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName", typeof(string), typeof(OutSignalView),
            new PropertyMetadata("", MyPropertyChanged));

        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        public double A
        {
            get { return (double)GetValue(AProperty); }
            set { SetValue(AProperty, value); }
        }

        public double T
        {
            get { return (double)GetValue(TProperty); }
            set { SetValue(TProperty, value); }
        }

        /// <summary>
        /// The output state code (the channel's Clip value), as OutSignalView_Power reads it.
        /// </summary>
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public bool isMute
        {
            get { return (bool)GetValue(isMuteProperty); }
            set { SetValue(isMuteProperty, value); }
        }

        public bool IsMuteLink
        {
            get { return (bool)GetValue(IsMuteLinkProperty); }
            set { SetValue(IsMuteLinkProperty, value); }
        }

        public bool MuteEnabled
        {
            get { return (bool)GetValue(MuteEnabledProperty); }
            set { SetValue(MuteEnabledProperty, value); }
        }

        public byte CPCR
        {
            get { return (byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }

        /// <summary>
        /// The CPCR of the first output of the pair; 3 to 5 mean the pair is bridged.
        /// </summary>
        public byte CPCR_Bridge
        {
            get { return (byte)GetValue(CPCR_BridgeProperty); }
            set { SetValue(CPCR_BridgeProperty, value); }
        }

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        /// <summary>
        /// A plain field, not a dependency property, so it can't be a binding target; the setter
        /// writes the text block directly.
        /// </summary>
        private string _outName = "";
        /// <summary>
        /// The output number shown above the name.
        /// </summary>
        public string OutName
        {
            get { return _outName; }
            set
            {
                _outName = value;
                TB_Out.Text = value;
            }
        }

        public static readonly RoutedEvent CustomNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent(
            "CustomNameMouseLeftDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OutSignalView));

        /// <summary>
        /// Raised when the name is clicked, so the page can ask for a new one.
        /// </summary>
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }

        /// <summary>
        /// Top of the meter in dB; 38 (about 80 V) until setMaxV is called.
        /// </summary>
        double maxdB = 38;

        public OutSignalView()
        {
            InitializeComponent();
            // Fills labels and lamps from the defaults at once, since no change callback runs
            // until a property actually changes.
            showAll();
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OutSignalView s = (OutSignalView)obj;
            // V gets the light path, updating only the voltage label and meter; every other
            // property reruns showAll, which never touches V.
            if (e.Property == VProperty)
            {
                s.startAnimation();
            }
            else
            {
                s.showAll();
            }
        }

        private void showAll()
        {
            TB_Custom.Text = CustomName;
            // Current and temperature are rounded to one decimal and given units, so a reading of
            // 3.14 shows as 3.1A.
            la_A.Content = Math.Round(A, 1) + "A";
            la_T.Content = Math.Round(T, 1) + "℃";
            cb_mute.IsChecked = isMute;
            cb_mute.IsEnabled = MuteEnabled;
            // A linked mute gets a tinted background; otherwise null clears the background back to
            // the box's own look.
            cb_mute.Background = IsMuteLink ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4D219CF1")) : null;
            // Lamps are lit at opacity 1 and dimmed to 0.1 rather than hidden. Hi-Z lights for any
            // nonzero CPCR except 3, so CPCR 1 lights it and CPCR 3 does not.
            SCB_Hi_Z.Opacity = CPCR > 0 && CPCR != 3 ? 1 : 0.1;
            // Bridged lights when this output's CPCR or the partner's is above 2: CPCR 4 lights
            // both Hi-Z and Bridged, CPCR 3 lights only Bridged, and CPCR 0 with a partner of 5
            // lights only Bridged.
            SCB_Bridged.Opacity = CPCR > 2 || CPCR_Bridge > 2 ? 1 : 0.1;
            setState();
        }

        /// <summary>
        /// Lights one state lamp, with the codes OutSignalView_Power uses.
        /// </summary>
        private void setState()
        {
            // Every lamp is dimmed first so that at most one stays lit; a code not listed, such as
            // 0, leaves them all dimmed.
            SCB_Fault.Opacity = 0.1;
            SCB_Open.Opacity = 0.1;
            SCB_Load.Opacity = 0.1;
            SCB_Clip.Opacity = 0.1;
            SCB_Temp.Opacity = 0.1;
            SCB_Standby.Opacity = 0.1;
            SCB_Limit.Opacity = 0.1;
            switch (State)
            {
                case 1:
                case 8:
                    SCB_Standby.Opacity = 1;
                    break;
                case 2:
                case 6:
                case 7:
                    SCB_Fault.Opacity = 1;
                    break;
                case 3:
                    SCB_Open.Opacity = 1;
                    break;
                case 4:
                    SCB_Load.Opacity = 1;
                    break;
                case 5:
                    SCB_Clip.Opacity = 1;
                    break;
                case 9:
                    SCB_Temp.Opacity = 1;
                    break;
                case 10:
                    SCB_Limit.Opacity = 1;
                    break;
            }
        }

        private void startAnimation()
        {
            la_V.Content = Math.Round(V, 1) + "V";
            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            // HoldEnd keeps the slider at the target after the 0.12 s run instead of letting it
            // fall back to its base value.
            da.FillBehavior = FillBehavior.HoldEnd;
            // The meter shows dB below maxdB with a floor of -40. With maxdB 38, 8 V gives
            // 20*log10(8)-38 = -19.9, and 0 V or less goes straight to -40 since the log is
            // undefined there.
            da.To = V > 0 ? Math.Max(Math.Log10(V) * 20 - maxdB, -40) : -40;
            // SnapshotAndReplace starts the new animation from the slider's current animated
            // value, so quick readings glide on without jumping.
            sl_ani.BeginAnimation(Slider.ValueProperty, da, HandoffBehavior.SnapshotAndReplace);
        }

        /// <summary>
        /// Sets the output voltage at the top of the meter.
        /// </summary>
        public void setMaxV(double maxV)
        {
            // Values under 1 V, and NaN, become 1, so maxdB is never negative or NaN; 1 V gives 0
            // dB and 100 V gives 40 dB.
            if (maxV < 1 || double.IsNaN(maxV))
            {
                maxV = 1;
            }
            maxdB = Math.Log10(maxV) * 20;
            // Reruns the animation so the current voltage is rescaled to the new top at once.
            startAnimation();
        }

        /// <summary>
        /// A bridged second output takes no clicks on its mute and is dimmed.
        /// </summary>
        public void setHitTestVisible(bool b)
        {
            // Only mute clicks are blocked; the name stays clickable while the whole view drops to
            // 0.6 opacity.
            cb_mute.IsHitTestVisible = b;
            Opacity = b ? 1 : 0.6;
        }

        private void CustomName_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(CustomNameMouseLeftDownEvent, this));
        }

        private void cb_mute_Click(object sender, RoutedEventArgs e)
        {
            // Writing isMute pushes the choice to any bound source and runs showAll, which sets
            // IsChecked to the same value.
            isMute = cb_mute.IsChecked == true;
        }
    }
}
