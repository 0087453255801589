/*
 * Draws the output section of a device flow chart with up to four input and four output channels.
 * Each label, button and popup here takes its state from the QuanJu instance created below. The
 * constructor sets that instance as DataContext and, on some builds, wires the noise gate
 * controls. On Loaded, the control reads the channel counts, builds its bindings, hides the rows
 * that are not used and applies model and flow adjustments. Buttons open the FIR, EQ and limiter
 * dialogs. EQ goes through the static QuanJu.outputWindow10 and QuanJu.This_TONGDAO. Nearly every
 * handler calls ClosePup first so that only one menu or popup stays open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;


namespace 上位机控制程序1.FlowChart.Flow118
{
    /// <summary>
    /// GL212A_Flow_out.xaml 的交互逻辑
    /// </summary>
    public partial class GL212A_Flow_out : UserControl
    {
        /// <summary>
        /// 全局数据
        /// </summary>
        private QuanJu quan = new QuanJu();
        /// <summary>
        /// 高度
        /// </summary>
        private double AH;
        /// <summary>
        /// 宽度
        /// </summary>
        private double AW;
        /// <summary>
        /// 输入通道
        /// </summary>
        private int InTD = 4;
        /// <summary>
        /// 输出通道
        /// </summary>
        private int OutTD = 4;
        /// <summary>
        /// 构造函数
        /// </summary>
        public GL212A_Flow_out()
        {
            // The named elements are created here, so this must run before InitNoiseGate, which
            // reads out1_noise, nb_Nouse1 and the rest and would otherwise find them null.
            InitializeComponent();
            this.DataContext = quan;
          
            // Noise gate bindings are made once, at construction, while the other bindings are
            // rebuilt on every Loaded; this matters because setBindingNoise also adds an event
            // handler.
            InitNoiseGate();
            
        }
        /// <summary>
        /// 关闭控件菜单
        /// </summary>
        public void ClosePup()
        {
            // Unchecks all eight delay and gain toggles and closes all four noise popups; callers
            // then reopen at most one of them, which keeps menus mutually exclusive.
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;
            Popup_Noise1.IsOpen = false;
            Popup_Noise2.IsOpen = false;
            Popup_Noise3.IsOpen = false;
            Popup_Noise4.IsOpen = false;




        }
        /// <summary>
        /// 按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Menus are closed before any dialog is shown, so no popup stays open behind a modal
            // window.
            ClosePup();
            // Dispatch goes by the button's Name, so a XAML name must match a case string exactly;
            // an unmatched name falls through and does nothing, and sender must be a Button.
            Button bu = sender as Button;
            switch (bu.Name)
            {
                case "input1_FIR":
                    {
                        // On SR or Omega builds FIR is a page of a FrameWindow, with the channel
                        // passed 0-based; other builds open a modal Window_FIR with TD set to the
                        // same 0-based channel.
                        if (Uesr.IsSRorOmega_Software())
                        {
                            new MyWindows1.FrameWindow().showFIRPage(0); return;
                        }
                        else
                        {
                            new Window_FIR() { TD = 0 }.ShowDialog();
                        }
                    } break;
                // The EQ window is one shared static instance, and every EQ case sets its title
                // resource key, tab index (0-based), then QuanJu.This_TONGDAO, then calls
                // setTongdao and ShowDialog, in that order. Only this case also calls the first
                // tab's UserControl_Loaded by hand.
                case "out1_EQ": QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out1"); QuanJu.outputWindow10.tabcontrol.SelectedIndex = 0;
                    QuanJu.outputWindow10.out_tongdao1.UserControl_Loaded(null,null);
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog(); break;
                // Limiter channels are passed 1-based (out1 is 1, out4 is 4), unlike the 0-based
                // FIR and EQ indexes; for example, out3_limiter passes 3 while out3_EQ selects tab
                // 2.
                case "out1_limiter":
                    {
                        // WELLATRA builds use the LimiterWindow_XC44 variant; every other build
                        // uses LimiterWindow, with the same channel number.
                        if (Uesr.IsWELLATRA_Software())
                        {
                            new MyWindows1.LimiterWindow_XC44().showLimiter(1); break;
                        }
                        else
                        {
                            new MyWindows1.LimiterWindow().showLimiter(1); break;
                        }
                        
                    }
               

                // Same as input1_FIR, for channel index 1.
                case "input2_FIR":
                    {
                        if (Uesr.IsSRorOmega_Software())
                        {
                            new MyWindows1.FrameWindow().showFIRPage(1); return;
                        }
                        else
                        {
                            new Window_FIR() { TD = 1 }.ShowDialog();
                        }
                    } break;
                case "out2_EQ": 
                    // Output 2 EQ: tab 1 and This_TONGDAO 1.
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out2"); QuanJu.outputWindow10.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog(); break;
                case "out2_limiter":
                    {
                       
                        // Same build split as out1_limiter, with channel 2.
                        if (Uesr.IsWELLATRA_Software())
                        {
                            new MyWindows1.LimiterWindow_XC44().showLimiter(2); break;
                        }
                        else
                        {
                            new MyWindows1.LimiterWindow().showLimiter(2); break;
                        }
                    }
                   
                // Same as input1_FIR, for channel index 2.
                case "input3_FIR":
                    {
                        if (Uesr.IsSRorOmega_Software())
                        {
                            new MyWindows1.FrameWindow().showFIRPage(2); return;
                        }
                        else
                        {
                            new Window_FIR() { TD = 2 }.ShowDialog();
                        }
                    } break;
                case "out3_EQ": 
                    // Output 3 EQ: tab 2 and This_TONGDAO 2.
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out3"); QuanJu.outputWindow10.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog(); break;
                case "out3_limiter":
                    {
                        if (Uesr.IsWELLATRA_Software())
                        {
                            new MyWindows1.LimiterWindow_XC44().showLimiter(3); break;
                        }
                        else
                        {
                            new MyWindows1.LimiterWindow().showLimiter(3); break;
                        }
                    }
               
                // Same as input1_FIR, for channel index 3.
                case "input4_FIR":
                    {
                        if (Uesr.IsSRorOmega_Software())
                        {
                            new MyWindows1.FrameWindow().showFIRPage(3); return;
                        }
                        else
                        {
                            new Window_FIR() { TD = 3 }.ShowDialog();
                        }
                    } break;
                case "out4_EQ": 
                    // Output 4 EQ: tab 3 and This_TONGDAO 3.
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out4"); QuanJu.outputWindow10.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog(); break;
                case "out4_limiter":
                    {
                        if (Uesr.IsWELLATRA_Software())
                        {
                            new MyWindows1.LimiterWindow_XC44().showLimiter(4); break;
                        }
                        else
                        {
                            new MyWindows1.LimiterWindow().showLimiter(4); break;
                        }
                    }
                    
            }
        }
        /// <summary>
        /// 输出增益的鼠标滚轮事件
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The step is 0.1 above -20 and 1 at or below it, so fine steps are used near the top
            // of the range. e.Delta / 120 is integer division: one notch (120) gives 1 step, and a
            // delta under 120 gives 0, so no change. For example, -10 plus one notch gives -9.9,
            // and -25 minus one notch gives -26.
            Slider slider = sender as Slider;
            double step = 1;
            if (slider.Value > -20)
            {
                step = 0.1;
            }
            else
            {
                step = 1;
            }
            double temp = slider.Value + e.Delta / 120 * step;

            // The result is clamped to the slider's own Minimum and Maximum before it is assigned,
            // so the wheel can never push the value outside the range.
            if (temp < slider.Minimum)
            {
                temp = slider.Minimum;
            }
            if (temp > slider.Maximum)
            {
                temp = slider.Maximum;
            }
            slider.Value = temp;
        }
        /// <summary>
        /// 数值改变
        /// </summary>
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Keeps the value at one decimal, since repeated 0.1 steps are not exact in binary
            // floating point. Assigning inside ValueChanged raises the event again only if
            // rounding changed the value, and the second pass then leaves it as is.
            slider.Value = Math.Round(slider.Value, 1);
        }
        /// <summary>
        /// 通道显示
        /// </summary>
        public void TongDaoShow()
        {
            // Rows are hidden from the top down: inputs above InTD and outputs above OutTD are
            // collapsed. lable_In1 and flow_SP1 are never hidden here. This method only collapses,
            // except in the 2-in/4-out branch, so a later call with larger counts does not bring
            // rows back.
            if (InTD < 4)
            {
                lable_In4.Visibility = Visibility.Collapsed;
            }
            if (InTD < 3)
            {
                lable_In3.Visibility = Visibility.Collapsed;
            }
            if (InTD < 2)
            {

                lable_In2.Visibility = Visibility.Collapsed;
            }
            if (OutTD < 3)
            {
                flow_SP3.Visibility = Visibility.Collapsed;
            }
            if (OutTD < 2)
            {
                flow_SP2.Visibility = Visibility.Collapsed;
            }
            if (OutTD < 4)
            {
                flow_SP4.Visibility = Visibility.Collapsed;
            }
            // With one input, the merge border spans the outputs; for example, OutTD 4 gives a
            // height of 100 * 3 = 300, and the single label is centred.
            if (InTD == 1)
            {
                lable_In1.SetResourceReference(ContentControl.ContentProperty, "input");
                boder_merge.Height = 100 * (OutTD - 1);
                inLable_SP.VerticalAlignment = VerticalAlignment.Center;
                inLable_SP.Margin = new Thickness(0);
            }
            else if (InTD == 2 && OutTD == 3)
            {
                // With 2 inputs and 3 outputs, the border height is 100 * (3 - 2) = 100, input 1
                // sits 50 down and input 2 sits 40 + 50 = 90 down.
                boder_merge.Height = 100 * (OutTD - 2);
                lable_In1.Margin = new Thickness(0, 50 * (OutTD - 2), 0, 0);
                lable_In2.Margin = new Thickness(0, 40+50 * (OutTD - 2), 0, 0);
            }
            else if (InTD == 2 && OutTD == 4)
            {
                // With 2 inputs and 4 outputs, the checks above have already collapsed In3 and In4
                // (InTD < 4 and InTD < 3), and this turns them visible again.
                lable_In3.Visibility = Visibility.Visible;
                lable_In4.Visibility = Visibility.Visible;
            }
            // Runs after the row logic above, so its flow_SP1 height of 200 wins over anything set
            // before it.
            setSR_CV318_218();
        }
        /// <summary>
        /// 初始化带通道CV-318/218
        /// </summary>
        private void setSR_CV318_218()
        {
            // Applies only to a 1-in/1-out device whose Model string equals "CV-318" or "CV-218"
            // exactly, with case-sensitive string equality. Both models swap the single output
            // button for the sub panel and drop the arrow. CV-218 also hides bt_out_sub3.
            if (quan.Basic.InputTDNum == 1 && quan.Basic.OutTDNum == 1)
            {
                if (quan.Basic.Model == "CV-318")
                {
                    sp_SUB.Visibility = Visibility.Visible;
                    bt_out1.Visibility = Visibility.Collapsed;
                    flow_SP1.Height = 200;
                    la_out1_arrow.Visibility = Visibility.Collapsed;
                }
                else if (quan.Basic.Model == "CV-218")
                {
                    bt_out1.Visibility = Visibility.Collapsed;
                    sp_SUB.Visibility = Visibility.Visible;
                    bt_out_sub3.Visibility = Visibility.Collapsed;
                    flow_SP1.Height = 200;
                    la_out1_arrow.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// 针对不同设备显示初始化
        /// </summary>
        private void setDevice_q()
        {
            // Only the "q" flow uses the rank panels. They take the current isGraying value, which
            // starts false, so they begin disabled, and a reload keeps whatever GrayingDevice_q
            // last set.
            if (!Uesr.IsFlow("q"))
            {
                return;
            }
            sp_rank_ch1.IsEnabled = isGraying;
            sp_rank_ch2.IsEnabled = isGraying;
            sp_rank_ch3.IsEnabled = isGraying;
            sp_rank_ch4.IsEnabled = isGraying;

        }
        /// <summary>
        /// 提供给MainWindow.xaml.cs同步
        /// </summary>
        public void GrayingDevice_q()
        {
            if (!Uesr.IsFlow("q"))
            {
                return;
            }
            // Each call flips the shared flag and applies it to all four rank panels, so two calls
            // return to the starting state; other flows ignore the call and leave the flag alone.
            isGraying = !isGraying;
            sp_rank_ch1.IsEnabled = isGraying;
            sp_rank_ch2.IsEnabled = isGraying;
            sp_rank_ch3.IsEnabled = isGraying;
            sp_rank_ch4.IsEnabled = isGraying;
        }
        private void setDevice_s()
        {
            if (!Uesr.IsFlow("s"))
            {
                return;
            }
            // On the "s" flow, the four noise checkboxes are hidden; any bindings InitNoiseGate
            // attached to them stay in place.
            out1_noise.Visibility = Visibility.Collapsed;
            out2_noise.Visibility = Visibility.Collapsed;
            out3_noise.Visibility = Visibility.Collapsed;
            out4_noise.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Shared by setDevice_q, which applies it on load, and GrayingDevice_q, which toggles it.
        /// </summary>
        private bool isGraying = false;
        /// <summary>
        /// 更新绑定
        /// </summary>
        private void Bindings()
        {
            // The delay paths start from quan, so ch_outN is looked up through the path rather
            // than captured as an object. TwoWay with PropertyChanged writes edits back as they
            // happen, and Delay = 50 makes WPF wait 50 ms after the last change before updating
            // the source, which thins out writes during a drag.
            Binding fbR = new Binding("ch_out1.DelayOut");
            fbR.Source = quan;
            fbR.Mode = BindingMode.TwoWay;
            fbR.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            fbR.Delay = 50;
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, fbR);

            Binding fbR2 = new Binding("ch_out2.DelayOut");
            fbR2.Source = quan;
            fbR2.Mode = BindingMode.TwoWay;
            fbR2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            fbR2.Delay = 50;
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, fbR2);

            Binding fbR3 = new Binding("ch_out3.DelayOut");
            fbR3.Source = quan;
            fbR3.Mode = BindingMode.TwoWay;
            fbR3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            fbR3.Delay = 50;
            out3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, fbR3);

            Binding fbR4 = new Binding("ch_out4.DelayOut");
            fbR4.Source = quan;
            fbR4.Mode = BindingMode.TwoWay;
            fbR4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            fbR4.Delay = 50;
            out4_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, fbR4);

            // Channel 1's bridgeOut, passed through contrary_bool, drives whether the output 2 row
            // is enabled; channel 3's drives output 4 the same way.
            Binding fbR5 = new Binding("ch_out1.bridgeOut");
            fbR5.Source = quan;
            fbR5.Mode = BindingMode.OneWay;

            fbR5.Converter = new contrary_bool();
            flow_SP2.SetBinding(UIElement.IsEnabledProperty, fbR5);

            Binding fbR6 = new Binding("ch_out3.bridgeOut");
            fbR6.Source = quan;
            fbR6.Mode = BindingMode.OneWay;
            fbR6.Converter = new contrary_bool();
            flow_SP4.SetBinding(UIElement.IsEnabledProperty, fbR6);

            // Output button captions follow outNames one-way; editing a button never writes back.
            Binding b1 = new Binding("outNames.Name1");
            b1.Source = quan;
            b1.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(ContentControl.ContentProperty, b1);

            Binding b2 = new Binding("outNames.Name2");
            b2.Source = quan;
            b2.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(ContentControl.ContentProperty, b2);

            Binding b3 = new Binding("outNames.Name3");
            b3.Source = quan;
            b3.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(ContentControl.ContentProperty, b3);

            Binding b4 = new Binding("outNames.Name4");
            b4.Source = quan;
            b4.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(ContentControl.ContentProperty, b4);
            setBindingEQTag();
            setBindingLimitTag();
        }
        private void setBindingEQTag()
        {
            // Unlike the path bindings above, the Source here is the EQdata object fetched at this
            // moment. If ch_out1 or its EQdata is later replaced, the Tag keeps following the old
            // object until Bindings runs again on the next Loaded.
            Binding EQt1 = new Binding("IsEnabled");
            EQt1.Source = quan.ch_out1.EQdata;
            EQt1.Mode = BindingMode.OneWay;
            EQt1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            EQt1.Converter = new fromat_ON_OFF();
            out1_EQ.SetBinding(Button.TagProperty, EQt1);


            Binding EQt2 = new Binding("IsEnabled");
            EQt2.Source = quan.ch_out2.EQdata;
            EQt2.Mode = BindingMode.OneWay;
            EQt2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            EQt2.Converter = new fromat_ON_OFF();
            out2_EQ.SetBinding(Button.TagProperty, EQt2);


            Binding EQt3 = new Binding("IsEnabled");
            EQt3.Source = quan.ch_out3.EQdata;
            EQt3.Mode = BindingMode.OneWay;
            EQt3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            EQt3.Converter = new fromat_ON_OFF();
            out3_EQ.SetBinding(Button.TagProperty, EQt3);



            Binding EQt4 = new Binding("IsEnabled");
            EQt4.Source = quan.ch_out4.EQdata;
            EQt4.Mode = BindingMode.OneWay;
            EQt4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            EQt4.Converter = new fromat_ON_OFF();
            out4_EQ.SetBinding(Button.TagProperty, EQt4);

        }
        private void setBindingLimitTag()
        {
            // The limiter Tag combines two flags, each converted by contrary_bool. As in the EQ
            // tags, the Source is the ch_outN object captured at call time.
            Binding limiter1_RMS = new Binding("RMS_Bypass");
            limiter1_RMS.Source = quan.ch_out1;
            limiter1_RMS.Mode = BindingMode.OneWay;
            limiter1_RMS.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            limiter1_RMS.Converter = new contrary_bool();

            Binding limiter1_Peak = new Binding("Peak_Bypass");
            limiter1_Peak.Source = quan.ch_out1;
            limiter1_Peak.Mode = BindingMode.OneWay;
            limiter1_Peak.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            limiter1_Peak.Converter = new contrary_bool();

            // A MultiBinding hands its values to the converter in the order they were added, so
            // FromatMultiBool_ON_OFF receives the RMS value first and the Peak value second.
            MultiBinding m1 = new MultiBinding();
            m1.Bindings.Add(limiter1_RMS);
            m1.Bindings.Add(limiter1_Peak);
            m1.Converter = new FromatMultiBool_ON_OFF();
            out1_limiter.SetBinding(Button.TagProperty, m1);

            Binding limiter2_RMS = new Binding("RMS_Bypass");
            limiter2_RMS.Source = quan.ch_out2;
            limiter2_RMS.Mode = BindingMode.OneWay;
            limiter2_RMS.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            limiter2_RMS.Converter = new contrary_bool();

            Binding limiter2_Peak = new Binding("Peak_Bypass");
            limiter2_Peak.Source = quan.ch_out2;
            limiter2_Peak.Mode = BindingMode.OneWay;
            limiter2_Peak.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            limiter2_Peak.Converter = new contrary_bool();

            MultiBinding m2 = new MultiBinding();
            m2.Bindings.Add(limiter2_RMS);
            m2.Bindings.Add(limiter2_Peak);
            m2.Converter = new FromatMultiBool_ON_OFF();
            out2_limiter.SetBinding(Button.TagProperty, m2);

            Binding limiter3_RMS = new Binding("RMS_Bypass");
            limiter3_RMS.Source = quan.ch_out3;
            limiter3_RMS.Mode = BindingMode.OneWay;
            limiter3_RMS.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            limiter3_RMS.Converter = new contrary_bool();

            Binding limiter3_Peak = new Binding("Peak_Bypass");
            limiter3_Peak.Source = quan.ch_out3;
            limiter3_Peak.Mode = BindingMode.OneWay;
            limiter3_Peak.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            limiter3_Peak.Converter = new contrary_bool();

            MultiBinding m3 = new MultiBinding();
            m3.Bindings.Add(limiter3_RMS);
            m3.Bindings.Add(limiter3_Peak);
            m3.Converter = new FromatMultiBool_ON_OFF();
            out3_limiter.SetBinding(Button.TagProperty, m3);

            Binding limiter4_RMS = new Binding("RMS_Bypass");
            limiter4_RMS.Source = quan.ch_out4;
            limiter4_RMS.Mode = BindingMode.OneWay;
            limiter4_RMS.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            limiter4_RMS.Converter = new contrary_bool();

            Binding limiter4_Peak = new Binding("Peak_Bypass");
            limiter4_Peak.Source = quan.ch_out4;
            limiter4_Peak.Mode = BindingMode.OneWay;
            limiter4_Peak.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            limiter4_Peak.Converter = new contrary_bool();

            MultiBinding m4 = new MultiBinding();
            m4.Bindings.Add(limiter4_RMS);
            m4.Bindings.Add(limiter4_Peak);
            m4.Converter = new FromatMultiBool_ON_OFF();
            out4_limiter.SetBinding(Button.TagProperty, m4);
        }
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // Any mouse press on the control that reaches this handler closes every menu;
            // InputDown and Noise_PreviewMouseDown mark their events handled, so they do their own
            // closing.
            ClosePup();


        }
        /// <summary>
        /// 鼠标离开控件
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Menus close only when the pointer leaves through an edge band: less than 10 from the
            // left, 40 from the top, or 20 from the right or bottom. For example, at 800 by 400
            // the band is X < 10, X >= 780, Y < 40 or Y >= 380. Before the first SizeChanged, AW
            // and AH are 0, so every exit closes.
            Point p = e.GetPosition(this);
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }

        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The channel counts replace the default of 4 from quan.Basic each time the control
            // loads. Bindings run first, then the row layout, then the per-flow tweaks, so the
            // per-flow tweaks have the last say over enabled and visible states.
            InTD = quan.Basic.InputTDNum;
            OutTD = quan.Basic.OutTDNum;
            Bindings();
            TongDaoShow();
            setDevice_q();
            setDevice_s();
        }
        /// <summary>
        /// 卸载控件
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

            // Popups are closed on unload so none stays open after the control leaves the tree.
            ClosePup();

        }
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // The clicked checkbox's new state is saved, ClosePup clears every toggle, then the
            // saved state is restored. The result is that the clicked menu keeps its state and all
            // others close. IsChecked.Value throws if the box is left in the indeterminate (null)
            // state.
            CheckBox c = sender as CheckBox;
            bool b = c.IsChecked.Value;

            ClosePup();
            c.IsChecked = b;

        }
        private void Binding_IsEnabled1(int num)
        {
            // Binds one limiter button's IsEnabled to myRankS.out_limiter, with num 0 to 3 mapping
            // to outputs 1 to 4. Any other num creates the binding but attaches it nowhere.
            Binding b1 = new Binding("myRankS.out_limiter");
            b1.Source = quan;
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            switch (num)
            {
                case 0:
                    {
                        out1_limiter.SetBinding(Button.IsEnabledProperty, b1); break;
                    }
                case 1:
                    {
                        out2_limiter.SetBinding(Button.IsEnabledProperty, b1); break;
                    }

                case 2:
                    {
                        out3_limiter.SetBinding(Button.IsEnabledProperty, b1); break;
                    }

                case 3:
                    {
                        out4_limiter.SetBinding(Button.IsEnabledProperty, b1); break;
                    }
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The actual size is cached for the edge test in UserControl_MouseLeave.
            AH = ActualHeight;
            AW = ActualWidth;

        }
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // FindResource throws if the tip key is not found in the reachable resources, and the
            // cast requires the resource to be a string.
            ClosePup();
            MainWindow.TipMessage(1, (string)(this.FindResource("OEQ_cpcr_tip")));
        }

        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops it bubbling to UserControl_MouseDown and other
            // ancestors once the input click has been handed to FlowChartTool.
            ClosePup();
            上位机控制程序1.FileTools.FlowChartTool.InputClick();
            e.Handled = true;
        }

        /// <summary>
        /// 初始化噪门
        /// </summary>
        private void InitNoiseGate()
        {
            // Only YW and WELLATRA builds get noise gate bindings and the popup handler; on other
            // builds, pressing a noise checkbox never opens its popup.
            if (!Uesr.IsYW_Software() && !Uesr.IsWELLATRA_Software())
            {
                return;
            }

            setBindingNoise(0);
            setBindingNoise(1);
            setBindingNoise(2);
            setBindingNoise(3);

        }
        /// <summary>
        /// 绑定噪门启停和阀值值
        /// </summary>
        /// <param name="index">索引</param>
        private void setBindingNoise(int index)
        {
            // Index 0 to 3 selects the matching noise checkbox and numeric box; any other index
            // returns before anything is bound.
            CheckBox cb = null;
            上位机控制程序1.Page.NumericBox nb = null;
            switch (index)
            {
                case 0: cb = out1_noise; nb = nb_Nouse1; break;
                case 1: cb = out2_noise; nb = nb_Nouse2; break;
                case 2: cb = out3_noise; nb = nb_Nouse3; break;
                case 3: cb = out4_noise; nb = nb_Nouse4; break;
                default: return;
            }

            // The path is built from the 1-based channel; for example, index 2 gives
            // "ch_out3.NoiseSwitch" and "ch_out3.NoiseGate".
            Binding b1 = new Binding("ch_out" + (index + 1) + ".NoiseSwitch");
            b1.Source = quan;
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            Binding b2 = new Binding("ch_out" + (index + 1) + ".NoiseGate");
            b2.Source = quan;
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // DisplayNoiseStr receives the switch value first and the threshold second, the order
            // they are added, and its result becomes the checkbox Tag.
            MultiBinding mb = new MultiBinding();
            mb.Converter = new DisplayNoiseStr();
            mb.Bindings.Add(b1);
            mb.Bindings.Add(b2);
            //噪门提示
            cb.SetBinding(CheckBox.TagProperty, mb);

            // The threshold box edits NoiseGate directly in TwoWay mode, with the same 50 ms write
            // delay as the delay controls.
            Binding b3 = new Binding("ch_out" + (index + 1) + ".NoiseGate");
            b3.Source = quan;
            b3.Mode = BindingMode.TwoWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b3.Delay = 50;

            //绑定阀值
            nb.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, b3);
            // The handler is added with +=, so this method must run only once per index; a second
            // call would fire the toggle twice per press and leave the popup as it was.
            cb.PreviewMouseDown += Noise_PreviewMouseDown;

        }
        /// <summary>
        /// 噪门复选框鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Noise_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

            // ClosePup sets every noise popup closed, so the toggle that follows always opens the
            // pressed checkbox's popup. A second press reopens it rather than closing it, and the
            // popup is closed by ClosePup from other clicks or by leaving the control.
            CheckBox checkbox = sender as CheckBox;
            ClosePup();
            switch (checkbox.Name)
            {
                case "out1_noise":
                    {
                        this.Popup_Noise1.IsOpen = !this.Popup_Noise1.IsOpen;
                    }
                    break;
                case "out2_noise":
                    {
                        this.Popup_Noise2.IsOpen = !this.Popup_Noise2.IsOpen;
                    }
                    break;
                case "out3_noise":
                    {
                        this.Popup_Noise3.IsOpen = !this.Popup_Noise3.IsOpen;
                    }
                    break;
                case "out4_noise":
                    {
                        this.Popup_Noise4.IsOpen = !this.Popup_Noise4.IsOpen;
                    }
                    break;
            }


            // This is a tunnelling preview event, so marking it handled keeps the press from
            // reaching the checkbox's own mouse handling and from bubbling to
            // UserControl_MouseDown.
            e.Handled = true;
        }
    }
}
