/*
 * Loads a .bin file and sends it to a typed IP address, either with a packet-by-packet UDP
 * exchange or as one TCP stream to port 45456. The UDP path sends the name first. A worker thread
 * then waits for the device's acknowledgment before each step. Step 0 sends the packet count and
 * last-packet length, and later steps send 4096-byte slices. The device can move the current step
 * through Udp.UDP.retryStep and isRetry, and a retryStep of -1 ends the transfer.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Wifi_Window.xaml 的交互逻辑
    /// </summary>
    public partial class Wifi_Window : Window
    {
        /// <summary>
        /// Whole file contents; null until a file loads, and both send buttons return while it is
        /// null.
        /// </summary>
        public byte[] bs = null;
        public string name;
        public Wifi_Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (bs == null)
            {
                return;
            }
            string str_ip = this.tx_IP.Text;
            IPAddress address;
            if (!IPAddress.TryParse(str_ip, out address)){
                return;
            }
            Udp.UDP.setSendIP(str_ip);
            this.IsEnabled = false;
            this.sl_Pr.Visibility = Visibility.Visible;
            // Resetting the flags before sendName makes the worker wait for a new acknowledgment
            // rather than one left from an earlier transfer.
            Udp.UDP.isUpdateSend = false;
            Udp.UDP.retryStep = 0;
            sendName();
            new System.Threading.Thread(()=>{
                int pack_step = 0;
                int pack_8k_Lenth = 4096;
                // Example: 10000 bytes gives 10000 / 4096 + 1 = 3 packets, the last carrying 10000
                // % 4096 = 1808 bytes.
                int maxPack_Count = (int)bs.Length / pack_8k_Lenth + 1;
                int LastPack_lenth = (int)bs.Length % pack_8k_Lenth;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.sl_Pr.Maximum = maxPack_Count;
                }));
                int j = 0;
                bool isComplete = false;
                while (true)
                {
                    // j counts consecutive idle polls of 10 ms, so about 5 seconds without a
                    // matching acknowledgment ends the transfer as failed.
                    if (j > 500 || Udp.UDP.retryStep == -1)
                    {
                        break;
                    }
                    // A retry request moves the sender back, or forward, to the step the device
                    // asks for.
                    if (Udp.UDP.isRetry)
                    {
                        pack_step = Udp.UDP.retryStep;
                        Udp.UDP.isRetry = false;
                    }
                    // A step runs only when the device has signalled isUpdateSend and retryStep
                    // equals the step about to be sent.
                    if (!Udp.UDP.isUpdateSend || pack_step != Udp.UDP.retryStep)
                    {
                        j++;
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    j = 0;
                    Udp.UDP.isUpdateSend = false;
                    // Step 0 sends the length message instead of data and sets retryStep to 1, so
                    // the next acknowledgment must be for packet 1.
                    if (pack_step == 0)
                    {
                        pack_step++;
                        Udp.UDP.retryStep = pack_step;
                        sendLenth(maxPack_Count, LastPack_lenth);
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    int thispack_lenth = pack_8k_Lenth;
                    if (pack_step == maxPack_Count)
                    {
                        thispack_lenth = LastPack_lenth;
                    }
                    // This local bs shadows the field; the slice is taken from this.bs at offset
                    // (pack_step - 1) * 4096.
                    byte[] bs = Udp.UDP_tool.byteCut(this.bs, (pack_step - 1) * pack_8k_Lenth, thispack_lenth);
                    Udp.UDP.isSendSuccess = false;
                    Udp.UDP.SendWifiBinFile(bs, pack_step);
                    this.Dispatcher.Invoke(new Action(() =>
                      {
                          this.sl_Pr.Value = pack_step;
                      }));
                    pack_step++;
                    // Passing the last packet marks the transfer complete; every other exit
                    // reports failure.
                    if (pack_step == maxPack_Count+1)
                    {
                        isComplete = true;
                        break;
                    }
                }
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        MainWindow.TipMessage(isComplete ? 0 : 1, isComplete ? "发送完成" : "发送失败");
                        this.IsEnabled = true;
                        this.sl_Pr.Visibility = Visibility.Hidden;
                    }));
            }).Start();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Filter = "(*.bin)|*.bin";     //只允许选择该类型文件
            if (openFile.ShowDialog() == true)  //如果选择了文件
            {
                try     //读取并保存文件
                {
                    string filename = openFile.FileName;
                    // The bytes are read through the reader's base stream, so the text encoding
                    // plays no part in the result.
                    using (StreamReader streader = new StreamReader(filename, System.Text.Encoding.Default))
                    {
                        BinaryReader br = new BinaryReader(streader.BaseStream);
                        this.bs = br.ReadBytes((int)(streader.BaseStream.Length));
                        br.Close();
                        streader.Close();
                        // The display name is SafeFileName up to its first dot, e.g. "fw.v2.bin"
                        // gives "fw". With no dot, Substring throws and the empty catch leaves bs
                        // set but the name unchanged.
                        name = openFile.SafeFileName.Substring(0, openFile.SafeFileName.IndexOf("."));
                        this.la_name.Content = this.name;
                    }
                }
                catch
                {
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.sl_Pr.Visibility = Visibility.Hidden;
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            if (bs == null)
            {
                return;
            }
            string ip = this.tx_IP.Text;
            IPEndPoint iep;
            IPAddress address;
            if (IPAddress.TryParse(ip, out address))
            {
                iep = new IPEndPoint(IPAddress.Parse(ip), 45456);

            }
            else {
                return;
            }


            try
            {
                // Binds the local end to Udp.UDP.getUDPIp() on port 45456 and connects to the same
                // port on the target. Any exception from the bind, connect or write shows the
                // failure tip.
                using (TcpClient client = new TcpClient(new IPEndPoint(IPAddress.Parse(Udp.UDP.getUDPIp()), 45456)))     //本地创建一个TCPclient连接
                {
                    client.Connect(iep);    //尝试连接主机的45456端口
                    client.GetStream().Write(bs, 0, bs.Length);     //发送文件字节码
                }
            }
            catch (Exception)
            {
                MainWindow.TipMessage(1, "发送失败");
            }
        }
        /// <summary>
        /// Sends the packet count and last-packet length as 16-bit fields in a request with the
        /// WifiCODE_Length function code.
        /// </summary>
        public void sendLenth(int maxPack_Count, int LastPack_lenth)
        {
            Struct_test.structHeader hea;
            hea = new Struct_test.structHeader();
            hea.Status_code = (byte)UDPstateCode.REOUEST;
            hea.Function_code = (byte)Udp.UDP_CommunitionId.WifiCODE_Length;
            Struct_test.Receive_zhenma udata;
            udata = new Struct_test.Receive_zhenma();
            udata.re_zhenma_lastbyt_lenth = (short)LastPack_lenth;
            udata.re_zhenma_max_length = (short)maxPack_Count;
            Udp.UDP.send(hea, udata);
        }
        public void sendName()
        {
            Struct_test.structHeader hea;
            hea = new Struct_test.structHeader();
            hea.Status_code = (byte)UDPstateCode.REOUEST;
            hea.Function_code = (byte)Udp.UDP_CommunitionId.WifiCODE_Name;
            // The name travels as its Encoding.Default bytes with no length field or terminator
            // added.
            byte[] buff = Encoding.Default.GetBytes(name);
            Udp.UDP.send(hea, buff);
        }
    }
}
