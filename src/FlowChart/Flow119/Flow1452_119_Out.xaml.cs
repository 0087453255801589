/*
 * Drives a WPF panel that shows up to four output channel lanes. One QuanJu instance is both its
 * DataContext and the source of every binding made here. On load it reads the output count and
 * binds the delay, name, EQ and limiter indicators. It then strips lanes and arrow rows beyond
 * that count and disables CPCR options the maximum gain cannot support. Clicks open FIR, EQ or
 * limiter dialogs, while CPCR radio buttons set bridging for output pairs 1-2 and 3-4 and the
 * limiter state of each channel, with isControlCPCR and testBridges carrying state between those
 * handlers. Most handlers first call ClosePup, which clears the delay, gain and CPCR toggles.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Variable;
using System.Windows.Threading;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyWindows2;
using System.Resources;
using System.Windows.Media.Animation;
using 上位机控制程序1.FlowChart;
using 上位机控制程序1.FileTools;

namespace 上位机控制程序1.FlowChart.Flow119
{
    /// <summary>
    /// Interaction logic for Flow1452_119_Out.xaml
    /// </summary>
    public partial class Flow1452_119_Out : UserControl
    {
        /// <summary>
        /// Actual height and width, refreshed by UserControl_SizeChanged and used by
        /// UserControl_MouseLeave to find the edge band; both stay 0 until the first size change.
        /// </summary>
        double AH;
        double AW;
        /// <summary>
        /// True only while out_CPCR_Checked runs for a radio button that holds keyboard focus;
        /// setBridge sends the UDP bridge command only when it is set, and the handler resets it to
        /// false at the end.
        /// </summary>
        bool isControlCPCR;
        /// <summary>
        /// Serves as DataContext and as the source of all code bindings below, so every delay,
        /// name, EQ and limiter indicator reads from this one instance.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Output channel count; starts at 4 and is replaced by quan.Basic.OutTDNum in
        /// UserControl_Loaded before TongDaoShow uses it.
        /// </summary>
        int TNums = 4;
        /// <summary>
        /// Last bridge state per output pair: slot 0 for outputs 1-2 and slot 1 for outputs 3-4,
        /// the only two slots written. LimiteSetIAG compares against it to see whether the state
        /// really changed.
        /// </summary>
        bool[] testBridges = new bool[4];

        public Flow1452_119_Out()
        {
            InitializeComponent();
            this.DataContext = quan;
        }

        /// <summary>
        /// Unchecks the delay, gain and CPCR toggles of all four outputs, including those in lanes
        /// TongDaoShow removed, so each caller continues with none of them checked.
        /// </summary>
        public void ClosePup()
        {
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;

            out1_CPCR.IsChecked = false;
            out2_CPCR.IsChecked = false;
            out3_CPCR.IsChecked = false;
            out4_CPCR.IsChecked = false;
        }

        /// <summary>
        /// Dispatches on the clicked button's Name. FIR windows take a zero-based TD (0 to 3), and
        /// the EQ tab index and QuanJu.This_TONGDAO are also zero-based, while showLimiter takes
        /// the output number counted from 1. Names not listed fall to default and do nothing.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "input1_FIR":
                    {
                        new MyWindows.Window_FIR() { TD = 0 }.ShowDialog();
                        break;
                    }
                case "out1_EQ":
                    {
                        // The EQ dialog is one shared window held in QuanJu.outputWindow10; its
                        // title resource, tab, This_TONGDAO and setTongdao are set before
                        // ShowDialog so it opens on output 1.
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 0;
                        // Only the output 1 case runs out_tongdao1's load handler before showing;
                        // the other outputs go straight to setTongdao.
                        QuanJu.outputWindow10.out_tongdao1.UserControl_Loaded(null, null);
                        QuanJu.This_TONGDAO = 0;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                        break;
                    }
                case "out1_limiter":
                    {
                        new RmsPeakWindow().showLimiter(1);
                        break;
                    }
                case "input2_FIR":
                    {
                        new MyWindows.Window_FIR() { TD = 1 }.ShowDialog();
                        break;
                    }
                case "out2_EQ":
                    {
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 1;
                        QuanJu.This_TONGDAO = 1;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                        break;
                    }
                case "out2_limiter":
                    {
                        new RmsPeakWindow().showLimiter(2);
                        break;
                    }
                case "input3_FIR":
                    {
                        new MyWindows.Window_FIR() { TD = 2 }.ShowDialog();
                        break;
                    }
                case "out3_EQ":
                    {
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 2;
                        QuanJu.This_TONGDAO = 2;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                        break;
                    }
                case "out3_limiter":
                    {
                        new RmsPeakWindow().showLimiter(3);
                        break;
                    }
                case "input4_FIR":
                    {
                        new MyWindows.Window_FIR() { TD = 3 }.ShowDialog();
                        break;
                    }
                case "out4_EQ":
                    {
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 3;
                        QuanJu.This_TONGDAO = 3;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                        break;
                    }
                case "out4_limiter":
                    {
                        new RmsPeakWindow().showLimiter(4);
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves the slider one step per 120 units of Delta: steps of 0.1 while the value is above
        /// -20 and steps of 1 at -20 or below, clamped to the slider's range. For example, -10 with
        /// Delta 120 gives -9.9, and -25 with Delta -120 gives -26.
        /// </summary>
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            Double i = 1;
            if (s.Value > -20)
            {
                i = 0.1;
            }
            else
            {
                i = 1;
            }
            // Delta / 120 is integer division, so a Delta smaller than 120 in magnitude, such as
            // 60, moves nothing, and 240 moves two steps.
            Double a = s.Value + (e.Delta / 120) * i;
            if (a < s.Minimum)
                a = s.Minimum;
            if (a > s.Maximum)
                a = s.Maximum;
            s.Value = a;
        }

        /// <summary>
        /// Keeps the value at one decimal place. Writing back the rounded value raises ValueChanged
        /// again, but that pass rounds to the same value, which WPF does not treat as a change, so
        /// the handler does not loop.
        /// </summary>
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            s.Value = Math.Round(s.Value, 1);
        }

        /// <summary>
        /// Removes grid rows and lane elements for outputs above TNums and disables CPCR options by
        /// maximum gain. Each removal block checks out_flow.Children.Count first, so a repeated
        /// call does not remove further elements.
        /// </summary>
        public void TongDaoShow()
        {
            int num = TNums;
            // Runs Count - num times and removes from the front each time; with 4 rows and num 2
            // the loop runs for i = 3 and 2, leaving 2 rows in both out_flow and grid_arrow1.
            for (int i = out_flow.RowDefinitions.Count - 1; i >= num; i--)
            {
                out_flow.RowDefinitions.RemoveAt(0);
                grid_arrow1.RowDefinitions.RemoveAt(0);
            }
            // The blocks cascade: num 1 passes all three and drops outputs 4, 3 and 2, while num 3
            // drops only output 4. grid_arrow1 children are removed by index from 3 down to 1, so
            // each RemoveAt still points at the intended element.
            if (num <= 3 && out_flow.Children.Count > 3)
            {
                inLable_SP.Children.Remove(border_in4);
                outLable_SP.Children.Remove(bt_out4);
                out_flow.Children.Remove(flow_SP4);
                grid_arrow1.Children.RemoveAt(3);
            }
            if (num <= 2 && out_flow.Children.Count > 2)
            {
                inLable_SP.Children.Remove(border_in3);
                outLable_SP.Children.Remove(bt_out3);
                out_flow.Children.Remove(flow_SP3);
                grid_arrow1.Children.RemoveAt(2);
                bridge_SP.Children.Remove(bridge34);
            }
            if (num <= 1 && out_flow.Children.Count > 1)
            {
                grid_arrow1.Children.RemoveAt(1);
                inLable_SP.Children.Remove(border_in2);
                outLable_SP.Children.Remove(bt_out2);
                out_flow.Children.Remove(flow_SP2);
                // With a single output left, the bridge panel and outline1 are hidden rather than
                // removed.
                bridge_SP.Visibility = Visibility.Hidden;
                outline1.Visibility = Visibility.Hidden;
            }
            // RB3 stays enabled only for a maximum gain above 39, and RB2 only for 37 or more:
            // with 38 only RB3 is disabled, with 36 both are, and with 40 neither is.
            double m = quan.Basic.MaxGain;
            if (m <= 39)
            {
                cpcr1_RB3.IsEnabled = false;
                cpcr2_RB3.IsEnabled = false;
                cpcr3_RB3.IsEnabled = false;
                cpcr4_RB3.IsEnabled = false;
            }
            if (m < 37)
            {
                cpcr1_RB2.IsEnabled = false;
                cpcr2_RB2.IsEnabled = false;
                cpcr3_RB2.IsEnabled = false;
                cpcr4_RB2.IsEnabled = false;
            }
        }

        /// <summary>
        /// Binds each output's delay control two-way to ch_outN.DelayOut and each output button's
        /// content one-way to its name in outNames; every path starts at quan.
        /// </summary>
        private void Bindings()
        {
            Binding binding1 = new Binding("ch_out1.DelayOut");
            binding1.Source = quan;
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay 50 holds the write to DelayOut until the control has stopped changing for 50
            // ms, so dragging the delay produces fewer source updates.
            binding1.Delay = 50;
            out1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding1);

            Binding binding2 = new Binding("ch_out2.DelayOut");
            binding2.Source = quan;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            out2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding2);

            Binding binding3 = new Binding("ch_out3.DelayOut");
            binding3.Source = quan;
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding3.Delay = 50;
            out3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding3);

            Binding binding4 = new Binding("ch_out4.DelayOut");
            binding4.Source = quan;
            binding4.Mode = BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding4.Delay = 50;
            out4_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, binding4);

            Binding binding5 = new Binding("outNames.Name1");
            binding5.Source = quan;
            binding5.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(Button.ContentProperty, binding5);

            Binding binding6 = new Binding("outNames.Name2");
            binding6.Source = quan;
            binding6.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(Button.ContentProperty, binding6);

            Binding binding7 = new Binding("outNames.Name3");
            binding7.Source = quan;
            binding7.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(Button.ContentProperty, binding7);

            Binding binding8 = new Binding("outNames.Name4");
            binding8.Source = quan;
            binding8.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(Button.ContentProperty, binding8);
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Clears the toggles when the pointer leaves through an edge band of 10 units on the left,
        /// 40 on the top and 20 on the right and bottom; with AW 800 the right band starts at X
        /// 780. Before the first SizeChanged, AW and AH are 0, so any exit clears them.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        /// <summary>
        /// TNums must be set before TongDaoShow reads it. Loaded can run again when the control
        /// re-enters the visual tree; the bindings are then replaced, and TongDaoShow's count
        /// checks stop double removal.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TNums = quan.Basic.OutTDNum;
            Bindings();
            TongDaoShow();
            setBindingEQTag();
            setBindingLimitTag();
        }
        /// <summary>
        /// Binds each EQ button's Tag to the IsEnabled of that output's EQdata through
        /// fromat_ON_OFF. The source is the EQdata object held when this runs, so the path is read
        /// from that object alone.
        /// </summary>
        private void setBindingEQTag()
        {
            
            Binding binding2 = new Binding("IsEnabled");
            binding2.Source = quan.ch_out1.EQdata;
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Converter = new fromat_ON_OFF();
            out1_EQ.SetBinding(Button.TagProperty, binding2);

            Binding binding3 = new Binding("IsEnabled");
            binding3.Source = quan.ch_out2.EQdata;
            binding3.Mode = BindingMode.OneWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding3.Converter = new fromat_ON_OFF();
            out2_EQ.SetBinding(Button.TagProperty, binding3);

            Binding binding4 = new Binding("IsEnabled");
            binding4.Source = quan.ch_out3.EQdata;
            binding4.Mode = BindingMode.OneWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding4.Converter = new fromat_ON_OFF();
            out3_EQ.SetBinding(Button.TagProperty, binding4);

            Binding binding5 = new Binding("IsEnabled");
            binding5.Source = quan.ch_out4.EQdata;
            binding5.Mode = BindingMode.OneWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding5.Converter = new fromat_ON_OFF();
            out4_EQ.SetBinding(Button.TagProperty, binding5);
        }
        /// <summary>
        /// Each limiter button's Tag comes from a MultiBinding of RMS_Bypass and Peak_Bypass of the
        /// same output, each passed through contrary_bool and then combined by
        /// FromatMultiBool_ON_OFF. Each output has its own brace block so the binding variable
        /// names can repeat.
        /// </summary>
        private void setBindingLimitTag()
        {
            {
                Binding binding2 = new Binding("RMS_Bypass");
                binding2.Source = quan.ch_out1;
                binding2.Mode = BindingMode.OneWay;
                binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding2.Converter = new contrary_bool();
                Binding binding3 = new Binding("Peak_Bypass");
                binding3.Source = quan.ch_out1;
                binding3.Mode = BindingMode.OneWay;
                binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding3.Converter = new contrary_bool();
                MultiBinding binding4 = new MultiBinding();
                binding4.Bindings.Add(binding2);
                binding4.Bindings.Add(binding3);
                binding4.Converter = new FromatMultiBool_ON_OFF();
                out1_limiter.SetBinding(Button.TagProperty, binding4);
            }
            {
                Binding binding2 = new Binding("RMS_Bypass");
                binding2.Source = quan.ch_out2;
                binding2.Mode = BindingMode.OneWay;
                binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding2.Converter = new contrary_bool();
                Binding binding3 = new Binding("Peak_Bypass");
                binding3.Source = quan.ch_out2;
                binding3.Mode = BindingMode.OneWay;
                binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding3.Converter = new contrary_bool();
                MultiBinding binding4 = new MultiBinding();
                binding4.Bindings.Add(binding2);
                binding4.Bindings.Add(binding3);
                binding4.Converter = new FromatMultiBool_ON_OFF();
                out2_limiter.SetBinding(Button.TagProperty, binding4);
            }
            {
                Binding binding2 = new Binding("RMS_Bypass");
                binding2.Source = quan.ch_out3;
                binding2.Mode = BindingMode.OneWay;
                binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding2.Converter = new contrary_bool();
                Binding binding3 = new Binding("Peak_Bypass");
                binding3.Source = quan.ch_out3;
                binding3.Mode = BindingMode.OneWay;
                binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding3.Converter = new contrary_bool();
                MultiBinding binding4 = new MultiBinding();
                binding4.Bindings.Add(binding2);
                binding4.Bindings.Add(binding3);
                binding4.Converter = new FromatMultiBool_ON_OFF();
                out3_limiter.SetBinding(Button.TagProperty, binding4);
            }
            {
                Binding binding2 = new Binding("RMS_Bypass");
                binding2.Source = quan.ch_out4;
                binding2.Mode = BindingMode.OneWay;
                binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding2.Converter = new contrary_bool();
                Binding binding3 = new Binding("Peak_Bypass");
                binding3.Source = quan.ch_out4;
                binding3.Mode = BindingMode.OneWay;
                binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding3.Converter = new contrary_bool();
                MultiBinding binding4 = new MultiBinding();
                binding4.Bindings.Add(binding2);
                binding4.Bindings.Add(binding3);
                binding4.Converter = new FromatMultiBool_ON_OFF();
                out4_limiter.SetBinding(Button.TagProperty, binding4);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Keeps the clicked checkbox's state across ClosePup, which unchecks all the toggles, so
        /// after a click at most this checkbox stays checked among them.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            Boolean i1 = cb.IsChecked.Value;
            ClosePup();
            cb.IsChecked = i1;
        }

        /// <summary>
        /// Maps the radio button to output index 0 to 3 from the first five characters of its name
        /// ("cpcr1" to "cpcr4"; any other prefix gives 0) and derives the bridge and limiter flags
        /// from its Tag. For example, a cpcr3 button tagged BLowZ gives num 2, bridges outputs 3
        /// and 4 and enables limiter 3.
        /// </summary>
        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {
            ClosePup();
            RadioButton rb = sender as RadioButton;
            // Focus on this very button decides whether setBridge may send the command; a check
            // while focus is elsewhere only updates the UI.
            isControlCPCR = Keyboard.FocusedElement == rb;
            int num = 0;
            switch (rb.Name.Substring(0, 5))
            {
                case "cpcr1":
                    num = 0;
                    break;
                case "cpcr2":
                    num = 1;
                    break;
                case "cpcr3":
                    num = 2;
                    break;
                case "cpcr4":
                    num = 3;
                    break;
                default:
                    break;
            }
            bool isBridge = false;//false等于100V,等于normal
            bool isLimiterEnable = false;
            // LowZ enables only the limiter, BLowZ bridges and enables it, B70V and B100V bridge
            // with the limiter off, and any other tag leaves both false.
            switch (rb.Tag.ToString())
            {
                case "LowZ":
                    isLimiterEnable = true;
                    break;
                case "BLowZ":
                    isBridge = true;
                    isLimiterEnable = true;
                    break;
                case "B70V":
                    isBridge = true;
                    break;
                case "B100V":
                    isBridge = true;
                    break;
                default:
                    break;
            }
            // Only outputs 1 and 3 (num 0 and 2) own a bridge setting, and num / 2 turns them into
            // pair index 0 or 1; radio buttons of outputs 2 and 4 change only the limiter.
            if (num % 2 == 0)//输出A端口
            //isBridge等于该端口对应的桥接端口变量
            {
                setBridge(num / 2, isBridge);
            }
            setIsLimiterEnable(num, isLimiterEnable);
            // Reset so that later checks made from code do not send.
            isControlCPCR = false;
        }
        /// <summary>
        /// Shows the bridge state for a pair, disables the second lane of that pair while bridged,
        /// rescales limiter values, records the state, and sends OutBridge when the change is
        /// user-initiated. LimiteSetIAG must run before testBridges is written, because it compares
        /// the new state against the old one stored there.
        /// </summary>
        private void setBridge(int index, bool isBridge)
        {
            switch (index)
            {
                case 0:
                    bridge12.IsChecked = isBridge;
                    flow_SP2.IsEnabled = !isBridge;
                    break;
                case 1:
                    bridge34.IsChecked = isBridge;
                    flow_SP4.IsEnabled = !isBridge;
                    break;
                default:
                    break;
            }
            // td is index * 2, so 0 for output 1 or 2 for output 3.
            LimiteSetIAG(index * 2,isBridge);
            testBridges[index] = isBridge;

            // The UI and testBridges are already updated even when nothing is sent.
            if (!isControlCPCR)
                return;
            MainWindow.Sleep(100);
            byte br = 0;
            if (isBridge)
                br = 0x01;

            switch (index)
            {
                case 0://out1
                    {
                        // Sends only when the stored bridgeOut differs, so switching from B100V to
                        // B70V sends nothing. The second argument is 0x00 for outputs 1-2 and 0x01
                        // for 3-4, and the last byte is 1 when bridged and 0 otherwise; bridgeOut
                        // is stored after the send.
                        if (quan.ch_out1.bridgeOut != isBridge)
                        {
                            UDP.SendStruct(Struct_test.Gongneng.OutBridge, 0x00, Struct_test.in_out_flag.@out, br);
                            MainWindow.Sleep(50);
                            quan.ch_out1.bridgeOut = isBridge;
                        }
                        break;
                    }
                case 1://out3
                    {
                        if (quan.ch_out3.bridgeOut != isBridge)
                        {
                            UDP.SendStruct(Struct_test.Gongneng.OutBridge, 0x01, Struct_test.in_out_flag.@out, br);
                            MainWindow.Sleep(50);
                            quan.ch_out3.bridgeOut = isBridge;
                        }
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// Enables or disables the chosen limiter button; on enable, the direct true is at once
        /// replaced by a binding to myRankS.out_limiter, so the final state follows that property.
        /// Assigning IsEnabled directly also removes any binding set earlier, so a disabled limiter
        /// stays off until a LowZ type is chosen again.
        /// </summary>
        private void setIsLimiterEnable(int index, bool isLimiterEnable)
        {
            switch (index)
            {
                case 0://out1
                    {
                        out1_limiter.IsEnabled = isLimiterEnable;
                    }
                    break;
                case 1://out2
                    {
                        out2_limiter.IsEnabled = isLimiterEnable;
                    }
                    break;
                case 2://out3
                    {
                        out3_limiter.IsEnabled = isLimiterEnable;
                    }
                    break;
                case 3://out4
                    {
                        out4_limiter.IsEnabled = isLimiterEnable;
                    }
                    break;
                default:
                    break;
            }
            if (isLimiterEnable)
                Binding_IsEnabled1(index);
        }
        /// <summary>
        /// Creates a new OneWay binding to quan's myRankS.out_limiter for the limiter button of
        /// output num (0 to 3); any other num binds nothing.
        /// </summary>
        private void Binding_IsEnabled1(int num)
        {
            Binding binding = new Binding("myRankS.out_limiter");
            binding.Source = quan;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            switch (num)
            {
                case 0:
                    out1_limiter.SetBinding(UIElement.IsEnabledProperty, binding);
                    break;
                case 1:
                    out2_limiter.SetBinding(UIElement.IsEnabledProperty, binding);
                    break;
                case 2:
                    out3_limiter.SetBinding(UIElement.IsEnabledProperty, binding);
                    break;
                case 3:
                    out4_limiter.SetBinding(UIElement.IsEnabledProperty, binding);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rescales the limiter values of output td when a pair's bridge state changes. This
        /// happens only when Uesr.IsIAG_Software() is true, QuanJu.TestFalge is set and the control
        /// is loaded. While not loaded it returns early, yet setBridge still records the state in
        /// testBridges, so later comparisons start from it.
        /// </summary>
        private void LimiteSetIAG(int td, bool isBridge)
        {
            if (!Uesr.IsIAG_Software())
                return;

            if (!QuanJu.TestFalge || !this.IsLoaded)
                return;

            if(testBridges[td/2] == isBridge)
                return;//设置的桥接状态与当前桥接状态一致，不修改插值，得到之前的值

            // Values are written on the Channels_out object that getCHOutput returns for td.
            Channels_out channels_Out = Clipboard.getCHOutput(td);
            // Bridging halves RMS_Value and Peak_Value; unbridging doubles them but caps each at
            // RMS_max or peak_max. With Peak_Value 10 and peak_max 15, bridging gives 5 and
            // unbridging gives 10 again, but a value raised to 9 while bridged comes back as 15,
            // not 18.
            if (isBridge)
            {
                channels_Out.RMS_Value = channels_Out.RMS_Value / 2;
                channels_Out.Peak_Value = channels_Out.Peak_Value / 2;
            }
            else
            {
                double value = channels_Out.Peak_Value * 2;
                if (value > channels_Out.peak_max)
                    value = channels_Out.peak_max;
                channels_Out.Peak_Value = value;

                value = channels_Out.RMS_Value * 2;
                if (value > channels_Out.RMS_max)
                    value = channels_Out.RMS_max;
                channels_Out.RMS_Value = value;
            }
        }
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Stores the size for UserControl_MouseLeave's edge check.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        /// <summary>
        /// Marks the event handled so ordinary MouseDown handlers further along the route skip it
        /// after the input click has been passed to FlowChartTool.
        /// </summary>
        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
            FlowChartTool.InputClick();
            e.Handled = true;
        }
    }
}
