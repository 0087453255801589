/*
 * Code-behind for a window that edits the EQ of up to eight input or output channels, one tab per
 * channel, with `isInput` deciding which side every request, binding and demo lookup targets.
 * `setTongdao` prepares the window each time it is shown: it reloads the selected channel page and
 * shows only as many tabs and link columns as the device has channels. It then relabels the tabs
 * through `setTitle` and applies group locks through `loadGroupSet`. Copy, paste, save and import
 * move one `Struct_test.input_filter_data` record between the device, the shared
 * `QuanJu.inEQ_Copydata` buffer and `.eq8` files. When `QuanJu.TestFalge` is set, demo data and
 * local `RD_All` updates take the place of the UDP exchange. A companion Smaart window is docked
 * to the right edge and draws on the canvas of whichever channel tab is selected.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using Newtonsoft.Json;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Page;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.FileTools;
using System.Collections.Generic;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// EQWindow44.xaml 的交互逻辑
    /// </summary>
    public partial class EQWindow44 : Window
    {
        /// <summary>
        /// Created up front so that `Window_Closing` and `Window_LocationChanged` can touch it
        /// before the Smaart toggle has ever been checked; `bt_smaart_Click` replaces it with a new
        /// instance each time the toggle is checked.
        /// </summary>
        private SmaartWindow smaartwindow = new SmaartWindow();
        /// <summary>
        /// Built in `Window_Loaded` from the selected channel's canvas;
        /// `tabcontrol_SelectionChanged` later moves it to another canvas.
        /// </summary>
        private SmaartTool smaarttool;
        /// <summary>
        /// -1 means no copied data; after a successful copy it holds the CPCR level of the copied
        /// channel, and `setTongdao` and `bt_save_Click` reset it.
        /// </summary>
        private int Copy_Mode = -1;
        /// <summary>
        /// Chooses input EQ (flag 0) or output EQ (flag 1) for requests, sends, demo data, link
        /// bindings and tab titles, so it must be set before `setTongdao` runs.
        /// </summary>
        public bool isInput = true;
        public EQWindow44()
        {
            InitializeComponent();
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            // `quanju` is a field initializer, so it already exists here even though it is
            // declared below the constructor.
            this.DataContext = quanju;

            bt_GFIR.Visibility = Visibility.Collapsed;

            bt_Smaart.Visibility = Visibility.Collapsed;
            // The Smaart toggle is offered only on IAG software; the GFIR button stays hidden in
            // every case.
            if (Uesr.IsIAG_Software())
            {
                bt_Smaart.Visibility = Visibility.Visible;
            }
            else
            {
                bt_Smaart.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Shared binding source for this window: it supplies the link flags, source names and
        /// basic settings (group lock) read throughout.
        /// </summary>
        QuanJu quanju = new QuanJu();
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing is intercepted by `Window_Closing`, so this button only hides the window.
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        Page.Page_Input_Tongdao_one tongdao_select;
        /// <summary>
        /// Lets the user drag the window by any point outside the tab control, so clicks on the EQ
        /// pages still reach their controls. The tab control's top-left corner is mapped into
        /// window coordinates to build its bounds.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point point = e.GetPosition(this);
            Point point1 = tabcontrol.TransformToAncestor(this).Transform(new Point(0, 0));
            Rect rect1 = new Rect(point1.X, point1.Y, tabcontrol.ActualWidth, tabcontrol.ActualHeight);
            if (!rect1.Contains(point))
            {
                this.DragMove();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hides the window and cancels the close, so the same instance, with its bindings and
            // Smaart tool, can be shown again. The Smaart toggle and its window are reset so they
            // do not stay open on their own.
            this.Hide();
            bt_Smaart.IsChecked = false;

            smaartwindow.Visibility = Visibility.Collapsed;
            e.Cancel = true;
        }

        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Depends on `tongdao_select` already pointing at a channel page; that field is set
            // only in `tabcontrol_SelectionChanged`.
            smaarttool = new SmaartTool(tongdao_select.canvas1);
        }

        /// <summary>
        /// Prepares the window before it is shown. It reloads the selected channel page by calling
        /// its load handler directly, then derives the channel count `TD_num` and shows matching
        /// tabs and link columns. Link column k (width 30, or 0 when hidden) belongs to tab k+1.
        /// </summary>
        public void setTongdao()
        {
            switch (tabcontrol.SelectedIndex)
            {
                case 0: input_tongdao1.UserControl_Loaded(null, null); break;
                case 1: input_tongdao2.UserControl_Loaded(null, null); break;
                case 2: input_tongdao3.UserControl_Loaded(null, null); break;
                case 3: input_tongdao4.UserControl_Loaded(null, null); break;
                case 4: input_tongdao5.UserControl_Loaded(null, null); break;
                case 5: input_tongdao6.UserControl_Loaded(null, null); break;
                case 6: input_tongdao7.UserControl_Loaded(null, null); break;
                case 7: input_tongdao8.UserControl_Loaded(null, null); break;
                default: break;
            }
            // Starts from the device's input channel count; flow "j" forces a single channel, and
            // YW 2-to-3 output mode forces three.
            int TD_num = QuanJu.Basic1.InputTDNum;
            gd_Links.Visibility = Visibility.Visible;
            SP_copy.Visibility = Visibility.Visible;
            ti_inputEQ1.Visibility = Visibility.Visible;
            // Any earlier copy is forgotten each time the window is prepared, so paste stays
            // disabled until a new copy succeeds.
            Copy_Mode = -1;
            bt_past.IsEnabled = false;
            if (Uesr.IsFlow("j"))
            {
                TD_num = 1;
            }
            if (Uesr.IsYW2to3() && !isInput)
            {
                TD_num = 3;
            }
            // The checks below are not exclusive; each one only hides the tabs above the count.
            // For example, with TD_num = 3 the "< 8/7/6" checks hide tabs 8..6, and "< 5" hides
            // 5..8 and re-shows tabs 2..4. Then "< 4" hides tab 4, leaving tabs 1..3 with link
            // columns 2 and 3 at width 30.
            if (TD_num >= 5)
            {
                ti_inputEQ8.Visibility = Visibility.Visible;
                ti_inputEQ7.Visibility = Visibility.Visible;
                ti_inputEQ6.Visibility = Visibility.Visible;
                ti_inputEQ5.Visibility = Visibility.Visible;
                ti_inputEQ4.Visibility = Visibility.Visible;
                ti_inputEQ3.Visibility = Visibility.Visible;
                ti_inputEQ2.Visibility = Visibility.Visible;
                gd_Links.ColumnDefinitions[8].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[5].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[4].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[3].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[2].Width = new GridLength(30);
            }
            if (TD_num < 8)
            {
                ti_inputEQ8.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
            }
            if (TD_num < 7)
            {
                ti_inputEQ7.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
            }
            if (TD_num < 6)
            {
                ti_inputEQ6.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
            }
            // This block re-shows tabs 2..4, so a count below 5 always rebuilds the lower tabs
            // even when the window was last set up for more channels.
            if (TD_num < 5)
            {
                ti_inputEQ8.Visibility = Visibility.Collapsed;
                ti_inputEQ7.Visibility = Visibility.Collapsed;
                ti_inputEQ6.Visibility = Visibility.Collapsed;
                ti_inputEQ5.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[5].Width = new GridLength(0);
                ti_inputEQ4.Visibility = Visibility.Visible;
                ti_inputEQ3.Visibility = Visibility.Visible;
                ti_inputEQ2.Visibility = Visibility.Visible;
                gd_Links.ColumnDefinitions[4].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[3].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[2].Width = new GridLength(30);
            }
            if (TD_num < 4)
            {
                ti_inputEQ4.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[4].Width = new GridLength(0);
            }
            if (TD_num < 3)
            {
                ti_inputEQ3.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[3].Width = new GridLength(0);
            }
            // With one channel there is nothing to link, so the whole link row goes. The copy
            // panel is also hidden, except on the VN 117 build.
            if (TD_num < 2)
            {
                ti_inputEQ2.Visibility = Visibility.Collapsed;
                gd_Links.Visibility = Visibility.Collapsed;
                if (!Uesr.ISVN(117))
                {
                    SP_copy.Visibility = Visibility.Collapsed;
                }
            }
            setTitle(TD_num);
            loadGroupSet();

            // Runs last so that it overrides any link-row visibility chosen above, including in
            // `setTitle`.
            if (SoftwareTool.IsNoLink())
            {
                gd_Links.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Ignores the -1 index the tab control reports while it has no selection. It publishes the
        /// selected channel in `QuanJu.This_TONGDAO` and updates the title texts. It then moves the
        /// Smaart curves from the old channel's canvas to the new one.
        /// </summary>
        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabcontrol.SelectedIndex < 0)
            {
                return;
            }
            QuanJu.This_TONGDAO = (sbyte)tabcontrol.SelectedIndex;
            T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
            T_name1.Text = quanju.sourceNames.getSourceName(tabcontrol.SelectedIndex);
            if (tongdao_select != null)
            {
                // Curves are removed from the previous page's canvas before `tongdao_select` is
                // reassigned; afterwards that canvas could no longer be reached.
                smaarttool.remove_ploylines(tongdao_select.canvas1);
            }

            switch (tabcontrol.SelectedIndex)
            {
                case 0: tongdao_select = input_tongdao1; break;
                case 1: tongdao_select = input_tongdao2; break;
                case 2: tongdao_select = input_tongdao3; break;
                case 3: tongdao_select = input_tongdao4; break;
                case 4: tongdao_select = input_tongdao5; break;
                case 5: tongdao_select = input_tongdao6; break;
                case 6: tongdao_select = input_tongdao7; break;
                case 7: tongdao_select = input_tongdao8; break;
            }
            // On the first selection the Smaart tool may not exist yet, because it is created only
            // in `Window_Loaded`.
            if (tongdao_select != null && smaarttool != null)
                smaarttool.SetCanvas(tongdao_select.canvas1);

            chGroupSet(tabcontrol.SelectedIndex);
        }

        /// <summary>
        /// Handles a link checkbox: its Tag "1".."8" picks the matching link object, and any other
        /// tag falls back to link1. The window is disabled while the link command goes out.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            this.IsEnabled = false;
            CheckBox cb = (sender as CheckBox);
            Lingks t = quanju.link1;
            switch (cb.Tag.ToString())
            {
                case "1": t = quanju.link1; break;
                case "2": t = quanju.link2; break;
                case "3": t = quanju.link3; break;
                case "4": t = quanju.link4; break;
                case "5": t = quanju.link5; break;
                case "6": t = quanju.link6; break;
                case "7": t = quanju.link7; break;
                case "8": t = quanju.link8; break;
                default: break;
            }
            // `input_All` is cleared while `isSend` is false. `isSend` is turned back on before
            // `LinkFunction.FchooseAll(t)` runs.
            t.isSend = false;
            t.input_All = false;
            t.isSend = true;
            LinkFunction.FchooseAll(t);
            // Keeps the window disabled for 500 ms before re-enabling it.
            MainWindow.Sleep(500); this.IsEnabled = true;
        }
        /// <summary>
        /// Copies the selected channel's EQ into `QuanJu.inEQ_Copydata`. On hardware it requests
        /// the data and enables paste only if a reply arrived; in test mode it loads demo data for
        /// the same channel.
        /// </summary>
        private void bt_copy_Click(object sender, RoutedEventArgs e)
        {
            if (!QuanJu.TestFalge)
            {
                bt_past.IsEnabled = false;
                bool s1 = requestEQData();
                UDP_tool.showTip(TipIndex.copy, s1);
                bt_past.IsEnabled = s1;
                if (s1)
                {
                    // Records the copied channel's CPCR level as read through
                    // `Clipboard.getCHOutput`.
                    Copy_Mode = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                }
            }
            else
            {
                if (!isInput)
                    QuanJu.inEQ_Copydata = DemoData.getOutput_EQ_YW(tabcontrol.SelectedIndex);
                else
                    QuanJu.inEQ_Copydata = DemoData.getInput_eq(tabcontrol.SelectedIndex);
                UDP_tool.showTip(TipIndex.copy, true);
                bt_past.IsEnabled = true;
            }
        }
        /// <summary>
        /// Sends the shared copy buffer to the selected channel; in test mode it is applied locally
        /// with `RD_All` to the output or input EQ instead.
        /// </summary>
        private void bt_past_Click(object sender, RoutedEventArgs e)
        {
            if (!QuanJu.TestFalge)
            {
                bool s1 = sendEQData(QuanJu.inEQ_Copydata);
                UDP_tool.showTip(TipIndex.paste, s1);
            }
            else
            {
                if (!isInput)
                    RD_All.Output23_eq(QuanJu.inEQ_Copydata, (byte)tabcontrol.SelectedIndex);
                else
                    RD_All.Input_eq(QuanJu.inEQ_Copydata, (byte)tabcontrol.SelectedIndex);
                UDP_tool.showTip(TipIndex.paste, true);
            }
        }
        /// <summary>
        /// Fetches the selected channel's EQ and writes it as raw struct bytes to a user-chosen
        /// .eq8 file. A fetch failure shows a failure tip; a failed save after a good fetch shows
        /// no tip.
        /// </summary>
        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            bt_past.IsEnabled = false;
            Copy_Mode = -1;
            bool s1 = false;
            if (!QuanJu.TestFalge)
            {
                s1 = requestEQData();
            }
            else
            {
                if (!isInput)
                    QuanJu.inEQ_Copydata = DemoData.getOutput_EQ_YW(tabcontrol.SelectedIndex);
                else
                    QuanJu.inEQ_Copydata = DemoData.getInput_eq(tabcontrol.SelectedIndex);
                s1 = true;
            }
            if (s1)
            {
                // The file holds exactly the marshalled bytes of the struct, which is what lets
                // `bt_import_Click` check an imported file by its length alone.
                byte[] bytes = UDP_tool.StructToBytes(QuanJu.inEQ_Copydata);
                s1 = Clipboard.Savedata_Stream(bytes, "eq8", "(*.eq8)|*.eq8");
                if (s1)
                {
                    UDP_tool.showTip(TipIndex.tip, s1);
                }
            }
            else
            {
                UDP_tool.showTip(TipIndex.tip, false);
            }
        }
        /// <summary>
        /// Loads an .eq8 file into the selected channel. The channel page is disabled during the
        /// operation and re-enabled on every path. A null result from the file dialog returns
        /// without a tip.
        /// </summary>
        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            tongdao_select.IsEnabled = false;
            byte[] dataBytes = Clipboard.Opendata_Stream("(*.eq8)|*.eq8");
            if (dataBytes == null)
            {
                tongdao_select.IsEnabled = true;
                return;
            }
            // A file is accepted only if its size equals the marshalled size of
            // `input_filter_data`; any other length shows a failure tip and nothing is sent.
            if (dataBytes.Length == Marshal.SizeOf(typeof(Struct_test.input_filter_data)))
            {
                Struct_test.input_filter_data g = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(dataBytes, typeof(Struct_test.input_filter_data));
                bool s1 = true;
                if (!QuanJu.TestFalge)
                {
                    s1 = sendEQData(g);
                }
                else
                {
                    if (!isInput)
                        RD_All.Output23_eq(g, (byte)tabcontrol.SelectedIndex);
                    else
                        RD_All.Input_eq(g, (byte)tabcontrol.SelectedIndex);
                }
                UDP_tool.showTip(TipIndex.tip, s1);
                tongdao_select.IsEnabled = true;
            }
            else
            {
                UDP_tool.showTip(TipIndex.tip, false);
                tongdao_select.IsEnabled = true;
            }
        }
        /// <summary>
        /// 请求回放数据
        /// </summary>
        /// <returns></returns>
        private bool requestEQData()
        {
            // Status code 2 asks the device to report the channel's EQ; `sendEQData` uses 0 to
            // write it.
            Struct_test.structHeader head = new Struct_test.structHeader();
            head.chx = (byte)tabcontrol.SelectedIndex;// 当前输入通道
            head.Function_code = (byte)UDP_CommunitionId.EQData;
            head.Status_code = 2;// 获取模式
            if (isInput)
                head.in_out_flag = 0;
            else
                head.in_out_flag = 1;

            // 110 is a sentinel put into the shared copy buffer before the request goes out; the
            // request counts as answered only once something else overwrites this field, so the
            // sentinel must be set before a reply can arrive.
            QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas = 110;
            // The window stays disabled while it waits, so no other command can be issued before
            // the reply.
            UDP.send(head, null);//发送参数 
            this.IsEnabled = false;
 
            int i = 0;
            // Polls every 20 ms, at most 100 times, so about 2 seconds pass before it gives up. It
            // returns true as soon as the sentinel has been replaced.
            do
            {
                MainWindow.Sleep(20);
                i++;
            } while (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110 && i < 100);
            this.IsEnabled = true;
            return QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas != 110;
        }
        /// <summary>
        /// Writes an EQ record to the selected channel. The header carries the channel's input-EQ
        /// link number, which is read even when `isInput` is false. Success is whatever
        /// `UDP.isSendSuccess` holds after `waitSendSuccess(2)`.
        /// </summary>
        private bool sendEQData(object data)
        {
            Struct_test.structHeader head = new Struct_test.structHeader();
            head.chx = (byte)tabcontrol.SelectedIndex;// 当前输入通道
            head.Status_code = 0;
            head.Function_code = (byte)UDP_CommunitionId.EQData;
            head.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, tabcontrol.SelectedIndex);
            if (isInput)
                head.in_out_flag = 0;
            else
                head.in_out_flag = 1;
            UDP.send(head, data);//发送参数 
            UDP_tool.waitSendSuccess(2);
            return UDP.isSendSuccess;
        }
        /// <summary>
        /// 设置当前通道对那些通道可见
        /// </summary>
        private void setLinkEnabled()
        {
            // Index -1 asks for the link state not tied to one channel; `tds` lists the channels
            // in that link, and the first one sets the reference CPCR level.
            int t = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, -1);
            int[] tds = LinkFunction.getLinkTD(t);
            int myLevel = 0; //当前level state
            int myLinkTd = 0;
            int mytdNum = tds.Length;
            bool isAbleLink = true;
            // With no linked channels `isAbleLink` stays true, so every link checkbox stays
            // clickable.
            if (mytdNum > 0)
            {
                myLinkTd = tds[0];
                myLevel = Clipboard.getCHOutput(myLinkTd).CPCR;
            }
            for (int i = 0; i < 8; i++)
            {
                int inlevel;
                if (mytdNum > 0)
                {
                    inlevel = Clipboard.getCHOutput(i).CPCR;
                    // Two channels may link if their levels match or both are nonzero. For
                    // example, levels 1 and 2 give true, while levels 0 and 2 give false.
                    isAbleLink = myLevel == inlevel || (myLevel != 0 && inlevel != 0);
                }
                switch (i)
                {
                    case 0:
                        ckl1.IsHitTestVisible = isAbleLink;
                        break;
                    case 1:
                        ckl2.IsHitTestVisible = isAbleLink;
                        break;
                    case 2:
                        ckl3.IsHitTestVisible = isAbleLink;
                        break;
                    case 3:
                        ckl4.IsHitTestVisible = isAbleLink;
                        break;
                    case 4:
                        ckl5.IsHitTestVisible = isAbleLink;
                        break;
                    case 5:
                        ckl6.IsHitTestVisible = isAbleLink;
                        break;
                    case 6:
                        ckl7.IsHitTestVisible = isAbleLink;
                        break;
                    case 7:
                        ckl8.IsHitTestVisible = isAbleLink;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Shows the CPCR tip text taken from the first merged resource dictionary, so that
        /// dictionary must define "EQ_cpcr_tip1".
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ResourceDictionary myResource = Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)myResource["EQ_cpcr_tip1"]);
        }
        /// <summary>
        /// Chooses tab headers and window height by build and flow type. `num` is the channel count
        /// worked out in `setTongdao`. It then rebinds the link checkboxes and refreshes the title
        /// texts for the selected tab.
        /// </summary>
        public void setTitle(int num)
        {
            // YW 2-to-3 hides the link row and window space but keeps copy available. Inputs are
            // labelled FULL/SUB and outputs HF/MF/SUB.
            if (Uesr.IsYW2to3())
            {
                hidden_Link_copy();
                SP_copy.Visibility = Visibility.Visible;
                if (isInput)
                {
                    ti_inputEQ1.SetResourceReference(TabItem.HeaderProperty, "FULL");
                    ti_inputEQ2.SetResourceReference(TabItem.HeaderProperty, "SUB");
                }
                else
                {
                    ti_inputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                    ti_inputEQ2.SetResourceReference(TabItem.HeaderProperty, "MF");
                    ti_inputEQ3.SetResourceReference(TabItem.HeaderProperty, "SUB");
                }
            }
            else if (Uesr.IsHS1to3() || num == 1)
            {
                hidden_Link_copy();
                ti_inputEQ1.SetResourceReference(TabItem.HeaderProperty, "input");
                if (Uesr.ISVN(117))
                {
                    ti_inputEQ1.Header = "1";
                }
                ti_inputEQ1.Visibility = Visibility.Collapsed;
                if (Uesr.IsFlow("h") || Uesr.IsFlow("f") || Uesr.IsFlow("b") || Uesr.IsFlow("j") || Uesr.IsFlow("l") || Uesr.IsFlow("n"))
                {
                    SP_copy.Visibility = Visibility.Visible;
                }
            }
            else if (Uesr.IsFlow("M"))
            {
                gd_Links.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // The taller 785 height leaves room for the link row; flows without links in input
                // mode drop back to 745, the same as `hidden_Link_copy`.
                this.Height = 785;
                if (isInput)
                {
                    if (Uesr.ISVN(117))
                    {
                        ti_inputEQ1.Header = "1";
                        ti_inputEQ2.Header = "2";
                        ti_inputEQ3.Header = "3";
                        ti_inputEQ4.Header = "4";
                    }
                    else
                    {
                        ti_inputEQ1.SetResourceReference(TabItem.HeaderProperty, "input1");
                        ti_inputEQ2.SetResourceReference(TabItem.HeaderProperty, "input2");
                        ti_inputEQ3.SetResourceReference(TabItem.HeaderProperty, "input3");
                        ti_inputEQ4.SetResourceReference(TabItem.HeaderProperty, "input4");
                    }
                    if (Uesr.IsFlow("C") || Uesr.IsFlow("h") || Uesr.IsFlow("i") || Uesr.IsFlow("n"))
                    {
                        gd_Links.Visibility = Visibility.Collapsed;
                        this.Height = 745;
                    }
                }
                else
                {
                    ti_inputEQ1.SetResourceReference(TabItem.HeaderProperty, "out1");
                    ti_inputEQ2.SetResourceReference(TabItem.HeaderProperty, "out2");
                    ti_inputEQ3.SetResourceReference(TabItem.HeaderProperty, "out3");
                    ti_inputEQ4.SetResourceReference(TabItem.HeaderProperty, "out4");
                }
            }
            InitBindingLink();
            T_name1.Visibility = Uesr.ISVN(117) ? Visibility.Visible : Visibility.Collapsed;
            if (!Uesr.IsWhole())
            {
                la_Type.Visibility = Visibility.Collapsed;
            }
            // Uses the header just assigned above, so the title matches the relabelled tab.
            T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
            T_name1.Text = quanju.sourceNames.getSourceName(tabcontrol.SelectedIndex);
        }
        public void hidden_Link_copy()
        {
            gd_Links.Visibility = Visibility.Collapsed;
            SP_copy.Visibility = Visibility.Collapsed;
            this.Height = 745;
        }
        /// <summary>
        /// Binds each link checkbox to its link object and tells each channel page which side it
        /// edits; runs from `setTitle` so a change of `isInput` takes effect each time the window
        /// is set up.
        /// </summary>
        private void InitBindingLink()
        {
            bindingLink(ckl1, quanju.link1, input_tongdao1);
            bindingLink(ckl2, quanju.link2, input_tongdao2);
            bindingLink(ckl3, quanju.link3, input_tongdao3);
            bindingLink(ckl4, quanju.link4, input_tongdao4);


            bindingLink(ckl5, quanju.link5, input_tongdao5);
            bindingLink(ckl6, quanju.link6, input_tongdao6);
            bindingLink(ckl7, quanju.link7, input_tongdao7);
            bindingLink(ckl8, quanju.link8, input_tongdao8);
        }
        /// <summary>
        /// The checkbox is bound two-way with immediate updates to `out_OEQ` for outputs or
        /// `input_EQ` for inputs. The page gets the matching in/out flag (1 or 0).
        /// </summary>
        private void bindingLink(CheckBox cb, Variable.Lingks link, Page.Page_Input_Tongdao_one pageEQ)
        {
            Binding bd;
            if (!isInput)
            {
                bd = new Binding("out_OEQ") { Source = link };
                pageEQ.Set_in_out_flag(1);
            }
            else
            {
                bd = new Binding("input_EQ") { Source = link };
                pageEQ.Set_in_out_flag(0);
            }
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd.Mode = BindingMode.TwoWay;
            cb.SetBinding(CheckBox.IsCheckedProperty, bd);
        }
        /// <summary>
        /// 加载组设置
        /// </summary>
        private void loadGroupSet()
        {
            // Group locking applies only to IAG software; elsewhere tabs, links and paste/import
            // are left as they are.
            if (!Uesr.IsIAG_Software())
            {
                return;
            }
            // Channels 1 to 4 are re-enabled first so that a group unlocked since the last call
            // does not stay disabled; only channels 1 to 4 are considered here.
            input_tongdao1.IsEnabled = true;
            input_tongdao2.IsEnabled = true;
            input_tongdao3.IsEnabled = true;
            input_tongdao4.IsEnabled = true;
            ckl1.IsEnabled = true;
            ckl2.IsEnabled = true;
            ckl3.IsEnabled = true;
            ckl4.IsEnabled = true;
            bt_past.Visibility = Visibility.Visible;
            bt_import.Visibility = Visibility.Visible;
            la_GroupLock.Visibility = Visibility.Collapsed;
            if (Uesr.IsFlow("q") && GroupTool.IsGrouped(0) && quanju.Basic.IsGroupLock)
            {
                la_GroupLock.Visibility = Visibility.Visible;
            }
            for (int i = 0; i < 4; i++)
            {
                // A channel is locked only when it belongs to a group and group locking is
                // switched on; its page and link checkbox are then disabled.
                bool isGroup = GroupTool.IsGrouped(i) && quanju.Basic.IsGroupLock;
                switch (i)
                {
                    case 0:
                        if (isGroup) { input_tongdao1.IsEnabled = false; ckl1.IsEnabled = false; }
                        break;
                    case 1:
                        if (isGroup) { input_tongdao2.IsEnabled = false; ckl2.IsEnabled = false; }
                        break;
                    case 2:
                        if (isGroup) { input_tongdao3.IsEnabled = false; ckl3.IsEnabled = false; }
                        break;
                    case 3:
                        if (isGroup) { input_tongdao4.IsEnabled = false; ckl4.IsEnabled = false; }
                        break;
                    default:
                        break;
                }
            }
            // Re-decides the lock label and the paste/import buttons for the currently selected
            // tab, overriding the values set above.
            chGroupSet(tabcontrol.SelectedIndex);
        }
        /// <summary>
        /// 选项卡切换的时候
        /// </summary>
        /// <param name="td"></param>
        private void chGroupSet(int td)
        {
            // For the selected channel, hides (not collapses, so layout keeps its space) paste and
            // import and shows the lock label while the channel is group-locked. Otherwise the
            // normal state is restored.
            if (!Uesr.IsIAG_Software())
            {
                return;
            }
            if (GroupTool.IsGrouped(td) && quanju.Basic.IsGroupLock)
            {
                bt_past.Visibility = Visibility.Hidden;
                bt_import.Visibility = Visibility.Hidden;
                la_GroupLock.Visibility = Visibility.Visible;

            }
            else
            {
                bt_past.Visibility = Visibility.Visible;
                bt_import.Visibility = Visibility.Visible;
                la_GroupLock.Visibility = Visibility.Collapsed;
            }
        }

        private void bt_GFIR_Click(object sender, RoutedEventArgs e)
        {
            // Always takes demo EQ data for the selected channel and converts its points from IIR
            // to FIR; the button is collapsed in the constructor.
            Struct_test.input_filter_data t;
            if (!isInput)
                t = DemoData.getOutput_EQ_YW(tabcontrol.SelectedIndex);
            else
                t = DemoData.getInput_eq(tabcontrol.SelectedIndex);
            List<EQ_dot> links = FIRDataTool.getEQdotList(UDP_tool.StructToBytes(t));
            FIRDataTool.IIR2FIR(links);

        }

        private void bt_smaart_Click(object sender, RoutedEventArgs e)
        {
            if (bt_Smaart.IsChecked == true)
            {
                // A fresh Smaart window is built on every check and given the shared Smaart tool.
                // It is owned by this window and docked before being shown.
                smaartwindow = new SmaartWindow();
                smaartwindow.smaarttool = smaarttool;
                smaartwindow.Width = 350;
                smaartwindow.Height = 250;
                smaartwindow.Owner = this;
                Window_LocationChanged(null, null);
                smaartwindow.Show();
            }
            else
            {
                // Unchecking only collapses the Smaart window; it is not closed.
                smaartwindow.Visibility = Visibility.Collapsed;
            }
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            // Keeps the Smaart window docked to this window's right edge with tops aligned. For
            // example, Left 100 and Width 600 put it at Left 700.
            if (smaartwindow.Top != this.Top || smaartwindow.Left != Left + this.Width)
            {
                smaartwindow.Top = this.Top;
                smaartwindow.Left = Left + this.Width;
            }
        }

        /// <summary>
        /// When link confirmation is on, checking an unchecked link first asks the user. Unchecking
        /// passes through untouched.
        /// </summary>
        private void Link_PreMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!SoftwareTool.IsEQLinkTip())
            {
                return;
            }
            var cb = (sender as CheckBox);
            if ((bool)(cb.IsChecked)) { return; }
            if (MainWindow.Show_isokWindow((string)this.FindResource("tip_isLink")))
            {
                // On confirmation the box is toggled here and the link handler is called directly;
                // `CheckBox_Click` does not read its event args, so passing null is harmless.
                cb.IsChecked = !cb.IsChecked;
                CheckBox_Click(sender, null);
            }
            // Marking the press handled stops the checkbox's own click, so it does not toggle a
            // second time and stays unchecked when the user declines.
            e.Handled = true;
        }
    }
}
