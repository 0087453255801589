/*
 * Shows a peak limiter panel that keeps a peak voltage (PeakValue) and a power (PeakPower)
 * consistent for a load (LoadData). It uses P = V²/R rounded to whole watts, and V = √(P·R)
 * rounded to 0.1. On Loaded it sets ranges and binds numeric boxes two-way to its own dependency
 * properties. It also binds the LLevel graphic one-way to V, the bypass flag and the level, and
 * switches the slider and level box to dBu through PeakValue_dBu when IsDisplay_dBu is set.
 * DataPropertyChanged reacts to load and power edits, and the slider handler reacts to voltage
 * edits. The shared flag isPLoad_Change stops each update from re-triggering the other, and isload
 * makes the callback ignore changes outside the loaded period.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyControls;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// peaklimiterview.xaml 的交互逻辑
    /// </summary>
    public partial class PeakLimiterView : UserControl
    {
        /// <summary>
        /// LoadData and PeakPower share DataPropertyChanged. PeakValue has no callback; power
        /// follows it through slider_peak_out1_ValueChanged. The defaults agree with each other: 15
        /// V on a load of 8 gives 225 / 8 = 28.125, which rounds to 28.
        /// </summary>
        public static readonly DependencyProperty LoadDataProperty = DependencyProperty.Register("LoadData",
        typeof(double), typeof(PeakLimiterView),
        new PropertyMetadata(8.0,
        new PropertyChangedCallback(DataPropertyChanged)));
        public static readonly DependencyProperty PeakValueProperty = DependencyProperty.Register("PeakValue",
        typeof(double), typeof(PeakLimiterView),
        new PropertyMetadata(15.0));
        public static readonly DependencyProperty PeakPowerProperty = DependencyProperty.Register("PeakPower",
        typeof(double), typeof(PeakLimiterView),
        new PropertyMetadata(28.0, new PropertyChangedCallback(DataPropertyChanged)));
        public static readonly DependencyProperty PeakKeeptimeProperty =DependencyProperty.Register("PeakKeeptime", typeof(double), typeof(PeakLimiterView),new PropertyMetadata(1.0));
        public static readonly DependencyProperty PeakEndtimeProperty = DependencyProperty.Register("PeakEndtime", typeof(double), typeof(PeakLimiterView), new PropertyMetadata(1.0));

        public static readonly DependencyProperty peak_BypassProperty = DependencyProperty.Register("peak_Bypass", typeof(bool), typeof(PeakLimiterView), new PropertyMetadata(false));
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(PeakLimiterView), new UIPropertyMetadata(0.0));

        private bool isload;
        /// <summary>
        /// Re-entry guard. It is true while one side is being recomputed from the other, so the
        /// PeakPower writes inside the callback and the slider handler do not start another round.
        /// </summary>
        private bool isPLoad_Change;
        /// <summary>
        /// Fixed in the constructor from a Uesr check. When true, setDisplaydBu shows the level in
        /// dBu and LLevel is told so.
        /// </summary>
        private bool IsDisplay_dBu = false;
        private QuanJu quanju = new QuanJu();
        /// <summary>
        /// Peak voltage ceiling. It bounds the slider and level box and, through getMaxPower, caps
        /// PeakPower.
        /// </summary>
        private double maxVp = 37;

        public PeakLimiterView()
        {
            InitializeComponent();
            this.DataContext = this;
            if (Uesr.IsWELLATRA_Software())
            {
                IsDisplay_dBu = true;
            }

        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters here. BD1_2 binds peakValue to PeakValue, and setDisplaydBu, coming
            // later, replaces that binding with one to PeakValue_dBu. level_binding runs before
            // the slider minimum becomes 5, so LLevel receives the voltage minimum 1.4.
            InitControlValue();
            BD1_2();
            level_binding();

            setDisplaydBu();
            isload = true;
        }
        public void setMAX(double MVp)
        {
            maxVp = MVp;
        }

        public void InitControlValue()
        {
            peakValue.max = maxVp;
            slider_peak_out1.Maximum = maxVp;
            peakValue.min = 1.4;
            slider_peak_out1.Minimum = 1.4;
            // The whole panel is disabled when MaxGain in QuanJu.Basic1 exceeds 50 or Uesr.IsWhole
            // is false, unless Uesr.getDebugNum returns 1.
            if (QuanJu.Basic1.MaxGain > 50 || !Uesr.IsWhole())
            {
                if (Uesr.getDebugNum() != 1)
                {
                    peak_limiter.IsEnabled = false;
                }
            }
        }

        public void BD1_2()
        {
            // Keeps PeakValue_dBu in step with PeakValue through Interconversion_V_dBu, so the dBu
            // bindings set later edit the same underlying voltage.
            Binding bind_V = new Binding("PeakValue");
            bind_V.Source = this;
            bind_V.Mode = BindingMode.TwoWay;
            bind_V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_V.Converter = new Interconversion_V_dBu();
            this.SetBinding(PeakValue_dBuProperty, bind_V);

            Binding bind_Load = new Binding("LoadData");
            bind_Load.Source = this;
            bind_Load.Mode = BindingMode.TwoWay;
            bind_Load.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NumB_Load.SetBinding(Page.NumericBox.numberProperty, bind_Load);

            Binding bind_rms_sta = new Binding("PeakValue");
            bind_rms_sta.Source = this;
            bind_rms_sta.Mode = BindingMode.TwoWay;
            bind_rms_sta.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peakValue.SetBinding(Page.NumericBox.numberProperty, bind_rms_sta);

            Binding bind_rms_end = new Binding("PeakPower");
            bind_rms_end.Source = this;
            bind_rms_end.Mode = BindingMode.TwoWay;
            bind_rms_end.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peakPower.SetBinding(Page.NumericBox.numberProperty, bind_rms_end);


            Binding bind_limiter_Kttnd = new Binding("PeakKeeptime");
            bind_limiter_Kttnd.Source = this;
            bind_limiter_Kttnd.Mode = BindingMode.TwoWay;
            bind_limiter_Kttnd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peak_keep_out1.SetBinding(Page.NumericBox.numberProperty, bind_limiter_Kttnd);

            Binding bind_limit = new Binding("PeakEndtime");
            bind_limit.Source = this;
            bind_limit.Mode = BindingMode.TwoWay;
            bind_limit.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peak_end_out1.SetBinding(Page.NumericBox.numberProperty, bind_limit);
        }

        public void level_binding()
        {
            // Both arguments take the slider minimum. This runs before setDisplaydBu, so in dBu
            // mode the value is still 1.4.
            LLevel.setMinNum(slider_peak_out1.Minimum, slider_peak_out1.Minimum);
            LLevel.setOnlyPeakLimiterView(IsDisplay_dBu);
            LLevel.MaxRMS = maxVp;

            //V(中间值)
            Binding bind_slider_out1 = new Binding("V");
            // These bindings are one-way, so LLevel only displays V, peak_Bypass and PeakValue and
            // never writes them back.
            bind_slider_out1.Source = this;
            bind_slider_out1.Mode = BindingMode.OneWay;
            bind_slider_out1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LLevel.SetBinding(LimiterLevel.VProperty, bind_slider_out1);

            //开关
            Binding bind_limit = new Binding("peak_Bypass");
            bind_limit.Source = this;
            bind_limit.Mode = BindingMode.OneWay;
            bind_limit.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LLevel.SetBinding(LimiterLevel.RMS_BypassProperty, bind_limit);

            //弹簧最大值
            Binding bind_PeakValue = new Binding("PeakValue");
            bind_PeakValue.Source = this;
            bind_PeakValue.Mode = BindingMode.OneWay;
            bind_PeakValue.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LLevel.SetBinding(LimiterLevel.RMSValueProperty, bind_PeakValue);

           
        }
        private void setDisplaydBu()//假如是IBO,则要显示dB值。
        {
            if (!IsDisplay_dBu)
            {
                return;
            }

            // dBu is referenced to 0.775 V, hence 20·log10(maxVp / 0.775), rounded to one decimal;
            // the box takes the same range in dBu.
            slider_peak_out1.Maximum = Math.Round(Math.Log10(maxVp / 0.775) * 20, 1);//37 -> 33.6
            slider_peak_out1.Minimum = 5;

            peakValue.max = slider_peak_out1.Maximum;
            peakValue.min = slider_peak_out1.Minimum;

            peakValue.danwei = "dBu";

            Binding bind = new Binding("PeakValue_dBu");
            bind.Source = this;
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Setting a binding on a property that already has one replaces it. From here the
            // slider and the level box edit PeakValue_dBu, and the converter binding carries that
            // back to PeakValue.
            slider_peak_out1.SetBinding(Slider.ValueProperty, bind);

            Binding bind2 = new Binding("PeakValue_dBu");
            bind2.Source = this;
            bind2.Mode = BindingMode.TwoWay;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            peakValue.SetBinding(Page.NumericBox.numberProperty, bind2);
        }

        private void slider_peak_out1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Raising the flag makes DataPropertyChanged return at once when PeakPower is set, so
            // a slider move only recomputes power; for example, 20 V on a load of 8 gives 400 / 8
            // = 50.
            isPLoad_Change = true;
            PeakPower = getPower();
            isPLoad_Change = false;
        }

        /// <summary>
        /// 根据当前DB计算对应的Vp
        /// </summary>
        /// <param name="dB">DB</param>
        /// <returns></returns>
        public double dBtoVp(double dB)
        {
            // Same 10^(dB/20) as in the RMS panel, but rounded to one decimal; 20 dB gives 10.0.
            return Math.Round(Math.Pow(10, dB / 20), 1);
        }
        public double VrtoW(double vp, double r)
        {
            // Rounds log10 to three decimals, subtracts 3 dB, converts back to volts and returns
            // V²/r to one decimal. For example, vp 10 and r 8 give 17 dB, about 7.08 V, and about
            // 6.3.
            double v = Math.Round(Math.Log10(vp), 3) * 20 - 3;
            double sv = Math.Pow(10, v / 20);
            return Math.Round(Math.Pow(sv, 2) / r, 1);
        }
        public double VptoW(double v)//vp电压转功率
        {
            // Rounds to whole watts and never returns less than 1. The 1.4 minimum on a load of 8
            // gives 1.96 / 8 = 0.245, which rounds to 0 and is raised to 1.
            double w = Math.Round(Math.Pow(v, 2) / LoadData, 0);
            if (w < 1)
            {
                w = 1;
            }
            return w;
        }



        public double LoadData
        {
            get { return (double)GetValue(LoadDataProperty); }
            set { SetValue(LoadDataProperty, value); }
        }
        public double PeakValue
        {
            get { return (double)GetValue(PeakValueProperty); }
            set { SetValue(PeakValueProperty, value); }
        }
        public double PeakPower
        {
            get { return (double)GetValue(PeakPowerProperty); }
            set { SetValue(PeakPowerProperty, value); }
        }
        public double PeakKeeptime
        {
            get { return (double)GetValue(PeakKeeptimeProperty); }
            set { SetValue(PeakKeeptimeProperty, value); }
        }
        public double PeakEndtime
        {
            get { return (double)GetValue(PeakEndtimeProperty); }
            set { SetValue(PeakEndtimeProperty, value); }
        }

        public bool peak_Bypass
        {
            get { return (bool)GetValue(peak_BypassProperty); }
            set { SetValue(peak_BypassProperty, value); }
        }
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }


        public double getMaxPower()
        {
            // Uses the current LoadData; with the default 37 and a load of 8 it gives 1369 / 8 =
            // 171.125, so 171.
            return VptoW(maxVp);
        }
        //获取最大值，指定负载前提下。
        public double getPower()
        {
            return VptoW(PeakValue);
        }
        /// <summary>
        ///(电压=根号（w*R）)  //获取电压，指定功率和负载情况下。
        /// </summary>
        /// <returns></returns>
        public double getVp4Power()
        {
            // Inverse of VptoW, rounded to 0.1 V and floored at the slider's 1.4 minimum; 28 W on
            // a load of 8 gives √224 ≈ 14.97, so 15.0.
            double vp = Math.Round(Math.Sqrt(PeakPower * LoadData), 1);
            if (vp < 1.4)
            {
                vp = 1.4;
            }
            return vp;
        }
        public bool EqualsVp(double a)
        {
            bool b = false;
            // Open interval of ±0.01 around PeakValue. It tells whether a recomputed voltage
            // differs only by rounding.
            if (a + 0.01 > PeakValue && a - 0.01 < PeakValue)
            {
                b = true;
            }
            return b;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isload = false;
        }


        public double PeakValue_dBu
        {
            get { return (double)GetValue(PeakValue_dBuProperty); }
            set { SetValue(PeakValue_dBuProperty, value); }
        }
        /// <summary>
        /// Starts at 0 and gets its value from PeakValue once BD1_2 binds it. Its change callback
        /// does nothing, so all updates go through the bindings.
        /// </summary>
        public static readonly DependencyProperty PeakValue_dBuProperty = DependencyProperty.Register("PeakValue_dBu",
        typeof(double), typeof(PeakLimiterView),
        new PropertyMetadata(0.0, new PropertyChangedCallback(dBuPropertyChanged)));//假如是IBO的，要显示dB值负载。

        private static void DataPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PeakLimiterView u = obj as PeakLimiterView;

            // Ignores changes made before Loaded or after Unloaded.
            if (!u.isload)
            {
                return;
            }

            // Returns when the change comes from this callback itself or from the slider handler.
            if (u.isPLoad_Change)
            {
                return;
            }
            u.isPLoad_Change = true;

            switch (e.Property.Name)
            {
                case ("LoadData"):
                    // Load changed, so the voltage is kept and power is recomputed; for example,
                    // 15 V on a load of 4 gives 225 / 4 = 56.25, so 56.
                    u.PeakPower = u.getPower();
                    break;
                case ("PeakPower"):
                    // Power edited: clamp it to what maxVp allows and derive the voltage. Only
                    // when that voltage moves by 0.01 or more is it written back and power
                    // re-rounded from it. For example, 30 W on a load of 8 gives √240 ≈ 15.49, so
                    // 15.5 V, then 240.25 / 8 gives 30 W.
                    if (u.PeakPower > u.getMaxPower())
                    {
                        u.PeakPower = u.getMaxPower();
                    }
                    double v = u.getVp4Power();
                    if (!u.EqualsVp(v))
                    {
                        u.PeakValue = v;
                        u.PeakPower = u.getPower();
                    }
                    break;
                default:
                    break;
            }
            u.isPLoad_Change = false;
        }

        private static void dBuPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)//假如是IBO的，要显示dB值滑动
        {
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // Dynamic resource reference, so Tag follows the resource keyed Disable, or Enable
            // when unchecked.
            ck.SetResourceReference(Button.TagProperty, "Disable");
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ck.SetResourceReference(Button.TagProperty, "Enable");
        }

        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            // Integer division again but without the 0.1 factor, so each notch moves the value by
            // 1 before it is clamped to the slider range.
            double v = slider.Value;
            /*
             * (Angular-Radix)/120
             * 120：鼠标滚动一下，delta加减120
             * Angular(-)：鼠标向下滚动时，delta为-120
             * Angular(+)：鼠标向上滚动时，delta为120
             */
            v += e.Delta / 120;
            if (v > slider.Maximum)
            {
                v = slider.Maximum;
            }
            else if (v < slider.Minimum)
            {
                v = slider.Minimum;
            }
            slider.Value = v;
        }
    }
}
