/*
 * A WPF user control that edits a peak limiter and an RMS limiter for one output, showing each
 * level in dBu beside the matching power for the load in LoadData. Owners read and write the
 * values through its dependency properties. On Loaded it sets slider ranges from maxVp/maxVr,
 * two-way binds its numeric boxes to those properties and feeds a level display, ll_out1, one-way.
 * setMAX should run before the control loads so the ranges exist when they are copied; later calls
 * update them in place. Slider handlers keep peak about 3.01 dB above RMS, and isload and
 * isPLoad_Change stop handlers reacting to setup and to code-written text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// LimiterContol_XC44.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterContol_XC44 : UserControl
    {
        #region 数据

        /// <summary>
        /// Its Basic.MaxGain is read on load; a value above 50 disables both limiter panels.
        /// </summary>
        QuanJu quanju = new QuanJu();
        /// <summary>
        /// maxV2 and maxV1 are the peak and RMS voltage limits from setMAX rounded to 0.1 V, and
        /// maxVp and maxVr are the same limits in dBu that bound the sliders and boxes; all stay 0
        /// until InitMax runs.
        /// </summary>
        double maxVp, maxVr, maxV1, maxV2;

        /// <summary>
        /// True only between the end of UserControl_Loaded and Unloaded; handlers return early
        /// while it is false, so values set during initialisation are not treated as user edits.
        /// </summary>
        bool isload=false;
        /// <summary>
        /// Raised around code that writes power text, so peak_TextChanged skips those writes
        /// instead of converting them back into RMSValue.
        /// </summary>
        bool isPLoad_Change = false;
        #endregion

        #region 依赖属性
        /// <summary>
        /// Load that squared voltage is divided by to get watts, default 8; a change refreshes both
        /// power texts once the control has loaded.
        /// </summary>
        public static readonly DependencyProperty LoadDataProperty =
            DependencyProperty.Register("LoadData", typeof(double), typeof(LimiterContol_XC44),
                new PropertyMetadata((double)8, new PropertyChangedCallback(LoadDataPropertyChanged))
                );
        /// <summary>
        /// 负载
        /// </summary>
        public double LoadData { get { return (double)GetValue(LoadDataProperty); } set { SetValue(LoadDataProperty, value); } }

        public static readonly DependencyProperty PeakValueProperty =
            DependencyProperty.Register("PeakValue", typeof(double), typeof(LimiterContol_XC44),
                new PropertyMetadata((double)15));
        /// <summary>
        /// Peak限制器，输出电平，单位dBu
        /// </summary>
        public double PeakValue { get { return (double)GetValue(PeakValueProperty); } set { SetValue(PeakValueProperty, value); } }

        public static readonly DependencyProperty PeakKeeptimeProperty =
            DependencyProperty.Register("PeakKeeptime", typeof(double), typeof(LimiterContol_XC44),
                new PropertyMetadata((double)1)
                );
        /// <summary>
        /// Peak限制器，保持时间
        /// </summary>
        public double PeakKeeptime { get { return (double)GetValue(PeakKeeptimeProperty); } set { SetValue(PeakKeeptimeProperty, value); } }

        public static readonly DependencyProperty PeakEndtimeProperty =
            DependencyProperty.Register("PeakEndtime", typeof(double), typeof(LimiterContol_XC44),
                new PropertyMetadata((double)1)
                );
        /// <summary>
        /// Peak限制器，结束时间
        /// </summary>
        public double PeakEndtime { get { return (double)GetValue(PeakEndtimeProperty); } set { SetValue(PeakEndtimeProperty, value); } }

        /// <summary>
        /// RMS level in dBu, default 10; the slider handler keeps it about 3.01 dB below PeakValue.
        /// </summary>
        public static readonly DependencyProperty RMSValueProperty =
            DependencyProperty.Register("RMSValue", typeof(double), typeof(LimiterContol_XC44),
                new PropertyMetadata((double)10, new PropertyChangedCallback(RMSValuePropertyChanged)));
        /// <summary>
        /// RMS限制器，输出电平，单位dBu
        /// </summary>
        public double RMSValue { get { return (double)GetValue(RMSValueProperty); } set { SetValue(RMSValueProperty, value); } }

        public static readonly DependencyProperty RMSStarttimeProperty =
            DependencyProperty.Register("RMSStarttime", typeof(double), typeof(LimiterContol_XC44),
                new PropertyMetadata((double)1)
                );
        /// <summary>
        /// RMS限制器，启动时间，单位ms
        /// </summary>
        public double RMSStarttime { get { return (double)GetValue(RMSStarttimeProperty); } set { SetValue(RMSStarttimeProperty, value); } }

        public static readonly DependencyProperty RMSEndtimeProperty =
            DependencyProperty.Register("RMSEndtime", typeof(double), typeof(LimiterContol_XC44),
                new PropertyMetadata((double)1)
                );
        /// <summary>
        /// RMS限制器，结束时间，单位s
        /// </summary>
        public double RMSEndtime { get { return (double)GetValue(RMSEndtimeProperty); } set { SetValue(RMSEndtimeProperty, value); } }

        /// <summary>
        /// Forwarded one-way to ll_out1's peak_Bypass by level_binding; this control does not read
        /// it itself.
        /// </summary>
        public static readonly DependencyProperty peak_BypassProperty =
            DependencyProperty.Register("peak_Bypass", typeof(bool), typeof(LimiterContol_XC44),
                new PropertyMetadata(false)
                );
        public bool peak_Bypass { get { return (bool)GetValue(peak_BypassProperty); } set { SetValue(peak_BypassProperty, value); } }

        public static readonly DependencyProperty RMS_BypassProperty =
            DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(LimiterContol_XC44),
                new PropertyMetadata(false)
                );
        public bool RMS_Bypass { get { return (bool)GetValue(RMS_BypassProperty); } set { SetValue(RMS_BypassProperty, value); } }

        /// <summary>
        /// RMS限制器，自动控制
        /// </summary>
        public static readonly DependencyProperty RMS_isAutoProperty =
            DependencyProperty.Register("RMS_isAuto", typeof(bool), typeof(LimiterContol_XC44),
                new PropertyMetadata(false)
                );
        public bool RMS_isAuto { get { return (bool)GetValue(RMS_isAutoProperty); } set { SetValue(RMS_isAutoProperty, value); } }

        /// <summary>
        /// RMS限制器，自动控制 可用
        /// </summary>
        public static readonly DependencyProperty RMSAuto_EnableProperty =
            DependencyProperty.Register("RMSAuto_Enable", typeof(bool), typeof(LimiterContol_XC44),
                new PropertyMetadata(true)
                );
        public bool RMSAuto_Enable { get { return (bool)GetValue(RMSAuto_EnableProperty); } set { SetValue(RMSAuto_EnableProperty, value); } }

        /// <summary>
        /// Forwarded one-way to ll_out1's V by level_binding; this control never sets it.
        /// </summary>
        public static readonly DependencyProperty VProperty =
            DependencyProperty.Register("V", typeof(double), typeof(LimiterContol_XC44),
                new UIPropertyMetadata(0.0)
                );
        public double V { get { return (double)GetValue(VProperty); } set { SetValue(VProperty, value); } }

        /// <summary>
        /// Target value for sl_Limit; each change animates that slider rather than setting its
        /// value directly.
        /// </summary>
        public static readonly DependencyProperty LimitdBProperty =
            DependencyProperty.Register("LimitdB", typeof(double), typeof(LimiterContol_XC44),
                new UIPropertyMetadata(0.0, new PropertyChangedCallback(LimitdBPropertyChanged))
                );
        public double LimitdB { get { return (double)GetValue(LimitdBProperty); } set { SetValue(LimitdBProperty, value); } }
        #endregion

        #region 依赖属性-回调|依赖属性-静态回调
        private static void LoadDataPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterContol_XC44 ctl = obj as LimiterContol_XC44;
            double val = double.Parse(e.NewValue.ToString());
            // Skipped before the control has loaded.
            if(ctl.isload== true)
            {
                // Set so the two text writes below are not read back by peak_TextChanged as watts
                // typed by the user.
                ctl.isPLoad_Change = true;
                // With LoadData 8 and PeakValue 15 dBu: 0.775 × 10^0.75 ≈ 4.36 V, squared ≈ 19.0,
                // divided by 8 ≈ 2.37, giving 2 W.
                ctl.peak_powr_out1.Text = ctl.VptoW(ctl.PeakValue).ToString();
                ctl.RMS_powr_out1.Text = ctl.VptoW(ctl.RMSValue).ToString();
                ctl.isPLoad_Change = false;
            }
        }
        private static void LimitdBPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterContol_XC44 ctl = obj as LimiterContol_XC44;
            // The animation runs over 0.12 s. HoldEnd keeps the final value once it ends, and
            // SnapshotAndReplace starts from the value currently being animated, so quick
            // successive changes do not jump. While the animation holds, its value overrides any
            // local Value set on sl_Limit.
            DoubleAnimation doubleAnimation = new DoubleAnimation();//创建动画;
            doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.12));    //动画时间
            doubleAnimation.FillBehavior = FillBehavior.HoldEnd;    //完成时，保持
            doubleAnimation.To = ctl.LimitdB;       //目的值
            ctl.sl_Limit.BeginAnimation(Slider.ValueProperty, doubleAnimation, HandoffBehavior.SnapshotAndReplace);//开始动画
        }
        private static void RMSValuePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region 构造函数|UserControl事件

        public LimiterContol_XC44()
        {
            InitializeComponent();
            // Bindings in the XAML that have no explicit source resolve against this control's own
            // properties.
            this.DataContext = this;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Shows the load box and power fields only for this software variant; otherwise they
            // keep their XAML visibility.
            if (Uesr.IsWELLATRA_Software())
            {
                RMS_powr_out1_copy.Visibility = Visibility.Visible;
                fengzhigonglv.Visibility = Visibility.Visible;
                Load_text.Visibility = Visibility.Visible;
                NumB_Load.Visibility = Visibility.Visible;
            }
            // Order matters here. InitControlValue sets the slider minimums and maxima that
            // level_binding then passes to ll_out1, and isload is raised only after all three
            // steps, so their side effects are not handled as edits.
            InitControlValue();
            BD1_2();
            level_binding();
            isload = true;

            #region 增益大于50dB或未激活，则无法调节限制器;
            // Both limiter panels are disabled when max gain exceeds 50 or IsWhole is false,
            // unless getDebugNum returns 1.
            if (quanju.Basic.MaxGain > 50 || Uesr.IsWhole() == false)
            {
                if (Uesr.getDebugNum() != 1)
                {
                    RMS_limiter.IsEnabled = false; peak_limiter.IsEnabled = false;
                }
            }
            #endregion
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Handlers ignore changes while the control is unloaded; the next Loaded runs the full
            // setup again, including the bindings.
            isload = false;
        }
        #endregion

        #region 依赖属性绑定
        public void InitControlValue()
        {
            {

                double outgain = quanju.Basic.MaxGain;

                #region 输出电平电压范围和显示范围绑定。
                // Upper bounds come from maxVp/maxVr as they stand now, so setMAX must already
                // have run; later range changes go through InitMax.
                peak_out1.max = maxVp; RMS_out1.max = maxVr;
                slider_peak_out1.Maximum = maxVp; slider_RMS_out1.Maximum = maxVr;
                // Lower bounds depend on IsFlow("M"), giving -49/-52 dBu or 5/2 dBu; in both cases
                // the RMS floor is 3 dB under the peak floor, close to the 3.01 dB offset used by
                // PeaktoRMS.
                if (Uesr.IsFlow("M"))
                {
                    peak_out1.min = -49;
                    slider_peak_out1.Minimum = -49;
                    RMS_out1.min = -52;
                    slider_RMS_out1.Minimum = -52;
                }
                else
                {
                    peak_out1.min = 5;
                    slider_peak_out1.Minimum = 5;
                    RMS_out1.min = 2;
                    slider_RMS_out1.Minimum = 2;
                }
                RMS_out1.text.FontSize = 13;
                peak_out1.text.FontSize = 13;
                #endregion


            }
            RMS_powr_out1.Text = VptoW(RMSValue).ToString();
            // Power above 1 W is shown as whole watts, otherwise with three decimals. For example,
            // RMS 10 dBu on a load of 8 gives 2.45² / 8 ≈ 0.75, which VptoW rounds to 1 W and
            // shows as "1".
            if (VptoW(RMSValue) > 1)
            {
                RMS_powr_out1.Text = Math.Round(VptoW(RMSValue), 0).ToString();
            }
            else
            {
                RMS_powr_out1.Text = Math.Round(VptoW(RMSValue), 3).ToString();
            }
        }
        public void BD1_2()
        {
            //负载赋值
            {
                //负载
                Binding b = new Binding("LoadData");
                // Each NumericBox's number is bound two-way to the matching property with a
                // PropertyChanged trigger, so every edit in a box updates the property at once,
                // and changes made by the owner flow back into the box.
                b.Source = this;
                b.Mode = BindingMode.TwoWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.NumB_Load.SetBinding(Page.NumericBox.numberProperty, b);
            }
            {
                //Peak电平
                Binding b = new Binding("PeakValue");
                b.Source = this;
                b.Mode = BindingMode.TwoWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.peak_out1.SetBinding(Page.NumericBox.numberProperty, b);//绑定
            }
            {
               // RMS电平
                Binding b = new Binding("RMSValue");
                b.Source = this;
                b.Mode = BindingMode.TwoWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.RMS_out1.SetBinding(Page.NumericBox.numberProperty, b);//绑定
            }
            {
               // RMS启动时间
                Binding b = new Binding("RMSStarttime");
                b.Source = this;
                b.Mode = BindingMode.TwoWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.RMS_Attack_out1.SetBinding(Page.NumericBox.numberProperty, b);//绑定
            }
            {
                //Peak保持时间
                Binding b = new Binding("PeakKeeptime");
                b.Source = this;
                b.Mode = BindingMode.TwoWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.peak_keep_out1.SetBinding(Page.NumericBox.numberProperty, b);//绑定
            }
            {
                //Peak结束时间
                Binding b = new Binding("PeakEndtime");
                b.Source = this;
                b.Mode = BindingMode.TwoWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.peak_end_out1.SetBinding(Page.NumericBox.numberProperty, b);//绑定
            }
            {
                //RMS结束时间
                Binding b = new Binding("RMSEndtime");
                b.Source = this;
                b.Mode = BindingMode.TwoWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.RMS_end_out1.SetBinding(Page.NumericBox.numberProperty, b);//绑定
            }
        }
        public void level_binding()
        {
            // Must run after InitControlValue, which sets these slider minimums.
            ll_out1.setMinNum(slider_peak_out1.Minimum,slider_RMS_out1.Minimum);
            #region 数据传递
            ll_out1.MaxRMS = maxV1;
            ll_out1.MaxPeak = maxV2;
            #endregion
            {
                // RMS，增益值
                Binding b = new Binding("V");
                // The level display gets these values one-way: it follows this control but cannot
                // write back.
                b.Source = this;
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.ll_out1.SetBinding(LimiterLevel_XC44.VProperty, b);//绑定
            }
            {
                // RMS,Bypass
                Binding b = new Binding("RMS_Bypass");
                b.Source = this;
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.ll_out1.SetBinding(LimiterLevel_XC44.RMS_BypassProperty, b);//绑定
            }
            {
                // Peak,Bypas
                Binding b = new Binding("peak_Bypass");
                b.Source = this;
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.ll_out1.SetBinding(LimiterLevel_XC44.peak_BypassProperty, b);//绑定
            }
            {
                // RMS
                Binding b = new Binding("RMSValue");
                b.Source = this;
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.ll_out1.SetBinding(LimiterLevel_XC44.RMSValueProperty, b);//绑定
            }
            {
                // Peak限制器
                Binding b = new Binding("PeakValue");
                b.Source = this;
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.ll_out1.SetBinding(LimiterLevel_XC44.PeakValueProperty, b);//绑定
            }
        }
        #endregion

        #region 方法
        public void setMAX(double MVp, double MVr)
        {
            // NaN in either argument leaves the current ranges unchanged; 0 would give negative
            // infinity in dBu.
            if (!double.IsNaN(MVp) && !double.IsNaN(MVr))
            {
                InitMax(MVp, MVr);
            }
        }
        public void InitMax(double MVp, double MVr)
        {
            // Voltages are rounded to 0.1 V, then converted to dBu. For example, MVp 20.04 becomes
            // 20.0 V, and 20·log10(20/0.775) ≈ 28.23 dBu.
            maxV2 = Math.Round(MVp, 1);
            maxV1 = Math.Round(MVr, 1);
            maxVp = VtodBu(maxV2);
            maxVr = VtodBu(maxV1);

            // The limits are pushed straight to the boxes and sliders as well as stored, because
            // InitControlValue copies them only once on load.
            peak_out1.max = maxVp; RMS_out1.max = maxVr;
            slider_peak_out1.Maximum = maxVp; slider_RMS_out1.Maximum = maxVr;

            #region 数据ll_out1
            ll_out1.MaxRMS = maxV1;
            ll_out1.MaxPeak = maxV2;
            #endregion
        }
        #endregion

        #region 事件
        /// <summary>
        /// Shared ValueChanged handler for both level sliders, told apart by Name.
        /// </summary>
        private void slider_peak_out1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (isload == false)
                return;
            Slider lastSlider = sender as Slider;
            double value = lastSlider.Value;
            switch (lastSlider.Name)
            {
                case "slider_peak_out1":
                    if (PeakValue < slider_peak_out1.Minimum)
                    {
                        return;
                    }
                    // Lowering peak pulls RMS down to keep it about 3.01 dB below peak. For
                    // example, with RMS at 10, moving peak to 12 gives 8.99, clamped to the range
                    // from the RMS minimum to maxVr. Raising peak never changes RMS.
                    if (PeaktoRMS(value) < RMSValue)
                    {
                        double val = Math.Round(PeaktoRMS(value), 2);
                        if (val < slider_RMS_out1.Minimum)
                        {
                            val = slider_RMS_out1.Minimum;
                        }
                        else if (val > maxVr)
                        {
                            val = maxVr;
                        }
                        RMSValue = val;
                    }
                    // Written without isPLoad_Change; peak_TextChanged converts text only from
                    // RMS_powr_out1.
                    peak_powr_out1.Text = VptoW(value).ToString();
                    break;
                case "slider_RMS_out1":
                    if (RMSValue < slider_RMS_out1.Minimum)
                    {
                        return;
                    }
                    // Raising RMS pushes peak up to RMS + 3.01 dB, capped at maxVp. For example,
                    // with peak at 15, moving RMS to 13 sets peak to 16.01.
                    if (RMStoPeak(RMSValue) > PeakValue)
                    {
                        double val = Math.Round(RMStoPeak(RMSValue), 2);
                        if (val > maxVp)
                        {
                            val = maxVp;
                        }
                        PeakValue = val;

                    }
                    // Writing this text re-enters peak_TextChanged through its TextChanged event,
                    // which ignores it while isPLoad_Change is set.
                    isPLoad_Change = true;
                    RMS_powr_out1.Text = VptoW(value).ToString();
                    isPLoad_Change = false;
                    break;
                default:
                    break;
            }
        }
        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider lastSlider = sender as Slider;
            double value = lastSlider.Value;
            // e.Delta is an int, so /120 is integer division: a notch of 120 moves the slider by
            // 1, -240 by -2, and 60 by 0. The clamped result is then assigned, which raises
            // ValueChanged if it differs.
            value += e.Delta / 120;
            if (value > lastSlider.Maximum)
            {
                value = lastSlider.Maximum;
            }
            else if (value < lastSlider.Minimum)
            {
                value = lastSlider.Minimum;
            }
            lastSlider.Value = value;
        }
        #endregion

        #region 计算转换|dBu and Vp
        /// <summary>
        /// 关系 dBu=20log（V/0.775）
        /// </summary>
        /// <param name="dBu"></param>
        /// <returns></returns>
        public double dButoV(double dBu)
        {
            // Inverse of VtodBu: 0 dBu gives 0.775 V and 20 dBu gives 7.75 V.
            return Math.Pow(10, dBu / 20) * 0.775;
        }
        /// <summary>
        /// 输入dB，放回Vp的值。
        /// </summary>
        /// <param name="dB"></param>
        /// <returns></returns>
        public double dBtoVp(double dB)
        {
            // Plain dB to a voltage ratio rounded to 0.1, with no 0.775 reference: 20 gives 10.0
            // and 6 gives 2.0.
            return Math.Round(Math.Pow(10, dB / 20), 1);
        }
        /// <summary>
        /// 将输出电平dBu转换成功率W.
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private double VptoW(double v)
        {
            v = dButoV(v);
            // The dBu level becomes volts, then is squared, divided by LoadData and rounded to
            // whole watts (Math.Round defaults to banker's rounding). For example, 20 dBu on 8
            // gives 7.75² / 8 ≈ 7.51, so 8 W.
            double w = Math.Round(Math.Pow(v, 2) / LoadData, 0);
            // Small levels read as 1 W rather than 0.
            if (w < 1)
                w = 1;
            return w;
        }
        /// <summary>
        /// 电压值转换成 dBu=20log（V/0.775）
        /// </summary>
        /// <param name="V"></param>
        /// <returns></returns>
        public double VtodBu(double V)
        {
            // 7.75 V gives 20 dBu; 0 V gives negative infinity and a negative V gives NaN.
            return Math.Log10(V / 0.775) * 20;
        }
        /// <summary>
        /// 关系：Peak对应电压:=20*Log(Vs*1.414)。Vs为电压值，Peak=dB/20
        /// </summary>
        /// <param name="rms"></param>
        /// <returns></returns>
        public double RMStoPeak(double rms)
        {
            // Adds 20·log10(1.414) ≈ 3.01 dB, the sine crest factor: 10 becomes about 13.01.
            return Math.Log10(Math.Pow(10, rms / 20) * 1.414) * 20;
        }
        /// <summary>
        /// 关系 RMS对应电压的公式：=Log(Vs/1.414)*20  Vs为电压
        /// </summary>
        /// <param name="peak"></param>
        /// <returns></returns>
        public double PeaktoRMS(double peak)
        {
            // Subtracts the same ≈3.01 dB, so PeaktoRMS(RMStoPeak(x)) returns x up to
            // floating-point rounding.
            return Math.Log10(Math.Pow(10, peak / 20) / 1.414) * 20;
        }
        public double WtoVp(double w)
        {
            // sqrt(W × LoadData), rounded to 0.01 with a floor of 1: 8 W on 8 gives 8.0.
            double rt = Math.Round(Math.Sqrt(w * LoadData), 2);
            if (rt < 1)
            {
                rt = 1;
            }
            return rt;
        }
        private double WtodBu(double w)
        {
            // Inverse of VptoW without its rounding or floor: 8 W on 8 gives 8 V, which is
            // 20·log10(8/0.775) ≈ 20.28 dBu.
            double v = Math.Sqrt(w * LoadData);
            double rt = Math.Log10(v / 0.775);
            return Math.Log10(v / 0.775) * 20;
        }
        #endregion

        #region 数值变更
        private void peak_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Turns watts typed into RMS_powr_out1 into RMSValue; other senders and other software
            // variants change nothing.
            if (isload == false || isPLoad_Change == true)
                return;
            TextBox lastSlider = sender as TextBox;
            // Empty or "NaN" text is replaced by the power of 1 dBu, which the 1 W floor makes "1"
            // on a load of 8; that assignment raises this handler again with the new text.
            if (lastSlider.Text == "" || lastSlider.Text == null || lastSlider.Text == "NaN")
            {
                lastSlider.Text = VptoW(1).ToString();
                return;
            }
            double value, cValue = 0;
            // Unparseable text is left as typed and does not change RMSValue.
            if (!double.TryParse(lastSlider.Text, out value))
                return;
            if (Uesr.IsWELLATRA_Software())
            {
                switch (lastSlider.Name)
                {
                    case "RMS_powr_out1":
                        // Watts are clamped to the power range of the RMS slider, and the text is
                        // rewritten as whole watts, which re-enters this handler with the rounded
                        // text.
                        if (value > VptoW(maxVr))
                        {
                            value = VptoW(maxVr);
                        }
                        else if (value < VptoW(slider_RMS_out1.Minimum))
                        {
                            value = VptoW(slider_RMS_out1.Minimum);
                        }
                        lastSlider.Text = Math.Round(value, 0).ToString();
                        // Because watts are rounded, converting back can land slightly off the
                        // original level; the checks around RMSValue keep the result between the
                        // RMS slider minimum and maxVr.
                        cValue = WtodBu(value);
                        if (cValue > maxVr)
                        {
                            cValue = maxVr;
                        }
                        RMSValue = cValue;

                        if (RMSValue < slider_RMS_out1.Minimum)
                        {
                            RMSValue = slider_RMS_out1.Minimum;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        private void peak_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter moves focus to the peak slider, out of the text box being edited.
                this.slider_peak_out1.Focus();
            }
        }
        #endregion


        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox limit_c = sender as CheckBox;
            // Tag takes a dynamic reference to the "Disable" resource, so a style reading Tag
            // follows later changes to that resource.
            limit_c.SetResourceReference(CheckBox.TagProperty,"Disable");
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox limit_c = sender as CheckBox;
            // Same as the Checked handler, but with the "Enable" resource.
            limit_c.SetResourceReference(CheckBox.TagProperty, "Enable");
        }

        //自动按钮事件
        private void getAuto()
        {
            // Finds the object the owner bound RMSEndtime to and sets its RMS_Auto to the inverse
            // of ck_RMS_Auto.
            BindingExpression be = BindingOperations.GetBindingExpression(this, LimiterContol_XC44.RMSEndtimeProperty);
            Channels_out out1=default(Channels_out);
            try
            {
                // If RMSEndtime is unbound, its source is not a Channels_out, or IsChecked is
                // null, the exception is caught and its Data printed, and RMS_Auto is not set.
                out1 = (Channels_out)be.ResolvedSource;
                var c = out1;
                c.RMS_Auto = (bool)!ck_RMS_Auto.IsChecked;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Data);
            }
        }

        public bool equalsVp(double a,double b)
        {
            bool isequal = false;
            // True when a and b differ by strictly less than 0.01: 1.005 and 1.0 compare equal,
            // while 1.02 and 1.0 do not.
            if (a+0.01>b&&a-0.01<b)
            {
                isequal = true;
            }
            return isequal;
        }
    }
}
