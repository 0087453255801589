/*
 * Lets the user pick devices from the shared device list and send them lock settings or an unlock
 * password over UDP. Each device row's CheckBox registers itself in cb_ls when it loads, and the
 * send methods walk that list to find the checked, enabled devices. The IsAdministrator dependency
 * property controls which controls are shown; its change callback refreshes the view. It is set
 * from PasswordTool when the window loads, and InitUsbDrive re-checks it whenever a volume is
 * added or removed. Typing and pasting into the three password boxes accept digits only.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows2
{
    /// <summary>
    /// LockDeviceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LockDeviceWindow : Window
    {
        public LockDeviceWindow()
        {
            InitializeComponent();

            // The list shows the device collection held by MainWindow.main_Table, so rows follow
            // that shared data rather than a copy made here.
            LB_IPs.ItemsSource = MainWindow.main_Table.Main_DeivesData;
        }

        private void btClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Paste goes around PreviewTextInput, so a separate pasting handler applies the
            // digit-only rule to pasted text as well.
            DataObject.AddPastingHandler(tb_lockPwd1, TextBoxPlus_PastingEvent);
            DataObject.AddPastingHandler(tb_lockPwd2, TextBoxPlus_PastingEvent);
            DataObject.AddPastingHandler(tb_decodePwd, TextBoxPlus_PastingEvent);

            IsAdministrator = PasswordTool.IsAdministrator;
            // The property callback only runs when the value changes, and the default is false, so
            // the view is refreshed explicitly in case IsAdministrator stayed false.
            setAdministratorView();
        }

        #region  盘判断
        public void InitUsbDrive()
        {
            // The administrator state is recomputed from PasswordTool before the watcher starts,
            // and again on every later drive event.
            IsAdministrator = PasswordTool.IsAdministratorDriveCDkey();
            //创建一个监控 USB 设备状态的 WMI 事件查询器对象
            WqlEventQuery query = new WqlEventQuery("SELECT * FROM Win32_VolumeChangeEvent   " +
                "WHERE EventType = 2 or EventType = 3");
            // Per the query and the comments below, EventType 2 is insertion and 3 is removal, so
            // changes (1) and docking (4) are ignored.
            ManagementEventWatcher watcher = new ManagementEventWatcher(query);
            //插入、拔出优盘会执行这个函数
            watcher.EventArrived += new EventArrivedEventHandler(UsbDriveInserted);
            //一直监控系统中磁盘插拔事件并执行UsbDriveInserted函数
            watcher.Start();
        }
        private void UsbDriveInserted(object sender, EventArrivedEventArgs e)
        {
            var eventArg = e.NewEvent;
            //优盘盘符
            string driveName = (string)eventArg["DriveName"];
            //ushort类型的 1:改变，2:插入，3:拔出，4:Docking
            ushort eventType = (ushort)eventArg["EventType"];

            // 判断是否插入了U盘
            bool has_USB = PasswordTool.IsAdministratorDriveCDkey();
            // WMI raises EventArrived on a worker thread, so the dependency property is set on the
            // UI dispatcher instead of being written directly.
            Application.Current.Dispatcher.Invoke(() =>
            {
                //执行对比更改状态操作
                IsAdministrator = has_USB;
            });
        }


        #endregion

        private void setAdministratorView()
        {
            // Dispatcher.Invoke keeps the visibility updates safe when this is reached from a
            // non-UI thread. An administrator sees the splock panel and no decode box, and
            // everyone else sees the reverse.
            Application.Current.Dispatcher.Invoke(() =>
            {
                splock.Visibility = IsAdministrator ? Visibility.Visible : Visibility.Collapsed;
                tb_decodePwd.Visibility = IsAdministrator ? Visibility.Collapsed : Visibility.Visible;
            });
        }
        public bool IsAdministrator
        {
            get { return (bool)GetValue(IsAdministratorProperty); }
            set { SetValue(IsAdministratorProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsAdministrator.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsAdministratorProperty =
            DependencyProperty.Register("IsAdministrator", typeof(bool), typeof(LockDeviceWindow), new PropertyMetadata(false, MyPropertyChanged));

        /// <summary>
        /// Runs on every IsAdministrator change, including ones from the USB watcher, and redraws
        /// the administrator-dependent controls.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LockDeviceWindow singeTestTabItem = obj as LockDeviceWindow;
            singeTestTabItem.setAdministratorView();
        }



        /// <summary>
        /// Holds every device-row CheckBox that has loaded; the select-all, invert and send actions
        /// all work from this list.
        /// </summary>
        List<CheckBox> cb_ls = new List<CheckBox>();
        private void CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;

            Device_Info device_ = checkBox.DataContext as Device_Info;
            if (device_ != null)
            {
                // Only devices whose AdministratorCode is greater than zero can be selected.
                // Disabled boxes are skipped by select-all, invert and both send methods.
                checkBox.IsEnabled = device_.AdministratorCode > 0;
            }
            // Loaded can fire more than once for the same element, so the Contains check keeps
            // each CheckBox in the list only once.
            if (!cb_ls.Contains(checkBox))
            {
                cb_ls.Add(checkBox);
            }
        }
        private void bt_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Several buttons share this handler, which tells them apart by their XAML Name.
            switch (button.Name)//加锁
            {
                case "bt_ok1":
                    sendLockPwdData(0);
                    break;
                case "bt_ok2":
                    sendLockPwdData(1);
                    break;
                case"bt_ok3":
                    sendUnlockPwdData();
                    break;
                case "bt_all":
                    IsEnabled = true;
                    cb_ls.ForEach(cb => { if (cb.IsEnabled) cb.IsChecked = true; });
                    break;
                case "bt_invert":
                    IsEnabled = true;
                    cb_ls.ForEach(cb => { if (cb.IsEnabled) cb.IsChecked = !cb.IsChecked; });
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Index 0 reads the first group of inputs (tb_lockPwd1, nb_count1, nb_runtime1) and index
        /// 1 reads the second. The index is also sent as UserID. One StruUserPWD is built and sent
        /// unchanged to every target.
        /// </summary>
        void sendLockPwdData(byte index)
        {
            StruUserPWD struPwd = new StruUserPWD();
            struPwd.UserID = index;
            if (index==0)
            {
                struPwd.PWD = Clipboard.getBytes4Str(tb_lockPwd1.Text, 6);
                struPwd.RunCount =(int)nb_count1.number;
                struPwd.RunTime =(int)nb_runtime1.number;
            }
            else if (index == 1)
            {
                struPwd.PWD = Clipboard.getBytes4Str(tb_lockPwd2.Text, 6);
                struPwd.RunCount = (int)nb_count2.number;
                struPwd.RunTime = (int)nb_runtime2.number;
            }
            cb_ls.ForEach(cb =>
            {
                if (cb.IsChecked.Value && cb.IsEnabled)
                {
                    var device = cb.DataContext as Device_Info;
                    // Rows whose MAC text contains "MAC" are skipped, as are rows with no
                    // Device_Info.
                    if (device != null && !device.MAC.Contains("MAC"))
                    {
                        UDP.sendSpecifyIP(new Struct_test.structHeader { Function_code = 0x55, Status_code = 0x01 }, struPwd, device.IP);//发送试用次数
                    }
                }
            });
        }
        /// <summary>
        /// The UserID is 254 for an administrator and 255 otherwise.
        /// </summary>
        void sendUnlockPwdData()
        {
            byte[] pwd =Clipboard.getBytes4Str(tb_decodePwd.Text,6);
            StruUserPWD struPwd = new StruUserPWD();
            if (IsAdministrator)
            {
                struPwd.UserID = 254;
            }
            else
            {
                struPwd.UserID = 255;
            }
            cb_ls.ForEach(cb =>
            {
                if (cb.IsChecked.Value && cb.IsEnabled)
                {
                    var device = cb.DataContext as Device_Info;
                    if (device != null && !device.MAC.Contains("MAC"))
                    {
                        if (IsAdministrator)
                        {
                            // An administrator sends a password derived per device by
                            // PasswordTool.getAdminPwd. Everyone else sends the single password
                            // typed in tb_decodePwd. The shared struct's PWD is overwritten before
                            // each send.
                            struPwd.PWD = PasswordTool.getAdminPwd(device);
                        }
                        else
                        {
                            struPwd.PWD = pwd;
                        }
                        UDP.sendSpecifyIP(new Struct_test.structHeader { Function_code = 0x55, Status_code = 0x01 }, struPwd, device.IP);//发送解锁密码
                    }
                }
            });
        }
        #region 密码输入限制
        /// <summary>
        /// Every byte before the first zero byte must be an ASCII digit from 0x30 to 0x39. For
        /// example, "12a" fails at 'a' (0x61), and "42" passes.
        /// </summary>
        public bool IsPWDText(string pwd)
        {
            byte[] pwd_b = Clipboard.getBytes4Str(pwd, 6);
            for (int i = 0; i < pwd_b.Length; i++)
            {
                if (pwd_b[i] == 0)
                    break;
                else if (pwd_b[i] < 0x30 || pwd_b[i] > 0x39)
                {
                    return false;
                }
            }
            return true;
        }
        private void tb_lockPwd_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true discards the typed text, so a non-digit never reaches the
            // box.
            e.Handled = !IsPWDText(e.Text);
        }
        private void TextBoxPlus_PastingEvent(object sender, DataObjectPastingEventArgs e)
        {
            // A paste with no string data is cancelled, and a string is cancelled unless IsPWDText
            // accepts it.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String data = (String)e.DataObject.GetData(typeof(System.String));
                if (IsPWDText(data))
                {

                }
                else
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }



        #endregion
    }
}
