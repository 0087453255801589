/*
 * Drives the static UDP class over loopback. A local socket on the device port plays the device,
 * and replies are fed in either by socket or straight to receivePart. Packets have a 10-byte part
 * header, with the part count at byte 4, the length at bytes 5-6 and the part index at byte 7,
 * followed by the struct header, the body and a 3-byte check code. UDP keeps its target address
 * and flags in static state, so each test sets what it reads first.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace Tests
{
    // Loopback only: the program's socket is opened without the discovery broadcast, and the
    // device address is set to 127.0.0.1.
    public class UdpTests
    {
        /// <summary>
        /// Polls for up to 200 x 10 ms, about two seconds, and then returns whether the condition
        /// was met or not.
        /// </summary>
        static void wait(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void SendStruct_arrives_as_networkData_header_body_and_check_code()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, UDP.DevicePort)))
            {
                device.Client.ReceiveTimeout = 2000;
                UDP.open();
                UDP.setSendIP("127.0.0.1");
                UDP.SendStruct(Struct_test.Gongneng.STANDBY, 2, new Struct_test.Standby_data { Standby = 1 });
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] bs = device.Receive(ref from);

                // 10 bytes of part header, 10 of struct header, 1 byte of standby body and 3 of
                // check code.
                Assert.Equal(10 + 10 + 1 + 3, bs.Length);
                // Part count 1, a length of 14 (10 + 1 + 3) and part index 1.
                Assert.Equal(new byte[] { 0x03, 0xD9, 0x00, 0x00, 1, 14, 0, 1 }, bs.Take(8).ToArray());
                Assert.Equal(0x55, bs[10]);
                Assert.Equal((byte)Struct_test.Gongneng.STANDBY, bs[11]);
                Assert.Equal(2, bs[13]);
                Assert.Equal(1, bs[20]);
                // The check code covers the struct header and the body, bytes 10 to 20.
                Assert.Equal(UDP_tool.getCheckCode(bs.Skip(10).Take(11).ToArray()), bs.Skip(21).ToArray());
            }
        }

        [Fact]
        public void Gain_matching_source_goes_in_Segment_with_in_out_flag_0()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, UDP.DevicePort)))
            {
                device.Client.ReceiveTimeout = 2000;
                UDP.open();
                UDP.setSendIP("127.0.0.1");
                // As Channels sends an AES gain match of input 1; RD_All.setSource_Delay_Gain
                // reads the source from Segment and takes only in_out_flag 0.
                UDP.SendStruct(Struct_test.Gongneng.Gain_matching, 1, Channels.AESSource, new Struct_test.gain_matching_data());
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] bs = device.Receive(ref from);

                // Bytes 13, 14 and 15 are chx, in_out_flag and Segment, and the source must be 2
                // in Segment.
                Assert.Equal(1, bs[13]);
                Assert.Equal(0, bs[14]);
                Assert.Equal(2, bs[15]);
            }
        }

        [Fact]
        public void A_device_without_a_network_address_keeps_no_earlier_target()
        {
            UDP.setSendIP("127.0.0.1");
            UDP.setSendIP("");
            // An empty address resets the target to Any, so packets are not sent on to the last
            // device.
            Assert.Equal(IPAddress.Any, UDP.SEND_IP.Address);
        }

        [Fact]
        public void Long_data_goes_in_450_byte_parts()
        {
            var parts = UDP.pack(new Struct_test.structHeader { Function_code = 1 }, new byte[1000]);
            // 10 + 1000 + 3 = 1013 bytes: 450, 450 and 113.
            Assert.Equal(new[] { 460, 460, 123 }, parts.Select(p => p.Length).ToArray());
            // Every part repeats the total count of 3, and bytes 5-6 hold that part's own length.
            Assert.All(parts, p => Assert.Equal(3, p[4]));
            Assert.Equal(new byte[] { 1, 2, 3 }, parts.Select(p => p[7]).ToArray());
            Assert.Equal(113, BitConverter.ToInt16(parts[2], 5));
        }

        [Fact]
        public void Acknowledgement_from_the_device_sets_isSendSuccess()
        {
            UDP.open();
            UDP.setSendIP("127.0.0.1");
            UDP.isSendSuccess = false;
            // Sends a request first, so that the reply below acknowledges something.
            UDP.send(new Struct_test.structHeader { Function_code = (byte)UDP_CommunitionId.WEBCODE, Status_code = 1 }, new byte[4]);
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                foreach (byte[] part in UDP.pack(new Struct_test.structHeader { Function_code = (byte)UDP_CommunitionId.WEBCODE, Status_code = 1 }, null))
                {
                    // The reply goes to the program's own receive port, as a device's would.
                    device.Send(part, part.Length, new IPEndPoint(IPAddress.Loopback, UDP.LocalPort));
                }
                // The flag is set by the receive side on its own thread, so the test waits for it.
                wait(() => UDP.isSendSuccess);
            }
            Assert.True(UDP.isSendSuccess);
        }

        [Fact]
        public void Update_reply_names_the_next_step_or_a_resend()
        {
            UDP.setSendIP("127.0.0.1");
            // Starts an update at step 3 with an 8-byte file, so that replies are read as update
            // replies.
            UDP.SendBinFile(new byte[8], 3);
            UDP.isUpdateSend = false;
            UDP.isRetry = false;

            foreach (byte[] part in UDP.pack(new Struct_test.structHeader { Function_code = (byte)UDP_CommunitionId.UpdateBin }, null))
            {
                UDP.receivePart(part.Take(10).ToArray(), part.Skip(10).ToArray(), "127.0.0.1");
            }
            Assert.True(UDP.isUpdateSend);
            Assert.False(UDP.isRetry);
            // A reply with no body moves to the next step: 4, one past the 3 given above.
            Assert.Equal(4, UDP.retryStep);

            foreach (byte[] part in UDP.pack(new Struct_test.structHeader { Function_code = (byte)UDP_CommunitionId.UpdateBin }, BitConverter.GetBytes((short)2)))
            {
                UDP.receivePart(part.Take(10).ToArray(), part.Skip(10).ToArray(), "127.0.0.1");
            }
            Assert.True(UDP.isRetry);
            // A body holding 2 asks for step 2 to be sent again.
            Assert.Equal(2, UDP.retryStep);
        }

        [Fact]
        public void Multi_part_reply_is_joined_and_a_bad_check_code_is_dropped()
        {
            UDP.setSendIP("127.0.0.1");
            string name = new string('V', 600);
            var parts = UDP.pack(new Struct_test.structHeader { Function_code = (byte)UDP_CommunitionId.UpdateName, Status_code = (byte)Struct_test.Responsed.询问 }, Encoding.Default.GetBytes(name));
            // 10 + 600 + 3 = 613 bytes is more than one 450-byte part, so two parts are needed.
            Assert.Equal(2, parts.Count);

            UDP.Version = "";
            // Changing the last byte breaks the check code of the joined reply.
            parts[1][parts[1].Length - 1]++;
            foreach (byte[] part in parts)
            {
                UDP.receivePart(part.Take(10).ToArray(), part.Skip(10).ToArray(), "127.0.0.1");
            }
            // The joined reply fails the check, so it is dropped and Version keeps its old value.
            Assert.Equal("", UDP.Version);

            parts[1][parts[1].Length - 1]--;
            foreach (byte[] part in parts)
            {
                UDP.receivePart(part.Take(10).ToArray(), part.Skip(10).ToArray(), "127.0.0.1");
            }
            // With the byte restored, the two parts join into the full 600-character name.
            Assert.Equal(name, UDP.Version);
        }
    }
}
