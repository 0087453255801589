/*
 * Code-behind for a WPF user control that shows the input stage of a flow chart, with up to four
 * input channels, each with a source box, signal meter, volume, delay and EQ controls. The Loaded
 * handler reads the input channel count from the QuanJu instance that is also the DataContext. It
 * then binds each channel's controls to that instance, hides the rows above the count, and adjusts
 * outputs, delay limits and extra controls from device checks in Uesr. Almost every interaction
 * (clicks, mouse down, leaving near the edges, Enter in a delay box, resizing, unloading) first
 * calls ClosePup, which unchecks the volume and delay toggles of all four channels. Buttons open
 * the shared input window on a channel's tab or a DEQ frame window, or send a reset command over
 * UDP after the user confirms it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Udp;
using 上位机控制程序1.FileTools;
using System.Windows.Data;


namespace 上位机控制程序1.FlowChart.Flow118
{
    /// <summary>
    /// GL212A_Flow_in.xaml 的交互逻辑
    /// </summary>
    public partial class GL212A_Flow_in : UserControl
    {
        /// <summary>
        /// Created once per control, set as DataContext, and used as the binding source for
        /// everything bound in code here, except the EQ tags and the group-lock delay binding,
        /// which take sub-objects of it directly as their Source.
        /// </summary>
        private QuanJu quan = new QuanJu();
        /// <summary>
        /// Only used on unload here, where it is closed if it is currently loaded.
        /// </summary>
        private LinkWindows link = new LinkWindows();
        /// <summary>
        /// Input channel count; starts at 4 and is replaced from quan.Basic.InputTDNum in the
        /// Loaded handler before TongDaoShow reads it.
        /// </summary>
        private int TNums = 4;
        /// <summary>
        /// Cached ActualHeight and ActualWidth, set in SizeChanged and read by the MouseLeave edge
        /// test; both stay 0 until the first SizeChanged.
        /// </summary>
        double AH, AW;
        public GL212A_Flow_in()
        {
            InitializeComponent();
            // Setting the DataContext to the same instance used as binding Source below keeps XAML
            // bindings and code bindings on one data object.
            this.DataContext = quan;
        }

        /// <summary>
        /// Closes any open toggles, then hands the click to FlowChartTool.OutputClick.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            FlowChartTool.OutputClick();
        }

        /// <summary>
        /// Maps the EQ button name to a 0-based channel. For example, input3_EQ selects tab 2 and
        /// stores 2 in the static QuanJu.This_TONGDAO before setTongdao runs. ShowDialog then
        /// blocks until the shared window closes. Other names do nothing.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button btn = sender as Button;
            switch (btn.Name)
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Applies the channel count to the layout. Rows are collapsed cumulatively from the top
        /// down, so TNums = 2 collapses both the TD4 and the TD3 rows. Rows are only ever collapsed
        /// here, except for the Sp2TD3 and Sp2TD4 case below, so a later call with a larger count
        /// does not bring hidden rows back.
        /// </summary>
        public void TongDaoShow()//通道显示
        {
            int tnums = TNums;
            // SMxing is first told the same count for inputs and outputs. Only the 2-input,
            // 4-output case below raises its output count.
            SMxing.TD_Input = TNums; SMxing.TD_Output = TNums;

            if (tnums < 4) { Sp1TD4.Visibility = Visibility.Collapsed; Sp2TD4.Visibility = Visibility.Collapsed; }
            if (tnums < 3) { Sp1TD3.Visibility = Visibility.Collapsed; Sp2TD3.Visibility = Visibility.Collapsed; }
            if (tnums < 2)
            {
                Sp1TD2.Visibility = Visibility.Collapsed;
                Sp2TD2.Visibility = Visibility.Collapsed;
                SMxing.Visibility = Visibility.Collapsed;//跳线模块隐藏；
                // SetResourceReference replaces the outNames.Name1 binding that BindingSource put
                // on bt_out1's Content, so with one input the button shows the "output" resource
                // text. This works only because the Loaded handler runs BindingSource before
                // TongDaoShow.
                bt_out1.Tag = ""; bt_out1.SetResourceReference(ContentControl.ContentProperty, "output");
            }
            setXDCP_Button();

            // Trace for TNums = 2 with OutTDNum = 4: the earlier lines collapsed Sp1TD3, Sp2TD3,
            // Sp1TD4 and Sp2TD4. This branch makes only Sp2TD3 and Sp2TD4 visible again, so the
            // Sp1 rows 3 and 4 stay hidden.
            if (tnums == 2 && quan.Basic.OutTDNum == 4)//4路输出
            {
                SMxing.TD_Output = 4;
                Sp2TD3.Visibility = Visibility.Visible;
                Sp2TD4.Visibility = Visibility.Visible;
            }
            else if (tnums == 2 && quan.Basic.OutTDNum == 3)//3路输出
            {
                bt_out1.Tag = "";
                bt_out1.SetResourceReference(ContentControl.ContentProperty, "output");
                bt_out2.Tag = "";
                // Replaces bt_out2's outNames.Name2 binding from BindingSource, so in the 2-input,
                // 3-output layout the second button shows the third output's name.
                Binding bind = new Binding("outNames.Name3") { Source = quan };
                bind.Mode = BindingMode.OneWay;
                bt_out2.SetBinding(ContentControl.ContentProperty, bind);
            }
            if (tnums == 1)//一路输入
            {
                // The delay maximum depends on the channel count: 300 for a single input and 200
                // each for two inputs. For three or four inputs the limits are left as they are.
                in1_delayControl.Max = 300;
                if (Uesr.IsFDB_Software())
                {
                    input1_DEQ.Visibility = Visibility.Visible;
                }
            }
            else if (tnums == 2)//2路输入
            {
                in1_delayControl.Max = 200;
                in2_delayControl.Max = 200;
            }
            // Runs last, so its visibility changes win over anything set earlier in this method.
            SRFlowSet();
        }

        /// <summary>
        /// Does nothing unless IsSR_Software is true. For flow "n" it shows the separate
        /// input1_mute control and calls CollapsedSoureMute on source1, which is the same pair of
        /// steps that ends load_device_q.
        /// </summary>
        private void SRFlowSet()
        {
            if (!Uesr.IsSR_Software())
            {
                return;
            }
            if (Uesr.IsFlow("n"))
            {
                input1_mute.Visibility = Visibility.Visible;
                source1.CollapsedSoureMute();
            }
        }

        /// <summary>
        /// Only acts when geDevcieVN1() returns 1. In the YW 1-input, 4-output case a single knob
        /// appears, bound two-way to ch1.VolumeKnob. Otherwise the XB_vol sliders for channels 1
        /// and 2 replace the input1_vol and input2_vol toggles. Channels 3 and 4 are never changed
        /// here.
        /// </summary>
        private void setXDCP_Button()
        {
            if (Uesr.geDevcieVN1() == 1)
            {
                if (Uesr.IsYW_Software() && quan.Basic.InputTDNum == 1 && quan.Basic.OutTDNum == 4)
                {
                    XB_Knob1.Visibility = Visibility.Visible;
                    Binding bind = new Binding("ch1.VolumeKnob") { Source = quan };
                    bind.Mode = BindingMode.TwoWay;
                    bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    XB_Knob1.SetBinding(XDCP_Button.ValueProperty, bind);
                }
                else
                {
                    XB_vol1.Visibility = Visibility.Visible;
                    input1_vol.Visibility = Visibility.Collapsed;
                    XB_vol2.Visibility = Visibility.Visible;
                    input2_vol.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void delay_KeyDown(object sender, KeyEventArgs e)//延时确认时隐藏窗口
        {
            // Enter in a delay box confirms the value, and the toggles are closed.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)//点空白处时隐藏延时框
        {
            // Any mouse-down that reaches the control closes all toggles.
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)//移出控件时隐藏延时界面
        {
            // The position is taken relative to this control. The toggles close only if the
            // pointer leaves through a margin: within 10 of the left edge, 40 of the top, or 20 of
            // the right or bottom. Example: with AW = 400, leaving at X = 385 closes them, but
            // leaving at X = 200, Y = 100 does not. While AW and AH are still 0, p.X >= -20 holds
            // for any X of 0 or more, so any leave at those positions closes them.
            Point p = e.GetPosition(this);
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            { ClosePup(); }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The count must be read before TongDaoShow. The bindings come before TongDaoShow
            // because it overrides some of them. WPF can raise Loaded more than once, and every
            // time this handler rebuilds all the bindings.
            TNums = quan.Basic.InputTDNum;
            BindingXDCPVol();
            BindingSource();
            Binding_InSignal();
            TongDaoShow();
            // Sets Str_Auto to "Backup" on all four source boxes, whether or not their rows are
            // visible.
            source1.Str_Auto = "Backup";
            source2.Str_Auto = "Backup";
            source3.Str_Auto = "Backup";
            source4.Str_Auto = "Backup";
            load_device_q();
            setBindingEQTag();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // Closes the link window only if it is loaded, so nothing is closed when it was never
            // shown.
            if (link.IsLoaded)
            {
                link.Close();
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)//获取模块宽高
        {
            ClosePup();
            // Refreshes the cached size used by the MouseLeave margins. Toggles are closed first
            // because the layout is changing.
            AH = ActualHeight; AW = ActualWidth;
        }

        public void BindingXDCPVol()
        {
            // Binds channels 1 and 2 only, two-way. Delay = 50 makes WPF wait 50 ms after the
            // slider stops changing before it writes to ch1.VolumeInput or ch2.VolumeInput, which
            // coalesces rapid drags into fewer source updates.
            Binding bind1 = new Binding("ch1.VolumeInput") { Source = quan };
            bind1.Mode = BindingMode.TwoWay;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind1.Delay = 50;
            XB_vol1.SetBinding(XDCP_Button.ValueProperty, bind1);

            Binding bind2 = new Binding("ch2.VolumeInput") { Source = quan };
            bind2.Mode = BindingMode.TwoWay;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind2.Delay = 50;
            XB_vol2.SetBinding(XDCP_Button.ValueProperty, bind2);
        }

        public void BindingSource()
        {
            //输入输出信号类型
            Binding bind1 = new Binding("ch1.SignalType") { Source = quan };
            bind1.Mode = BindingMode.TwoWay;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind1.Delay = 50;
            source1.SetBinding(SoundSoureBox.SignalTypeProperty, bind1);
            Binding bind2 = new Binding("ch2.SignalType") { Source = quan };
            bind2.Mode = BindingMode.TwoWay;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind2.Delay = 50;
            source2.SetBinding(SoundSoureBox.SignalTypeProperty, bind2);
            Binding bind3 = new Binding("ch3.SignalType") { Source = quan };
            bind3.Mode = BindingMode.TwoWay;
            bind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind3.Delay = 50;
            source3.SetBinding(SoundSoureBox.SignalTypeProperty, bind3);
            Binding bind4 = new Binding("ch4.SignalType") { Source = quan };
            bind4.Mode = BindingMode.TwoWay;
            bind4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind4.Delay = 50;
            source4.SetBinding(SoundSoureBox.SignalTypeProperty, bind4);

            //输入信号类型
            Binding bind1_2 = new Binding("ch1.AnalogType") { Source = quan };
            bind1_2.Mode = BindingMode.TwoWay;
            bind1_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(SoundSoureBox.AnalogTypeProperty, bind1_2);
            Binding bind2_2 = new Binding("ch2.AnalogType") { Source = quan };
            bind2_2.Mode = BindingMode.TwoWay;
            bind2_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source2.SetBinding(SoundSoureBox.AnalogTypeProperty, bind2_2);
            Binding bind3_2 = new Binding("ch3.AnalogType") { Source = quan };
            bind3_2.Mode = BindingMode.TwoWay;
            bind3_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source3.SetBinding(SoundSoureBox.AnalogTypeProperty, bind3_2);
            Binding bind4_2 = new Binding("ch4.AnalogType") { Source = quan };
            bind4_2.Mode = BindingMode.TwoWay;
            bind4_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source4.SetBinding(SoundSoureBox.AnalogTypeProperty, bind4_2);

            Binding bind5 = new Binding("ch1.muteInput") { Source = quan };
            bind5.Mode = BindingMode.TwoWay;
            bind5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(SoundSoureBox.MuteProperty, bind5);
            Binding bind6 = new Binding("ch2.muteInput") { Source = quan };
            bind6.Mode = BindingMode.TwoWay;
            bind6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source2.SetBinding(SoundSoureBox.MuteProperty, bind6);
            Binding bind7 = new Binding("ch3.muteInput") { Source = quan };
            bind7.Mode = BindingMode.TwoWay;
            bind7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source3.SetBinding(SoundSoureBox.MuteProperty, bind7);
            Binding bind8 = new Binding("ch4.muteInput") { Source = quan };
            bind8.Mode = BindingMode.TwoWay;
            bind8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source4.SetBinding(SoundSoureBox.MuteProperty, bind8);

            //输出自定义按钮名
            Binding outb1 = new Binding("outNames.Name1") { Source = quan };
            outb1.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(ContentControl.ContentProperty, outb1);
            Binding outb2 = new Binding("outNames.Name2") { Source = quan };
            outb2.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(ContentControl.ContentProperty, outb2);
            Binding outb3 = new Binding("outNames.Name3") { Source = quan };
            outb3.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(ContentControl.ContentProperty, outb3);
            Binding outb4 = new Binding("outNames.Name4") { Source = quan };
            outb4.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(ContentControl.ContentProperty, outb4);

            //DelayControl延时
            Binding delay1 = new Binding("ch1.DelayInput") { Source = quan };
            delay1.Mode = BindingMode.TwoWay;
            delay1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay1.Delay = 50;
            in1_delayControl.SetBinding(DelayControl.delayProperty, delay1);

            Binding delay2 = new Binding("ch2.DelayInput") { Source = quan };
            delay2.Mode = BindingMode.TwoWay;
            delay2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay2.Delay = 50;
            in2_delayControl.SetBinding(DelayControl.delayProperty, delay2);

            Binding delay3 = new Binding("ch3.DelayInput") { Source = quan };
            delay3.Mode = BindingMode.TwoWay;
            delay3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay3.Delay = 50;
            in3_delayControl.SetBinding(DelayControl.delayProperty, delay3);

            Binding delay4 = new Binding("ch4.DelayInput") { Source = quan };
            delay4.Mode = BindingMode.TwoWay;
            delay4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay4.Delay = 50;
            in4_delayControl.SetBinding(DelayControl.delayProperty, delay4);
            // The enable state and the custom names are bound after the value bindings, as the
            // final step of this method.
            BindingSource_IsEnabled();
            Binding_CustomName();
        }
        private void BindingSource_IsEnabled()
        {
            // A single Binding object is applied to all four source boxes. WPF creates a separate
            // expression for each target, so all four enable and disable together from
            // myRankS.input_source.
            Binding bind1 = new Binding("myRankS.input_source") { Source = quan };
            bind1.Mode = BindingMode.OneWay;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(SoundSoureBox.IsEnabledProperty, bind1);
            source2.SetBinding(SoundSoureBox.IsEnabledProperty, bind1);
            source3.SetBinding(SoundSoureBox.IsEnabledProperty, bind1);
            source4.SetBinding(SoundSoureBox.IsEnabledProperty, bind1);
        }
        private void Binding_CustomName()
        {
            // One-way bindings of each source box's display name to sourceNames.Name1 through
            // Name4.
            Binding name1 = new Binding("sourceNames.Name1") { Source = quan };
            name1.Mode = BindingMode.OneWay;
            name1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(SoundSoureBox.CustomNameProperty, name1);
            Binding name2 = new Binding("sourceNames.Name2") { Source = quan };
            name2.Mode = BindingMode.OneWay;
            name2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source2.SetBinding(SoundSoureBox.CustomNameProperty, name2);
            Binding name3 = new Binding("sourceNames.Name3") { Source = quan };
            name3.Mode = BindingMode.OneWay;
            name3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source3.SetBinding(SoundSoureBox.CustomNameProperty, name3);
            Binding name4 = new Binding("sourceNames.Name4") { Source = quan };
            name4.Mode = BindingMode.OneWay;
            name4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source4.SetBinding(SoundSoureBox.CustomNameProperty, name4);
        }

        private void Binding_InSignal()
        {
            // Binds the four meters two-way to each channel's SignalValue with immediate
            // write-back. load_device_q may later hide the meters, but the bindings stay in place.
            Binding sv1 = new Binding("ch1.SignalValue") { Source = quan };
            sv1.Mode = BindingMode.TwoWay;
            sv1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM1.SetBinding(InSignalMeter.VProperty, sv1);
            Binding sv2 = new Binding("ch2.SignalValue") { Source = quan };
            sv2.Mode = BindingMode.TwoWay;
            sv2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM2.SetBinding(InSignalMeter.VProperty, sv2);
            Binding sv3 = new Binding("ch3.SignalValue") { Source = quan };
            sv3.Mode = BindingMode.TwoWay;
            sv3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM3.SetBinding(InSignalMeter.VProperty, sv3);
            Binding sv4 = new Binding("ch4.SignalValue") { Source = quan };
            sv4.Mode = BindingMode.TwoWay;
            sv4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM4.SetBinding(InSignalMeter.VProperty, sv4);
        }

        private void load_device_q()
        {
            // Applies only when IsFlow("q") is true. It swaps the four meters for the sp_Buttons
            // panel and shows input1_Polarity only in the 1-input, 2-output case.
            if (!Uesr.IsFlow("q")) { return; }
            ISM1.Visibility = ISM2.Visibility = ISM3.Visibility = ISM4.Visibility = Visibility.Collapsed;
            sp_Buttons.Visibility = Visibility.Visible;
            if (quan.Basic.InputTDNum == 1 && quan.Basic.OutTDNum == 2)
            {
                input1_Polarity.Visibility = Visibility.Visible;
            }
            // The group-lock checkbox appears only when group 0 is grouped. Its stored state is
            // loaded only in that case; otherwise it keeps its initial state, and setGroupLock
            // ignores it.
            bool isShow = GroupTool.IsGrouped(0);
            cbGroupLock.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
            if (isShow)
            {
                cbGroupLock.IsChecked = quan.Basic.IsGroupLock;
            }
            setGroupLock();
            input1_mute.Visibility = Visibility.Visible;
            source1.CollapsedSoureMute();
        }

        /// <summary>
        /// When grouped and locked, the local IsEnabled = false on input1_delay replaces any
        /// binding on that property. The else branch therefore recreates the myRankS.input_Delay
        /// binding. Example: lock on gives a disabled, bound-free toggle, and lock off rebinds it.
        /// </summary>
        private void setGroupLock()
        {
            bool isShow = GroupTool.IsGrouped(0);
            if (isShow && cbGroupLock.IsChecked.Value)
            {
                input1_delay.IsEnabled = false;
                la_groupLock1.Visibility = Visibility.Visible;
            }
            else
            {
                // The Source here is the myRankS object read at call time, so this binding keeps
                // following that object even if quan.myRankS is later replaced.
                Binding bind = new Binding("input_Delay") { Source = quan.myRankS };
                bind.Mode = BindingMode.OneWay;
                bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                input1_delay.SetBinding(CheckBox.IsEnabledProperty, bind);
                la_groupLock1.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 设置EQBinding的Tag值
        /// </summary>
        private void setBindingEQTag()
        {
            // Each EQ button's Tag follows its channel's EQdata.IsEnabled through the
            // fromat_ON_OFF converter. The EQdata object is captured now as Source, so a later
            // replacement of quan.chN.EQdata is not followed.
            Binding eq1 = new Binding("IsEnabled") { Source = quan.ch1.EQdata };
            eq1.Mode = BindingMode.OneWay;
            eq1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            eq1.Converter = new fromat_ON_OFF();
            input1_EQ.SetBinding(Button.TagProperty, eq1);
            Binding eq2 = new Binding("IsEnabled") { Source = quan.ch2.EQdata };
            eq2.Mode = BindingMode.OneWay;
            eq2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            eq2.Converter = new fromat_ON_OFF();
            input2_EQ.SetBinding(Button.TagProperty, eq2);
            Binding eq3 = new Binding("IsEnabled") { Source = quan.ch3.EQdata };
            eq3.Mode = BindingMode.OneWay;
            eq3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            eq3.Converter = new fromat_ON_OFF();
            input3_EQ.SetBinding(Button.TagProperty, eq3);
            Binding eq4 = new Binding("IsEnabled") { Source = quan.ch4.EQdata };
            eq4.Mode = BindingMode.OneWay;
            eq4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            eq4.Converter = new fromat_ON_OFF();
            input4_EQ.SetBinding(Button.TagProperty, eq4);
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cbx = sender as CheckBox;
            // Saves this checkbox's state before ClosePup unchecks every toggle, then restores it.
            // The result is that opening one toggle closes the others but keeps itself open.
            bool p = cbx.IsChecked.Value;
            ClosePup();
            cbx.IsChecked = p;
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider tbx = sender as Slider;
            double a = 1;
            // The wheel step is 0.1 above -20 and 1 at or below it.
            if (tbx.Value > -20)
            {
                a = 0.1;
            }
            else
            {
                a = 1;
            }
            // e.Delta / 120 is integer division. A standard notch of 120 moves one step, and a
            // delta below 120, such as 60, gives 0 and no change. Examples: -10 with +120 gives
            // -9.9, and -25 with -240 gives -27. The result is then clamped to the slider's range.
            double v = tbx.Value + e.Delta / 120 * a;
            if (v < tbx.Minimum) { v = tbx.Minimum; }
            if (v > tbx.Maximum) { v = tbx.Maximum; }
            tbx.Value = v;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider tbx = sender as Slider;
            // The tick spacing matches the wheel step: 0.1 above -20 and 1 at or below.
            if (tbx.Value > -20)
            {
                tbx.TickFrequency = 0.1;
                tbx.TickFrequency = 0.1;
            }
            else
            {
                tbx.TickFrequency = 1;
                tbx.TickFrequency = 1;
            }
            double i = tbx.Value;
            i = System.Math.Abs(i);
            // This is non-zero when the value has a digit beyond the first decimal place. Example:
            // 0.25 gives 25 % 10 = 5, and Math.Round with its default to-even rounding sets the
            // value to 0.2. Values already at one decimal place skip the assignment.
            i = i * 100 % 10;
            if (i > 0) { tbx.Value = System.Math.Round(tbx.Value, 1); }
        }

        /// <summary>
        /// Unchecks the volume and delay toggles of all four channels, including channels whose
        /// rows are hidden. Every handler here calls this first, so at most the toggle being
        /// clicked stays open.
        /// </summary>
        public void ClosePup()
        {
            input1_vol.IsChecked = false;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
            input4_vol.IsChecked = false;

            input1_delay.IsChecked = false;
            input2_delay.IsChecked = false;
            input3_delay.IsChecked = false;
            input4_delay.IsChecked = false;
        }

        private void Buttons_DEQClick(object sender, RoutedEventArgs e)
        {
            ClosePup();
            var sd = sender as Button;
            int st = 1;
            // Unlike the EQ buttons, the channel number here is 1-based. An unrecognised name
            // falls back to channel 1. A new FrameWindow is created on every click.
            switch (sd.Name)
            {
                case "input1_DEQ":
                    st = 1;
                    break;
                case "input2_DEQ":
                    st = 2;
                    break;
                case "input3_DEQ":
                    st = 3;
                    break;
                case "input4_DEQ":
                    st = 4;
                    break;
            }
            var pw = new FrameWindow();
            pw.ShowDEQ_IAG(st);
        }

        private void InputResetClick(object sender, RoutedEventArgs e)
        {
            // The control is disabled while the confirmation is shown. The reset command with
            // arguments 0 and 2 is sent over UDP only if the user confirms. The 500 ms
            // MainWindow.Sleep and the re-enable happen whatever the answer.
            this.IsEnabled = false;
            if (MainWindow.Show_isokWindow((string)FindResource("tip_to_reset")))
            {
                UDP.SendStruct(Struct_test.Gongneng.CMD_RESET_AMP, 0, (byte)2);
            }
            MainWindow.Sleep(500);
            this.IsEnabled = true;
        }

        private void cbGroupLock_Click(object sender, RoutedEventArgs e)
        {
            // Stores the checkbox state in quan.Basic.IsGroupLock, then reapplies it to the delay
            // toggle through setGroupLock.
            quan.Basic.IsGroupLock = cbGroupLock.IsChecked.Value;
            setGroupLock();
        }
    }
}
