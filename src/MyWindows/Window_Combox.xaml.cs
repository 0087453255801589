using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Windows;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_Combox.xaml 的交互逻辑
    /// </summary>
    public partial class Window_Combox : Window
    {
        public Window_Combox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets the user pick one entry of items, starting at index. Returns the picked index on
        /// OK and index itself on cancel, so the caller sees no change.
        /// </summary>
        public int showComboxW(string title, int index, List<int> items)
        {
            foreach (int item in items)
                cb_items.Items.Add(item);
            cb_items.SelectedIndex = index;
            if (showW(title) && cb_items.SelectedIndex >= 0)
                return cb_items.SelectedIndex;
            return index;
        }

        /// <summary>
        /// Lets the user pick the PC's serial port for RS485 and opens UDP.Rs485.serialPort on it
        /// at the current RS485 baud rate; the main window's RS485 address item shows while it is
        /// open. Cancel leaves the port as it is.
        /// </summary>
        public void showPort(string title)
        {
            foreach (string name in SerialPort.GetPortNames())
                cb_items.Items.Add(name);
            if (Udp.UDP.Rs485.serialPort != null)
                cb_items.SelectedItem = Udp.UDP.Rs485.serialPort.PortName;
            if (cb_items.SelectedIndex < 0 && cb_items.Items.Count > 0)
                cb_items.SelectedIndex = 0;
            if (!showW(title) || cb_items.SelectedItem == null)
                return;
            try
            {
                if (Udp.UDP.Rs485.serialPort == null)
                    Udp.UDP.Rs485.serialPort = new SerialPort();
                if (Udp.UDP.Rs485.serialPort.IsOpen)
                {
                    Udp.UDP.Rs485.serialPort.Close();
                    MainWindow.add_RSWindow(false);
                }
                Udp.UDP.Rs485.serialPort.PortName = (string)cb_items.SelectedItem;
                Udp.UDP.Rs485.serialPort.BaudRate = Udp.UDP.Rs485.BaudRates[Udp.UDP.Rs485.BaudRate_Index];
                Udp.UDP.Rs485.serialPort.Open();
                MainWindow.add_RSWindow(true);
                MainWindow.TipMessage(2, (string)FindResource("successfully"));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                // The port is missing or taken by another program.
                MainWindow.TipMessage(1, (string)FindResource("failure"));
            }
        }

        private bool showW(string title)
        {
            la_title.Content = title;
            if (Owner == null)
                MainWindow.setOwner(this);
            WindowStartupLocation = Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            return ShowDialog() == true;
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
