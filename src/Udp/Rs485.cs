/*
 * Exchanges framed parts with devices on an RS485 bus through one serial port. Outgoing structs
 * are split by pack, and each part is prefixed with an address byte and written under a lock with
 * a pause after it. Incoming bytes from the port's DataReceived event build up in a buffer, and
 * readFrames cuts whole frames off its front and hands each part, with its "RS485-" name, to
 * receivePart. RS485_Pdata maps device MACs to bus addresses for searches and the state refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Udp
{
    public static partial class UDP
    {
        /// <summary>
        /// The RS485 serial layer. A frame is the device address (1-254, 0 for all) followed by
        /// one part as it goes over UDP (networkData + its share of header + body + check code).
        /// A device on the bus shows in the list as "RS485-" and its three-digit address.
        /// </summary>
        public static class Rs485
        {
            public static SerialPort serialPort;
            /// <summary>
            /// BaudRate_Index selects the rate from this table; the default 7 gives 115200.
            /// </summary>
            public static int[] BaudRates = { 2400, 4800, 9600, 14400, 19200, 38400, 57600, 115200, 230400, 460800, 921600 };
            public static int BaudRate_Index = 7;
            /// <summary>
            /// 每帧之后的等待（ms）
            /// </summary>
            public static int waitDelay = 20;
            /// <summary>
            /// 当前打开的设备在 RS485 上
            /// </summary>
            public static bool isUse = false;
            /// <summary>
            /// 周期查询允许（改波特率时暂停）
            /// </summary>
            public static bool isLoopSend = true;
            /// <summary>
            /// MAC -> RS485 地址
            /// </summary>
            public static Dictionary<string, byte> RS485_Pdata = new Dictionary<string, byte>();

            /// <summary>
            /// Remembers the port whose DataReceived is already hooked, so each port is subscribed
            /// once and a new port object gets its own subscription.
            /// </summary>
            static SerialPort hooked = null;
            /// <summary>
            /// Holds bytes received but not yet cut into frames. It is locked because serial events
            /// arrive on a thread other than the UI thread.
            /// </summary>
            static List<byte> received = new List<byte>();
            static object sendLock = new object();

            /// <summary>
            /// 刷新前把 RS485 设备设为离线，回复的设备重新上线
            /// </summary>
            public static void RefrashState()
            {
                foreach (Device_Info di in MainWindow.main_Table.Main_DeivesData)
                {
                    // Only rows named "RS485-" whose MAC has a known address are set offline;
                    // network devices keep their state.
                    if (di.IP.StartsWith("RS485-") && RS485_Pdata.ContainsKey(di.MAC))
                    {
                        di.Online = false;
                    }
                }
            }

            /// <summary>
            /// 搜索所有已知地址
            /// </summary>
            public static void Sendrefrash_RS485()
            {
                // The loop runs over a copy of the addresses, so a change to the dictionary during
                // the slow sends does not break it.
                foreach (byte adr in RS485_Pdata.Values.ToArray())
                {
                    Sendrefrash(adr);
                }
            }

            /// <summary>
            /// 搜索一个地址
            /// </summary>
            public static void Sendrefrash(byte adr)
            {
                write(adr, UDP_tool.SearchDeviceCode);
            }

            public static void SendSpecifyIP(Struct_test.structHeader h, object body, byte adr)
            {
                foreach (byte[] part in pack(h, body))
                {
                    write(adr, part);
                }
            }

            /// <summary>
            /// 发送到当前 RS485 设备（没有时发给全部）
            /// </summary>
            public static void SendStruct(Struct_test.Gongneng code, int ch, object body)
            {
                // Address 0, which reaches all devices, is used whenever the open device is not on
                // RS485.
                byte adr = isUse ? UDP_tool.getRS485IP(sendIP) : (byte)0;
                SendSpecifyIP(header(code, Struct_test.Responsed.Default, ch, 0, 0), body, adr);
            }

            static void write(byte adr, byte[] part)
            {
                // With no port, or a closed one, the part is dropped without any error.
                if (serialPort == null || !serialPort.IsOpen)
                {
                    return;
                }
                lock (sendLock)
                {
                    if (hooked != serialPort)
                    {
                        serialPort.DataReceived += DataReceived;
                        hooked = serialPort;
                    }
                    byte[] frame = UDP_tool.byteMerger(new byte[] { adr }, part);
                    try
                    {
                        serialPort.Write(frame, 0, frame.Length);
                    }
                    catch (Exception e) when (e is IOException || e is InvalidOperationException || e is TimeoutException)
                    {
                        Console.WriteLine(e.Message);
                    }
                    // The sleep happens inside the lock, so frames from all threads are at least
                    // waitDelay ms apart, 20 ms by default, and each caller blocks for that time.
                    Thread.Sleep(waitDelay);
                }
            }

            static void DataReceived(object sender, SerialDataReceivedEventArgs e)
            {
                SerialPort port = (SerialPort)sender;
                try
                {
                    byte[] bs = new byte[port.BytesToRead];
                    // Read may return fewer bytes than were asked for, so only the first n are
                    // kept.
                    int n = port.Read(bs, 0, bs.Length);
                    lock (received)
                    {
                        received.AddRange(bs.Take(n));
                        // Frames are cut under the same lock that guards the buffer, so bytes from
                        // two events cannot interleave.
                        readFrames();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            /// <summary>
            /// Takes whole frames off the front of the buffer; bytes before a networkData are
            /// dropped.
            /// </summary>
            static void readFrames()
            {
                // A frame needs at least 11 bytes: the address byte plus the 10-byte networkData.
                while (received.Count >= 11)
                {
                    // The int at offset 1 must equal DataFlag. If it does not, one byte is dropped
                    // and the check repeats, which realigns the buffer after stray bytes.
                    if (BitConverter.ToInt32(received.ToArray(), 1) != DataFlag)
                    {
                        received.RemoveAt(0);
                        continue;
                    }
                    byte[] nd_bs = received.Skip(1).Take(10).ToArray();
                    Struct_test.networkData nd = (Struct_test.networkData)UDP_tool.BytesToStuct(nd_bs, typeof(Struct_test.networkData));
                    // A part before the last one is PartSize long, and the last uses
                    // packets_lastlenth. With packets_count 3, for example, steps 1 and 2 take
                    // PartSize and step 3 takes the last length.
                    int len = nd.packets_stepcount < nd.packets_count ? PartSize : nd.packets_lastlenth;
                    if (received.Count < 11 + len)
                    {
                        // When the part is incomplete, the method returns and leaves the buffer
                        // untouched until more bytes arrive.
                        return;
                    }
                    // The address byte becomes a three-digit name, so address 5 gives "RS485-005".
                    string ip = "RS485-" + received[0].ToString("000");
                    byte[] part = received.Skip(11).Take(len).ToArray();
                    // The frame is removed before receivePart runs, so an exception there, caught
                    // in DataReceived, does not make the same frame be handled again.
                    received.RemoveRange(0, 11 + len);
                    receivePart(nd_bs, part, ip);
                }
            }
        }
    }
}
