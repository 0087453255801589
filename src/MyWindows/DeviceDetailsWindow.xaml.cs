// Written for the Details item of the main window's device list menu.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 设备详细信息 (只读)
    /// </summary>
    public partial class DeviceDetailsWindow : Window
    {
        public DeviceDetailsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the row's details and shows the window modally.
        /// </summary>
        public void ShowWindow(Device_Info di)
        {
            // A null device leaves the window unshown.
            if (di == null)
                return;
            addRow("Name", di.AutoName);
            addRow("Model", di.Model);
            addRow("IP", di.IP);
            addRow("MAC", di.MAC);
            addRow("Version", di.Version);
            addRow("Channels", di.TDString);
            addRow("State", di.State);
            // The bool is turned into text.
            addRow("Online", di.Online + "");
            // Blocks until the window is closed.
            ShowDialog();
        }

        void addRow(string name, string value)
        {
            // The row index is the row count before adding, so rows fill in call order with the
            // name in column 0 and the value in column 1.
            int row = gd_info.RowDefinitions.Count;
            gd_info.RowDefinitions.Add(new RowDefinition());
            Label la_name = new Label() { Content = name };
            Label la_value = new Label() { Content = value };
            Grid.SetRow(la_name, row);
            Grid.SetRow(la_value, row);
            Grid.SetColumn(la_value, 1);
            gd_info.Children.Add(la_name);
            gd_info.Children.Add(la_value);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
