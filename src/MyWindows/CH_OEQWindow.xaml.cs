/*
 * Drives the output-channel EQ window, which has up to eight tabs, one per output channel, along
 * with copy, paste, save and import of an out_filter_data block and the link checkboxes.
 * setTongdao shows the tabs and link columns that match the output count, lets setTitle adjust
 * height and headers, and then reloads the selected tab's control. Copy and save fill the static
 * QuanJu.outEQ_Copydata through requestEQData, which polls that field, while paste and import send
 * through sendEQData; when QuanJu.TestFalge is set, DemoData and RD_All.Output_eq are used instead
 * and no UDP traffic occurs. Copy_Mode keeps the copied channel's CPCR and decides whether paste
 * is enabled after a tab switch, and setLinkEnabled applies the same compatibility rule to the
 * link checkboxes. Closing the window hides it instead of destroying it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Struct_test;
using System.Windows.Controls;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using 上位机控制程序1.ReceiveDatas;

namespace 上位机控制程序1.MyWindows {
    /// <summary>
    /// CH_OEQWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CH_OEQWindow : Window {
        /// <summary>
        /// This instance is the DataContext, so bindings and the link1..link8 and outNames lookups
        /// below read from it, while members reached through the QuanJu type itself are static and
        /// shared with other code.
        /// </summary>
        QuanJu quanju = new QuanJu();
        //-1 没复制，0，1，2，3 对应复制的按钮
        int Copy_Mode = -1;
        public CH_OEQWindow() {
            InitializeComponent();

            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            this.DataContext = quanju;
        }

        //关闭控件
        private void Button_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        //关闭窗口响应事件
        private void Window_Closed(object sender, EventArgs e) {
        }



        //随玩鼠标移动
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.DragMove();
        }


        /// <summary>
        /// Cancelling the close and hiding keeps this instance and its state alive so it can be
        /// shown again; the close button's Close() call also ends up here.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            Hide();
            e.Cancel = true;
        }
        //点击checkbox复选框
        private void CheckBox_Click(object sender, RoutedEventArgs e) {
            // The sender is expected to be a CheckBox whose Tag is "1" to "8"; any other tag keeps
            // the link1 default assigned just below.
            var A = sender as CheckBox;
            Lingks lg = quanju.link1;
            switch (A.Tag.ToString())
            {
                case "1": lg = quanju.link1; break;
                case "2": lg = quanju.link2; break;
                case "3": lg = quanju.link3; break;
                case "4": lg = quanju.link4; break;
                case "5": lg = quanju.link5; break;
                case "6": lg = quanju.link6; break;
                case "7": lg = quanju.link7; break;
                case "8": lg = quanju.link8; break;

                default: break;
            }
            // out_All is cleared while isSend is false, and isSend is set back to true before
            // FchooseAll applies the change; setLinkEnabled then refreshes which checkboxes accept
            // clicks.
            lg.isSend = false;
            lg.out_All = false;
            lg.isSend = true;
            LinkFunction.FchooseAll(lg);
            setLinkEnabled();
        }

        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // The tab index 0 to 7 doubles as the output channel number and is published through
            // the static This_TONGDAO for other code to read.
            QuanJu.This_TONGDAO = (sbyte)tabcontrol.SelectedIndex;//切换输出时的通道号

            T_name.Text = ((System.Windows.Controls.TabItem)tabcontrol.SelectedItem).Header.ToString();//通道名
            T_name1.Text = quanju.outNames.getOutName(tabcontrol.SelectedIndex);
            // UserControl_Loaded is called by hand with null arguments to refresh the newly shown
            // channel's control, because switching tabs does not reload it.
            switch (tabcontrol.SelectedIndex)
            {
                case 0: out_tongdao1.UserControl_Loaded(null, null); break;
                case 1: out_tongdao2.UserControl_Loaded(null, null); break;
                case 2: out_tongdao3.UserControl_Loaded(null, null); break;
                case 3: out_tongdao4.UserControl_Loaded(null, null); break;
                case 4: out_tongdao5.UserControl_Loaded(null, null); break;
                case 5: out_tongdao6.UserControl_Loaded(null, null); break;
                case 6: out_tongdao7.UserControl_Loaded(null, null); break;
                case 7: out_tongdao8.UserControl_Loaded(null, null); break;
                default:
                    break;
            }
            // Paste stays enabled only for a compatible target. For example, Copy_Mode 0 with
            // target CPCR 0 enables it, Copy_Mode 2 with CPCR 1 enables it because both are
            // nonzero, and Copy_Mode 0 with CPCR 3 disables it.
            if (Copy_Mode != -1)
            {
                int CPCR = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                bool isEnabled = (Copy_Mode == CPCR) || (Copy_Mode != 0 && CPCR != 0);
                bt_past.IsEnabled = isEnabled;
            }
        }

        //软件启动时免带宽操作设置
        public void setTongdao()
        {
            // OutTDNum is the output count. Tab ti_outputEQn and grid column n belong to channel
            // n; only columns 2 to 8 are resized here, and column 1 keeps its XAML width.
            int i = QuanJu.Basic1.OutTDNum;
            gd_Links.Visibility = Visibility.Visible;
            SP_copy.Visibility = Visibility.Visible;
            // The copy state is cleared because the channel layout may change, and a buffer copied
            // under the old layout must not be pasted.
            Copy_Mode = -1;
            bt_past.IsEnabled = false;

            // Counts of 5 or more show every tab and column first; the blocks below then collapse
            // the ones beyond the count.
            if (i >= 5)
            {
                ti_outputEQ8.Visibility = Visibility.Visible;
                ti_outputEQ7.Visibility = Visibility.Visible;
                ti_outputEQ6.Visibility = Visibility.Visible;
                ti_outputEQ5.Visibility = Visibility.Visible;
                ti_outputEQ4.Visibility = Visibility.Visible;
                ti_outputEQ3.Visibility = Visibility.Visible;
                ti_outputEQ2.Visibility = Visibility.Visible;
                ti_outputEQ1.Visibility = Visibility.Visible;
                gd_Links.ColumnDefinitions[8].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[5].Width = new GridLength(30);

                gd_Links.ColumnDefinitions[4].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[3].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[2].Width = new GridLength(30);
            }
            // Worked example for i = 6: the i >= 5 block shows everything, then i < 8 and i < 7
            // collapse tabs 8 and 7, which leaves six. For i = 3, the i < 5 block collapses 5 to 8
            // and re-shows 1 to 4, and then i < 4 collapses tab 4.
            if (i < 8)
            {
                ti_outputEQ8.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
            }
            if (i < 7)
            {
                ti_outputEQ7.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
            }
            if (i < 6)
            {
                ti_outputEQ6.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
            }
            if (i < 5)
            {
                ti_outputEQ8.Visibility = Visibility.Collapsed;
                ti_outputEQ7.Visibility = Visibility.Collapsed;
                ti_outputEQ6.Visibility = Visibility.Collapsed;
                ti_outputEQ5.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[8].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0);
                gd_Links.ColumnDefinitions[5].Width = new GridLength(0);

                ti_outputEQ1.Visibility = Visibility.Visible;
                ti_outputEQ2.Visibility = Visibility.Visible;
                ti_outputEQ3.Visibility = Visibility.Visible;
                ti_outputEQ4.Visibility = Visibility.Visible;
                gd_Links.ColumnDefinitions[4].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[3].Width = new GridLength(30);
                gd_Links.ColumnDefinitions[2].Width = new GridLength(30);
            }
            if (i < 4)
            {
                ti_outputEQ4.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[4].Width = new GridLength(0);
            }
            if (i < 3)
            {
                ti_outputEQ3.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[3].Width = new GridLength(0);
            }
                
            // With fewer than two outputs, including zero or a negative count, tab 1 is made
            // Hidden rather than Collapsed, and the link grid and copy panel disappear. setTitle
            // may make the copy panel visible again for flows f, g and j.
            if (i < 2)
            {
                ti_outputEQ2.Visibility = Visibility.Collapsed;
                ti_outputEQ1.Visibility = Visibility.Hidden;
                gd_Links.Visibility = Visibility.Collapsed;
                SP_copy.Visibility = Visibility.Collapsed;
            }
            { setLinkEnabled(); }

            setTitle();
            switch (tabcontrol.SelectedIndex)
            {
                case 0: out_tongdao1.UserControl_Loaded(null, null); break;
                case 1: out_tongdao2.UserControl_Loaded(null, null); break;
                case 2: out_tongdao3.UserControl_Loaded(null, null); break;
                case 3: out_tongdao4.UserControl_Loaded(null, null); break;
                case 4: out_tongdao5.UserControl_Loaded(null, null); break;
                case 5: out_tongdao6.UserControl_Loaded(null, null); break;
                case 6: out_tongdao7.UserControl_Loaded(null, null); break;
                case 7: out_tongdao8.UserControl_Loaded(null, null); break;
                default:
                    break;
            }
            // This check runs last, so it hides the link grid whatever the branches above decided.
            if (SoftwareTool.IsNoLink())
            {
                this.gd_Links.Visibility = Visibility.Collapsed;
            }
        }



        //复制按钮
        private void bt_copy_Click(object sender, RoutedEventArgs e) {
            // Paste is disabled and Copy_Mode cleared before the request, so a failed or timed-out
            // request leaves nothing pasteable.
            if (!QuanJu.TestFalge)
            {
                this.bt_past.IsEnabled = false;
                Copy_Mode = -1;
                bool isOk = requestEQData();
                UDP_tool.showTip(TipIndex.copy, isOk);
                
                this.bt_past.IsEnabled = isOk;
                if (isOk)
                {
                    // The source channel's CPCR is recorded so tab switches can check
                    // compatibility. The test-mode branch below does not update Copy_Mode.
                    Copy_Mode = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                }
            }
            else
            {
                QuanJu.outEQ_Copydata = DemoData.getOutput_eq(tabcontrol.SelectedIndex);
                UDP_tool.showTip(TipIndex.copy, true);
                this.bt_past.IsEnabled = true ;
            }
        }

        //粘贴按钮
        private void bt_past_Click(object sender, RoutedEventArgs e) {
            if (!QuanJu.TestFalge)
            {
                // The buffer goes to whichever tab is currently selected, which can differ from
                // the channel it was copied from.
                bool isOK = sendEQData(QuanJu.outEQ_Copydata);
                UDP_tool.showTip(TipIndex.paste, isOK);
            }
            else
            {
                RD_All.Output_eq(QuanJu.outEQ_Copydata, (byte)tabcontrol.SelectedIndex);
                UDP_tool.showTip(TipIndex.paste, true);
            }
            
        }



        //保存按钮
        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            //复制按钮置为不可用
            bt_past.IsEnabled = false;
            // Saving reuses the copy buffer, so the buffer now holds the channel just read; paste
            // is disabled and Copy_Mode reset to keep a stale compatibility check from applying to
            // it.
            Copy_Mode = -1;
            bool isOk = false;
            if (!QuanJu.TestFalge)
            {
                isOk = requestEQData();
            }else
            {
                QuanJu.outEQ_Copydata = DemoData.getOutput_eq(tabcontrol.SelectedIndex);
                isOk = true;
            }
            if (isOk)
            {
                // The struct is serialised to raw bytes and written as an .eq5 file. No tip is
                // shown when Savedata_Stream returns false, while a failed read does show a
                // failure tip.
                byte[] data = UDP_tool.StructToBytes(QuanJu.outEQ_Copydata);
                isOk = Clipboard.Savedata_Stream(data, "eq5", "(*.eq5)|*.eq5");
                if (isOk)
                {
                    UDP_tool.showTip(TipIndex.tip, isOk);
                }
            }
            else
            {
                UDP_tool.showTip(TipIndex.tip, false);
            }
        }


        //导入按钮
        private void bt_import_Click(object sender, RoutedEventArgs e) {
            byte[] data = Clipboard.Opendata_Stream("(*.eq5)|*.eq5");
            if (data == null)
            {
                return;
            }
            // The file length must equal the marshalled size of out_filter_data; files of any
            // other length are rejected before conversion.
            if (data.Length == System.Runtime.InteropServices.Marshal.SizeOf(typeof(out_filter_data)))
            {
                Struct_test.out_filter_data my_Data = (Struct_test.out_filter_data)UDP_tool.BytesToStuct(data, typeof(Struct_test.out_filter_data));
                bool isOK = true;
                if (!QuanJu.TestFalge)
                {
                    // Imported data is sent straight to the selected channel and does not touch
                    // the copy buffer or Copy_Mode.
                    isOK = sendEQData(my_Data);
                }
                else
                {
                    RD_All.Output_eq(my_Data, (byte)tabcontrol.SelectedIndex);
                }
                UDP_tool.showTip(TipIndex.tip, isOK);
            }
            else
            {
                UDP_tool.showTip(TipIndex.tip, false);
            }
        }
        //请求输出EQ
        private bool requestEQData()
        {
            // The request targets the selected channel; the reply is expected to land in
            // QuanJu.outEQ_Copydata, which this method watches.
            var head = new structHeader();
            head.chx = (byte)tabcontrol.SelectedIndex;
            head.Function_code = (byte)UDP_CommunitionId.EQData;
            head.Status_code = 0x02;
            head.in_out_flag = 1;
            // 110 is written as a marker before the request goes out; the reply is detected only
            // when something else overwrites this field, so a reply that itself carries 110 reads
            // as a failure.
            QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas = 110;
            UDP.send(head, null);
            this.IsEnabled = false;
            // The field is polled up to 100 times at 20 ms, about 2 seconds at most. The window is
            // disabled meanwhile so no further input arrives, and the loop exits early once the
            // marker changes.
            for (int i = 0; i < 100; i++)
            {

                MainWindow.Sleep(20);
                if (QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas != 110)
                    break;
            }
            this.IsEnabled = true;
            return QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas != 110;
        }
        //发送输出EQ
        private bool sendEQData(Object data)
        {
            var head = new structHeader();
            head.chx = (byte)tabcontrol.SelectedIndex;
            head.Status_code = 0x0;
            head.Function_code = (byte)UDP_CommunitionId.EQData;
            // The Link field carries whatever link number LinkFunction reports for this channel's
            // output EQ.
            head.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, tabcontrol.SelectedIndex);
            head.in_out_flag = 1;
            UDP.send(head, data);
            // The result comes from the shared UDP.isSendSuccess flag read after
            // waitSendSuccess(2), not from a value returned by send.
            UDP_tool.waitSendSuccess(2);
            return UDP.isSendSuccess;
        }
        //设置links的启用
        private void setLinkEnabled()
        {
            // arr lists the channels in the output-EQ link group, and the first one's CPCR is the
            // reference. Each checkbox is enabled when its channel's CPCR is compatible, so
            // reference 0 against CPCR 2 disables it. An empty group leaves every checkbox
            // enabled.
            int link_index = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, -1);
            int[] arr = LinkFunction.getLinkTD(link_index);
            int chx = 0;
            int flag = 0;
            int arrLength = arr.Length;
            bool isEnabled = true;
            if (arrLength > 0)
            {
                chx = arr[0];
                flag = Clipboard.getCHOutput(chx).CPCR;
            }
            for (int i = 0; i < 8; i++)
            {
                if (arrLength > 0)
                {
                    int outFlag = Clipboard.getCHOutput(i).CPCR;
                    isEnabled = (flag == outFlag) || (flag != 0 && outFlag != 0);
                }
                switch (i)
                {
                    // IsHitTestVisible is used instead of IsEnabled, so a blocked checkbox keeps
                    // its normal look but ignores the mouse.
                    case 0: ckl1.IsHitTestVisible = isEnabled; break;
                    case 1: ckl2.IsHitTestVisible = isEnabled; break;
                    case 2: ckl3.IsHitTestVisible = isEnabled; break;
                    case 3: ckl4.IsHitTestVisible = isEnabled; break;
                    case 4: ckl5.IsHitTestVisible = isEnabled; break;
                    case 5: ckl6.IsHitTestVisible = isEnabled; break;
                    case 6: ckl7.IsHitTestVisible = isEnabled; break;
                    case 7: ckl8.IsHitTestVisible = isEnabled; break;
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {

        }
        public void setTitle()
        {
            // 785 is the default height; later branches lower it to 745 or 730, and the last
            // assignment wins.
            this.Height = 785;
            // Only the first matching branch applies, so the user-model checks are tested in this
            // order.
            if (Uesr.IsHS1to3())
            {
                gd_Links.Visibility = Visibility.Collapsed;
                SP_copy.Visibility = Visibility.Collapsed;
                this.Height = 745;
            }
            else if (Uesr.IsFlow("b") && quanju.Basic.OutTDNum == 2)
            {
                gd_Links.Visibility = Visibility.Collapsed;
                this.Height = 745;
            }
            else if (Uesr.IsFlow("f") || Uesr.IsFlow("g") || Uesr.IsFlow("j"))
            {
                if (quanju.Basic.OutTDNum == 1)
                {
                    ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "output");
                    SP_copy.Visibility = Visibility.Visible;

                }
                gd_Links.Visibility = Visibility.Collapsed;
                this.Height = 745;
            }
            else
            {
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "out1");
                ti_outputEQ2.SetResourceReference(TabItem.HeaderProperty, "out2");
                ti_outputEQ3.SetResourceReference(TabItem.HeaderProperty, "out3");
                if (Uesr.IsFlow("C") || Uesr.IsFlow("h") || Uesr.IsFlow("i") || Uesr.IsFlow("l") || Uesr.IsFlow("I") 
                    || Uesr.IsFlow("J") || Uesr.IsFlow("m") || Uesr.IsFlow("K") || Uesr.IsFlow("r"))
                {
                    gd_Links.Visibility = Visibility.Collapsed;
                    this.Height = 745;
                    // Flow m hides the copy panel and flow h shows it; both checks come after the
                    // link grid is collapsed.
                    if (Uesr.IsFlow("m")) SP_copy.Visibility = Visibility.Collapsed;
                    if (Uesr.IsFlow("h")) SP_copy.Visibility = Visibility.Visible;
                }
            }
            // ISVN(117) replaces the first four headers with letters. Otherwise a single-output
            // device gets the "output" header and height 730, which overrides any 745 set above.
            if (Uesr.ISVN(117))
            {
                ti_outputEQ1.Header = "A";
                ti_outputEQ2.Header = "B";
                ti_outputEQ3.Header = "C";
                ti_outputEQ4.Header = "D";
            }
            else if (quanju.Basic.OutTDNum == 1)
            {
                this.Height = 730 ;
                ti_outputEQ1.SetResourceReference(TabItem.HeaderProperty, "output");
            }
            // The header is read only after the header changes above, so the name label matches
            // what the tab now shows.
            T_name.Text = ((System.Windows.Controls.TabItem)tabcontrol.SelectedItem).Header.ToString();//通道名
            {
                T_name1.Text = quanju.outNames.getOutName(tabcontrol.SelectedIndex);
                // The output name label is shown only when ISVN(117) holds.
                T_name1.Visibility = Uesr.ISVN(117) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
       
            //非整体模式 影藏此功能
            if (!Uesr.IsWhole() || Uesr.IsFlow("I") || Uesr.IsFlow("J") || Uesr.IsFlow("K"))
            {
                // The type label is hidden whenever IsWhole() is false, and also for flows I, J
                // and K even when it is true.
                la_Type.Visibility = Visibility.Collapsed;
            }
            
        }

        private void Button_Click_1(object sender, RoutedEventArgs e) {
            // The tip text is looked up in the first merged resource dictionary by key.
            ResourceDictionary rd = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (String)rd["EQ_cpcr_tip1"]);
        }

        /// <summary>
        /// When IsEQLinkTip() is true, only an unchecked box is intercepted. The user must confirm
        /// first, and declining leaves it unchecked. Checked boxes pass through to the normal click
        /// handling.
        /// </summary>
        private void Link_PreMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!SoftwareTool.IsEQLinkTip()) return;
            var ck = sender as CheckBox;
            if (ck.IsChecked==true)
            {
                return;
            }
            if (MainWindow.Show_isokWindow((string)this.FindResource("tip_isLink")))
            {
                // The toggle and the CheckBox_Click call are made by hand because marking the
                // event handled below stops the checkbox from toggling itself.
                ck.IsChecked = !ck.IsChecked;
                this.CheckBox_Click(sender, null);
            }
            e.Handled = true;
        }
    }
}
