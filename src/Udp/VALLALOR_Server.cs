/*
 * Relays text commands between a UDP client and networked devices, and answers the client with
 * each device's state in plain text. VALLALOR_Receive_Str parses incoming client text and
 * VALLALOR_Receive_Device stores device replies; both only record data in static fields and signal
 * one auto-reset event. The background loop started by init wakes on that event, turns a pending
 * command into a binary request (SendSwitch, queryRefrash, queryT_V_A), and formats a pending
 * device reply back to the client through sendStr. server_order holds the reply code the loop
 * expects, so device replies with other function codes are dropped. Every outgoing request is
 * framed by getHeader.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace 上位机控制程序1.Udp
{
    class VALLALOR_Server
    {
        private static Thread VALLALOR_Receive_Thread;
        /// <summary>
        /// Endpoint of the last accepted client command, copied in VALLALOR_Receive_Str. It stays
        /// null until a command arrives, and until then sendStr sends nothing.
        /// </summary>
        private static IPEndPoint send_IP = null;
        /// <summary>
        /// Pending client command such as "&lt;开机&gt;". The worker clears it to "" once the command
        /// has been dispatched.
        /// </summary>
        private static string Receive_str = "";
        /// <summary>
        /// Device address taken from the text before '&lt;' in the last client command. SendSwitch
        /// and queryT_V_A use it as their target, and reply case 6 compares it with the replying
        /// device.
        /// </summary>
        private static string server_IP;
        /// <summary>
        /// Function code of the device reply currently expected. SendSwitch sets it to 15,
        /// queryT_V_A to 6 and the broadcast query to 0; after a handled reply the worker puts back
        /// 110 unless it is 0.
        /// </summary>
        private static byte server_order = 110;
        /// <summary>
        /// Body of the last accepted device reply. A non-null value tells the worker that a reply
        /// is waiting.
        /// </summary>
        private static byte[] device_data = null;
        private static byte device_order = 110;
        private static string device_IP = null;
        private static short device_modeNum = 0;
        private static int device_link = 0;
        /// <summary>
        /// Starts signalled, so the worker's first WaitOne returns at once. Being auto-reset, each
        /// Set releases one wait, and several Sets made before the worker waits count as one.
        /// </summary>
        static EventWaitHandle wait = new EventWaitHandle(true, EventResetMode.AutoReset);

        /// <summary>
        /// Must be called once before any input arrives; until then nothing consumes the data
        /// stored by the two receive methods.
        /// </summary>
        public static void init()
        {
            VALLALOR_Receive_Thread = new Thread(ReceiveData);
            VALLALOR_Receive_Thread.IsBackground = true;
            VALLALOR_Receive_Thread.Start();
        }

        /// <summary>
        /// The bytes are decoded with Encoding.Default and trailing NUL padding is trimmed. Replace
        /// strips every "&lt;TcpServer:"/"&lt;TcpClient:" and every '&gt;', so the forwarded
        /// payload cannot contain '&gt;'.
        /// </summary>
        public static void VALLALOR_Receive_Str(byte[] bs, IPEndPoint IPEP)
        {
            string str = Encoding.Default.GetString(bs);
            string order = str.TrimEnd('\0');
            string s = order;
            if (order.StartsWith("<TcpServer:") && order.EndsWith(">"))
            {
                string strooo = order.Replace("<TcpServer:", "");
                strooo = strooo.Replace(">", "");
                VALLALOR_TCPclient.send(strooo);
                return;
            }
            else if (order.StartsWith("<TcpClient:") && order.EndsWith(">"))
            {
                string strooo = order.Replace("<TcpClient:", "");
                strooo = strooo.Replace(">", "");
                VALLALOR_TCPclient.setReceiveData(strooo);
                return;
            }

            // Any other text must look like "address<command>" and be at most 30 characters long;
            // anything else is ignored.
            int index = s.IndexOf("<");
            if (index < 0 || order.Length > 30)
            {
                return;
            }
            server_IP = s.Substring(0, index);
            order = order.Substring(index, order.Length - index);

            if (order.StartsWith("<") && order.EndsWith(">"))
            {
                Receive_str = order;
                // A new endpoint is built from the sender's address and port so that replies go to
                // the client that sent the command.
                send_IP = new IPEndPoint(IPEP.Address, IPEP.Port);
                wait.Set();
            }
        }

        /// <summary>
        /// A reply is accepted only when its code equals server_order, the code of the request last
        /// sent. Accepted data overwrites any reply the worker has not yet handled.
        /// </summary>
        public static void VALLALOR_Receive_Device(byte Function_code, byte[] body, string ip, short modeNum, int link)
        {
            if (server_order == Function_code)
            {
                device_data = body;
                device_order = Function_code;
                device_IP = ip;
                device_modeNum = modeNum;
                device_link = link;
                wait.Set();
            }
        }

        /// <summary>
        /// Runs forever on the background thread. After each wake it first handles a pending
        /// command and then a pending device reply, so one signal can serve both.
        /// </summary>
        private static void ReceiveData()
        {
            while (true)
            {
                wait.WaitOne();
                if (Receive_str != "" || !Receive_str.Equals(""))
                {
                    switch (Receive_str)
                    {
                        case "<开机>":
                            SendSwitch(0, server_IP);
                            break;
                        case "<待机>":
                            SendSwitch(1, server_IP);
                            break;
                        case "<查询开机状态>":
                            SendSwitch(2, server_IP);
                            break;
                        case "<查询所有在线设备>":
                            queryRefrash();
                            // While server_order is 0 it is not reset after a reply, so every
                            // device that answers the broadcast is reported.
                            server_order = 0;
                            break;
                        case "<查询通道信息>":
                            queryT_V_A(server_IP);
                            break;
                    }
                    Receive_str = "";
                }

                if (device_data != null)
                {
                    switch (device_order)
                    {
                        case 0:
                            // 456 is the Link value queryRefrash puts in its broadcast, so only
                            // answers to that broadcast are reported.
                            if (device_link == 456)
                            {
                                Struct_test.Basic_information _Basic_information
                                    = (Struct_test.Basic_information)UDP_tool.BytesToStuct(device_data, typeof(Struct_test.Basic_information));
                                int JQState;
                                // Machine state 4 is shown as 3 before the number is cast to
                                // Jiqizhuangtai and its name is sent.
                                if (_Basic_information.Machine_state == 4)
                                {
                                    JQState = 3;
                                }
                                else
                                {
                                    JQState = _Basic_information.Machine_state;
                                }
                                sendStr(((Struct_test.Jiqizhuangtai)((byte)JQState)).ToString(), device_IP);
                            }
                            break;
                        case 15:
                            Struct_test.Standby_data _Standby_data =
                                (Struct_test.Standby_data)UDP_tool.BytesToStuct(device_data, typeof(Struct_test.Standby_data));
                            string str = _Standby_data.Standby == 0 ? "已开机" : "已待机";
                            sendStr(str, device_IP);
                            break;
                        case 6:
                            // The channel report is sent only when the replying device is the one
                            // the client last addressed.
                            if (device_IP == server_IP)
                            {
                                sendStr(Back_T_V_AInfo(device_data, device_modeNum), device_IP);
                            }
                            break;
                    }
                    // Resetting to 110 rejects further replies until the next request; the 0 used
                    // by the broadcast query is kept.
                    if (server_order != 0)
                    {
                       server_order =110;
                    }
                    device_data = null;
                }
            }
        }

        /// <summary>
        /// Each reply line is "deviceIP text\n", encoded with Encoding.Default.
        /// </summary>
        private static void sendStr(string str, string ip)
        {
            if (send_IP != null)
            {
                str = ip + " " + str + "\n";
                byte[] bs = Encoding.Default.GetBytes(str);
                UDP.UDP_Receive.Send(bs, bs.Length, send_IP);
            }
        }

        /// <summary>
        /// The broadcast has a header only, with Link 456 and status code 2.
        /// </summary>
        private static void queryRefrash()
        {
            Struct_test.structHeader h = new Struct_test.structHeader { Head = 85, Link = 456,
                Function_code = 0, Status_code = 2 };
            byte[] buff = getHeader(h, null);
            UDP.UDP_Receive.Send(buff, buff.Length, UDP.BROADCAST_IP);
        }
        /// <summary>
        /// An address that does not parse sends nothing and leaves server_order unchanged.
        /// </summary>
        private static void queryT_V_A(string ip)
        {
            IPAddress address;
            if (!IPAddress.TryParse(ip, out address))
            {
                return;
            }
            Struct_test.structHeader h = new Struct_test.structHeader
            {
                Head = 85,
                Link = -1,
                Function_code = (byte)ProtocolFramework_.Request_,
                Status_code = (byte)2
            };
            byte[] buff = getHeader(h, null);
            // server_order is set before the send, so the reply, with code 6, can be accepted.
            server_order = 6;
            UDP.UDP_Receive.Send(buff, buff.Length, new IPEndPoint(IPAddress.Parse(ip), UDP.DevicePort));
        }
        /// <summary>
        /// order 0 sends status 0 with Standby 0, order 1 sends status 0 with Standby 1, and order
        /// 2 sends status 2. Any other value keeps the default status.
        /// </summary>
        public static void SendSwitch(int order, string ip)
        {
            IPAddress address;
            if (!IPAddress.TryParse(ip, out address))
            {
                return;
            }
            Struct_test.structHeader h = new Struct_test.structHeader();
            {
                h.Head = 85;
                h.Function_code = (byte)Struct_test.Gongneng.STANDBY;
                h.Link = -1;
            };
            Struct_test.Standby_data stru = new Struct_test.Standby_data { Standby = 0 };

            switch (order)
            {
                case 0:
                    h.Status_code = 0;
                    break;
                case 1:
                    h.Status_code = 0;
                    stru.Standby = 1;
                    break;
                case 2:
                    h.Status_code = 2;
                    break;
            }

            byte[] buff = getHeader(h, stru);
            // Expects a reply with code 15, which the worker reports as "已开机" when Standby is 0
            // and "已待机" otherwise.
            server_order = 15;
            UDP.UDP_Receive.Send(buff, buff.Length, new IPEndPoint(IPAddress.Parse(ip), UDP.DevicePort));
        }

        /// <summary>
        /// Only the model numbers 102, 202 and 404 produce text; every other value returns "".
        /// Currents and voltages are rounded to one decimal place.
        /// </summary>
        public static string Back_T_V_AInfo(byte[] body, short modeNum)
        {
            string str = "";
            switch (modeNum)
            {
                case 101:
                    break;
                case 102://Handling_Device_Temperature_Voltage_Current
                    Struct_test.T_V_I_C_F_information _T_V_I_C =
                        (Struct_test.T_V_I_C_F_information)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information));
                    str += "电源温度" + Math.Round(_T_V_I_C.s_Type_Temperature.temperature_all, 1) + "℃ \n";
                    str += "1通道 电流" + Math.Round(_T_V_I_C.s_Current1.Current_all, 1);
                    str += "A 电压" + Math.Round(_T_V_I_C.s_Voltage1.Voltage_all, 1);
                    str += "V  状态" + getState(_T_V_I_C.Machine_state1) + "\n";
                    str += "2通道 电流" + Math.Round(_T_V_I_C.s_Current2.Current_all, 1);
                    str += "A 电压" + Math.Round(_T_V_I_C.s_Voltage2.Voltage_all, 1);
                    str += "V  状态" + getState(_T_V_I_C.Machine_state2) + "\n";
                    break;
                case 202://PH44RL
                    Struct_test.T_V_I_C_F_information_44 stru44 =
                        (Struct_test.T_V_I_C_F_information_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information_44));
                    // The last entry of Ts is reported as the supply temperature. Entries 0 and 1
                    // are the per-channel temperatures, and for 404 entries 0 to 3 are.
                    str += "电源温度" + Math.Round(stru44.Ts[stru44.Ts.Length - 1].temperature_all, 0) + "℃ \n";
                    for (int i = 0; i < 2; i++)
                    {
                        str += (i + 1) + "通道 电流" + Math.Round(stru44.As[i].Current_all, 1);
                        str += "A 电压" + Math.Round(stru44.Vs[i].Voltage_all, 1);
                        str += "V  温度" + Math.Round(stru44.Ts[i].temperature_all, 0);
                        str += "℃ 状态" + getState(stru44.States[i]) + "\n";
                    }
                    break;
                case 404://PH44HD
                    Struct_test.T_V_I_C_F_information_44 stru44hd =
                        (Struct_test.T_V_I_C_F_information_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information_44));
                    str += "电源温度" + Math.Round(stru44hd.Ts[stru44hd.Ts.Length - 1].temperature_all, 0) + "℃ \n";
                    for (int i = 0; i < 4; i++)
                    {
                        str += (i + 1) + "通道 电流" + Math.Round(stru44hd.As[i].Current_all, 1);
                        str += "A 电压" + Math.Round(stru44hd.Vs[i].Voltage_all, 1);
                        str += "V  温度" + Math.Round(stru44hd.Ts[i].temperature_all, 0);
                        str += "℃ 状态" + getState(stru44hd.States[i]) + "\n";
                    }
                    break;
                case 606:
                    break;
                case 707://BTL_C3/C6/C9/C12
                    break;
                case 708://BTL_C
                    break;
                case 303://PL1
                    break;
                case 505://PH48RL
                    break;
            }
            return str;
        }

        /// <summary>
        /// Any value that is not one of the listed states is also reported as "Normal".
        /// </summary>
        public static string getState(int index)
        {
            switch (index)
            {
                case (int)Struct_test.State.Normal: return "Normal";
                case (int)Struct_test.State.Standby: return "Standby";
                case (int)Struct_test.State.Fault: return "Fault";
                case (int)Struct_test.State.Open: return "Open";
                case (int)Struct_test.State.Overload: return "Overload";
                case (int)Struct_test.State.Clip: return "Clip";
                default: return "Normal";
            }
        }

        /// <summary>
        /// Builds the frame as header, then body, then check code, and prefixes it with a
        /// networkData record. Head is forced to 85 whatever the caller set.
        /// </summary>
        public static byte[] getHeader(Struct_test.structHeader h, object body)
        {
            h.Head = 85;
            byte[] bs = UDP_tool.byteMerger(UDP_tool.StructToBytes(h), UDP_tool.StructToBytes(body));
            bs = UDP_tool.byteMerger(bs, UDP_tool.getCheckCode(bs));

            var packet_all_length = bs.Length;
            // Example: a 500-byte frame gives packets_count 500/450+1 = 2 and packets_lastlenth
            // 50, and a 100-byte frame gives 1 and 100. The step count is always 1.
            var packets_count = (byte)(packet_all_length / 450 + 1);
            var packets_lastlenth = (short)(packet_all_length % 450);
            byte packets_stepcount = 1;

            Struct_test.networkData ha = new Struct_test.networkData
            {
                data_flag = 55555,
                machine_mode = 0,
                packets_count = packets_count,
                packets_lastlenth = packets_lastlenth,
                packets_stepcount = packets_stepcount,
                data_state = 0
            };
            return UDP_tool.byteMerger(UDP_tool.StructToBytes(ha), bs);
        }
    }
}
