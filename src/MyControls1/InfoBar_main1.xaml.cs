/*
 * Implements the main window's info bar, bound to a QuanJu instance. It shares its rename, IP
 * editing and power label logic with InfoBar, with extra flow rules. On load, FanPercent is bound
 * one-way to Basic.FanPercent, so each change drives FanAnimation. Each visibility change
 * re-evaluates the IP edit highlight, the temperature text, the power supply button and
 * auto-standby tip, and the fan icon. A preview mouse handler on cb_sock asks for a password
 * before letting the first click through.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyControls1
{ /// <summary>
  /// InfoBar_main1.xaml 的交互逻辑
  /// </summary>
    public partial class InfoBar_main1 : UserControl
    {
        private QuanJu quanju = new QuanJu();
        /// <summary>
        /// 所在窗口 (ControlWindow.xaml sets "ContrlWindow")
        /// </summary>
        public string CurrentPage { get; set; }
        public InfoBar_main1()
        {
            InitializeComponent();
            // XAML binds against the QuanJu instance, not against this control.
            this.DataContext = quanju;
            
          
        }
        // Using a DependencyProperty as the backing store for FanPercent.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FanPercentProperty =
            DependencyProperty.Register("FanPercent", typeof(double), typeof(InfoBar_main1), new PropertyMetadata(10.0,new PropertyChangedCallback(FanPercentPropertyChanged)));
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            la_IP.Content = UDP.ClientIP;

            Binding bind = new Binding("Basic.FanPercent");
            bind.Source = quanju;
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // This is a one-way binding, so FanPercent follows Basic.FanPercent and is never
            // written back.
            SetBinding(FanPercentProperty, bind);
        }
        private void bt_name_Click(object sender, RoutedEventArgs e)
        {
       
            MyWindows.Window_inputText input = new MyWindows.Window_inputText();
            string name4Ethernet = input.showTextMessage(this.FindResource("rename").ToString(), this.FindResource("Enter_a_name").ToString(), quanju.Basic.DeviceName);
            // An empty or unchanged name sends nothing.
            if (name4Ethernet == "") return;
            if (name4Ethernet == quanju.Basic.DeviceName) return;
            byte[] getbyte = System.Text.Encoding.Default.GetBytes(name4Ethernet);
            // Characters are removed from the end until the encoded name fits in 32 bytes.
            if (getbyte.Length > 32)
            {
                do
                {
                    name4Ethernet = name4Ethernet.Remove(name4Ethernet.Length - 1);
                    getbyte = System.Text.Encoding.Default.GetBytes(name4Ethernet);
                } while (getbyte.Length > 32);

            }
            // The name is padded with zero bytes up to exactly 32.
            UDP.SendStruct(Struct_test.Gongneng.进入二级菜单, 0, UDP_tool.byteMerger(getbyte, new byte[32 - getbyte.Length]));
            quanju.Basic.DeviceName = name4Ethernet;
        }
        private void bt_IP_Click(object sender, RoutedEventArgs e)
        {
            if (IsModifyIP())
            {

                // Compared with InfoBar, ISVN(119) also selects the manual window.
                if (Uesr.ISVN(119) || !Uesr.IsWhole() || quanju.Basic.BasicDevice.Line_mode == 2 || quanju.Basic.BasicDevice.Line_mode == 5)
                {
                    MyWindows1.NetworkconfigWindow f = new MyWindows1.NetworkconfigWindow();
                    f.showManualWindow(quanju.Basic.BasicDevice);
                    // Only the manual path copies the device IP back into UDP.ClientIP.
                    UDP.ClientIP = quanju.Basic.BasicDevice.IP;
                }
                else
                {
                    MyWindows1.NetworkconfigWindow change = new MyWindows1.NetworkconfigWindow();
                    change.showWindow(quanju.Basic.BasicDevice);
                }
                la_IP.Content = UDP.ClientIP;


            }
        }
        private bool IsModifyIP()
        {
            if (QuanJu.TestFalge) return false;
            // Unlike InfoBar, flows "n" and "r" also block IP editing.
            if (Uesr.IsFlow("n") || Uesr.IsFlow("r")) return false;
            else if (Uesr.IsVirtualDevice()) return false;
            else if (Uesr.ISVN(117) && !UDP.Is_Remote && !UDP.Rs485.isUse)
            {
                return true;
            }
            return false;
        }
        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            la_IP.Content = UDP.ClientIP;
            // A dark border and translucent fill mark the IP field as editable.
            if (IsModifyIP())
            {
                border_IP.BorderBrush = Brushes.Black;
                border_IP.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5FFFFFFF"));

            }
            else
            {
                border_IP.BorderBrush = Brushes.Transparent;
                border_IP.Background = Brushes.Transparent;
                
            }
            // Here flow "o", rather than "q", selects tb_T_test.
            if (QuanJu.TestFalge || Uesr.IsFlow("o"))
            {
                tb_T_test.Visibility = Visibility.Visible;
                tb_T.Visibility = Visibility.Collapsed;
                
            }
            else
            {
                
                tb_T_test.Visibility = Visibility.Collapsed;
                tb_T.Visibility = Visibility.Visible;
            }
            // Both refreshes run on every visibility change, so flow-dependent controls follow the
            // current flow.
            IsAllowPowerSet();
            IsDisplayFan();


        }    
        private void cb_power_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(cb_power.IsHitTestVisible == false)
            {
                // When the power checkbox cannot be clicked, the label shows fixed text.
                la_power.Content = "Remote OFF";
            }
            else
            {
                // A resource reference keeps the label in step with later changes to the "Shut"
                // resource.
                la_power.SetResourceReference(Label.ContentProperty, "Shut");
            }
        }
        private void IsAllowPowerSet()
        {
            
            Visibility v = Visibility.Collapsed;
            // Eight flows show the power supply button. In all others, both the button and the
            // auto-standby tip are collapsed.
            if (Uesr.IsFlow("A")|| Uesr.IsFlow("I") || Uesr.IsFlow("J") || Uesr.IsFlow("K") || Uesr.IsFlow("o")|| Uesr.IsFlow("n") || Uesr.IsFlow("r") || Uesr.IsFlow("s"))
            {
                
                v = Visibility.Visible;
            }
            bt_setPower.Visibility = v;
            if (v == Visibility.Collapsed)
            {
                la_AutoStandbyTip.Visibility = Visibility.Collapsed;
            }
            else
            {
                Binding B_AutoS = new Binding("AutoStandby");
                B_AutoS.Source = quanju.Basic;
                B_AutoS.Mode = BindingMode.OneWay;
                B_AutoS.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                B_AutoS.Converter = new fromat_VisToBool();
                // The tip's visibility follows Basic.AutoStandby through the fromat_VisToBool
                // converter.
                la_AutoStandbyTip.SetBinding(Label.VisibilityProperty, B_AutoS);
            }
        }
        private void bt_setPower_Click(object sender, RoutedEventArgs e)
        {
            MyWindows1.PowerSopplySetWindow f = new MyWindows1.PowerSopplySetWindow();
            f.ShowDialog();
        }


        private void IsDisplayFan()
        {
            Visibility v = Visibility.Collapsed;
            // Only flow "K" shows the fan icon. FanAnimation then starts or stops the rotation to
            // match.
            if (Uesr.IsFlow("K") ) v = Visibility.Visible;
            lable_fan.Visibility = v;
            FanAnimation();
        }
        private void FanAnimation()
        {
            if (lable_fan.Visibility == Visibility.Collapsed || FanPercent == 0)
            {

                // Passing null removes the running animation, so the angle returns to its base
                // value.
                rotate_fan.BeginAnimation(RotateTransform.AngleProperty, null);
                
            }
            else
            {
                // The seconds per turn fall linearly with FanPercent. For example, 100 gives 2 -
                // 1.8 = 0.2 s, 50 gives 1.1 s, and 10 gives 1.82 s.
                double t = 2 - FanPercent * 0.018;
                //首先设置动画的相关参数
                DoubleAnimation animation = new DoubleAnimation();
                animation.Duration = new Duration(TimeSpan.FromSeconds(t));//持续时间
                animation.FillBehavior = FillBehavior.Stop;//填充行为
                animation.RepeatBehavior = RepeatBehavior.Forever;//重复播放
                // Each cycle turns the icon from 0 to 360 degrees and repeats forever, so a speed
                // change simply replaces the animation.
                animation.From = 0;//开始旋转度数                  
                animation.To = 360;//结束旋转度数
                                    //执行动画
                rotate_fan.BeginAnimation(RotateTransform.AngleProperty, animation);
            }
        }
        public double FanPercent
        {
            get { return (double)GetValue(FanPercentProperty); }
            set { SetValue(FanPercentProperty, value); }
        }

        private static void FanPercentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {

            InfoBar_main1 s = obj as InfoBar_main1;
            // FanAnimation is called on every value change, so a change of speed restarts the
            // rotation with the new period.
            s.FanAnimation();

        }

        private void cb_sock_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The gate applies only to Omega software and only while SubRank is 0 or lower.
            if (!Uesr.IsOmega_Software()) return;
            if (MyTool.SoftwareTool.SubRank > 0) return;
            // Marking the preview event handled stops the click from reaching cb_sock, so it does
            // not toggle.
            e.Handled = true;
            MyWindows.Window_input_pwd input_ = new MyWindows.Window_input_pwd();
            if (input_.showboolMessage(Uesr.PWD_rank1, "UnLock Password 1"))
            {
                // After a correct password SubRank becomes 1, and later clicks pass through
                // without a prompt.
                MyTool.SoftwareTool.SubRank = 1;
            }
        }
    }
}
