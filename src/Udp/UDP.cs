/*
 * Carries the host's binary command protocol to and from devices over one UDP socket; a device
 * whose address text starts "RS485-" is reached through Rs485 instead. Outgoing commands run from
 * SendStruct or the sync, bin and network helpers through header and send to sendTo, where pack
 * appends the check code and splits the result into numbered parts. Incoming datagrams run
 * ReceiveLoop → Receive → receivePart (reassembly and check) → Handle (flags, acknowledgements,
 * update steps) → onDevice on the UI thread, which feeds RD_All setters. A background
 * BroadcastLoop ticks once a second: it searches while no control window is open and polls the
 * open device while one is. Shared static state (sendIP, lastSendCode, lastBinStep, silentQueries,
 * isInCW) couples the send and receive paths, and every network send does nothing until open has
 * made the socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// The network layer. One socket (UDP_Receive, bound to LocalPort) sends commands to the
    /// device port 45455 and receives the replies. A packet is structHeader + body +
    /// UDP_tool.getCheckCode(header + body), cut into parts of 450 bytes, each part led by its
    /// own networkData. Rows whose IP starts "RS485-" are reached over the serial port (Rs485).
    /// Replies are handed on by function code; model updates go through the UI dispatcher.
    /// </summary>
    public static partial class UDP
    {
        /// <summary>
        /// Every device-bound send targets this port: the broadcast search, SEND_IP, and the
        /// endpoints that sendSpecifyIP builds. Replies come back to LocalPort.
        /// </summary>
        public const int DevicePort = 45455;
        /// <summary>
        /// 本机端口：墙屏的回复与本机的墙屏广播都到这里（WallUdp 丢弃本机发出的包）
        /// </summary>
        public static int LocalPort = 45454;
        /// <summary>
        /// Bytes of framed packet per datagram, not counting the networkData prefix. Only pack uses
        /// it; receivePart just joins parts in step order, whatever their sizes.
        /// </summary>
        const int PartSize = 450;
        /// <summary>
        /// Written as data_flag in every networkData that pack builds, and checked as the first
        /// Int32 of every received datagram. A datagram without it is never treated as a device
        /// part and goes to WallUdp or the text-command path.
        /// </summary>
        const int DataFlag = 55555;

        /// <summary>
        /// The one socket used both to send and to receive. It stays null until open, and every
        /// network send checks it, so calls made before open do nothing. ReceiveLoop ends when the
        /// socket is disposed.
        /// </summary>
        public static UdpClient UDP_Receive;
        /// <summary>
        /// The search sends use only its address, as text; the port passed alongside it is
        /// DevicePort again.
        /// </summary>
        public static IPEndPoint BROADCAST_IP = new IPEndPoint(IPAddress.Broadcast, DevicePort);
        /// <summary>
        /// 当前设备的地址（端口 45455）
        /// </summary>
        public static IPEndPoint SEND_IP = new IPEndPoint(IPAddress.Any, DevicePort);
        /// <summary>
        /// 当前打开的设备的 IP（信息栏显示）
        /// </summary>
        public static string ClientIP = "";
        /// <summary>
        /// 升级时设备回复的版本名
        /// </summary>
        public static string Version = "";
        public static bool Is_Remote = false;
        /// <summary>
        /// 控制窗口打开时周期查询设备状态
        /// </summary>
        public static bool isRefresh = false;
        /// <summary>
        /// Set true by Handle when the open device answers Save_or_Recall_function. Nothing in this
        /// class sets it back to false.
        /// </summary>
        public static bool IsResponse = false;
        /// <summary>
        /// Set true when a reply from the open device carries lastSendCode, the code of the last
        /// send other than the poll. Like IsResponse, this class only ever sets it and never clears
        /// it.
        /// </summary>
        public static bool isSendSuccess = false;
        /// <summary>
        /// Raised by updateStep whenever the device names a next step of zero or more; retryStep
        /// holds that step.
        /// </summary>
        public static bool isUpdateSend = false;
        public static bool isRetry = false;
        /// <summary>
        /// The update step the device asked for. -1 means the device ended the update, and in that
        /// case isUpdateSend is left as it was.
        /// </summary>
        public static int retryStep = 0;
        /// <summary>
        /// 回复了搜索的设备 IP
        /// </summary>
        public static List<string> refresh_IP_List = new List<string>();

        /// <summary>
        /// Filled by getUDPIp on its first call. Null means no lookup has run yet; a failed or
        /// empty lookup ends as the loopback text, never as null or empty.
        /// </summary>
        static string localIP = null;
        /// <summary>
        /// Gates only the periodic search that BroadcastLoop sends outside a control window.
        /// refrash and Sendrefrash broadcast whatever its value.
        /// </summary>
        static bool isBroadcast = true;
        /// <summary>
        /// True while a control window is open. It switches BroadcastLoop from searching to
        /// polling, and onDevice applies device data only while it holds.
        /// </summary>
        static bool isInCW = false;
        /// <summary>
        /// The open device's address as text, possibly an "RS485-" name. send and sameDevice branch
        /// on its prefix, so it decides both where commands go and which replies count as the open
        /// device's. It stays empty until setSendIP runs.
        /// </summary>
        static string sendIP = "";
        /// <summary>
        /// Function code of the last send other than the state poll, recorded by remember. Handle
        /// compares each reply from the open device against it to set isSendSuccess. It starts at
        /// 0.
        /// </summary>
        static byte lastSendCode = 0;
        /// <summary>
        /// Step of the last update chunk sent by sendBin. updateStep uses it for the default next
        /// step of a bin reply and to tell a resend request, a step not above it, from a new step.
        /// </summary>
        static int lastBinStep = 0;
        /// <summary>
        /// Maps MAC text to the time of that device's last search reply. Handle writes it on the
        /// receive thread and setOffline reads it on the UI thread, so both lock it.
        /// </summary>
        static Dictionary<string, DateTime> lastSeen = new Dictionary<string, DateTime>();
        /// <summary>
        /// State queries of the open device left unanswered; any reply from it clears the count.
        /// Demo and virtual devices have nothing that answers and are not watched.
        /// </summary>
        static int silentQueries = 0;
        /// <summary>
        /// Cleared once the silence limit trips, so ConnectionState is set false only once per
        /// window. intoCW arms it again.
        /// </summary>
        static bool isWatched = false;
        /// <summary>
        /// One poll goes out per second, and the check fires when the count goes past 5. So the
        /// sixth unanswered poll, about six seconds of silence, drops the connection.
        /// </summary>
        const int SilentLimit = 5;
        /// <summary>
        /// One unfinished multi-part packet is kept per sender address. A new step 1, or a
        /// different part count, from that sender starts it over.
        /// </summary>
        static Dictionary<string, byte[][]> partsOf = new Dictionary<string, byte[][]>();

        #region 启动与状态
        /// <summary>
        /// 打开端口，启动接收线程、文本命令线程和周期搜索
        /// </summary>
        public static void initUDP()
        {
            // Runs first so the socket exists before BroadcastLoop's first send. A second call
            // returns at once without binding again.
            open();
            // The text-command gateway belongs to VALLALOR builds only.
            if (Uesr.IsVALLALOR_Software())
            {
                VALLALOR_Server.init();
            }
            // A background thread does not keep the process alive on exit. The loop itself never
            // returns.
            Thread thread = new Thread(BroadcastLoop);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Opens UDP_Receive on LocalPort and starts the receive loop; no packet is sent.
        /// </summary>
        internal static void open()
        {
            // Once a socket exists it is kept. A changed LocalPort or fixed-IP setting takes
            // effect only if UDP_Receive is closed and set back to null first.
            if (UDP_Receive != null)
            {
                return;
            }
            IPAddress bind = IPAddress.Any;
            // Called for its side effect: it fills localIP, which the fixed-IP branch parses.
            // Without it localIP could still be null there.
            getUDPIp();
            // With UDP_tool.IsFixedIP set, the socket binds to the local address only; otherwise
            // it binds to all interfaces.
            if (UDP_tool.IsFixedIP)
            {
                bind = IPAddress.Parse(localIP);
            }
            UdpClient client = new UdpClient();
            // The option is set before Bind because socket options that govern binding must come
            // first. With it, another socket already on LocalPort does not make Bind fail.
            client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            client.Client.Bind(new IPEndPoint(bind, LocalPort));
            // Needed for the sends to the broadcast address in Sendrefrash and BroadcastLoop.
            client.EnableBroadcast = true;
            // Stored only after Bind succeeds. A failed Bind throws to the caller and leaves
            // UDP_Receive null, so a later call can try again.
            UDP_Receive = client;
            Thread thread = new Thread(ReceiveLoop);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void setIsBroadcast(bool yn)
        {
            isBroadcast = yn;
        }

        /// <summary>
        /// 重新搜索（广播与手动添加的地址）：1.5 s 内未回复的行变为离线
        /// </summary>
        public static void refrash()
        {
            // Taken before the search goes out, so any reply stamped in lastSeen from here on
            // keeps its row online. That includes replies that arrive before the sleep even
            // starts.
            DateTime start = DateTime.Now;
            Sendrefrash();
            UDP_tool.RequestDeviceInfo_Manually();
            Thread thread = new Thread(() =>
            {
                // Replies get 1.5 s. setOffline is queued to the UI thread because it changes rows
                // of the main table.
                Thread.Sleep(1500);
                toUI(() => setOffline(start));
            });
            thread.IsBackground = true;
            thread.Start();
        }

        static void setOffline(DateTime start)
        {
            foreach (Device_Info di in MainWindow.main_Table.Main_DeivesData)
            {
                // Rows already offline, rows whose MAC text contains "MAC" or "mac", and RS485
                // rows are never switched offline here; only the remaining rows are judged by
                // lastSeen.
                if (!di.Online || di.MAC.Contains("MAC") || di.MAC.Contains("mac") || di.IP.StartsWith("RS485-"))
                {
                    continue;
                }
                DateTime seen;
                lock (lastSeen)
                {
                    // Example: with the search started at time t, a reply stamped at t+0.4 s keeps
                    // the row online. A row last stamped at t−3 s is older than start and goes
                    // offline.
                    if (lastSeen.TryGetValue(di.MAC, out seen) && seen >= start)
                    {
                        continue;
                    }
                }
                di.Online = false;
            }
        }

        /// <summary>
        /// 立即广播一次搜索
        /// </summary>
        public static void Sendrefrash()
        {
            // Cleared first, so refresh_IP_List holds only addresses that answer this search;
            // Handle adds each responder once.
            refresh_IP_List.Clear();
            // The search code goes out raw, without pack's framing or remember, so it never
            // changes lastSendCode.
            SendData4AnyIP(UDP_tool.SearchDeviceCode, BROADCAST_IP.Address.ToString(), DevicePort);
        }

        /// <summary>
        /// 进入（true）或离开（false）一台设备的控制窗口
        /// </summary>
        public static void intoCW(bool yn, string ip)
        {
            // Set before the device is chosen and synced, so BroadcastLoop's next tick already
            // polls instead of broadcasting.
            isInCW = yn;
            if (yn)
            {
                setSendIP(ip);
                ClientIP = ip;
                // RS485 use follows the address prefix, and BroadcastLoop polls an RS485 device
                // only while Rs485.isLoopSend also holds.
                Rs485.isUse = ip.StartsWith("RS485-");
                // A new window starts with no unanswered polls. Watching stays off under
                // QuanJu.TestFalge and for virtual devices, so no disconnect is ever raised for
                // them.
                silentQueries = 0;
                isWatched = !QuanJu.TestFalge && !Uesr.IsVirtualDevice();
                isRefresh = true;
                // The sync request runs after setSendIP, so it reaches the device just chosen.
                sendSync();
            }
            else
            {
                // Leaving keeps sendIP and SEND_IP as they were. Handle still treats replies from
                // that device as the open device's, but onDevice drops their data because isInCW
                // is now false.
                isRefresh = false;
                Rs485.isUse = false;
            }
        }

        public static void setSendIP(string ip)
        {
            // A null address leaves the previous target in place.
            if (ip == null)
            {
                return;
            }
            sendIP = ip;
            IPAddress address;
            // A numeric address targets that device's DevicePort. An "RS485-" name fails to parse
            // and takes the else branch, but send routes it to Rs485 by sendIP before SEND_IP is
            // ever used.
            if (IPAddress.TryParse(ip, out address))
            {
                SEND_IP = new IPEndPoint(address, DevicePort);
            }
            else
            {
                // No network address (a virtual device): nothing goes to the device opened before.
                SEND_IP = new IPEndPoint(IPAddress.Any, DevicePort);
            }
        }

        /// <summary>
        /// 本机 IPv4 地址
        /// </summary>
        public static string getUDPIp()
        {
            // The lookup runs once; later calls return the cached text even if the machine's
            // addresses change.
            if (localIP == null)
            {
                try
                {
                    localIP = UDP_tool.getIPAddress();
                }
                catch (SocketException)
                {
                    localIP = "";
                }
                // A thrown SocketException and an empty result both end here. Either way the
                // result is loopback, so getLocalIp and the fixed-IP bind always have an address
                // to parse.
                if (localIP == "")
                {
                    localIP = IPAddress.Loopback.ToString();
                }
            }
            return localIP;
        }

        public static IPEndPoint getLocalIp()
        {
            // Builds the local endpoint from getUDPIp's address, either the looked-up one or
            // loopback, paired with LocalPort.
            return new IPEndPoint(IPAddress.Parse(getUDPIp()), LocalPort);
        }

        /// <summary>
        /// 每秒一次：控制窗口外广播搜索（每 3 s），控制窗口内查询设备状态；RS485 同样
        /// </summary>
        static void BroadcastLoop()
        {
            // Counts seconds since the loop began. It picks every third tick for the search and
            // keeps counting while a window is open.
            int tick = 0;
            while (true)
            {
                try
                {
                    if (isInCW)
                    {
                        // Polling needs isRefresh and, for an RS485 device, Rs485.isLoopSend as
                        // well. Otherwise an open window sends nothing and the silence count does
                        // not grow.
                        if (isRefresh && (!Rs485.isUse || Rs485.isLoopSend))
                        {
                            // A header-only poll. Its Request_ answer passes hasDataHandler and
                            // reaches RD_All.setBasc while isRefresh holds, and remember ignores
                            // Request_, so polling never replaces a pending command's code.
                            send(new Struct_test.structHeader
                            {
                                Function_code = (byte)ProtocolFramework_.Request_,
                                Status_code = (byte)ProtocolSortDefinition_.System_Status
                            }, null);
                            // A device silent for SilentLimit queries is gone: Basic closes the window.
                            if (isWatched && ++silentQueries > SilentLimit)
                            {
                                // Cleared before the UI call, so later ticks do not queue more
                                // disconnects. With isWatched false, the short-circuit also stops
                                // the count until intoCW resets both.
                                isWatched = false;
                                // Queued to the UI thread, like every model change in this class.
                                toUI(() => QuanJu.Basic1.ConnectionState = false);
                            }
                        }
                    }
                    else if (isBroadcast && tick % 3 == 0)
                    {
                        // Runs at ticks 0, 3, 6 and so on, about every 3 s, and only while
                        // isBroadcast holds. The manual-address request and the RS485 search go
                        // out on the same tick.
                        SendData4AnyIP(UDP_tool.SearchDeviceCode, BROADCAST_IP.Address.ToString(), DevicePort);
                        UDP_tool.RequestDeviceInfo_Manually();
                        if (Rs485.isLoopSend)
                        {
                            Rs485.Sendrefrash_RS485();
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failed tick is only logged, so one bad send does not stop searching or
                    // polling.
                    Console.WriteLine(e.Message);
                }
                tick++;
                Thread.Sleep(1000);
            }
        }
        #endregion

        #region 发送
        /// <summary>
        /// Frames header + body: the check code is added and the whole is cut into 450-byte parts,
        /// each led by a networkData (count, length of the last part, 1-based step).
        /// </summary>
        internal static List<byte[]> pack(Struct_test.structHeader h, object body)
        {
            // Head is set here, so callers never set it. Every other header field is sent as the
            // caller gave it.
            h.Head = 85;
            byte[] bs = UDP_tool.byteMerger(UDP_tool.StructToBytes(h), UDP_tool.StructToBytes(body));
            // The check code covers header plus body and is appended before splitting. It
            // therefore lands at the tail of the last part, which is where receivePart looks for
            // it.
            bs = UDP_tool.byteMerger(bs, UDP_tool.getCheckCode(bs));
            // There is always one part more than the number of whole 450-byte blocks. 100 bytes
            // gives one part of 100; 1000 bytes gives 450, 450 and 100; exactly 900 bytes gives
            // three parts, the last holding only its networkData.
            int count = bs.Length / PartSize + 1;
            List<byte[]> parts = new List<byte[]>();
            for (int step = 1; step <= count; step++)
            {
                // Every part repeats the packet-wide count and last-part length, plus its own
                // 1-based step. receivePart uses the count and step to place it.
                Struct_test.networkData nd = new Struct_test.networkData
                {
                    data_flag = DataFlag,
                    machine_mode = 0,
                    packets_count = (byte)count,
                    packets_lastlenth = (short)(bs.Length % PartSize),
                    packets_stepcount = (byte)step,
                    data_state = 0
                };
                // Every part except the last is full; the last gets the remainder, which matches
                // packets_lastlenth.
                int len = step < count ? PartSize : bs.Length % PartSize;
                parts.Add(UDP_tool.byteMerger(UDP_tool.StructToBytes(nd), UDP_tool.byteCut(bs, (step - 1) * PartSize, len)));
            }
            return parts;
        }

        /// <summary>
        /// The reply with this function code acknowledges the send; the periodic state query
        /// does not count.
        /// </summary>
        static void remember(byte code)
        {
            // The poll's code is skipped, so the once-a-second poll cannot replace the code a
            // pending command waits on.
            if (code != (byte)ProtocolFramework_.Request_)
            {
                lastSendCode = code;
            }
        }

        static bool sameDevice(string ip)
        {
            // An RS485 device matches on the part that getRS485IP takes from both names, and never
            // matches a network address. A network device needs the exact address text.
            if (sendIP.StartsWith("RS485-"))
            {
                return ip.StartsWith("RS485-") && UDP_tool.getRS485IP(ip) == UDP_tool.getRS485IP(sendIP);
            }
            return ip == sendIP;
        }

        static void sendTo(Struct_test.structHeader h, object body, IPEndPoint point)
        {
            // remember runs before the socket check, so lastSendCode changes even when nothing can
            // be sent.
            remember(h.Function_code);
            if (UDP_Receive == null)
            {
                return;
            }
            try
            {
                // Parts go out back to back in step order. A SocketException on any part is logged
                // and ends that packet, and its remaining parts are not sent.
                foreach (byte[] part in pack(h, body))
                {
                    UDP_Receive.Send(part, part.Length, point);
                }
            }
            catch (SocketException e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 发送到当前设备（网络或 RS485）
        /// </summary>
        public static void send(Struct_test.structHeader h, object body)
        {
            // RS485 commands are remembered here because they never pass through sendTo. Rs485
            // gets the extracted bus address, not the "RS485-" text.
            if (sendIP.StartsWith("RS485-"))
            {
                remember(h.Function_code);
                Rs485.SendSpecifyIP(h, body, UDP_tool.getRS485IP(sendIP));
                return;
            }
            sendTo(h, body, SEND_IP);
        }

        /// <summary>
        /// Fills the header fields that every SendStruct overload shares. Head is left for pack,
        /// and Segment keeps its default unless the segment overload sets it.
        /// </summary>
        static Struct_test.structHeader header(Struct_test.Gongneng code, Struct_test.Responsed res, int ch, int flag, int link)
        {
            return new Struct_test.structHeader
            {
                Function_code = (byte)code,
                Status_code = (byte)res,
                chx = (byte)ch,
                in_out_flag = (byte)flag,
                Link = link
            };
        }

        public static void SendStruct(Struct_test.Gongneng code, int ch, object body)
        {
            // A plain write: Responsed.Default, in_out_flag 0 and Link 0.
            send(header(code, Struct_test.Responsed.Default, ch, 0, 0), body);
        }

        public static void SendStruct(Struct_test.Gongneng code, int ch, Struct_test.in_out_flag flag, object body)
        {
            send(header(code, Struct_test.Responsed.Default, ch, (int)flag, 0), body);
        }

        /// <summary>
        /// a selector (source, type or slot) sent in Segment, with in_out_flag 0
        /// </summary>
        public static void SendStruct(Struct_test.Gongneng code, int ch, byte segment, object body)
        {
            Struct_test.structHeader h = header(code, Struct_test.Responsed.Default, ch, 0, 0);
            // Set after header() because header takes no segment.
            h.Segment = segment;
            send(h, body);
        }

        /// <summary>
        /// 无数据的请求
        /// </summary>
        public static void SendStruct(Struct_test.Gongneng code, Struct_test.Responsed res, int ch, Struct_test.in_out_flag flag)
        {
            // The request form used by queries such as sendSync: the status code asks, and the
            // data comes back in the reply.
            send(header(code, res, ch, (int)flag, 0), null);
        }

        public static void SendStruct(Struct_test.Gongneng code, int ch, Struct_test.in_out_flag flag, int link, object body)
        {
            send(header(code, Struct_test.Responsed.Default, ch, (int)flag, link), body);
        }

        public static void SendStruct(Struct_test.Gongneng code, Struct_test.Responsed res, int ch, Struct_test.in_out_flag flag, int link, object body)
        {
            send(header(code, res, ch, (int)flag, link), body);
        }

        /// <summary>
        /// 发送到指定地址（不改变当前设备）
        /// </summary>
        public static void sendSpecifyIP(Struct_test.Gongneng code, Struct_test.Responsed res, int ch, Struct_test.in_out_flag flag, object body, IPEndPoint point)
        {
            // Always goes over the network, even for an RS485 device, and leaves sendIP and
            // SEND_IP alone. Replies from that address count as the open device's only if it is
            // the device already open.
            sendTo(header(code, res, ch, (int)flag, 0), body, point);
        }

        public static void sendSpecifyIP(Struct_test.structHeader h, object body, string ip)
        {
            // Same routing rule as send, but decided by the given address instead of sendIP.
            // Unlike send, this RS485 branch does not call remember.
            if (ip.StartsWith("RS485-"))
            {
                Rs485.SendSpecifyIP(h, body, UDP_tool.getRS485IP(ip));
                return;
            }
            // Any other address text that is not numeric makes IPAddress.Parse throw to the
            // caller.
            sendTo(h, body, new IPEndPoint(IPAddress.Parse(ip), DevicePort));
        }

        /// <summary>
        /// 原样发送已组好的数据
        /// </summary>
        public static void SendData4AnyIP(byte[] data, string ip, int port)
        {
            // Raw bytes with no framing and no remember; used for the search code.
            if (UDP_Receive == null)
            {
                return;
            }
            try
            {
                UDP_Receive.Send(data, data.Length, new IPEndPoint(IPAddress.Parse(ip), port));
            }
            catch (SocketException e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 请求当前设备的同步数据
        /// </summary>
        public static void sendSync()
        {
            // A header-only ask for setSync. The answer comes back under setSync and goes to
            // RD_All.setSync with the open device's mode number.
            SendStruct(Struct_test.Gongneng.setSync, Struct_test.Responsed.询问, 0, Struct_test.in_out_flag.input);
        }

        /// <summary>
        /// 同步之后请求当前场景名（Save/Recall 模式 4）
        /// </summary>
        public static void sendSync_1()
        {
            // Asks with mode 4 and a 32-byte buffer. The reply sets IsResponse in Handle and then
            // reaches RD_All.setSave_Recall.
            Struct_test.Save_Recall_data recallD = new Struct_test.Save_Recall_data();
            recallD.mode = 4;
            recallD.buffers = new byte[32];
            SendStruct(Struct_test.Gongneng.Save_or_Recall_function, Struct_test.Responsed.询问, 0, 0, 0, recallD);
        }

        /// <summary>
        /// Dante 模块的网络设置：DHCP 或静态地址
        /// </summary>
        public static void sendUpdateDanteIP(string ip, bool isDHCP, string ipaddress, string netmask, string gateway)
        {
            // MACaddress is six zero bytes; IPmode is 1 for DHCP and 2 for static. All three
            // addresses are parsed even for DHCP, so each must be valid address text or Parse
            // throws before anything is sent.
            NetworkConfig_stru nc = new NetworkConfig_stru();
            nc.MACaddress = new byte[6];
            nc.IPmode = (byte)(isDHCP ? 1 : 2);
            nc.IPaddress = IPAddress.Parse(ipaddress).GetAddressBytes();
            nc.Netmask = IPAddress.Parse(netmask).GetAddressBytes();
            nc.Gateway = IPAddress.Parse(gateway).GetAddressBytes();
            // Sent to the given address as a 主机写 output, not to the open device, so any listed
            // device can be reconfigured.
            sendSpecifyIP(Struct_test.Gongneng.网络设置, Struct_test.Responsed.主机写, 0, Struct_test.in_out_flag.output, nc, new IPEndPoint(IPAddress.Parse(ip), DevicePort));
        }

        /// <summary>
        /// 升级包：步号（short）+ 数据
        /// </summary>
        public static void SendBinFile(byte[] bs, int step)
        {
            sendBin(UDP_CommunitionId.UpdateBin, bs, step);
        }

        public static void SendWifiBinFile(byte[] bs, int step)
        {
            sendBin(UDP_CommunitionId.WifiCODE_Bin, bs, step);
        }

        static void sendBin(UDP_CommunitionId code, byte[] bs, int step)
        {
            // Recorded before sending, so a reply that comes back at once is already judged
            // against this step in updateStep.
            lastBinStep = step;
            Struct_test.structHeader h = new Struct_test.structHeader();
            h.Function_code = (byte)code;
            h.Status_code = (byte)Struct_test.Responsed.主机写;
            // The body is the step as a 16-bit value in host byte order (little-endian on the
            // usual Windows hosts), followed by the chunk. Step 1 with 3 data bytes gives 01 00
            // and then those 3 bytes.
            send(h, UDP_tool.byteMerger(BitConverter.GetBytes((short)step), bs));
        }
        #endregion

        #region 接收
        static void ReceiveLoop()
        {
            while (true)
            {
                // A fresh endpoint each pass; Receive fills it with the sender's address.
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] data;
                try
                {
                    data = UDP_Receive.Receive(ref from);
                }
                catch (SocketException)
                {
                    // A SocketException, such as the reset Windows reports after a send to an
                    // unreachable port, just skips to the next datagram.
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    // Disposing the socket ends the loop and its thread.
                    return;
                }
                try
                {
                    // Handling errors are logged per datagram, so one bad packet does not stop
                    // receiving.
                    Receive(data, from);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }

        /// <summary>
        /// One datagram: a device part (led by networkData) is reassembled; anything else is a
        /// wall-screen reply or a text command.
        /// </summary>
        internal static void Receive(byte[] data, IPEndPoint from)
        {
            string ip = from.Address.ToString();
            // Datagrams under 10 bytes, or whose first Int32 is not DataFlag, are not device
            // parts. The length check also keeps ToInt32 within the array.
            if (data.Length < 10 || BitConverter.ToInt32(data, 0) != DataFlag)
            {
                // WallUdp gets the first claim. Only what it rejects goes to the text-command
                // handler, and only when Uesr.IsVALLALOR_Software() holds.
                if (!WallUdp.ReceiveData(data, ip) && Uesr.IsVALLALOR_Software())
                {
                    VALLALOR_Server.VALLALOR_Receive_Str(data, from);
                }
                return;
            }
            // The first 10 bytes are the networkData; the rest is this part's share of the framed
            // packet.
            receivePart(UDP_tool.byteCut(data, 0, 10), UDP_tool.byteCut(data, 10, data.Length - 10), ip);
        }

        /// <summary>
        /// Collects the parts of one packet from one address; the last part completes it.
        /// </summary>
        internal static void receivePart(byte[] nd_bs, byte[] part, string ip)
        {
            // A packets_count of 0 or 1 means a single-part packet: the part is already the whole
            // packet and no state is kept.
            Struct_test.networkData nd = (Struct_test.networkData)UDP_tool.BytesToStuct(nd_bs, typeof(Struct_test.networkData));
            byte[] whole = part;
            if (nd.packets_count > 1)
            {
                // The socket and the serial port deliver on their own threads.
                lock (partsOf)
                {
                    byte[][] parts;
                    // Step 1, no packet in progress from this address, or a different part count
                    // each start a fresh slot array and drop any unfinished one.
                    if (nd.packets_stepcount == 1 || !partsOf.TryGetValue(ip, out parts) || parts.Length != nd.packets_count)
                    {
                        parts = new byte[nd.packets_count][];
                        partsOf[ip] = parts;
                    }
                    // A step of 0, or one past the count, is ignored; the fresh array made just
                    // above stays in partsOf.
                    if (nd.packets_stepcount < 1 || nd.packets_stepcount > parts.Length)
                    {
                        return;
                    }
                    // A repeated step replaces the earlier copy.
                    parts[nd.packets_stepcount - 1] = part ?? new byte[0];
                    // A packet completes only when its last step arrives after all the others.
                    // With 3 parts arriving 1, 2, 3 it completes on part 3; arriving 1, 3, 2, part
                    // 3 finds slot 2 empty and the late part 2 is not the last step, so nothing is
                    // handed on.
                    if (nd.packets_stepcount != nd.packets_count || parts.Any(p => p == null))
                    {
                        return;
                    }
                    // Removed before use, so the next packet from this address starts clean.
                    partsOf.Remove(ip);
                    // Parts are joined in step order, whatever order they arrived in.
                    whole = parts.SelectMany(p => p).ToArray();
                }
            }
            // 13 bytes is the smallest framed packet: a 10-byte header plus the 3-byte check code.
            if (whole == null || whole.Length < 13)
            {
                return;
            }
            // The last 3 bytes are the check code. It is recomputed over the rest and compared
            // byte by byte, and any difference drops the packet without a trace.
            byte[] content = UDP_tool.byteCut(whole, 0, whole.Length - 3);
            byte[] code = UDP_tool.getCheckCode(content);
            for (int i = 0; i < 3; i++)
            {
                if (code[i] != whole[content.Length + i])
                {
                    return;
                }
            }
            // The header is read from the front of content. The body is whatever follows its 10
            // bytes, and is empty for a header-only reply.
            Struct_test.structHeader h = (Struct_test.structHeader)UDP_tool.BytesToStuct(content, typeof(Struct_test.structHeader));
            byte[] body = content.Length > 10 ? UDP_tool.byteCut(content, 10, content.Length - 10) : new byte[0];
            Handle(h, body, ip);
        }

        /// <summary>
        /// Answers and flags are set here; discovery replies and device data go on to the UI
        /// thread (onDevice).
        /// </summary>
        static void Handle(Struct_test.structHeader h, byte[] body, string ip)
        {
            // A search reply is function 0 with status 询问. It is accepted from any sender, not
            // only the open device.
            bool isSearch = h.Function_code == 0 && h.Status_code == (byte)Struct_test.Responsed.询问;
            if (isSearch)
            {
                // A body too short to hold Basic_information is dropped before BytesToStuct would
                // read past it.
                if (body.Length < System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Basic_information)))
                {
                    return;
                }
                Struct_test.Basic_information basic = (Struct_test.Basic_information)UDP_tool.BytesToStuct(body, typeof(Struct_test.Basic_information));
                string mac = UDP_tool.MACbyteToHexStr(basic.Local_mac_address);
                lock (lastSeen)
                {
                    // Stamped by MAC rather than by address, because setOffline looks rows up by
                    // MAC.
                    lastSeen[mac] = DateTime.Now;
                }
                if (!refresh_IP_List.Contains(ip))
                {
                    refresh_IP_List.Add(ip);
                }
                if (ip.StartsWith("RS485-"))
                {
                    // Overwritten on every reply, so the map always holds the latest bus address
                    // seen for that MAC.
                    Rs485.RS485_Pdata[mac] = UDP_tool.getRS485IP(ip);
                }
            }
            else if (sameDevice(ip))
            {
                // Any reply from the open device counts as a sign of life, not only answers to the
                // poll.
                silentQueries = 0;
                // Matched on function code alone, so an unasked report carrying the same code also
                // sets the flag.
                if (h.Function_code == lastSendCode)
                {
                    isSendSuccess = true;
                }
                switch (h.Function_code)
                {
                    case (byte)Struct_test.Gongneng.Save_or_Recall_function:
                        // Leaves the switch with break, so the reply still reaches onDevice and
                        // RD_All.setSave_Recall.
                        IsResponse = true;
                        break;
                    case (byte)UDP_CommunitionId.UpdateName:
                        if (h.Status_code == (byte)Struct_test.Responsed.询问)
                        {
                            // A 询问 reply carries the version name as text in the system default
                            // encoding, with trailing NULs trimmed. Any other UpdateName reply is
                            // a step request whose default step is 0.
                            Version = Encoding.Default.GetString(body).TrimEnd('\0');
                            return;
                        }
                        updateStep(body, 0);
                        // Update replies return here and never reach onDevice; the sender learns
                        // of them only through the flags that updateStep sets.
                        return;
                    case (byte)UDP_CommunitionId.WifiCODE_Name:
                        updateStep(body, 0);
                        return;
                    // Length replies that carry no step default to step 1, the first data chunk.
                    case (byte)UDP_CommunitionId.UpdateLength:
                    case (byte)UDP_CommunitionId.WifiCODE_Length:
                        updateStep(body, 1);
                        return;
                    case (byte)UDP_CommunitionId.UpdateBin:
                    case (byte)UDP_CommunitionId.WifiCODE_Bin:
                        // A bin reply with no step defaults to the one after the last sent: after
                        // step 7 the device is taken to want 8.
                        updateStep(body, lastBinStep + 1);
                        return;
                    case (byte)UDP_CommunitionId.WEBCODE:
                        // WEBCODE replies are consumed here and go no further.
                        return;
                }
            }
            // Replies from other devices, and codes hasDataHandler does not list, stop here.
            // Search replies always go on, so the table row gets made.
            if (!isSearch && !hasDataHandler(h))
            {
                return;
            }
            // BeginInvoke keeps the order of arrival, but the work runs on the UI thread after
            // this method has returned.
            toUI(() => onDevice(h, body, ip));
        }

        /// <summary>
        /// The update reply names the step the device wants next (a short at the front of the
        /// body, or `want` when there is none); -1 ends the update, an earlier step asks a resend.
        /// </summary>
        static void updateStep(byte[] body, int want)
        {
            // A step in the body overrides the default want. ToInt16 reads the first two bytes, so
            // FF FF gives -1.
            if (body.Length >= 2)
            {
                want = BitConverter.ToInt16(body, 0);
            }
            // A negative step ends the update: retryStep becomes -1 and isUpdateSend is not
            // raised.
            if (want < 0)
            {
                retryStep = -1;
                return;
            }
            // A step from 1 up to the last one sent is a resend request, e.g. lastBinStep 7 and
            // want 5. Want 0 or 8 is a normal next step. isRetry is only ever set true here, never
            // cleared.
            if (want >= 1 && want <= lastBinStep)
            {
                isRetry = true;
            }
            retryStep = want;
            isUpdateSend = true;
        }

        /// <summary>
        /// Function codes the EQ pages (Page_Input_Tongdao_one, EQDotData_CH) and the preset
        /// speaker page (PreSpeakerPage) write as numbers.
        /// </summary>
        const byte EQ_Type = 30, EQ_Boost = 31, EQ_Freq = 32, EQ_Freq_Boost = 33, EQ_Q = 34, EQ_Bypass = 36, PreSpeaker = 98;

        /// <summary>
        /// Decides which function codes onDevice receives: the poll answer, the listed Gongneng and
        /// UDP_CommunitionId codes, and the numeric EQ and preset-speaker codes. Any other reply
        /// from the open device is dropped in Handle.
        /// </summary>
        static bool hasDataHandler(Struct_test.structHeader h)
        {
            switch (h.Function_code)
            {
                case (byte)ProtocolFramework_.Request_:
                case (byte)UDP_CommunitionId.EQData:
                case (byte)UDP_CommunitionId.Mirror:
                case (byte)Struct_test.Gongneng.STANDBY:
                case (byte)Struct_test.Gongneng.setSync:
                case (byte)Struct_test.Gongneng.Save_or_Recall_function:
                case (byte)Struct_test.Gongneng.gainSt:
                case (byte)Struct_test.Gongneng.这是FIR滤波器部分:
                case (byte)Struct_test.Gongneng.Write_FIR:
                case (byte)Struct_test.Gongneng.setChOutput:
                case (byte)Struct_test.Gongneng.Limiter:
                case (byte)Struct_test.Gongneng.StatusPriority:
                case (byte)Struct_test.Gongneng.Gain_matching:
                case (byte)Struct_test.Gongneng.FM_HZ:
                case (byte)Struct_test.Gongneng.网络设置:
                case (byte)Struct_test.Gongneng.disp_to_data_serial_number:
                case (byte)Struct_test.Gongneng.DEQParame:
                case (byte)Struct_test.Gongneng.静音:
                case (byte)Struct_test.Gongneng.调音量:
                case (byte)Struct_test.Gongneng.延时:
                case (byte)Struct_test.Gongneng.倒相:
                case (byte)Struct_test.Gongneng.峰值动态门限:
                case (byte)Struct_test.Gongneng.峰值保持时间:
                case (byte)Struct_test.Gongneng.峰值释放时间:
                case (byte)Struct_test.Gongneng.峰值限幅器旁路:
                case (byte)Struct_test.Gongneng.有效值限幅旁路:
                case (byte)Struct_test.Gongneng.有效值限幅起始时间:
                case (byte)Struct_test.Gongneng.有效值释放时间:
                case (byte)Struct_test.Gongneng.有效值限幅自动计算开关:
                case (byte)Struct_test.Gongneng.桥接:
                case (byte)Struct_test.Gongneng.动态动态压缩:
                case (byte)Struct_test.Gongneng.噪声发生器开关:
                case (byte)Struct_test.Gongneng.有效值限幅门限:
                case (byte)Struct_test.Gongneng.Input_Mute:
                case (byte)Struct_test.Gongneng.SetInputVolume:
                case (byte)Struct_test.Gongneng.SetInputDelay:
                case (byte)Struct_test.Gongneng.Inverted:
                case (byte)Struct_test.Gongneng.Source_select:
                case (byte)Struct_test.Gongneng.Analog_Single_Double:
                case (byte)Struct_test.Gongneng.Input_signal_routing:
                case (byte)Struct_test.Gongneng.SetInputGain:
                case (byte)Struct_test.Gongneng.Mtx_ctrl_mute_gain_data:
                case (byte)Struct_test.Gongneng.Feedback:
                case (byte)Struct_test.Gongneng.FIR_ctrl:
                case (byte)Struct_test.Gongneng.Channel_Delay:
                case (byte)Struct_test.Gongneng.CONNECTIONLOCATION:
                case (byte)Struct_test.Gongneng.IP:
                case EQ_Type:
                case EQ_Boost:
                case EQ_Freq:
                case EQ_Freq_Boost:
                case EQ_Q:
                case EQ_Bypass:
                case PreSpeaker:
                    return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void toUI(Action action)
        {
            // When there is no Application, during startup or shutdown, the action is dropped
            // rather than run on the calling thread.
            if (Application.Current != null)
            {
                // BeginInvoke queues without waiting, so the socket thread never blocks on the UI.
                Application.Current.Dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// On the UI thread: a discovery reply adds or updates the row; data of the open device
        /// goes to its RD_* setter.
        /// </summary>
        static void onDevice(Struct_test.structHeader h, byte[] body, string ip)
        {
            // The row can be missing, for example on a new device's first search reply; the mode
            // number is then 0.
            Device_Info di = MainWindow.main_Table.getDeiveInfo_IP(ip);
            short modeNum = di == null ? (short)0 : (short)di.ModeNumber;
            // Every message that reaches the UI thread, search replies included, goes first to
            // VALLALOR_Server with the row's mode number and the header's Link.
            VALLALOR_Server.VALLALOR_Receive_Device(h.Function_code, body, ip, modeNum, h.Link);
            if (h.Function_code == 0)
            {
                // The row is keyed by the MAC text, and addDeives gets the sender's address with
                // it.
                Struct_test.Basic_information basic = (Struct_test.Basic_information)UDP_tool.BytesToStuct(body, typeof(Struct_test.Basic_information));
                MainWindow.main_Table.addDeives(basic, ip, UDP_tool.MACbyteToHexStr(basic.Local_mac_address));
                return;
            }
            // Runs for any address in that list, whether or not its window is open.
            if (h.Function_code == (byte)ProtocolFramework_.Request_ && VALLALOR_TCPclient.Nware_IPsContainsIP(ip))
            {
                VALLALOR_TCPclient.Nware_ChState_Monitor(ip, body);
            }
            // Serial-number READ answers are taken from any device, before the open-device filter,
            // and go nowhere else.
            if (h.Function_code == (byte)Struct_test.Gongneng.disp_to_data_serial_number && h.in_out_flag == (byte)Struct_test.in_out_flag.READ)
            {
                // Asked of listed devices from the main window; the reply names its MAC.
                RD_All.setSN_table(body);
                return;
            }
            // The group designer waits for one member's volume (kind 0) and mute (kind 1).
            if (h.Function_code == (byte)Struct_test.Gongneng.调音量 && body.Length >= 4 && QuanJu.ReInfo.IsWant(h.chx, 0, ip))
            {
                // Rounded to a whole number with Math.Round's default round-half-to-even: 12.6
                // becomes 13 and 12.5 becomes 12.
                QuanJu.Vol_CopyData = (int)Math.Round(BitConverter.ToSingle(body, 0));
            }
            if (h.Function_code == (byte)Struct_test.Gongneng.静音 && body.Length > 0 && QuanJu.ReInfo.IsWant(h.chx, 1, ip))
            {
                // The raw byte is stored. Like the volume above, this runs for devices other than
                // the open one too.
                QuanJu.Mute_CopyData = body[0];
            }
            // From here on, only data of the open device, while its window is open, is applied.
            if (!isInCW || !sameDevice(ip))
            {
                return;
            }
            // For the open device the mode number comes from QuanJu.Basic1, not from the table row
            // read above.
            modeNum = (short)QuanJu.Basic1.ModeNumber;
            // Input-flagged limiter fields go to setInputLimiter first. When it returns true the
            // switch below is skipped, even if the body was too short to use.
            if (h.in_out_flag == (byte)Struct_test.in_out_flag.input && setInputLimiter(h, body))
            {
                return;
            }
            switch (h.Function_code)
            {
                case (byte)ProtocolFramework_.Request_:
                    // Poll answers apply only while isRefresh holds and only when they carry a
                    // body.
                    if (isRefresh && body.Length > 0)
                    {
                        RD_All.setBasc(body, modeNum);
                    }
                    break;
                case (byte)Struct_test.Gongneng.setSync:
                    RD_All.setSync(body, modeNum);
                    break;
                case (byte)Struct_test.Gongneng.STANDBY:
                    if (body.Length > 0)
                    {
                        RD_All.setRunState(body[0] == 1);
                    }
                    break;
                case (byte)Struct_test.Gongneng.Save_or_Recall_function:
                    RD_All.setSave_Recall(body);
                    break;
                case (byte)UDP_CommunitionId.Mirror:
                    // Mirror data must be exactly the size of IOS_send_data; any other length is
                    // ignored.
                    if (body.Length == System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.IOS_send_data)))
                    {
                        RD_All.setIOS_data(body);
                    }
                    break;
                case (byte)UDP_CommunitionId.EQData:
                    setEQ(h, body);
                    break;
                case (byte)Struct_test.Gongneng.gainSt:
                case (byte)Struct_test.Gongneng.这是FIR滤波器部分:
                case (byte)Struct_test.Gongneng.Write_FIR:
                    // The FIR-related codes need at least 2048 bytes; shorter replies are ignored.
                    if (body.Length >= 2048)
                    {
                        RD_All.setFirData(body);
                    }
                    break;
                case (byte)Struct_test.Gongneng.setChOutput:
                    RD_All.setSpeakerData(body);
                    break;
                case (byte)Struct_test.Gongneng.Limiter:
                    RD_All.setLimiterData(h.chx, body);
                    break;
                case (byte)Struct_test.Gongneng.StatusPriority:
                    RD_All.setInputPriority(h, body);
                    break;
                case (byte)Struct_test.Gongneng.Gain_matching:
                    RD_All.setSource_Delay_Gain(h, body);
                    break;
                case (byte)Struct_test.Gongneng.FM_HZ:
                    RD_All.setFm_Hz(body);
                    break;
                case (byte)Struct_test.Gongneng.网络设置:
                case (byte)Struct_test.Gongneng.IP:
                    RD_All.setNetConfig(h, body);
                    break;
                case (byte)Struct_test.Gongneng.DEQParame:
                    if (body.Length == System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Dynamics_Processors_filter_compressor)))
                    {
                        RD_All.setDEQ((Struct_test.Dynamics_Processors_filter_compressor)UDP_tool.BytesToStuct(body, typeof(Struct_test.Dynamics_Processors_filter_compressor)), h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.静音:
                case (byte)Struct_test.Gongneng.Input_Mute:
                    if (body.Length > 0)
                    {
                        RD_All.setMute(body[0], h.chx, h.in_out_flag);
                    }
                    break;
                case (byte)Struct_test.Gongneng.调音量:
                case (byte)Struct_test.Gongneng.SetInputVolume:
                    if (body.Length >= 4)
                    {
                        // The first 4 bytes are read as a float. in_out_flag is passed on with
                        // chx, so one setter serves both the input code and the output code.
                        RD_All.setVol(BitConverter.ToSingle(body, 0), h.chx, h.in_out_flag);
                    }
                    break;
                case (byte)Struct_test.Gongneng.延时:
                case (byte)Struct_test.Gongneng.SetInputDelay:
                    if (body.Length >= 4)
                    {
                        RD_All.setDealy(BitConverter.ToSingle(body, 0), h.chx, h.in_out_flag);
                    }
                    break;
                case (byte)Struct_test.Gongneng.倒相:
                case (byte)Struct_test.Gongneng.Inverted:
                    if (body.Length > 0)
                    {
                        RD_All.setPhase(body[0] == 1, h.chx, h.in_out_flag);
                    }
                    break;
                case (byte)Struct_test.Gongneng.峰值动态门限:
                    if (body.Length >= 4)
                    {
                        RD_All.setPeak_Threshold(BitConverter.ToSingle(body, 0), h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.峰值保持时间:
                    if (body.Length >= 2)
                    {
                        RD_All.setPeak_Hold(BitConverter.ToInt16(body, 0), h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.峰值释放时间:
                    if (body.Length >= 2)
                    {
                        RD_All.setPeak_Release(BitConverter.ToInt16(body, 0), h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.峰值限幅器旁路:
                    if (body.Length > 0)
                    {
                        RD_All.setPeak_Bypass(body[0] == 1, h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.有效值限幅旁路:
                    RD_All.setRMS_Bypass(body, h.chx);
                    break;
                case (byte)Struct_test.Gongneng.有效值限幅起始时间:
                    RD_All.setRMS_Attack(body, h.chx);
                    break;
                case (byte)Struct_test.Gongneng.有效值释放时间:
                    RD_All.setRMS_Release(body, h.chx);
                    break;
                case (byte)Struct_test.Gongneng.有效值限幅自动计算开关:
                    RD_All.setRMS_Auto(body, h.chx);
                    break;
                case (byte)Struct_test.Gongneng.桥接:
                    if (body.Length > 0)
                    {
                        RD_All.setBridge(body[0], h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.动态动态压缩:
                    if (body.Length > 0)
                    {
                        RD_All.setDzDy(body[0], h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.噪声发生器开关:
                    if (body.Length > 0)
                    {
                        RD_All.setNoiseGate(body[0] == 1, h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.有效值限幅门限:
                    // The output threshold the device worked out (asked by Clipboard.getCH_RMS_Auto).
                    if (h.in_out_flag == (byte)Struct_test.in_out_flag.Output && body.Length >= 4)
                    {
                        // Input thresholds never get here, because setInputLimiter claims them
                        // first.
                        RD_All.setRMS_Threshold(BitConverter.ToSingle(body, 0), h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.disp_to_data_serial_number:
                    // The Dante output source number of one channel (Channels.DanteOutSourceNum).
                    if (body.Length > 0)
                    {
                        RD_All.setDanteSourcenum(h, body);
                    }
                    break;
                case (byte)Struct_test.Gongneng.Source_select:
                    if (body.Length > 0)
                    {
                        RD_All.setSigna(body[0], h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.Analog_Single_Double:
                    // Segment 0 is the analog type; Channels sends the Dante type in Segment 1.
                    if (body.Length > 0 && h.Segment == 0)
                    {
                        RD_All.setAnalogType(body[0], h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.Input_signal_routing:
                    if (body.Length > 0)
                    {
                        RD_All.setRouting(body[0], h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.SetInputGain:
                    if (body.Length > 0)
                    {
                        // The byte is read as signed, so F6 gives -10.
                        RD_All.setGain((sbyte)body[0], h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.Mtx_ctrl_mute_gain_data:
                    // Channels.GainSet sends a bare float; the mixer slots send a routing_matrix.
                    if (body.Length == 4)
                    {
                        // Only the bare 4-byte float is applied; a body of any other length is
                        // left alone.
                        RD_All.setGainset(BitConverter.ToSingle(body, 0), h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.Feedback:
                    if (body.Length > 0)
                    {
                        RD_All.setFeedBack((sbyte)body[0], h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.FIR_ctrl:
                    if (body.Length > 0)
                    {
                        RD_All.setFIR_Bypass(body[0] == 1, h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.Channel_Delay:
                    if (body.Length > 0)
                    {
                        RD_All.setDelaySwitch(body[0], h.chx);
                    }
                    break;
                case (byte)Struct_test.Gongneng.CONNECTIONLOCATION:
                    if (body.Length > 0)
                    {
                        RD_All.setFindAmp(body[0]);
                    }
                    break;
                case EQ_Type:
                    if (body.Length == 1)
                    {
                        // Each numeric EQ code feeds two setters, and chx, Segment and in_out_flag
                        // are passed through as received.
                        RD_All.setType(h, body);
                        RD_All.setEqDotType(body, h.chx, h.Segment, h.in_out_flag);
                    }
                    break;
                case EQ_Boost:
                    if (body.Length == 4)
                    {
                        RD_All.setBoost(h, body);
                        RD_All.setEqDotGain(body, h.chx, h.Segment, h.in_out_flag);
                    }
                    break;
                case EQ_Freq:
                    if (body.Length == 4)
                    {
                        RD_All.setFreq(h, body);
                        RD_All.setEqDotHz(body, h.chx, h.Segment, h.in_out_flag);
                    }
                    break;
                case EQ_Freq_Boost:
                    if (body.Length == 8)
                    {
                        // Only an 8-byte body is accepted, and it goes to a single setter.
                        RD_All.setFreq_and_Boost(h, body);
                    }
                    break;
                case EQ_Q:
                    if (body.Length == 4)
                    {
                        RD_All.setQ(h, body);
                        RD_All.setEqDotQ(body, h.chx, h.Segment, h.in_out_flag);
                    }
                    break;
                case EQ_Bypass:
                    if (body.Length == 1)
                    {
                        RD_All.setCH_bypass(h, body);
                    }
                    break;
                case PreSpeaker:
                    RD_All.setPreSpeakerData(body);
                    break;
            }
        }

        /// <summary>
        /// One field of an input limiter (sent by Limiters with in_out_flag 0): laid over the
        /// input's present limiter, the whole goes to setInputPeakLimiter or setInputRMSLimiter.
        /// The maxima stay 0, which those setters take as "keep the present maximum".
        /// Returns false for any other function code.
        /// </summary>
        static bool setInputLimiter(Struct_test.structHeader h, byte[] body)
        {
            // Returns false when chx names no input, so the message falls through to the switch in
            // onDevice.
            Channels ch = Clipboard.getCHInput(h.chx);
            if (ch == null)
            {
                return false;
            }
            Limiters l = ch.Limiter;
            Struct_test.peak_Limiter_data peak;
            Struct_test.RMS_Limiter_data rms;
            switch (h.Function_code)
            {
                case (byte)Struct_test.Gongneng.峰值动态门限:
                    if (body.Length >= 4)
                    {
                        // Each case rebuilds the whole limiter from the input's present values and
                        // changes one field, so the setter always gets a complete set.
                        peak = peakOf(l);
                        peak.f_peak_Limiter_Threshold.peak_Limiter_Thresholds = BitConverter.ToSingle(body, 0);
                        RD_All.setInputPeakLimiter(peak, h.chx);
                    }
                    // Returns true even when the body is too short, so a short input-limiter
                    // message is dropped rather than handled as an output.
                    return true;
                case (byte)Struct_test.Gongneng.峰值保持时间:
                    if (body.Length >= 2)
                    {
                        peak = peakOf(l);
                        peak.f_peak_Limiter_hold.peak_Limiter_holds = BitConverter.ToInt16(body, 0);
                        RD_All.setInputPeakLimiter(peak, h.chx);
                    }
                    return true;
                case (byte)Struct_test.Gongneng.峰值释放时间:
                    if (body.Length >= 2)
                    {
                        peak = peakOf(l);
                        peak.f_peak_Limiter_Decay.peak_Limiter_Decays = BitConverter.ToInt16(body, 0);
                        RD_All.setInputPeakLimiter(peak, h.chx);
                    }
                    return true;
                case (byte)Struct_test.Gongneng.峰值限幅器旁路:
                    if (body.Length > 0)
                    {
                        peak = peakOf(l);
                        peak.f_peak_Limiter_Bypass.peak_Limiter_bypass = body[0];
                        RD_All.setInputPeakLimiter(peak, h.chx);
                    }
                    return true;
                case (byte)Struct_test.Gongneng.有效值限幅门限:
                    if (body.Length >= 4)
                    {
                        rms = rmsOf(l);
                        rms.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds = BitConverter.ToSingle(body, 0);
                        RD_All.setInputRMSLimiter(rms, h.chx);
                    }
                    return true;
                case (byte)Struct_test.Gongneng.有效值限幅起始时间:
                    if (body.Length >= 2)
                    {
                        rms = rmsOf(l);
                        rms.f_RMS_Limiter_Attack.RMS_Limiter_Attacks = BitConverter.ToInt16(body, 0);
                        RD_All.setInputRMSLimiter(rms, h.chx);
                    }
                    return true;
                case (byte)Struct_test.Gongneng.有效值释放时间:
                    if (body.Length >= 2)
                    {
                        rms = rmsOf(l);
                        rms.f_RMS_Limiter_Release.RMS_Limiter_Releases = BitConverter.ToInt16(body, 0);
                        RD_All.setInputRMSLimiter(rms, h.chx);
                    }
                    return true;
                case (byte)Struct_test.Gongneng.有效值限幅旁路:
                    if (body.Length > 0)
                    {
                        rms = rmsOf(l);
                        rms.f_RMS_Limiter_Bypass.RMS_Limiter_bypass = body[0];
                        RD_All.setInputRMSLimiter(rms, h.chx);
                    }
                    return true;
                case (byte)Struct_test.Gongneng.有效值限幅自动计算开关:
                    if (body.Length > 0)
                    {
                        rms = rmsOf(l);
                        rms.f_RMS_Limiter_Auto.RMS_Limiter_auto = body[0];
                        RD_All.setInputRMSLimiter(rms, h.chx);
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The input's present peak limiter; the maximum stays 0.
        /// </summary>
        static Struct_test.peak_Limiter_data peakOf(Limiters l)
        {
            // Fields not set below stay 0 in the new struct, which is how the maximum stays 0.
            Struct_test.peak_Limiter_data peak = new Struct_test.peak_Limiter_data();
            peak.f_peak_Limiter_Threshold.peak_Limiter_Thresholds = (float)l.Peak_Value;
            peak.f_peak_Limiter_hold.peak_Limiter_holds = (short)l.Peak_KeepTime;
            peak.f_peak_Limiter_Decay.peak_Limiter_Decays = (short)l.Peak_endTime;
            peak.f_peak_Limiter_Bypass.peak_Limiter_bypass = (byte)(l.Peak_Bypass ? 1 : 0);
            return peak;
        }

        /// <summary>
        /// The input's present RMS limiter (auto on is 0); the maximum stays 0.
        /// </summary>
        static Struct_test.RMS_Limiter_data rmsOf(Limiters l)
        {
            Struct_test.RMS_Limiter_data rms = new Struct_test.RMS_Limiter_data();
            rms.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds = (float)l.RMS_Value;
            rms.f_RMS_Limiter_Attack.RMS_Limiter_Attacks = (short)l.RMS_StartTime;
            rms.f_RMS_Limiter_Release.RMS_Limiter_Releases = (short)l.RMS_endTime;
            rms.f_RMS_Limiter_Bypass.RMS_Limiter_bypass = (byte)(l.RMS_Bypass ? 1 : 0);
            // Auto is stored inverted: RMS_Auto true becomes 0 and false becomes 1, while bypass
            // maps true to 1.
            rms.f_RMS_Limiter_Auto.RMS_Limiter_auto = (byte)(l.RMS_Auto ? 0 : 1);
            return rms;
        }

        /// <summary>
        /// EQ of one channel (fn 52): inputs as input_filter_data, outputs as out_filter_data or,
        /// for the ten-band outputs, input_filter_data.
        /// </summary>
        static void setEQ(Struct_test.structHeader h, byte[] body)
        {
            // Both sizes come from marshalling the structs, so a body must match one of them
            // exactly.
            int inLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.input_filter_data));
            int outLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.out_filter_data));
            // in_out_flag 0 is an input and 1 an output. An output body the size of
            // input_filter_data takes the ten-band path; any other size or flag is ignored.
            if (h.in_out_flag == 0 && body.Length == inLen)
            {
                RD_All.Input_eq((Struct_test.input_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.input_filter_data)), h.chx);
            }
            else if (h.in_out_flag == 1 && body.Length == outLen)
            {
                RD_All.Output_eq((Struct_test.out_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.out_filter_data)), h.chx);
            }
            else if (h.in_out_flag == 1 && body.Length == inLen)
            {
                RD_All.Output10_eq((Struct_test.input_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.input_filter_data)), h.chx);
            }
        }
        #endregion
    }
}
