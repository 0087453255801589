using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// All device channels the designer can group (groupData, one Group_Info per device channel)
    /// and the same channels by device (deiveDatas). Groups hold the channels' EQItem objects, so
    /// a channel in several groups shares one set of values.
    /// </summary>
    public class Group_Table
    {
        /// <summary>
        /// Delay range of a channel in ms, the range the group controls clamp to.
        /// </summary>
        public const float MaxDelay = 100;

        public List<Group_Info> groupData = new List<Group_Info>();
        public ObservableCollection<DeviceGroup_Info> deiveDatas = new ObservableCollection<DeviceGroup_Info>();

        /// <summary>
        /// Adds one group channel per output channel of every device in the list.
        /// </summary>
        public void initGroup_Table(ObservableCollection<Device_Info> devices)
        {
            foreach (Device_Info di in devices)
            {
                for (int ch = 0; ch < di.OutputTD; ch++)
                {
                    addGroupItem(new SaveGroup_Info
                    {
                        MAC = di.MAC,
                        VirtualMAC = di.MAC.Contains("MAC") ? di.MAC : "",
                        Name = di.AutoName,
                        Model = di.Model,
                        MaxGain = di.MaxGain,
                        OutTD = di.OutputTD,
                        CH = ch,
                        CHString = "CH" + (ch + 1),
                        IP = di.IP,
                        MaxDelay = MaxDelay,
                        Flow = di.FlowNum,
                        DeviceVN = di.Version
                    });
                }
            }
            InitDeiveDatas_4_GroupData();
        }

        private Group_Info getGroupInfo(SaveGroup_Info sgi)
        {
            return groupData.FirstOrDefault(item => item.SGInfo.MAC == sgi.MAC && item.SGInfo.CH == sgi.CH);
        }

        /// <summary>
        /// Adds the channel unless one with the same MAC and channel is already known.
        /// </summary>
        public void addGroupItem(SaveGroup_Info sgi)
        {
            if (getGroupInfo(sgi) == null)
            {
                groupData.Add(new Group_Info(sgi));
            }
        }

        public void addToBasicItem(BasicGroup_Table bgTable, List<SaveGroup_Info> sgis)
        {
            foreach (SaveGroup_Info sgi in sgis)
            {
                Group_Info gi = getGroupInfo(sgi);
                if (gi == null)
                {
                    continue;
                }
                Device_Info di = MainWindow.main_Table.getDeiveInfo_MAC(gi.SGInfo.MAC);
                bgTable.addBItem(new BasicGroup_Info(gi.SGInfo) { OnLine = di != null && di.Online });
            }
        }

        public void addToEQItem(object eqTable, List<SaveGroup_Info> sgis)
        {
            EQGroup_Table table = (EQGroup_Table)eqTable;
            foreach (SaveGroup_Info sgi in sgis)
            {
                Group_Info gi = getGroupInfo(sgi);
                if (gi != null && !table.groupData.Contains(gi.EQItem))
                {
                    table.groupData.Add(gi.EQItem);
                }
            }
        }

        /// <summary>
        /// Rebuilds deiveDatas from groupData: one entry per MAC, channels in channel order.
        /// </summary>
        public void InitDeiveDatas_4_GroupData()
        {
            deiveDatas.Clear();
            foreach (IGrouping<string, Group_Info> g in groupData.GroupBy(item => item.SGInfo.MAC))
            {
                DeviceGroup_Info dgi = new DeviceGroup_Info(g.Key);
                dgi.CH_Groups = g.OrderBy(item => item.SGInfo.CH).ToList();
                deiveDatas.Add(dgi);
            }
        }

        public DeviceGroup_Info getDeviceGroup_Info(string mac)
        {
            return deiveDatas.FirstOrDefault(item => item.MAC == mac);
        }

        /// <summary>
        /// Clears the channel links of every online device, so a group change is not copied to
        /// linked channels.
        /// </summary>
        public void CancelAllLink()
        {
            foreach (DeviceGroup_Info dgi in deiveDatas)
            {
                Device_Info di = MainWindow.main_Table.getDeiveInfo_MAC(dgi.MAC);
                if (di == null || !di.Online || di.MAC.Contains("MAC") || di.MAC.Contains("mac"))
                {
                    continue;
                }
                UDP.setSendIP(di.IP);
                LinkFunction.Clear_Link();
                MainWindow.Sleep(25);
            }
        }

        public void requestGroupData()
        {
            foreach (DeviceGroup_Info dgi in deiveDatas)
            {
                dgi.requestGroupData();
            }
        }

        /// <summary>
        /// Brings the saved channel descriptions up to date with the device list (address, name,
        /// version), since groups send to the address stored with each channel.
        /// </summary>
        public void requestSynData()
        {
            foreach (Group_Info gi in groupData)
            {
                Device_Info di = MainWindow.main_Table.getDeiveInfo_MAC(gi.SGInfo.MAC);
                if (di == null)
                {
                    continue;
                }
                gi.SGInfo.IP = di.IP;
                gi.SGInfo.Name = di.AutoName;
                gi.SGInfo.DeviceVN = di.Version;
                gi.SGInfo.Flow = di.FlowNum;
            }
        }

        /// <summary>
        /// One round of the designer's presence check: a device search, then 2 s for replies
        /// (devices that stay silent go offline).
        /// </summary>
        public void requestHeartInfo2()
        {
            UDP.refrash();
            Thread.Sleep(2000);
        }
    }
}
