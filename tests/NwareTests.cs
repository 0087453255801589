/*
 * Tests a static TCP client class and its static device list. The first test opens a loopback
 * listener on a free port and points the client at it. It accepts the connection, sends raw
 * command lines and reads the reply. The other tests cover the online check for closed or null
 * clients, and deleting a device while its list is being enumerated. The client's settings are
 * static, so values set here stay in place for later tests.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;
using 上位机控制程序1.Udp;

namespace Tests
{
    // The NWare monitor's TCP client, against a listener on this machine.
    public class NwareTests
    {
        [Fact]
        public void Server_commands_are_handled_after_a_bare_line_end_and_a_bad_address_is_ignored()
        {
            // Port 0 makes the OS pick a free port, which is read back from LocalEndpoint below.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            try
            {
                VALLALOR_TCPclient.Server_ip = IPAddress.Loopback;
                VALLALOR_TCPclient.Server_port = ((IPEndPoint)server.LocalEndpoint).Port;
                VALLALOR_TCPclient.Local_ip = IPAddress.Loopback;
                // Local_IPE is private, so reflection sets it so that the client binds to loopback
                // on a port the OS chooses.
                typeof(VALLALOR_TCPclient).GetField("Local_IPE", BindingFlags.NonPublic | BindingFlags.Static)
                    .SetValue(null, new IPEndPoint(IPAddress.Loopback, 0));
                VALLALOR_TCPclient.setConnect();
                using (TcpClient link = server.AcceptTcpClient())
                {
                    NetworkStream stream = link.GetStream();
                    stream.ReadTimeout = 3000;
                    StreamReader reader = new StreamReader(stream, Encoding.Default);
                    // A bare CR LF goes first, so an empty line must not stop the commands after
                    // it from being handled.
                    stream.Write(new byte[] { 13, 10 }, 0, 2);
                    Thread.Sleep(200);
                    // "none" cannot be parsed as an address, so the check at the end expects
                    // Server_ip to stay loopback.
                    byte[] command = Encoding.Default.GetBytes("ServerIPSet:none\r\n");
                    stream.Write(command, 0, command.Length);
                    Thread.Sleep(200);
                    command = Encoding.Default.GetBytes("IntervalTimeSet:5\r\n");
                    stream.Write(command, 0, command.Length);

                    // The 3000 ms ReadTimeout makes ReadLine throw instead of hanging if no reply
                    // comes.
                    Assert.Equal("IntervalTimeSet \"5s\" true", reader.ReadLine());
                    Assert.Equal(IPAddress.Loopback, VALLALOR_TCPclient.Server_ip);
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void A_closed_client_is_offline()
        {
            TcpClient client = new TcpClient();
            client.Close();
            Assert.False(VALLALOR_TCPclient.IsOnline(client));
            // A null client also counts as offline, not as an error.
            Assert.False(VALLALOR_TCPclient.IsOnline(null));
        }

        [Fact]
        public void Deleting_a_device_leaves_a_report_pass_that_is_under_way_intact()
        {
            VALLALOR_TCPclient.AddNware_IP("10.0.0.1");
            VALLALOR_TCPclient.AddNware_IP("10.0.0.2");
            // The pass starts before the delete. The second MoveNext must still succeed after the
            // list changes.
            using (var pass = VALLALOR_TCPclient.Nware_IPs.GetEnumerator())
            {
                Assert.True(pass.MoveNext());
                VALLALOR_TCPclient.setReceiveData("DeleteIP:10.0.0.2");
                Assert.True(pass.MoveNext());
            }
            Assert.False(VALLALOR_TCPclient.Nware_IPsContainsIP("10.0.0.2"));
        }
    }
}
