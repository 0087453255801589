/*
 * Builds and runs the per-device control window. On each device switch, setCH clears the
 * informations, liuchengtu and liuchengtu1 panels and fills each with one control, chosen by the
 * device's ModeNumber or FlowNum and by Uesr checks. It then rebuilds the preset page, applies
 * rank-based tab visibility and reads device file names. Title-bar buttons, a command binding and
 * menu items handle window state, test mode, model renaming, remote update and rank changes. A
 * normal close goes through close_save, which asks the device for sync data over UDP on a worker
 * thread and may prompt before calling Close. OnClosing resets shared QuanJu state, closes other
 * windows and hides this window instead of destroying it, so setCH can reuse the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using 上位机控制程序1.FlowChart;
using 上位机控制程序1.FlowChart.Dalralor;
using 上位机控制程序1.FlowChart.Flow114;
using 上位机控制程序1.FlowChart.Flow116;
using 上位机控制程序1.FlowChart.Flow117;
using 上位机控制程序1.FlowChart.Flow118;
using 上位机控制程序1.FlowChart.Flow119;
using 上位机控制程序1.FlowChart.HS;
using 上位机控制程序1.FlowChart.IXRATRA;
using 上位机控制程序1.FlowChart.Fentetro;
using 上位机控制程序1.GroupFolder;
using 上位机控制程序1.Informations;
using 上位机控制程序1.MainViews;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Virtuals;

namespace 上位机控制程序1
{
    public partial class ControlWindow : Window
    {
        #region 变量
        private PresetPage srw;//场景弹出窗口。       
        private Grid allInputgrid = new Grid();
        private Grid Out_grid = new Grid();
        private TabItem alltabitem = new TabItem();
        private TabItem Out_tabitem = new TabItem();
        /// <summary>
        /// Preset page shown in TI_preset and replaced on every loadPages call; the D shortcut acts
        /// on it, and it stays null until setCH has run once.
        /// </summary>
        private PresetPage PrePage;
        /// <summary>
        /// 显示所有信息。
        /// </summary>
        Information information = new Information();
        /// <summary>
        /// Instance whose Basic and saveNames the handlers read and write; it is the DataContext of
        /// la_IpString and title_name, while the window itself is the DataContext of everything
        /// else.
        /// </summary>
        QuanJu quanju1 = new QuanJu();
        /// <summary>
        /// True until setFirst has run once, so only the first setCH on this instance waits 100 ms
        /// through MainWindow.Sleep.
        /// </summary>
        public bool first_show = true;
        #endregion
        #region 构造函数
        public ControlWindow()
        {
            InitializeComponent();
            this.DataContext = this;
            la_IpString.DataContext = quanju1;
            title_name.DataContext = quanju1;
            // A software mode above 0 hides the permission item; Rank_set applies the same rule
            // again on every device switch.
            if (SoftwareTool.getSoftwareMode() > 0)
            {
                mi_permission.Visibility = Visibility.Collapsed;
            }
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        #endregion
        #region 隐藏函数
        /// <summary>
        /// Processes pending dispatcher work synchronously. A nested frame is pushed, and a
        /// Background-priority callback ends it, so queued items of higher priority, such as layout
        /// and rendering, run before the method returns.
        /// </summary>
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(
              System.Windows.Threading.DispatcherPriority.Background,
              new DispatcherOperationCallback(ExitFrames), frame);
            // PushFrame throws InvalidOperationException when the dispatcher has shut down or its
            // processing is disabled; the call then just returns without pumping.
            try { Dispatcher.PushFrame(frame); }
            catch (InvalidOperationException) { }
        }
        private static object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
        private void tabControl_Selected(object sender, SelectionChangedEventArgs e)
        {
            TabItem tb = tabcontrol.SelectedItem as TabItem;
            if (tb == null)
                return;
        }
        /// <summary>
        /// Title-bar buttons are told apart by their Tag: h1 closes, h3 minimizes, and any other
        /// tag toggles between maximized and normal.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;

            if (bt.Tag.ToString() == "h1")//关闭按钮
            {
                // UDP refresh is switched off and RunNum set to 0 ahead of both close paths below.
                Udp.UDP.isRefresh = false;
                quanju1.Basic.RunNum = 0;
                // IAG software and test mode skip the device sync check: VirtualTool saves the
                // data, links are cleared and the window closes at once. Every other case goes
                // through close_save, which closes later from its worker thread.
                if (Uesr.IsIAG_Software() || QuanJu.TestFalge)
                {
                    VirtualTool.CloseSaveData();
                    LinkFunction.Clear_Link();
                    tabcontrol.SelectedIndex = 0;
                    this.Close();
                }
                else
                    close_save();
            }
            else if (bt.Tag.ToString() == "h3")//最小化
            {
                this.WindowState = WindowState.Minimized;
            }
            else
            {//还原
                // Maximizing only sets WindowState here; the margin and glyph for the maximized
                // state are applied in contrlWindow_SizeChanged. Restoring resets them in this
                // branch, because that handler does nothing for other states.
                if (this.WindowState != WindowState.Maximized)
                {
                    this.WindowState = WindowState.Maximized;
                }
                else
                {
                    this.WindowState = WindowState.Normal;
                    grid_main.Margin = new Thickness(0);
                    bt.Content = "◻";
                }
            }
        }
        /// <summary>
        /// Any left press on the window body drags the window, with btnM taking focus first.
        /// DragMove throws when the left button is no longer down, and that exception is swallowed.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            btnM.Focus();
            try
            {
                this.DragMove();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The language and theme menu bindings are set up on load. Demo data is loaded only in
        /// test mode on a non-virtual device.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Bingd();
            if (QuanJu.TestFalge && !Uesr.IsVirtualDevice()) //如果处于调试模式并且不是虚拟设备
            {
                DemoData.setDemo();
            }
        }
        public void setFirst()
        {
            if (first_show)
            {
                first_show = false;
                MainWindow.Sleep(100);
            }
        }
        /// <summary>
        /// Rebuilds the whole window for the current device. Order matters: the flow-chart step
        /// decides whether cb_sock stays enabled, and Rank_set reads that state afterwards to
        /// decide whether to bind it.
        /// </summary>
        public void setCH()
        {
            setFirst();
            // The panels are emptied and the controls some flows change go back to defaults, so
            // nothing carries over from the previous device.
            informations.Children.Clear();
            liuchengtu.Children.Clear();
            liuchengtu1.Children.Clear();
            // Assigning IsEnabled directly also replaces the one-way bindings that Rank_set
            // attached on the previous call.
            infoBar.cb_sock.IsEnabled = true;
            infoBar.cb_power.IsEnabled = true;
            TI_5.Visibility = Visibility.Collapsed;
            DanteOut.Visibility = Visibility.Collapsed;
            Matrix_grid.Children.Clear();
            // A fresh matrix control replaces the previous one on every call.
            Matrix_grid.Children.Add(new MatrixUserControl1());
            quanju1.Basic.IsGroupLock = true; //编组锁
            // Devices without a flow are laid out by ModeNumber in setFlowChart1; the others are
            // laid out by FlowNum in setFlowChart2.
            if (!Uesr.IsHasFlow())
                setFlowChart1();
            else
                setFlowChart2();

            // Only flow N shows the IP label. It also asks the device for its current IP with an
            // input-side get request.
            if (Uesr.IsFlow("N"))
            {
                la_IpString.Visibility = Visibility.Visible;
                UDP.SendStruct(Struct_test.Gongneng.IP, Struct_test.Responsed.get, 0x00, Struct_test.in_out_flag.input);
            }
            else
                la_IpString.Visibility = Visibility.Collapsed;
            loadPages();
            Rank_set();
            readFile();

        }
        /// <summary>
        /// Picks controls by ModeNumber. Values 102, 103, 203 and 80 have fixed sets, and any other
        /// value falls to the 4-to-4 set, using the _114 variants when Uesr.ISVN(112) holds. Each
        /// case adds exactly one control to each of the three panels.
        /// </summary>
        private void setFlowChart1()
        {
            switch (quanju1.Basic.ModeNumber)
            {
                case 102:
                    {
                        IFT1To2 infomation = new IFT1To2();
                        informations.Children.Add(infomation);
                        CH1To2_input flow = new CH1To2_input();
                        liuchengtu.Children.Add(flow);
                        CH1To2_output flow1 = new CH1To2_output();
                        liuchengtu1.Children.Add(flow1);
                    }
                    break;
                case 103:
                    // Mode 103 disables cb_sock, so Rank_set will not bind it.
                    // Uesr.isDVN_Number(0) then picks the Charge400_100 flow pair instead of
                    // CH1To3, with the same IF1To3 info control.
                    infoBar.cb_sock.IsEnabled = false;
                    if (Uesr.isDVN_Number(0))
                    {
                        IF1To3 infomation = new IF1To3();
                        informations.Children.Add(infomation);
                        Charge400_100_input flow = new Charge400_100_input();
                        liuchengtu.Children.Add(flow);
                        Charge400_100_output flow1 = new Charge400_100_output();
                        liuchengtu1.Children.Add(flow1);
                    }
                    else
                    {
                        IF1To3 infomation = new IF1To3();
                        informations.Children.Add(infomation);
                        CH1To3_input flow = new CH1To3_input();
                        liuchengtu.Children.Add(flow);
                        CH1To3_output flow1 = new CH1To3_output();
                        liuchengtu1.Children.Add(flow1);
                    }
                    break;
                case 203:
                    {
                        IFT2To3 infomation = new IFT2To3();
                        informations.Children.Add(infomation);
                        CH2To3_input flow = new CH2To3_input();
                        liuchengtu.Children.Add(flow);
                        CH2To3_output flow1 = new CH2To3_output();
                        liuchengtu1.Children.Add(flow1);
                    }
                    break;
                case 80:
                    {
                        Information infomation = new Information();
                        informations.Children.Add(infomation);
                        CH8To8_User flow = new CH8To8_User();
                        liuchengtu.Children.Add(flow);
                        Ch8To8 flow1 = new Ch8To8();
                        liuchengtu1.Children.Add(flow1);
                    }
                    break;
                default:
                    if (Uesr.ISVN(112))
                    {
                        IFT44_IAG infomation = new IFT44_IAG();
                        informations.Children.Add(infomation);
                        CH4To4_input_114 flow = new CH4To4_input_114();
                        liuchengtu.Children.Add(flow);
                        CH4To4_output_114 flow1 = new CH4To4_output_114();
                        liuchengtu1.Children.Add(flow1);
                    }
                    else
                    {
                        IFT44 infomation = new IFT44();
                        informations.Children.Add(infomation);
                        CH4To4_input flow = new CH4To4_input();
                        liuchengtu.Children.Add(flow);
                        CH4To4_output flow1 = new CH4To4_output();
                        liuchengtu1.Children.Add(flow1);
                    }
                    break;
            }
        }
        /// <summary>
        /// A FlowNum that matches no case adds nothing, which leaves all three panels empty after
        /// setCH cleared them.
        /// </summary>
        private void setFlowChart2()
        {
            if (Uesr.IsWhole())
            {
                switch (quanju1.Basic.FlowNum)
                {
                    case "A":
                        {
                            var presetGainWindow = new Main_GainView_NoInput();
                            informations.Children.Add(presetGainWindow);
                            var inside = new GALVEMEX_Flow_in();
                            liuchengtu.Children.Add(inside);
                            var outside = new GALVEMEX_Flow_out();
                            liuchengtu1.Children.Add(outside);
                        }
                        break;
                    case "B":
                        // Case B checks versions in order. Without ISVN(115) the _114 set is used,
                        // so the 119, 117 and 116 branches below are reached only when ISVN(115)
                        // holds.
                        if (!Uesr.ISVN(115))
                        {
                            IFT44_IAG infomation = new IFT44_IAG();
                            informations.Children.Add(infomation);
                            CH4To4_input_114 flow = new CH4To4_input_114();
                            liuchengtu.Children.Add(flow);
                            CH4To4_output_114 flow1 = new CH4To4_output_114();
                            liuchengtu1.Children.Add(flow1);
                        }
                        else if (Uesr.ISVN(119))
                        {
                            // Main_Whole_TY_Gain is the default, replaced by the first check that
                            // matches: fixed minimum gain, then source trim gain, then Omega
                            // software. With fixed minimum gain and Omega both true, for example,
                            // Main_Whole_Special is used.
                            UserControl mw = new Main_Whole_TY_Gain();
                            if (SoftwareTool.IsFixedMinGain())
                                mw = new Main_Whole_Special();
                            else if (Uesr.IsSoureTrimGain())
                                mw = new Main_GainView();
                            else if (Uesr.IsOmega_Software())
                                mw = new Main_Whole_TY();
                            informations.Children.Add(mw);
                            UserControl input;
                            // Input and output are chosen separately. Fentetro software gets the
                            // Fentetro input, IAG software gets the 1452 output, and otherwise the
                            // Ixratra controls are used.
                            if (Uesr.IsFentetro_Software())
                                input = new FentetroInput_119();
                            else
                                input = new IxratraInput_117();
                            liuchengtu.Children.Add(input);
                            UserControl output;
                            if (Uesr.IsIAG_Software())
                                output = new Flow1452_119_Out();
                            else
                                output = new IxratraOutput_117();
                            liuchengtu1.Children.Add(output);
                            // The DanteOut tab, hidden by setCH, reappears only for IAG software
                            // at LineMode 5. V device 115 also loses cb_sock, which keeps Rank_set
                            // from binding it.
                            if (QuanJu.Basic1.LineMode == 5 && Uesr.IsIAG_Software())
                                DanteOut.Visibility = Visibility.Visible;
                            if (Uesr.IsV_device("115"))
                                infoBar.cb_sock.IsEnabled = false;
                        }
                        else if (Uesr.ISVN(117))
                        {
                            // Main_Whole_TY is the default; fixed minimum gain wins over the
                            // WELLATRA or DAP gain view when both apply.
                            UserControl mw = new Main_Whole_TY();
                            if (SoftwareTool.IsFixedMinGain())
                                mw = new Main_Whole_Special();
                            else if (Uesr.IsWELLATRA_Software() || Uesr.IsDAP_Software())
                                mw = new Main_Whole_TY_Gain();
                            informations.Children.Add(mw);
                            IxratraInput_117 flow = new IxratraInput_117();
                            liuchengtu.Children.Add(flow);
                            IxratraOutput_117 flow1 = new IxratraOutput_117();
                            liuchengtu1.Children.Add(flow1);
                        }
                        else if (Uesr.ISVN(116))
                        {
                            IFT44 infomation = new IFT44();
                            informations.Children.Add(infomation);
                            CH4To4_input_IAG flow = new CH4To4_input_IAG();
                            liuchengtu.Children.Add(flow);
                            CH4To4_output_116 flow1 = new CH4To4_output_116();
                            liuchengtu1.Children.Add(flow1);
                        }
                        else
                        {
                            IFT44 infomation = new IFT44();
                            informations.Children.Add(infomation);
                            CH4To4_input_IAG flow = new CH4To4_input_IAG();
                            liuchengtu.Children.Add(flow);
                            CH4To4_output_IAG flow1 = new CH4To4_output_IAG();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "C":
                        {
                            IFT44 infomation = new IFT44();
                            informations.Children.Add(infomation);
                            Device_DK_Input flow = new Device_DK_Input();
                            liuchengtu.Children.Add(flow);
                            Device_DK_Output flow1 = new Device_DK_Output();
                            liuchengtu1.Children.Add(flow1);

                        }
                        break;
                    case "D":
                        {
                            IFT44 infomation = new IFT44();
                            informations.Children.Add(infomation);
                            Ixratra44Input flow = new Ixratra44Input();
                            liuchengtu.Children.Add(flow);
                            Ixratra44Output flow1 = new Ixratra44Output();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "E":
                        infoBar.cb_sock.IsEnabled = false;
                        {
                            IFT44 infomation = new IFT44();
                            informations.Children.Add(infomation);
                            Device_ADK_Input flow = new Device_ADK_Input();
                            liuchengtu.Children.Add(flow);
                            Device_ADK_Output flow1 = new Device_ADK_Output();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;

                    case "F":
                        {
                            IFT44 infomation = new IFT44();
                            informations.Children.Add(infomation);
                            Whole1701_Input_117 flow = new Whole1701_Input_117();
                            liuchengtu.Children.Add(flow);
                            Whole1701_Output_117 flow1 = new Whole1701_Output_117();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "G":
                        {
                            Main_Whole_TY infomation = new Main_Whole_TY();
                            informations.Children.Add(infomation);
                            IxratraInput_117 flow = new IxratraInput_117();
                            liuchengtu.Children.Add(flow);
                            IxratraOutput_117 flow1 = new IxratraOutput_117();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "H":
                        {
                            Main_Whole_Special infomation = new Main_Whole_Special();
                            informations.Children.Add(infomation);
                            IxratraInput_117 flow = new IxratraInput_117();
                            liuchengtu.Children.Add(flow);
                            FentetroOutput_118 flow1 = new FentetroOutput_118();
                            liuchengtu1.Children.Add(flow1);

                        }
                        break;
                    case "I":
                        {
                            var presetGainWindow = new Main_GainView_NoInput();
                            informations.Children.Add(presetGainWindow);
                            var inside = new GALVEMEX_Flow_in();
                            liuchengtu.Children.Add(inside);
                            var outside = new GALVEMEX_Flow_out();
                            liuchengtu1.Children.Add(outside);
                        }
                        break;
                    case "J":
                        {
                            // TI_5, hidden by setCH, is shown only when MaxGain exceeds 50: a
                            // value of 60 shows it, while 50 keeps it hidden.
                            if (quanju1.Basic.MaxGain > 50)
                                TI_5.Visibility = Visibility.Visible;
                            UserControl infomation;
                            // Sub user 1 on GALVEMEX software gets the AHL main view; every other
                            // case gets Main_GALVEMEX.
                            if (Uesr.IsGALVEMEX_Software() && Uesr.getSubUserID() == 1)
                                infomation = new Main_GALVEMEX_AHL();
                            else
                                infomation = new Main_GALVEMEX();
                            informations.Children.Add(infomation);
                            IxratraInput_117 flow = new IxratraInput_117();
                            liuchengtu.Children.Add(flow);
                            IxratraOutput_117 flow1 = new IxratraOutput_117();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "K":
                        {
                            var presetGainWindow = new Main_GainView();
                            informations.Children.Add(presetGainWindow);
                            // Flow K fills only the input panel, and Rank_set collapses the output
                            // tab for this flow.
                            DD_Flow flow = new DD_Flow();
                            liuchengtu.Children.Add(flow);
                        }
                        break;
                    case "M":
                        {
                            var xc44View = new Main_XC44();
                            informations.Children.Add(xc44View);
                            XC44Input flow = new XC44Input();
                            liuchengtu.Children.Add(flow);
                            XC44Output flow1 = new XC44Output();
                            liuchengtu1.Children.Add(flow1);
                            // As in case B, LineMode 5 reveals the DanteOut tab, but here there is
                            // no software check.
                            if (QuanJu.Basic1.LineMode == 5)
                                DanteOut.Visibility = Visibility.Visible;
                        }
                        break;
                    case "N":
                        {
                            Main_Whole_TY infomation = new Main_Whole_TY();
                            informations.Children.Add(infomation);
                            IxratraInput_117 flow = new IxratraInput_117();
                            liuchengtu.Children.Add(flow);
                            IxratraOutput_117 flow1 = new IxratraOutput_117();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;

                    case "P":
                        {
                            var presetGainWindow = new Main_GainView();
                            informations.Children.Add(presetGainWindow);
                            IxratraInput_117 flow = new IxratraInput_117();
                            liuchengtu.Children.Add(flow);
                            IxratraOutput_117 flow1 = new IxratraOutput_117();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "R":
                        informations.Children.Add(new Main_GainView());
                        liuchengtu.Children.Add(new Flow_R_In4());
                        liuchengtu1.Children.Add(new Flow_R_Out4());
                        break;
                }
            }
            else
            {
                // Non-whole devices start with cb_sock disabled. Cases d, h, i, o and s turn it
                // back on, and n, q and r enable it only when Uesr.IsHasLock() holds.
                infoBar.cb_sock.IsEnabled = false;
                switch (quanju1.Basic.FlowNum)
                {
                    case "a":
                        {
                            IF1To3 infomation = new IF1To3();
                            informations.Children.Add(infomation);
                            // On ISVN(116) the Q12D input replaces the Charge400_100 input; the
                            // output control is the same either way.
                            UserControl flow = Uesr.ISVN(116) ? (UserControl)new Q12D_input() : new Charge400_100_input();
                            liuchengtu.Children.Add(flow);
                            Charge400_100_output flow1 = new Charge400_100_output();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "b":
                        {
                            // An OutTDNum of 2 selects IF1To1_2 as the info control; any other
                            // value selects IF1To3.
                            UserControl infomation = (quanju1.Basic.OutTDNum == 2) ? (UserControl)new IF1To1_2() : new IF1To3();
                            informations.Children.Add(infomation);
                            CH1To3_input flow = new CH1To3_input();
                            liuchengtu.Children.Add(flow);
                            CH1To3_output flow1 = new CH1To3_output();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "c":
                        {
                            IFT1To2 infomation = new IFT1To2();
                            informations.Children.Add(infomation);
                            CH1To2_input flow = new CH1To2_input();
                            liuchengtu.Children.Add(flow);
                            CH1To2_output flow1 = new CH1To2_output();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "d":
                        {
                            infoBar.cb_sock.IsEnabled = true;
                            IFT2To3 infomation = new IFT2To3();
                            informations.Children.Add(infomation);
                            CH2To3_input flow = new CH2To3_input();
                            liuchengtu.Children.Add(flow);
                            CH2To3_output flow1 = new CH2To3_output();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "e":
                        {
                            IF1To3 infomation = new IF1To3();
                            informations.Children.Add(infomation);
                            BetaThree13_in flow = new BetaThree13_in();
                            liuchengtu.Children.Add(flow);
                            BetaThree13_out flow1 = new BetaThree13_out();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "f":
                        {
                            UserControl infomation = new IF1To1_2();
                            // ISVN(117) swaps the info control for Main_UniversalActive; the flow
                            // pair does not change.
                            if (Uesr.ISVN(117))
                                infomation = new Main_UniversalActive();
                            informations.Children.Add(infomation);
                            CH1To2_input_116 flow = new CH1To2_input_116();
                            liuchengtu.Children.Add(flow);
                            CH1To2_output_116 flow1 = new CH1To2_output_116();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "g":
                        {
                            IF1To1_2 infomation = new IF1To1_2();
                            informations.Children.Add(infomation);
                            Device_g_Input flow = new Device_g_Input();
                            liuchengtu.Children.Add(flow);
                            CH1To2_output_116 flow1 = new CH1To2_output_116();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "h":
                        {
                            infoBar.cb_sock.IsEnabled = true;
                            var infomation = new Main_UniversalActive();
                            informations.Children.Add(infomation);
                            UniversalActive_Input_117 flow = new UniversalActive_Input_117();
                            liuchengtu.Children.Add(flow);
                            UniversalActive_Output117 flow1 = new UniversalActive_Output117();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "i":
                        {
                            infoBar.cb_sock.IsEnabled = true;
                            var infomation = new Main_LT110C_A();
                            informations.Children.Add(infomation);
                            LT110C_A_Input flow = new LT110C_A_Input();
                            liuchengtu.Children.Add(flow);
                            LT110C_A_Output flow1 = new LT110C_A_Output();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "j":
                        {
                            var infomation = new Main_M_One();
                            informations.Children.Add(infomation);
                            HSM_One_Input flow = new HSM_One_Input();
                            liuchengtu.Children.Add(flow);
                            CH1To2_output_116 flow1 = new CH1To2_output_116();//统一的出目
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "k":
                        {
                            var infomation = new Main_Flow_k();
                            informations.Children.Add(infomation);
                            // Flows k and o add only an input control, and Rank_set collapses the
                            // output tab for both.
                            FlowLND flow = new FlowLND();
                            liuchengtu.Children.Add(flow);
                        }
                        break;

                    case "l":
                        {
                            var infomation = new Main_UniversalActive();
                            informations.Children.Add(infomation);
                            AT1800D_Input flow = new AT1800D_Input();
                            liuchengtu.Children.Add(flow);
                            AT1800D_Output flow1 = new AT1800D_Output();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "m":
                        {
                            var infomation = new Main_Q12F();
                            informations.Children.Add(infomation);
                            Q12F_Input flow = new Q12F_Input();
                            liuchengtu.Children.Add(flow);
                            Q12F_Output flow1 = new Q12F_Output();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "n":
                        {
                            infoBar.cb_sock.IsEnabled = Uesr.IsHasLock();
                            var infomation = new Main_GainView();
                            informations.Children.Add(infomation);
                            // Flows n and q build the same GL212A layout. They differ only in
                            // Rank_set, where q hides tabs for ranks below 1, and the D shortcut
                            // grays this output control for both.
                            GL212A_Flow_in flow = new GL212A_Flow_in();
                            liuchengtu.Children.Add(flow);
                            GL212A_Flow_out flow1 = new GL212A_Flow_out();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "o":
                        {
                            infoBar.cb_sock.IsEnabled = true;
                            var infomation = new Main_Flow_o();
                            informations.Children.Add(infomation);
                            FDB_LC_Flow flow = new FDB_LC_Flow();
                            liuchengtu.Children.Add(flow);
                        }
                        break;
                    case "q":
                        {
                            infoBar.cb_sock.IsEnabled = Uesr.IsHasLock();
                            var infomation = new Main_GainView();
                            informations.Children.Add(infomation);
                            GL212A_Flow_in flow = new GL212A_Flow_in();
                            liuchengtu.Children.Add(flow);
                            GL212A_Flow_out flow1 = new GL212A_Flow_out();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "r":
                        {
                            infoBar.cb_sock.IsEnabled = Uesr.IsHasLock();
                            var infomation = new Main_GainView();
                            informations.Children.Add(infomation);
                            DP1_Flow_In flow = new DP1_Flow_In();
                            liuchengtu.Children.Add(flow);
                            DP1_Flow_Out flow1 = new DP1_Flow_Out();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                    case "s":
                        {
                            infoBar.cb_sock.IsEnabled = true;
                            var infomation = new Main_GainView();
                            informations.Children.Add(infomation);
                            FentetroActive_In flow = new FentetroActive_In();
                            liuchengtu.Children.Add(flow);
                            FentetroActive_Out flow1 = new FentetroActive_Out();
                            liuchengtu1.Children.Add(flow1);
                        }
                        break;
                }
            }
        }
        #endregion
        /// <summary>
        /// A new Frame and PresetPage are made on every call, and PrePage is pointed at the new
        /// page so the D shortcut acts on the page being shown. Content is cleared before the new
        /// frame is assigned.
        /// </summary>
        public void loadPages()
        {
            Frame f = new Frame();

            PrePage = new PresetPage();
            f.Content = PrePage;
            TI_preset.Content = null;
            TI_preset.Content = f;
        }


        /// <summary>
        /// Opens the context menu named Menu anchored at btnM.
        /// </summary>
        private void btnM_Click(object sender, RoutedEventArgs e)
        {
            Menu.PlacementTarget = btnM;
            Menu.IsOpen = true;
        }

        /// <summary>
        /// 语音切换。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem cb = sender as MenuItem;
            ResourceDictionary resd = new ResourceDictionary();   //资源字典
            switch (cb.Tag.ToString())
            {
                case "Permission":
                    // The rank is read before the modal Rank_Window opens, so a change can be
                    // detected after it closes.
                    int rank = Uesr.getRank();
                    Rank_Window rw = new Rank_Window();
                    MainWindow.setOwner(rw);
                    rw.ShowDialog();
                    if (rank != Uesr.getRank())
                    {
                        // When the rank changed, the tab control is deselected and then reselected
                        // at the same index, 20 ms apart, so the current tab is selected again
                        // under the new rank.
                        int f = tabcontrol.SelectedIndex;
                        tabcontrol.SelectedIndex = -1;
                        MainWindow.Sleep(20);
                        tabcontrol.SelectedIndex = f;
                    }
                    break;
                default:
                    // Any other tag just checks the item. For the items bound in Bingd, the
                    // two-way binding then carries the check into QuanJu.Basic1.
                    cb.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Dispatches on the command parameter string: switch and test both flip test mode, and
        /// unknown parameters do nothing.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            switch (e.Parameter.ToString())
            {
                case "switch":
                case "test":
                    quanju1.Basic.isTestModle = !quanju1.Basic.isTestModle;
                    break;
                case "preset":
                    RespondShortcutKeys_D();
                    break;
                // The BMP window opens only for ranks above 1.
                case "BMP":
                    //跳转
                    if (Uesr.getRank() > 1)
                    {
                        BMP_Window bmpW = new BMP_Window();
                        bmpW.ShowDialog();
                    }
                    break;
                case "updateMode"://修改型号
                    UpdateMode();
                    break;
                case "Remote_down":
                    // Remote update runs only over a remote UDP link. Refresh is paused for the
                    // whole modal update dialog and resumed after it closes.
                    if (UDP.Is_Remote)
                    {
                        Udp.UDP.isRefresh = false;
                        UpdateWindow_User uw = new UpdateWindow_User();
                        MainWindow.setOwner(uw);
                        uw.init(quanju1.Basic.BasicDevice.IP, quanju1.Basic.BasicDevice.AutoName);
                        uw.ShowDialog();
                        Udp.UDP.isRefresh = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Prompts for a new model name with the current one prefilled; an empty answer or an
        /// unchanged name sends nothing.
        /// </summary>
        private void UpdateMode()
        {
            Window_inputText window = new Window_inputText();
            var input = window.showTextMessage((string)this.FindResource("Model"), "Please enter the model you want to modify.", quanju1.Basic.Model);
            if (input == "" || input == quanju1.Basic.Model)
                return;
            // Clipboard.getBytes4Str turns the name into a 16-byte buffer, which is sent under
            // modelName. The local Model is updated right after sending, without waiting for a
            // reply.
            byte[] bytes = Clipboard.getBytes4Str(input, 16);
            UDP.SendStruct(Struct_test.Gongneng.modelName, 0x01, bytes);
            quanju1.Basic.Model = input;
        }

        private void contrlWindow_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Every Close call ends here. Shared state is reset, with RunNum set to -1. Then the
        /// window is hidden and the close is cancelled, so the instance survives and setCH can
        /// rebuild it later.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            quanju1.Basic.ScenarioModeName = "---"; //如果用户直接退出程序，那么就无场景模式

            quanju1.saveNames.RestSaveNames();
            quanju1.Basic.RunNum = -1;
            QuanJu.ResetInputState();
            NGroupTool.InitCachedGroupVolume();
            QuanJu.ResetInputGroupVol();
            // Every other open window, such as EQ or dialog windows opened from here, is closed,
            // but the main window and the window titled DesignerWindow are kept.
            foreach (Window window in System.Windows.Application.Current.Windows)
            {
                if (window != this && !(window is MainWindow) && !"DesignerWindow".Equals(window.Title))
                    window.Close();
            }
            this.Hide();
            e.Cancel = true;
        }

        private void contrlWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            List<My_EQ> eqList = new List<My_EQ>();
            eqList.Add(QuanJu.allInput_tongdao_one.HP);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ1);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ2);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ3);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ4);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ5);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ6);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ7);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ8);
            eqList.Add(QuanJu.allInput_tongdao_one.LP);
            // Only the maximized state is handled: the main grid takes the taskbar thickness as
            // its margin, and bt_max shows the restore glyph. Button_Click undoes both on restore.
            if (this.WindowState == WindowState.Maximized)
            {
                grid_main.Margin = Clipboard.getTaskbarThickness();
                bt_max.Content = "▣";
            }
        }

        /// <summary>
        /// When the window loses activation, every open Popup is closed. The query takes each
        /// HwndSource's root visual and keeps those whose Parent is an open Popup.
        /// </summary>
        private void contrlWindow_Deactivated(object sender, EventArgs e)
        {
            IEnumerable<Popup> popups = System.Windows.PresentationSource.CurrentSources.OfType<HwndSource>()
                        .Select(h => h.RootVisual).OfType<FrameworkElement>().Select(f => f.Parent).OfType<Popup>()
                        .Where(p => p.IsOpen);
            // The results are copied to a list before any popup is closed, so the query is not
            // re-evaluated while popups change state.
            popups.ToList().ForEach(pop => { pop.IsOpen = false; });
        }
        /// <summary>
        /// 关闭的时候写入所有数据到文件文件里面。
        /// </summary>
        private void close_save()
        {
            // Last_Sync is cleared so the wait below needs a fresh reply. The window stays
            // disabled until the worker's final step re-enables it.
            QuanJu.Last_Sync = null;
            this.IsEnabled = false;
            Thread thread = new Thread(new ThreadStart(() =>
            {
                Thread.Sleep(100);
                UDP.sendSync();//发送sync，用以查询用户是否更改过数据
                int isGetLast = 0;
                // Polling runs every 20 ms, up to ms tries: 50 tries (about 1 s) normally, or 100
                // tries (about 2 s) when RS485 is in use. Without a reply in time, the prompt is
                // skipped and the window just closes.
                int ms = 50;
                if (UDP.Rs485.isUse)
                    ms = 100;
                while (QuanJu.Last_Sync == null)
                {
                    isGetLast++;
                    Thread.Sleep(20);
                    if (isGetLast >= ms)
                        break;
                }

                // The prompt appears only when both snapshots exist, have equal lengths and
                // compare_byteArr returns false for them.
                if (QuanJu.Last_Sync != null && QuanJu.Initial_Sync != null && QuanJu.Last_Sync.Length == QuanJu.Initial_Sync.Length && !Clipboard.compare_byteArr(QuanJu.Last_Sync, QuanJu.Initial_Sync))
                {
                    ResourceDictionary resd = System.Windows.Application.Current.Resources.MergedDictionaries[0];
                    string str = resd["save_tip"] as string;
                    // Invoke blocks the worker until the dialog is answered. For flow f,
                    // confirming sends Last_Sync as File data; for other flows, declining sends
                    // Initial_Sync back to the device.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (Uesr.IsFlow("f"))
                        {
                            if (MainWindow.Show_isokWindow(str))
                                UDP.SendStruct(Struct_test.Gongneng.File, 0x00, QuanJu.Last_Sync);
                        }
                        else if (!MainWindow.Show_isokWindow(str))
                            UDP.SendStruct(Struct_test.Gongneng.File, 0x00, QuanJu.Initial_Sync);
                    }));
                }
                // The close runs on the UI thread: links are cleared, tab 0 selected and the
                // window re-enabled, then Close hands over to OnClosing, which hides it. Any
                // exception in this step is swallowed.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        LinkFunction.Clear_Link();
                        tabcontrol.SelectedIndex = 0;
                        MainWindow.Sleep(10);
                        this.IsEnabled = true;
                        this.Close();
                    }
                    catch { }
                }));
            }));
            // The button handler returns as soon as the worker starts; the actual close happens
            // from the worker's last Invoke.
            thread.Start();
        }

        /// <summary>
        /// Both tabs and, unless the software mode hides it, the permission menu are made visible first, and then hidden again per
        /// flow. This means a device switch never keeps the visibility left by the previous device.
        /// </summary>
        private void Rank_set()
        {
            // Defaults come first: the output tab is visible, the input tab is headed by the
            // Input_Control resource, and the permission item follows the software mode.
            tabi_liucheng1.Visibility = Visibility.Visible;
            tabi_liucheng.SetResourceReference(HeaderedContentControl.HeaderProperty, "Input_Control");
            mi_permission.Visibility = SoftwareTool.getSoftwareMode() > 0 ? Visibility.Collapsed : Visibility.Visible;
            // Flows k, K and o build no output flow control, so the output tab is collapsed and
            // the input tab takes the Control resource header.
            if (Uesr.IsFlow("k") || Uesr.IsFlow("K") || Uesr.IsFlow("o"))
            {
                tabi_liucheng1.Visibility = Visibility.Collapsed;
                tabi_liucheng.SetResourceReference(HeaderedContentControl.HeaderProperty, "Control");
            }
            // For flow q below rank 1, the output tab and the permission item are hidden.
            // Assigning Header a plain string replaces the resource reference set above.
            if (Uesr.IsFlow("q") && Uesr.getRank() < 1)
            {
                tabi_liucheng1.Visibility = Visibility.Collapsed;
                tabi_liucheng.Header = "Control";
                mi_permission.Visibility = Visibility.Collapsed;
            }
            // For flow s below rank 2, the output tab is hidden and the input tab is labelled
            // Calibration.
            if (Uesr.IsFlow("s") && Uesr.getRank() < 2)
            {
                tabi_liucheng1.Visibility = Visibility.Collapsed;
                tabi_liucheng.Header = "Calibration";
            }
            // cb_sock is bound one-way to MyRankS.basic_Lock only when the flow setup left it
            // enabled; a disabled one stays disabled.
            if (infoBar.cb_sock.IsEnabled)
            {
                Binding sockB = new Binding("basic_Lock");
                sockB.Source = QuanJu.MyRankS;
                sockB.Mode = BindingMode.OneWay;
                sockB.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                infoBar.cb_sock.SetBinding(IsEnabledProperty, sockB);
            }
            // cb_power follows MyRankS.basic_Standby the same way. setCH always re-enables it
            // before this point, so the binding is attached on every switch.
            if (infoBar.cb_power.IsEnabled)
            {
                Binding standBy = new Binding("basic_Standby");
                standBy.Source = QuanJu.MyRankS;
                standBy.Mode = BindingMode.OneWay;
                standBy.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                infoBar.cb_power.SetBinding(IsEnabledProperty, standBy);
            }
        }

        #region 事件
        /// <summary>
        /// Binds the two language items and the two theme items two-way to Basic1's Language and
        /// Theme through fromat_radio. Within each pair, the items differ only by
        /// ConverterParameter, 1 or 2.
        /// </summary>
        public void Bingd()
        {
            Binding llB1 = new Binding("Language");
            llB1.Source = QuanJu.Basic1;
            llB1.Mode = BindingMode.TwoWay;
            llB1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            llB1.Converter = new fromat_radio();
            llB1.ConverterParameter = 1;
            MI_zh.SetBinding(MenuItem.IsCheckedProperty, llB1);
            Binding llB2 = new Binding("Language");
            llB2.Source = QuanJu.Basic1;
            llB2.Mode = BindingMode.TwoWay;
            llB2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            llB2.Converter = new fromat_radio();
            llB2.ConverterParameter = 2;
            MI_en.SetBinding(MenuItem.IsCheckedProperty, llB2);


            Binding tmB1 = new Binding("Theme");
            tmB1.Source = QuanJu.Basic1;
            tmB1.Mode = BindingMode.TwoWay;
            tmB1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tmB1.Converter = new fromat_radio();
            tmB1.ConverterParameter = 1;
            MI_tm1.SetBinding(MenuItem.IsCheckedProperty, tmB1);
            Binding tmB2 = new Binding("Theme");
            tmB2.Source = QuanJu.Basic1;
            tmB2.Mode = BindingMode.TwoWay;
            tmB2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tmB2.Converter = new fromat_radio();
            tmB2.ConverterParameter = 2;
            MI_tm2.SetBinding(MenuItem.IsCheckedProperty, tmB2);
        }

        //读取文件
        private void readFile()
        {
            // Runs as the last step of setCH, reading the device file names through
            // FileTools.FalseSpeaker.
            FileTools.FalseSpeaker.ReadDeviceFNames();
        }
        private void MenuItem6666_Click(object sender, RoutedEventArgs e)
        {
            // The EQ windows open modeless, and OnClosing closes them together with the other
            // secondary windows.
            EQWindow_Output_TongDao eQWindow = new EQWindow_Output_TongDao();
            eQWindow.Show();
        }


        private void MenuItemtest2_Click(object sender, RoutedEventArgs e)
        {
            EQWindow_Input_TongDao eQWindow = new EQWindow_Input_TongDao();
            eQWindow.Show();
        }
        #endregion
        private void TabItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // On WELLATRA software with flow "r" and a sub rank of 0 or lower, a click on the
            // output tab is blocked until the rank 3 password is entered. A correct password
            // raises the sub rank to 2, so later clicks pass straight through.
            if (Uesr.IsWELLATRA_Software() && Uesr.IsFlow("r") && SoftwareTool.SubRank <= 0)
            {
                TabItem tabItem = sender as TabItem;
                if (tabItem == tabi_liucheng1)
                {
                    // Marking the event handled stops this click from selecting the tab; the tab
                    // is selected from code only after the password is accepted.
                    e.Handled = true;
                    Window_input_pwd inputP = new Window_input_pwd();
                    if (inputP.showboolMessage(Uesr.PWD_rank3, "UnLock Password"))
                    {
                        SoftwareTool.SubRank = 2;
                        tabItem.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// 响应快捷方式、、D键按劈梁的按键。
        /// </summary>
        private void RespondShortcutKeys_D()
        {
            // PrePage exists only after loadPages, so the check covers a shortcut pressed before
            // the first setCH. The graying applies when the output panel holds GL212A_Flow_out,
            // which flows n and q place there.
            if (PrePage != null)
                PrePage.setPreVisibility();
            if (liuchengtu1.Children.Count > 0 && liuchengtu1.Children[0] is GL212A_Flow_out)// 如果这个UI不为空并且是212A输出流程的情况下。
            {

                GL212A_Flow_out ff = liuchengtu1.Children[0] as GL212A_Flow_out;
                ff.GrayingDevice_q();
            }
        }
    }
}
