/*
 * Displays one output channel: an animated level meter on a dB scale, a row of status lights, a
 * load value, a mode label and a computed power figure. Dependency properties hold the values. A
 * change to V restarts the meter animation. Changes to State, Bridge, CPCR, RMS_Threshold and Load
 * all go through one shared callback, which dispatches by property name to a setter that writes
 * named elements directly. setLoad and setCPCRMode both end by calling setPower, so the power text
 * always follows a load or mode change. A converter at the end shows a double zero as a dash.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// OutSignalView_Power.xaml 的交互逻辑
    /// </summary>
    public partial class OutSignalView_Power : UserControl
    {
        public OutSignalView_Power()
        {
            InitializeComponent();
            // Setting the control as its own DataContext lets the XAML bindings read these
            // dependency properties without any outside context.
            this.DataContext = this;

        }

        /// <summary>
        /// This property can only be written and stores nothing. Each assignment just shows or
        /// collapses la_Limit at once.
        /// </summary>
        public bool HasLimit
        {
            set { la_Limit.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Registered without a change callback, so setting it runs no code in this class. Any
        /// effect comes only through bindings.
        /// </summary>
        public static readonly DependencyProperty isMuteProperty =
                DependencyProperty.Register("isMute", typeof(Boolean), typeof(OutSignalView_Power), new UIPropertyMetadata(false));
        public bool isMute
        {
            get { return (bool)GetValue(isMuteProperty); }
            set { SetValue(isMuteProperty, value); }
        }

        public static readonly DependencyProperty MuteEnabledProperty =
                DependencyProperty.Register("MuteEnabled", typeof(Boolean), typeof(OutSignalView_Power), new UIPropertyMetadata(true));
        public bool MuteEnabled
        {
            get { return (bool)GetValue(MuteEnabledProperty); }
            set { SetValue(MuteEnabledProperty, value); }
        }

        /// <summary>
        /// Unlike A and T, V has a change callback that redraws the meter. The default of 0.001 is
        /// itself not animated, because WPF does not raise a change for a default value.
        /// </summary>
        public static readonly DependencyProperty VProperty =
                DependencyProperty.Register("V", typeof(double), typeof(OutSignalView_Power), new UIPropertyMetadata(0.001,new PropertyChangedCallback(VPropertyChanged)));
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set 
            {
                SetValue(VProperty, value); 
            }
        }

        public static readonly DependencyProperty AProperty =
                DependencyProperty.Register("A", typeof(double), typeof(OutSignalView_Power), new UIPropertyMetadata(0.0));
        public double A
        {
            get { return (double)GetValue(AProperty); }
            set { SetValue(AProperty, value); }
        }

        public static readonly DependencyProperty TProperty =
                DependencyProperty.Register("T", typeof(double), typeof(OutSignalView_Power), new UIPropertyMetadata(0.0));
        public double T
        {
            get { return (double)GetValue(TProperty); }
            set { SetValue(TProperty, value); }
        }

        /// <summary>
        /// State, CPCR, Load, RMS_Threshold, Bridge and IsHasBridge share MyPropertyChanged, which
        /// tells them apart by their registered name.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(int), typeof(OutSignalView_Power), new UIPropertyMetadata(0,new PropertyChangedCallback(MyPropertyChanged)));
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public static readonly DependencyProperty OutNameProperty =
                DependencyProperty.Register("OutName", typeof(string), typeof(OutSignalView_Power), new UIPropertyMetadata("Output"));
        public string OutName
        {
            get { return (string)GetValue(OutNameProperty); }
            set { SetValue(OutNameProperty, value); }
        }

        public static readonly DependencyProperty CustomNameProperty =
                DependencyProperty.Register("CustomName", typeof(string), typeof(OutSignalView_Power), new UIPropertyMetadata(""));
        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(OutSignalView_Power), new UIPropertyMetadata(18d));
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(OutSignalView_Power), new UIPropertyMetadata(0.0));
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Only 0, 1 and 2 are recognised as modes. Any other byte shows "---" and gives a voltage
        /// of 0 in setPower.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty =
            DependencyProperty.Register("CPCR", typeof(byte), typeof(OutSignalView_Power), new PropertyMetadata((byte)0, new PropertyChangedCallback(MyPropertyChanged)));

        public byte CPCR
        {
            get { return (byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }

        public static readonly DependencyProperty LoadProperty =
            DependencyProperty.Register("Load", typeof(double), typeof(OutSignalView_Power), new PropertyMetadata((double)0, new PropertyChangedCallback(MyPropertyChanged)));

        public double Load
        {
            get { return (double)GetValue(LoadProperty); }
            set { SetValue(LoadProperty, value); }
        }

        public static readonly DependencyProperty RMS_ThresholdProperty =
            DependencyProperty.Register("RMS_Threshold", typeof(double), typeof(OutSignalView_Power), new PropertyMetadata((double)0, new PropertyChangedCallback(MyPropertyChanged)));

        public double RMS_Threshold
        {
            get { return (double)GetValue(RMS_ThresholdProperty); }
            set { SetValue(RMS_ThresholdProperty, value); }
        }

        public static readonly DependencyProperty BridgeProperty =
            DependencyProperty.Register("Bridge", typeof(bool), typeof(OutSignalView_Power), new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));

        public bool Bridge
        {
            get { return (bool)GetValue(BridgeProperty); }
            set { SetValue(BridgeProperty, value); }
        }

        /// <summary>
        /// A change to this property does no work by itself. It only decides whether setBridgeState
        /// disables the mute box.
        /// </summary>
        public static readonly DependencyProperty IsHasBridgeProperty =
            DependencyProperty.Register("IsHasBridge", typeof(bool), typeof(OutSignalView_Power),new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));

        public bool IsHasBridge
        {
            get { return (bool)GetValue(IsHasBridgeProperty); }
            set { SetValue(IsHasBridgeProperty, value); }
        }
        #region Custom routed Event
        // Create a custom routed event by first registering a RoutedEventID
        // This event uses the bubbling routing strategy
        public static readonly RoutedEvent CustomNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent(
            "CustomNameMouseLeftDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OutSignalView_Power));

        // Provide CLR accessors for assigning an event handler:
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            // Handlers are stored with the routed-event system rather than in a delegate field, so
            // an ancestor element can also catch the bubbled event.
            add { this.AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { this.RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }
        // This method raises the CustomNameMouseLeftDown event ：

        void Raise_CustomNameMouseLeftDownEvent(object Soure)
        {
            //首先创建一个RoutedEventArgs实例
            RoutedEventArgs newEventArgs = new RoutedEventArgs(OutSignalView_Power.CustomNameMouseLeftDownEvent, Soure);
            //创建一个路由事件之后需要引发的事件上调用RaiseEvent的实例，将之前创建的RoutedEventArgs作为参数传入
            RaiseEvent(newEventArgs);
        }

        #endregion
        /// <summary>
        /// Values below 1, and NaN, are raised to 1 so that the logarithm is never negative. For
        /// example, maxV = 100 gives maxdB = 40. The meter is then re-animated against the new
        /// scale.
        /// </summary>
        public void setMaxV(double maxV)
        {
            if (maxV < 1 || double.IsNaN(maxV))
                maxV = 1;
            maxdB = Math.Log10(maxV) * 20;
            startAnimation();
        }
        /// <summary>
        /// This is the top of the meter scale in dB. The meter target is V in dB minus this value,
        /// so a signal at the maximum lands on 0.
        /// </summary>
        private double maxdB = 38;
        private void startAnimation()
        {
            // The label shows V rounded to one decimal place, while the bar uses the exact value.
            la_V.Content = Math.Round(V,1);
           
            DoubleAnimation db = new DoubleAnimation();
            db.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            db.FillBehavior = FillBehavior.HoldEnd;//防止自动回跳
            if (V > 0)
            {
                // Example: V = 10 with maxdB = 38 gives 20 - 38 = -18. V of zero or below has no
                // logarithm, so it falls back to the floor of -40.
                db.To = Math.Log10(V) * 20 - maxdB;
            }
            else
            {
                db.To = -40;
            }
            // SnapshotAndReplace starts the new animation from the bar's current animated
            // position, so quick successive updates glide instead of jumping.
            sl_ani.BeginAnimation(Slider.ValueProperty, db, HandoffBehavior.SnapshotAndReplace);
        }
        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only on this type, so obj is always this control here.
            var mywindow = obj as OutSignalView_Power;
            mywindow.startAnimation();
        }
        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Raise_CustomNameMouseLeftDownEvent(this);
        }

        /// <summary>
        /// The case strings must match the names passed to Register. A property that is renamed but
        /// not updated here would silently stop refreshing the view.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var mywindow = obj as OutSignalView_Power;
            switch (e.Property.Name)
            {
                case "State":
                    mywindow.setState();
                    break;
                case "Bridge":
                    mywindow.setBridgeState();
                    break;
                case "CPCR":
                    mywindow.setCPCRMode();
                    break;
                case "IsHasBridge":

                    break;
                case "RMS_Threshold":
                    mywindow.setPower();
                    break;
                case "Load":
                    mywindow.setLoad();
                    break;
            }
        }

        private void setState()
        {
            // All lights are dimmed first so that at most one is lit afterwards. A State outside 0
            // to 10 leaves every light dim.
            SCB_Fault.Opacity = 0.1;
            SCB_Open.Opacity = 0.1;
            SCB_Load.Opacity = 0.1;
            SCB_Clip.Opacity = 0.1;
            SCB_Temp.Opacity = 0.1;
            SCB_Standby.Opacity = 0.1;
            SCB_Limit.Opacity = 0.1;

            // Several codes share a light: 2, 6 and 7 all light Fault, and 1 and 8 both light
            // Standby.
            switch (State)
            {
                case 0://正常none状态
                    break;
                case 1://Standby状态
                    SCB_Standby.Opacity = 1;
                    break;
                case 2://Fault故障状态
                    SCB_Fault.Opacity = 1;
                    break;
                case 3://open状态
                    SCB_Open.Opacity = 1;
                    break;
                case 4://load fault状态
                    SCB_Load.Opacity = 1;
                    break;
                case 5://Clip削顶状态
                    SCB_Clip.Opacity = 1;
                    break;
                case 6://DC检测状态
                    SCB_Fault.Opacity = 1;
                    break;
                case 7://Over Temp检测状态
                    SCB_Fault.Opacity = 1;
                    break;
                case 8://Bridge模式切换中
                    SCB_Standby.Opacity = 1;
                    break;
                case 9://温度降功率
                    SCB_Temp.Opacity = 1;
                    break;
                case 10://Z_Limit状态
                    SCB_Limit.Opacity = 1;
                    break;
            }
        }

        private void setBridgeState()
        {
            SCB_Bridged.Opacity = Bridge ? 1 : 0.1;
            // Only on channels that support bridging does bridged mode lock the mute box and fade
            // the whole control to 0.6 opacity.
            if (IsHasBridge)
                setHitTestVisible(!Bridge);

            // Load and power both show "---" while bridged, so they must be redrawn whenever
            // Bridge flips.
            setLoad();
        }

        /// <summary>
        /// Hides the bridge and T labels. Nothing in this class shows them again.
        /// </summary>
        public void setActiveMode()
        {
            la_Bridge.Visibility = System.Windows.Visibility.Collapsed;
            la_T.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void setHitTestVisible(bool b)
        {
            cb_mute.IsHitTestVisible = b;
            if (b)
                Opacity = 1;
            else
                Opacity = 0.6;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
             // Change callbacks do not fire for default values, so the mode, load and power labels
             // are filled once when the control loads.
             setCPCRMode();
             setLoad();
        }

        private void setCPCRMode()
        {
            switch (CPCR)
            {
                case 0://Low-Z
                    la_cpcr.Content = "Low-Z";
                    break;
                case 1://70v
                    la_cpcr.Content = "70V";
                    break;
                case 2://100v
                    la_cpcr.Content = "100V";
                    break;
                default:
                    la_cpcr.Content = "---";
                    break;
            }
            // The power figure depends on the mode, so it is recomputed after the mode label
            // changes.
            setPower();
        }
        private void setLoad()
        {
            // Load is shown rounded to one decimal place; for example, 7.96 becomes "8".
            if (!Bridge)
                la_Load.Content = Math.Round(Load, 1) + "";
            else
                la_Load.Content = "---";
            setPower();
        }
        private void setPower()
        {
            if (Bridge)
            {
                la_Power.Content = "---";
            }
            else
            {
                // p is the voltage used in the power formula. Low-Z takes it from RMS_Threshold,
                // the two fixed modes use 70 or 100, and any other mode leaves it at 0.
                double p = 0;
                switch (CPCR)
                {
                    case 0://Low-Z
                        p = RMS_Threshold;
                        break;
                    case 1://70v
                        p = 70;
                        break;
                    case 2://100v
                        p = 100;
                        break;
                }
                // P = V²/R, rounded to a whole number. Example: the 100V mode with Load = 8 gives
                // 10000 / 8 = 1250.
                la_Power.Content = Math.Round(Math.Pow(p, 2) / Load) + "";
            }
        }

        public void HidenPower()
        {
            // Collapses the whole power panel. There is no matching method to show it again.
            sp_Power.Visibility = System.Windows.Visibility.Collapsed; 
        }
    }

    /// <summary>
    /// Only a boxed double equal to 0.0 becomes "---". An int 0 or a float 0 fails Equals(0.0) and
    /// passes through unchanged, as does every other value.
    /// </summary>
    public class convert0Str : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value.Equals(0.0))
            {
                return "---";
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way: converting back always throws.
            throw new NotSupportedException();
        }
    }
}
