/*
 * Keeps one TCP connection from this program to a configurable server, which it uses to report the
 * state of monitored devices and to take a few text commands. init_TCPclient connects once and
 * then starts two endless threads: juge_connenct checks the link about every second and calls
 * setConnect again, and sendNware10s pushes the full status of each linked Nware_IP on a timer.
 * setConnect starts the receive thread, which hands each CR LF terminated read to setReceiveData.
 * The setters that change the server clear isConnect; that ends the receive thread and makes the
 * monitor reconnect. Device state arrives through Nware_monitor and Nware_ChState_Monitor, and
 * each Nware_IP setter sends a controlSet line only when its value changes.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Threading;
using System.Net.NetworkInformation;
using 上位机控制程序1.Variable;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// All members are static, so there is one connection per process, and the connection fields
    /// below are shared by every thread started here.
    /// </summary>
    class VALLALOR_TCPclient
    {
        /// <summary>
        /// TCP通讯的数据发送间隔（<s）
        /// </summary>
        public static float intervalTime = 10;
        /// <summary>
        /// 内网监控设备可连通通讯的字符串（Nware）
        /// Adding or deleting replaces the list, so the report and monitor threads can iterate it.
        /// </summary>
        public static List<Nware_IP> Nware_IPs = new List<Nware_IP>();
        public const int Link = 0;
        public const int Fault = 1;
        public const int Power = 2;
        /// <summary>
        /// Line terminator: send appends it when it is missing, every status string ends with it,
        /// and receive only handles reads that end with it.
        /// </summary>
        public const string Enter = "\r\n";
        /// <summary>
        /// TCP客户端对象
        /// </summary>
        static TcpClient tcpClient;
        /// <summary>
        /// 本地终节点对象（端口、IP）
        /// </summary>
        static IPEndPoint Local_IPE;
        /// <summary>
        /// 接收内网控制字符串的线程
        /// </summary>
        static Thread Receive_Thread = null;
        /// <summary>
        /// 发送 内网设备的连接状态字符串的线程
        /// </summary>
        static Thread Nware_BThread = null;
        /// <summary>
        /// TCP连接后的网络流
        /// </summary>
        static NetworkStream TcpStream;
        /// <summary>
        /// 远程服务器监听端口
        /// </summary>
        public static int Server_port = 1632;
        /// <summary>
        /// 远程服务器IP地址
        /// </summary>
        public static IPAddress Server_ip;
        /// <summary>
        /// 本地IP地址
        /// </summary>
        public static IPAddress Local_ip;
        /// <summary>
        /// 连网线程的引用变量
        /// </summary>
        private static ThreadStart tg;
        /// <summary>
        /// Counts consecutive failed setConnect attempts and is reset to 0 on success.
        /// juge_connenct closes the old stream only while it is 0, and receive keeps looping only
        /// while it stays at or below 1800.
        /// </summary>
        private static int connect_Count = 0;
        /// <summary>
        /// True after a successful connect. Failures clear it, and so do setPort, setTcp_IP and
        /// setServer to force a reconnect; send and Nware_monitor check it before doing anything.
        /// </summary>
        private static bool isConnect = false;
        /// <summary>
        /// Set only when the startup thread in init_TCPclient gets through all its steps without
        /// throwing.
        /// </summary>
        public static bool isInit = false;

        /// <summary>
        /// 初始化TCP连接，连接到服务器IP及端口
        /// </summary>
        public static void init_TCPclient()
        {
            // Startup runs on its own thread so the caller does not block on the connect. Any
            // exception skips the remaining steps, including starting the monitor and report
            // threads, and leaves isInit false.
            Thread t1 = new Thread(new ThreadStart(() =>
            {
                try
                {
                    Local_IPE = UDP.getLocalIp();
                    Local_ip = UDP.getLocalIp().Address;
                    // Server_ip may already be set by ReadConfig or setServer; while it is still
                    // null, the server is taken to be at this machine's own address.
                    if (Server_ip == null)
                        Server_ip = UDP.getLocalIp().Address;
                    // The first connect may fail without harm, because juge_connenct, started
                    // next, retries every second.
                    setConnect();
                    new Thread(new ThreadStart(juge_connenct)).Start();//开启判断TCP是否连接上的线程
                    Nware_BThread = new Thread(new ThreadStart(sendNware10s));//开启发送内网设备连接状态字符串的线程
                    Nware_BThread.Start();
                    isInit = true;
                }
                catch (Exception)
                {
                }
            }));
            t1.Start();
        }

        /// <summary>
        /// Picks a local port, binds a new TcpClient to Local_ip on that port and connects. On
        /// success it sets isConnect, replaces the receive thread and zeroes connect_Count. Any
        /// failure clears isConnect and adds one to connect_Count.
        /// </summary>
        public static void setConnect()
        {
            try
            {
                //设置本地IP
                int sendport = 45454;
                //测试2000个本地端口
                for (int i = 0; i < 2000; i++)
                {
                    // The search takes the first port from 45454 up that PortIsWait does not
                    // report. Example: if 45454 is in CloseWait and 45455 is not, 45455 is used.
                    // If all 2000 are reported, sendport is left at the last one tried, 47453.
                    sendport = i + 45454;
                    if (!PortIsWait(sendport)) break;
                }
                Local_IPE.Port = sendport;//设置本地端口
                Local_IPE.Address = Local_ip;//设置本地IP地址
                //连接远程连接
                tcpClient = new TcpClient(Local_IPE);
                // The client is already bound to Local_IPE at this point, which is why a free
                // local port is searched for first; a failed bind or connect goes to the catch.
                tcpClient.Connect(Server_ip, Server_port);//连接服务器IP及端口
                TcpStream = tcpClient.GetStream();
                isConnect = true;
                if (Receive_Thread != null) Receive_Thread.Abort();//终止原接收线程
                Receive_Thread = new Thread(new ThreadStart(receive));
                Receive_Thread.Start();//开启接收线程
                connect_Count = 0;
            }
            catch (Exception)
            {
                isConnect = false;
                connect_Count++;
            }

        }
        /// <summary>
        /// 发送字符串
        /// </summary>
        /// <param name="str">要发送的字符串</param>
        public static void send(string str)
        {
            // Nothing is sent while disconnected, and the text is dropped rather than queued.
            // Write errors are swallowed and do not clear isConnect; the IsOnline check in
            // juge_connenct is what notices a broken link.
            if (isConnect)
            {
                if (!str.EndsWith(Enter))
                    str += Enter;

                // receive decodes with the same Encoding.Default, so text this program sends and
                // reads uses one encoding.
                byte[] data = System.Text.Encoding.Default.GetBytes(str);
                try
                {
                    TcpStream.Write(data, 0, data.Length);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// 接收函数
        /// </summary>
        private static void receive()
        {
            // The loop ends when isConnect is cleared, when the server closes the stream, or when
            // connect_Count rises above 1800.
            while (connect_Count <= 1800)
            {
                try
                {
                    if (!isConnect) break;
                    Byte[] pRaw = new Byte[1024];
                    int catch_num = TcpStream.Read(pRaw, 0, 1024);
                    // A zero-byte read, when the server closes, ends the loop. The reconnect loop
                    // then starts a new receive thread once it connects again.
                    if (catch_num == 0) break;
                    // Each read is handled as one whole message. It must end with CR LF; those two
                    // bytes and any trailing NUL characters are stripped. Example: the bytes of
                    // "Name\r\n" give "Name". A read that does not end in CR LF is discarded, not
                    // kept for the next read.
                    if (catch_num >= 2 && pRaw[catch_num - 1] == '\n' && pRaw[catch_num - 2] == '\r')
                    {
                        string str = System.Text.Encoding.Default.GetString(pRaw, 0, catch_num - 2).TrimEnd('\0');
                        setReceiveData(str);//根据接收的指令设置本系统的参数
                    }
                }
                catch (Exception)
                {
                    // Clearing isConnect makes the next pass of the loop break, and juge_connenct
                    // then reconnects.
                    isConnect = false;
                }
            }
        }
        /// <summary>
        /// 根据接受的字符串设置内网控制的参数
        /// </summary>
        /// <param name="message">指令字符串（“Mode:字符串指令”）</param>
        public static void setReceiveData(string message)
        {
            // mode is the text before the first colon and data the text after it. Example:
            // "ServerPortSet:2000" gives mode "ServerPortSet" and data "2000". Without a colon
            // IndexOf returns -1, so mode and data are both the whole message; that is how "Name"
            // and "Password" match. A colon at index 0 leaves mode as the whole message.
            string mode = message;
            if (message.IndexOf(":") > 0)
                mode = message.Remove(message.IndexOf(":"));
            string data = message.Substring(message.IndexOf(":") + 1, message.Length - message.IndexOf(":") - 1);
            // Unknown modes are ignored without a reply. Of the handlers, only DeleteIP and
            // IntervalTimeSet report failure back to the server.
            switch (mode)
            {
                case "Name":
                    send("defaultuser");
                    break;
                case "Password":
                    send("Disallow");
                    break;
                case "ServerIPSet":
                    setTcp_IP(data);
                    break;
                case "ServerPortSet":
                    setPort(data);
                    break;
                case "IntervalTimeSet":
                    setIntervalTime(data);
                    break;
                case "AddNewIP":
                    Add_deviceIP(data);
                    break;
                case "DeleteIP":
                    Delete_deviceIP(data);
                    break;
            }
        }
        /// <summary>
        /// 判断TCP连接是否在线，断开则重新连接
        /// </summary>
        private static void juge_connenct()
        {
            while (true)
            {
                Thread.Sleep(1000);
                // Runs about every second. tcpClient is null, or already closed, when setConnect
                // could not create or bind a new client; IsOnline then reports offline.
                if (!IsOnline(tcpClient) || !isConnect)//检查连接状态
                {
                    // TcpStream is closed only on the first retry after a working connection.
                    // While attempts keep failing, connect_Count is above 0 and that stream was
                    // already closed. If the very first connect failed, the count is already 1, so
                    // the stream that was never opened is not touched.
                    if (connect_Count == 0) TcpStream.Close();
                    tcpClient?.Close();//关闭连接
                    // A failed attempt only raises connect_Count, and the loop tries again a
                    // second later with no upper limit.
                    setConnect();//重新建立连接
                }
            }
        }

        /// <summary>
        /// Each round sends the full status of every entry whose Link is 1, with 10 ms between
        /// entries, and then sleeps intervalTime seconds: 10 gives 10000 ms and 0.1 gives 100 ms. A
        /// new intervalTime is used from the next sleep on, and send drops everything while
        /// disconnected.
        /// </summary>
        private static void sendNware10s()
        {
            while (true)
            {
                // foreach reads Nware_IPs once per round, so an entry added or removed during a
                // round shows up in the next round.
                foreach (Nware_IP ni in Nware_IPs)
                {
                    if (ni.Link == 1)
                    {
                        send(ni.getAllStr());
                        Thread.Sleep(10);
                    }
                }
                Thread.Sleep((int)(intervalTime * 1000));
            }
        }

        /// <summary>
        /// Text that is not an integer is ignored without a reply.
        /// </summary>
        private static void setPort(string str)
        {
            int port = 0;
            if (int.TryParse(str, out port))
            {
                setPort(port);
            }
        }
        public static void setPort(int port)
        {
            // Only 1001 to 59999 is accepted; the bounds themselves are rejected. Clearing
            // isConnect makes juge_connenct reconnect to the new port within about a second. The
            // value is not written to the config here; only setServer does that.
            if (port > 1000 && port < 60000)
            {
                Server_port = port;
                isConnect = false;
            }
        }
        public static void setTcp_IP(string str)
        {
            // A text that is no address leaves Server_ip as it was.
            if (IPAddress.TryParse(str, out IPAddress ip))
            {
                Server_ip = ip;
                // Forces a reconnect to the new address, as setPort does for the port.
                isConnect = false;
            }
        }

        /// <summary>
        /// restart is decided before the fields are overwritten, by comparing the new values with
        /// the current ones. A null LocalIP keeps Local_ip, but IP must not be null because Equals
        /// is called on it. intervalTime and the config are updated on every call, while the
        /// connection is dropped only when an address or the port changed. A new Local_ip takes
        /// effect when setConnect next fills Local_IPE.
        /// </summary>
        public static void setServer(IPAddress LocalIP, IPAddress IP, int port, float ms)
        {
            bool restart = false;
            if ((LocalIP != null && !LocalIP.Equals(Local_ip)) || !IP.Equals(Server_ip) || port != Server_port)
            {
                restart = true;
            }
            Server_ip = IP;
            Server_port = port;
            if (LocalIP != null)
                Local_ip = LocalIP;
            intervalTime = ms;
            if (restart)
                isConnect = false;
            WriteConfig();
        }
        /// <summary>
        /// Adds an entry for a device IP named by the server, at most once per IP. If the program's
        /// device table holds that IP and the device is online, the entry's link line is sent at
        /// once. The search stops at the first table row with that IP.
        /// </summary>
        private static void Add_deviceIP(string str)
        {
            if (!Nware_IPsContainsIP(str))
            {
                Nware_IP ni = new Nware_IP();
                ni.IP = str;
                Nware_IPs = new List<Nware_IP>(Nware_IPs) { ni };
                foreach (Device_Info dif in MainWindow.main_Table.Main_DeivesData)
                {
                    if (dif.IP.Equals(str))
                    {
                        if (dif.Online)
                        {
                            send(ni.getLinkStr());
                        }
                        else
                        {
                            ni.setLink(0);
                        }
                        return;
                    }
                }
                ni.setLink(0);
            }
        }

        /// <summary>
        /// Works like Add_deviceIP but sends nothing and does not look at the device table;
        /// Read_Add_IP uses it for each loaded string.
        /// </summary>
        public static void AddNware_IP(string str)
        {
            if (!Nware_IPsContainsIP(str))
            {
                Nware_IP ni = new Nware_IP();
                ni.IP = str;
                Nware_IPs = new List<Nware_IP>(Nware_IPs) { ni };
            }
        }
        /// <summary>
        /// Replies to the server in both cases. With IP x, the reply is Delete "x" true after
        /// removal, or Delete "x" false when no entry has that IP. Only the first matching entry is
        /// removed.
        /// </summary>
        private static void Delete_deviceIP(string str)
        {
            if (Nware_IPsContainsIP(str))
            {
                foreach (Nware_IP ni in Nware_IPs)
                {
                    if (ni.IP.Equals(str))
                    {
                        // The list is replaced, not changed, so a thread iterating the old list
                        // is not disturbed.
                        Nware_IPs = Nware_IPs.Where(item => item != ni).ToList();
                        send("Delete \"" + str + "\" true");
                        return;
                    }
                }
            }
            send("Delete \"" + str + "\" false");
        }

        /// <summary>
        /// Accepts 0.1 to 600 seconds inclusive and echoes the raw text in the reply. Example: "5"
        /// gives IntervalTimeSet "5s" true, while "700" or "abc" gives the same form ending in
        /// false and leaves intervalTime unchanged. Parsing follows the current culture, and
        /// setServer and ReadConfig store any value without this range check.
        /// </summary>
        private static void setIntervalTime(string str)
        {
            float time = 0;
            if (float.TryParse(str, out time))
            {
                if (time >= 0.1 && time <= 600)
                {
                    intervalTime = time;
                    send("IntervalTimeSet \"" + str + "s\" true");
                    return;
                }
            }
            send("IntervalTimeSet \"" + str + "s\" false");
        }
        /// <summary>
        /// Uses exact, case-sensitive string equality, so the same address written differently
        /// counts as a different entry.
        /// </summary>
        public static bool Nware_IPsContainsIP(string ip)
        {
            foreach (Nware_IP i in Nware_IPs)
            {
                if (i.IP.Equals(ip))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Applies a device status update on a new thread, so the caller does not wait for the
        /// sends it causes, and does nothing while disconnected. outTD is set before the state is
        /// applied, so resetChState reports only the channels the device has.
        /// </summary>
        public static void Nware_monitor(string ip, bool online, string state, int outTd)
        {
            if (!isConnect) return;//未连接不使用
            Thread thread = new Thread(new ThreadStart(() =>
              {
                  foreach (Nware_IP i in Nware_IPs)
                  {
                      if (i.IP.Equals(ip))
                      {
                          i.setLink(online ? 1 : 0);
                          i.outTD = outTd;
                          // Warning and Fault both mark a fault and ask the device for data over
                          // UDP. PowerError and Standby set power to 0. A single space clears the
                          // fault and sets power to 0. Any other text, empty included, counts as
                          // normal: fault 0, all channels 0, power 1. Each setter sends only when
                          // its value changes.
                          switch (state)
                          {
                              case "Warning":
                                  i.setFault(1);
                                  RequestHeartInfo(i);
                                  break;
                              case "Fault":
                                  i.setFault(1);
                                  RequestHeartInfo(i);
                                  break;
                              case "PowerError":
                                  i.setPower(0);
                                  break;
                              case "Standby":
                                  i.setPower(0);
                                  break;
                              case " ":
                                  i.setFault(0);
                                  i.setPower(0);
                                  break;
                              default:
                                  i.setFault(0);
                                  i.resetChState();
                                  i.setPower(1);
                                  break;
                          }
                      }
                  }
              }));
            thread.Start();
        }

        /// <summary>
        /// Synchronous variant keyed by a numeric state that does not touch Link or outTD. States 1
        /// and 3 mark a fault and take the channel states from Clipboard, 2 sets power to 0, and
        /// every other value resets the entry to normal as in the default case above.
        /// </summary>
        public static void Nware_monitor(string ip, int state)
        {
            if (!isConnect) return;
            foreach (Nware_IP i in Nware_IPs)
            {
                if (i.IP.Equals(ip))
                {
                    switch (state)
                    {
                        case 1:
                        case 3:
                            i.setFault(1);
                            Nware_ChState_Monitor(i);
                            break;
                        case 2:
                            i.setPower(0);
                            break;
                        default:
                            i.setFault(0);
                            i.resetChState();
                            i.setPower(1);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sends a bodiless UDP request whose header asks for System_Status, addressed to this
        /// device's IP only.
        /// </summary>
        public static void RequestHeartInfo(Nware_IP ni)
        {
            UDP.sendSpecifyIP(new Struct_test.structHeader()
            {
                Function_code = (int)ProtocolFramework_.Request_,
                Status_code = (int)ProtocolSortDefinition_.System_Status
            }, null, ni.IP);
        }
        /// <summary>
        /// 分析各输出板通道运行
        /// </summary>
        /// <param name="ip">发回信息的来源ip</param>
        /// <param name="bs">信息写入的字节数组byte[]为Heart_Inf_Whole117</param>
        public static void Nware_ChState_Monitor(string ip, byte[] bs)
        {
            // Turns a device's status bytes into channel states for the first entry with that IP.
            // A null array, or an IP with no entry, changes nothing.
            if (bs == null) return;//无效值跳过
            var li = Nware_IPs.Where(item => item.IP.Equals(ip));
            if (li.Count() < 1) return;//匹配的IP数量不足1个则不符合，不作变更
            //长度补足
            switch (bs.Length)
            {
                case 56://2.5寸跳收发信息
                    bs = UDP_tool.byteMerger(bs, new byte[16]);
                    break;
                case 76://非6K4K跳收发信息
                    bs = UDP_tool.byteCut(bs, 0, 72);
                    break;
                case 88:
                    bs = UDP_tool.byteCut(bs, 0, 72);
                    break;
                case 92:
                    bs = UDP_tool.byteCut(bs, 0, 72);
                    break;
            }
            // Lengths are first brought to the 72 bytes read as Heart_Inf_Whole117: 56 bytes get
            // 16 zero bytes appended (56 + 16 = 72), 76, 88 and 92 are cut to 72, and 72 passes
            // unchanged. Any other length ends here.
            if (bs.Length != 72) return;
            //检查不合理数据
            Heart_Inf_Whole117 hiw = (Heart_Inf_Whole117)UDP_tool.BytesToStuct(bs, typeof(Heart_Inf_Whole117));
            // If all four channels report 2, the packet is treated as implausible and dropped;
            // with four channels, onCount > 3 can only mean 4.
            int onCount = 0;
            for (int i = 0; i < 4; i++)
            {
                if (hiw.States[i] == 2)//全部通道都是旁路的不合理
                    onCount++;
            }
            if (onCount > 3)
            {
                return;
            }
            //修改应用数据
            for (int i = 0; i < 4; i++)
            {
                // States 2, 3, 4, 6, 7 and 9 map to 1 (abnormal), and every other value maps to 0.
                // setChState drops indexes at or above the entry's outTD and sends only changed
                // values, so with outTD 2 only channels A and B can be reported.
                int newState = 0;
                switch (hiw.States[i])
                {
                    case 2:
                    case 3:
                    case 4:
                    case 6:
                    case 7:
                    case 9:
                        newState = 1;
                        break;
                    default:
                        newState = 0;
                        break;
                }
                li.First().setChState(i, newState);
            }
        }

        /// <summary>
        /// Applies the same plausibility check and state mapping as above, but reads the four
        /// states from Clipboard.getCHOutput instead of from a received packet.
        /// </summary>
        private static void Nware_ChState_Monitor(Nware_IP ni)
        {
            int onCount = 0;
            for (int i = 0; i < 4; i++)
            {
                if (Clipboard.getCHOutput(i).Clip == 2)//全部通道都是旁路的不合理
                    onCount++;
            }
            if (onCount > 3) return;
            for (int i = 0; i < 4; i++)
            {
                int state = Clipboard.getCHOutput(i).Clip;
                switch (state)
                {
                    case 2:
                    case 3:
                    case 4:
                    case 6:
                    case 7:
                    case 9:
                        state = 1;
                        break;
                    default:
                        state = 0;
                        break;
                }
                ni.setChState(i, state);
            }
        }
        /// <summary>
        /// 判断Tcp客户端是否在线(True -在线 False -离线)
        /// </summary>
        /// <param name="tcpC">TCP客户端对象</param>
        /// <returns>返回客户端在线状态</returns>
        public static bool IsOnline(TcpClient tcpC)
        {
            // Counts as offline when Poll reports readable but no bytes are available, which is
            // how a peer's graceful close shows up, or when the socket no longer reports
            // Connected. A missing or closed client is offline. The 1000 is microseconds, so this
            // blocks at most one millisecond.
            return tcpC?.Client != null && !(tcpC.Client.Poll(1000, SelectMode.SelectRead) && (tcpC.Client.Available == 0)) && tcpC.Client.Connected;
        }
        /// <summary>
        /// 判断端口是否被占用
        /// </summary>
        /// <param name="port">给定的端口值</param>
        /// <returns>端口是否被占用的状态 (True - 占用 false - 未占用)</returns>
        public static bool PortInUse(int port)
        {
            // Returns true when any active TCP listener on this machine, on any local address,
            // uses the port; outgoing connections are not considered.
            bool inUse = false;
            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] ipEndPoints = ipProperties.GetActiveTcpListeners();
            foreach (IPEndPoint endPoint in ipEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = true;
                    break;
                }
            }
            return inUse;
        }

        /// <summary>
        /// Looks for a connection whose local port is Server_port and whose remote port is the
        /// given one, which matches the server side of this client when the server runs on this
        /// machine. Only the first such connection is checked: the result is true only if it is in
        /// CloseWait, and false for any other state or when none exists.
        /// </summary>
        public static bool PortIsWait(int port)
        {
            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            TcpConnectionInformation[] ipEndPoints = ipProperties.GetActiveTcpConnections();
            foreach (var con in ipEndPoints)
            {
                if (con.LocalEndPoint.Port == Server_port && con.RemoteEndPoint.Port == port)
                {
                    return con.State.Equals(TcpState.CloseWait);
                }
            }
            return false;
        }
        /// <summary>
        /// Loads IP strings from a BinaryFormatter file named "NwareItem Dictionary.txt" in the
        /// current directory and adds each one through AddNware_IP, which skips duplicates. An
        /// empty file adds nothing.
        /// </summary>
        public static void Read_Add_IP()
        {
            string path = System.Environment.CurrentDirectory + "/NwareItem Dictionary.txt";//系统运行
            List<string> li = new List<string>();
            try
            {

                using (StreamReader reader = new StreamReader(path, Encoding.Default))
                {
                    BinaryReader br = new BinaryReader(reader.BaseStream);
                    byte[] buff = br.ReadBytes((int)reader.BaseStream.Length);
                    if (buff.Length != 0)
                    {
                        li = BytesToData(buff);
                    }
                    br.Close();
                    reader.Close();
                }
            }
            catch (Exception)
            {
                // Any failure lands here, such as a missing file, unreadable data or a type the
                // binder refuses. OpenOrCreate creates a missing file but does not truncate an
                // existing one, so bad content stays in place, and li remains the empty list.
                FileStream fs = new FileStream(path, FileMode.OpenOrCreate);
                fs.Close();
            }
            if (li != null)
            {
                foreach (string str in li)
                {
                    AddNware_IP(str);
                }
            }
        }
        /// <summary>
        /// 数组转对象
        /// </summary>
        /// <param name="bs">收到发到软件的 字节数组</param>
        /// <returns>成功为转后类对象 否则为null</returns>
        private static List<string> BytesToData(byte[] bs)
        {
            using (MemoryStream ms = new MemoryStream(bs))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new StringListBinder();
                return (List<string>)bf.Deserialize(ms);
            }
        }
        /// <summary>
        /// 只允许反序列化字符串列表相关类型
        /// </summary>
        private sealed class StringListBinder : SerializationBinder
        {
            /// <summary>
            /// Accepts only List&lt;string&gt;, string and string[], matched by full type name with
            /// the assembly name ignored. Any other type name throws, which ends deserialization
            /// and is caught in Read_Add_IP.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(List<string>).FullName) return typeof(List<string>);
                if (typeName == typeof(string).FullName) return typeof(string);
                if (typeName == typeof(string[]).FullName) return typeof(string[]);
                throw new SerializationException("不允许的类型：" + typeName);
            }
        }
        /// <summary>
        /// 从资源文件中读取设置
        /// </summary>
        public static void ReadConfig(Configs cf)
        {
            // A failed TryParse writes 0 into its out field, so the defaults 10 and 1632 are put
            // back. The port is not range checked as setPort does. A missing or bad NwareIP leaves
            // Server_ip null, and init_TCPclient then uses the local address.
            string timeStr = cf.GetConfig("NwareTime");
            string portStr = cf.GetConfig("NwarePort");
            string ipStr = cf.GetConfig("NwareIP");
            if (!float.TryParse(timeStr, out VALLALOR_TCPclient.intervalTime))
            {
                VALLALOR_TCPclient.intervalTime = 10;
            }
            if (!int.TryParse(portStr, out Server_port))
            {
                Server_port = 1632;
            }
            IPAddress.TryParse(ipStr, out Server_ip);
        }
        /// <summary>
        /// 将控制器的设置存储到资源文件中
        /// </summary>
        public static void WriteConfig()
        {
            // Saves the interval, port and server IP under the keys ReadConfig reads; Local_ip is
            // not saved. Server_ip must not be null, because ToString is called on it.
            Configs cf = new Configs();
            cf.UpdateConfig("NwareTime", intervalTime + "");
            cf.UpdateConfig("NwarePort", Server_port + "");
            cf.UpdateConfig("NwareIP", Server_ip.ToString());
        }
    }
    /// <summary>
    /// Holds the last reported status of one device so that each setter sends a controlSet line to
    /// the server only when a value changes, while getAllStr builds the full report that
    /// sendNware10s sends.
    /// </summary>
    class Nware_IP
    {
        #region 定义变量
        public string IP = "";
        /// <summary>
        /// A new entry starts with power 1 (normal), fault 0, link 0 (not connected) and every
        /// channel at 0.
        /// </summary>
        private int Power = 1;
        public int Link = 0;
        private int Fault = 0;
        /// <summary>
        ///通道状态（0-正常 1-异常）
        /// </summary>
        private int chAState = 0;
        private int chBState = 0;
        private int chCState = 0;
        private int chDState = 0;
        /// <summary>
        /// Number of output channels the device has; it is 4 unless Nware_monitor sets another
        /// value, and setChState and getAllStr only cover channels below it.
        /// </summary>
        public int outTD = 4;
        #endregion
        #region 设置参数函数
        /// <summary>
        /// 设置连接状态  0-未连接  1-正常
        /// </summary>
        /// <param name="link">连接状态</param>
        public void setLink(int link)
        {
            // The change goes out through the static client, so while disconnected the new value
            // is stored but not reported. The next full round of sendNware10s carries it, but only
            // if Link is then 1.
            if (link != Link)
            {
                this.Link = link;
                VALLALOR_TCPclient.send(this.getLinkStr());
            }
        }
        /// <summary>
        /// 设置故障异常状态  0-正常  1-异常
        /// </summary>
        /// <param name="fault">故障异常状态</param>
        public void setFault(int fault)
        {
            if (Fault != fault)
            {
                Fault = fault;
                VALLALOR_TCPclient.send(getFaultStr());
            }
        }
        /// <summary>
        /// 设置电源状态  1-正常  0-异常
        /// </summary>
        /// <param name="power">电源状态</param>
        public void setPower(int power)
        {
            if (Power != power)
            {
                Power = power;
                VALLALOR_TCPclient.send(getPowerStr());
            }
        }
        /// <summary>
        /// 设置通道状态  0-正常  1-异常
        /// </summary>
        /// <param name="index">通道序号</param>
        /// <param name="state">通道状态</param>
        public void setChState(int index, int state)
        {
            // Indexes at or above outTD are ignored: with outTD 2, channels C and D keep their
            // last values and are never sent. Indexes above 3 match no case.
            if (index >= outTD)
                return;
            switch (index)
            {
                case 0:
                    if (chAState != state)
                    {
                        chAState = state;
                        VALLALOR_TCPclient.send(getChStateStr(index));
                    }
                    break;
                case 1:
                    if (chBState != state)
                    {
                        chBState = state;
                        VALLALOR_TCPclient.send(getChStateStr(index));
                    }
                    break;
                case 2:
                    if (chCState != state)
                    {
                        chCState = state;
                        VALLALOR_TCPclient.send(getChStateStr(index));
                    }
                    break;
                case 3:
                    if (chDState != state)
                    {
                        chDState = state;
                        VALLALOR_TCPclient.send(getChStateStr(index));
                    }
                    break;
            }
        }
        /// <summary>
        /// 重置通道状态（全部通道为0 -  正常）
        /// </summary>
        public void resetChState()
        {
            // Tries all four indexes and leaves setChState to skip those at or above outTD.
            for (int i = 0; i < 4; i++)
            {
                setChState(i, 0);
            }
        }
        #endregion
        #region 获取发送字符串函数
        public string getLinkStr()
        {
            // Every status line has the form controlSet "<letter><IP>" <value> followed by CR LF,
            // with L for link, F for fault, P for power and A to D for channels. Example: IP x
            // with Fault 1 gives controlSet "Fx" 1.
            return "controlSet \"L" + IP + "\" " + Link + VALLALOR_TCPclient.Enter;
        }
        public string getFaultStr()
        {
            return "controlSet \"F" + IP + "\" " + Fault + VALLALOR_TCPclient.Enter;
        }
        public string getPowerStr()
        {
            return "controlSet \"P" + IP + "\" " + Power + VALLALOR_TCPclient.Enter;
        }
        /// <summary>
        /// 获取设置通道状态的字符串
        /// </summary>
        /// <param name="index">输出通道序号</param>
        public string getChStateStr(int index)
        {
            // Index 0, and any index not matched below, gives channel A with chAState.
            string channelIndex = "A";
            int state = chAState;
            switch (index)
            {
                case 1:
                    channelIndex = "B";
                    state = chBState;
                    break;
                case 2:
                    channelIndex = "C";
                    state = chCState;
                    break;
                case 3:
                    channelIndex = "D";
                    state = chDState;
                    break;
            }
            return "controlSet \"" + channelIndex + IP + "\" " + state + VALLALOR_TCPclient.Enter;
        }
        public string getAllStr()
        {
            // Link, fault and power come first, then one line for each channel below outTD. Each
            // part already ends with CR LF, so send writes the whole block in one call without
            // adding more. Example: outTD 2 gives five lines, the last two for channels A and B.
            string str = getLinkStr() + getFaultStr() + getPowerStr();
            for (int i = 0; i < this.outTD; i++)
            {
                str += getChStateStr(i);
            }
            return str;
        }
        #endregion
    }
}
