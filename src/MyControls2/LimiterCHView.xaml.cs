/*
 * Provides the settings view for one output channel's peak and RMS limiter, in which each
 * threshold can be entered either as a voltage or as a wattage into the load. The view's
 * dependency properties link the numeric boxes and sliders on one side with a Channels_out object
 * on the other, and setCHData creates that link. Property-changed callbacks keep each voltage and
 * its wattage in step through VptoW and WtoVp, with W = V² / LoadData. When the isSettingPower
 * flag is raised, those derived writes do not feed back into the voltages. In bridge mode the
 * voltage ceilings are doubled and the threshold bindings are rebuilt with a converter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// LimiterCHView.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterCHView : UserControl
    {
        public LimiterCHView()
        {
            InitializeComponent();
            // The XAML bindings resolve against this control's own dependency properties rather
            // than against an external view model.
            DataContext = this;
        }
        /// <summary>
        /// Load value used in every voltage/wattage conversion, 8 by default; setCHData binds it
        /// two-way to the channel.
        /// </summary>
        public static readonly DependencyProperty LoadDataProperty =
            DependencyProperty.Register("LoadData", typeof(double),
            typeof(LimiterCHView), new PropertyMetadata(8D, new PropertyChangedCallback(LoadDataPropertyChanged)));

        public double LoadData
        {
            get { return (double)GetValue(LoadDataProperty); }
            set { SetValue(LoadDataProperty, value); }
        }
        /// <summary>
        /// After the control has loaded, a change of load recomputes both wattages from the
        /// unchanged voltages, RMS first and then peak. For example, 20 V into 8 gives 50 W, and
        /// into 4 gives 100 W. Before Loaded or after Unloaded the wattages are left as they are.
        /// </summary>
        private static void LoadDataPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterCHView lim = obj as LimiterCHView;
            if (lim.isload)
            {
                lim.setPower4V(0);
                lim.setPower4V(1);
            }
        }


        /// <summary>
        /// Peak threshold in volts, 15 by default; changing it runs setPower4V(1).
        /// </summary>
        public static readonly DependencyProperty PeakValueProperty =
            DependencyProperty.Register("PeakValue", typeof(double),
                typeof(LimiterCHView), new PropertyMetadata(15D, new PropertyChangedCallback(ThresholdPropertyChanged)));

        public double PeakValue
        {
            get { return (double)GetValue(PeakValueProperty); }
            set { SetValue(PeakValueProperty, value); }
        }

        public static readonly DependencyProperty PeakKeeptimeProperty =
            DependencyProperty.Register("PeakKeeptime", typeof(double),
                typeof(LimiterCHView), new PropertyMetadata(1D));

        public double PeakKeeptime
        {
            get { return (double)GetValue(PeakKeeptimeProperty); }
            set { SetValue(PeakKeeptimeProperty, value); }
        }

        public static readonly DependencyProperty PeakEndtimeProperty =
            DependencyProperty.Register("PeakEndtime", typeof(double),
                typeof(LimiterCHView), new PropertyMetadata(1D));

        public double PeakEndtime
        {
            get { return (double)GetValue(PeakEndtimeProperty); }
            set { SetValue(PeakEndtimeProperty, value); }
        }

        /// <summary>
        /// RMS threshold in volts, 10 by default; changing it runs setPower4V(0).
        /// </summary>
        public static readonly DependencyProperty RMSValueProperty =
            DependencyProperty.Register("RMSValue", typeof(double),
                typeof(LimiterCHView), new PropertyMetadata(10D, new PropertyChangedCallback(ThresholdPropertyChanged)));

        public double RMSValue
        {
            get { return (double)GetValue(RMSValueProperty); }
            set { SetValue(RMSValueProperty, value); }
        }

        public static readonly DependencyProperty RMSStarttimeProperty =
            DependencyProperty.Register("RMSStarttime", typeof(double),
                typeof(LimiterCHView), new PropertyMetadata(1D));

        public double RMSStarttime
        {
            get { return (double)GetValue(RMSStarttimeProperty); }
            set { SetValue(RMSStarttimeProperty, value); }
        }

        public static readonly DependencyProperty RMSEndtimeProperty =
            DependencyProperty.Register("RMSEndtime", typeof(double),
                typeof(LimiterCHView), new PropertyMetadata(1D));

        public double RMSEndtime
        {
            get { return (double)GetValue(RMSEndtimeProperty); }
            set { SetValue(RMSEndtimeProperty, value); }
        }

        public static readonly DependencyProperty peak_BypassProperty =
            DependencyProperty.Register("peak_Bypass", typeof(bool),
                typeof(LimiterCHView), new PropertyMetadata(false));

        public bool peak_Bypass
        {
            get { return (bool)GetValue(peak_BypassProperty); }
            set { SetValue(peak_BypassProperty, value); }
        }

        public static readonly DependencyProperty RMS_BypassProperty =
            DependencyProperty.Register("RMS_Bypass", typeof(bool),
                typeof(LimiterCHView), new PropertyMetadata(false));

        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }

        public static readonly DependencyProperty RMS_isAutoProperty =
            DependencyProperty.Register("RMS_isAuto", typeof(bool),
                typeof(LimiterCHView), new PropertyMetadata(false));

        public bool RMS_isAuto
        {
            get { return (bool)GetValue(RMS_isAutoProperty); }
            set { SetValue(RMS_isAutoProperty, value); }
        }
        public static readonly DependencyProperty RMSAuto_EnableProperty =
            DependencyProperty.Register("RMSAuto_Enable", typeof(bool),
                typeof(LimiterCHView), new PropertyMetadata(true));

        public bool RMSAuto_Enable
        {
            get { return (bool)GetValue(RMSAuto_EnableProperty); }
            set { SetValue(RMSAuto_EnableProperty, value); }
        }

        /// <summary>
        /// Live channel level, fed one-way from the channel's CHV and passed on to the level meter.
        /// </summary>
        public static readonly DependencyProperty VProperty =
            DependencyProperty.Register("V", typeof(double),
                typeof(LimiterCHView), new UIPropertyMetadata(0D));

        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }
        /// <summary>
        /// Limit value from the channel, shown on sl_Limit through a short animation rather than a
        /// direct binding.
        /// </summary>
        public static readonly DependencyProperty LimitdBProperty =
            DependencyProperty.Register("LimitdB", typeof(double),
                typeof(LimiterCHView), new UIPropertyMetadata(0D, new PropertyChangedCallback(LimitdBPropertyChanged)));

        public double LimitdB
        {
            get { return (double)GetValue(LimitdBProperty); }
            set { SetValue(LimitdBProperty, value); }
        }

        /// <summary>
        /// Peak threshold as wattage; editing it runs setV4Power(1) unless a voltage-to-power
        /// update is already under way.
        /// </summary>
        public static readonly DependencyProperty PeakPowerProperty =
            DependencyProperty.Register("PeakPower", typeof(double),
               typeof(LimiterCHView), new PropertyMetadata(15D, new PropertyChangedCallback(ThresholdPropertyChanged)));

        public double PeakPower
        {
            get { return (double)GetValue(PeakPowerProperty); }
            set { SetValue(PeakPowerProperty, value); }
        }
        public static readonly DependencyProperty RMSPowerProperty =
            DependencyProperty.Register("RMSPower", typeof(double),
               typeof(LimiterCHView), new PropertyMetadata(15D, new PropertyChangedCallback(ThresholdPropertyChanged)));

        public double RMSPower
        {
            get { return (double)GetValue(RMSPowerProperty); }
            set { SetValue(RMSPowerProperty, value); }
        }
        /// <summary>
        /// Animates the slider to the new value over 0.12 s. FillBehavior.HoldEnd keeps the
        /// animated value in force after the animation ends, so the slider shows it instead of its
        /// base value. SnapshotAndReplace starts each new animation from the currently displayed
        /// value, which keeps quick successive updates smooth.
        /// </summary>
        private static void LimitdBPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterCHView lim = obj as LimiterCHView;
            DoubleAnimation anm = new DoubleAnimation();
            anm.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            anm.FillBehavior = FillBehavior.HoldEnd;
            anm.To = lim.LimitdB;
            lim.sl_Limit.BeginAnimation(Slider.ValueProperty, anm, HandoffBehavior.SnapshotAndReplace);
        }
        /// <summary>
        /// Sends a change to the correct direction of conversion. A voltage change recomputes its
        /// wattage, and a wattage change recomputes its voltage. Index 0 means RMS and index 1
        /// means peak throughout.
        /// </summary>
        private static void ThresholdPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterCHView lim = obj as LimiterCHView;
            switch (e.Property.Name)
            {
                case nameof(RMSValue):
                    lim.setPower4V(0);
                    break;
                case nameof(PeakValue):
                    lim.setPower4V(1);
                    break;
                case nameof(RMSPower):
                    lim.setV4Power(0);
                    break;
                case nameof(PeakPower):
                    lim.setV4Power(1);
                    break;
            }
        }

        /// <summary>
        /// Bridge mode for the channel. setCHData binds it only for channels whose TDNums is even,
        /// and any change rebuilds the limits and threshold bindings.
        /// </summary>
        public static readonly DependencyProperty BridgeProperty =
            DependencyProperty.Register("Bridge", typeof(bool),
                typeof(LimiterCHView), new PropertyMetadata(false,new PropertyChangedCallback(BridgePropertyChanged)));
        public bool Bridge
        {
            get { return (bool)GetValue(BridgeProperty); }
            set { SetValue(BridgeProperty, value); }
        }

        private static void BridgePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterCHView lim = obj as LimiterCHView;
            lim.setBinding4Bridge();
        }

        /// <summary>
        /// Channel object that is set by setCHData. While it is null, setBinding4Bridge does
        /// nothing.
        /// </summary>
        Channels_out choutData;
        /// <summary>
        /// Becomes true at Loaded and false at Unloaded, and controls whether a load change
        /// recomputes the wattages.
        /// </summary>
        bool isload = false;
        /// <summary>
        /// Peak and RMS voltage ceilings. The defaults 37 and 34 apply only until setBinding4Bridge
        /// replaces them with the channel's rounded maxima, doubled in bridge mode.
        /// </summary>
        double maxVp = 37;
        double maxVr = 34;
        /// <summary>
        /// InitControlValue has to run before level_binding, because level_binding reads the slider
        /// minimums that InitControlValue sets. isload is set last, so changes to LoadData during
        /// this setup do not trigger a recomputation.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitControlValue();
            Binding_Local();
            level_binding();
            LL_out.IsDisplaydB = true;
            // Both limiter panels are disabled when MaxGain is above 50 or Uesr.IsWhole() is
            // false, unless getDebugNum() returns 1.
            if (QuanJu.Basic1.MaxGain > 50 || !Uesr.IsWhole())
            {
                if (Uesr.getDebugNum() != 1)
                {
                    RMS_limiter.IsEnabled = false;
                    peak_limiter.IsEnabled = false;
                }
            }
            isload = true;
        }
        /// <summary>
        /// Puts the current ceilings and the fixed floors on the numeric boxes and sliders. The
        /// peak floor is 1.4 and the RMS floor is 1.
        /// </summary>
        public void InitControlValue()
        {
            nb_peakThreshold.max = maxVp;
            nb_rmsThreshold.max = maxVr;
            slider_peak.Maximum = maxVp;
            slider_rms.Maximum = maxVr;

            nb_peakThreshold.min = 1.4;
            nb_rmsThreshold.min = 1;
            slider_peak.Minimum = 1.4;
            slider_rms.Minimum = 1;

            nb_rmsThreshold.text.FontSize = 13;
            nb_peakThreshold.text.FontSize = 13;
        }
        /// <summary>
        /// Binds each numeric box two-way to the matching property of this control. As a result,
        /// typing in a box sets the property immediately and starts that property's changed
        /// callback.
        /// </summary>
        public void Binding_Local()
        {
            Binding bindload = new Binding("LoadData");
            bindload.Source = this;
            bindload.Mode = BindingMode.TwoWay;
            bindload.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NumB_Load.SetBinding(Page.NumericBox.numberProperty, bindload);

            Binding bind_pT = new Binding("PeakValue");
            bind_pT.Source = this;
            bind_pT.Mode = BindingMode.TwoWay;
            bind_pT.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_peakThreshold.SetBinding(Page.NumericBox.numberProperty, bind_pT);

            Binding bind_rT = new Binding("RMSValue");
            bind_rT.Source = this;
            bind_rT.Mode = BindingMode.TwoWay;
            bind_rT.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_rmsThreshold.SetBinding(Page.NumericBox.numberProperty, bind_rT);

            Binding bind_rS = new Binding("RMSStarttime");
            bind_rS.Source = this;
            bind_rS.Mode = BindingMode.TwoWay;
            bind_rS.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_rmsAttack.SetBinding(Page.NumericBox.numberProperty, bind_rS);

            Binding bind_pS = new Binding("PeakKeeptime");
            bind_pS.Source = this;
            bind_pS.Mode = BindingMode.TwoWay;
            bind_pS.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_peakKeep.SetBinding(Page.NumericBox.numberProperty, bind_pS);

            Binding bind_pE = new Binding("PeakEndtime");
            bind_pE.Source = this;
            bind_pE.Mode = BindingMode.TwoWay;
            bind_pE.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_peakRelease.SetBinding(Page.NumericBox.numberProperty, bind_pE);

            Binding bind_rE = new Binding("RMSEndtime");
            bind_rE.Source = this;
            bind_rE.Mode = BindingMode.TwoWay;
            bind_rE.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_rmsRelease.SetBinding(Page.NumericBox.numberProperty, bind_rE);

            Binding bind_pP = new Binding("PeakPower");
            bind_pP.Source = this;
            bind_pP.Mode = BindingMode.TwoWay;
            bind_pP.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_peakPower.SetBinding(Page.NumericBox.numberProperty, bind_pP);

            Binding bind_rP = new Binding("RMSPower");
            bind_rP.Source = this;
            bind_rP.Mode = BindingMode.TwoWay;
            bind_rP.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_rmsPower.SetBinding(Page.NumericBox.numberProperty, bind_rP);
        }
        /// <summary>
        /// Passes the floors and ceilings to the level meter LL_out, then feeds it the level, the
        /// bypass flags and both thresholds one-way.
        /// </summary>
        public void level_binding()
        {
            LL_out.setMinNum(slider_rms.Minimum,slider_peak.Minimum);
            LL_out.MaxRMS = maxVr;
            LL_out.MaxPeak = maxVp;
           
            Binding bind_v = new Binding("V");
            bind_v.Source = this;
            bind_v.Mode = BindingMode.OneWay;
            bind_v.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LL_out.SetBinding(LimiterLevel.VProperty, bind_v);

            Binding bind_rb = new Binding("RMS_Bypass");
            bind_rb.Source = this;
            bind_rb.Mode = BindingMode.OneWay;
            bind_rb.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LL_out.SetBinding(LimiterLevel.RMS_BypassProperty, bind_rb);

            Binding bind_pb = new Binding("peak_Bypass");
            bind_pb.Source = this;
            bind_pb.Mode = BindingMode.OneWay;
            bind_pb.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LL_out.SetBinding(LimiterLevel.peak_BypassProperty, bind_pb);

            Binding bind_rV = new Binding("RMSValue");
            bind_rV.Source = this;
            bind_rV.Mode = BindingMode.OneWay;
            bind_rV.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LL_out.SetBinding(LimiterLevel.RMSValueProperty, bind_rV);

            Binding bind_pV = new Binding("PeakValue");
            bind_pV.Source = this;
            bind_pV.Mode = BindingMode.OneWay;
            bind_pV.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LL_out.SetBinding(LimiterLevel.PeakValueProperty, bind_pV);
        }
        /// <summary>
        /// Turns a dB value into a voltage as 10^(dB/20), rounded to one decimal. For example, 20
        /// dB gives 10.0 and 6 dB gives 1.995, which rounds to 2.0.
        /// </summary>
        public double dBtoVp(double dB)
        {
            return Math.Round(Math.Pow(10, dB / 20), 1);
        }

        /// <summary>
        /// Wattage from voltage into the load, V² / LoadData, rounded to whole watts with a floor
        /// of 1. For example, 20 V into 8 gives 50 W. 2 V gives 0.5, which rounds to 0 and is
        /// raised to 1. A voltage below 1 returns 1 without using the load at all.
        /// </summary>
        double VptoW(double v)
        {
            if (v < 1)
            {
                return 1;
            }
            double w = Math.Round(Math.Pow(v, 2) / LoadData, 0);
            if (w < 1)
            {
                w = 1;
            }
            return w;
        }
        /// <summary>
        /// Voltage from wattage, sqrt(W × LoadData), rounded to two decimals with a floor of 1. For
        /// example, 50 W into 8 gives 20 V, and 0 W gives 1.
        /// </summary>
        public double WtoVp(double w)
        {
            double v = Math.Round(Math.Sqrt(w * LoadData), 2);
            if (v < 1)
            {
                v = 1;
            }
            return v;
        }

        /// <summary>
        /// From here on, changes to the load no longer recompute the wattages until the control is
        /// loaded again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isload = false;
        }

        /// <summary>
        /// Each checkbox's Tag follows the "Disable" or "Enable" resource according to its checked
        /// state.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ck.SetResourceReference(TagProperty, "Disable");
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ck.SetResourceReference(TagProperty, "Enable");
        }
        /// <summary>
        /// Integer division makes each standard wheel notch (Delta ±120) move the slider by 1. A
        /// Delta of 240 moves it by 2, and a Delta below 120 moves it by 0. The result is clamped
        /// to the slider's range.
        /// </summary>
        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sl = sender as Slider;
            double num = sl.Value;
            num += e.Delta / 120;
            if (num > sl.Maximum)
            {
                num = sl.Maximum;
            }
            else if (num < sl.Minimum)
            {
                num = sl.Minimum;
            }
            sl.Value = num;
        }
        /// <summary>
        /// Stays raised for the whole of setPower4V. When setPower4V writes RMSPower or PeakPower,
        /// the callbacks this starts reach setV4Power, and setV4Power returns early while the flag
        /// is up.
        /// </summary>
        bool isSettingPower = false;
        /// <summary>
        /// Works out a wattage from a voltage and can also change the other threshold. The entry
        /// value of the flag is restored instead of a plain false, so a nested call leaves the flag
        /// raised for its caller. Example with load 8, RMS 12 and peak 15: 12 is above 15/1.414,
        /// about 10.61, so peak becomes 16.97. That change runs a nested setPower4V(1), which sets
        /// PeakPower to 36 W. Back in the outer call, RMSPower becomes 18 W.
        /// </summary>
        private void setPower4V(int index)
        {
            bool wasSettingPower = isSettingPower;
            isSettingPower = true;
            switch (index)
            {
                case 0:
                    // An RMS voltage of 0.7 or less leaves the wattage and the peak value
                    // unchanged.
                    if (RMSValue <= 0.7)
                    {
                        break;
                    }
                    // Except when Uesr.IsLF_Software() is true, peak is kept at no less than RMS ×
                    // 1.414 and is capped at maxVp.
                    if (!Uesr.IsLF_Software())
                    {
                        if (RMSValue > PeakValue / 1.414)
                        {
                            double peaknum = Math.Round(RMSValue * 1.414, 2);
                            if (peaknum > maxVp)
                            {
                                peaknum = maxVp;
                            }
                            PeakValue = peaknum;
                        }
                    }
                    RMSPower = VptoW(RMSValue);
                    break;
                case 1:
                    // A peak voltage of 1 or less leaves the wattage and the RMS value unchanged.
                    if (PeakValue <= 1)
                    {
                        break;
                    }
                    // Except when Uesr.IsLF_Software() is true, a peak below RMS × 1.414 lowers
                    // RMS to peak / 1.414, kept within 1 and maxVr.
                    if (!Uesr.IsLF_Software())
                    {
                        if (PeakValue < RMSValue * 1.414)
                        {
                            double rms = Math.Round(PeakValue / 1.414, 2);
                            if (rms < 1)
                            {
                                rms = 1;
                            }
                            else if (rms > maxVr)
                            {
                                rms = maxVr;
                            }
                            RMSValue = rms;
                        }
                    }
                    PeakPower = VptoW(PeakValue);
                    break;
            }
            isSettingPower = wasSettingPower;
        }

        /// <summary>
        /// Works out a voltage from an edited wattage and clamps it: RMS to 1..maxVr and peak to
        /// 1.414..maxVp. The guard keeps a rounded wattage from being turned back into a voltage
        /// that differs from the one typed. For example, 10.5 V into 8 gives 14 W, and sqrt(14 × 8)
        /// would give 10.58 V. Writing the voltage here starts setPower4V again, which recomputes
        /// the wattage from the clamped voltage.
        /// </summary>
        private void setV4Power(int index)
        {
            if (isSettingPower)
            {
                return;
            }
            double a = 0;
            switch (index)
            {
                case 0:
                    a = WtoVp(RMSPower);
                    if (a > maxVr)
                    {
                        a = maxVr;
                    }
                    else if (a < 1)
                    {
                        a = 1;
                    }
                    RMSValue = a;
                    break;
                case 1:
                    a = WtoVp(PeakPower);
                    if (a > maxVp)
                    {
                        a = maxVp;
                    }
                    else if (a < 1.414)
                    {
                        a = 1.414;
                    }
                    PeakValue = a;
                        break;
            }
        }
        /// <summary>
        /// True only when the two voltages differ by strictly less than 0.01.
        /// </summary>
        public bool equalsVp(double a, double b)
        {
            bool ok = false;
            if (a + 0.01 > b && a - 0.01 < b)
            {
                ok = true;
            }
            return ok;
        }

        /// <summary>
        /// Links this view to a channel. choutData is assigned first so that a Bridge callback
        /// started by the bindings below can already use it. The time and load bindings use a Delay
        /// of 50 ms, so edits are written back to the channel only after input pauses for that
        /// long.
        /// </summary>
        public void setCHData(Channels_out chData)
        {
            choutData = chData;
            Binding bind_Load = new Binding("LoadData");
            bind_Load.Source = chData;
            bind_Load.Mode = BindingMode.TwoWay;
            bind_Load.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_Load.Delay = 50;
            SetBinding(LoadDataProperty, bind_Load);

            Binding bind_p_st = new Binding("Peak_KeepTime");
            bind_p_st.Source = chData;
            bind_p_st.Mode = BindingMode.TwoWay;
            bind_p_st.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_p_st.Delay = 50;
            SetBinding(PeakKeeptimeProperty, bind_p_st);

            Binding bind_p_et = new Binding("Peak_endTime");
            bind_p_et.Source = chData;
            bind_p_et.Mode = BindingMode.TwoWay;
            bind_p_et.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_p_et.Delay = 50;
            SetBinding(PeakEndtimeProperty, bind_p_et);

            Binding bind_r_st = new Binding("RMS_StartTime");
            bind_r_st.Source = chData;
            bind_r_st.Mode = BindingMode.TwoWay;
            bind_r_st.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_r_st.Delay = 50;
            SetBinding(RMSStarttimeProperty, bind_r_st);

            Binding bind_r_et = new Binding("RMS_endTime");
            bind_r_et.Source = chData;
            bind_r_et.Mode = BindingMode.TwoWay;
            bind_r_et.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_r_et.Delay = 50;
            SetBinding(RMSEndtimeProperty, bind_r_et);

            Binding bind_p_b = new Binding("Peak_Bypass");
            bind_p_b.Source = chData;
            bind_p_b.Mode = BindingMode.TwoWay;
            bind_p_b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(peak_BypassProperty, bind_p_b);

            Binding bind_r_b = new Binding("RMS_Bypass");
            bind_r_b.Source = chData;
            bind_r_b.Mode = BindingMode.TwoWay;
            bind_r_b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(RMS_BypassProperty, bind_r_b);

            Binding bind_r_a = new Binding("RMS_Auto");
            bind_r_a.Source = chData;
            bind_r_a.Mode = BindingMode.TwoWay;
            bind_r_a.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(RMS_isAutoProperty, bind_r_a);

            // Level and limit come from the channel one-way only; this view never writes them
            // back.
            Binding bind_limit = new Binding("CHV");
            bind_limit.Source = chData;
            bind_limit.Mode = BindingMode.OneWay;
            bind_limit.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(VProperty, bind_limit);

            Binding bind_dB = new Binding("LimitdB");
            bind_dB.Source = chData;
            bind_dB.Mode = BindingMode.OneWay;
            bind_dB.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(LimitdBProperty, bind_dB);

            // Only channels whose TDNums is even get a Bridge binding. When IsIAG_Software() and
            // IsFlow("B") are both true it comes from CPCR through IsModeBridge; otherwise it
            // comes from bridgeOut.
            if (chData.TDNums % 2 == 0)
            {
                if (Uesr.IsIAG_Software() && Uesr.IsFlow("B"))
                {
                    Binding bind_bridge = new Binding("CPCR");
                    bind_bridge.Source = chData;
                    bind_bridge.Mode = BindingMode.OneWay;
                    bind_bridge.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    bind_bridge.Converter = new IsModeBridge();
                    SetBinding(BridgeProperty, bind_bridge);
                }
                else
                {
                    Binding bind_bridge = new Binding("bridgeOut");
                    bind_bridge.Source = chData;
                    bind_bridge.Mode = BindingMode.OneWay;
                    bind_bridge.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    SetBinding(BridgeProperty, bind_bridge);
                }
            }
            // Called directly because the Bridge callback runs only when the value changes.
            // Channels left at false, or with no Bridge binding, would otherwise never get their
            // channel maxima and threshold bindings.
            setBinding4Bridge();
        }
        /// <summary>
        /// Sets the ceilings from the channel's rounded maxima and doubles them in bridge mode. For
        /// example, a peak_max of 37.04 gives 37.0, or 74.0 when bridged. The two threshold
        /// bindings are then rebuilt so that the converter matches the current mode, and SetBinding
        /// replaces any earlier binding on the same property.
        /// </summary>
        private void setBinding4Bridge()
        {
            if (choutData == null)
            {
                return;
            }
            maxVp = Math.Round(choutData.peak_max, 1);
            maxVr = Math.Round(choutData.RMS_max, 1);
            if (Bridge)
            {
                maxVp *= 2;
                maxVr *= 2;
            }
            nb_peakThreshold.max = maxVp;
            nb_rmsThreshold.max = maxVr;
            slider_peak.Maximum = maxVp;
            slider_rms.Maximum = maxVr;
            Binding bind_Pv = new Binding("Peak_Value");
            bind_Pv.Source = choutData;
            bind_Pv.Mode = BindingMode.TwoWay;
            bind_Pv.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The peak threshold writes back after 100 ms and the RMS threshold after 50 ms.
            bind_Pv.Delay = 100;
            if (Bridge)
            {
                bind_Pv.Converter = new convert_Expand2();
            }
            SetBinding(PeakValueProperty, bind_Pv);

            Binding bind_Rv = new Binding("RMS_Value");
            bind_Rv.Source = choutData;
            bind_Rv.Mode = BindingMode.TwoWay;
            bind_Rv.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_Rv.Delay = 50;
            if (Bridge)
            {
                bind_Rv.Converter = new convert_Expand2();
            }
            SetBinding(RMSValueProperty, bind_Rv);
        }
    }
}
