/*
 * Runs the main window of a device host program. A DataGrid lists devices from the shared
 * main_Table, and its handlers open dialogs for control, firmware update, renaming, search,
 * grouping and settings. Startup begins in the constructor (configs, splash, UDP, user data) and
 * ends in Window_Loaded, which runs EQ setup and project and link loading on the UI thread. Many
 * dialogs are wrapped in UDP.setIsBroadcast(false) and (true), often followed by UDP.refrash, so
 * broadcast discovery pauses while one device is being handled. Rows can be reordered by drag and
 * drop through a custom sort on the grid's view, and OnClosing copies that order back into
 * main_Table before saving settings and ending the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using static 上位机控制程序1.QuanJu;
using static 上位机控制程序1.Udp.UDP;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.Variable;
using System.Windows.Controls.Primitives;
using 上位机控制程序1.Mypages;
using System.Diagnostics;
using System.Security.Cryptography;
using 上位机控制程序1.Virtuals;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Drawing.Drawing2D;
using System.Windows.Media.TextFormatting;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.FileTools;
using System.Diagnostics.Eventing.Reader;
using System.Linq.Expressions;
using System.Windows.Threading;
using 上位机控制程序1.GroupFolder;
using System.Numerics;
using System.Drawing.Printing;
using System.Security.Policy;
using System.Windows.Media.Animation;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Page;
using System.Windows.Media.Effects;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyWindows2;
using 上位机控制程序1.Designer_Page;
using WinForms = System.Windows.Forms;
using System.IO;

namespace 上位机控制程序1
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// One ControlWindow instance, created with the class and shared by every device opened
        /// from the list; MenuItem_Click_1 calls setCH on it and shows it modally each time.
        /// </summary>
        public static ControlWindow cw = new ControlWindow();//控制页面
        /// <summary>
        /// Holds the device rows the grid shows; the constructor binds dg_main to its
        /// Main_DeivesData, and static helpers such as setDemo and add_RSWindow work on it without
        /// a window instance.
        /// </summary>
        public static Main_Table main_Table = new Main_Table(); //主页面设备列表
        public static Device_Info Remote_device = null;//远程设备
        /// <summary>
        /// Virtual device list; deleting rows from the grid also removes the matching entries here
        /// through DeleteVDInfo.
        /// </summary>
        public static VirtualDevice_Table VDevicesTable = new VirtualDevice_Table();//虚拟设备列表
        /// <summary>
        /// Set to true only at the end of the deferred load in Window_Loaded, after project data,
        /// device links and the administrator file have been read.
        /// </summary>
        public static bool IsWindowLoad = false;//当前工程，是否加载完成
        /// <summary>
        /// Static copy of the ite_Addrs menu item, taken in Window_Loaded so the static
        /// add_RSWindow can change its visibility; it stays null until then.
        /// </summary>
        public static MenuItem addrs_mite;

        /// <summary>
        /// Holds the context menu defined in XAML. The constructor copies it here because the
        /// right-click handler clears dg_main.ContextMenu and puts this one back only when a row is
        /// under the mouse.
        /// </summary>
        ContextMenu dg_main_menuCopy = new ContextMenu();//备份模式dg_main右键菜单

        /// <summary>
        /// Startup order matters: InitializeComponent must run before dg_main or other named
        /// elements are used, and the TipLoading1 splash is shown before UDP, password, rank and
        /// global data are initialised. The grid source and the mPage table are set only after
        /// that.
        /// </summary>
        public MainWindow()
        {

            InitializeComponent();
            this.DataContext = this;
            dg_main_menuCopy = dg_main.ContextMenu;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Clipboard here is the program's own class, not the WPF clipboard, which is static
            // and cannot be created with new; it reads and writes the program's own config.
            Clipboard clipboard = new Clipboard();
            clipboard.ReadConfig();
            TipLoading1();
            UDP.initUDP();
            Uesr.read_PWD();
            RankConfig.InitData();
            QuanJu.InitData();
            MyTool.NotifyIconTool.InitNotifyIcon(this);
            // Setting ItemsSource to null before assigning it makes the grid rebind even if the
            // same collection was set before.
            dg_main.ItemsSource = null;
            dg_main.ItemsSource = main_Table.Main_DeivesData;
            mPage.setMainTable(main_Table);
            // bt_clear is shown only for one software variant reported by Uesr; other variants
            // keep the visibility set in XAML.
            if (Uesr.IsWELLATRA_Software())
            {
                bt_clear.Visibility = Visibility.Visible;
            }
            // mi_permission is hidden whenever getSoftwareMode returns a positive value; zero or a
            // negative value leaves it as it is.
            if (SoftwareTool.getSoftwareMode() > 0)
            {
                mi_permission.Visibility = Visibility.Collapsed;
            }
            
                
        }
        /// <summary>
        /// Fills the H and L output filter lists with seven entries each, in the order HP, EQ1 to
        /// EQ5, LP, then loads the type choices into each entry's EQ_Type box. It runs in the
        /// deferred load after QuanJu.InitEQData. Items are appended, so each call adds to whatever
        /// the lists and boxes already hold.
        /// </summary>
        private void init12EQ()
        {
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.HP);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.EQ1);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.EQ2);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.EQ3);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.EQ4);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.EQ5);
            QuanJu.EqMath_H.My_EQs.Add(QuanJu.Output_tongdao.H.LP);

            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.HP);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.EQ1);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.EQ2);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.EQ3);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.EQ4);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.EQ5);
            QuanJu.EqMath_L.My_EQs.Add(QuanJu.Output_tongdao.L.LP);
            

            // Positions 0 and 6 are the HP and LP entries added above and get slope and alignment
            // choices; positions 1 to 5 get the parametric types. The H path has 11 slope choices,
            // including 18dB and 36dB, and the L path has 9 without them, so the same index can
            // mean a different type on each path.
            for (int i = 0; i < 7; i++)
            {
                if (i == 0 || i == 6)
                {
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("12dB_Bworth");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("12dB_Bessel");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("12dB_L-R");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("18dB_Bworth");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("24dB_Bworth");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("24dB_Bessel");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("24dB_L-R");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("36dB_Bworth");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");

                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("12dB_Bworth");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("12dB_Bessel");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("12dB_L-R");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("24dB_Bworth");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("24dB_Bessel");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("24dB_L-R");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");
                }
                else
                {
                    // Both paths get the same 11 parametric types in the same order, so an index
                    // here means the same type on H and L.
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Peaking");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Low_Shelf");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("High_Shelf");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("All_Pass-1st");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("All_Pass-2nd");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("General_Low");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("General_High");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Butterworth_Low");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Butterworth_High");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Bessel_Low");
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.Items.Add("Bessel_High");

                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Peaking");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Low_Shelf");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("High_Shelf");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("All_Pass-1st");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("All_Pass-2nd");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("General_Low");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("General_High");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Butterworth_Low");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Butterworth_High");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Bessel_Low");
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.Items.Add("Bessel_High");
                }
            }
        }

        //右键事件 DataGrid容器
        private void dg_main_MouseRightDown(object sender, MouseButtonEventArgs e)
        {
            // Cleared first so that a right-click that finds no row, or one from a user with Rank
            // 0, opens no menu.
            dg_main.ContextMenu = null;
            if (Uesr.Rank == 0) return;
            MouseRightDown(e);
        }

        /// <summary>
        /// Finds the grid row under the mouse, selects it, restores the saved context menu and sets
        /// which items it shows for that device. Rows are looked up by dinfo.ID - 1, not by the
        /// loop index, so this relies on ID being the device's 1-based position in the grid. Rows
        /// whose container has not been generated return null and are skipped.
        /// </summary>
        private void MouseRightDown(MouseButtonEventArgs e)
        {
            for (int i = 0; i < dg_main.Items.Count; i++)
            {
                Device_Info dinfo = dg_main.Items[i] as Device_Info;
                int index = dinfo.ID - 1;
                DependencyObject dependencyObject = dg_main.ItemContainerGenerator.ContainerFromIndex(index);
                if (dependencyObject != null)
                {
                    DataGridRow dataGridRow = (DataGridRow)dependencyObject;
                    if (dataGridRow.IsMouseOver)
                    {
                        dg_main.SelectedIndex = index;
                        // The baud-rate item is shown only for devices whose IP text contains
                        // RS485- and whose FlowNum is not f; for example, IP RS485-3 with FlowNum
                        // n shows it.
                        if (dinfo.IP.IndexOf("RS485-") > -1 && dinfo.FlowNum != "f")
                        {
                            Mi_BaudRate.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Mi_BaudRate.Visibility = Visibility.Collapsed;
                        }
                        // Rename is offered only when the current column is the one at display
                        // position 1, which MenuItem_Click_8 then puts into edit mode.
                        if (dg_main.CurrentColumn != null && dg_main.CurrentColumn.DisplayIndex == 1)
                        {
                            Mi_ReName.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Mi_ReName.Visibility = Visibility.Collapsed;
                        }
                        dg_main.ContextMenu = dg_main_menuCopy;
                        // Marking the event handled and returning ends the scan at the first row
                        // found under the mouse.
                        e.Handled = true;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Win32 call used by Window_Activated; passing -1 for both sizes asks Windows to trim the
        /// process working set.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize);
        //关闭事件
        private void OnClosing(object sender, CancelEventArgs e)
        {
            // Closing runs teardown and saving in a fixed order: stop the TCP server, write theme,
            // language and type settings through Configs, copy the dragged row order back with
            // CloseSaveSort, save the clipboard, user, rank, project and link stores, then end the
            // process with Environment.Exit(0).
            QuanJu.VALLALOR_tcpSever.CloseServer();
            Configs configs = new Configs();
            Clipboard clipboard = new Clipboard();
            // Theme values 1, 2 and 3 map to stored names; any other value leaves the stored theme
            // unchanged.
            switch (QuanJu.Basic1.Theme)
            {
                case 1:
                    {
                        configs.UpdateConfig("Theme", "White");
                        break;
                    }
                
                case 2:
                    {
                        configs.UpdateConfig("Theme", "Balck");
                        break;
                    }
                case 3:
                    {
                        configs.UpdateConfig("Theme", "GL");
                        break;
                    }
                   
            }
            // The language is read from btnM.Tag; any tag other than English is saved as Chinese.
            if (btnM.Tag.ToString() == "English")
            {
                configs.UpdateConfig("Language", "English");
            }
            else
            {
                configs.UpdateConfig("Language", "Chinese");
            }
            configs.UpdateConfig("delayType", Uesr.delayType + "");
            configs.UpdateConfig("SenType", QuanJu.Basic1.SEN_TYPE + "");
            configs.UpdateConfig("QType", QuanJu.Basic1.QType + "");
            // Must run before the project and link data are saved, so that Main_DeivesData already
            // holds the order shown in the grid.
            CloseSaveSort();
            clipboard.WriteConfig();
            Uesr.Write_PWD();
            RankConfig.SaveData();
            VirtualTool.SaveProjectData();
            DeviceLinkTable.SaveDeviceLinkData();
            Environment.Exit(0);
        }
        //按钮事件
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Title-bar buttons are told apart by their text: × asks for confirmation before
            // closing, ◻ and ▣ toggle maximise, and any other button sends the window to the tray
            // icon.
            Button button = sender as Button;
            if(button.Content.ToString()=="×")
            {
                if (Show_isokWindow(this.FindResource("tip_to_close").ToString()))
                {
                    Close();
                }
            }
            else if (button.Content.ToString() == "◻"|| button.Content.ToString() == "▣" )
            {
                if (WindowState != System.Windows.WindowState.Maximized)
                {
                    
                    WindowState = System.Windows.WindowState.Maximized;
                    // When maximised, the grid margin comes from Clipboard.getTaskbarThickness; in
                    // the normal state it returns to a 10-pixel right and bottom margin.
                    grid_main.Margin = Clipboard.getTaskbarThickness();
                    button.Content = "▣";
                }
                else
                {
                    WindowState = System.Windows.WindowState.Normal;
                    grid_main.Margin = new Thickness(0, 0, 10, 10);
                    button.Content = "◻";
                }
            }
            else
            {
                NotifyIconTool.showNotifyIcon();

            }
        }
        //双击设备
        private void dg_main_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {


            // Only a left double-click opens the device; it uses the same handler as the menu item
            // and the Enter key.
            if (e.LeftButton.Equals(MouseButtonState.Pressed))
            {
                MenuItem_Click_1(sender, e);

            }
        }

        
        /// <summary>
        /// Runs menu commands chosen by the item's Tag. An item whose Tag matches no case, such as
        /// the language and theme items bound in Bingd, is simply checked, and its two-way binding
        /// writes the choice back to QuanJu.Basic1.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            switch (menu.Tag.ToString())
            {
                case "About":
                    {
                        AboutWindow aw = new AboutWindow();
                        setOwner(aw);
                         aw.ShowDialog();
                        break;
                    }
                case "NwareServer":
                    {
                        NwareServer_Window nw_Window1 = new NwareServer_Window();
                        nw_Window1.ShowDialog();
                        break;
                    }
                case "RS485_adr":
                    {

                        // Broadcast discovery is paused while the dialog is open and resumed after
                        // ShowDialog returns; the same pairing surrounds most dialogs that work
                        // with a single device.
                        UDP.setIsBroadcast(false);
                        Window_AddRS485 window_AddRS485 = new Window_AddRS485();
                        window_AddRS485.ShowDialog();
                        UDP.setIsBroadcast(true);
                        break;
                    }
                case "Permission":
                    {
                       
                        Rank_Window rank_Window = new Rank_Window();
                        setOwner(rank_Window);
                        rank_Window.ShowDialog();
                        break;
                    }
                case "BaudRate":
                    {
                        setBaudRates();
                        break;
                    }
                case "Demo":
                    {
                        string hs;
                        // Demo mode is toggled before setDemo runs, so setDemo sees the new state.
                        // The header then switches to the opposite action, and the tip reports the
                        // change just made.
                        QuanJu.TestFalge = !QuanJu.TestFalge;
                        setDemo();
                        if (QuanJu.TestFalge == false)
                        {
                            hs = this.FindResource("demo_Exit").ToString();
                            menu.SetResourceReference(MenuItem.HeaderProperty, "demo_enter");

                        }
                        else
                        {
                            hs = this.FindResource("demo_enter").ToString();
                            menu.SetResourceReference(MenuItem.HeaderProperty, "demo_Exit");

                        }
                        TipMessage(2, hs);
                        break;
                    }
                case "AddIP":
                    {

                        UDP.setIsBroadcast(false);
                         FrameWindow rWindow = new FrameWindow();
                        setOwner(rWindow);
                        rWindow.showAddDeciePage();
                        UDP.setIsBroadcast(true);
                        break;
                    }
                default:
                    {
                        menu.IsChecked = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// 刷新网络: 重新广播搜索设备
        /// </summary>
        public void refrashNetwork()
        {
            UDP.refrash();
        }

        /// <summary>
        /// 设置demo
        /// </summary>
        public static void setDemo()
        {
            if (QuanJu.TestFalge)
            {
                main_Table.addDemoDeives("1701", "1701", 1, 3, "102", 118, 39, "l", 0);
                main_Table.addDemoDeives("XC44", "4x4", 4, 4, "005", 118, 39,"M", 5);
                main_Table.addDemoDeives("Q12F", "m", 3, 2, 0, 118, 38, "m");
                main_Table.addDemoDeives("天雷测试设备", "ADG43PD", 4, 4, "005", 118, 40, "H", 0);
                main_Table.addDemoDeives("Digital Audio Amplifier", "Dalralor", 4, 4, "006", 118,39, "R", 2);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "EDHN-4150", 4, 4, "007", 200, 41,"B", 2);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "HDN2-1000", 2, 2, "005", 118, 39, "B", 5);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "布鲁克林", 4, 4, "006", 118, 39, "N", 2);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "DA-1452", 4, 4, "006",118, 39, "P", 2);
                main_Table.addDemoDeives("MP36", "h", 1, 2, 0, 117, 38, "h");
                main_Table.addDemoDeives("DP-1", "r", 1, 2, 0, 118, 38, "r");
                main_Table.addDemoDeives("天雷有源", "天雷有源", 1, 2, 0, 118, 38, "s");
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "GL212A", 1, 2, "102", 118, 39, "n", 0);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "GL212A", 1, 3, "102", 118, 39, "n", 0);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "GL212A", 1, 4, "102", 118, 39, "n", 0);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "GL212A", 2, 4, 0, 118, 39, "n");
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "GALVEMEX", 4, 4, "005", 118, 40,"J", 0);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "DN", 4, 4, "005", 118, 40,"I", 0);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "DN", 2, 2, "005", 118, 40, "I", 0);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "DD", 4, 4, "005", 118, 40, "K", 0);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "DD", 2, 2, "005", 118, 40, "K", 0);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "FDB_LC", 2, 2, "005", 118, 40, "o", 0);
                main_Table.addDemoDeives("Digital Audio Power Amplifier", "EDWLA2", 1, 2, "005", 118, 40, "q", 0);
            }
            else
            {
                main_Table.deleteDemoDeives();
            }
        }

        private void btnM_Click(object sender, RoutedEventArgs e)
        {//菜单
            // Opens the shared popup menu anchored to the btnM button.
            Menu.PlacementTarget = btnM;
            Menu.IsOpen = true;
        }
        //对话操作事件集
            private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
          
            // Runs a command chosen by its parameter string. The firmware update, serial number
            // and web update windows open with broadcast paused and end with UDP.refrash to search
            // the network again. The firmware update returns without doing anything unless
            // PasswordTool reports an administrator file and a device row is selected.
            if (e.Parameter.ToString() == "UpdadeWindow")
            {
                //固件版本更新窗口
                Device_Info di = dg_main.SelectedItem as Device_Info;
                if (!FileTools.PasswordTool.IsAdministratorFile() || di == null)
                {
                    return;
                }
                UDP.setIsBroadcast(false);
                UpdateWindow_User window = new UpdateWindow_User();
                setOwner(window);
                window.init(di);
                window.ShowDialog();
                UDP.setIsBroadcast(true);
                UDP.refrash();

            }
            else if (e.Parameter.ToString() == "SeriaNumber")
            {
                //序列号窗口
                UDP.setIsBroadcast(false);
                 SerialNumber_Window window = new SerialNumber_Window();
                setOwner(window);
                window.ShowDialog();
                UDP.setIsBroadcast(true);
                UDP.refrash();
            }
            else if (e.Parameter.ToString() == "Demo")
            {
                // Unlike the menu entry, this toggles demo mode without changing any menu header
                // or showing a tip.
                QuanJu.TestFalge = !QuanJu.TestFalge;
                 setDemo();
            }
            if (e.Parameter.ToString() == "WebCodeUpdataWindow")
            {
                UDP.setIsBroadcast(false);
                WebCodeUpdataWindow window = new WebCodeUpdataWindow();
                setOwner(window);
                window.ShowDialog();
                UDP.setIsBroadcast(true);
                UDP.refrash();
            }
            if (e.Parameter.ToString() == "Administrator")
            {
                //锁定窗口
                LockDeviceWindow window = new LockDeviceWindow();
                setOwner(window);
                window.ShowDialog();

            }
        }
        //提示操作事件
        public static void TipMessage(int Icon, String Tip)
        {//提示框
            // Shows a message window owned by the active window. If no window is active the owner
            // stays null, which is why Activate is called only when an owner was found.
            TipWindow window = new TipWindow();
            setOwner(window);
            window.PopupMessage(Icon, Tip);

            if(window.Owner!=null)
            window.Owner.Activate();
        }
        public static void TipLoading(double s, String tip1, String tip2)
        {//加载提示框
            Loading window = new Loading();
            window.LoadingAnimation(s, tip1, tip2);

        }
        /// <summary>
        /// Returns the answer from the confirmation window; the close button uses it to decide
        /// whether to close.
        /// </summary>
        public static bool Show_isokWindow(String Tip)
        {
            Window_IsOk window = new Window_IsOk();
            setOwner(window);
            return window.showMessage(Tip);
        }
      /// <summary>
      ///  LOGO等待
      /// </summary>
        public static void TipLoading1()
        {

            // Called from the constructor before the main window is shown. One software variant
            // gets a modal StartWindow, which holds up construction until it closes; the others
            // get the Loading1 animation.
            if (Uesr.IsFentetro_Software())
            {
                StartWindow window = new StartWindow();
                setOwner(window);
                window.ShowDialog();
            }
            else
            {
                Loading1 loading = new Loading1();
                setOwner(loading);
                loading.LoadingAnimation();
            }
         

        }
        //拖动窗口事件
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging on any part of the window that a child does not handle moves the borderless
            // window.
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }



        //按钮事件
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Toolbar buttons chosen by Tag. The group entry pauses broadcast, hides the main
            // window and shows the designer modally, then restores both when it closes.
            Button button = sender as Button;
            Clipboard clipboard = new Clipboard();

            switch (button.Tag.ToString())
            {
                case "virtual": 
                    {
                        VirtualWindow vw = new VirtualWindow();
                        setOwner(vw);
                        vw.ShowDialog();
                        break;
                    }
                    case "general":
                    {
                        FrameWindow window = new FrameWindow();
                        window.showUniversalControlPage(main_Table);
                        break;
                    }
                case "group":
                    //进入设计
                    UDP.setIsBroadcast(false);

                    Designer.DesignerWindow designerWindow = new Designer.DesignerWindow();
                    designerWindow.Owner = this;
                    Hide();
                    designerWindow.ShowDialog();
                    UDP.setIsBroadcast(true);
                    Show();
                    break;
                case "search":
                    {//查找设备
                        seachName();
                        break;
                    }
                case "refresh":
                    {//刷新
                        // The button stays disabled while the network refresh and the RS485 state
                        // refresh and request run, then is enabled again; both steps run on the UI
                        // thread.
                        button.IsEnabled =false;
                        refrashNetwork();
                        Udp.UDP.Rs485.RefrashState();
                        Udp.UDP.Rs485.Sendrefrash_RS485();
                        button.IsEnabled = true;
                        break;
                    }
                case "delete":
                    {//删除
                        // Reuses the delete-menu handler so the toolbar and the menu remove the
                        // same selected rows.
                        MenuItem_Click_3(sender, e);
                        break;
                    }
            }


        }
        //全局参数监听控制共用 设备列表双击代码===================================================

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            // Opens the selected device. An online device with IpMode other than 0 gets the
            // network configuration window instead, or only a tip when Line_mode is 2 or 5.
            // Otherwise the global channel count and basic device are set, and a device with fewer
            // than one input or output channel stops there.
            if (dg_main.SelectedIndex != -1)
            {
                Device_Info di = dg_main.SelectedItem as Device_Info;
                if (di.IpMode != 0 && di.Online == true)
                {
                    if (di.Line_mode == 2 || di.Line_mode == 5)
                    {
                        TipMessage(1, this.FindResource("IP_NoSameSegmentTip").ToString());
                        return;
                    }
                    NetworkconfigWindow window = new NetworkconfigWindow();
                    window.showWindow(di);
                    return;
                }
                Device_Info di1 = di;
                QuanJu.TongDaoNum = di1.InputTD;
                QuanJu.setBasicDevice(di);

                if (di1.InputTD < 1 || di1.OutputTD < 1)
                {
                    return;
                }
                // In demo mode the connection is forced to true and demo data is loaded, so the
                // control window opens without a real device.
                if (QuanJu.TestFalge)
                {
                    Basic1.ConnectionState = true;
                    Basic1.ScenarioModeName = "Demo";
                    DemoData.setDemo();
                }
                VirtualTool.InitVirtualDevice(di);//同步虚拟设备
                // Only a connected device is opened. Firmware V_num above 118 is refused, so 118
                // passes and 119 gets the Not_compatible tip; SoftwareTool can refuse other
                // FlowNum and version pairs.
                if (Basic1.ConnectionState == true)
                {
                    //当固件版本高于1.18
                    if (di1.V_num > 118)
                    {
                    
                        TipMessage(1, this.FindResource("Not_compatible").ToString());
                        return;
                    }
                    else if (SoftwareTool.IsNo_DownIncompatible(di.FlowNum, di.V_num))
                    {
                        TipMessage(1, "Use software that matches your amplifier firmware version.");
                        return;
                    }
                    MyTool.GroupTool.initDeviceGrouped(di);//初始化可分和效果
                    // The main window is disabled and hidden while the shared control window is
                    // modal. intoCW marks the session for the device IP with true and false, and
                    // the selection is cleared beforehand so the row is not still selected on
                    // return.
                    this.IsEnabled = false;
                    UDP.intoCW(true, di.IP);
                     dg_main.SelectedIndex = -1;
                    cw.setCH();
                    Hide();
                    cw.ShowDialog();
                    this.IsEnabled = true;
                    Show();
                    UDP.intoCW(false, di.IP);
                }
                else
                {
                    string s = this.FindResource("No_connection").ToString();
                    TipMessage(1, s);
                }


            }


        }
        //删除
        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            // The selection is copied into an array first, so the list given to both tables does
            // not change while rows are removed from the grid's source.
            int i = dg_main.SelectedItems.Count;
            Device_Info[] Infos = new Device_Info[i];
            dg_main.SelectedItems.CopyTo(Infos, 0);
            main_Table.deleteDeives(Infos);
            VDevicesTable.DeleteVDInfo(Infos);
        }
        //更新
        private void MenuItem_Click_7(object sender, RoutedEventArgs e)
        {
            // Firmware update from the menu, for an online device only: broadcast is paused during
            // the dialog and a new search starts when it closes. An offline device gets the
            // No_connection tip.
            if (dg_main.SelectedIndex >= 0)
            {
                Device_Info di = dg_main.SelectedItem as Device_Info;
                if (di.Online)
                {
                    UDP.setIsBroadcast(false);
                    UpdateWindow_User window = new UpdateWindow_User();
                    setOwner(window);
                    window.init(di);
                    window.ShowDialog();
                    UDP.setIsBroadcast(true);
                    UDP.refrash();
                }
                else
                {
                    string s = this.FindResource("No_connection").ToString();

                    TipMessage(1, s);
                }
            }
        }
        //空显示
        private void TipLable_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Shows the No_search text whenever the grid has zero items and hides it otherwise.
            int i = dg_main.Items.Count;
            if (i == 0)
            {
                TipLable.Visibility = Visibility.Visible;
                TipLable.SetResourceReference(Label.ContentProperty, "No_search");
            }
            else
            {
                TipLable.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 程序加载
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Finishes startup after the window appears: stores ite_Addrs for add_RSWindow, binds
            // the language and theme items, and sets button visibility for the software variant.
            // The heavier loading is then queued from a separate thread.
            addrs_mite = ite_Addrs;
            Bingd();
            if (Uesr.IsIAG_Software() == false)
            {
                bt_general.Visibility = Visibility.Collapsed;
            }
            if (Uesr.IsOmega_Software())
            {
                bt_set.Visibility = Visibility.Collapsed;
                bt_Password.Visibility = Visibility.Visible;
                bt_VDevice.Visibility = Visibility.Visible;
            }
            if (Uesr.IsVALLALOR_Software())
            {
                VALLALOR_TCPclient.init_TCPclient();
                ite_NwareServer.Visibility = Visibility.Visible;
                bt_NwareServer.Visibility = Visibility.Visible;
                VALLALOR_TCPclient.Read_Add_IP();
            }
            // The thread only waits 50 ms and then runs all loading through Dispatcher.Invoke on
            // the UI thread, so the window can draw first. Nothing is loaded if inputWindow is
            // already set.
            Thread task = new Thread(() =>
            {
                if (inputWindow != null) return;
                Thread.Sleep(50);               
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // TestFalge, the same flag the demo toggle uses, reads true while loading runs
                    // and is set to false afterwards, whatever it was before.
                    TestFalge = true;
                    LoadingWindow_Dot loading = new LoadingWindow_Dot();
                    loading.showLoadTip_loading();
                    // Sleep runs the dispatcher for 10 ms so the loading tip can draw before the
                    // blocking work that follows.
                    Sleep(10);
                #region 12EQ操作
                    QuanJu.InitEQData();
                    init12EQ();
                    #endregion
                    VirtualTool.ReadProjectData();//读取虚拟设备
                    DeviceLinkTable.ReadDeviceLinkData();//读取设备链接关系
                    PasswordTool.ReadIsAdministrator();//锁定文件
                    
                    // The tip closes and IsWindowLoad is set only after all three stores have been
                    // read.
                    loading.closeLoadTip();
                    TestFalge = false;
                    IsWindowLoad = true;
                });
                              
            });
            task.Start();
          

        }


        /// <summary>
        /// 查找名称
        /// </summary>
        /// 
        int[] SeachIndexs;

        /// <summary>
        /// findName holds the text of the last search and seachIndex the position in SeachIndexs of
        /// the last match shown; together they let repeated searches step through the matches.
        /// </summary>
        string findName = "";
        int seachIndex = -1;
        /// <summary>
        /// Each call selects the next match for the text in FindValue and wraps to the first after
        /// the last. With matches at rows 3, 7 and 9, calls select 3, 7, 9, then 3 again. New text
        /// runs seachName1 again and starts over at the first match; an empty box does nothing.
        /// </summary>
        public void seachName()
        {//查找名称方法
            if (FindValue.Text != "")
            {
                if (findName != FindValue.Text)
                {
                    findName = FindValue.Text;
                    SeachIndexs = main_Table.seachName1(findName);
                    seachIndex = -1;
                }
                if (SeachIndexs != null)
                {
                    // After the last match has been shown, seachIndex goes back to -1 so the
                    // increment below lands on 0.
                    if (seachIndex >= SeachIndexs.Length - 1)
                    {
                        seachIndex = -1;
                    }

                    seachIndex = seachIndex + 1;

                    dg_main.SelectedIndex = SeachIndexs[seachIndex];
                    dg_main.ScrollIntoView(dg_main.SelectedItem);
                }
                else
                {
                    // Clearing findName when nothing is found makes the next call search again
                    // even if the text has not changed.
                    findName = "";
                    string s = this.FindResource("No_search").ToString();
                    TipMessage(1, s);
                }
            }
        }

        //查找说明文字 失去焦点事件
        private void FindValue_LostFocus(object sender, RoutedEventArgs e)
        {
            // The Find_tip placeholder comes back only if the box is left empty; the search button
            // is shown either way.
            if (FindValue.Text == "")
            {
                Find_tip.Visibility = Visibility.Visible;
            }
            FindValue_button.Visibility = Visibility.Visible;
         
        }
        //查找说明文字 获取焦点事件
        private void FindValue_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Find_tip.Visibility == Visibility.Visible)
            {
                Find_tip.Visibility = Visibility.Hidden;
            }
            FindValue_button.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Waits the given number of milliseconds without freezing the UI: it loops until the
        /// deadline and handles queued dispatcher work on each pass, so other handlers can run
        /// during the wait.
        /// </summary>
        public static void Sleep(int time)
        {
            DateTime StartingPoint = DateTime.Now.AddMilliseconds(time);
            while (DateTime.Now < StartingPoint)
            {
                DispatcherHelper.DoEvents();
            }
        }

        public static class DispatcherHelper
        {
            [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            public static void DoEvents()
            {
                // Pushes a nested dispatcher frame and queues ExitFrames at Background priority to
                // end it. Background ranks below input and render, so everything queued at a
                // higher priority runs before the frame returns.
                DispatcherFrame frame = new DispatcherFrame();
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
                try
                {
                    Dispatcher.PushFrame(frame);
                }
                catch (System.StackOverflowException ex)
                {
                    Console.WriteLine(ex.Message);
                }

            }
            /// <summary>
            /// Setting Continue to false ends the frame pushed in DoEvents.
            /// </summary>
            private static object ExitFrames(object frame)
            {
                ((DispatcherFrame)frame).Continue = false;
                return null;
            }
        }
    


    /// <summary>
    /// 查找
    /// </summary>
    private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Moves focus to the search box, ends editing if the current cell holds a TextBox, and
            // clears the selection so the search starts with no row selected.
            FindValue.Focus();
            FindValue.CaretIndex = 0;
            
            if (dg_main.CurrentCell.Item != null && dg_main.CurrentCell.Column != null && dg_main.SelectedIndex > -1)
            {
                FrameworkElement cellContent = dg_main.CurrentCell.Column.GetCellContent(dg_main.CurrentCell.Item);
                if (cellContent != null)
                {
                    DataGridCell parentCell = (DataGridCell)cellContent.Parent;
                    TextBox tb = cellContent as TextBox;
                    if (tb != null)
                    {
                        parentCell.IsEditing = false;
                    }
                }
            }
            dg_main.SelectedIndex = -1;
        }

        /// <summary>
        /// A click on the window background moves focus to find_btn and commits any TextBox cell
        /// edit before clearing the selection.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            find_btn.Focus();
            if (dg_main.CurrentCell.Item != null && dg_main.CurrentCell.Column != null && dg_main.SelectedIndex > -1)
            {
                FrameworkElement cellContent = dg_main.CurrentCell.Column.GetCellContent(dg_main.CurrentCell.Item);
                if (cellContent != null)
                {
                    DataGridCell parentCell = (DataGridCell)cellContent.Parent;
                    TextBox tb = cellContent as TextBox;
                    if (tb != null)
                    {
                        //只要 DataGrid 处于编辑模式，则无法选择除自身以外的元素 dg_main.CommitEdit()退出编辑模式
                        dg_main.CommitEdit();
                    }
                }
            }
            dg_main.SelectedIndex = -1;

        }

        /// <summary>
        /// 查找回车事件
        /// </summary>>
        private void FindValue_KeyDown(object sender, KeyEventArgs e)
        {
            // After the search, focus goes to find_btn. When that button later loses focus,
            // find_btn_LostFocus clears findName, and the next search starts again from the first
            // match.
            Key key = e.Key;
            if (key.ToString() == "Return")
            {
                seachName();
                find_btn.Focus();
            }
        }
        /// <summary>
        /// 回车非编辑模式修改
        /// </summary>
        private void dg_main_KeyDown(object sender, KeyEventArgs e)
        {

            // Enter opens the selected device, unless the current cell is being edited; in that
            // case Enter is left to finish the edit.
            if (e.Key == Key.Return)
            {
                if (dg_main.CurrentCell.Item != null && dg_main.CurrentCell.Column != null && dg_main.SelectedIndex > -1)
                {
                    FrameworkElement cellContent = dg_main.CurrentCell.Column.GetCellContent(dg_main.CurrentCell.Item);
                    if (cellContent != null)
                    {
                        DataGridCell parentCell = (DataGridCell)cellContent.Parent;
                        if (parentCell.IsEditing)
                        {
                            return;
                        }

                    }
                }
                MenuItem_Click_1(sender, e);
            }
        }
        private void find_btn_LostFocus(object sender, RoutedEventArgs e)
        {
            // Forgetting the last search text makes the next seachName call start from the first
            // match.
            findName = "";
        }

        /// <summary>
        /// 扩展列显示事件
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Shows or hides the MAC, IP and version columns together. The current state is read
            // from the MAC column only, and the button reads >> while they are hidden and << while
            // they are shown.
            if (dgtc_mac.Visibility == Visibility.Visible)
            {
                dgtc_mac.Visibility = Visibility.Collapsed;
                dgtc_ip.Visibility = Visibility.Collapsed;
                dgtc_v.Visibility = Visibility.Collapsed;
                button.Content = ">>";


            }
            else
            {
                dgtc_mac.Visibility = Visibility.Visible;
                dgtc_ip.Visibility = Visibility.Visible;
                dgtc_v.Visibility = Visibility.Visible;
                button.Content = "<<";
            }
        }

        /// <summary>
        /// Shows the RS485 address menu item only when isShow is true and main_Table has no USB
        /// device; it does nothing until Window_Loaded has stored the item.
        /// </summary>
        public static void add_RSWindow(bool isShow)
        {
            if (addrs_mite == null)
            {
                return;
            }
            if (isShow && !main_Table.isHasUSBdevice())
            {
                addrs_mite.Visibility = Visibility.Visible;
            }
            else
            {
                addrs_mite.Visibility = Visibility.Collapsed;
            }

        }
        /// <summary>
        /// Name text from the last committed rename; dg_main_BeginningEdit replaces it with a fixed
        /// dash string when editing begins.
        /// </summary>
        string Old_name = "";
        private void dg_main_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {

            // On a committed TextBox edit, sends the new name to the row's device. Because
            // dg_main_BeginningEdit sets Old_name to the dash string, only text equal to that
            // string is skipped. Whether the edit is committed or cancelled, the name column goes
            // back to read-only and broadcast resumes, ending the pause begun in
            // dg_main_BeginningEdit.
            TextBox tb = e.EditingElement as TextBox;
            if (tb != null && e.EditAction == DataGridEditAction.Commit)
            {
                if (Old_name == tb.Text) return;
               
                    Device_Info di = e.Row.Item as Device_Info;
                    UDP.setSendIP(di.IP);
                  String name1 = tb.Text;
                // The name is measured in Encoding.Default bytes and must fit in 32. Trailing
                // characters are removed one at a time until it fits, and the box shows the
                // shortened text. A 35-byte name loses characters until 32 or fewer bytes remain,
                // fewer than 32 when a removed character takes several bytes.
                byte[] bs = Encoding.Default.GetBytes(name1);
                
                if (bs.Length> 32)
                {
                    // 超出部分截取

                    do
                    {
                        
                        name1 = name1.Remove(name1.Length - 1);
                         bs = Encoding.Default.GetBytes(name1);
                    } while(bs.Length> 32);
                    tb.Text = name1;
                }
                    // The payload is always 32 bytes: the encoded name followed by zero bytes, so
                    // a 10-byte name gets 22 zeros.
                    UDP.SendStruct(Struct_test.Gongneng.set32Name1, 0, UDP_tool.byteMerger(bs, new byte[32-bs.Length]));
                    Old_name = tb.Text;
            }
            dgtc_name.IsReadOnly = true;
            UDP.setIsBroadcast(true);
        }

        private void dg_main_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Broadcast is paused for the whole edit and resumed in dg_main_CellEditEnding.
            Old_name = "----------------------------------------------";
            UDP.setIsBroadcast(false);

        }
        /// <summary>
        /// 进入页面
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {

            // Runs on every activation, including the return from a modal dialog. It resets the
            // refresh and acknowledgement flags and the group channel state, then forces a full
            // garbage collection with finalizers run in between, so objects released by finalizers
            // are collected too. Finally it asks Windows to trim the working set.
            UDP.isRefresh = false;
            SoftwareTool.IsNoACK10 = false;
            GroupTool.resetCH_Groupeds();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
         
        }
        /// <summary>
        /// 设置所有者为当前活动窗口
        /// </summary>
        public static void setOwner(Window w)
        {
            // Sets the owner to the first window that reports IsActive. If none is active, the
            // owner is left unchanged and the window opens without one.
            foreach(Window temp in System.Windows.Application.Current.Windows)
            {
                if (temp.IsActive)
                {
                    w.Owner = temp;
                    return;
                }
            }
        }

        /// <summary>
        ///更改485波特率
        /// </summary>
        ///     
        public void setBaudRates()
        {
            // Lets the user pick a new RS485 baud rate and moves both device and port to it.
            // Nothing happens if the port is missing or closed, or if the chosen index equals the
            // current one. The current index is the last BaudRates entry equal to the port's rate,
            // or 0 if none match.
            if(Udp.UDP.Rs485.serialPort==null||!Udp.UDP.Rs485.serialPort.IsOpen)
                return;
            Window_Combox window = new Window_Combox();
            int b_index = 0;
            for(int i = 0; i < Udp.UDP.Rs485.BaudRates.Length; i++)
            {
                if(Udp.UDP.Rs485.BaudRates[i]== Udp.UDP.Rs485.serialPort.BaudRate)
                {
                    b_index = i;
                }
            }
            int b_index1=window.showComboxW(Mi_BaudRate.Header.ToString(), b_index,Udp.UDP.Rs485.BaudRates.ToList());
            if (b_index != b_index1)
            {
                // Loop sending stops during the switch and restarts only after the port has been
                // set to the new rate.
                Udp.UDP.Rs485.isLoopSend = false;
                Struct_test.usart_baudatrs bd = new Struct_test.usart_baudatrs();
                bd.usart_baudatr = Udp.UDP.Rs485.BaudRates[b_index1];
                Udp.UDP.Rs485.BaudRate_Index = b_index1;
                // The change command is sent once at each rate in BaudRates, with a 60 ms wait
                // after each send, so whichever rate the device is using, one of the sends reaches
                // it at that rate.
                for (int i = 0; i < Udp.UDP.Rs485.BaudRates.Length; i++)
                {
                    Udp.UDP.Rs485.serialPort.BaudRate = Udp.UDP.Rs485.BaudRates[i];
                    Udp.UDP.Rs485.SendStruct(Struct_test.Gongneng.rs485_Brt_change_code, 0, bd);
                    Sleep(60);
                }
                Sleep(100);
                Udp.UDP.Rs485.serialPort.BaudRate = Udp.UDP.Rs485.BaudRates[b_index1];
                // Indexes above 8 get a 40 ms waitDelay; lower ones get 20 ms.
                if (b_index1 > 8)
                {
                    Udp.UDP.Rs485.waitDelay = 40;
                }else
                {
                    Udp.UDP.Rs485.waitDelay =20;
                }
                TipMessage(2, "successful");
                Udp.UDP.Rs485.isLoopSend = true;
            }
        }
        /// <summary>
        ///   菜单数据绑定
        /// </summary>
        /// 
        public void Bingd() {
            // Binds the two language items and the two theme items two-way to QuanJu.Basic1. Each
            // pair shares one source property and differs only in ConverterParameter, 1 or 2, so
            // fromat_radio can give each item its own checked state from the same value.
            Binding bindingR = new Binding("Language");
            bindingR.Source = QuanJu.Basic1;
            bindingR.Mode = BindingMode.TwoWay;
            //更改为属性改变时触发
            bindingR.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingR.Converter = new fromat_radio();
            bindingR.ConverterParameter = 1;
            MI_zh.SetBinding(MenuItem.IsCheckedProperty, bindingR);

            Binding bindingR1 = new Binding("Language");
            bindingR1.Source = QuanJu.Basic1;
            bindingR1.Mode = BindingMode.TwoWay;
            //更改为属性改变时触发
            bindingR1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingR1.Converter = new fromat_radio();
            bindingR1.ConverterParameter = 2;
            MI_en.SetBinding(MenuItem.IsCheckedProperty, bindingR1);

            Binding bindingR2 = new Binding("Theme");
            bindingR2.Source = QuanJu.Basic1;
            bindingR2.Mode = BindingMode.TwoWay;
            //更改为属性改变时触发
            bindingR2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingR2.Converter = new fromat_radio();
            bindingR2.ConverterParameter = 1;
            MI_tm1.SetBinding(MenuItem.IsCheckedProperty, bindingR2);

            Binding bindingR3 = new Binding("Theme");
            bindingR3.Source = QuanJu.Basic1;
            bindingR3.Mode = BindingMode.TwoWay;
            //更改为属性改变时触发
            bindingR3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingR3.Converter = new fromat_radio();
            bindingR3.ConverterParameter = 2;
            MI_tm2.SetBinding(MenuItem.IsCheckedProperty, bindingR3);
        }
        /// <summary>
        /// 进入重命名
        /// </summary>
        /// 
        private void MenuItem_Click_8(object sender, RoutedEventArgs e)
        {
         
            // Starts renaming the current cell: the name column is made editable, the cell is
            // selected and focused, and editing begins; dg_main_CellEditEnding makes the column
            // read-only again. If selecting the cell throws, the column goes back to read-only,
            // but Focus and BeginEdit still run.
            if (dg_main.CurrentCell.Item != null && dg_main.CurrentCell.Column != null && dg_main.SelectedIndex > -1)
            {
                FrameworkElement cellContent = dg_main.CurrentCell.Column.GetCellContent(dg_main.CurrentCell.Item);
                if (cellContent != null)
                {

                    DataGridCell parentCell = (DataGridCell)cellContent.Parent;

                    if (parentCell != null)
                    {
                        dgtc_name.IsReadOnly = false;
                        try
                        {
                            parentCell.IsSelected = true;
                        }
                        catch
                        {
                            dgtc_name.IsReadOnly = true;
                        }

                        parentCell.Focus();
                        dg_main.BeginEdit();
                    }

                }
            }
            

        }


        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// 以前同步到engine
        /// </summary>
        public void updateBatchSynData()
        {

            // Converts every .sd file under a chosen folder, subfolders included, with a
            // VersionData conversion. Results are written by file name into a folder whose path is
            // the chosen path with a suffix added, created if it does not exist. Cancelling the
            // dialog does nothing.
            using (WinForms.FolderBrowserDialog folderBrowserDialog = new WinForms.FolderBrowserDialog())
            {
                folderBrowserDialog.Description = "选择文件夹";

                if (folderBrowserDialog.ShowDialog() == WinForms.DialogResult.OK)
                {
                    string selectedPath = folderBrowserDialog.SelectedPath;

                    DirectoryInfo folder = new DirectoryInfo(selectedPath);
                    FileInfo[] files = folder.GetFiles("*.sd", SearchOption.AllDirectories);
                    selectedPath = selectedPath + "(改)";
                    if (!Directory.Exists(selectedPath))
                    {
                        Directory.CreateDirectory(selectedPath);
                    }
                    foreach (FileInfo file in files)
                    {
                        // Each file is read into memory in full before conversion.
                        StreamReader sr1 = new StreamReader(file.FullName, Encoding.Default);
                        BinaryReader br1 = new BinaryReader(sr1.BaseStream);
                        //读取返回的byte数组
                        byte[] readBytes = br1.ReadBytes((int)sr1.BaseStream.Length);
                        readBytes = VersionData.SynDataGALVEMEX2SynDataFlow_n(readBytes);
                        // OpenOrCreate followed by SetLength(0) empties an existing output file,
                        // so a shorter result leaves none of the old bytes behind.
                        using (FileStream fs = new FileStream(selectedPath + "/" + file.Name, FileMode.OpenOrCreate))
                        {
                            fs.SetLength(0);

                            using (StreamWriter sr = new StreamWriter(fs, Encoding.Default))
                            {
                                BinaryWriter bw = new BinaryWriter(sr.BaseStream);
                                bw.Write(readBytes, 0, readBytes.Length);
                                sr.Close();
                            }
                        }
                        br1.Close();
                        sr1.Close();
                    }
                }
            }
        }


        public static string ComputeWebSocketAcceptString(string secWebSocketKey)
        {
            return "";
        }
        public void updateSynModel(string name)
        {
            // Opens a data file through Clipboard.Opendata_Stream, writes the name into the 16
            // bytes at offset 16 and saves through a save dialog. Unused bytes are set to zero and
            // bytes past 16 are dropped: a 5-byte name fills offsets 16 to 20 and zeroes 21 to 31.
            byte[] source1 = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.sm)|*.sm|(*.txt)|*.txt");
            // Logs the 32 bytes from offset 16 as text before they are changed.
            Console.WriteLine(System.Text.Encoding.Default.GetString(source1, 16, 32) + " 修改同步数据  " + source1.Length);
            byte[] b = System.Text.Encoding.Default.GetBytes(name);
            for (int i = 0; i < 16; i++)
            {
                if (b.Length > i)
                {
                    source1[16 + i] = b[i];
                }
                else
                {
                    source1[16 + i] = 0x00;
                }

            }
            Clipboard.Savedata_Stream(source1, "txt", "(*.sd)|*.sd|(*.sm)|*.sm|(*.txt)|*.txt");
        }
        public void updateSynModel1(string mode)
        {
            // Writes up to 5 bytes of mode at offsets 2 to 6. Positions past the encoded text keep
            // their old values, so a 3-byte mode leaves offsets 5 and 6 unchanged.
            byte[] source1 = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.sm)|*.sm|(*.txt)|*.txt");

            byte[] b = System.Text.Encoding.Default.GetBytes(mode);
            for (int i = 0; i < 5; i++)
            {
                if (b.Length > i)
                {
                    source1[2+ i] = b[i];
                }


            }
            Console.WriteLine(System.Text.Encoding.Default.GetString(source1,0,32));
            Clipboard.Savedata_Stream(source1, "txt", "(*.sd)|*.sd|(*.sm)|*.sm|(*.txt)|*.txt");
        }
        /// <summary>
        /// 16VN转换
        /// </summary>
        /// 
        public void updateSyn16VN(string name)
        {
            // Overwrites up to the first 16 bytes with the encoded name and saves as .sd. Nothing
            // is zero-filled, so a shorter name leaves the rest of the old 16 bytes in place. The
            // log line prints a structure size next to the file length for comparison.
            byte[] source1 = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
            byte[] b = System.Text.Encoding.Default.GetBytes(name);

            for (int i = 0; i < 16; i++)
            {
                if (b.Length > i)
                {

                    source1[0 + i] = b[i];

                }

            }
            Console.WriteLine(Marshal.SizeOf(typeof(SynData_GALVEMEX)) + " --1--  " + source1.Length);
            Clipboard.Savedata_Stream(source1, "sd", "(*.sd)|*.sd");
        }
        /// <summary>
        /// 16VN转换
        /// </summary>
        /// 
        public void updateSm16VN(string name)
        {
            // Same rewrite as the .sd version above, but opening and saving a .sm file.
            byte[] source1 = Clipboard.Opendata_Stream("(*.sm)|*.sm");
            byte[] b = System.Text.Encoding.Default.GetBytes(name);

            for (int i = 0; i < 16; i++)
            {
                if (b.Length > i)
                {

                    source1[0 + i] = b[i];

                }

            }
            Console.WriteLine(Marshal.SizeOf(typeof(SynData_GALVEMEX)) + " --1--  " + source1.Length);
            Clipboard.Savedata_Stream(source1, "sm", "(*.sm)|*.sm");
        }
        public void Q12D_old2new()
        {
            // Opens two files one after the other and copies chosen fields from the first into the
            // second. The first must be exactly the size of Syncdata_400_100 and the second
            // exactly the size of the second structure type; otherwise nothing is saved. The input
            // EQ fields are copied, and for outputs 0 to 2 the EQ, volume, inversion, delay, maxV,
            // peak and mute fields; all other fields of the second file stay as read.
            byte[] old = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
            if (Marshal.SizeOf(typeof(Struct_test.Syncdata_400_100)) == old.Length)
            {
                Struct_test.Syncdata_400_100 data1 = (Struct_test.Syncdata_400_100)UDP_tool.BytesToStuct(old, typeof(Struct_test.Syncdata_400_100));
                byte[] old1 = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
                if (Marshal.SizeOf(typeof(Syncdata_Q12D)) == old1.Length)
                {
                    Syncdata_Q12D data2 = (Syncdata_Q12D)UDP_tool.BytesToStuct(old1, typeof(Syncdata_Q12D));
                    data2.Input.EQ5_xianlu = data1.Input.EQ5_xianlu;
                    data2.Input.EQ5_huatong1 = data1.Input.EQ5_huatong1;
                    data2.Input.EQ5_huatong2 = data1.Input.EQ5_huatong2;
                    for (int i = 0; i < 3; i++)
                    {
                        data2.Outs[i].EQ5_out = data1.Outs[i].EQ5_out;
                        data2.Outs[i].vol_out = data1.Outs[i].vol_out;
                        data2.Outs[i].Inverted_data_out = data1.Outs[i].Inverted_data_out;
                        data2.Outs[i].delay_out = data1.Outs[i].delay_out;
                        data2.Outs[i].maxV = data1.Outs[i].maxV;
                        data2.Outs[i].peak_data_out = data1.Outs[i].peak_data_out;
                        data2.Outs[i].mute_out = data1.Outs[i].mute_out;
                    }

                    old1 = UDP_tool.StructToBytes(data2);
                    Clipboard.Savedata_Stream(old1, "sd", "(*.sd)|*.sd");
                }
            }
        }
        public void updateSyn118ToN()
        {
            // Rebuilds a data file into a new layout by byte offsets. Byte 4 is set to 52 first,
            // so that change lands in the kept head. The bytes after offset 2232 form the tail:
            // its last 16 bytes are split off, a 2080-byte zero block with byte 32 set to 1 is
            // appended to the rest, and the 16 bytes are put back at the end.
            byte[] synData = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
            Console.WriteLine(synData.Length + "  数据大小 " + Marshal.SizeOf(typeof(SynData_Flow_n)));
            synData[4] = 52;
            byte[] synData1 = UDP_tool.byteCut(synData, 2232, synData.Length - 2232);//删除528组EQ
            byte[] synData2 = UDP_tool.byteCut(synData1, synData1.Length - 16, 16);
            synData1 = UDP_tool.byteCut(synData1, 0, synData1.Length - 16);
            byte[] synData3 = new byte[2080];
            synData3[32] = 1;//开启全局效果器
            synData1 = UDP_tool.byteMerger(synData1, synData3);
            synData1 = UDP_tool.byteMerger(synData1, synData2);
            // The new head is the first 2216 bytes, then the three literal bytes, then four copies
            // of the bytes StructToBytes gives for 33.0f, then 61 zero bytes, then the rebuilt
            // tail. Input bytes 2216 to 2231 are not carried over.
            synData = UDP_tool.byteCut(synData, 0, 2232);
            byte[] synData4 = UDP_tool.byteCut(synData, 2216, 16);//12个音色数据只要后16个字节
            for (int i = 0; i < 4; i++)
            {
                // On the first pass synData4 is replaced rather than appended to, so it ends as
                // exactly four copies of the float's bytes.
                byte[] synData5 = UDP_tool.StructToBytes((float)33.0);
                if (i == 0)
                {
                    synData4 = synData5;
                }
                else
                {
                    synData4 = UDP_tool.byteMerger(synData4, synData5);
                }
            }

            synData = UDP_tool.byteCut(synData, 0, 2216);//12个音色数据
            synData = UDP_tool.byteMerger(synData, new byte[] { 0x00, 0x03, 0xD8 });
            synData = UDP_tool.byteMerger(synData, synData4);
            synData = UDP_tool.byteMerger(synData, new byte[61]);
            synData = UDP_tool.byteMerger(synData, synData1);
            Console.WriteLine(synData.Length + " 结束数据大小 ");
            Clipboard.Savedata_Stream(synData, "sd", "(*.sd)|*.sd");
        }
        /// <summary>
        /// 放大器更改名称 过时
        /// </summary>
        public void updateSaveDataBs32()
        {
            // Sets byte 31 of a chosen .sd file to 18 and saves it; a null result or a file
            // shorter than 32 bytes stops here.
            byte[] source1 = Clipboard.Opendata_Stream("(*.sd)|*.sd");
            if (source1 == null || source1.Length < 32)
            {
                return;
            }
            source1[31] = 18; //修改后缀

            Clipboard.Savedata_Stream(source1, "sd", "(*.sd)|*.sd");
        }
        /// <summary>
        /// 镜像数据Data
        /// </summary>
        private void MenuItem_Click_IOS(object sender, RoutedEventArgs e)
        {
            // Opens the mirror data window for the selected device, only when it is online, and
            // passes its IP, AutoName and FlowNum. Broadcast is paused while the window is open,
            // and a new search follows when it closes.
            if (dg_main.SelectedIndex >= 0)
            {
                Device_Info di = dg_main.SelectedItem as Device_Info;
                if (di.Online)
                {
                    UDP.setIsBroadcast(false);
                    Mirror_DataWindow window = new Mirror_DataWindow();
                    setOwner(window);
                    window.init(di.IP, di.AutoName, di.FlowNum);
                    
                    window.ShowDialog();
                    UDP.setIsBroadcast(true);
                    UDP.refrash();
                }
                else
                {
                    string s = this.FindResource("No_connection").ToString();

                    TipMessage(1, s);
                }
            }
        }

        /// <summary>
        ///  更改配置
        /// </summary>
        private void MenuItem_Details_Click(object sender, RoutedEventArgs e)
        {
            // Opens the details window for the selected row without checking whether the device is
            // online.
            if (dg_main.SelectedIndex >= 0)
            {
                Device_Info di = dg_main.SelectedItem as Device_Info;
                Window window = new DeviceDetailsWindow();
                setOwner(window);
                (window as DeviceDetailsWindow).ShowWindow(di);
            }
        }
        /// <summary>
        /// 左侧按钮响应
        /// </summary>
        private void Button_TY_Click(object sender, RoutedEventArgs e)
        {
            // Left-side buttons, chosen by Name rather than Tag. bt_groups picks the designer
            // window or NGroupWindow from the software variant checks, hides the main window while
            // that window is modal, then restores broadcast and shows the main window. bt_clear
            // gives deleteDeives a copy of every row made with ToArray, not the live collection.
            Button button = sender as Button;
            switch (button.Name)
            {
                case "bt_about":
                    {
                        AboutWindow aw = new AboutWindow();
                        setOwner(aw);
                        aw.ShowDialog();
                        break;
                    }
                case "bt_groups":
                    {
                        UDP.setIsBroadcast(false);

                        Window window;
                        if (Uesr.IsIAG_Software() || Uesr.IsEasyGroup())
                        {
                            window = new Designer.DesignerWindow();
                        }
                        else if (Uesr.IsDAP_Software())
                        {
                            window = new NGroupWindow();
                        }
                        else
                        {
                            window = new Designer.DesignerWindow();
                        }
                        Hide();
                        window.ShowDialog();
                        UDP.setIsBroadcast(true);
                        Show();
                        break;
                    }
                case "bt_set":
                     FrameWindow window1 = new FrameWindow();
                        window1.showAppSetPage();
                        break;                
                case "bt_clear":
                    {
                        main_Table.deleteDeives(main_Table.Main_DeivesData.ToArray());
                        break;
                    }
                case "bt_reftesh":
                    {
                        //刷新
                        button.IsEnabled = false;
                        refrashNetwork();
                        Udp.UDP.Rs485.RefrashState();
                        Udp.UDP.Rs485.Sendrefrash_RS485();
                        button.IsEnabled = true;
                        break;
                    }
                case "bt_remote":
                    {
                        //批量非广播查找参数
                        UDP.setIsBroadcast(false);
                        FrameWindow rWindow = new FrameWindow();
                        setOwner(rWindow);
                        rWindow.showAddDeciePage();
                        UDP.setIsBroadcast(true);
                        break;
                    }
                // Opens the same page as bt_remote; only bt_remote sets an owner for it.
                case "bt_addDevice":
                    {
                        //添加远程设备
                        UDP.setIsBroadcast(false);
                        FrameWindow window = new FrameWindow();
                        window.showAddDeciePage();
                        UDP.setIsBroadcast(true);
                        break;
                    }
                case "bt_NwareServer":
                    {
                        //水电设备对接窗口
                        NwareServer_Window nw_Window = new NwareServer_Window();
                        nw_Window.ShowDialog();
                        break;
                    }
                case "bt_Password":
                    {
                        //密码设置
                        Window_setPwd pwd = new Window_setPwd();
                        pwd.ShowDialog();
                        break;
                    }
                case "bt_VDevice":
                    {
                        //虚拟设备窗口
                         VirtualWindow vw = new VirtualWindow();
                        setOwner(vw);
                        vw.ShowDialog();
                        break;
                    }
            }
        }

        //设备列表选择事件，用于用户命名查找
        private void dg_main_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            Device_Info di = dg_main.SelectedItem as Device_Info; ;

            // bt_Find is enabled when SoftwareTool.IsHasFind accepts the selected device. When
            // enabled, its Tag is bound one-way to the device's Location so the button follows the
            // locate state; otherwise Tag is set to an empty string.
            bt_Find.IsEnabled = MyTool.SoftwareTool.IsHasFind(di);
            if (bt_Find.IsEnabled)
            {
                Binding binding1 = new Binding("Location");
                binding1.Source = di;
                binding1.Mode = BindingMode.OneWay;
                //更改为属性改变时触发
                binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bt_Find.SetBinding(Button.TagProperty, binding1);
            }
            else
            {
                bt_Find.Tag = "";
            }
        }
        /// <summary>
        /// 点击查找
        /// </summary>
        private void btFindClick(object sender, RoutedEventArgs e)
        {
            if (dg_main.SelectedIndex >= 0)
            {
                Device_Info di = dg_main.SelectedItem as Device_Info;//一定是副本 后续查找不友好 

                // Offline devices are ignored. Location is flipped locally, and a designer_Cmd
                // packet is sent directly to the device IP on UDP.DevicePort; the packet arguments
                // are the same on every press.
                if (!di.Online) return;
                di.Location = !di.Location;
                UDP.sendSpecifyIP(Struct_test.Gongneng.designer_Cmd,
                       Struct_test.Responsed.Yes,
                       0x01,
                       0x00,
                       (byte)0x01,
                       new IPEndPoint(IPAddress.Parse(di.IP), UDP.DevicePort));
            }
        }

        //拖动事件 DataGrid容器
        private void dg_main_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {        
            // Records the device of the row under the press as the drag candidate; marking the
            // event handled stops it from bubbling any further.
            DataGridRow row = Clipboard.GetParentObject<DataGridRow>(e.OriginalSource as FrameworkElement);
            if (row != null)
            {
                dragDInfo = row.DataContext as Device_Info;
                if (dragDInfo != null)
                {
                    e.Handled = true;
                }
              
            }
        }

        private void dg_main_MouseMove(object sender, MouseEventArgs e)
        {
            // Releasing the button clears the candidate. While the button is held, any mouse
            // movement starts a move drag with the window as its data, and DoDragDrop returns only
            // when the drag ends.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                dragDInfo = null;
            }
            if (dragDInfo != null)
            {             
                DragDrop.DoDragDrop(this, this, DragDropEffects.Move);
                e.Handled = true;
            }
        }
        /// <summary>
        /// Device being dragged; set when a row is pressed, cleared on release or after a drop.
        /// </summary>
        Device_Info dragDInfo = null;
        private void dg_main_Drop(object sender, DragEventArgs e)
        {
            if (dragDInfo == null) return;
            // Works on the view's current order, not on Main_DeivesData. A drop on a row takes
            // that row's index; a drop outside any row goes last if it is more than 50 pixels
            // below the grid top and first otherwise. With order A, B, C, D, dropping A on C
            // removes A to give B, C, D and inserts it at index 2, giving B, C, A, D.
            DataGridRow targetRow = Clipboard.GetParentObject<DataGridRow>(e.OriginalSource as FrameworkElement);
            int targetIndex = 0;
            ListCollectionView defaultView = CollectionViewSource.GetDefaultView(dg_main.ItemsSource) as ListCollectionView;
            List<Device_Info> datas=defaultView.Cast<Device_Info>().ToList();
          
         
            if (targetRow != null)
            {
                Device_Info dinfo = targetRow.DataContext as Device_Info;
                targetIndex = datas.IndexOf(dinfo);
            }
            else
            {

                double yPos = e.GetPosition(dg_main).Y;
                if (yPos > 50)
                {
                    targetIndex = (datas.Count)-1;
                }
               
            }

            datas.Remove(dragDInfo);
            datas.Insert(targetIndex, dragDInfo);

            // 设置自定义排序规则  
           defaultView.CustomSort = new deviceSortComparer(datas);
            // The new order is applied as a CustomSort that ranks items by their place in the
            // reordered list; the source collection keeps its old order until CloseSaveSort copies
            // it.
            defaultView.Refresh(); // 刷新视图以应用新的排序
           
            dragDInfo = null;
        }
        void CloseSaveSort()
        {
           
            // Copies the order shown in the grid back into Main_DeivesData. ItemsSource is
            // detached first so the grid does not update on each Clear and Add, and it stays
            // detached; OnClosing is the only caller and ends the process right after.
            List<Device_Info> datas = dg_main.Items.Cast<Device_Info>().ToList();
            dg_main.ItemsSource = null;
            main_Table.Main_DeivesData.Clear();
            datas.ForEach(item => main_Table.Main_DeivesData.Add(item));
        }
        /// <summary>
        /// Orders items by their index in the given list. Positions 0 and 3 give -3, so the first
        /// sorts ahead; an item missing from the list has index -1 and sorts before all listed
        /// ones.
        /// </summary>
        private class deviceSortComparer : IComparer
        {
           private List<Device_Info> ls;
            public deviceSortComparer(List<Device_Info> ls)
            {
                this.ls = ls;
            }
            public int Compare(object x, object y)
            {
                return ls.IndexOf((Device_Info)x) - ls.IndexOf((Device_Info)y);
            }
        }
    }
}
