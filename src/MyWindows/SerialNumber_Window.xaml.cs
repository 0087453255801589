// Written for the serial number window of the main window (Ctrl+Alt+S).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 设备序列号 (识别码) 与运行时间列表 (QuanJu.SNumber_table)
    /// </summary>
    public partial class SerialNumber_Window : Window
    {
        public SerialNumber_Window()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            showTable();
        }

        /// <summary>
        /// Asks every listed device for its data again, then redraws after the same 100 ms wait
        /// that MainPage1's refresh uses.
        /// </summary>
        private void Button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            foreach (Device_Info di in MainWindow.main_Table.Main_DeivesData)
            {
                SerialNumber_Info sn = QuanJu.SNumber_table.getItemData(di);
                if (sn != null)
                    sn.RequestData();
            }
            MainWindow.Sleep(100);
            showTable();
        }

        void showTable()
        {
            List<object> rows = new List<object>();
            foreach (Device_Info di in MainWindow.main_Table.Main_DeivesData)
            {
                SerialNumber_Info sn = QuanJu.SNumber_table.getItemData(di);
                rows.Add(new
                {
                    Name = di.AutoName,
                    di.IP,
                    di.MAC,
                    Identifier = sn == null ? "---" : sn.Identifier,
                    RunTime = sn == null ? "---" : sn.RunTimeString
                });
            }
            dg_sn.ItemsSource = rows;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
