/*
 * Finds wall screens on the network over UDP and loads their group names into bindable
 * collections. Every message is a fixed five-byte header, an order byte, a body and a check code,
 * exchanged on port 45454. RequestWallScreenInfo broadcasts order 0. Each screen that answers is
 * added once by IP, and its requestGroupInfo sends order 1; each order-1 reply then adds one group
 * to that screen. ReceiveData checks every frame and makes the table changes on the WPF dispatcher
 * thread, because the collections may be bound to the UI.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows;

namespace 上位机控制程序1.Udp
{
    class WallUdp
    {
        #region

        /// <summary>
        /// Single shared table that holds every discovered screen.
        /// </summary>
        public static WallScreenTable WScreenTable = new WallScreenTable();

        public class WallScreenTable
        {
            public ObservableCollection<WallScreenInfo> wallScreens = new ObservableCollection<WallScreenInfo>();
            public WallScreenTable()
            {

            }

            /// <summary>
            /// Adds a screen only if no entry already has the same IP, so repeated discovery
            /// replies do not create duplicates.
            /// </summary>
            public void addWallScreen(string ip)
            {
                var items = wallScreens.Where(item => item.IP == ip);
                if (items.Count() <= 0)
                {
                    wallScreens.Add(new WallScreenInfo(ip));
                }
            }

            /// <summary>
            /// Replies from an IP that is not yet in the table are dropped. Groups are not
            /// de-duplicated, so asking twice lists each group twice.
            /// </summary>
            public void addWallGroup(byte[] data, string ip)
            {
                var items = wallScreens.Where(item => item.IP == ip);
                if (items.Count() > 0)
                {
                    Console.WriteLine(data.Length + " ----------- " + Marshal.SizeOf(typeof(StruWall_GroupItem)));
                    // With Pack = 1 the struct takes 32 + 1 + 1 + 4 + 1 + 1 + 6 × (6 + 8 + 1) =
                    // 130 bytes, and the line above prints that size next to the received length.
                    // Only the group name is copied into the item.
                    StruWall_GroupItem a = (StruWall_GroupItem)UDP_tool.BytesToStuct(data, typeof(StruWall_GroupItem));
                    WallGroupItem wallItem = new WallGroupItem();
                    wallItem.Name = Clipboard.BytestoString(a.groupName);
                    items.First().groupData.Add(wallItem);
                }
            }
        }

        public class WallScreenInfo
        {
            public string IP { get; set; }
            public ObservableCollection<WallGroupItem> groupData = new ObservableCollection<WallGroupItem>();
            public WallScreenInfo(string ip)
            {
                IP = ip;
            }

            /// <summary>
            /// The answer arrives later through ReceiveData, which adds it to groupData.
            /// </summary>
            public void requestGroupInfo()
            {
                WallUdp.RequestWallGroupInfo(IP);
            }
        }

        /// <summary>
        /// Setters raise PropertyChanged only when the value actually changes.
        /// </summary>
        public class WallGroupItem : INotifyPropertyChanged
        {
            public ObservableCollection<WallGroupChInfo> ChInfo = new ObservableCollection<WallGroupChInfo>();
            private string name = "";
            private bool isHasDante;
            private bool isHasAES;
          
            public bool IsHasDante
            {
                get
                {
                    return this.isHasDante;
                }
                set
                {
                    if (this.isHasDante != value)
                    {
                        this.isHasDante = value;
                        this.OnPropertyChanged("IsHasDante");
                    }
                }
            }

            public bool IsHasAES
            {
                get
                {
                    return this.isHasAES;
                }
                set
                {
                    if (this.isHasAES != value)
                    {
                        this.isHasAES = value;
                        this.OnPropertyChanged("IsHasAES");
                    }
                }
            }

            public string Name
            {
                get
                {
                    return this.name;
                }
                set
                {
                    if (this.name != value)
                    {
                        this.name = value;
                        this.OnPropertyChanged("Name");
                    }
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            protected internal virtual void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        public class WallGroupChInfo
        {
            /// <summary>
            /// The numeric ip field and the string IP property are separate members, and neither
            /// sets the other.
            /// </summary>
            public ulong ip;
            public string MAC { get; set; }
            public string Name { get; set; }
            public string Model { get; set; }
            public int CH { get; set; }
            public string CHString { get; set; }
            public string IP { get; set; }
        }
        /// <summary>
        /// Packed with no padding (6 + 8 + 1 = 15 bytes) so that the layout matches the received
        /// bytes exactly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct StruWall_ChInfo
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] Mac;
            public ulong IP;
            public sbyte index;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct StruWall_GroupItem
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] groupName;
            public byte mute;
            public byte sourue;
            public float vol;
            public byte index;
            public byte flag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public StruWall_ChInfo[] chInfo;
        };
        #endregion
        
        /// <summary>
        /// Every frame must start with these five bytes; ReceiveData rejects any frame that does
        /// not.
        /// </summary>
        static byte[] WallHeader = new byte[] { 0x77, 0x61, 0x6c, 0x6c, 0x3a };

        /// <summary>
        /// Frame layout: header, order byte, body, then the check code computed over everything
        /// before it. An empty body sends nothing, and send errors are swallowed.
        /// </summary>
        public static void SendData(byte order, byte[] body, string ip)
        {
             if (body == null || body.Length < 1) { return; }
             IPEndPoint remote_point = new IPEndPoint(IPAddress.Parse(ip), 45454);
             byte[] byte2 = UDP_tool.byteMerger_byte(WallHeader, order);
             byte2 = UDP_tool.byteMerger(byte2, body);
             byte2 = UDP_tool.byteMerger(byte2, UDP_tool.getCheckCode(byte2));
            try
            {
                UDP.UDP_Receive.Send(byte2, byte2.Length, remote_point);
            }
            catch { }
        }

        /// <summary>
        /// Returns true when the frame was recognised as a wall-screen message, and false when it
        /// was not.
        /// </summary>
        public static bool ReceiveData(byte[] body, string ip)
        {
            
             // Frames sent from this machine's own UDP address are ignored, so our own broadcasts
             // are not handled.
             if (ip == UDP.getUDPIp()) { return false; }
             if (body == null || body.Length < 11) { return false; }
            for (int i = 0; i < 5; i++)
            {
                if (body[i] != WallHeader[i])
                {
                    return false;
                }
              }
             // The last three bytes are the check code. It is recomputed over the bytes before
             // them, and only its entries 1 and 2 are compared with the last two received bytes.
             byte[] byte2 = UDP_tool.byteCut(body, 0, body.Length - 3);
             byte[] byte3 = UDP_tool.getCheckCode(byte2);
             if(byte3[2] != body[body.Length - 1]|| byte3[1] != body[body.Length - 2])
             {
                 return false;
             }
             // Byte 5 is the order, and the payload starts at byte 6 with the check code already
             // removed.
             int order = byte2[5];
             byte2 = UDP_tool.byteCut(byte2, 6, byte2.Length - 6);
            // Invoke blocks this receive thread until the UI thread has applied the change.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                switch (order)
                {
                    case 0x00:
                        WScreenTable.addWallScreen(ip);
                        break;
                    case 0x01:
                        WScreenTable.addWallGroup(byte2, ip);
                        break;
                }
            }));
             Console.WriteLine(body.Length + " 接收屏的消息 " + ip);
             return true;
        }

        /// <summary>
        /// Broadcast to every host on port 45454 with a four-byte zero body, because SendData drops
        /// empty bodies.
        /// </summary>
        public static void RequestWallScreenInfo()
        {
            int order = 0x00;
            byte[] body = new byte[4];
            SendData((byte)order, body, "255.255.255.255");
        }

        public static void RequestWallGroupInfo(string IP)
        {
            int order = 0x01;
            byte[] body = new byte[4];
            SendData((byte)order, body, IP);
        }
    }
}
