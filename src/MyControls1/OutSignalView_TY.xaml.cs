/*
 * A WPF user control that shows one amplifier output channel: its voltage as an animated level
 * slider in decibels below a ceiling, status lamps lit from the State, CPCR and Bridge values, a
 * highlight on a linked mute, and an optional load or damping reading. Setting V calls
 * VPropertyChanged, which calls startAnimation; that uses the maxdB ceiling set by setMaxV, so
 * setMaxV should run before readings arrive or the default ceiling applies. State, CPCR, Bridge,
 * IsMuteLink and IsHasBridge all share MyPropertyChanged, which switches on the property name.
 * showCHLoad and showCHDamp bind Load to a channel object. convert0Str shows a double zero as
 * "---".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// OutSignalView_TY.xaml 的交互逻辑
    /// </summary>
    public partial class OutSignalView_TY : UserControl
    {
        // 静音联动 (Main_GainView binds link{n}.out_mute)
        public static readonly DependencyProperty IsMuteLinkProperty = DependencyProperty.Register("IsMuteLink", typeof(bool), typeof(OutSignalView_TY), new PropertyMetadata(false, MyPropertyChanged));
        /// <summary>
        /// No change callback is registered here, so setting isMute runs no code in this class; any
        /// effect comes through bindings.
        /// </summary>
        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register("isMute", typeof(bool), typeof(OutSignalView_TY),
                        new UIPropertyMetadata(false));
        public static readonly DependencyProperty MuteEnabledProperty = DependencyProperty.Register("MuteEnabled", typeof(bool), typeof(OutSignalView_TY),
                new UIPropertyMetadata(true));

        /// <summary>
        /// The callback fires only when V actually changes, so the 0.001 default by itself never
        /// starts an animation.
        /// </summary>
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(OutSignalView_TY),
                        new UIPropertyMetadata(0.001, VPropertyChanged));
        public static readonly DependencyProperty AProperty = DependencyProperty.Register("A", typeof(double), typeof(OutSignalView_TY),
                new UIPropertyMetadata(0.0));
        /// <summary>
        /// Load has no callback; it is filled by the binding that showCHLoad or showCHDamp
        /// installs.
        /// </summary>
        public static readonly DependencyProperty LoadProperty = DependencyProperty.Register("Load", typeof(double), typeof(OutSignalView_TY),
                        new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty TProperty = DependencyProperty.Register("T", typeof(double), typeof(OutSignalView_TY),
        new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(OutSignalView_TY),
                new UIPropertyMetadata(0, MyPropertyChanged));

        public static readonly DependencyProperty OutNameProperty = DependencyProperty.Register("OutName", typeof(string), typeof(OutSignalView_TY),
                new UIPropertyMetadata("Output"));

        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName", typeof(string), typeof(OutSignalView_TY),
                new UIPropertyMetadata(""));
        /// <summary>
        /// Max is separate from the maxdB field; only setMaxV changes the slider ceiling.
        /// </summary>
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(double), typeof(OutSignalView_TY),
                new UIPropertyMetadata(18.0));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(OutSignalView_TY),
                new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty VolEnabledProperty = DependencyProperty.Register("VolEnabled", typeof(bool), typeof(OutSignalView_TY),
                new UIPropertyMetadata(true));

        /// <summary>
        /// Any nonzero byte lights the Hi-Z lamp, whichever bit is set.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty = DependencyProperty.Register("CPCR", typeof(byte), typeof(OutSignalView_TY),
                new PropertyMetadata((byte)0, MyPropertyChanged));
        public static readonly DependencyProperty BridgeProperty = DependencyProperty.Register("Bridge", typeof(bool), typeof(OutSignalView_TY),
                new PropertyMetadata(false, MyPropertyChanged));
        /// <summary>
        /// MyPropertyChanged has no case for IsHasBridge, so changing it does nothing until Bridge
        /// next changes.
        /// </summary>
        public static readonly DependencyProperty IsHasBridgeProperty = DependencyProperty.Register("IsHasBridge", typeof(bool), typeof(OutSignalView_TY),
                new PropertyMetadata(false, MyPropertyChanged));

        /// <summary>
        /// The ceiling in dB that maps to slider value 0; it stays at this default until setMaxV is
        /// called.
        /// </summary>
        double maxdB = 38;
        /// <summary>
        /// 构造方法
        /// </summary>
        public OutSignalView_TY()
        {
            InitializeComponent();
            // Bindings without an explicit source resolve against the control's own dependency
            // properties. This also applies to bindings that a parent places on this control
            // without a Source or ElementName.
            this.DataContext = this;
        }

        /// <summary>
        /// Write-only switch; Collapsed also frees the label's layout space, unlike Hidden.
        /// </summary>
        public bool HasLimit
        {
            set
            {//设置是否支持 limit
                la_Limit.Visibility = value == true ? Visibility.Visible : Visibility.Collapsed;
            }
        }



        /// <summary>
        /// 静音
        /// </summary>
        public bool isMute
        {
            get { return (bool)this.GetValue(isMuteProperty); }
            set { this.SetValue(isMuteProperty, value); }
        }


        /// <summary>
        /// 静音允许修改
        /// </summary>
        public bool MuteEnabled
        {
            get { return (bool)this.GetValue(MuteEnabledProperty); }
            set { this.SetValue(MuteEnabledProperty, value); }
        }

        /// <summary>
        /// 电压值
        /// </summary>
        public double V
        {
            get { return (double)this.GetValue(VProperty); }
            set { this.SetValue(VProperty, value); }
        }
        /// <summary>
        /// 电流值
        /// </summary>
        public double A
        {
            get { return (double)this.GetValue(AProperty); }
            set { this.SetValue(AProperty, value); }
        }
        /// <summary>
        /// 负载
        /// </summary>
        public double Load
        {
            get { return (double)this.GetValue(LoadProperty); }
            set { this.SetValue(LoadProperty, value); }
        }
        /// <summary>
        /// 温度值
        /// </summary>
        public double T
        {
            get { return (double)this.GetValue(TProperty); }
            set { this.SetValue(TProperty, value); }
        }
        /// <summary>
        /// 状态值
        /// </summary>
        public int State
        {
            get { return (int)this.GetValue(StateProperty); }
            set { this.SetValue(StateProperty, value); }
        }
        /// <summary>
        /// 输出名称
        /// </summary>
        public string OutName
        {
            get { return (string)this.GetValue(OutNameProperty); }
            set { this.SetValue(OutNameProperty, value); }
        }

        /// <summary>
        /// 自定义输出名称
        /// </summary>
        public string CustomName
        {
            get { return (string)this.GetValue(CustomNameProperty); }
            set { this.SetValue(CustomNameProperty, value); }
        }

        /// <summary>
        /// 输出最大值
        /// </summary>
        public double Max
        {
            get { return (double)this.GetValue(MaxProperty); }
            set { this.SetValue(MaxProperty, value); }
        }
        /// <summary>
        /// 输出值
        /// </summary>
        public double Value
        {
            get { return (double)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// 音量允许修改
        /// </summary>
        public bool VolEnabled
        {
            get { return (bool)this.GetValue(VolEnabledProperty); }
            set { this.SetValue(VolEnabledProperty, value); }
        }
        /// <summary>
        /// CPCR 慢：Bit0 ， 快：Bit2 
        /// </summary>
        public byte CPCR
        {
            get { return (byte)this.GetValue(CPCRProperty); }
            set { this.SetValue(CPCRProperty, value); }
        }

        /// <summary>
        /// When IsHasBridge is true, setting Bridge to true dims the control and blocks mute
        /// clicks.
        /// </summary>
        public bool Bridge
        {
            get { return (bool)this.GetValue(BridgeProperty); }
            set { this.SetValue(BridgeProperty, value); }
        }
        public bool IsHasBridge
        {
            get { return (bool)this.GetValue(IsHasBridgeProperty); }
            set { this.SetValue(IsHasBridgeProperty, value); }
        }



        // 声明路由事件
        public static readonly RoutedEvent CustomNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent(
            "CustomNameMouseLeftDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OutSignalView_TY));
        // 提供 CLR 事件包装
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            // The event bubbles, so any ancestor can handle it with AddHandler without a reference
            // to this control.
            add { this.AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { this.RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }
        // 为引发路由事件创建事件的引发方法
        private void Raise_CustomNameMouseLeftDownEvent(object Soure)
        {
            // 创建需要 Raise 的 routed event 的事件参数
            RoutedEventArgs newEventArgs = new RoutedEventArgs(OutSignalView_TY.CustomNameMouseLeftDownEvent,Soure);
            // Raise 事件
            this.RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// 设置最大输出
        /// </summary>
        /// <param name="maxV"></param>
        public void setMaxV(double maxV)
        {
            // Values below 1 and NaN are clamped to 1, giving maxdB = 0 and avoiding the log of
            // zero or a negative number. For example, maxV = 100 gives 40 dB.
            if (maxV < 1 || double.IsNaN(maxV))
            {
                maxV = 1;
            }

            maxdB = Math.Log10(maxV) * 20;

            // Re-runs the animation so the current V is rescaled against the new ceiling at once.
            startAnimation();
        }


        /// <summary>
        /// 开始进度条动画
        /// </summary>
        private void startAnimation()
        {
            // The label shows V to one decimal, e.g. 12.34 is shown as 12.3, while the slider uses
            // the unrounded value.
            la_V.Content = Math.Round(this.V,1);

            DoubleAnimation da_t = new DoubleAnimation();  //动画
            da_t.Duration = new Duration(TimeSpan.FromSeconds(0.12));  //动画时长
            // HoldEnd keeps the slider at the target after 0.12 s. Because of this, a direct set
            // of sl_ani.Value stays hidden while the animation holds.
            da_t.FillBehavior = FillBehavior.HoldEnd;     //动画播出后的最终状态，继续保留维持最后的状态
            // The guard avoids Log10 of zero or a negative number, which would be negative
            // infinity or NaN. Small positive values can still fall below the -40 floor: V = 0.001
            // with maxdB 38 gives -60 - 38 = -98. V = 10 gives 20 - 38 = -18.
            if (this.V > 0)
            {
                da_t.To = Math.Log10(V) * 20 - maxdB;
            }
            else
            {
                da_t.To = -40;
            }

            // SnapshotAndReplace starts from the current animated value and drops any running
            // animation, so rapid V updates glide instead of jumping or queueing.
            this.sl_ani.BeginAnimation(Slider.ValueProperty, da_t, HandoffBehavior.SnapshotAndReplace);

        }


        /// <summary>
        /// 电压值变动，进度条也跟着变动
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only on this type, so obj is always an OutSignalView_TY
            // here.
            OutSignalView_TY s = obj as OutSignalView_TY;
            s.startAnimation();
        }

        private void CustomName_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The control itself, not the clicked element, is passed as the event source.
            this.Raise_CustomNameMouseLeftDownEvent(this);
        }

        /// <summary>
        /// 状态值、CPCR、Bridge和静音联动变化
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OutSignalView_TY s = obj as OutSignalView_TY;

            // Dispatch is by the registered name strings, so renaming a dependency property means
            // updating these case labels.
            switch (e.Property.Name)
            {
                case "State":
                    s.setState();
                    break;
                case "CPCR":
                    s.setCPCRState();
                    break;
                case "Bridge":
                    s.setBridgeState();
                    break;
                case "IsMuteLink":
                    // The same mark as OutSignalView: a light blue behind a linked mute.
                    s.cb_mute.Background = (bool)e.NewValue ? new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#4D219CF1")) : null;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 根据状态值更改背光颜色
        /// </summary>
        void setState()
        {
            // All seven status lamps are dimmed first, so at most one of them is lit after the
            // switch; Bridged and Hi-Z are left alone.
            SCB_Fault.Opacity = 0.1;
            SCB_Open.Opacity = 0.1;
            SCB_Load.Opacity = 0.1;
            SCB_Clip.Opacity = 0.1;
            SCB_Temp.Opacity = 0.1;
            SCB_Standby.Opacity = 0.1;
            SCB_Limit.Opacity = 0.1;

            // Values 2, 6 and 7 share the fault lamp. Values 0, 8 and any unlisted value leave
            // every lamp dim.
            switch (State)
            {
                case 2:
                case 6:
                case 7://故障
                    SCB_Fault.Opacity = 1;
                    break;
                case 3://开路
                    SCB_Open.Opacity = 1;
                    break;
                case 4://负载
                    SCB_Load.Opacity = 1;
                    break;
                case 5://削波
                    SCB_Clip.Opacity = 1;
                    break;
                case 10://限制
                    SCB_Limit.Opacity = 1;
                    break;
                case 9://温度
                    SCB_Temp.Opacity = 1;
                    break;
                case 1://待机
                    SCB_Standby.Opacity = 1;
                    break;
                default:
                    break;
            }
            // Clip (5) and limit (10) set the slider Tag to "0", and every other state clears it.
            // Nothing in this class reads the Tag back.
            if (State == 5 || State == 10)
            {
                this.sl_ani.Tag = "0";
            }
            else
            {
                this.sl_ani.Tag = "";
            }
        }


        /// <summary>
        /// 根据Bridge值更改背光颜色
        /// </summary>
        void setBridgeState()
        {
            // The Bridged lamp follows Bridge whether or not the channel supports bridging.
            SCB_Bridged.Opacity = Bridge ? 1 : 0.1;

            // Without bridge support, Bridge only lights the lamp and never locks the control.
            if (IsHasBridge)
            {
                this.setHitTestVisible(!Bridge);
            }
        }

        /// <summary>
        /// 根据CPCR值更改背光颜色
        /// </summary>
        void setCPCRState()
        {
            // Any nonzero CPCR lights the lamp, e.g. 1 (Bit0) and 4 (Bit2) both do.
            SCB_Hi_Z.Opacity = this.CPCR > 0 ? 1 : 0.1;

        }



        /// <summary>
        /// 负载值显示
        /// </summary>
        void setLoadStr()
        {

            // Nothing is done while the load label is collapsed, i.e. before showCHLoad or
            // showCHDamp has made it visible.
            if (this.la_load.Visibility == System.Windows.Visibility.Collapsed)
            {
                return;
            }

            // Zero or negative shows "---"; a positive value shows its default string, e.g. 8
            // shows "8".
            if (this.Load <= 0)
            {
                la_load.Content = "---";
            }
            else
            {
                la_load.Content = "" + this.Load;
            }


        }


        /// <summary>
        /// 设置ACTIVE模式 隐藏T Bridge Hi-Z
        /// </summary>
        public void setActiveMode()
        {
            // Hidden keeps each label's layout space, so the remaining columns do not shift.
            la_Bridge.Visibility = System.Windows.Visibility.Hidden;
            la_Hi_Z.Visibility = System.Windows.Visibility.Hidden;
            la_T.Visibility = System.Windows.Visibility.Hidden;

            // The T label must also lose its binding, or later T updates would overwrite the
            // "---".
            this.setNoneT();
        }
        /// <summary>
        /// 设置LIMIT模式 隐藏其他状态 Bridge Hi-Z
        /// </summary>
        public void setOnlyLimit()
        {
            // Only the limit lamp stays visible among the status lamps.
            la_fault.Visibility = System.Windows.Visibility.Hidden;
            la_stateload.Visibility = System.Windows.Visibility.Hidden;
            la_open.Visibility = System.Windows.Visibility.Hidden;
            la_temp.Visibility = System.Windows.Visibility.Hidden;
            la_standby.Visibility = System.Windows.Visibility.Hidden;

            la_Bridge.Visibility = System.Windows.Visibility.Hidden;
            la_Hi_Z.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// 桥联时禁止操作
        /// </summary>
        /// <param name="b"></param>
        void setHitTestVisible(bool b)
        {
            // Only the mute checkbox stops taking clicks, while the whole control is dimmed to 0.6
            // opacity.
            cb_mute.IsHitTestVisible = b;

            if (b)
            {
                this.Opacity =1;
            }
            else
            {
                this.Opacity = 0.6;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 设置T为空
        /// </summary>
        public void setNoneT()
        {
            // Removes every binding on la_T, so later T changes no longer reach it; showing T
            // again needs a new binding.
            BindingOperations.ClearAllBindings(la_T);
            this.la_T.Content = "---";
        }


        
        /// <summary>
        /// Binds Load one-way to the channel's CHZ property. Any previous binding on Load is
        /// replaced, so whichever of showCHLoad or showCHDamp runs last decides what the label
        /// shows.
        /// </summary>
        public void showCHLoad(上位机控制程序1.Variable.Channels_out chData)
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("CHZ");
            binding.Source = chData;
            binding.Mode = System.Windows.Data.BindingMode.OneWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(LoadProperty, binding);
            this.la_load.Visibility = System.Windows.Visibility.Visible;

        }



        /// <summary>
        /// Same as showCHLoad but reads CHdamp, replacing any load binding already on Load.
        /// </summary>
        public void showCHDamp(上位机控制程序1.Variable.Channels_out chData)
        {
  
                System.Windows.Data.Binding binding = new System.Windows.Data.Binding("CHdamp");
                binding.Source = chData;
                binding.Mode = System.Windows.Data.BindingMode.OneWay;
                binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
                this.SetBinding(LoadProperty, binding);
                this.la_load.Visibility = System.Windows.Visibility.Visible;
     
        }
    }

    /// <summary>
    /// Only a boxed double equal to 0.0 becomes "---". A boxed int 0 does not match, because Equals
    /// compares type too, and all other values pass through unchanged.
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

        /// <summary>
        /// Throws, so the converter fits one-way bindings only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
