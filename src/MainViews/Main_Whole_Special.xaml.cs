/*
 * Shows up to four input channels, their volume controls and up to four outputs, and wires every
 * child view to one shared QuanJu instance through bindings built in code when the control loads.
 * UserControl_Loaded creates all bindings first, then hides unused channels, then reads the bridge
 * state the bindings have already delivered to decide which bridge panels to show. CH_bridgeChange
 * keeps the bridge panels and output interaction in step when the bridge state changes later.
 * Clicking a custom name opens a text dialog, trims the name to 16 bytes, pads it to a 16-byte
 * block, sends it over UDP and stores it in quan.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyTool;
using System.Windows.Controls.Primitives;
namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Main_Whole_Special.xaml 的交互逻辑
    /// </summary>
    public partial class Main_Whole_Special : UserControl
    {
        /// <summary>
        /// Most bindings in this control use this instance as Source, so paths such as
        /// "ch_out1.CHV" or "link2.input_Vol" resolve against it.
        /// </summary>
        QuanJu quan = new QuanJu(); //全局变量

        /// <summary>
        /// Read once, when the control is constructed. Every MainVolView gets it as its fixed
        /// minimum, and the bridge gain labels show it plus 6.
        /// </summary>
        double minGain = SoftwareTool.getMinGain();

        public Main_Whole_Special()
        {
            InitializeComponent();
            // XAML bindings without an explicit Source then resolve against the same quan that the
            // code-built bindings use.
            DataContext = quan;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Binding_OutData();
            Binding_VolData();
            Binding_Input();
            Binding_bridge();
            // Runs after the binding methods and only hides views, so views already collapsed
            // still carry their bindings.
            LoadFLow();
            // Must follow Binding_bridge, because it reads MVV_2.Bridge and MVV_4.Bridge, which
            // take their values from the bindings set up there.
            InitChBridge();
            Binding_CustomName();
            Binding_IsEnabled();
            setRF_lable();
            loadIAGSettings();
        }
        /// <summary>
        /// 根据输入通道数量 和输出通道数量 来加载布局
        /// </summary>
        private void LoadFLow()
        {
            // The checks are cumulative. With inputNum = 2 the "< 4" and "< 3" blocks fire, hiding
            // ISV3/MVV_3 and ISV4/MVV_4, while channels 1 and 2 stay visible. Channel 1 is never
            // hidden, and nothing here makes a view visible again. The input count also governs
            // the volume views.
            int inputNum = quan.Basic.InputTDNum;
            int outNum = quan.Basic.OutTDNum;
            /*设置输入通道数量 显示*/
            if (inputNum < 4)
            {
                ISV4.Visibility = MVV_4.Visibility = Visibility.Collapsed;
            }
            if (inputNum < 3)
            {
                ISV3.Visibility = MVV_3.Visibility = Visibility.Collapsed;
            }
            if (inputNum < 2)
            {
                ISV2.Visibility = MVV_2.Visibility = Visibility.Collapsed;
            }

            /*设置输出通道数量 显示*/
            if (outNum < 4)
            {
                // Output views are hidden the same way, by output count. The bridge panels are
                // handled separately in InitChBridge.
                OSV_4.Visibility = Visibility.Collapsed;
            }
            if (outNum < 3)
            {
                OSV_3.Visibility = Visibility.Collapsed;
            }
            if (outNum < 2)
            {
                OSV_2.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 绑定输出的值
        /// </summary>
        private void Binding_OutData()
        {
            // The overload builds every path from the channel number, so the four calls cover
            // "ch_out1" to "ch_out4" and "link1" to "link4".
            Binding_OutData(OSV_1, 1);
            Binding_OutData(OSV_2, 2);
            Binding_OutData(OSV_3, 3);
            Binding_OutData(OSV_4, 4);
            // RMS_max is passed once as a value through a method call, not bound, so each view
            // gets the figure current at load time.
            OSV_1.setMaxV(quan.ch_out1.RMS_max);
            OSV_2.setMaxV(quan.ch_out2.RMS_max);
            OSV_3.setMaxV(quan.ch_out3.RMS_max);
            OSV_4.setMaxV(quan.ch_out4.RMS_max);
            
            // OSV_2 and OSV_4 also get the CPCR of their pair partner (outputs 1 and 3) so they
            // can reflect the bridged channel's mode.
            Binding bindingCh1_CPCR = new Binding("CPCR")
            {
                Source = quan.ch_out1,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV_2.SetBinding(OutSignalView.CPCR_BridgeProperty, bindingCh1_CPCR);
            Binding bindingCh2_CPCR = new Binding("CPCR")
            {
                Source = quan.ch_out3,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV_4.SetBinding(OutSignalView.CPCR_BridgeProperty, bindingCh2_CPCR);
        }
        /// <summary>
        /// 根据CH 绑定输出的信号值
        /// </summary>
        private void Binding_OutData(OutSignalView OSV, int CH)
        {
            // Example: CH = 3 gives "ch_out3", so the first binding path becomes "ch_out3.CHV".
            string ChName = "ch_out" + CH;
            // The voltage, current (CHA), CHT and clip bindings are one-way, so the view only
            // displays these values and never writes them back.
            Binding bindingV = new Binding(ChName + ".CHV")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV.SetBinding(OutSignalView.VProperty, bindingV);

            Binding bindingA = new Binding(ChName + ".CHA")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV.SetBinding(OutSignalView.AProperty, bindingA);

            Binding bindingT = new Binding(ChName + ".CHT")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV.SetBinding(OutSignalView.TProperty, bindingT);

            Binding bindingClip = new Binding(ChName + ".Clip")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV.SetBinding(OutSignalView.StateProperty, bindingClip);

            // This is the only two-way binding in this method. Toggling mute in the view writes
            // muteOut back into quan's output channel object.
            Binding bindingIsMute = new Binding(ChName + ".muteOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV.SetBinding(OutSignalView.isMuteProperty, bindingIsMute);
            // Link state comes from a separate "link" + CH object, not from the output channel,
            // and is display-only.
            Binding bindingIsMuteLink = new Binding("link" + CH + ".out_mute")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV.SetBinding(OutSignalView.IsMuteLinkProperty, bindingIsMuteLink);
            // The view also receives its own channel's CPCR. For OSV_2 and OSV_4 this is alongside
            // the partner's CPCR, which is bound in the parameterless overload.
            Binding bindingCh_CPCR = new Binding(ChName + ".CPCR")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV.SetBinding(OutSignalView.CPCRProperty, bindingCh_CPCR);
        }
        /// <summary>
        /// 绑定输入的信号值
        /// </summary>
        /// 
        private void Binding_Input()
        {
            // Each of the four input views gets a one-way binding to its channel's SignalValue
            // and, further down, to its SignalState. Channel numbers here run from ch1 to ch4,
            // with no "_out".
            Binding bindingCh1 = new Binding("ch1.SignalValue")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV1.SetBinding(InSignalView.VProperty, bindingCh1);
            Binding bindingCh2 = new Binding("ch2.SignalValue")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV2.SetBinding(InSignalView.VProperty, bindingCh2);
            Binding bindingCh3 = new Binding("ch3.SignalValue")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV3.SetBinding(InSignalView.VProperty, bindingCh3);
            Binding bindingCh4 = new Binding("ch4.SignalValue")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV4.SetBinding(InSignalView.VProperty, bindingCh4);

            Binding bindingCh1_state = new Binding("ch1.SignalState")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV1.SetBinding(InSignalView.StateProperty, bindingCh1_state);
            Binding bindingCh2_state = new Binding("ch2.SignalState")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV2.SetBinding(InSignalView.StateProperty, bindingCh2_state);
            Binding bindingCh3_state = new Binding("ch3.SignalState")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV3.SetBinding(InSignalView.StateProperty, bindingCh3_state);
            Binding bindingCh4_state = new Binding("ch4.SignalState")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV4.SetBinding(InSignalView.StateProperty, bindingCh4_state);
        }
        /// <summary>
        /// 绑定VOl
        /// </summary>
        private void Binding_VolData()
        {
            Binding_VolData(MVV_1, 1);
            Binding_VolData(MVV_2, 2);
            Binding_VolData(MVV_3, 3);
            Binding_VolData(MVV_4, 4);
        }
        /// <summary>
        /// 根据CH 绑定音量
        /// </summary>
        private void Binding_VolData(MainVolView MVV, int CH)
        {
            // Every volume view gets the same minGain, taken from the field.
            MVV.setFixedMinGain(minGain);
            string InChName = "ch" + CH;
            string OutChName = "ch_out" + CH;
            string LinkName = "link" + CH;
            // Delay = 50 means that, going from view to source, VolumeInput is written only after
            // the value has stayed still for 50 ms. Dragging the control therefore does not push
            // every intermediate value into ch{CH}.VolumeInput.
            Binding bindingInvalue = new Binding(InChName + ".VolumeInput")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, //默认是lostfoucs也就是文本框失去焦点后才更新
                Delay = 50
            };
            MVV.SetBinding(MainVolView.ValueProperty, bindingInvalue);

            // Despite its name, this binding carries link{CH}.input_Vol into IsVolLink.
            Binding bindingIsFull = new Binding(LinkName + ".input_Vol")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            MVV.SetBinding(MainVolView.IsVolLinkProperty, bindingIsFull);

            Binding bindingSource = new Binding(InChName + ".SignalType")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            MVV.SetBinding(MainVolView.SignalTypeProperty, bindingSource);

            // Input CH is paired with output channel CH, so volume view 2 follows ch_out2's CPCR.
            Binding bindingCPCR = new Binding(OutChName + ".CPCR")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            MVV.SetBinding(MainVolView.CPCRProperty, bindingCPCR);
        }
        /// <summary>
        /// 绑定通道的搭桥状态
        /// </summary>
        private void Binding_bridge()
        {
            // Example: with minGain = -80 both bridge labels show -74.
            la_brigde1gain.Content = minGain + 6;
            la_brigde3gain.Content = minGain + 6;
            // When all three checks pass, bridge state comes from CPCR through the IsModeBridge
            // converter. Otherwise it comes from the bridgeOut property. In both branches output 1
            // drives MVV_2 and output 3 drives MVV_4, which pairs channels 1 with 2 and 3 with 4.
            // The source is the static QuanJu.CH_out1/CH_out3, not the quan field.
            if (Uesr.IsIAG_Software() && Uesr.ISVN(119) && Uesr.IsFlow("B"))
            {
                Binding bindingCh1_CPCR = new Binding("CPCR")
                {
                    Source = QuanJu.CH_out1,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, //默认是lostfoucs也就是文本框失去焦点后才更新
                    Converter = new IsModeBridge()
                };
                MVV_2.SetBinding(MainVolView.BridgeProperty, bindingCh1_CPCR);
                Binding bindingCh2_CPCR = new Binding("CPCR")
                {
                    Source = QuanJu.CH_out3,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, //默认是lostfoucs也就是文本框失去焦点后才更新
                    Converter = new IsModeBridge()
                };
                MVV_4.SetBinding(MainVolView.BridgeProperty, bindingCh2_CPCR);
            }
            else
            {
                Binding bindingCh1_Bridge = new Binding("bridgeOut")
                {
                    Source = QuanJu.CH_out1,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
                };
                MVV_2.SetBinding(MainVolView.BridgeProperty, bindingCh1_Bridge);
                Binding bindingCh2_Bridge = new Binding("bridgeOut")
                {
                    Source = QuanJu.CH_out3,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
                };
                MVV_4.SetBinding(MainVolView.BridgeProperty, bindingCh2_Bridge);
            }
        }

        /// <summary>
        /// 初始化通道搭桥状态
        /// </summary>
        private void InitChBridge()
        {
            // The pair 1–2 is evaluated only with more than one output, and the pair 3–4 only with
            // more than three. With OutTDNum = 3, sp_brigde3 keeps whatever visibility the XAML
            // gave it.
            if (quan.Basic.OutTDNum > 1)
            {
                if (MVV_2.Bridge)
                {
                    sp_brigde1.Visibility = Visibility.Visible;
              
                }
                else
                {
                    sp_brigde1.Visibility = Visibility.Collapsed;
               
                }

            }
            if (quan.Basic.OutTDNum > 3 )
            {
                if (MVV_4.Bridge)
                {
                    sp_brigde3.Visibility = Visibility.Visible;
                 
                }
                else
                {
                    sp_brigde3.Visibility = Visibility.Collapsed;
                 
                }
            }
        }
        /// <summary>
        /// The cast uses "as", so this handler expects a MainVolView sender. Hidden volume views
        /// are ignored, so a collapsed channel pair never toggles its bridge panel.
        /// </summary>
        private void CH_bridgeChange(object sender, RoutedEventArgs e)
        {
            MainVolView MVV_Temp = sender as MainVolView;
            if (MVV_Temp.Visibility == Visibility.Collapsed) return;
            bool isBridge = MVV_Temp.Bridge;
            Visibility visibility = isBridge ? Visibility.Visible : Visibility.Collapsed;
            // When a pair is bridged, the second output view (OSV_2 or OSV_4) stops taking hit
            // tests, and it takes them again when the bridge is undone. Senders other than MVV_2
            // and MVV_4 fall through with no effect.
            switch (MVV_Temp.Name)
            {
                case "MVV_2":
                    sp_brigde1.Visibility = visibility;
                    OSV_2.setHitTestVisible(!isBridge);
                    return;
                case "MVV_4":
                    sp_brigde3.Visibility = visibility;
                    OSV_4.setHitTestVisible(!isBridge);
                    return ;
            }
            
        }
        /// <summary>
        /// 绑定 自定义的名字
        /// </summary>
        private void Binding_CustomName()
        {
            // Names flow one-way from sourceNames and outNames. The click handlers below change
            // names through setSourceName/setOutName, never by writing to the views.
            Binding bindingCustomName1 = new Binding("sourceNames.Name1")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV1.SetBinding(InSignalView.CustomNameProperty, bindingCustomName1);
            Binding bindingCustomName2 = new Binding("sourceNames.Name2")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV2.SetBinding(InSignalView.CustomNameProperty, bindingCustomName2);
            Binding bindingCustomName3 = new Binding("sourceNames.Name3")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV3.SetBinding(InSignalView.CustomNameProperty, bindingCustomName3);
            Binding bindingCustomName4 = new Binding("sourceNames.Name4")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            ISV4.SetBinding(InSignalView.CustomNameProperty, bindingCustomName4);

            Binding bindingCustomName_Out1 = new Binding("outNames.Name1")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV_1.SetBinding(OutSignalView.CustomNameProperty, bindingCustomName_Out1);
            Binding bindingCustomName_Out2 = new Binding("outNames.Name2")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV_2.SetBinding(OutSignalView.CustomNameProperty, bindingCustomName_Out2);
            Binding bindingCustomName_Out3 = new Binding("outNames.Name3")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV_3.SetBinding(OutSignalView.CustomNameProperty, bindingCustomName_Out3);
            Binding bindingCustomName_Out4 = new Binding("outNames.Name4")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV_4.SetBinding(OutSignalView.CustomNameProperty, bindingCustomName_Out4);
        }
        /// <summary>
        /// 绑定 对应通道是否可变
        /// </summary>
        private void Binding_IsEnabled()
        {
            // One Binding object is applied to all four outputs. Each SetBinding call creates its
            // own binding expression, so a single myRankS.out_mute flag controls whether mute is
            // enabled on every output.
            Binding bindingMuteEnable = new Binding("myRankS.out_mute")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            OSV_1.SetBinding(OutSignalView.MuteEnabledProperty, bindingMuteEnable);
            OSV_2.SetBinding(OutSignalView.MuteEnabledProperty, bindingMuteEnable);
            OSV_3.SetBinding(OutSignalView.MuteEnabledProperty, bindingMuteEnable);
            OSV_4.SetBinding(OutSignalView.MuteEnabledProperty, bindingMuteEnable);

            // In the same way, one myRankS.input_Vol flag enables or disables all four volume
            // views together.
            Binding bindingVolEnable = new Binding("myRankS.input_Vol")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged //默认是lostfoucs也就是文本框失去焦点后才更新
            };
            MVV_1.SetBinding(MainVolView.VolEnabledProperty, bindingVolEnable);
            MVV_2.SetBinding(MainVolView.VolEnabledProperty, bindingVolEnable);
            MVV_3.SetBinding(MainVolView.VolEnabledProperty, bindingVolEnable);
            MVV_4.SetBinding(MainVolView.VolEnabledProperty, bindingVolEnable);
        }

        /// <summary>
        /// Does nothing unless Uesr.IsRF_Software() is true. SetResourceReference attaches the
        /// "input" resource dynamically, so the label follows later changes to that resource.
        /// </summary>
        public void setRF_lable()
        {
            if (!Uesr.IsRF_Software())
            {
                return;
            }
            la_soureName.SetResourceReference(Label.ContentProperty, "input");
        }

        /// <summary>
        /// Acts only when Uesr.IsIAG_Software() and Uesr.ISVN(119) are both true. Each volume view
        /// gets a group index 0 to 3, and any channel that GroupTool.IsGrouped reports as grouped
        /// is disabled. Nothing here re-enables a view.
        /// </summary>
        private void loadIAGSettings()
        {
            if (!Uesr.IsIAG_Software())
                return;
            if (Uesr.ISVN(119)) // CH 调组音量
            {
                MVV_1.setInputGroupVol(0);
                MVV_2.setInputGroupVol(1);
                MVV_3.setInputGroupVol(2);
                MVV_4.setInputGroupVol(3);
                for (int i = 0; i < 4; i++)
                {
                    bool group = GroupTool.IsGrouped(i);
                    // The switch maps loop index i to MVV_(i+1). For example, i = 2 with group
                    // true disables MVV_3.
                    switch (i)
                    {
                        case 0:
                            if (group)
                                MVV_1.IsEnabled = false;
                            continue;
                        case 1:
                            if (group)
                                MVV_2.IsEnabled = false;
                            continue;
                        case 2:
                            if (group)
                                MVV_3.IsEnabled = false;
                            continue;
                        case 3:
                            if (group)
                                MVV_4.IsEnabled = false;
                            continue;
                    }
                }
            }
        }
        /// <summary>
        /// The dialog is prefilled with the current name. A null result, or one equal to the
        /// current name, ends the handler without sending anything.
        /// </summary>
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            InSignalView ISV = sender as InSignalView;
            Window_inputText wit = new Window_inputText();
            string tempName = wit.showTextMessage_null((string)FindResource("Source") + ISV.InName, (string)FindResource("Enter_a_name"), ISV.CustomName);
            if (tempName == null || tempName == ISV.CustomName)
            {
                return;
            }
            int ch = 0;
            // Maps the view name to a zero-based channel: ISV1 is 0 and ISV4 is 3. Any other name
            // keeps the default of 0.
            switch (ISV.Name)
            {
                case "ISV1":
                    ch = 0;
                    break;
                case "ISV2":
                    ch = 1;
                    break;
                case "ISV3":
                    ch = 2;
                    break;
                case "ISV4":
                    ch = 3;
                    break;
            }
            // The byte count depends on Encoding.Default, not on the character count. The loop
            // drops one trailing character at a time until the name fits 16 bytes. Example: 20
            // single-byte characters are cut to 16, while 10 two-byte characters (20 bytes) are
            // cut to 8.
            byte[] buffer = Encoding.Default.GetBytes(tempName);
            if (buffer.Length > 16)
            {
                do
                {
                    tempName = tempName.Remove(tempName.Length - 1);
                    buffer = Encoding.Default.GetBytes(tempName);
                } while (buffer.Length > 16);
            }
            // new byte[16 - buffer.Length] is all zeros, and after trimming its length is never
            // negative, so the two parts total 16 bytes. Example: "Mic" gives 3 bytes plus 13
            // zeros.
            byte[] temp = UDP_tool.byteMerger(buffer, new byte[16 - buffer.Length]);
            // The trimmed name is what gets sent and what gets stored afterwards, so the bound
            // view shows exactly the text sent.
            UDP.SendStruct(Struct_test.Gongneng.AmpName, (byte)ch, temp);
            quan.sourceNames.setSourceName(ch, tempName);
        }

        /// <summary>
        /// 保存自定义名字
        /// </summary>
        private void OSV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // Mirrors the input handler, with three differences: the packet carries the OUT flag,
            // the name is stored in outNames, and FalseSpeaker.SaveDeviceFNames is called at the
            // end.
            OutSignalView OSV = sender as OutSignalView;
            Window_inputText wit = new Window_inputText();
            string tempName = wit.showTextMessage_null((string)FindResource("output") + OSV.OutName, (string)FindResource("Enter_a_name"), OSV.CustomName);
            if (tempName == null || tempName == OSV.CustomName)
            {
                return;
            }
            int ch = 0;
            // OSV_1 to OSV_4 map to channels 0 to 3. An unmatched name falls back to 0.
            switch (OSV.Name)
            {
                case "OSV_1":
                    ch = 0;
                    break;
                case "OSV_2":
                    ch = 1;
                    break;
                case "OSV_3":
                    ch = 2;
                    break;
                case "OSV_4":
                    ch = 3;
                    break;
            }
            // This is the same 16-byte trimming as in the input handler. Example: a 17-byte name
            // loses characters until it is 16 bytes or fewer.
            byte[] buffer = Encoding.Default.GetBytes(tempName);
            if (buffer.Length > 16)
            {
                do
                {
                    tempName = tempName.Remove(tempName.Length - 1);
                    buffer = Encoding.Default.GetBytes(tempName);
                } while (buffer.Length > 16);
            }
            byte[] temp = UDP_tool.byteMerger(buffer, new byte[16 - buffer.Length]);
            UDP.SendStruct(Struct_test.Gongneng.AmpName, (byte)ch, Struct_test.in_out_flag.OUT, temp);
            quan.outNames.setOutName(ch, tempName);
            // Called only after outNames has been updated. The input handler has no matching call.
            FalseSpeaker.SaveDeviceFNames();
        }
    }
}
