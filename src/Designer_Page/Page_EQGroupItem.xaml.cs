/*
 * Shows and edits one EQ group: a data grid of member devices, volume, delay, mute, phase, bypass
 * and enable controls, and an embedded EQ curve page (EQP) that draws the group's EQ data.
 * Page_Loaded makes sure an EQGroup_Table exists, then calls setBinding, which links the page's
 * dependency properties two-way to that table, so edits reach the table after a short binding
 * delay. Buttons reset, send, save and load the table's EQ data, then redraw the curves through
 * EQP.SetAll_line. Double-clicking a grid row opens the device window for that member and
 * refreshes its group data on return. The page must be hosted in a DesignerWindow, whose Smaart
 * window shares this page's SmaartTool.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using 上位机控制程序1.Designer;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Virtuals;
using static 上位机控制程序1.QuanJu;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// Page_EQGroupItem.xaml 的交互逻辑
    /// </summary>
    public partial class Page_EQGroupItem : System.Windows.Controls.Page
    {
        #region 绑定属性定义
        /// <summary>
        /// Page-side volume; setBinding binds it two-way to EQG_Table.Vol, so the slider handlers
        /// reach the table through it.
        /// </summary>
        public static readonly DependencyProperty VolProperty
           = DependencyProperty.Register(
               "Vol", typeof(double), typeof(Page_EQGroupItem),
               new UIPropertyMetadata(0.0, MyPropertyChanged));


        public static readonly DependencyProperty DelayProperty
           = DependencyProperty.Register(
               "Delay", typeof(double), typeof(Page_EQGroupItem),
               new UIPropertyMetadata(0.0, MyPropertyChanged));

        public static readonly DependencyProperty IsMuteProperty
           = DependencyProperty.Register(
               "IsMute", typeof(bool), typeof(Page_EQGroupItem),
               new UIPropertyMetadata(false, MyPropertyChanged));


        public static readonly DependencyProperty PhaseProperty
           = DependencyProperty.Register(
               "Phase", typeof(bool), typeof(Page_EQGroupItem),
               new UIPropertyMetadata(false, MyPropertyChanged));

        /// <summary>
        /// Uses plain PropertyMetadata with no callback; its value only travels through the binding
        /// to EQG_Table.CHBypass_In.
        /// </summary>
        public static readonly DependencyProperty CHBypass_InProperty
           = DependencyProperty.Register(
               "CHBypass_In", typeof(bool), typeof(Page_EQGroupItem),
               new PropertyMetadata(false));


        /// <summary>
        /// Defaults to true; the callback mirrors each change into EQG_Table.IsEnabled and the EQ
        /// frame's enabled state.
        /// </summary>
        public static readonly DependencyProperty IsEnabled_EQProperty
           = DependencyProperty.Register(
               "IsEnabled_EQ", typeof(bool), typeof(Page_EQGroupItem),
               new PropertyMetadata(true , IsEnabled_EQPropertyChanged));

        /// <summary>
        /// Source for the grid and every binding in setBinding; assign it through setEQG_Table so
        /// EQP also receives the table's EQ data.
        /// </summary>
        public EQGroup_Table EQG_Table;
        public EQ_Page EQP;
        /// <summary>
        /// Replaced on every Page_Loaded; the old instance's polylines are removed from the canvas
        /// first.
        /// </summary>
        public SmaartTool smaarttool;
        public Page_EQGroupItem()
        {
            InitializeComponent();

            // Makes the page itself the binding source for the XAML, so controls bind to Vol,
            // Delay and the other dependency properties.
            DataContext = this;

            // Created once per page, so curves drawn on its canvas persist across reloads of the
            // page.
            EQP = new EQ_Page();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can run before any table was supplied; an empty table keeps later code free
            // of null checks.
            if (EQG_Table==null)
            {
                setEQG_Table(new EQGroup_Table());
            }
            EQ_frame.Content = EQP;

            // Clearing first makes the grid reload even when groupData is the same collection
            // reference as before.
            dataGridGroup.ItemsSource = null;
            dataGridGroup.ItemsSource = EQG_Table.groupData;

            IsEnabled_EQ = EQG_Table.IsEnabled;
            // When the table has no delay, the delay box is disabled and dimmed to half opacity.
            delay_numB.IsEnabled = !EQG_Table.IsNoDelay;
            if (EQG_Table.IsNoDelay)
            {
                delay_numB.Opacity = 0.5;
            }
            else
            {
                delay_numB.Opacity = 1;
            }
            delay_numB.max = EQG_Table.getMaxDelay();

            // Must follow the null check above, because every binding captures EQG_Table as its
            // Source at this moment.
            setBinding();

            CH_bypass_reset_vis();

            // Loaded may fire again when the page is shown again; removing the previous tool's
            // lines keeps duplicate curves off the canvas.
            if (smaarttool != null)
            {
                smaarttool.remove_ploylines(EQP.canvas_line);
            }
            smaarttool = new SmaartTool(EQP.canvas_line);
            // Throws an InvalidCastException if the hosting window is not a DesignerWindow.
            DesignerWindow designerWindow = (DesignerWindow)Window.GetWindow(this);
            designerWindow.smaartwindow.smaarttool = smaarttool;
            smaarttool.polyline.Stroke = (SolidColorBrush)FindResource("Color_green");
            smaarttool.polyline_phase.Stroke = new SolidColorBrush(Colors.OrangeRed);
            // Index 0 puts the lines behind the canvas's other children; the phase line, inserted
            // second, ends up bottom-most.
            EQP.canvas_line.Children.Insert(0,smaarttool.polyline);
            EQP.canvas_line.Children.Insert(0, smaarttool.polyline_phase);
        }


        /// <summary>
        /// Hides the input bypass checkbox and reset button unless the first group entry's
        /// SGInfo.Flow equals "q"; a null or empty table leaves them hidden.
        /// </summary>
        private void CH_bypass_reset_vis()
        {
            cb_CHbypass_In.Visibility = Visibility.Hidden;
            bt_Reset_In.Visibility = Visibility.Hidden;

            if (EQG_Table == null || EQG_Table.groupData.Count < 1)
            {
                return;
            }

            if (EQG_Table.groupData[0].SGInfo.Flow == "q")
            {
                cb_CHbypass_In.Visibility = Visibility.Visible;
                bt_Reset_In.Visibility = Visibility.Visible;
            }
        }

        public double Vol
        {
            get { return (double)GetValue(VolProperty); }
            set { SetValue(VolProperty, value); }
        }

        public double Delay
        {
            get { return (double)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        public bool IsMute
        {
            get { return (bool)GetValue(IsMuteProperty); }
            set { SetValue(IsMuteProperty, value); }
        }

        public bool Phase
        {
            get { return (bool)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }

        public bool CHBypass_In
        {
            get { return (bool)GetValue(CHBypass_InProperty); }
            set { SetValue(CHBypass_InProperty, value); }
        }

        /// <summary>
        /// Every case ends in break with no action; Vol, Delay, IsMute and Phase reach EQG_Table
        /// only through the bindings made in setBinding.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Vol":
                    break;
                case "Delay":
                    break;
                case "IsMute":
                    break;
                case "Phase":
                    break;
                default:
                    break;
            }
        }

        public bool IsEnabled_EQ
        {
            get { return (bool)GetValue(IsEnabled_EQProperty); }
            set { SetValue(IsEnabled_EQProperty, value); }
        }

        /// <summary>
        /// Also runs when the binding pushes a value in from EQG_Table, and assumes EQG_Table is
        /// already set.
        /// </summary>
        private static void IsEnabled_EQPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var tabforView = obj as Page_EQGroupItem;

            // The loading tip is shown around the table update and closed right after it.
            LoadingWindow_Dot window = new LoadingWindow_Dot();
            window.showLoadTip_sending();

            tabforView.EQG_Table.IsEnabled = tabforView.IsEnabled_EQ;
            tabforView.EQ_frame.IsEnabled = tabforView.IsEnabled_EQ;

            window.closeLoadTip();
        }
        #endregion


        #region tabIndex
        /// <summary>
        /// WPF runs the callback only on a real change, so the default 0 triggers no view switch
        /// until tabIndex is set to another value.
        /// </summary>
        public static readonly DependencyProperty tabIndexProperty
           = DependencyProperty.Register(
               "tabIndex", typeof(int), typeof(Page_EQGroupItem),
               new UIPropertyMetadata(0, tabIndexPropertyChanged));

        public int tabIndex
        {
            get { return (int)GetValue(tabIndexProperty); }
            set { SetValue(tabIndexProperty, value); }
        }

        private static void tabIndexPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var tabforView = obj as Page_EQGroupItem;

            tabforView.changeDisplayView();
        }

        /// <summary>
        /// Tab 0 shows the control grid and hides the device list; tab 1 does the reverse; any
        /// other value leaves both as they are.
        /// </summary>
        private void changeDisplayView()
        {
            switch (tabIndex)
            {
                case 0:
                    grid_control.Visibility = Visibility.Visible;
                    dataGridGroup.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    grid_control.Visibility = Visibility.Hidden;
                    dataGridGroup.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }
        #endregion
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Each button's Tag selects the action; a button without a Tag throws on ToString.
            switch (button.Tag.ToString())
            {
                case "reset":
                    // Reads the prompt from the first merged resource dictionary directly, not
                    // through FindResource as the other cases do.
                    ResourceDictionary resourceDictionary = System.Windows.Application.Current.Resources.MergedDictionaries[0];
                    string tip = (string)resourceDictionary["tip_to_reset"];
                    if (!MainWindow.Show_isokWindow(tip))
                    {
                        break;
                    }

                    EQG_Table.resetEQDataView();

                    // The table's data changed underneath EQP, so the curves are redrawn.
                    EQP.SetAll_line();

                    // A reset leaves EQ enabled, which also runs IsEnabled_EQPropertyChanged if it
                    // was off.
                    IsEnabled_EQ = true;

                    break;
                case "sync":
                    if (!MainWindow.Show_isokWindow((string)FindResource("tip_to_sendGroupEQ")))
                    {
                        break;
                    }

                    LoadingWindow_Dot loadingWindow = new LoadingWindow_Dot();
                    loadingWindow.showLoadTip_sending();

                    // The loading tip stays open until sendEQData returns.
                    EQG_Table.sendEQData();

                    loadingWindow.closeLoadTip();
                    break;
                case "save":
                    SaveEQData();
                    break;
                case "open":
                    OpenEQData();
                    break;
                case "input_reset":
                    if (!MainWindow.Show_isokWindow((string)FindResource("tip_to_reset")))
                    {
                        break;
                    }
                    // Unlike "reset", this asks the table to send an input reset rather than reset
                    // its data view, then redraws and re-enables the same way.
                    EQG_Table.sendReset_In();

                    EQP.SetAll_line();

                    IsEnabled_EQ = true;
                    break;
                default:
                    break;
            }
        }


        private void OpenEQData()
        {
            // A null result, for example when no file is chosen, leaves the table and curves
            // unchanged.
            byte[] data = Clipboard.Opendata_Stream("(*.eq8)|*.eq8");
            if (data == null)
            {
                return;
            }
            EQG_Table.setEQData(data);

            EQP.SetAll_line();
        }

        private void SaveEQData()
        {
            byte[] eqdata = EQG_Table.getEQData();
            // Writes the table's bytes with the "eq8" extension, the same filter OpenEQData reads.
            Clipboard.Savedata_Stream(eqdata, "eq8", "(*.eq8)|*.eq8");
        }


        #region Vol控制

        private void slider_vol_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;

            // Above -20 the wheel moves 0.1 per notch; at -20 or below it moves 1.
            double step = 1;
            if (slider.Value > -20)
            {
                step = 0.1;
            }
            else
            {
                step = 1;
            }

            // e.Delta / 120 is integer division: one notch (120) at -10 gives -10 + 1 * 0.1 =
            // -9.9, one notch down at -25 gives -26, and a partial delta of 60 gives 0, so the
            // value does not move.
            double NewV = slider.Value + e.Delta / 120 * step;
            if (NewV < slider.Minimum)
            {
                NewV = slider.Minimum;
            }

            if (NewV > slider.Maximum)
            {
                NewV = slider.Maximum;
            }

            // Rounding after the clamp keeps the value on one decimal place, so repeated 0.1 steps
            // do not build up floating-point error.
            NewV = Math.Round(NewV, 1);

            slider.Value = NewV;

            // Marking the event handled stops the wheel from also scrolling the surrounding
            // container.
            e.Handled = true;
        }

        private void slider_vol_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            // Vol is assigned, rounded to one decimal, only while the slider is above -20; the
            // tick frequency is 0.1 there and 1 at or below -20.
            if (slider.Value > -20)
            {
                Vol = Math.Round(slider.Value, 1);
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }
        }

        #endregion

        private void setBinding()
        {
            // The delay box edits the page's Delay immediately; the page's Delay then reaches the
            // table through the delayed binding below.
            Binding myBinding_delay = new Binding("Delay");
            myBinding_delay.Source = this;
            myBinding_delay.Mode = BindingMode.TwoWay;
            myBinding_delay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay_numB.SetBinding(NumericBox.numberProperty, myBinding_delay);

            Binding myBinding_vol = new Binding("Vol");
            myBinding_vol.Source = EQG_Table;
            myBinding_vol.Mode = BindingMode.TwoWay;
            // With a Delay of 500, the table is updated 500 ms after the value stops changing, so
            // a drag or a run of wheel steps writes fewer intermediate values.
            myBinding_vol.Delay = 500;
            myBinding_vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(VolProperty, myBinding_vol);

            Binding myBinding_delay1 = new Binding("Delay");
            myBinding_delay1.Source = EQG_Table;
            myBinding_delay1.Mode = BindingMode.TwoWay;
            myBinding_delay1.Delay = 500;
            myBinding_delay1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(DelayProperty, myBinding_delay1);

            Binding myBinding_Phase = new Binding("Phase");
            myBinding_Phase.Source = EQG_Table;
            myBinding_Phase.Mode = BindingMode.TwoWay;
            myBinding_Phase.Delay = 100;
            myBinding_Phase.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(PhaseProperty, myBinding_Phase);

            // The table property is named Mute while the page property is IsMute.
            Binding myBinding_Mute= new Binding("Mute");
            myBinding_Mute.Source = EQG_Table;
            myBinding_Mute.Mode = BindingMode.TwoWay;
            myBinding_Mute.Delay = 100;
            myBinding_Mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(IsMuteProperty, myBinding_Mute);

            Binding myBinding_CHBypass_In = new Binding("CHBypass_In");
            myBinding_CHBypass_In.Source = EQG_Table;
            myBinding_CHBypass_In.Mode = BindingMode.TwoWay;
            myBinding_CHBypass_In.Delay = 100;
            myBinding_CHBypass_In.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(CHBypass_InProperty, myBinding_CHBypass_In);

            // Binding IsEnabled_EQ to the table fires IsEnabled_EQPropertyChanged whenever the
            // table's IsEnabled value differs.
            Binding myBinding_IsEnabled_EQ = new Binding("IsEnabled");
            myBinding_IsEnabled_EQ.Source = EQG_Table;
            myBinding_IsEnabled_EQ.Mode = BindingMode.TwoWay;
            myBinding_IsEnabled_EQ.Delay = 100;
            myBinding_IsEnabled_EQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(IsEnabled_EQProperty, myBinding_IsEnabled_EQ); 
        }
        public void setEQG_Table(Variable.EQGroup_Table table)
        {
            EQG_Table = table;
            // EQP draws from the table's EQData, so replacing the table without this call would
            // leave stale curves.
            EQP.SetEQData(EQG_Table.EQData);
        }

        private void dataRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button double-click on a row opens the device window.
            if (e.LeftButton.Equals(MouseButtonState.Pressed))
            {
                DataGridRow _datagridrow = sender as DataGridRow;

                EQGroup_Info eQG_Info = (EQGroup_Info)_datagridrow.DataContext;

                // Looks up the row's device by MAC; an unknown MAC ends the handler without any
                // message.
                Device_Info device_info = MainWindow.main_Table.getDeiveInfo_MAC(eQG_Info.SGInfo.MAC);
                if (device_info==null)
                {
                    return;
                }

                // Sets the global channel count before setBasicDevice runs.
                TongDaoNum = device_info.InputTD;

                setBasicDevice(device_info);

                // A device reporting fewer than one input or output channel is not opened.
                if (device_info.InputTD<1 || device_info.OutputTD<1)
                {
                    return;
                }

                // With TestFalge set, the connection is marked as up in "Demo" mode and demo data
                // loaded, so the branch below runs without hardware.
                if (TestFalge)
                {
                    Basic1.ConnectionState = true;
                    Basic1.ScenarioModeName = "Demo";
                    DemoData.setDemo();
                }

                VirtualTool.InitVirtualDevice(device_info);
                if (Basic1.ConnectionState)
                {
                    // Devices whose V_num is above 0x76 get a "Not_compatible" message and are not
                    // opened.
                    if (device_info.V_num>0x76)
                    {
                        MainWindow.TipMessage(1, (string)FindResource("Not_compatible"));
                        return;
                    }

                    GroupTool.initDeviceGrouped(device_info);

                    // The page is disabled and its window hidden while the device window runs as a
                    // modal dialog; ShowDialog blocks until that window closes.
                    IsEnabled = false;
                    UDP.intoCW(true, device_info.IP);
                    MainWindow.cw.setCH(); 
                    Window.GetWindow(this).Hide();

                    MainWindow.cw.ShowDialog();
                    // After the device window closes the order is reversed: re-enable, call
                    // UDP.intoCW with false, request fresh group data, then show the designer
                    // window again as a dialog.
                    this.IsEnabled = true;
                    UDP.intoCW(false, device_info.IP);
                    this.InitDeviceData(device_info.MAC);
                    Window.GetWindow(this).ShowDialog();
                }
                else
                {
                    string message_notconnect = (string)FindResource("No_connection");
                    MainWindow.TipMessage(1, message_notconnect);
                }
            }
        }


        #region InitDevice数据
        public void InitDeviceData(string mac)
        {
            // BeginInvoke queues the refresh on the dispatcher, so it runs after the current
            // handler returns; a null GroupTables or an unknown MAC does nothing.
            this.Dispatcher.BeginInvoke(new Action(() => {

                if (DesignerWindow.GroupTables == null)
                {
                    return;
                }
                DeviceGroup_Info groupInfo = DesignerWindow.GroupTables.getDeviceGroup_Info(mac);
                if (groupInfo != null)
                {
                    groupInfo.requestGroupData();
                }
            }));
        }

        #endregion

        private void dataGridGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every selection is cleared immediately, so grid rows never stay highlighted.
            dataGridGroup.UnselectAllCells();
        }

        private void bt_smaart_Click(object sender, RoutedEventArgs e)
        {
            // The toggle shows the DesignerWindow's shared Smaart window when checked and hides it
            // when unchecked.
            if (bt_Smaart.IsChecked==true)
            {
                DesignerWindow designerWindow = (DesignerWindow)Window.GetWindow(this);
                designerWindow.smaartwindow.Show();
            }
            else
            {
                DesignerWindow designerWindow = (DesignerWindow)Window.GetWindow(this);
                designerWindow.smaartwindow.Visibility = Visibility.Hidden;
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Resets the toggle so it starts unchecked the next time the page loads.
            bt_Smaart.IsChecked = false;
        }

    }
}
