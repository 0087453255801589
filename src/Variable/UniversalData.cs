using System.Collections.ObjectModel;
using System.Linq;
using System.Net;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The all-device control table of UniversalControlPage: one row per device in the device
    /// list, each showing the function chosen by setClassId.
    /// </summary>
    public class UniversalData
    {
        /// <summary>
        /// Delay range of a channel in ms, the range the group controls clamp to.
        /// </summary>
        public const double MaxDelay = 100;

        public ObservableCollection<Universal_Info> UInfoDatas = new ObservableCollection<Universal_Info>();
        private int classId;

        public void InitData(ObservableCollection<Device_Info> devices)
        {
            UInfoDatas.Clear();
            foreach (Device_Info di in devices)
            {
                UInfoDatas.Add(new Universal_Info(di, MaxDelay));
            }
            setClassId(classId);
        }

        public void setClassId(int id)
        {
            classId = id;
            foreach (Universal_Info info in UInfoDatas)
            {
                foreach (Universal_ItemInfo item in info.getItems())
                {
                    if (item != null)
                    {
                        item.ClassId = id;
                    }
                }
            }
        }

        /// <summary>
        /// The row of the device with this MAC, or null.
        /// </summary>
        public Universal_Info getItemInfo(string mac)
        {
            return UInfoDatas.FirstOrDefault(item => item.dInfo.MAC == mac);
        }

        /// <summary>
        /// Asks every online device for its mute, volume and delay lists; the replies come back
        /// through the window data transfer of UniversalControlPage.
        /// </summary>
        public void requestData()
        {
            foreach (Universal_Info info in UInfoDatas)
            {
                if (!info.dInfo.Online)
                {
                    continue;
                }
                IPEndPoint point = new IPEndPoint(IPAddress.Parse(info.dInfo.IP), Udp.UDP.DevicePort);
                Udp.UDP.sendSpecifyIP(Struct_test.Gongneng.list_Data_MUTE, Struct_test.Responsed.请求, 0, Struct_test.in_out_flag.output, null, point);
                MainWindow.Sleep(20);
                Udp.UDP.sendSpecifyIP(Struct_test.Gongneng.list_Data_VOLUME, Struct_test.Responsed.请求, 0, Struct_test.in_out_flag.input, null, point);
                MainWindow.Sleep(20);
                Udp.UDP.sendSpecifyIP(Struct_test.Gongneng.list_Data_DELAY, Struct_test.Responsed.请求, 0, Struct_test.in_out_flag.output, null, point);
                MainWindow.Sleep(20);
            }
        }
    }
}
