/*
 * Shows a device table with per-device controls and pushes values coming from other windows into
 * it. InitData fills UData and binds dg_table to its UInfoDatas. The radio buttons pick a function
 * class, page load and the refresh button ask UData for data, and the find button toggles a
 * device's Location and sends it a UDP request. Changing the WindowRefreshFlag dependency property
 * is the signal to read the static MyTool.WindowTool.mWindowData and copy a mute or volume value
 * into one of four item slots of the matching row.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.Mypages
{
    public partial class UniversalControlPage : System.Windows.Controls.Page
    {
        public static readonly DependencyProperty WindowRefreshFlagProperty = DependencyProperty.Register("WindowRefreshFlag", typeof(bool), typeof(UniversalControlPage),
            new PropertyMetadata(false, new PropertyChangedCallback(WinRFlagPropertyChanged)));//当依赖属性值更改时会触发的方法

        private Variable.UniversalData UData = new Variable.UniversalData();

        public UniversalControlPage()
        {
            InitializeComponent();
        }

        public void InitData(Variable.Main_Table mTable)
        {
            UData.InitData(mTable.Main_DeivesData);
            // Setting ItemsSource to null first makes the DataGrid re-read the collection even
            // when the same instance is assigned again.
            dg_table.ItemsSource = null;
            dg_table.ItemsSource = UData.UInfoDatas;
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton mRB = sender as RadioButton;
            int id = 0;
            // The radio buttons map to class ids 0, 1 and 2, and any other name falls back to 0.
            switch (mRB.Name)
            {
                case "rb_mute": id = 0; break;
                case "rb_Delay": id = 1; break;
                case "rb_Volume": id = 2; break;
                default: break;
            }
            UData.setClassId(id);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)//触发 本页面被加载 事件时
        {
            UData.requestData();
        }

        private void RefreshClick(object sender, RoutedEventArgs e)
        {
            // The button stays disabled for the request and the MainWindow.Sleep(300) pause after
            // it.
            bt_refresh.IsEnabled = false;
            UData.requestData();
            MainWindow.Sleep(300);
            bt_refresh.IsEnabled = true;
        }
        private void FindClick(object sender, RoutedEventArgs e)
        {
            if (dg_table.SelectedIndex >= 0)
            {
                Variable.Universal_Info uIfo = dg_table.SelectedItem as Variable.Universal_Info;
                // Offline devices are skipped. Flipping Location also updates bt_find's Tag
                // through the OneWay binding set up when the row was selected.
                if (!uIfo.dInfo.Online) return;
                uIfo.dInfo.Location = !uIfo.dInfo.Location;//控制其闪烁显示
                // The request goes to the row's IP on Udp.UDP.DevicePort, and IPAddress.Parse
                // throws if dInfo.IP is not a valid address.
                Udp.UDP.sendSpecifyIP(Struct_test.Gongneng.网络设置, Struct_test.Responsed.Return, 1, Struct_test.in_out_flag.只读, 1, new System.Net.IPEndPoint(System.Net.IPAddress.Parse(uIfo.dInfo.IP), Udp.UDP.DevicePort));
            }
        }

        private void dg_table_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Variable.Universal_Info selName = dg_table.SelectedItem as Variable.Universal_Info;
            // The find button is off by default and enabled only for a selected device that
            // IsHasFind accepts. Its Tag then mirrors dInfo.Location; otherwise it is set to an
            // empty string.
            bt_find.IsEnabled = false;
            if (selName == null) return;
            bt_find.IsEnabled = MyTool.SoftwareTool.IsHasFind(selName.dInfo);
            if (bt_find.IsEnabled)
            {
                var ibind = new Binding("Location") { Source = selName.dInfo };
                ibind.Mode = BindingMode.OneWay;
                ibind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bt_find.SetBinding(Button.TagProperty, ibind);
            }
            else
            {
                bt_find.Tag = "";
            }
        }

        public bool WindowRefreshFlag
        {
            get { return (bool)GetValue(WindowRefreshFlagProperty); }
            set { SetValue(WindowRefreshFlagProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so a sender must flip the flag to
        /// signal. The payload is read from the static mWindowData, not from the property.
        /// </summary>
        private static void WinRFlagPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)//依赖属性改变时 触发
        {
            UniversalControlPage mpage = obj as UniversalControlPage;
            mpage.setWindowRefreshData();
        }
        public void setWindowRefreshData()
        {
            string id = MyTool.WindowTool.mWindowData.id;
            string name = MyTool.WindowTool.mWindowData.name;
            object data = MyTool.WindowTool.mWindowData.data;
            Variable.Universal_Info uInfo = UData.getItemInfo(id);
            // An id with no row changes nothing and skips the log line.
            if (uInfo == null) return;
            // The suffix 0–3 picks itemInfo1–4. data must be a boxed bool for mute names and a
            // boxed float for volume names, or the unboxing cast throws. Unknown names change
            // nothing but are still logged.
            switch (name)
            {
                case "GroupOutMute0": uInfo.itemInfo1.mute = (bool)data; uInfo.itemInfo1.notifyChanged((int)Variable.Universal_Item.FunctionClass.静音); break;
                case "GroupOutMute1": uInfo.itemInfo2.mute = (bool)data; uInfo.itemInfo2.notifyChanged((int)Variable.Universal_Item.FunctionClass.静音); break;
                case "GroupOutMute2": uInfo.itemInfo3.mute = (bool)data; uInfo.itemInfo3.notifyChanged((int)Variable.Universal_Item.FunctionClass.静音); break;
                case "GroupOutMute3": uInfo.itemInfo4.mute = (bool)data; uInfo.itemInfo4.notifyChanged((int)Variable.Universal_Item.FunctionClass.静音); break;
                case "GroupInVol0": uInfo.itemInfo1.vol = (float)data; uInfo.itemInfo1.notifyChanged((int)Variable.Universal_Item.FunctionClass.音量); break;
                case "GroupInVol1": uInfo.itemInfo2.vol = (float)data; uInfo.itemInfo2.notifyChanged((int)Variable.Universal_Item.FunctionClass.音量); break;
                case "GroupInVol2": uInfo.itemInfo3.vol = (float)data; uInfo.itemInfo3.notifyChanged((int)Variable.Universal_Item.FunctionClass.音量); break;
                case "GroupInVol3": uInfo.itemInfo4.vol = (float)data; uInfo.itemInfo4.notifyChanged((int)Variable.Universal_Item.FunctionClass.音量); break;
                default: break;
            }
            Console.WriteLine(id + " 窗口传递数据刷新 " + name + " --- " + data);
        }
    }
}
