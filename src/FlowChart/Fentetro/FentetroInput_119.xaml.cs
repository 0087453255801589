/*
 * Drives a WPF user control that shows four input channels. It wires each channel's source box,
 * delay control, signal meter and output button label to properties of one QuanJu instance, which
 * is also the DataContext. On Loaded it applies variant-specific limits and layout in a fixed
 * order, reads the channel count, builds all bindings in code and then hides channels that the
 * count rules out. Eight toggles (four volume, four delay) are reset through ClosePup by most
 * mouse, size, load and button events. Buttons open the shared input window on a chosen tab, open
 * a DEQ or link page in a new FrameWindow, or show a password prompt that raises
 * SoftwareTool.SubRank.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart.Fentetro
{
    /// <summary>
    /// FentetroInput_119.xaml 的交互逻辑
    /// </summary>
    public partial class FentetroInput_119 : UserControl
    {
     

        /// <summary>
        /// Cached ActualHeight and ActualWidth, refreshed only in UserControl_SizeChanged and read
        /// by UserControl_MouseLeave; both stay 0 until the first size change.
        /// </summary>
        private double AH, AW;
        /// <summary>
        /// Per-control instance used as the DataContext and as the explicit Source of every binding
        /// built below; the static QuanJu members used by the button handlers are shared across all
        /// instances.
        /// </summary>
        private QuanJu quan = new QuanJu();
        /// <summary>
        /// Channel count, 4 until UserControl_Loaded replaces it with quan.Basic.InputTDNum;
        /// TongDaoShow reads it, so a call before Loaded sees 4.
        /// </summary>
        int TNums = 4;
        public FentetroInput_119()
        {
            InitializeComponent();
            this.DataContext = quan;    //  将quan作为本控件上下文内容。DP的 “INB XX”中的XX指向quan
           
        }
        /// <summary>
        /// Resets any open toggle before handing off to FlowChartTool.OutputClick.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            FlowChartTool.OutputClick();
        }



        /// <summary>
        /// Maps the button name to a zero-based channel index, selects that tab and stores the
        /// index in the static QuanJu.This_TONGDAO, then calls setTongdao before ShowDialog, which
        /// blocks until the dialog closes. A name not listed falls to default and opens nothing.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Only a count of 2 changes anything: the third and fourth panels in both stacks are
        /// collapsed. Any other count leaves the XAML visibility as it is, and nothing here makes
        /// collapsed panels visible again.
        /// </summary>
        public void TongDaoShow()
        {
            switch (TNums)
            {
                case 2:
                    Sp1TD3.Visibility = Visibility.Collapsed;
                    Sp1TD4.Visibility = Visibility.Collapsed;
                    Sp2TD3.Visibility = Visibility.Collapsed;
                    Sp2TD4.Visibility = Visibility.Collapsed;
                    break;
            }
        }






        /// <summary>
        /// Any mouse press on the control resets all toggles.
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Toggles reset only when the pointer leaves near an edge: within 10 of the left, 40
            // of the top, or 20 of the right or bottom. With AW 400 and AH 300, leaving at (5,
            // 100) or (200, 290) resets them, while (200, 150) keeps them. While AW and AH are
            // still 0, X >= -20 holds for any position inside, so every leave resets them.
            Point po = e.GetPosition(this);
            if (po.X < 10 || po.X >= AW - 20 || po.Y < 40 || po.Y >= AH - 20)
            {
                ClosePup();
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters: the WELLATRA and J limits are set first, and the fixed-gain cap can
            // only lower the maximum again. LoadVN119 runs last, so its delay maximum of 300
            // overrides the J values on non-MIDARA software.
            LoadWELLATRAViews();
            LoadDevice_J();
            // The checkbox starts checked when at least one input-volume link exists.
            CB_showLink.IsChecked = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume) > 0;
            // TNums must be read here, before SMxing and TongDaoShow use it below.
            TNums = quan.Basic.InputTDNum;
            BindingSource();
            Binding_InSignal();
            SMxing.TD_Input = TNums;
            SMxing.TD_Output = TNums;
            TongDaoShow();
            source1.Str_Auto = "Backup";
            source2.Str_Auto = "Backup";
            source3.Str_Auto = "Backup";
            source4.Str_Auto = "Backup";

            // This caps the gain slider at 12, the same cap the J and WELLATRA variants apply. A
            // value above 12 is coerced down by the Slider.
            if (SoftwareTool.IsFixedMinGain())
            {
                PL_vol1.Maximum = 12;
                PL_vol2.Maximum = 12;
                PL_vol3.Maximum = 12;
                PL_vol4.Maximum = 12;
            }
            LoadMIDARA_Software();
            LoadVN119();
            // Hiding happens after the checked state was set above, so a hidden checkbox still
            // carries that state.
            if (SoftwareTool.IsNoLink())
            {
                CB_showLink.Visibility = Visibility.Collapsed;
            }
        }

        private void LoadMIDARA_Software()
        {
            // Returns at once unless MIDARA software is detected, so the DEQ buttons, group locks
            // and AES labels otherwise keep their XAML state.
            if (!Uesr.IsMIDARA_Software())
                return;
            // The DEQ buttons are collapsed in XAML and become visible only for VN 118 under
            // MIDARA software.
            if (Uesr.ISVN(118))
            {
                input1_DEQ.Visibility = System.Windows.Visibility.Visible;
                input2_DEQ.Visibility = System.Windows.Visibility.Visible;
                input3_DEQ.Visibility = System.Windows.Visibility.Visible;
                input4_DEQ.Visibility = System.Windows.Visibility.Visible;
            }
            // Indices 0 to 3 map to input1 to input4. A grouped channel gets its delay toggle
            // disabled and its lock label shown; an ungrouped one is left untouched, so nothing
            // here re-enables a toggle.
            for (int i = 0; i < 4; i++)
            {
                bool state = GroupTool.IsGrouped(i);
                switch (i)
                {
                    case 0://1
                        if (state)
                        {
                            input1_delay.IsEnabled = false;
                            la_groupLock1.Visibility = System.Windows.Visibility.Visible;
                        }
                        break;
                    case 1://2
                        if (state)
                        {
                            input2_delay.IsEnabled = false;
                            la_groupLock2.Visibility = System.Windows.Visibility.Visible;
                        }
                        break;
                    case 2://3
                        if (state)
                        {
                            input3_delay.IsEnabled = false;
                            la_groupLock3.Visibility = System.Windows.Visibility.Visible;
                        }
                        break;
                    case 3://4
                        if (state)
                        {
                            input4_delay.IsEnabled = false;
                            la_groupLock4.Visibility = System.Windows.Visibility.Visible;
                        }
                        break;
                }
            }
           // The AES labels alternate, so channels 1 and 3 show AES/EBU 1 and channels 2 and 4
           // show AES/EBU 2.
           source1.setAESStr("AES/EBU 1");
                source2.setAESStr("AES/EBU 2");
                source3.setAESStr("AES/EBU 1");
                source4.setAESStr("AES/EBU 2");          
        }

        /// <summary>
        /// Despite its name, this runs for every software variant except MIDARA. Because it runs
        /// after LoadDevice_J, it replaces J's 40/160 delay limits with 300 on every non-MIDARA
        /// variant.
        /// </summary>
        private void LoadVN119()
        {
            // On MIDARA software the delay maxima keep their XAML values, or the 40 and 160 from
            // LoadDevice_J when flow J applies.
            if (Uesr.IsMIDARA_Software())
                return;
            in1_delayControl.Max = 300;
            in2_delayControl.Max = 300;
            in3_delayControl.Max = 300;
            in4_delayControl.Max = 300;
        }

        /// <summary>
        /// Unchecking on unload keeps a toggle from still being checked when the control is shown
        /// again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Resets the toggles and caches the new actual size for UserControl_MouseLeave.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            AH = ActualHeight;
            AW = ActualWidth;
        }
        /// <summary>
        /// Builds the bindings from quan to the controls in code, setting Source on each so none
        /// depends on DataContext. SignalType is two-way with Delay 50, so a change made on a
        /// source box reaches quan 50 ms after it stops changing rather than on every intermediate
        /// value.
        /// </summary>
        public void BindingSource()
        {
           {     
            Binding b = new Binding("ch1.SignalType");
            b.Source = quan;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Delay = 50;            
            source1.SetBinding(SoundSoureBox.SignalTypeProperty, b);

            Binding b2 = new Binding("ch2.SignalType");
            b2.Source = quan;
            b2.Mode = BindingMode.TwoWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b2.Delay = 50;            
            source2.SetBinding(SoundSoureBox.SignalTypeProperty, b2);

           Binding b3 = new Binding("ch3.SignalType");
            b3.Source = quan;
            b3.Mode = BindingMode.TwoWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b3.Delay = 50;
            source3.SetBinding(SoundSoureBox.SignalTypeProperty, b3);

            Binding b4 = new Binding("ch4.SignalType");
            b4.Source = quan;
            b4.Mode = BindingMode.TwoWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b4.Delay = 50;            
            source4.SetBinding(SoundSoureBox.SignalTypeProperty, b4);
            }

            // AnalogType and muteInput are bound only when VN 118 is detected; otherwise those box
            // properties keep whatever value they already have.
            if (Uesr.ISVN(118))
            {

                Binding b1 = new Binding("ch1.AnalogType");
                b1.Source = quan;
                b1.Mode = BindingMode.TwoWay;
                b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source1.SetBinding(SoundSoureBox.AnalogTypeProperty, b1);

                Binding b2 = new Binding("ch2.AnalogType");
                b2.Source = quan;
                b2.Mode = BindingMode.TwoWay;
                b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source2.SetBinding(SoundSoureBox.AnalogTypeProperty, b2);

                Binding b3 = new Binding("ch3.AnalogType");
                b3.Source = quan;
                b3.Mode = BindingMode.TwoWay;
                b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source3.SetBinding(SoundSoureBox.AnalogTypeProperty, b3);

                Binding b4 = new Binding("ch4.AnalogType");
                b4.Source = quan;
                b4.Mode = BindingMode.TwoWay;
                b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source4.SetBinding(SoundSoureBox.AnalogTypeProperty, b4);

                Binding b5 = new Binding("ch1.muteInput");
                b5.Source = quan;
                b5.Mode = BindingMode.TwoWay;
                b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source1.SetBinding(SoundSoureBox.MuteProperty, b5);

                Binding b6 = new Binding("ch2.muteInput");
                b6.Source = quan;
                b6.Mode = BindingMode.TwoWay;
                b6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source2.SetBinding(SoundSoureBox.MuteProperty, b6);

                Binding b7 = new Binding("ch3.muteInput");
                b7.Source = quan;
                b7.Mode = BindingMode.TwoWay;
                b7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source3.SetBinding(SoundSoureBox.MuteProperty, b7);

                Binding b8= new Binding("ch4.muteInput");
                b8.Source = quan;
                b8.Mode = BindingMode.TwoWay;
                b8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source4.SetBinding(SoundSoureBox.MuteProperty, b8);
            }

            {
                // Output captions are one-way: the buttons show the outNames entries but never
                // write them back.
                Binding b1 = new Binding("outNames.Name1");//自定义输出命名
                b1.Source = quan;
                b1.Mode = BindingMode.OneWay;
                bt_out1.SetBinding(Button.ContentProperty, b1);
            }
            {
                Binding b1 = new Binding("outNames.Name2");//自定义输出命名
                b1.Source = quan;
                b1.Mode = BindingMode.OneWay;
                bt_out2.SetBinding(Button.ContentProperty, b1);
            }
            {
                Binding b1 = new Binding("outNames.Name3");//自定义输出命名
                b1.Source = quan;
                b1.Mode = BindingMode.OneWay;
                bt_out3.SetBinding(Button.ContentProperty, b1);
            }
            {
                Binding b1 = new Binding("outNames.Name4");//自定义输出命名
                b1.Source = quan;
                b1.Mode = BindingMode.OneWay;
                bt_out4.SetBinding(Button.ContentProperty, b1);
            }
            {
                // Delay bindings are two-way with the same 50 ms Delay, so dragging a delay
                // control writes to quan only after it pauses.
                Binding b2 = new Binding("ch1.DelayInput");//ch1输入延时
                b2.Source = quan;
                b2.Mode = BindingMode.TwoWay;
                b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b2.Delay = 50;
                in1_delayControl.SetBinding(DelayControl.delayProperty, b2);
            }
            {
                Binding b2 = new Binding("ch2.DelayInput");//ch2输入延时
                b2.Source = quan;
                b2.Mode = BindingMode.TwoWay;
                b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b2.Delay = 50;
                in2_delayControl.SetBinding(DelayControl.delayProperty, b2);
            }
            {
                Binding b2 = new Binding("ch3.DelayInput");//ch3输入延时
                b2.Source = quan;
                b2.Mode = BindingMode.TwoWay;
                b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b2.Delay = 50;
                in3_delayControl.SetBinding(DelayControl.delayProperty, b2);
            }
            {
                Binding b2 = new Binding("ch4.DelayInput");//ch4输入延时
                b2.Source = quan;
                b2.Mode = BindingMode.TwoWay;
                b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b2.Delay = 50;
                in4_delayControl.SetBinding(DelayControl.delayProperty, b2);
            }
            // The enable and custom-name bindings are added last and do not depend on the bindings
            // above.
            BindingSource_IsEnabled();
            Binding_CustomName();
        }
        private void BindingSource_IsEnabled()
        {
            {
                // One Binding object is applied to all four source boxes, so a single
                // myRankS.input_source value enables or disables them together; it is one-way, so
                // the boxes never write it.
                Binding b1 = new Binding("myRankS.input_source");//输入源控制状态
                b1.Source = quan;
                b1.Mode = BindingMode.OneWay;
                b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source1.SetBinding(SoundSoureBox.IsEnabledProperty, b1);
                source2.SetBinding(SoundSoureBox.IsEnabledProperty, b1);
                source3.SetBinding(SoundSoureBox.IsEnabledProperty, b1);
                source4.SetBinding(SoundSoureBox.IsEnabledProperty, b1);

            }
        }

        private void Binding_CustomName()
        {
            {
                // One-way bindings push each sourceNames entry into the matching box's CustomName;
                // the box cannot change the name.
                Binding b = new Binding("sourceNames.Name1");//自定义输入命名
                b.Source = quan;
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source1.SetBinding(SoundSoureBox.CustomNameProperty, b);
            }
            {
                Binding b = new Binding("sourceNames.Name2");//自定义输入命名
                b.Source = quan;
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source2.SetBinding(SoundSoureBox.CustomNameProperty, b);
            }
            {
                Binding b = new Binding("sourceNames.Name3");//自定义输入命名
                b.Source = quan;
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source3.SetBinding(SoundSoureBox.CustomNameProperty, b);
            }
            {
                Binding b = new Binding("sourceNames.Name4");//自定义输入命名
                b.Source = quan;
                b.Mode = BindingMode.OneWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source4.SetBinding(SoundSoureBox.CustomNameProperty, b);
            }
        }
        /// <summary>
        /// 绑定信号表数值
        /// </summary>
        private void Binding_InSignal()
        {
            {
                // Each meter's V follows the SignalValue of the same channel, two-way with
                // immediate updates and no Delay, unlike the SignalType and delay bindings.
                Binding b0 = new Binding("ch1.SignalValue");//ch1
                b0.Source = quan;
                b0.Mode = BindingMode.TwoWay;
                b0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ISM1.SetBinding(InSignalMeter.VProperty, b0);
            }
            {
                Binding b0 = new Binding("ch2.SignalValue");//ch2
                b0.Source = quan;
                b0.Mode = BindingMode.TwoWay;
                b0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ISM2.SetBinding(InSignalMeter.VProperty, b0);
            }
            {
                Binding b0 = new Binding("ch3.SignalValue");//ch3
                b0.Source = quan;
                b0.Mode = BindingMode.TwoWay;
                b0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ISM3.SetBinding(InSignalMeter.VProperty, b0);
            }
            {
                Binding b0 = new Binding("ch4.SignalValue");//ch4
                b0.Source = quan;
                b0.Mode = BindingMode.TwoWay;
                b0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ISM4.SetBinding(InSignalMeter.VProperty, b0);
            }
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // Saves the clicked checkbox's state before ClosePup unchecks all eight toggles, then
            // restores it. If the sender is one of those toggles, it stays as the user set it
            // while the others are reset.
            CheckBox cb = sender as CheckBox;
            bool state = (bool)cb.IsChecked;
            ClosePup();
            cb.IsChecked = state;

        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Step is 0.1 above -20 and 1 at or below it. e.Delta / 120 is integer division, so a
            // Delta of 120 is one step and a Delta smaller than 120 in size moves nothing. From
            // -10 one notch up gives -9.9; from -30 one notch down gives -31. The result is
            // clamped to Minimum and Maximum.
            Slider cb = sender as Slider;
            double M = 1;
            if (cb.Value > -20) M = 0.1; else M = 1;
            double WL = (double)cb.Value + (e.Delta / 120) * M;
            if (WL < cb.Minimum) WL = cb.Minimum;
            if (WL > cb.Maximum) WL = cb.Maximum;
            cb.Value = WL;
        }
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Tick spacing follows the same -20 threshold as the wheel handler. The remainder test
            // looks at the hundredths: -3.27 gives about 7, so Value is rounded to -3.3. Setting
            // Value raises this event again, but the rounded value leaves a remainder at or near
            // zero and rounds to itself, so it settles.
            Slider Outputgain1 = sender as Slider;
            if (Outputgain1.Value > -20)
            {
                Outputgain1.TickFrequency = 0.1;
                Outputgain1.TickFrequency = 0.1;
            }
            else
            {
                Outputgain1.TickFrequency = 1;
                Outputgain1.TickFrequency = 1;
            }
            double xs = Outputgain1.Value;
            xs = Math.Abs(xs);
            xs = (xs * 100) % 10;
            if (xs > 0)
                Outputgain1.Value = Math.Round(Outputgain1.Value, 1);
        }

        public void ClosePup()
        {
            // Unchecks the four volume and four delay toggles that the other handlers reset before
            // acting.
            input1_vol.IsChecked = false;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
            input4_vol.IsChecked = false;
            input1_delay.IsChecked = false;
            input2_delay.IsChecked = false;
            input3_delay.IsChecked = false;
            input4_delay.IsChecked = false;
        }

        private void Link_Click(object sender, RoutedEventArgs e)
        {
            // Checking asks for confirmation with the tip_LinkAll_vol resource text, and a refusal
            // reverts the box and returns without touching the links. Unchecking applies at once
            // without a prompt.
            CheckBox cb = sender as CheckBox;
            bool state = (bool)cb.IsChecked;
            if (state)
            {
                if (!MainWindow.Show_isokWindow((string)FindResource("tip_LinkAll_vol")))
                {
                    cb.IsChecked = !state;
                    return;
                }

            }
            LinkFunction.setLinkAll_InVol(state);
        }


        private void Buttons_DEQClick(object sender, RoutedEventArgs e)
        {
            // Unlike Buttons_Click, channel numbers here are 1-based, and an unlisted name keeps
            // the default 1. Each click creates a new FrameWindow.
            ClosePup();
            Button bt = sender as Button;
            int Num = 1;
            switch (bt.Name)
            {
                case "input1_DEQ":
                    Num = 1;
                    break;
                case "input2_DEQ":
                    Num = 2;
                    break;
                case "input3_DEQ":
                    Num = 3;
                    break;
                case "input4_DEQ":
                    Num = 4;
                    break;
            }
            FrameWindow FW = new FrameWindow();
            FW.ShowDEQ_MIDARA(Num);
        }

        private void EQ_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Runs as a preview, before the button's Click, and does not set Handled, so the click
            // still proceeds after the prompt. Only Omega software with SubRank 0 prompts; a
            // correct password sets SubRank to 1, so later presses skip the prompt.
            if (!Uesr.IsOmega_Software())
                return;
            if (SoftwareTool.SubRank > 0)
                return;
           Window_input_pwd wip = new Window_input_pwd();
           if (wip.showboolMessage(Uesr.PWD_rank1, "UnLock Password 1"))
           {
              SoftwareTool.SubRank=1;
           }
        }

        private void LoadDevice_J()
        {
            // For flow J, gain sliders are capped at 12, and the delay maxima are 40 for channels
            // 1 and 2 and 160 for channels 3 and 4.
            if (Uesr.IsFlow("J"))
            {
                PL_vol1.Maximum = 12;
                PL_vol2.Maximum = 12;
                PL_vol3.Maximum = 12;
                PL_vol4.Maximum = 12;
                in1_delayControl.Max = 40;
                in2_delayControl.Max = 40;
                in3_delayControl.Max = 160;
                in4_delayControl.Max = 160;
            }
        }

        private void LoadWELLATRAViews()
        {
            // On WELLATRA software the gain cap is 12, and each meter is shrunk to 60 by 30 with a
            // negative right margin of 60 while its line is widened to 76.
            if (Uesr.IsWELLATRA_Software())
            {
                PL_vol1.Maximum = 12;
                PL_vol2.Maximum = 12;
                PL_vol3.Maximum = 12;
                PL_vol4.Maximum = 12;
                ISM1.viewbox.Height = 30;
                ISM1.viewbox.Width = 60;
                ISM1.Margin = new Thickness(0, 0, -60, 30);
                line_ISM1.Width = 76;
                ISM2.viewbox.Height = 30;
                ISM2.viewbox.Width = 60;
                ISM2.Margin = new Thickness(0, 0, -60, 30);
                line_ISM2.Width = 76;
                ISM3.viewbox.Height = 30;
                ISM3.viewbox.Width = 60;
                ISM3.Margin = new Thickness(0, 0, -60, 30);
                line_ISM3.Width = 76;
                ISM4.viewbox.Height = 30;
                ISM4.viewbox.Width = 60;
                ISM4.Margin = new Thickness(0, 0, -60, 30);
                line_ISM4.Width = 76;

            }

        }

        private void btLink_Click(object sender, RoutedEventArgs e)
        {
            // Each click creates a new FrameWindow and shows its input link page; unlike the other
            // buttons, it does not reset the toggles first.
            FrameWindow FW = new FrameWindow();
            FW.showInputLinkPage();
        }

    }
}
