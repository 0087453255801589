/*
 * Shows a window for editing output-channel EQ on up to eight channels, with one
 * Page_Output_Tongdao_one_10 control per tab. Changing tabs records the channel in
 * QuanJu.This_TONGDAO, reloads that tab's control, moves the Smaart overlay onto its canvas and
 * rebinds the Fentetro controls. Copy, paste, save and import all pass an input_filter_data
 * structure through QuanJu.inEQ_Copydata. They use UDP with the device, or DemoData and
 * ReceiveDatas when QuanJu.TestFalge is set. Callers run setTongdao after the channel count is
 * known, and closing the window only hides it so that its state survives.
 */
using Newtonsoft.Json.Linq;
using Struct_test;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using static Struct_test.input_filter_data;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// OutEQWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OutEQ10Window : Window
    {
        /// <summary>
        /// Page control of the tab now selected, or null until the first tab change. Window_Loaded
        /// reads its canvas, so a tab selection must already have set it by then.
        /// </summary>
        Page_Output_Tongdao_one_10 out_tongdao_select;

        public OutEQ10Window()
        {
            InitializeComponent();
            bt_GFIR.Visibility = Visibility.Collapsed;
            bt_Smaart.Visibility = Visibility.Collapsed;
            // The Smaart toggle is offered only in the IAG software variant. The GFIR button stays
            // collapsed in every case.
            if (Uesr.IsIAG_Software())
            {
                bt_Smaart.Visibility = Visibility.Visible;
            }
            else
            {
                bt_Smaart.Visibility = Visibility.Collapsed;
            }
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The quanju field initializer runs before this constructor body, so the DataContext
            // is never null.
            DataContext = quanju;
            // Each page gets the channel index 0 to 7 that equals its tab index, which the
            // handlers below rely on when they use tabcontrol.SelectedIndex as the channel number.
            out_tongdao1.tongdao = 0;
            out_tongdao2.tongdao = 1;
            out_tongdao3.tongdao = 2;
            out_tongdao4.tongdao = 3;
            out_tongdao5.tongdao = 4;
            out_tongdao6.tongdao = 5;
            out_tongdao7.tongdao = 6;
            out_tongdao8.tongdao = 7;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Window_Closing, which cancels it, so the window is only hidden.
            this.Close();

        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is down, which this handler guarantees.
            this.DragMove();
        }

        /// <summary>
        /// 关闭窗体时不销毁只隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The window is hidden and the close is cancelled so the same instance and its
            // bindings can be shown again. The Smaart toggle is reset and its window collapsed so
            // it is not left floating without its owner on screen.
            this.Hide();
            bt_Smaart.IsChecked = false;
            smaartwindow.Visibility = Visibility.Collapsed;
            e.Cancel = true;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The window is disabled until the 500 ms wait below ends, so no second link click can
            // be sent while the device is still replying.
            IsEnabled = false;
            CheckBox ck = sender as CheckBox;
            // Tags are "1" to "8" for the eight link checkboxes. Any other tag falls through the
            // switch and leaves link1 selected.
            Lingks ling = quanju.link1;

            switch (ck.Tag.ToString())
            {
                case "1":
                    ling = quanju.link1;
                    break;
                case "2":
                    ling = quanju.link2;
                    break;
                case "3":
                    ling = quanju.link3;
                    break;
                case "4":
                    ling = quanju.link4;
                    break;
                case "5":
                    ling = quanju.link5;
                    break;
                case "6":
                    ling = quanju.link6;
                    break;
                case "7":
                    ling = quanju.link7;
                    break;
                case "8":
                    ling = quanju.link8;
                    break;

            }

            // out_All is changed while isSend is false, and isSend is turned back on before
            // FchooseAll acts on the link.
            ling.isSend = false;
            ling.out_All = false;
            ling.isSend = true;
            LinkFunction.FchooseAll(ling);
            // Which channels may join a link can change after this link change, so checkbox
            // hit-testing is worked out again.
            setLinkEnabled();
            // 等待回复
            MainWindow.Sleep(500);

            IsEnabled = true;
        }



        /// <summary>
        /// Per-window instance used as the DataContext and as the source of output names and basic
        /// settings. Other shared state is read through QuanJu's static members.
        /// </summary>
        QuanJu quanju = new QuanJu();

        /// <summary>
        /// The order matters. The Smaart lines are removed from the old page's canvas before
        /// out_tongdao_select moves on, the new page is reloaded, then the Smaart tool is pointed
        /// at the new canvas.
        /// </summary>
        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            QuanJu.This_TONGDAO = (sbyte)tabcontrol.SelectedIndex;

            T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
            T_name1.Text = quanju.outNames.getOutName(tabcontrol.SelectedIndex);

            if (this.out_tongdao_select != null)
            {
                // Without this, the overlay lines would stay on the canvas of a tab that is no
                // longer shown.
                smaarttool.remove_ploylines(this.out_tongdao_select.canvas1);
            }
            switch (tabcontrol.SelectedIndex)
            {
                case 0:
                    out_tongdao1.UserControl_Loaded(null, null);
                    out_tongdao_select = out_tongdao1;
                    break;
                case 1:
                    out_tongdao2.UserControl_Loaded(null, null);
                    out_tongdao_select = out_tongdao2;
                    break;
                case 2:
                    out_tongdao3.UserControl_Loaded(null, null);
                    out_tongdao_select = out_tongdao3;
                    break;
                case 3:
                    out_tongdao4.UserControl_Loaded(null, null);
                    out_tongdao_select = out_tongdao4;
                    break;
                case 4:
                    out_tongdao5.UserControl_Loaded(null, null);
                    out_tongdao_select = out_tongdao5;
                    break;
                case 5:
                    out_tongdao6.UserControl_Loaded(null, null);
                    out_tongdao_select = out_tongdao6;
                    break;
                case 6:
                    out_tongdao7.UserControl_Loaded(null, null);
                    out_tongdao_select = out_tongdao7;
                    break;
                case 7:
                    out_tongdao8.UserControl_Loaded(null, null);
                    out_tongdao_select = out_tongdao8;
                    break;
            }

            // smaarttool is created in Window_Loaded, and a tab change can happen before that, so
            // the null check is needed.
            if (this.out_tongdao_select != null && this.smaarttool != null)
            {
                this.smaarttool.SetCanvas(out_tongdao_select.canvas1);
            }
            // Copy_Mode is -1 until a device copy succeeds. Paste is allowed when the source and
            // target CPCR are equal or both nonzero. For example, 2 to 3 is allowed, 0 to 0 is
            // allowed, and 0 to 1 is not.
            if (Copy_Mode != -1)
            {


                int CH_CR = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;

                bool isEnable = (Copy_Mode == CH_CR) || (Copy_Mode != 0 && CH_CR != 0);
                bt_past.IsEnabled = isEnable;
            }

            // The Fentetro controls are rebound to the newly selected channel.
            InitFentetroData(tabcontrol.SelectedIndex);

        }


        // 设置轨道数
        // 分别设置对应轨道的映射数据
        public void setTongdao()
        {
            // Example: num = 6 shows all eight tabs and widens link columns 2 to 8, then the num <
            // 8 and num < 7 steps hide tabs 8 and 7, leaving 1 to 6. Example: num = 3 skips the
            // first block, and num < 5 hides 5 to 8 and reshows 1 to 4. num < 4 then hides tab 4,
            // leaving 1 to 3.
            int num = QuanJu.Basic1.OutTDNum;


            gd_Links.Visibility = Visibility.Visible;
            SP_copy.Visibility = Visibility.Visible;
            // The channel layout may have changed, so the copy buffer is treated as empty and
            // paste stays off until the next copy.
            Copy_Mode = -1;
            bt_past.IsEnabled = false;

            if (num >= 5)
            {
                ti_outputEQ8.Visibility = Visibility.Visible;
                ti_outputEQ7.Visibility = Visibility.Visible;
                ti_outputEQ6.Visibility = Visibility.Visible;
                ti_outputEQ5.Visibility = Visibility.Visible;
                ti_outputEQ4.Visibility = Visibility.Visible;
                ti_outputEQ3.Visibility = Visibility.Visible;
                ti_outputEQ2.Visibility = Visibility.Visible;
                ti_outputEQ1.Visibility = Visibility.Visible;

                // Link column k (2 to 8) is paired with tab k. A width of 30 shows that checkbox
                // column and 0 removes it.
                gd_Links.ColumnDefinitions[8].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[5].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[4].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[3].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[2].Width = new GridLength(30);

            }
            if (num < 8)
            {
                ti_outputEQ8.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
            }
            if (num < 7)
            {
                ti_outputEQ7.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
            }
            if (num < 6)
            {
                ti_outputEQ6.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
            }
            if (num < 5)
            {
                ti_outputEQ8.Visibility = Visibility.Collapsed;
                ti_outputEQ7.Visibility = Visibility.Collapsed;
                ti_outputEQ6.Visibility = Visibility.Collapsed;
                ti_outputEQ5.Visibility = Visibility.Collapsed;

                gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[5].Width = new GridLength(0);

                ti_outputEQ4.Visibility = Visibility.Visible;
                ti_outputEQ3.Visibility = Visibility.Visible;
                ti_outputEQ2.Visibility = Visibility.Visible;
                ti_outputEQ1.Visibility = Visibility.Visible;

                gd_Links.ColumnDefinitions[4].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[3].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[2].Width = new GridLength(30);

            }
            if (num < 4)
            {
                ti_outputEQ4.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[4].Width = new GridLength(0);
            }
            if (num < 3)
            {
                ti_outputEQ3.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[3].Width = new GridLength(0);
            }
            // With a single output, tab 1 is made Hidden rather than Collapsed so it keeps its
            // layout space, and linking is removed entirely. The copy panel stays only for the
            // variant that ISVN(117) tests.
            if (num < 2)
            {
                ti_outputEQ2.Visibility = Visibility.Collapsed;
                ti_outputEQ1.Visibility = Visibility.Hidden;
                gd_Links.Visibility = Visibility.Collapsed;
                if (!Uesr.ISVN(117))
                {
                    SP_copy.Visibility = Visibility.Collapsed;
                }
            }


            // This runs after the visibility changes so link hit-testing and titles match the new
            // layout, then the visible page is reloaded.
            setLinkEnabled();
            setTitle();

            switch (tabcontrol.SelectedIndex)
            {
                case 0:
                    out_tongdao1.UserControl_Loaded(null, null);
                    break;
                case 1:
                    out_tongdao2.UserControl_Loaded(null, null);
                    break;
                case 2:
                    out_tongdao3.UserControl_Loaded(null, null);
                    break;
                case 3:
                    out_tongdao4.UserControl_Loaded(null, null);
                    break;
                case 4:
                    out_tongdao5.UserControl_Loaded(null, null);
                    break;
                case 5:
                    out_tongdao6.UserControl_Loaded(null, null);
                    break;
                case 6:
                    out_tongdao7.UserControl_Loaded(null, null);
                    break;
                case 7:
                    out_tongdao8.UserControl_Loaded(null, null);
                    break;


            }


            // This check runs last so it overrides setTitle, which may have made gd_Links visible
            // again.
            if (上位机控制程序1.MyTool.SoftwareTool.IsNoLink())
            {
                gd_Links.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// -1 means nothing has been copied from the device. Otherwise it holds the CPCR of the
        /// channel copied from. The test-mode copy branch does not set it, so tab changes leave
        /// bt_past alone in that mode.
        /// </summary>
        int Copy_Mode = -1;

        private void bt_copy_Click(object sender, RoutedEventArgs e)
        {
            if (!QuanJu.TestFalge)
            {
                bt_past.IsEnabled = false;
                Copy_Mode = -1;
                // Paste is disabled before the request so a failed or timed-out copy cannot paste
                // a stale buffer.
                bool flag = requestEQData();
                UDP_tool.showTip(TipIndex.copy, flag);
                bt_past.IsEnabled = flag;
                if (flag)
                {
                    Copy_Mode = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                }
            }
            else
            {
                // In test mode the buffer is filled from demo data for this channel, and no device
                // round trip is made.
                QuanJu.inEQ_Copydata = DemoData.getOutput10_eq(tabcontrol.SelectedIndex);
                UDP_tool.showTip(TipIndex.copy, true);
                bt_past.IsEnabled = true;
            }

        }

        private void bt_past_Click(object sender, RoutedEventArgs e)
        {
            if (!QuanJu.TestFalge)
            {
                // The whole copied structure is sent to the channel now selected, which may differ
                // from the channel it was copied from.
                bool flag = sendEQData(QuanJu.inEQ_Copydata);
                UDP_tool.showTip(TipIndex.paste, flag);
            }
            else
            {
                // In test mode the data is written straight into the local receive store as if it
                // had come from the device.
                ReceiveDatas.RD_All.Output10_eq(QuanJu.inEQ_Copydata, (byte)tabcontrol.SelectedIndex);
                UDP_tool.showTip(TipIndex.paste, true);
            }
        }

        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            // Saving fetches the current EQ into the same buffer used by copy. It therefore also
            // clears Copy_Mode and leaves paste disabled afterwards.
            bt_past.IsEnabled = false;
            Copy_Mode = -1;
            bool flag = false;
            if (!QuanJu.TestFalge)
            {
                flag = requestEQData();
            }
            else
            {
                QuanJu.inEQ_Copydata = DemoData.getOutput10_eq(tabcontrol.SelectedIndex);
                flag = true;
            }

            if (flag)
            {
                // The file holds the raw marshalled bytes of input_filter_data, which is the
                // format bt_import_Click checks by size. If the fetch succeeds but Savedata_Stream
                // returns false, no tip is shown.
                byte[] byteDatas = UDP_tool.StructToBytes(QuanJu.inEQ_Copydata);
                flag = Clipboard.Savedata_Stream(byteDatas, "eq8", "(*.eq8)|*.eq8");
                if (flag)
                {
                    UDP_tool.showTip(TipIndex.tip, flag);
                }
            }
            else
            {
                UDP_tool.showTip(TipIndex.tip, false);
            }
        }

        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            // The page is disabled during the file dialog and send, and re-enabled on every exit
            // path below.
            out_tongdao_select.IsEnabled = false;
            byte[] byteDatas = Clipboard.Opendata_Stream("(*.eq8)|*.eq8");
            // A null result means no file was read, and the import ends quietly without a tip.
            if (byteDatas == null)
            {
                out_tongdao_select.IsEnabled = true;
                return;
            }
            // A file is accepted only if its length equals the marshalled size of
            // input_filter_data, so a file of any other length is rejected before BytesToStuct
            // runs.
            if (byteDatas.Length == System.Runtime.InteropServices.Marshal.SizeOf(typeof(input_filter_data)))
            {
                input_filter_data eq8D = (input_filter_data)UDP_tool.BytesToStuct(byteDatas, typeof(input_filter_data));
                bool flag = true;
                if (!QuanJu.TestFalge)
                {
                    // Imported data goes to the device as a paste does, but the copy buffer and
                    // Copy_Mode are left untouched.
                    flag = sendEQData(eq8D);
                }
                else
                {
                    ReceiveDatas.RD_All.Output10_eq(eq8D, (byte)tabcontrol.SelectedIndex);
                }
                UDP_tool.showTip(TipIndex.tip, flag);
                out_tongdao_select.IsEnabled = true;

            }
            else
            {
                UDP_tool.showTip(TipIndex.tip, false);
                out_tongdao_select.IsEnabled = true;
            }
        }

        /// <summary>
        /// Get选中输出通道的EQ值
        /// </summary>
        /// <returns> 是否成功</returns>
        private bool requestEQData()
        {
            // 110 is written into the bypass field as a "no reply yet" marker before the request
            // goes out. The wait below ends as soon as that field holds anything else.
            QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas = 110;
            // The request asks for the EQ of the selected output channel and carries no payload.
            // The loop below relies on the receive path overwriting QuanJu.inEQ_Copydata with the
            // reply.
            Udp.UDP.send(new structHeader()
            {
                chx = (byte)tabcontrol.SelectedIndex,
                Function_code = (byte)UDP_CommunitionId.EQData,
                Status_code = 2,
                in_out_flag = 1
            }, null);
            this.IsEnabled = false;
            // The poll runs in 20 ms steps for up to 100 tries, so it gives up after about 2
            // seconds.
            int i = 0;
            do
            {
                MainWindow.Sleep(20);
                i++;
            } while (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110 && i < 100);

            this.IsEnabled = true;
            // After a timeout the result is false, and the buffer still holds the 110 marker in
            // its bypass field.
            return !(QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110);
        }

        /// <summary>
        /// 粘贴EQ
        /// </summary>
        /// <returns>是否成功</returns>
        private bool sendEQData(object data)
        {
            // The link number of the output-EQ link for this channel is sent with the data.
            // Success is read from UDP.isSendSuccess after waitSendSuccess(2) returns.
            Udp.UDP.send(new structHeader()
            {
                chx = (byte)tabcontrol.SelectedIndex,
                Status_code = 0,
                Function_code = (byte)UDP_CommunitionId.EQData,

                Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, tabcontrol.SelectedIndex),
                in_out_flag = 1
            }, data);
            UDP_tool.waitSendSuccess(2);
            return UDP.isSendSuccess;
        }
        /// <summary>
        /// 设置映射按键的有效性
        /// 1.根据当前通道的映射，判断当前通道能否修改
        /// 2.映射数，最多有8个，根据当前选择按键进行勾选
        /// </summary>
        private void setLinkEnabled()
        {
            // tds lists the channels in the output-EQ link group. The CPCR of the first one is the
            // reference every checkbox is compared with, using the same rule as paste.
            int id = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, -1);
            int[] tds = LinkFunction.getLinkTD(id);
            int td = 0;
            int copyMode = 0;
            int Length = tds.Length;
            // flag starts true and is only recomputed when the group has members, so an empty
            // group leaves all eight checkboxes clickable.
            bool flag = true;
            if (Length > 0)
            {
                td = tds[0];

                copyMode = Clipboard.getCHOutput(td).CPCR;

            }

            for (int i = 0; i < 8; i++)
            {

                if (Length > 0)
                {
                    int CH_Copy_Mode = Clipboard.getCHOutput(i).CPCR;
                    // Example: reference CPCR 0 and channel CPCR 2 give false, so that checkbox
                    // still shows but ignores clicks. A reference of 1 and a channel of 2 give
                    // true.
                    flag = (copyMode == CH_Copy_Mode) || (copyMode != 0 && CH_Copy_Mode != 0);
                }
                switch (i)
                {
                    case 0:
                        ckl1.IsHitTestVisible = flag;
                        break;
                    case 1:
                        ckl2.IsHitTestVisible = flag;
                        break;
                    case 2:
                        ckl3.IsHitTestVisible = flag;
                        break;
                    case 3:
                        ckl4.IsHitTestVisible = flag;
                        break;
                    case 4:
                        ckl5.IsHitTestVisible = flag;
                        break;
                    case 5:
                        ckl6.IsHitTestVisible = flag;
                        break;
                    case 6:
                        ckl7.IsHitTestVisible = flag;
                        break;
                    case 7:
                        ckl8.IsHitTestVisible = flag;
                        break;
                }
            }
        }

        /// <summary>
        /// This instance is used until the Smaart toggle is first checked, after which
        /// bt_smaart_Click puts a fresh one here each time.
        /// </summary>
        SmaartWindow smaartwindow = new SmaartWindow();
        SmaartTool smaarttool;
        /// <summary>
        /// The Smaart tool is built on the current page's canvas and shared with the Smaart window,
        /// so the tab handler can move both to a new canvas by calling SetCanvas once.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.smaarttool = new SmaartTool(out_tongdao_select.canvas1);
            smaartwindow.Width = 350;
            smaartwindow.Height = 250;
            smaartwindow.Owner = this;
            this.smaartwindow.smaarttool = this.smaarttool;

        }

        /// <summary>
        /// 根据软件类型，设置标题及界面显示
        /// </summary>
        public void setTitle()
        {
            // Later branches override earlier ones. Height starts at 745 or 785 by output count,
            // and some software flows then force 745 and hide the links and copy panels.
            if (!Uesr.IsWhole())
            {
                la_Type.Visibility = Visibility.Collapsed;
            }

            if (quanju.Basic.OutTDNum == 1)
            {
                this.Height = 745;
            }
            else
            {
                this.Height = 785;
            }

            if (Uesr.IsYW2to3())
            {
                // SetResourceReference makes each header follow the resource, so it changes if the
                // resource dictionary is swapped. The plain strings "A" to "D" below do not change
                // that way.
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "MF");
                ti_outputEQ3.SetResourceReference(TabItem.HeaderProperty, "SUB");

            }
            else if (Uesr.IsHS1to3())
            {
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "MF");
                ti_outputEQ3.SetResourceReference(TabItem.HeaderProperty, "SUB");
                gd_Links.Visibility = Visibility.Collapsed;
                SP_copy.Visibility = Visibility.Collapsed;
                this.Height = 745;
            }
            else if (Uesr.IsFlow("f"))
            {
                if (quanju.Basic.OutTDNum == 1)
                {
                    ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "output");
                }
                else
                {
                    ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "HF");
                    ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "SUB");
                }
                gd_Links.Visibility = Visibility.Collapsed;
                this.Height = 745;
            }
            else if (Uesr.IsFlow("M"))
            {
                // Hidden keeps the links panel's space in the layout, so the rest of the window
                // does not shift.
                gd_Links.Visibility = Visibility.Hidden;//M流程，链接不可见
            }
            else
            {
                if (Uesr.ISVN(117))
                {
                    ti_outputEQ1.Header = "A";
                    ti_outputEQ2.Header = "B";
                    ti_outputEQ3.Header = "C";
                    ti_outputEQ4.Header = "D";
                }
                else
                {
                    ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "out1");
                    ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "out2");
                    ti_outputEQ3.SetResourceReference(TabItem.HeaderProperty, "out3");
                }

                if (quanju.Basic.OutTDNum != 1)
                {
                    // In this branch, multi-output builds show links again even if setTongdao
                    // collapsed them. setTongdao's IsNoLink check runs after setTitle and can
                    // still hide them.
                    gd_Links.Visibility = Visibility.Visible;
                }

                if (Uesr.IsFlow("A") || Uesr.IsFlow("C") ||
                    Uesr.IsFlow("h") || Uesr.IsFlow("n") ||
                    Uesr.IsFlow("o") || Uesr.IsFlow("q") || Uesr.IsFlow("s"))
                {
                    gd_Links.Visibility = Visibility.Collapsed;

                    la_Type.Visibility = Visibility.Collapsed;
                    this.Height = 745;

                }

                if (Uesr.IsNoDispalyCh4())
                {
                    ti_outputEQ4.Visibility = Visibility.Collapsed;
                }
            }

            setTitle1();
            //表头名字
            if (Uesr.ISVN(117))
            {
                T_name1.Visibility = Visibility.Visible;
            }
            else
            {
                T_name1.Visibility = Visibility.Collapsed;
            }

            // The header is read after it has been reassigned above, so the title shows the new
            // text.
            T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
            T_name1.Text = quanju.outNames.getOutName(tabcontrol.SelectedIndex);

            // This runs last because it sets the window width and the margins of the two bottom
            // panels.
            InitIsShowFentetroData();
        }

        private void setTitle1()
        {

        }

        /// <summary>
        /// 说明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The tip text is looked up only in the first merged dictionary, unlike
            // Link_PreMouseDown, which uses FindResource across the whole resource tree.
            ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)dic["EQ_cpcr_tip1"]);
        }

        #region EQ  Fentetro




        /// <summary>
        /// 初始化是否显示Fentetro界面
        /// </summary>
        private void InitIsShowFentetroData()
        {
            // Without the Fentetro panel the window is 100 px narrower (1171 against 1271), and
            // the margins move by the same 100 px (650 against 750) to keep the links and copy
            // panels aligned.
            if (!Uesr.IsFentetro_Software() || !Uesr.IsFlow("H"))
            {
                this.Width = 1171;
                SP_Fentetro.Visibility = Visibility.Collapsed;
                gd_Links.Margin = new Thickness(0, 10, 650, 0);
                SP_copy.Margin = new Thickness(650, 10, 0, 0);
                return;
            }
            this.Width = 1271;
            SP_Fentetro.Visibility = Visibility.Visible;
            gd_Links.Margin = new Thickness(0, 10, 750, 0);
            SP_copy.Margin = new Thickness(750, 10, 0, 0);

            InitFentetroData(tabcontrol.SelectedIndex);
        }

        /// <summary>
        /// 初始化fentetro 数据
        /// </summary>
        /// <param name="td"></param>
        public void InitFentetroData(int td)
        {
            // This is the same condition as in InitIsShowFentetroData, so bindings are made only
            // while the panel is visible.
            if (!Uesr.IsFentetro_Software() || !Uesr.IsFlow("H"))
            {
                return;
            }
            // Each call replaces the earlier bindings, so the delay, trim, polarity and mute
            // controls always edit the Channels_out of channel td.
            Channels_out channels_Out = Clipboard.getCHOutput(td);

            Binding b_delay = new Binding("DelayOut") { Source = channels_Out };
            b_delay.Mode = BindingMode.TwoWay;
            b_delay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With Delay = 50, changes made while dragging reach the source only after a 50 ms
            // pause. Polarity and mute have no delay and update at once.
            b_delay.Delay = 50;
            delay_numB.SetBinding(NumericBox.numberProperty, b_delay);

            Binding b_trim = new Binding("VolumeOut") { Source = channels_Out };
            b_trim.Mode = BindingMode.TwoWay;
            b_trim.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_trim.Delay = 50;
            slider_trim.SetBinding(Slider.ValueProperty, b_trim);

            Binding b_ploar = new Binding("Polarity") { Source = channels_Out };
            b_ploar.Mode = BindingMode.TwoWay;
            b_ploar.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            cb_phase.SetBinding(CheckBox.IsCheckedProperty, b_ploar);

            Binding b_mute = new Binding("muteOut")
            {
                Source = channels_Out
            };

            b_mute.Mode = BindingMode.TwoWay;
            b_mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            cb_mute.SetBinding(CheckBox.IsCheckedProperty, b_mute);
        }

        private void slider_trim_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sl = sender as Slider;
            // e.Delta / 120 is integer division. One notch of 120 gives a 0.1 step and 240 gives
            // 0.2, while a delta under 120, such as 60, gives no change at all.
            double value = sl.Value + (e.Delta / 120) * 0.1;
            if (value < sl.Minimum)
                value = sl.Minimum;
            if (value > sl.Maximum)
                value = sl.Maximum;
            // Rounding to one decimal after clamping removes floating-point drift from repeated
            // 0.1 steps, such as 0.30000000000000004.
            value = Math.Round(value, 1);
            sl.Value = value;
            // Marking the event handled stops the slider's own wheel handling from also moving it.
            e.Handled = true;
        }
        #endregion

        /// <summary>
        /// 设置输出通道Mute的绑定
        /// </summary>
        private void setBindingData(int index)
        {
            // An index outside 0 to 7 leaves out_tongdao null, and the method returns without
            // binding.
            Page_Output_Tongdao_one_10 out_tongdao = null;

            switch (index)
            {
                case 0:
                    out_tongdao = out_tongdao1;
                    break;
                case 1:
                    out_tongdao = out_tongdao2;
                    break;
                case 2:
                    out_tongdao = out_tongdao3;
                    break;
                case 3:
                    out_tongdao = out_tongdao4;
                    break;
                case 4:
                    out_tongdao = out_tongdao5;
                    break;
                case 5:
                    out_tongdao = out_tongdao6;
                    break;
                case 6:
                    out_tongdao = out_tongdao7;
                    break;
                case 7:
                    out_tongdao = out_tongdao8;
                    break;
            }
            if (out_tongdao == null)
            {
                return;
            }

            Binding bind_mute = new Binding("muteOut")
            {
                Source = Clipboard.getCHOutput(index)
            };

            bind_mute.Mode = BindingMode.TwoWay;
            bind_mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_mute.Delay = 50;
            // The page's Mute property is bound two-way to muteOut of the same channel's
            // Channels_out, with the same 50 ms delay as the trim and delay bindings.
            out_tongdao.SetBinding(Page_Output_Tongdao_one_10.MuteProperty, bind_mute);


        }

        private void bt_smaart_Click(object sender, RoutedEventArgs e)
        {

            // Unchecking only collapses the current Smaart window. Checking creates a new window
            // that shares the same Smaart tool.
            if (bt_Smaart.IsChecked == null || !bt_Smaart.IsChecked.Value)
            {
                smaartwindow.Visibility = Visibility.Collapsed;
                return;
            }

            smaartwindow = new SmaartWindow();
            smaartwindow.smaarttool = this.smaarttool;
            smaartwindow.Width = 350;
            smaartwindow.Height = 250;
            smaartwindow.Owner = this;
            // The new window is docked before it is shown, so it first appears at the right edge
            // of this window.
            this.Window_LocationChanged(null, null);
            smaartwindow.Show();
        }

        private void bt_GFIR_Click(object sender, RoutedEventArgs e)
        {
            // The FIR conversion starts from demo EQ data for the current channel rather than from
            // data read from the device.
            input_filter_data datas = DemoData.getOutput10_eq(tabcontrol.SelectedIndex);
            List<EQ_dot> eqDatas = FileTools.FIRDataTool.getEQdotList(Udp.UDP_tool.StructToBytes(datas));
            FileTools.FIRDataTool.IIR2FIR(eqDatas);
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            // Docks the Smaart window to the right edge. For example, Left 100 and Width 1171 put
            // it at Left 1271 with the same Top.
            if (smaartwindow.Top != this.Top || smaartwindow.Left != this.Left + this.Width)
            {
                smaartwindow.Top = this.Top;
                smaartwindow.Left = this.Left + this.Width;
            }

        }

        /// <summary>
        /// 链接前的确认提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Link_PreMouseDown(object sender, MouseButtonEventArgs e)
        {
            // This runs in the preview phase, before the checkbox toggles itself. If link tips are
            // off, the normal click path runs unchanged.
            if (!SoftwareTool.IsEQLinkTip())
            {
                return;
            }

            CheckBox ck = sender as CheckBox;

            // A box that is already checked is being unlinked, so the click goes ahead with no
            // prompt.
            if (ck.IsChecked.Value)//退出链接时不提示
            {
                return;
            }

            if (MainWindow.Show_isokWindow((string)this.FindResource("tip_isLink")))
            {
                // The event is marked handled, so the checkbox will not toggle itself. On
                // confirmation it is toggled here and CheckBox_Click is called directly with null
                // event args.
                ck.IsChecked = !ck.IsChecked;
                this.CheckBox_Click(sender, null);
            }
            // This runs after both answers. A refusal therefore leaves the box unchecked and sends
            // nothing.
            e.Handled = true;
        }
    }
}
