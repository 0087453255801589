// Written for the limiter window that the output flows open under IsWELLATRA_Software.
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// 输出限幅器窗口 (每通道一页 LimiterContol_XC44, 门限以 dBu 显示)
    /// </summary>
    public partial class LimiterWindow_XC44 : Window
    {
        public LimiterWindow_XC44()
        {
            InitializeComponent();
        }

        /// <summary>
        /// td is the tab number starting at 1. Tabs beyond the output count are hidden.
        /// </summary>
        public void showLimiter(int td)
        {
            int n = QuanJu.Basic1.OutTDNum;
            setCHData(ch1Limiter, QuanJu.CH_out1);
            if (n >= 2) setCHData(ch2Limiter, QuanJu.CH_out2); else ti_Limiter2.Visibility = Visibility.Collapsed;
            if (n >= 3) setCHData(ch3Limiter, QuanJu.CH_out3); else ti_Limiter3.Visibility = Visibility.Collapsed;
            if (n >= 4 && !Uesr.IsNoDispalyCh4()) setCHData(ch4Limiter, QuanJu.CH_out4); else ti_Limiter4.Visibility = Visibility.Collapsed;
            TC_Limiter.SelectedIndex = td - 1;
            MainWindow.setOwner(this);
            ShowDialog();
        }

        /// <summary>
        /// Binds one control to its output channel as LimiterCHView.setCHData does. The channel
        /// keeps the thresholds in volts and the control shows dBu, so those two go through
        /// Interconversion_V_dBu.
        /// </summary>
        void setCHData(LimiterContol_XC44 ctl, Channels_out ch)
        {
            ctl.InitMax(ch.peak_max, ch.RMS_max);
            bind(ctl, LimiterContol_XC44.PeakValueProperty, ch, "Peak_Value", true);
            bind(ctl, LimiterContol_XC44.RMSValueProperty, ch, "RMS_Value", true);
            bind(ctl, LimiterContol_XC44.LoadDataProperty, ch, "LoadData", false);
            bind(ctl, LimiterContol_XC44.PeakKeeptimeProperty, ch, "Peak_KeepTime", false);
            bind(ctl, LimiterContol_XC44.PeakEndtimeProperty, ch, "Peak_endTime", false);
            bind(ctl, LimiterContol_XC44.RMSStarttimeProperty, ch, "RMS_StartTime", false);
            bind(ctl, LimiterContol_XC44.RMSEndtimeProperty, ch, "RMS_endTime", false);
            bind(ctl, LimiterContol_XC44.peak_BypassProperty, ch, "Peak_Bypass", false);
            bind(ctl, LimiterContol_XC44.RMS_BypassProperty, ch, "RMS_Bypass", false);
            bind(ctl, LimiterContol_XC44.RMS_isAutoProperty, ch, "RMS_Auto", false);

            Binding bV = new Binding("CHV");
            bV.Source = ch;
            bV.Mode = BindingMode.OneWay;
            ctl.SetBinding(LimiterContol_XC44.VProperty, bV);

            Binding bdB = new Binding("LimitdB");
            bdB.Source = ch;
            bdB.Mode = BindingMode.OneWay;
            ctl.SetBinding(LimiterContol_XC44.LimitdBProperty, bdB);
        }

        void bind(LimiterContol_XC44 ctl, DependencyProperty dp, Channels_out ch, string path, bool dBu)
        {
            Binding b = new Binding(path);
            b.Source = ch;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // 50 ms as in LimiterCHView, so a drag sends fewer values to the device.
            b.Delay = 50;
            if (dBu)
            {
                b.Converter = new Interconversion_V_dBu();
            }
            ctl.SetBinding(dp, b);
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
