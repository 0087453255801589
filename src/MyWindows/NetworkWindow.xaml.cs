// Written for the Network button of WebCodeUpdataWindow.
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 本机网卡及其 IPv4 地址, 以及 UDP 当前使用的地址
    /// </summary>
    public partial class NetworkWindow : Window
    {
        public NetworkWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds one row per IPv4 address of every adapter, so an adapter with two IPv4 addresses
        /// gives two rows and an adapter with only IPv6 addresses gives none. The grid reads each
        /// anonymous object's Name, IP, Mask and State properties.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            la_udpIP.Content = "UDP: " + UDP.getUDPIp();
            List<object> rows = new List<object>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
                {
                    if (ua.Address.AddressFamily != AddressFamily.InterNetwork)
                        continue;
                    // Adding an empty string to IPv4Mask turns a null mask into an empty cell
                    // instead of null.
                    rows.Add(new
                    {
                        ni.Name,
                        IP = ua.Address.ToString(),
                        Mask = ua.IPv4Mask + "",
                        State = ni.OperationalStatus.ToString()
                    });
                }
            }
            dg_net.ItemsSource = rows;
        }

        /// <summary>
        /// DragMove runs only while the left button is down, because it throws otherwise; pressing
        /// anywhere on the window drags it.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
