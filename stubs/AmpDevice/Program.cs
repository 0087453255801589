// Stand-in for the amplifier hardware, which is not rebuilt: a console program that answers the
// program's UDP protocol on port 45455 of this machine, so that its network jobs can run without a
// device. It uses the program's own structs and UDP_tool, and only ever replies to the address a
// packet came from.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Udp;

namespace AmpDevice
{
    class Program
    {
        const int PartSize = 450;
        const int DataFlag = 55555;

        static Struct_test.Basic_information basic;
        static byte[] syncImage;
        /// <summary>
        /// Last body sent per function code, channel and direction.
        /// </summary>
        static Dictionary<string, byte[]> lastValues = new Dictionary<string, byte[]>();
        static Dictionary<string, byte[][]> partsOf = new Dictionary<string, byte[][]>();

        static int Main(string[] args)
        {
            Dictionary<string, string> opt = new Dictionary<string, string>
            {
                { "name", "Stand-in amplifier" },
                { "model", "STANDIN" },
                { "flow", "n" },
                { "in", "2" },
                { "out", "4" },
                { "line", "0" },
                { "version", "102118" },
                { "mac", "02:00:00:00:00:01" },
                { "gain", "39" },
                { "bind", "127.0.0.1" }
            };
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (!args[i].StartsWith("--") || !opt.ContainsKey(args[i].Substring(2)))
                {
                    return usage("unknown option " + args[i]);
                }
                opt[args[i].Substring(2)] = args[i + 1];
            }
            if (args.Length % 2 != 0)
            {
                return usage("missing value for " + args[args.Length - 1]);
            }
            string error = setDevice(opt);
            if (error != null)
            {
                return usage(error);
            }

            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Parse(opt["bind"]), UDP.DevicePort));
            Console.WriteLine("Stand-in amplifier on " + opt["bind"] + ":" + UDP.DevicePort + ", machine name "
                + Encoding.Default.GetString(basic.Machine_name).TrimEnd('\0') + ", MAC " + UDP_tool.MACbyteToHexStr(basic.Local_mac_address)
                + ", sync image " + syncImage.Length + " bytes");
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] data;
                try
                {
                    data = udp.Receive(ref from);
                }
                catch (SocketException)
                {
                    continue;
                }
                byte[] content = collect(data, from);
                if (content != null)
                {
                    answer(udp, content, from);
                }
            }
        }

        static int usage(string error)
        {
            Console.Error.WriteLine(error);
            Console.Error.WriteLine("usage: AmpDevice.exe [--name display-name] [--model model] [--flow n|r|B] [--in 1-9] [--out 1-9]"
                + " [--line 0-9] [--version 6 digits] [--mac 02:00:00:00:00:01] [--gain 39] [--bind 127.0.0.1|0.0.0.0]");
            return 2;
        }

        /// <summary>
        /// Builds the discovery answer and the sync image. The machine name is laid out as
        /// Device_Info reads it: inputs at 2, line mode at 3, outputs at 4, flow at 5, V_Tag (hex)
        /// at 6-7, '-' at 8, the version at 9-14, then the model from 16.
        /// </summary>
        static string setDevice(Dictionary<string, string> opt)
        {
            string version = opt["version"];
            if (version.Length != 6 || !version.All(char.IsDigit))
            {
                return "--version takes 6 digits";
            }
            foreach (string key in new[] { "in", "out", "line" })
            {
                if (opt[key].Length != 1 || !char.IsDigit(opt[key][0]))
                {
                    return "--" + key + " takes one digit";
                }
            }
            string flow = opt["flow"];
            string model = opt["model"];
            if (model.Length < 1 || model.Length > 16)
            {
                return "--model takes 1 to 16 characters";
            }
            string name = "SA" + opt["in"] + opt["line"] + opt["out"] + flow + version.Substring(0, 2) + "-" + version + "-" + model;
            int v_num = int.Parse(version.Substring(3, 3));
            switch (flow)
            {
                case "n":
                case "r":
                    syncImage = (byte[])VirtualDatas.VirtualSyncData_n.Clone();
                    break;
                case "B":
                    syncImage = UDP_tool.StructToBytes(v_num == 119 ? (object)VirtualDatas.getSynData119() : VirtualDatas.getSynData118());
                    break;
                default:
                    return "the program holds a default sync image only for flow n, r and B";
            }
            byte[] mac = opt["mac"].Split(':').Select(s => Convert.ToByte(s, 16)).ToArray();
            if (mac.Length != 6)
            {
                return "--mac takes six hex bytes";
            }
            basic = new Struct_test.Basic_information
            {
                Machine_name = fixedBytes(name, 32),
                Local_mac_address = mac,
                Analog_signal_Input_chx = byte.Parse(opt["in"]),
                Output_chx = byte.Parse(opt["out"]),
                Gain_max = byte.Parse(opt["gain"]),
                Machine_state = 0,
                Auto_name = fixedBytes(opt["name"], 32)
            };
            return null;
        }

        static byte[] fixedBytes(string s, int size)
        {
            byte[] bs = new byte[size];
            byte[] text = Encoding.Default.GetBytes(s);
            Array.Copy(text, bs, Math.Min(text.Length, size));
            return bs;
        }

        /// <summary>
        /// One datagram: the parts of a packet (each led by networkData) are put together; the
        /// whole is returned without its check code once it is complete and its check code holds.
        /// </summary>
        static byte[] collect(byte[] data, IPEndPoint from)
        {
            if (data.Length < 10 || BitConverter.ToInt32(data, 0) != DataFlag)
            {
                return null;
            }
            Struct_test.networkData nd = (Struct_test.networkData)UDP_tool.BytesToStuct(data, typeof(Struct_test.networkData));
            byte[] whole = UDP_tool.byteCut(data, 10, data.Length - 10) ?? new byte[0];
            if (nd.packets_count > 1)
            {
                byte[][] parts;
                string key = from.ToString();
                if (nd.packets_stepcount == 1 || !partsOf.TryGetValue(key, out parts) || parts.Length != nd.packets_count)
                {
                    parts = new byte[nd.packets_count][];
                    partsOf[key] = parts;
                }
                if (nd.packets_stepcount < 1 || nd.packets_stepcount > parts.Length)
                {
                    return null;
                }
                parts[nd.packets_stepcount - 1] = whole;
                if (nd.packets_stepcount != nd.packets_count || parts.Any(p => p == null))
                {
                    return null;
                }
                partsOf.Remove(key);
                whole = parts.SelectMany(p => p).ToArray();
            }
            if (whole.Length < 13)
            {
                return null;
            }
            byte[] content = UDP_tool.byteCut(whole, 0, whole.Length - 3);
            byte[] code = UDP_tool.getCheckCode(content);
            for (int i = 0; i < 3; i++)
            {
                if (code[i] != whole[content.Length + i])
                {
                    Console.WriteLine("bad check code from " + from);
                    return null;
                }
            }
            return content;
        }

        /// <summary>
        /// Discovery gets Basic_information, the sync request the sync image; any other command is
        /// acknowledged with its own header (same function code) and the last body kept for it.
        /// The periodic state query is answered with its header alone (the program holds no
        /// default state image), so the open control window sees the device alive.
        /// </summary>
        static void answer(UdpClient udp, byte[] content, IPEndPoint from)
        {
            Struct_test.structHeader h = (Struct_test.structHeader)UDP_tool.BytesToStuct(content, typeof(Struct_test.structHeader));
            byte[] body = UDP_tool.byteCut(content, 10, content.Length - 10) ?? new byte[0];
            string fn = Enum.GetName(typeof(Struct_test.Gongneng), h.Function_code) ?? h.Function_code.ToString();
            Console.WriteLine(from + ": function " + fn + ", status " + h.Status_code + ", ch " + h.chx + ", flag " + h.in_out_flag + ", " + body.Length + " bytes");
            if (h.Function_code == 0 && h.Status_code == (byte)Struct_test.Responsed.询问)
            {
                reply(udp, h, basic, from);
                return;
            }
            if (h.Function_code == (byte)ProtocolFramework_.Request_)
            {
                reply(udp, h, null, from);
                return;
            }
            bool isWholeImage = h.Function_code == (byte)Struct_test.Gongneng.setSync || h.Function_code == (byte)Struct_test.Gongneng.File;
            if (h.Function_code == (byte)Struct_test.Gongneng.setSync && body.Length == 0)
            {
                reply(udp, h, syncImage, from);
                return;
            }
            string key = h.Function_code + "/" + h.chx + "/" + h.in_out_flag;
            if (body.Length > 0)
            {
                lastValues[key] = body;
                if (isWholeImage && body.Length == syncImage.Length)
                {
                    syncImage = body;
                }
            }
            else
            {
                lastValues.TryGetValue(key, out body);
            }
            reply(udp, h, body, from);
        }

        /// <summary>
        /// Frames as the program does (UDP.pack): header + body + check code, in parts of 450
        /// bytes, each led by its networkData.
        /// </summary>
        static void reply(UdpClient udp, Struct_test.structHeader h, object body, IPEndPoint to)
        {
            h.Head = 85;
            byte[] bs = UDP_tool.byteMerger(UDP_tool.StructToBytes(h), UDP_tool.StructToBytes(body));
            bs = UDP_tool.byteMerger(bs, UDP_tool.getCheckCode(bs));
            int count = bs.Length / PartSize + 1;
            for (int step = 1; step <= count; step++)
            {
                Struct_test.networkData nd = new Struct_test.networkData
                {
                    data_flag = DataFlag,
                    packets_count = (byte)count,
                    packets_lastlenth = (short)(bs.Length % PartSize),
                    packets_stepcount = (byte)step
                };
                int len = step < count ? PartSize : bs.Length % PartSize;
                byte[] part = UDP_tool.byteMerger(UDP_tool.StructToBytes(nd), UDP_tool.byteCut(bs, (step - 1) * PartSize, len));
                udp.Send(part, part.Length, to);
            }
        }
    }
}
