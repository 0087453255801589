/*
 * A four-channel input panel for the flow chart. On load, it reads the channel count from `quan`,
 * binds each channel's meter, volume knob, delay popup, stereo box and EQ button tag to `quan`,
 * and then hides the channels beyond that count. The EQ buttons open the shared
 * `QuanJu.inputWindow` on the tab of the clicked channel. Clicks, Return, mouse-down, resize,
 * unload and some mouse-leave events all call `ClosePup` first. `ClosePup` unchecks the eight
 * volume and delay toggles. The two slider handlers give the volume sliders a step of 0.1 above
 * -20 and 1 at or below it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyControls2;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.FlowChart.Dalralor
{
    /// <summary>
    /// Flow_R_In4.xaml 的交互逻辑
    /// </summary>
    public partial class Flow_R_In4 : UserControl
    {
        public Flow_R_In4()
        {
            InitializeComponent();
            // Field initializers run before the constructor body, so `quan` already exists here
            // and the XAML bindings resolve against it.
            this.DataContext = quan;
        }
        QuanJu quan = new QuanJu();
        LinkWindows link = new LinkWindows();
        /// <summary>
        /// Starts at 4, but `UserControl_Loaded` replaces it with `quan.Basic.InputTDNum` before
        /// `TongDaoShow` reads it.
        /// </summary>
        int TNums = 4;//总铜道数
        /// <summary>
        /// Cached by `UserControl_SizeChanged` for the edge test in `UserControl_MouseLeave`. Both
        /// stay 0 until the first size change.
        /// </summary>
        double AH, AW;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            FlowChartTool.OutputClick();
        }

        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            // The button's `Name` picks the channel. Input n selects tab n-1 and sets
            // `This_TONGDAO` to n-1 before `setTongdao` and the modal `ShowDialog` run. Unknown
            // names do nothing beyond closing the popups.
            switch (bt.Name)
            {
                case "input1_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
            }
        }
        /// <summary>
        /// 根据通道数目显示通道
        /// </summary>
        public void TongDaoShow()
        {
            // The count checks are cumulative. For example, t = 1 collapses the panels of channels
            // 4, 3 and 2, hides `SMxing`, and relabels `bt_out1`. This method only collapses
            // panels, so a later call with a larger count does not show them again. The one
            // exception is the t = 2, four-output case.
            int t = TNums;
            SMxing.TD_Input = TNums;
            SMxing.TD_Output = TNums;

            if (t < 4)
            {
                Sp1TD4.Visibility = Visibility.Collapsed;
                Sp2TD4.Visibility = Visibility.Collapsed;
            }
            if (t < 3)
            {
                Sp1TD3.Visibility = Visibility.Collapsed;
                Sp2TD3.Visibility = Visibility.Collapsed;
            }
            if (t < 2)
            {
                Sp1TD2.Visibility = Visibility.Collapsed;
                Sp2TD2.Visibility = Visibility.Collapsed;
                SMxing.Visibility = Visibility.Collapsed;
                bt_out1.Tag = "";
                // `SetResourceReference` makes the content follow the resource key "output", so it
                // updates if that resource changes. The bound `Tag` is cleared first.
                bt_out1.SetResourceReference(Button.ContentProperty, "output");
            }
            // With two inputs, the output side can still differ. With four outputs, `SMxing` gets
            // 4 outputs and panels 3 and 4 on the output side are shown again. With three outputs,
            // `bt_out1` takes the "output" label and `bt_out2` shows `outNames.Name3` one-way.
            if (t == 2 && quan.Basic.OutTDNum == 4)
            {
                SMxing.TD_Output = 4;
                Sp2TD3.Visibility = Visibility.Visible;
                Sp2TD4.Visibility = Visibility.Visible;
            }
            else if (t == 2 && quan.Basic.OutTDNum == 3)
            {
                bt_out1.Tag = "";
                bt_out1.SetResourceReference(Button.ContentProperty, "output");
                bt_out2.Tag = "";
                Binding outname3 = new Binding("outNames.Name3");
                outname3.Source = quan;
                outname3.Mode = BindingMode.OneWay;
                bt_out2.SetBinding(Button.ContentProperty, outname3);
            }
        }
        //处理键盘事件
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Return closes every popup. Other keys are left alone.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        //鼠标按下关闭弹出框
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        //鼠标离开控件时关闭音量窗口
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            // Only a leave that ends in the outer band (left 10, right 20, top 40, bottom 20)
            // closes the popups. With AW = 400, a leave reported at X = 385 closes them; one at X
            // = 300, Y = 100 does not. Before the first resize, AW is 0, so any X at or above -20
            // counts as outside.
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        /// <summary>
        /// //初始化绑定数据
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // `TNums` must be read before `TongDaoShow` runs, because that method sizes the
            // visible panels from it.
            TNums = quan.Basic.InputTDNum;
            BindingXDCPVol();//绑定音量旋钮
            Binding_InSignal();//绑定模拟输入信号
            BindinPopupDelay();
            BindingStereoBox();
            TongDaoShow();//显示通道
            setBindingEQTag();
        }
        //关闭所有弹窗
        private void UserControl_Unloaded(object sender, RoutedEventArgs e) {
            ClosePup();
            // The link window is closed only when it is loaded.
            if (link.IsLoaded) link.Close();
        }
        //当控件大小改变
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            // The actual size is cached here because `MouseLeave` compares pointer positions
            // against it.
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        /// <summary>
        /// 绑定模拟输入 V电平值给控件
        /// </summary>
        private void Binding_InSignal() {

            // Each path starts at `quan`, so meter n binds to `chn.SignalValue`. `TwoWay` with
            // `PropertyChanged` writes a meter's value back to the source as soon as it changes.
            Binding BlSignalV1 = new Binding("ch1.SignalValue");
            BlSignalV1.Source = quan;
            BlSignalV1.Mode = BindingMode.TwoWay;
            BlSignalV1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM1.SetBinding(InSignalMeter.VProperty, BlSignalV1);
            //=================================
            Binding BlSignalV2 = new Binding("ch2.SignalValue");
            BlSignalV2.Source = quan;
            BlSignalV2.Mode = BindingMode.TwoWay;
            BlSignalV2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM2.SetBinding(InSignalMeter.VProperty, BlSignalV2);
            //=================================
            Binding BlSignalV3 = new Binding("ch3.SignalValue");
            BlSignalV3.Source = quan;
            BlSignalV3.Mode = BindingMode.TwoWay;
            BlSignalV3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM3.SetBinding(InSignalMeter.VProperty, BlSignalV3);
            //=================================
            Binding BlSignalV4 = new Binding("ch4.SignalValue");
            BlSignalV4.Source = quan;
            BlSignalV4.Mode = BindingMode.TwoWay;
            BlSignalV4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM4.SetBinding(InSignalMeter.VProperty, BlSignalV4);
        }

        /// <summary>
        /// 绑定主控件上的音量旋钮的值的变化
        /// </summary>
        public void BindingXDCPVol()
        {
            // Knob n binds to `chn.VolumeKnob` two-way and pushes every value change straight to
            // the source.
            Binding BlVol1 = new Binding("ch1.VolumeKnob");
            BlVol1.Source = quan;
            BlVol1.Mode = BindingMode.TwoWay;
            BlVol1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            XB_vol1.SetBinding(XDCP_Button.ValueProperty, BlVol1);
            //=================================
            Binding BlVol2 = new Binding("ch2.VolumeKnob");
            BlVol2.Source = quan;
            BlVol2.Mode = BindingMode.TwoWay;
            BlVol2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            XB_vol2.SetBinding(XDCP_Button.ValueProperty, BlVol2);
            //=================================
            Binding BlVol3 = new Binding("ch3.VolumeKnob");
            BlVol3.Source = quan;
            BlVol3.Mode = BindingMode.TwoWay;
            BlVol3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            XB_vol3.SetBinding(XDCP_Button.ValueProperty, BlVol3);
            //=================================
            Binding BlVol4 = new Binding("ch4.VolumeKnob");
            BlVol4.Source = quan;
            BlVol4.Mode = BindingMode.TwoWay;
            BlVol4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            XB_vol4.SetBinding(XDCP_Button.ValueProperty, BlVol4);
        }
        //绑定弹出窗口的延迟
        public void BindinPopupDelay()
        {
            Binding BlDelay1 = new Binding("ch1.DelayInput");
            BlDelay1.Source = quan;
            BlDelay1.Mode = BindingMode.TwoWay;
            // `Delay = 50` makes the binding wait 50 ms after the last change on the delay control
            // before writing to `DelayInput`. A run of quick edits therefore reaches the source
            // once.
            BlDelay1.Delay = 50;
            BlDelay1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            in1_delayControl.SetBinding(DelayControl.delayProperty, BlDelay1);
            //--------
            Binding BlDelay2 = new Binding("ch2.DelayInput");
            BlDelay2.Source = quan;
            BlDelay2.Mode = BindingMode.TwoWay;
            BlDelay2.Delay = 50;
            BlDelay2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            in2_delayControl.SetBinding(DelayControl.delayProperty, BlDelay2);
            //--------
            Binding BlDelay3 = new Binding("ch3.DelayInput");
            BlDelay3.Source = quan;
            BlDelay3.Mode = BindingMode.TwoWay;
            BlDelay3.Delay = 50;
            BlDelay3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            in3_delayControl.SetBinding(DelayControl.delayProperty, BlDelay3);
            //--------
            Binding BlDelay4 = new Binding("ch4.DelayInput");
            BlDelay4.Source = quan;
            BlDelay4.Mode = BindingMode.TwoWay;
            BlDelay4.Delay = 50;
            BlDelay4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            in4_delayControl.SetBinding(DelayControl.delayProperty, BlDelay4);
        }

        //绑定单声道和立体声
        public void BindingStereoBox()
        {
            //设置单声道或立体声
            Binding BlStereoBox1 = new Binding("IsStereo");
            // Unlike the path bindings above, the source here is the `quan.ch1` object taken at
            // this moment. If `quan.ch1` is later replaced, the binding stays on the old object.
            // Box 1 takes its stereo flag from channel 1 and its two analog source indexes from
            // channels 1 and 2.
            BlStereoBox1.Source = quan.ch1;
            BlStereoBox1.Mode = BindingMode.TwoWay;
            BlStereoBox1.Delay = 50;
            BlStereoBox1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            inStereoBox1.SetBinding(InputStereoBox.IsStereoProperty, BlStereoBox1);
            Binding BlStereoBox1C1 = new Binding("AnalogType");
            BlStereoBox1C1.Source = quan.ch1;
            BlStereoBox1C1.Mode = BindingMode.TwoWay;
            BlStereoBox1C1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // After a change, `Ch1SoureIndex` writes to its source after 40 ms and `Ch2SoureIndex`
            // after 60 ms. When both change together, channel 1's `AnalogType` is updated first.
            BlStereoBox1C1.Delay = 40;
            inStereoBox1.SetBinding(InputStereoBox.Ch1SoureIndexProperty, BlStereoBox1C1);
            Binding BlStereoBox1C2 = new Binding("AnalogType");
            BlStereoBox1C2.Source = quan.ch2;
            BlStereoBox1C2.Mode = BindingMode.TwoWay;
            BlStereoBox1C2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BlStereoBox1C2.Delay = 60;
            inStereoBox1.SetBinding(InputStereoBox.Ch2SoureIndexProperty, BlStereoBox1C2);

            // Box 2 repeats the same pattern for the channel 3 and 4 pair: the stereo flag comes
            // from channel 3, and the source indexes come from channels 3 and 4 with the same
            // 40/60 ms delays.
            Binding BlStereoBox2 = new Binding("IsStereo");
            BlStereoBox2.Source = quan.ch3;
            BlStereoBox2.Mode = BindingMode.TwoWay;
            BlStereoBox2.Delay = 50;
            BlStereoBox2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            inStereoBox2.SetBinding(InputStereoBox.IsStereoProperty, BlStereoBox2);
            Binding BlStereoBox2C1 = new Binding("AnalogType");
            BlStereoBox2C1.Source = quan.ch3;
            BlStereoBox2C1.Mode = BindingMode.TwoWay;
            BlStereoBox2C1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BlStereoBox2C1.Delay = 40;
            inStereoBox2.SetBinding(InputStereoBox.Ch1SoureIndexProperty, BlStereoBox2C1);
            Binding BlStereoBox2C2 = new Binding("AnalogType");
            BlStereoBox2C2.Source = quan.ch4;
            BlStereoBox2C2.Mode = BindingMode.TwoWay;
            BlStereoBox2C2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BlStereoBox2C2.Delay = 60;
            inStereoBox2.SetBinding(InputStereoBox.Ch2SoureIndexProperty, BlStereoBox2C2);
        }
        /// <summary>
        /// 设置EQBT的IsEnable绑定
        /// </summary>
        private void setBindingEQTag()
        {
            // Each EQ button's `Tag` shows its channel's `EQdata.IsEnabled` one-way, passed
            // through `fromat_ON_OFF`. The button never writes back. As with the stereo boxes, the
            // `EQdata` object is captured when this method runs.
            Binding b1 = new Binding("IsEnabled");
            b1.Source = quan.ch1.EQdata;
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b1.Converter = new fromat_ON_OFF();
            input1_EQ.SetBinding(Button.TagProperty, b1);
            //--
            Binding b2 = new Binding("IsEnabled");
            b2.Source = quan.ch2.EQdata;
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b2.Converter = new fromat_ON_OFF();
            input2_EQ.SetBinding(Button.TagProperty, b2);
            //--
            Binding b3 = new Binding("IsEnabled");
            b3.Source = quan.ch3.EQdata;
            b3.Mode = BindingMode.OneWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b3.Converter = new fromat_ON_OFF();
            input3_EQ.SetBinding(Button.TagProperty, b3);
            //--
            Binding b4 = new Binding("IsEnabled");
            b4.Source = quan.ch4.EQdata;
            b4.Mode = BindingMode.OneWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b4.Converter =new fromat_ON_OFF();
            input4_EQ.SetBinding(Button.TagProperty, b4);
        }


        //点击弹出窗口中的关闭按钮
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // `ClosePup` unchecks all eight toggles, including this one if it is among them.
            // Saving the state first and restoring it afterwards leaves the clicked toggle as the
            // user set it while every other popup closes.
            CheckBox bt = sender as CheckBox;
            bool t = bt.IsChecked.Value;
            ClosePup();
            bt.IsChecked = t;
        }
        //输出或垂直音量滚轮滚动
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sl = sender as Slider;
            double xs = 1;
            // Above -20 a wheel notch moves 0.1; at or below -20 it moves 1.
            if (sl.Value > -20)
            {
                xs = 0.1;
            }
            else
            {
                xs = 1;
            }
            // `e.Delta / 120` is integer division, so one standard notch (±120) gives ±1 step and
            // a partial delta below 120 gives 0. For example, -10 plus one notch up gives -9.9,
            // and -30 plus one notch down gives -31.
            double dx = sl.Value + e.Delta / 120 * xs;

            // The result is clamped to the slider's range so the wheel can never push `Value` past
            // `Minimum` or `Maximum`.
            if (dx < sl.Minimum)
            {
                dx = sl.Minimum;
            }
            if (dx > sl.Maximum)
            {
                dx = sl.Maximum;
            }
            sl.Value = dx;
        }
        //垂直音量滑块值变化
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sl = sender as Slider;
            // The tick spacing follows the same -20 threshold as the wheel step, which keeps
            // dragging and the wheel on the same grid.
            if (sl.Value > -20)
            {
                sl.TickFrequency = 0.1;
                sl.TickFrequency = 0.1;
            }
            else//<-20
            {
                sl.TickFrequency = 1;
                sl.TickFrequency = 1;
            }
            double x = sl.Value;
            x = Math.Abs(x);
            // This tests the hundredths digit of the absolute value. For -12.34, 1234 % 10 = 4,
            // which is above 0, so the value is rounded to -12.3. Floating-point residue such as
            // 1230.0000001 also counts as above 0. The rounded value re-enters this handler, and
            // setting `Value` to an unchanged number raises no further event.
            x = (x * 100) % 10;
            if (x > 0)
            {
                sl.Value = Math.Round(sl.Value, 1);
            }
        }
        //取消弹窗
        public void ClosePup()
        {
            // Every popup on this control is closed by unchecking these toggles: one volume and
            // one delay toggle per channel, four channels each.
            input1_vol.IsChecked = false;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
            input4_vol.IsChecked = false;
            input1_delay.IsChecked = false;
            input2_delay.IsChecked = false;
            input3_delay.IsChecked = false;
            input4_delay.IsChecked = false;
        }
    }
}
