/*
 * Builds the four-channel input page of a flow chart, binding each channel's source selector,
 * delay, signal meter, EQ state and names to one QuanJu instance and opening the EQ, DEQ and link
 * windows from its buttons. On load it reads the channel count and then runs a fixed chain of
 * software and device checks (Uesr, SoftwareTool), each of which may hide controls, relabel
 * sources or change slider and delay limits. Later checks in that chain can overwrite limits set
 * by earlier ones, so their order decides the final limits. Eight toggles (volume and delay per
 * channel) open popups, and almost every mouse, key, size and unload event closes them through
 * ClosePup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyControls2;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1.FlowChart.IXRATRA
{
    public partial class IxratraInput_117 : UserControl
    {
        /// <summary>
        /// Cached ActualHeight, kept in step by UserControl_SizeChanged and read by
        /// UserControl_MouseLeave to find the bottom edge band.
        /// </summary>
        double AH;
        /// <summary>
        /// Cached ActualWidth; both cached sizes stay 0 until the first size change, so before that
        /// every leave position passes the edge test and closes the popups.
        /// </summary>
        double AW;
        /// <summary>
        /// Data source for both the XAML bindings (through DataContext) and every binding built in
        /// code here, which all set Source = quan explicitly.
        /// </summary>
        QuanJu quan = new QuanJu();

        int Duannum_flag = 10;//音源开启开始的值
        /// <summary>
        /// Channel count, 4 until UserControl_Loaded replaces it with quan.Basic.InputTDNum;
        /// TongDaoShow only reacts to the value 2.
        /// </summary>
        int TNums = 4;//通道数
        public IxratraInput_117()
        {
            InitializeComponent();
            // Giving the XAML the same QuanJu instance as the code-built bindings keeps both sets
            // of controls on one set of channel data.
            this.DataContext = quan;

        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Popups are closed first so no volume or delay popup stays open over the output view.
            ClosePup();
            FlowChartTool.OutputClick(); 
        }

        /// <summary>
        /// Opens the shared input window on the channel of the clicked EQ button, using 0-based
        /// indexes for both the tab and QuanJu.This_TONGDAO (input1_EQ gives 0, input4_EQ gives 3).
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button thisbtn= sender as Button;
            switch (thisbtn.Name)
            {
                case "input1_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;//源通道
                    QuanJu.This_TONGDAO = 0;
                    break;
                case "input2_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;//源通道
                    QuanJu.This_TONGDAO = 1;
                    break;
                case "input3_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;//源通道
                    QuanJu.This_TONGDAO = 2;
                    break;
                case "input4_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;//源通道
                    QuanJu.This_TONGDAO = 3;
                    break;
                default:
                    // An unknown button name leaves the page without touching the window, so
                    // setTongdao and ShowDialog run only for the four EQ buttons.
                    return;
            }
            // This_TONGDAO and the tab index are set before setTongdao so the window works on the
            // chosen channel; ShowDialog is modal and blocks this handler until the window closes.
            QuanJu.inputWindow.setTongdao();
            QuanJu.inputWindow.ShowDialog();
        }
        /// <summary>
        /// Hides the channel 3 and 4 panels of both rows when TNums is 2; any other value leaves
        /// all four visible, and nothing here makes hidden panels visible again.
        /// </summary>
        public void TongDaoShow()
        {
            int td_nums = TNums;
            if (td_nums==2)
            {
                Sp1TD3.Visibility = Visibility.Hidden;
                Sp1TD4.Visibility = Visibility.Hidden;

                Sp2TD3.Visibility = Visibility.Hidden;
                Sp2TD4.Visibility = Visibility.Hidden;
            }
        }
        private void delay_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only the key named Return closes the popups; other keys pass through to the delay
            // control.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        private void UserControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Closes the popups when the pointer leaves through an edge band: within 10 px of the
        /// left, within 20 px of the right or bottom, or anywhere in the top 40 px. With AW = 800,
        /// leaving at X = 790 closes them, while leaving at X = 400, Y = 100 keeps them open.
        /// </summary>
        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point relativePoint = e.GetPosition(this);
            if (relativePoint.X < 10 || relativePoint.X >= AW - 20 || relativePoint.Y < 40 || relativePoint.Y >= AH - 20)
            {
                ClosePup();//在空白区域和导线区域关闭所有图层
            }
        }

        /// <summary>
        /// Sets up the page in an order the steps depend on: WELLATRA and J limits, link state,
        /// channel count, bindings, channel visibility, then the remaining software and device
        /// checks, so later checks win on any limit they share.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LoadWELLATRAViews();
            LoadDevice_J();
            // The link box starts checked when at least one input volume link already exists.
            CB_showLink.IsChecked = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume) > 0;
           
            // TNums has to be read before the meter channel counts and TongDaoShow below use it.
            TNums = quan.Basic.InputTDNum;
            BindingSource();
            Binding_InSignal();

            SMxing.TD_Input = TNums;
            SMxing.TD_Output = TNums;
            TongDaoShow();//显示通道

            // Without variant 118 the source mute controls and the link box are removed; with it
            // every source shows "Backup" as its auto label, and a fixed minimum gain caps all
            // four volume sliders at 12.
            if (!Uesr.ISVN(118))
            {
                source1.CollapsedSoureMute();
                source2.CollapsedSoureMute();
                source3.CollapsedSoureMute();
                source4.CollapsedSoureMute();
                CB_showLink.Visibility = Visibility.Hidden;
            }
            else if (Uesr.ISVN(118))
            {
                source1.Str_Auto = "Backup";
                source2.Str_Auto = "Backup";
                source3.Str_Auto = "Backup";
                source4.Str_Auto = "Backup";

                if (SoftwareTool.IsFixedMinGain())
                {
                    PL_vol1.Maximum = 12;
                    PL_vol2.Maximum = 12;
                    PL_vol3.Maximum = 12;
                    PL_vol4.Maximum = 12;
                }
            }
            
            // Line mode 6 gives sources 3 and 4 AES3 labels of their own; later calls to setAESStr
            // in LoadIAG_Software or LoadVN119 set a separate text and do not undo these.
            if (QuanJu.Basic1.LineMode == 6)
            {
                source3.Str_AES3 = "3";
                source4.Str_AES3 = "4";
            }

            // LoadDevice_G runs before LoadIAG_Software and LoadVN119, so a G flow starts at a
            // 4000 delay limit that those two may then lower to 300; a G flow with IAG software,
            // variant 119 and a device other than "006" ends at 300.
            LoadDevice_G();
            
            LoadIAG_Software();
            LoadSR_Software();
            LoadDRALAVIO_Software();
            LoadAB_Software();
            LoadVN119();

            // Hides the link box for no-link software even when variant 118 had left it visible.
            if (SoftwareTool.IsNoLink())
            {
                CB_showLink.Visibility = Visibility.Hidden;
            }
            
            // EQ tag bindings are set last, after every visibility and limit change.
            setBindingEQTag();
        }
        /// <summary>
        /// For flow G, raises each input delay limit to 4000 and hides the auto option of every
        /// source box.
        /// </summary>
        private void LoadDevice_G()
        {
            if (!Uesr.IsFlow("G"))
            {
                return;
            }

            in1_delayControl.Max = 4000; 
            in2_delayControl.Max = 4000; 
            in3_delayControl.Max = 4000; 
            in4_delayControl.Max = 4000;
             
            source1.Ra_auto.Visibility = Visibility.Hidden;
            source2.Ra_auto.Visibility = Visibility.Hidden;
            source3.Ra_auto.Visibility = Visibility.Hidden;
            source4.Ra_auto.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// For IAG software, shows the DEQ buttons with variant 118, ties each volume label to its
        /// group with variant 119, and locks grouped channels; it ends by labelling the sources as
        /// two AES/EBU pairs.
        /// </summary>
        private void LoadIAG_Software()
        { 
            if (!Uesr.IsIAG_Software())
            {
                return;
            }
            if (Uesr.ISVN(118))
            {
                input1_DEQ.Visibility = Visibility.Visible;
                input2_DEQ.Visibility = Visibility.Visible;
                input3_DEQ.Visibility = Visibility.Visible;
                input4_DEQ.Visibility = Visibility.Visible;
            }
            if (Uesr.ISVN(119))
            {
                // Group indexes are 0-based, so label 1 uses group 0 and label 4 uses group 3.
                avolLable1.setInputGroupVol(1 - 1);
                avolLable2.setInputGroupVol(2 - 1);
                avolLable3.setInputGroupVol(3 - 1);
                avolLable4.setInputGroupVol(4 - 1);
                // With variant 119 every device except "006" gets a 300 delay limit, replacing the
                // 4000 LoadDevice_G may have set.
                if (!Uesr.IsV_device("006"))
                {
                    in1_delayControl.Max = 300;
                    in2_delayControl.Max = 300;
                    in3_delayControl.Max = 300;
                    in4_delayControl.Max = 300;
                }
            }
            // For each grouped channel the delay and volume toggles are disabled and its lock
            // label shown; ungrouped channels keep their state, as nothing here enables them.
            for (int  i = 0; i < 4; i++)
            {
                bool  t1 = GroupTool.IsGrouped(i);
                switch (i)
                {
                    case 0:
                        if (t1)
                        {
                            input1_delay.IsEnabled = false;
                            la_groupLock1.Visibility = Visibility.Visible;

                            input1_vol.IsEnabled = false;
                        }
                        break;
                    case 1:
                        if (t1)
                        {
                            input2_delay.IsEnabled = false;
                            la_groupLock2.Visibility = Visibility.Visible;

                            input2_vol.IsEnabled = false;
                        }
                        break;
                    case 2:
                        if (t1)
                        {
                            input3_delay.IsEnabled = false;
                            la_groupLock3.Visibility = Visibility.Visible;

                            input3_vol.IsEnabled = false;
                        }
                        break;
                    case 3:
                        if (t1)
                        {
                            input4_delay.IsEnabled = false;
                            la_groupLock4.Visibility = Visibility.Visible;

                            input4_vol.IsEnabled = false;
                        }
                        break;
                    default:
                        break;
                }
            }
            // Sources 1 and 3 share the "AES/EBU 1" text and sources 2 and 4 share "AES/EBU 2".
            source1.setAESStr("AES/EBU 1");
            source2.setAESStr("AES/EBU 2");
            source3.setAESStr("AES/EBU 1");
            source4.setAESStr("AES/EBU 2");
        }
        private void LoadSR_Software()
        {

        }
        private void LoadDRALAVIO_Software()
        {
            if (!Uesr.IsDRALAVIO_Software())
            {
                return; 
            }
            // DRALAVIO software shows the DEQ buttons only with variant 118.
            if (Uesr.ISVN(118))
            {
                input1_DEQ.Visibility = Visibility.Visible;
                input2_DEQ.Visibility = Visibility.Visible;
                input3_DEQ.Visibility = Visibility.Visible;
                input4_DEQ.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Uses the WS_QT check to show all four DEQ buttons, but only with variant 118.
        /// </summary>
        private void LoadAB_Software()
        {
            if (!Uesr.IsWS_QT_Software())
            {
                return;
            }
            if (Uesr.ISVN(118))
            {
                input1_DEQ.Visibility = Visibility.Visible;
                input2_DEQ.Visibility = Visibility.Visible;
                input3_DEQ.Visibility = Visibility.Visible;
                input4_DEQ.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Runs only for non-IAG software with variant 119, so it never overlaps the variant 119
        /// branch of LoadIAG_Software.
        /// </summary>
        private void LoadVN119()
        {
            if (Uesr.IsIAG_Software()||!Uesr.ISVN(119))
            {
                return;
            }
            // All software except Omega caps the volume sliders at 12; Omega keeps whatever
            // maximum the earlier steps left.
            if (!Uesr.IsOmega_Software())
            {
                PL_vol1.Maximum = 12;
                PL_vol2.Maximum = 12;
                PL_vol3.Maximum = 12;
                PL_vol4.Maximum = 12;
            }

            // Source trim gain lowers every delay limit to 300 and numbers the AES3 inputs from 1
            // to 4, unlike the paired numbering set for IAG software.
            if (Uesr.IsSoureTrimGain())
            {
                in1_delayControl.Max = 300;
                in2_delayControl.Max = 300;
                in3_delayControl.Max = 300;
                in4_delayControl.Max = 300;

                source1.setAESStr("AES3-1");
                source2.setAESStr("AES3-2");
                source3.setAESStr("AES3-3");
                source4.setAESStr("AES3-4");
            }
        }
        /// <summary>
        /// Binds the Tag of each EQ button one-way to whether that channel's EQ is enabled, passed
        /// through fromat_ON_OFF, so the button's look can follow the EQ state.
        /// </summary>
        private void setBindingEQTag()
        {
            // Source is the EQdata object held at this moment, so the tag follows that object and
            // not any EQdata assigned to the channel afterwards.
            Binding binding1 = new Binding("IsEnabled")
            {
                Source = quan.ch1.EQdata
            };
            binding1.Mode = BindingMode.OneWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Converter = new fromat_ON_OFF();

            input1_EQ.SetBinding(Button.TagProperty, binding1);

            Binding binding2 = new Binding("IsEnabled")
            {
                Source = quan.ch2.EQdata
            };
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Converter = new fromat_ON_OFF();
            input2_EQ.SetBinding(Button.TagProperty, binding2);

            Binding binding3 = new Binding("IsEnabled")
            {
                Source = quan.ch3.EQdata
            };
            binding3.Mode = BindingMode.OneWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding3.Converter = new fromat_ON_OFF();
            input3_EQ.SetBinding(Button.TagProperty, binding3);

            Binding binding4 = new Binding("IsEnabled")
            {
                Source = quan.ch4.EQdata
            };
            binding4.Mode = BindingMode.OneWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding4.Converter = new fromat_ON_OFF();
            input4_EQ.SetBinding(Button.TagProperty, binding4);
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Resizing closes the popups and refreshes the cached size used by the leave-edge test.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        /********************数据通道选择*********************************/
        #region 声源通道

        public void BindingSource()
        {
            {
                // Each channel's selected signal type is synchronised both ways with its source
                // box; the 50 ms Delay postpones writing box changes back to quan, while changes
                // from quan reach the box at once.
                Binding binding = new Binding("ch1.SignalType")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding.Delay = 50;//这里的设置防止和下拉框冲突
                source1.SetBinding(SoundSoureBox.SignalTypeProperty, binding);
            }
            {
                Binding binding = new Binding("ch2.SignalType")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding.Delay = 50;
                source2.SetBinding(SoundSoureBox.SignalTypeProperty, binding);
            }
            {
                Binding binding = new Binding("ch3.SignalType")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding.Delay = 50;
                source3.SetBinding(SoundSoureBox.SignalTypeProperty, binding);
            }
            {
                Binding binding = new Binding("ch4.SignalType")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding.Delay = 50;
                source4.SetBinding(SoundSoureBox.SignalTypeProperty, binding);
            }
            // The analog type and mute bindings are created only with variant 118, the same case
            // in which UserControl_Loaded keeps the mute controls visible.
            if (Uesr.ISVN(118))
            {
                {
                    Binding binding = new Binding("ch1.AnalogType")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    source1.SetBinding(SoundSoureBox.AnalogTypeProperty, binding);
                }
                {
                    Binding binding = new Binding("ch2.AnalogType")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    source2.SetBinding(SoundSoureBox.AnalogTypeProperty, binding);
                }
                {
                    Binding binding = new Binding("ch3.AnalogType")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    source3.SetBinding(SoundSoureBox.AnalogTypeProperty, binding);
                }
                {
                    Binding binding = new Binding("ch4.AnalogType")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    source4.SetBinding(SoundSoureBox.AnalogTypeProperty, binding);
                }
                {
                    Binding binding = new Binding("ch1.muteInput")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    source1.SetBinding(SoundSoureBox.MuteProperty, binding);
                }
                {
                    Binding binding = new Binding("ch2.muteInput")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    source2.SetBinding(SoundSoureBox.MuteProperty, binding);
                }
                {
                    Binding binding = new Binding("ch3.muteInput")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    source3.SetBinding(SoundSoureBox.MuteProperty, binding);
                }
                {
                    Binding binding = new Binding("ch4.muteInput")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    source4.SetBinding(SoundSoureBox.MuteProperty, binding);
                }
            }

            {
                // Output labels only display the names from quan.outNames; nothing typed into them
                // flows back.
                Binding binding = new Binding("outNames.Name1") { Source = quan };
                binding.Mode = BindingMode.OneWay;
                bt_out1.SetBinding(Label.ContentProperty, binding);
            }
            {
                Binding binding = new Binding("outNames.Name2") { Source = quan };
                binding.Mode = BindingMode.OneWay;
                bt_out2.SetBinding(Label.ContentProperty, binding);
            }
            {
                Binding binding = new Binding("outNames.Name3") { Source = quan };
                binding.Mode = BindingMode.OneWay;
                bt_out3.SetBinding(Label.ContentProperty, binding);
            }
            {
                Binding binding = new Binding("outNames.Name4") { Source = quan };
                binding.Mode = BindingMode.OneWay;
                bt_out4.SetBinding(Label.ContentProperty, binding);
            }

            {
                // Delay values are bound two-way to each channel's DelayInput, also with a 50 ms
                // write-back delay, so a value held by a delay control reaches quan 50 ms after
                // its last change.
                Binding binding = new Binding("ch1.DelayInput")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding.Delay = 50;
                in1_delayControl.SetBinding(DelayControl.delayProperty, binding);
            }
                {
                    Binding binding = new Binding("ch2.DelayInput")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    binding.Delay = 50;
                    in2_delayControl.SetBinding(DelayControl.delayProperty, binding);
                }
                {
                    Binding binding = new Binding("ch3.DelayInput")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    binding.Delay = 50;
                    in3_delayControl.SetBinding(DelayControl.delayProperty, binding);
                }
                {
                    Binding binding = new Binding("ch4.DelayInput")
                    {
                        Source = quan
                    };
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    binding.Delay = 50;
                    in4_delayControl.SetBinding(DelayControl.delayProperty, binding);
                }
            // Enabled state and custom names are bound at the end of BindingSource, so every
            // caller of BindingSource gets them as well.
            BindingSource_IsEnabled();
            Binding_CustomName();
        }

        /// <summary>
        /// One binding object is set on all four source boxes, so myRankS.input_source enables or
        /// disables them all together and never a single channel.
        /// </summary>
        private void BindingSource_IsEnabled()
        {
            Binding binding = new Binding("myRankS.input_source")
            {
                Source = quan
            };
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(IsEnabledProperty, binding);
            source2.SetBinding(IsEnabledProperty, binding);
            source3.SetBinding(IsEnabledProperty, binding);
            source4.SetBinding(IsEnabledProperty, binding);
        }
        /// <summary>
        /// Shows each channel's custom name from quan.sourceNames in its source box; the binding is
        /// one-way, so names are edited elsewhere.
        /// </summary>
        private void Binding_CustomName()
        {
            {
                Binding binding = new Binding("sourceNames.Name1")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.OneWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source1.SetBinding(SoundSoureBox.CustomNameProperty, binding);
            }
            {
                Binding binding = new Binding("sourceNames.Name2")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.OneWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source2.SetBinding(SoundSoureBox.CustomNameProperty, binding);
            }
            {
                Binding binding = new Binding("sourceNames.Name3")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.OneWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source3.SetBinding(SoundSoureBox.CustomNameProperty, binding);
            }
            {
                Binding binding = new Binding("sourceNames.Name4")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.OneWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source4.SetBinding(SoundSoureBox.CustomNameProperty, binding);
            }
        }

        /********************信号显示器数据通道选择*********************************/

        private void Binding_InSignal()
        {
            {
                Binding binding = new Binding("ch1.SignalValue")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ISM1.SetBinding(InSignalMeter.VProperty, binding);
            }
            {
                Binding binding = new Binding("ch2.SignalValue")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ISM2.SetBinding(InSignalMeter.VProperty, binding);
            }
            {
                Binding binding = new Binding("ch3.SignalValue")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ISM3.SetBinding(InSignalMeter.VProperty, binding);
            }
            {
                Binding binding = new Binding("ch4.SignalValue")
                {
                    Source = quan
                };
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ISM4.SetBinding(InSignalMeter.VProperty, binding);
            }
        }
        #endregion

        /// <summary>
        /// Keeps the state of the clicked toggle across ClosePup: the state is read first, every
        /// popup toggle is cleared, then the clicked box gets its state back, so opening one popup
        /// closes the others.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {

            CheckBox ckb = sender as CheckBox;
            bool Toggle = ckb.IsChecked.Value;
            ClosePup();
            ckb.IsChecked = Toggle;
        }

        /// <summary>
        /// Steps a volume slider by wheel notches: 0.1 per notch above -20 and 1.0 per notch at or
        /// below it, clamped to the slider range. A delta of 120 at -5.0 gives -4.9; a delta of
        /// -240 at -30 gives -32. Delta / 120 divides two integers, so a delta below 120 in size
        /// gives a step of 0.
        /// </summary>
        private void volume_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            Slider thisSlider = sender as Slider;
            double t1 = 1.0;
            if (thisSlider.Value > -20)
            {
                t1 = 0.1;
            }
            else
            {
                t1 = 1.0;
            }
            // The clamp below keeps a 12 maximum set by the load steps: at 11.95, one notch gives
            // 12.05, which becomes 12.
            double temp = thisSlider.Value + e.Delta / 120 * t1;
            if (temp < thisSlider.Minimum)
            {
                temp = thisSlider.Minimum;
            }
            if (temp > thisSlider.Maximum)
            {
                temp = thisSlider.Maximum;
            }
            thisSlider.Value = temp;
        }
        /// <summary>
        /// Matches the tick spacing to the same -20 threshold as the wheel handler and rounds
        /// values to one decimal.
        /// </summary>
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider thisSlider = sender as Slider;
            if (thisSlider.Value > -20)
            {
                thisSlider.TickFrequency = 0.1;
                thisSlider.TickFrequency = 0.1;
            }
            else
            {
                thisSlider.TickFrequency = 1;
                thisSlider.TickFrequency = 1;
            }
            double t1 = thisSlider.Value;
            t1 = Math.Abs(t1);
            // The hundredths digit of the value is taken; for -3.25 this is 325 % 10 = 5, so the
            // value is rounded to one decimal, and setting Value runs this handler again with the
            // rounded value.
            t1 = (t1 * 100 % 10);
            if (t1 > 0)
            {
                thisSlider.Value = Math.Round(thisSlider.Value, 1);
            }
        }

        /// <summary>
        /// Clears the eight volume and delay toggles of all four channels; it is public, so code
        /// outside the page can close the popups too.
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

        /// <summary>
        /// Switching the input volume link on needs a confirmation from a text resource (the key
        /// must exist, as FindResource throws otherwise); declining puts the box back and skips
        /// setLinkAll_InVol. Switching it off goes through without asking.
        /// </summary>
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ckb = sender as CheckBox;
            bool Toggle = ckb.IsChecked.Value;
            if (Toggle)
            {
                if (!MainWindow.Show_isokWindow((string)this.FindResource("tip_LinkAll_vol")))
                {
                    ckb.IsChecked = !Toggle;
                    return;
                }
            }
            LinkFunction.setLinkAll_InVol(Toggle);
        }

        /// <summary>
        /// Opens a new frame window on the DEQ view of the clicked channel, using 1-based numbers
        /// here, unlike the 0-based indexes of Buttons_Click.
        /// </summary>
        private void Buttons_DEQClick(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button thisbtn = sender as Button;
            int num = 1;
            switch (thisbtn.Name)
            {
                case "input1_DEQ":
                    num = 1;
                    break;
                case "input2_DEQ":
                    num = 2;
                    break;
                case "input3_DEQ":
                    num = 3;
                    break;
                case "input4_DEQ":
                    num = 4;
                    break;
                default:
                    // An unknown button name keeps num at 1, so the window still opens, on channel
                    // 1.
                    break;
            }

            FrameWindow FW = new FrameWindow();
            FW.ShowDEQ_IAG(num);
        }

        /// <summary>
        /// For Omega software only, asks for the first unlock password before the EQ press is
        /// handled, as a preview handler runs ahead of the click. It skips the prompt once SubRank
        /// is above 0, and a correct entry raises SubRank to 1.
        /// </summary>
        private void EQ_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!Uesr.IsOmega_Software())
            {
                return;
            }

            if (SoftwareTool.SubRank > 0)
            {
                return;
            }
            Window_input_pwd w1 = new Window_input_pwd();
            if (w1.showboolMessage(Uesr.PWD_rank1, "UnLock Password 1"))
            {
                SoftwareTool.SubRank = 1;
            }
        }

        /// <summary>
        /// Flow J caps all four volume sliders at 12; this runs before the channel count is read.
        /// </summary>
        private void LoadDevice_J()
        {
            if (!Uesr.IsFlow("J"))
            {
                return;
            }

            PL_vol1.Maximum = 12;
            PL_vol2.Maximum = 12;
            PL_vol3.Maximum = 12;
            PL_vol4.Maximum = 12;
        }

        /// <summary>
        /// WELLATRA software caps the volume at 12 and enlarges the meters. The negative right
        /// margin of 60 pushes each meter out over the connector line, and the line is widened to
        /// 76 to meet it.
        /// </summary>
        private void LoadWELLATRAViews()
        {
            if (!Uesr.IsWELLATRA_Software())
            {
                return;
            }
            PL_vol1.Maximum = 12;
            PL_vol2.Maximum = 12;
            PL_vol3.Maximum = 12;
            PL_vol4.Maximum = 12;
            // Each meter gets a 60 by 30 view box, which together with the margin and line width
            // below places it at the end of its line.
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

        /// <summary>
        /// Each click creates a new frame window and shows the input link page in it.
        /// </summary>
        private void bt_Link_Click(object sender, RoutedEventArgs e)
        {
            FrameWindow fw1 = new FrameWindow();
            fw1.showInputLinkPage();
        }
    }
}
