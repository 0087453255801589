using System.Collections.Generic;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// QuanJu.SNumber_table: the serial number details of the listed devices, by MAC.
    /// </summary>
    public class SerialNumber_Table
    {
        private readonly List<SerialNumber_Info> items = new List<SerialNumber_Info>();

        /// <summary>
        /// The row's entry; a new online row gets one and asks the device for its details.
        /// </summary>
        public SerialNumber_Info getItemData(Device_Info di)
        {
            SerialNumber_Info info = getItemData(di.MAC);
            if (info == null)
            {
                info = new SerialNumber_Info(di);
                items.Add(info);
                if (di.Online)
                {
                    info.RequestData();
                }
            }
            info.IP = di.IP;
            return info;
        }

        public SerialNumber_Info getItemData(string mac)
        {
            return items.Find(item => item.MAC == mac);
        }

        /// <summary>
        /// A device's reply fills the entry of its MAC.
        /// </summary>
        public void setItemData(Remote_server_struct data)
        {
            SerialNumber_Info info = getItemData(UDP_tool.MACbyteToHexStr(data.Local_mac_address));
            if (info == null)
            {
                return;
            }
            info.Identifier = Clipboard.BytestoString(data.Identifier);
            info.RunTime = data.RunTime;
        }
    }
}
