/*
 * Runs a WPF page that lists devices in a DataGrid bound to a Main_Table, shows details of the
 * selected row and carries out button actions on that device. Each selection change stores the row
 * in the shared deviceInfo field, and most action methods read it first and return early when it
 * is null. Opening control asks for a password once, then opens either a network configuration
 * window or the modal control window, hiding the host window meanwhile. Rename, locate and IP
 * actions send UDP or RS485 messages to the device's address, and two value converters at the end
 * feed row bindings.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Virtuals;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// Interaction logic for MainPage1.xaml
    /// </summary>
    public partial class MainPage1 : System.Windows.Controls.Page
    {
        /// <summary>
        /// Source table whose Main_DeivesData feeds the grid; deleteDevice also removes rows
        /// through it, so setMainTable must run before any Delete key press.
        /// </summary>
        private Main_Table main_Table;
        /// <summary>
        /// Device of the current selection, rewritten in displaySelectionInfo; it is null when
        /// nothing is selected, which makes the action methods return without doing anything.
        /// </summary>
        private Device_Info deviceInfo;
        /// <summary>
        /// Set once the password is accepted in setControlPWD and never cleared here, so the
        /// password is asked at most once per page instance.
        /// </summary>
        private bool IsAllowControl;
        private bool first;

        public MainPage1()
        {
            InitializeComponent();

            // Only the header arrow glyph is set here; no SortDescription is added, so the rows
            // are not actually reordered by this.
            if (Uesr.IsYW_Software())
            {
                dg_main.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            }
            if (Uesr.IsSRorOmega_Software())
            {
                // FindResource throws if the style key is missing, so the resource must exist for
                // these builds.
                this.dg_main.ColumnHeaderStyle = (Style)this.FindResource("CHeaderStyle_MainSort");
            }
        }
        //----------------------------------------------------------------------Init
        public void setMainTable(Main_Table main_Table)
        {
            this.main_Table = main_Table;
            // Clearing ItemsSource first forces the grid to rebind even when the same collection
            // instance is passed again.
            dg_main.ItemsSource = null;
            dg_main.ItemsSource = main_Table.Main_DeivesData;
        }
        //--------------------------------------------------
        private void dg_main_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A null row means the double-click landed outside any row, for example on a header,
            // and it is ignored.
            DataGridRow dr = ((FrameworkElement)e.OriginalSource).GetParentObject<DataGridRow>();
            if (dr != null)
            {
                // Only a left-button double-click opens control; deviceInfo already holds the row
                // from the preceding selection change.
                if (e.LeftButton.Equals(MouseButtonState.Pressed))
                {
                    openControl();
                }
            }
        }

        private void dg_main_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            displaySelectionInfo();
        }
        //--------------------------------------------displaySelectionInfo
        private void displaySelectionInfo()
        {
            // The as-cast yields null when nothing is selected, and that null is stored in
            // deviceInfo so later actions bail out.
            Device_Info di = this.dg_main.SelectedItem as Device_Info;
            deviceInfo = di;
            if (di == null)
            {
                sp_details.Visibility = Visibility.Hidden;
                return;
            }
            sp_details.Visibility = Visibility.Visible;

            first = true;
            this.tb_tds.Text = di.TDString;
            this.tb_IP.Text = di.IP;
            // The IP tip shows whenever IpMode is nonzero, the same condition that disables rename
            // and update below.
            boder_IpTip.Visibility = di.IpMode != 0 ? Visibility.Visible : Visibility.Collapsed;
            // The set-IP button needs an online device with IpMode 0 whose IP string has no "RS"
            // marker, so entries addressed as RS485 (see renameDevice) never get it.
            if (di.Online && (di.IpMode == 0) && !di.IP.Contains("RS"))
            {
                bt_setIP.Visibility = Visibility.Visible;
                // When the IP is off the local segment, the button is hidden only for Line_mode 2
                // or 5; with Line_mode 1 it stays visible.
                if (!UDP_tool.IsSameNetworkSegment(di.IP))
                {
                    if (di.Line_mode == 2 || di.Line_mode == 5)
                    {
                        bt_setIP.Visibility = Visibility.Hidden;
                    }
                    
                }
            }
            else
            {
                bt_setIP.Visibility = Visibility.Hidden;
            }
            
            this.tb_mac.Text = di.MAC;
            this.tb_type.Text = di.Name;
            this.bt_rename.IsEnabled = di.IpMode == 0;
            this.bt_Update.IsEnabled = di.IpMode == 0;

            // Runtime and identifier come from the serial-number table, looked up with the same
            // deviceInfo.
            setSNumberInfo();
        }
        //--------------------------------------------
        #region 事件
        //--------------------------------------------
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            // Dispatches on the clicked button's Name; any name not listed falls through with no
            // action.
            switch (b.Name)
            {
                case "bt_refresh":
                    refreshRuntime();
                    break;
                case "bt_open":
                    openControl();
                    break;
                case "bt_rename":
                    renameDevice();
                    break;
                case "bt_Update":
                    updateProgram();
                    break;
                case "bt_wink":
                    FindAMP(deviceInfo);
                    break;
                case "bt_setIP":
                    setDeviceIP();
                    break;
            }
        }
        //--------------------------------------------setSNumberInfo
        private void setSNumberInfo()
        {
            // A missing entry shows "---" in both fields rather than leaving values from the
            // previous selection.
            SerialNumber_Info snInfo = QuanJu.SNumber_table.getItemData(deviceInfo);
            if (snInfo == null)
            {
                tb_time.Text = "---";
                tb_Identifier.Text = "---";
                return;
            }
            this.tb_time.Text = snInfo.RunTimeString;
            this.tb_Identifier.Text = snInfo.Identifier;
        }
        //--------
        private void refreshRuntime()
        {
            if (deviceInfo == null) { return; }
            // Without a serial-number entry there is nothing to request, so the button is left
            // untouched.
            SerialNumber_Info snInfo = QuanJu.SNumber_table.getItemData(deviceInfo.MAC);
            if (snInfo == null) { return; }
            // The button is disabled during RequestData and a Sleep(100) pause, then the details
            // are redrawn from the grid selection before it is enabled again.
            bt_refresh.IsEnabled = false;
            snInfo.RequestData();
            MainWindow.Sleep(100);
            displaySelectionInfo();
            bt_refresh.IsEnabled = true;
        }
        //--------设备定位指示灯
        private void FindAMP(Device_Info di)
        {
            if (di == null) { return; }
            IPAddress ip;
            // Only online devices in IpMode 0 with a parseable IP get the command; an IP string
            // such as one starting with "RS485-" fails TryParse and is skipped.
            if (di.Online && di.IpMode == 0 && IPAddress.TryParse(di.IP, out ip))
            {
                // Location is toggled before sending, so each call flips it: false becomes true
                // and sends state 1, true becomes false and sends state 0.
                di.Location = !di.Location;
                byte state = 0;
                if (di.Location == true) state = 1;

                UDP.sendSpecifyIP(Struct_test.Gongneng.CONNECTIONLOCATION, Struct_test.Responsed.READ, 1, Struct_test.in_out_flag.OUT, state, new IPEndPoint(ip, UDP.DevicePort));
            }
        }

        //------------------------------------打开控制
        public void openControl()
        {
            if (deviceInfo == null) { return; }

            // A cancelled or rejected password aborts opening; once accepted, it is not asked
            // again.
            if (IsAllowControl == false)
            {
                if (setControlPWD() == false) { return; }
            }

            // An online device with nonzero IpMode goes to network configuration instead of
            // control, except Line_mode 2 or 5, which only gets a tip.
            if (deviceInfo.IpMode != 0 && deviceInfo.Online)
            {
                if (deviceInfo.Line_mode == 2 || deviceInfo.Line_mode == 5)
                {
                    MainWindow.TipMessage(1, (string)FindResource("IP_NoSameSegmentTip"));
                    return;
                }
                NetworkconfigWindow ncw = new NetworkconfigWindow();
                ncw.showWindow(deviceInfo);
            }
            else
            {
                // The global channel count and base device are set before the channel check, so
                // they change even when a device with no input or output channels is then
                // rejected.
                QuanJu.TongDaoNum = deviceInfo.InputTD;
                QuanJu.setBasicDevice(deviceInfo);
                if (deviceInfo.InputTD < 1 || deviceInfo.OutputTD < 1) { return; }
                // With TestFalge set, the connection is forced on under the Demo scenario so the
                // control window can open without a real link.
                if (QuanJu.TestFalge == true)
                {
                    QuanJu.Basic1.ConnectionState = true;
                    QuanJu.Basic1.ScenarioModeName = "Demo";
                    DemoData.setDemo();
                }
                if (deviceInfo == null) { return; }
                VirtualTool.InitVirtualDevice(deviceInfo);
                if (QuanJu.Basic1.ConnectionState == true)
                {
                    // A V_num above 118 is refused here; the same threshold sends setDeviceIP to
                    // the manual window and makes the locate converter show.
                    if (deviceInfo.V_num > 118)
                    {
                        MainWindow.TipMessage(1, (string)FindResource("Not_compatible"));
                        return;
                    }
                    // FlowNum "A" with debug number 1 takes the separate 8300 page path instead of
                    // the control window.
                    if (deviceInfo.FlowNum == "A" && Uesr.getDebugNum() == 1)
                    {
                        OpenDeviceDA8300();
                        return;
                    }
                    
                    // The page is disabled and its window hidden while the modal dialog runs;
                    // intoCW(true, IP) before and intoCW(false, null) after must stay paired
                    // around ShowDialog.
                    this.IsEnabled = false;
                    UDP.intoCW(true, deviceInfo.IP);
                    MainWindow.cw.setCH();
                    Window.GetWindow(this).Hide();
                    MainWindow.cw.ShowDialog();
                    this.IsEnabled = true;
                    Window.GetWindow(this).Show();
                    UDP.intoCW(false, null);
                }
                else
                {
                    string str = (string)FindResource("No_connection");
                    MainWindow.TipMessage(1, str);
                }
            }
        }
        public void OpenDeviceDA8300()
        {
            // Uses the same disable, hide, intoCW and restore bracketing as openControl, wrapped
            // around show8300Page.
            this.IsEnabled = false;
            UDP.intoCW(true, deviceInfo.IP);
            Window.GetWindow(this).Hide();
            new FrameWindow().show8300Page();
            this.IsEnabled = true;
            Window.GetWindow(this).Show();
            UDP.intoCW(false, null);
        }

        #region 新增
        /// <summary>
        /// 输入密码
        /// </summary>
        /// <returns></returns>
        private bool setControlPWD()
        {
            // Builds that are not Omega need no password, so this returns true and IsAllowControl
            // stays false.
            if (Uesr.IsOmega_Software() == false) { return true; }
            Window_input_pwd w = new Window_input_pwd();
            // On success the flag is latched so later opens skip this dialog.
            if (w.showboolMessage(Uesr.PWD_rank3, "UnLock Password 3"))
            {
                IsAllowControl = true;
                return true;
            }
            return false;
        }
        #endregion

        //--------重命名-----如果设备没联机，则不允许更改名字
        public void renameDevice()
        {
            if (deviceInfo == null) { return; }
            if (deviceInfo.Online == false)
            {
                string str = (string)FindResource("No_connection");
                MainWindow.TipMessage(1, str);
                return;
            }
            Window_inputText wi = new Window_inputText();
            string name = wi.showTextMessage((string)FindResource("rename"), (string)FindResource("Enter_a_name"), deviceInfo.AutoName);
            // An empty entry or an unchanged name sends nothing and keeps AutoName as it was.
            if (name == "" || name == deviceInfo.AutoName) { return; }
            // The name is packed into a 32-byte buffer by getBytes4Str, used for both transports.
            byte[] buf = name.getBytes4Str(32);
            // RS485 devices get a hand-built header with the ID function code and READ status,
            // sent over the RS485 channel to the address UDP_tool derives from the IP string; the
            // others get the same codes over UDP to the device port.
            if(deviceInfo.IP.Contains("RS485-"))
            {
                Struct_test.structHeader stheader = new Struct_test.structHeader();
                stheader.Head = 0x55;
                stheader.Function_code = (byte)Struct_test.Gongneng.ID;
                stheader.Status_code = (byte)Struct_test.Responsed.READ;
                UDP.Rs485.SendSpecifyIP(stheader, buf, UDP_tool.getRS485IP(deviceInfo.IP));
            }
            else
            {
                UDP.sendSpecifyIP(Struct_test.Gongneng.ID, Struct_test.Responsed.READ, 0, Struct_test.in_out_flag.OUT, buf, new IPEndPoint(IPAddress.Parse(deviceInfo.IP), UDP.DevicePort));
            }
            // AutoName is updated locally right after sending, without waiting for any reply from
            // the device.
            deviceInfo.AutoName = name;
        }
        //--------更新固件程序
        public void updateProgram()
        {
            if (deviceInfo == null) { return; }
            if (deviceInfo.Online == false)
            {
                string str = (string)FindResource("No_connection");
                MainWindow.TipMessage(1, str);
                return;
            }
            // Broadcasting is turned off while the modal update dialog runs, then turned back on
            // and followed by a refresh once it closes.
            UDP.setIsBroadcast(false);

            UpdateWindow_User wupdate = new UpdateWindow_User();
            MainWindow.setOwner(wupdate);
            wupdate.init(deviceInfo);
            wupdate.ShowDialog();

            UDP.setIsBroadcast(true);
            UDP.refrash();
        }
        //--------删除梨表中的设备
        private void deleteDevice()
        {
            // All selected rows, not only deviceInfo, are copied into an array and removed from
            // both main_Table and MainWindow.VDevicesTable.
            int num = dg_main.SelectedItems.Count;
            Device_Info[] di = new Device_Info[num];
            dg_main.SelectedItems.CopyTo(di, 0);
            main_Table.deleteDeives(di);
            MainWindow.VDevicesTable.DeleteVDInfo(di);
        }

        //------------------设置设备IP
        private void setDeviceIP()
        {
            if (deviceInfo == null) { return; }
            // Code point of FlowNum's first character, compared with 90 below; for example "A"
            // gives 65, which takes the regular window.
            int index = char.ConvertToUtf32(deviceInfo.FlowNum, 0);
            // Any of these conditions opens the manual configuration window; otherwise the regular
            // window opens and the details are redrawn after it closes.
            if (deviceInfo.V_num > 118 || index > 90 || deviceInfo.Line_mode == 2 || deviceInfo.Line_mode == 5) //0x5A
            {
                NetworkconfigWindow nwin = new NetworkconfigWindow();
                nwin.showManualWindow(deviceInfo);
            }
            else
            {
                NetworkconfigWindow changeWin = new NetworkconfigWindow();
                changeWin.showWindow(deviceInfo);
                displaySelectionInfo();
            }
            //清空选择
            this.dg_main.SelectedIndex = -1;
        }
        //-------------------------删除设备表中的设备
        private void dg_main_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes every selected row; marking it handled keeps the key from being
            // processed further.
            if (e.Key == Key.Delete)
            {
                deleteDevice();
                e.Handled = true;
            }
        }
        //---------------
        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            if (deviceInfo == null) { return; }
            // Builds one line per field, taking captions from the page labels, then encodes the
            // text with Encoding.Default and passes it to Clipboard.Savedata_Stream with a txt
            // filter.
            string str = "Name:  " + deviceInfo.AutoName + "\r\n";
            str += "MAC:  " + deviceInfo.MAC + "\r\n";
            str += la_type.Text + ":  " + deviceInfo.Name + "\r\n";
            // Identifier and runtime are read from the text boxes, so they hold "---" when no
            // serial entry exists.
            str += la_Identifier.Text + ":  " + tb_Identifier.Text + "\r\n";
            str += la_time.Text + ":  " + tb_time.Text + "\r\n";
            byte[] buf = Encoding.Default.GetBytes(str);
            Clipboard.Savedata_Stream(buf, "txt", "(*.txt)|*.txt");
        }

        private void Label_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Restores the initial header look, with an ascending arrow on column 0 and none on
            // the others, then clears SortDescriptions so the grid returns to source order.
            for (int i = 0; i < dg_main.Columns.Count; i++)
            {
                if (i == 0)
                {
                    dg_main.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                }
                else
                {
                    dg_main.Columns[i].SortDirection = null;
                }
            }
            dg_main.Items.SortDescriptions.Clear();
            // Marking the mouse-down handled stops its further routing.
            e.Handled = true;
        }
        //------------------
        private void btWink_Down(object sender, MouseButtonEventArgs e)
        {
            Button b = sender as Button;
            // Uses the row's DataContext rather than the selection, so a device can be made to
            // wink without being selected first.
            Device_Info di = b.DataContext as Device_Info;
            FindAMP(di);
            e.Handled = true;
        }
        #endregion
    }
    //-------------------------------------------
    public class ConverLocationStr : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Casts value straight to bool: true gives "Wink", false gives an empty string.
            if ((bool)value)
            {
                return "Wink";
            }
            else
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ConverVisLocation : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Device_Info di = value as Device_Info;
            // Missing or offline devices are collapsed; online ones show when FlowNum is "s" or
            // V_num exceeds 118, e.g. V_num 119.
            if (di == null || di.Online == false)
            {
                return Visibility.Collapsed;
            }
            if (di.FlowNum == "s" || di.V_num > 118)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
