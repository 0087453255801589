/*
 * Backs a channel volume and gain panel whose XAML binds to this control's dependency properties.
 * A slider and the mouse wheel drive Value. Gain, GainTrim, SEN and SEN1 are kept in step through
 * one shared property-changed callback: each change recomputes the others from a base gain of
 * MaxGain minus upGain, and the isLoadGain flag stops those writes from feeding back into each
 * other. setMaxMinGain derives the gain range from a global setting, CPCR and the bridge flag.
 * Bridge and VolEnabled decide whether the volume can be edited.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using 上位机控制程序1.MyControls1;

namespace 上位机控制程序1.MyControls2 {
    /// <summary>
    /// MainVolGain.xaml 的交互逻辑
    /// </summary>
    public partial class MainVolGain : UserControl {
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(12d));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(0d));
        public static readonly DependencyProperty MaxGainProperty = DependencyProperty.Register("MaxGain", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(36d));
        public static readonly DependencyProperty MinGainProperty = DependencyProperty.Register("MinGain", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(26d));
        /// <summary>
        /// Gain, GainTrim, SEN, SEN1, SenType, VolEnabled, IsVolLink, CPCR and Bridge all route
        /// changes through MyPropertyChanged. Max, Value, MaxGain, MinGain and InName have no
        /// callback, so setting them recomputes nothing.
        /// </summary>
        public static readonly DependencyProperty GainProperty = DependencyProperty.Register("Gain", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(33d, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty GainTrimProperty = DependencyProperty.Register("GainTrim", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(0d, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty SENProperty = DependencyProperty.Register("SEN", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(1d, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty SEN1Property = DependencyProperty.Register("SEN1", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(1d, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty SenTypeProperty = DependencyProperty.Register("SenType", typeof(int), typeof(MainVolGain), new PropertyMetadata(0, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty VolEnabledProperty = DependencyProperty.Register("VolEnabled", typeof(bool), typeof(MainVolGain), new UIPropertyMetadata(true, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty IsVolLinkProperty = DependencyProperty.Register("IsVolLink", typeof(bool), typeof(MainVolGain), new UIPropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty CPCRProperty = DependencyProperty.Register("CPCR", typeof(byte), typeof(MainVolGain), new PropertyMetadata((byte)0, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty BridgeProperty = DependencyProperty.Register("Bridge", typeof(bool), typeof(MainVolGain), new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty InNameProperty = DependencyProperty.Register("InName", typeof(string), typeof(MainVolGain), new UIPropertyMetadata(""));
        public static readonly RoutedEvent BridgeChangeEvent = EventManager.RegisterRoutedEvent("BridgeChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainVolGain));

        /// <summary>
        /// Set only while getSEN4Gain runs. It makes the SEN, SEN1 and GainTrim writes made there
        /// skip their own recalculation, which would otherwise write Gain again from rounded
        /// values.
        /// </summary>
        private bool isLoadGain = false;

        /// <summary>
        /// Read only inside setMaxMinGain, so changing either flag has no effect until that method
        /// runs again.
        /// </summary>
        public bool displayCpcrGain = true;
        public bool displayBridgeGain = false;

        /// <summary>
        /// Headroom above and below the base gain, in the same units as Gain. setGainRange replaces
        /// both.
        /// </summary>
        private double upGain = 6;
        private double downGain = 6;

        public MainVolGain() {
            InitializeComponent();
            // Points the XAML bindings under sp_all at this control's own properties.
            sp_all.DataContext = this;
        }

        /// <summary>
        /// Reflects which SEN box is shown rather than storing a flag. getSEN1_SEN converts to SEN1
        /// only while ctb_SEN1 is visible.
        /// </summary>
        public bool IsSenType {
            get {
                return ctb_SEN1.Visibility == Visibility.Visible;
            }
            set {
                ctb_SEN1.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                ctb_SEN.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        public double Max {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public double Value {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// 最大增益值
        /// </summary>
        public double MaxGain {
            get { return (double)GetValue(MaxGainProperty); }
            set { SetValue(MaxGainProperty, value); }
        }

        /// <summary>
        /// 最小增益值
        /// </summary>
        public double MinGain {
            get { return (double)GetValue(MinGainProperty); }
            set { SetValue(MinGainProperty, value); }
        }

        public double Gain {
            get { return (double)GetValue(GainProperty); }
            set {
                SetValue(GainProperty, value);
            }
        }
        public double GainTrim {
            get { return (double)GetValue(GainTrimProperty); }
            set {
                SetValue(GainTrimProperty, value);
            }
        }

        public double SEN {
            get { return (double)GetValue(SENProperty); }
            set {
                SetValue(SENProperty, value);
            }
        }
        public double SEN1 {
            get { return (double)GetValue(SEN1Property); }
            set {
                SetValue(SEN1Property, value);
            }
        }

        /// <summary>
        /// SEN显示方式，mV，dBu,dBV
        /// </summary>
        public int SenType {
            get { return (int)GetValue(SenTypeProperty); }
            set {
                SetValue(SenTypeProperty, value);
            }
        }

        public bool VolEnabled {
            get { return (bool)GetValue(VolEnabledProperty); }
            set { SetValue(VolEnabledProperty, value); }
        }

        /// <summary>
        /// 是否关联输入输出通道音量
        /// </summary>
        public bool IsVolLink {
            get { return (bool)GetValue(IsVolLinkProperty); }
            set { SetValue(IsVolLinkProperty, value); }
        }

        public byte CPCR {
            get { return (byte)GetValue(CPCRProperty); }
            set {
                SetValue(CPCRProperty, value);
            }
        }

        public bool Bridge {
            get { return (bool)GetValue(BridgeProperty); }
            set { SetValue(BridgeProperty, value); }
        }

        public string InName {
            get {
                return (string)GetValue(InNameProperty);
            }
            set {
                SetValue(InNameProperty, value);
            }
        }

        public event RoutedEventHandler BridgeChange {
            add { this.AddHandler(BridgeChangeEvent, value); }
            remove { this.RemoveHandler(BridgeChangeEvent, value); }
        }

        /// <summary>
        /// Bubbles from this control, so a parent can handle BridgeChange for all of its channels
        /// in one place.
        /// </summary>
        private void RaiseBridgeChangeEvent(object Soure) {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(MainVolGain.BridgeChangeEvent, Soure);
            base.RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Dispatches on the property name. A CPCR change first resets the gain range and then
        /// recomputes SEN, because getSEN4Gain reads the new MaxGain.
        /// </summary>
        static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            var tmp = obj as MainVolGain;
            switch (e.Property.Name) {
                case "Bridge":
                    tmp.setHitTestVisible();
                    tmp.RaiseBridgeChangeEvent(obj);
                    break;
                case "CPCR":
                    tmp.setMaxMinGain();
                    tmp.getSEN4Gain();
                    break;
                case "Gain":
                    tmp.getSEN4Gain();
                    break;
                case "SEN":
                    tmp.getGain4SEN();
                    break;
                case "VolEnabled":
                    tmp.setHitTestVisible();
                    break;
                case "SenType":
                    tmp.getSEN1_SEN();
                    break;
                case "SEN1":
                    tmp.getSEN_SEN1();
                    break;
                case "GainTrim":
                    tmp.getGain4GainTrim();
                    break;
                case "IsVolLink":
                    tmp.setIsVolLink();
                    break;
            }
        }

        /// <summary>
        /// Above -20 the slider position is rounded to 0.1 and written to Value, with 0.1 ticks. At
        /// or below -20 the ticks widen to 1 and Value is not written here.
        /// </summary>
        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            Slider tmp = sender as Slider;
            if (tmp.Value > -20) {
                Value = Math.Round(tmp.Value, 1);
                tmp.TickFrequency = 0.1;
                tmp.TickFrequency = 0.1;
            } else {
                tmp.TickFrequency = 1;
                tmp.TickFrequency = 1;
            }
        }

        private void VOl_MouseWheel(object sender, MouseWheelEventArgs e) {
            Slider tmp = sender as Slider;
            var frequency = 1d;
            if (tmp.Value > -20) {
                frequency = 0.1;
            } else {
                frequency = 1;
            }

            // Delta / 120 is integer division, so each notch moves one step and deltas under 120
            // move nothing. For example, -10 with Delta 120 gives -9.9, and -25 with Delta -240
            // gives -27.
            var value = tmp.Value + e.Delta / 120 * frequency;
            if (value < tmp.Minimum) {
                value = tmp.Minimum;
            }
            if (value > tmp.Maximum) {
                value = tmp.Maximum;
            }
            tmp.Value = value;
            // Marks the wheel event handled so it does not travel further up the bubbling route.
            e.Handled = true;
        }

        /// <summary>
        /// 根据Gain计算SEN值
        /// </summary>
        private void getSEN4Gain() {
            isLoadGain = true;
            // SEN is 10^((base − Gain)/20). For example, MaxGain 36, upGain 6 and Gain 33 give
            // base 30 and 10^(-0.15) ≈ 0.71, while GainTrim becomes 3.
            SEN = Math.Round(Math.Pow(10, (MaxGain - upGain - Gain) / 20), 2);
            getSEN1_SEN();
            GainTrim = -(MaxGain - upGain - Gain);
            isLoadGain = false;
        }

        public void getGain4GainTrim() {
            // Runs only when GainTrim is data-bound and not during getSEN4Gain. Writing Gain
            // triggers getSEN4Gain, which then refreshes SEN and GainTrim.
            if (isLoadGain || !BindingOperations.IsDataBound(this, GainTrimProperty)) {
                return;
            }
            // For example, base 30 (MaxGain 36 minus upGain 6) with GainTrim 3 gives Gain 33.
            Gain = MaxGain - upGain + GainTrim;
        }

        private void getGain4SEN() {
            if (isLoadGain) {
                return;
            }
            // This is the inverse of getSEN4Gain: SEN 1 gives Gain equal to the base, and SEN 0.5
            // with base 30 gives 30 + 6.02, so 36.0. The Gain write re-enters getSEN4Gain, which
            // rewrites SEN rounded to two places.
            Gain = Math.Round(MaxGain - upGain - Math.Log10(SEN) * 20, 1);
            GainTrim = -(MaxGain - upGain - Gain);
        }

        private void getSEN1_SEN() {
            if (!IsSenType) {
                return;
            }
            // Case 1 is 20·log10(SEN), and case 2 is the same relative to 0.775. For SEN 0.71
            // these give -2.97 and -0.76. Other SenType values leave SEN1 untouched.
            switch (SenType) {
                case 0:
                    SEN1 = SEN;
                    break;
                case 1:
                    SEN1 = Math.Round(Math.Log10(SEN) * 20, 2);
                    break;
                case 2:
                    SEN1 = Math.Round(Math.Log10(SEN / 0.775) * 20, 2);
                    break;
            }
        }
        private void getSEN_SEN1() {
            if (isLoadGain) {
                return;
            }
            double sen = 0;
            switch (SenType) {
                case 0:
                    sen = SEN1;
                    break;
                case 1:
                    sen = Math.Round(Math.Pow(10, SEN1 / 20), 2);
                    break;
                case 2:
                    sen = Math.Round(Math.Pow(10, SEN1 / 20) * 0.775, 2);
                    break;
            }
            // Clamps to the SEN box limits that setGainRange sets. The later getSEN1_SEN call
            // rewrites SEN1 from the clamped value so the box shows the limit actually used.
            if (sen > ctb_SEN.Max) {
                sen = ctb_SEN.Max;
            } else if (sen < ctb_SEN.Min) {
                sen = ctb_SEN.Min;
            }
            // Writing SEN runs getGain4SEN, so Gain and GainTrim follow from here.
            SEN = sen;
            getSEN1_SEN();
        }

        /// <summary>
        /// 根据CPCR，Bridge计算Gain值范围
        /// </summary>
        public void setMaxMinGain() {
            // A global value above 45 is lowered by 30, so 66 becomes 36. With displayCpcrGain
            // set, CPCR 1 or 2 replaces it with 37 or 40, and any other CPCR keeps the global
            // value.
            double gain = QuanJu.Basic1.MaxGain;
            if (gain > 45) {
                gain -= 30;
            }
            if (displayCpcrGain) {
                switch (CPCR) {
                    case 1:
                        gain = 37;
                        break;
                    case 2:
                        gain = 40;
                        break;
                }
            }
            // For example, gain 30 with upGain and downGain of 6 gives a range of 24 to 36. With
            // displayBridgeGain set, both limits move up by 6, to 30 to 42. SEN is not recomputed
            // here.
            MaxGain = gain + upGain;
            MinGain = gain - downGain;
            if (displayBridgeGain) {
                MaxGain += 6;
                MinGain += 6;
            }
        }

        private void setHitTestVisible() {
            // The volume is editable only when the channel is not bridged and volume is enabled.
            // Otherwise the whole control is dimmed to 0.6 opacity.
            var isHitTestVisible = !Bridge && VolEnabled;

            slider_value.IsHitTestVisible = isHitTestVisible;
            ctb_Vol.IsEnabled = isHitTestVisible;
            if (isHitTestVisible) {
                this.Opacity = 1;
            } else {
                this.Opacity = 0.6;
            }
        }


        /// <summary>
        /// 设置音量绑定通道时的样式
        /// </summary>
        private void setIsVolLink() {
            if (IsVolLink) {
                ctb_Vol.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4D219CF1"));
            } else {
                ctb_Vol.Background = new SolidColorBrush(Colors.Transparent);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            setMaxMinGain();
            // getGain4GainTrim comes before getSEN4Gain so that a bound GainTrim sets Gain before
            // SEN and GainTrim are derived from it.
            getGain4GainTrim();
            getSEN4Gain();
            var SenTypeBinding = new Binding("SEN_TYPE") {
                Source = QuanJu.Basic1,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            // Binding SenType calls getSEN1_SEN only if the bound value differs from the current
            // one. The explicit call after it covers the case where SenType stays at 0.
            this.SetBinding(SenTypeProperty, SenTypeBinding);
            getSEN1_SEN();
        }

        public void setGainRange(double upGain, double downGain) {
            this.upGain = upGain;
            this.downGain = downGain;
            // These limits match the gain range through SEN = 10^((base − Gain)/20). With 6 and 6,
            // Min is 10^(-0.3), giving 0.5, and Max is 10^(0.3), giving 2.0.
            ctb_SEN.Min = Math.Round(Math.Pow(10, -upGain / 20), 2);
            ctb_SEN.Max = Math.Round(Math.Pow(10, downGain / 20), 2);
            setMaxMinGain();
        }

        /// <summary>
        /// 禁止设置音量（主要用于解绑控件绑定后）
        /// </summary>
        public void banSetVol() {
            // This sets IsEnabled, which setHitTestVisible never touches. A later Bridge or
            // VolEnabled change can re-enable ctb_Vol but not the slider.
            slider_value.IsEnabled = false;
            ctb_Vol.IsEnabled = false;
        }
        public void hidenGainSEN() {
            hidenGain();
            // Clearing the binding stops Value updates from reaching the box before the "---" text
            // is written into it. Nothing in this class restores the binding.
            BindingOperations.ClearBinding(ctb_SEN, ClickTextBox.ValueProperty);
            ctb_SEN.IsEnabled = false;
            ctb_SEN.TB_Value.Text = "---";
        }
        public void hidenGain() {
            BindingOperations.ClearBinding(ctb_Gain, ClickTextBox.ValueProperty);
            ctb_Gain.IsEnabled = false;
            ctb_Gain.TB_Value.Text = "---";
        }
        public void collapsedGain() {
            hidenGain();
            // Also runs hidenGain, so the gain binding is removed as well as hidden.
            ctb_Gain.Visibility = Visibility.Collapsed;
        }

        public void setTitleFontSize(double fontSize) {
            la_title.FontSize = fontSize;
        }
    }
}
