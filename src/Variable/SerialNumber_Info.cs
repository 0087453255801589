using System.Net;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Serial number details of one device, shown in MainPage1: its identifier and its running
    /// time. RequestData asks the device for them; the reply (Gongneng.disp_to_data_serial_number)
    /// reaches QuanJu.SNumber_table through RD_All.setSN_table.
    /// </summary>
    public class SerialNumber_Info
    {
        public string MAC { get; set; }
        public string IP { get; set; }
        public string Identifier { get; set; } = "---";
        /// <summary>
        /// Running time in seconds.
        /// </summary>
        public long RunTime { get; set; }

        public SerialNumber_Info(Device_Info di)
        {
            MAC = di.MAC;
            IP = di.IP;
        }

        /// <summary>
        /// Hours, minutes and seconds, e.g. 3725 s gives "1:02:05".
        /// </summary>
        public string RunTimeString
        {
            get { return string.Format("{0}:{1:D2}:{2:D2}", RunTime / 3600, RunTime % 3600 / 60, RunTime % 60); }
        }

        /// <summary>
        /// Asks over UDP; a row without an IP address (an RS485 or virtual row) is not asked.
        /// </summary>
        public void RequestData()
        {
            IPAddress address;
            if (!IPAddress.TryParse(IP, out address))
            {
                return;
            }
            UDP.sendSpecifyIP(Struct_test.Gongneng.disp_to_data_serial_number, Struct_test.Responsed.询问, 0,
                Struct_test.in_out_flag.READ, null, new IPEndPoint(address, UDP.DevicePort));
        }
    }
}
