/*
 * An input box that edits one voltage in V, dBV or dBu. Voltage holds the value in volts, and
 * Number holds the value shown in nb_V in the unit chosen by SenType. A change to either is
 * converted into the other through the shared change callback, with isDataChanged stopping the
 * echo. SenType is bound on load to Basic.SEN_TYPE of a QuanJu instance, and changing it resets
 * the box limits from the volt range Max and Min. A menu button opens a popup that lists the value
 * in all three units, and any mouse press in the hosting window closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// VoltageInputView.xaml 的交互逻辑
    /// </summary>
    public partial class VoltageInputView : UserControl
    {
        public VoltageInputView()
        {
            InitializeComponent();
            // This is set up in the constructor so the box is tied to Number from the start; an
            // edit reaches Number after 50 ms without further change.
            Binding binding4 = new Binding("Number");
            binding4.Source = this;
            binding4.Mode = BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding4.Delay = 50;  
            nb_V.SetBinding(Page.NumericBox.numberProperty, binding4);
        }

        #region 属性

        /// <summary>
        /// Defaults raise no change callback, so Number 20 and Voltage 10 disagree until Loaded
        /// runs getNumber4Voltage, which for SenType 0 sets Number to 10.
        /// </summary>
        public static readonly DependencyProperty NumberProperty=DependencyProperty.Register("Number",
        typeof(double), typeof(VoltageInputView),new PropertyMetadata(20.0, MyPropertyChanged));

        public double Number
        {
            get { return (double)this.GetValue(NumberProperty); }
            set { this.SetValue(NumberProperty,value); }
        }

        public static readonly DependencyProperty VoltageProperty = DependencyProperty.Register("Voltage",
        typeof(double), typeof(VoltageInputView), new PropertyMetadata(10.0, MyPropertyChanged));

        public double Voltage{
            get { return (double)GetValue(VoltageProperty); }
            set { SetValue(VoltageProperty, value); }
        }

        /// <summary>
        /// sender类型 
        /// 0代表电压;
        /// 1代表dBV 即 20*log10(电压)
        /// 2代表dBu 即 20*log10(电压/0.775)
        /// </summary>
        public static readonly DependencyProperty SenTypeProperty = DependencyProperty.Register("SenType",
                                           typeof(int), typeof(VoltageInputView), new PropertyMetadata(0, MyPropertyChanged));

        public int SenType{
            get { return (int)GetValue(SenTypeProperty); }
            set { SetValue(SenTypeProperty, value); }
        }

        /// <summary>
        /// Max and Min are in volts and have no callback; nb_V's limits follow them only when
        /// setMaxMIn next runs.
        /// </summary>
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(double), typeof(VoltageInputView),
        new PropertyMetadata(2.0));

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public static readonly DependencyProperty MinProperty = DependencyProperty.Register("Min", typeof(double), typeof(VoltageInputView),
        new PropertyMetadata(0.5));

        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        private QuanJu quan = new QuanJu();

        private Window hookedWindow;

        #endregion


        /// <summary>
        /// 监视对象值发生变动的情况，并进行计算各类值之间的变换关系
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            VoltageInputView m_w = obj as VoltageInputView;

            // A SenType change keeps the voltage and re-expresses it: with Voltage 1, switching to
            // dBV sets Number to 0.
            switch (e.Property.Name)
            {
                case "Number":
                    m_w.getVoltage4Number();
                    break;
                case "Voltage":
                    m_w.getNumber4Voltage();
                    break;
                case "SenType":
                    m_w.setMaxMIn();
                    m_w.getNumber4Voltage();
                    break;
                default:
                    break;
            }
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing is bound or hooked while the main window is not loaded, and Unloaded checks
            // the same flag.
            if (!MainWindow.IsWindowLoad)
                return;

            Binding binding1 = new Binding("SEN_TYPE");
            binding1.Source = quan.Basic;
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(SenTypeProperty, binding1);

            // Any mouse press in the window closes the popup; the handler is removed in Unloaded
            // so the window no longer refers to this control.
            hookedWindow = Window.GetWindow(this);
            hookedWindow.PreviewMouseDown += WindowPreviewMouseDown;
            // ActualWidth is read after layout, so the popup matches the outer panel and the box
            // is 20 units narrower.
            popup_items.Width = sp_outer.ActualWidth;
            nb_V.Width = sp_outer.ActualWidth - 20;
            setMaxMIn();
            getNumber4Voltage();
        }


        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.IsWindowLoad)
                return;

            if (hookedWindow != null)
            {
                hookedWindow.PreviewMouseDown -= WindowPreviewMouseDown;
                hookedWindow = null;
            }
        }

        private void bt_menu_Click(object sender, RoutedEventArgs e)
        {
            setPupopItem();
            popup_items.IsOpen = true;
        }

        /// <summary>
        /// 监视当前整个窗口进行监视，一旦鼠标点击处于窗口内就自动关闭弹窗
        /// </summary>
        private void WindowPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (popup_items.IsOpen)
                ClosePopup();
        }

        /// <summary>
        /// 延迟关闭当前控件弹框
        /// </summary>
        private async void ClosePopup()
        {
            // The popup stays open for 200 ms after the press before it closes.
            await System.Threading.Tasks.Task.Delay(200);
            popup_items.IsOpen = false;
        }
        
        /// <summary>
        /// 检测到选项切换时，修改SenType 的参数，来探测当前选择的选项单位
        /// </summary>
        private void btPopupClick(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            switch (btn.Name)
            {
                case "bt_v":
                    SenType = 0;
                    break;
                case "bt_dBv":
                    SenType = 1;
                    break;
                case "bt_dBu":
                    SenType = 2;
                    break;
                default:
                    break;
            }
            // When the chosen unit equals the current SenType, no change callback runs, so the
            // limits are set here directly.
            setMaxMIn();
        }

        /// <summary>
        /// 在点击控件出现下拉菜单后，将控件内所显示当前的值转换成对应的状态显示，方便客户
        /// </summary>
        private void setPupopItem()
        {
            // Each entry converts Voltage; for 0.775 V the list reads 0.775V, 0dBu and -2.21dBV.
            bt_v.Content = (Voltage) + "V";
            bt_dBu.Content = Math.Round(Math.Log10(Voltage / 0.775) * 20,2) + "dBu";
            bt_dBv.Content = Math.Round(Math.Log10(Voltage ) * 20,2)+ "dBV";

            // For the active dB unit the entry shows Number itself, because recomputing from the
            // rounded voltage can differ: -3 dBV is stored as 0.71 V, which converts back to
            // -2.97.
            switch (SenType)
            {
                case 0:
                    break;
                case 1:
                    bt_dBv.Content = Number + "dBV";
                    break;
                case 2:
                    bt_dBu.Content = Number + "dBu";
                    break;
                default:
                    break;
            }
        }

        #region 最大值 / 最小值计算
        /// <summary>
        /// 计算当前最大值 / 最小值
        /// </summary>
        private void setMaxMIn()
        {
            // With the default range of 0.5 to 2 V, the limits become -6.02 to 6.02 in dBV and
            // -3.81 to 8.23 in dBu.
            switch (SenType)
            {
                case 0:
                    nb_V.max = Max;
                    nb_V.min = Min;
                    break;
                case 1:
                    nb_V.max = Math.Round(Math.Log10(Max) * 20, 2);
                    nb_V.min = Math.Round(Math.Log10(Min) * 20, 2);
                    break;
                case 2:
                    nb_V.max = Math.Round(Math.Log10(Max / 0.775) * 20, 2);
                    nb_V.min = Math.Round(Math.Log10(Min / 0.775) * 20, 2);
                    break;
                default:
                    break;
            }
        }
        #endregion
   
        /// <summary>
        /// 通过电压值计算对应的值即
        /// 电压（单位 : V）
        /// dBV （单位 : dBV）
        /// dBu （单位 : dBu）
        /// </summary>
        private void getNumber4Voltage()
        {
            // The flag stays on while Number is written, so the Number callback reaching
            // getVoltage4Number returns at once instead of recomputing Voltage from the rounded
            // value.
            if (isDataChanged)
                return;
            isDataChanged = true;

            switch (SenType)
            {
                case 0:
                    Number = Voltage;
                    nb_V.danwei = "V";
                    break;
                case 1:
                    Number = Math.Round(Math.Log10(Voltage) * 20, 2);
                    nb_V.danwei = "dBV";
                    break;
                case 2:
                    Number = Math.Round(Math.Log10(Voltage / 0.775) * 20, 2);
                    nb_V.danwei = "dBu";
                    break;
                default:
                    break;
            }

            isDataChanged = false;
        }

        /// <summary>
        /// 通过dBu、dBv进行对电压值的计算
        /// 即V = 10 ^ (dB / 20)，dBu 再乘以 0.775
        /// </summary>
        private void getVoltage4Number()
        {
            if (isDataChanged)
                return;

            // This path does not set the flag, so the Voltage it writes runs getNumber4Voltage,
            // and Number is then rewritten from that rounded voltage.
            switch (SenType)
            {
                case 0:
                    Voltage = Number;
                    break;
                case 1:
                    Voltage = Math.Round(Math.Pow(10,Number / 20),2);
                    break;
                case 2:
                    Voltage = Math.Round(Math.Pow(10, Number / 20) * 0.775,2);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// True only during getNumber4Voltage; both conversion methods check it.
        /// </summary>
        private bool isDataChanged = false; 
    }
}
