using System.Collections.Generic;
using System.Net.Sockets;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// The TCP server that control systems connect to: dic_clients holds the connected clients by
    /// their address; while one is connected some commands ask the device for a reply.
    /// Nothing in the program starts listening, so the table stays empty.
    /// </summary>
    class VALLALOR_TCPserver
    {
        public Dictionary<string, TcpClient> dic_clients = new Dictionary<string, TcpClient>();

        /// <summary>
        /// 关闭所有客户端
        /// </summary>
        public void CloseServer()
        {
            lock (dic_clients)
            {
                foreach (TcpClient client in dic_clients.Values)
                {
                    client.Close();
                }
                dic_clients.Clear();
            }        }
    }
}
