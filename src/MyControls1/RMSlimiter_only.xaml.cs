/*
 * Shows an RMS limiter panel whose level, start time, end time and bypass flag are dependency
 * properties on the control itself, and the control is its own DataContext. On Loaded,
 * InitControlValue sets the range of the level box and its slider. That range comes from maxVrms,
 * or is a fixed -12 to 12 dBV when IsDevice_g is true. BD1_2 then binds the three numeric boxes
 * two-way to the properties. setMAX and IsDevice_g only take effect if they are set before Loaded,
 * because the range is read only there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// RMSlimiter_only.xaml 的交互逻辑
    /// </summary>
    public partial class RMSlimiter_only : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Defaults are level 10, start and end time 1, and bypass false.
        /// </summary>
        public static readonly DependencyProperty RMS_ValueProperty = DependencyProperty.Register("RMS_Value",
        typeof(double), typeof(RMSlimiter_only),
        new PropertyMetadata(10.0));
        public static readonly DependencyProperty RMS_StartTimeProperty = DependencyProperty.Register("RMS_StartTime",
        typeof(double), typeof(RMSlimiter_only),
        new PropertyMetadata(1.0));
        public static readonly DependencyProperty RMS_EndtimeProperty =DependencyProperty.Register("RMS_Endtime",
        typeof(double), typeof(RMSlimiter_only),
        new PropertyMetadata(1.0));
        public static readonly DependencyProperty RMS_BypassProperty = DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(RMSlimiter_only), new PropertyMetadata(false));
        
        private bool isload;
        private QuanJu quanju = new QuanJu();
        /// <summary>
        /// Upper limit for the level box and slider. It is 37 unless setMAX changes it, and it is
        /// forced to 12 in device mode.
        /// </summary>
        private double maxVrms = 37;
        /// <summary>
        /// Chosen through IsDevice_g and read only in InitControlValue.
        /// </summary>
        private bool isDevice_g = false;

        public RMSlimiter_only()//初始化
        {
            InitializeComponent();
            // Makes the control its own binding source, so bindings by property name resolve to
            // the dependency properties below.
            this.DataContext = this;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)//用户控制文件加载
        {
            // Runs on each Loaded event, so putting the control back into the tree reapplies the
            // range and recreates the bindings.
            InitControlValue();
            BD1_2();//双向绑定
            isload = true;
        }

        /// <summary>
        /// Only stores the limit; it reaches the controls on the next InitControlValue call, which
        /// Loaded makes.
        /// </summary>
        public void setMAX(double MaxV)
        {
            maxVrms = MaxV;
        }

        public void InitControlValue()//初始化控制值
        {
            // Lower bound is 1 by default and -12 in device mode, where the unit is dBV and the
            // value may be negative.
            double n = 1;
            if (isDevice_g)
            {
                // Overrides any value given through setMAX.
                maxVrms = 12;
                n = -12;
                RMS_num.danwei = "dBV";
            }
            RMS_num.max = maxVrms;
            slider_RMS.Maximum = 1*maxVrms;
            RMS_num.min = n;
            slider_RMS.Minimum = n;
        }



        public void BD1_2()//双向绑定 控件与k值
        {
            // Each binding is two-way with a PropertyChanged trigger, so an edit in a box updates
            // the property at once, and code that sets the property updates the box.
            Binding R_0 = new Binding("RMS_Value");
            R_0.Source = this;
            R_0.Mode = BindingMode.TwoWay;
            R_0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RMS_num.SetBinding(Page.NumericBox.numberProperty, R_0);

            Binding R_1 = new Binding("RMS_StartTime");
            R_1.Source = this;
            R_1.Mode = BindingMode.TwoWay;
            R_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RMS_start_num.SetBinding(Page.NumericBox.numberProperty, R_1);

            Binding R_2 = new Binding("RMS_Endtime");
            R_2.Source = this;
            R_2.Mode = BindingMode.TwoWay;
            R_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RMS_end_num.SetBinding(Page.NumericBox.numberProperty, R_2);
        }

        /// <summary>
        /// 根据当前DB计算对应的Vp
        /// </summary>
        /// <param name="dB">DB</param>
        /// <returns></returns>
        public double dBtoVp(double dB)
        {
            // Converts decibels to a linear ratio, 10^(dB/20), rounded to two decimals; 20 dB
            // gives 10.00 and 6 dB gives 1.9953, which becomes 2.00.
            return Math.Round(Math.Pow(10, dB / 20), 2);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isload = false;
        }

        #region checkbox
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            // Points Tag at the resource keyed Disable as a dynamic reference, so Tag follows
            // later changes to that resource; unchecking switches it to Enable.
            ck.SetResourceReference(Button.TagProperty, "Disable");
        }
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ck.SetResourceReference(Button.TagProperty, "Enable");
        }
        #endregion

        #region slider

        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            // Delta is an int, so Delta / 120 is integer division: one notch up (120) adds 0.1 and
            // one notch down subtracts 0.1. The result is clamped to the slider range before it is
            // written back.
            double v = slider.Value;
            /*
             * (Angular-Radix)/120
             * 120：鼠标滚动一下，delta加减120
             * Angular(-)：鼠标向下滚动时，delta为-120
             * Angular(+)：鼠标向上滚动时，delta为120
             */
            v += e.Delta / 120 *0.1;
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
        #endregion


        #region 依赖属性


        /// <summary>
        /// Plain CLR property, not a dependency property. It must be set before Loaded to switch
        /// InitControlValue to the dBV range.
        /// </summary>
        public bool IsDevice_g
        {
            set
            {
                isDevice_g = value;
            }
            get
            {
                return isDevice_g;
            }
        }
        public double RMS_Value
        {
            get { return (double)GetValue(RMS_ValueProperty); }
            set { SetValue(RMS_ValueProperty, value); }
        }
        public double RMS_StartTime
        {
            get { return (double)GetValue(RMS_StartTimeProperty); }
            set { SetValue(RMS_StartTimeProperty, value); }
        }
        public double RMS_Endtime
        {
            get { return (double)GetValue(RMS_EndtimeProperty); }
            set { SetValue(RMS_EndtimeProperty, value); }
        }
        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }
        #endregion

    }
}
