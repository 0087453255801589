using System.Collections.Generic;
using System.Net.Sockets;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// The TCP server side of the VALLALOR link: the clients connected to it, by their address.
    /// While any client is connected, some commands ask the device for a reply.
    /// </summary>
    class VALLALOR_TCPserver
    {
        public Dictionary<string, TcpClient> dic_clients = new Dictionary<string, TcpClient>();

        /// <summary>
        /// Closes every connected client (on program exit).
        /// </summary>
        public void CloseServer()
        {
            foreach (TcpClient client in dic_clients.Values)
            {
                client.Close();
            }
            dic_clients.Clear();
        }
    }
}
