// Written for the NWare server settings window of the main window.
using System.Net;
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// NWare 服务器设置: 服务器 IP, 端口, 状态发送间隔 (VALLALOR_TCPclient)
    /// </summary>
    public partial class NwareServer_Window : Window
    {
        public NwareServer_Window()
        {
            InitializeComponent();
            la_localIP.Content = VALLALOR_TCPclient.Local_ip + "";
            tb_IP.Text = VALLALOR_TCPclient.Server_ip + "";
            tb_port.Text = VALLALOR_TCPclient.Server_port + "";
            tb_time.Text = VALLALOR_TCPclient.intervalTime + "";
        }

        /// <summary>
        /// The port range is the one setPort accepts (1001 to 59999). setServer saves the values
        /// and reconnects when the address or port changed.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            IPAddress ip;
            int port;
            float ms;
            if (!IPAddress.TryParse(tb_IP.Text.Trim(), out ip) || !int.TryParse(tb_port.Text.Trim(), out port)
                || port <= 1000 || port >= 60000 || !float.TryParse(tb_time.Text.Trim(), out ms) || ms <= 0)
            {
                MainWindow.TipMessage(1, (string)FindResource("Invalid_Inputs"));
                return;
            }
            VALLALOR_TCPclient.setServer(null, ip, port, ms);
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
