using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// Everything on the group canvas: the units (ListBoxNGDInfos) and the groups (NGroupInfos).
    /// DesignIndex is the group being assigned (-1 none): choosing it marks that group's channels as
    /// selected, and while it is set, selecting or unselecting a channel adds it to or takes it
    /// from that group.
    /// </summary>
    public class NGroupData : INotifyPropertyChanged
    {
        private int designIndex = -1;
        private bool isMarking;
        /// <summary>
        /// Real units hidden while a placeholder stands in for them, by their MAC.
        /// </summary>
        private Dictionary<string, NGroupDeviceInfo> mergedReals = new Dictionary<string, NGroupDeviceInfo>();

        public ObservableCollection<NGroupDeviceInfo> ListBoxNGDInfos = new ObservableCollection<NGroupDeviceInfo>();
        public ObservableCollection<NGroupInfo> NGroupInfos = new ObservableCollection<NGroupInfo>();

        public int DesignIndex
        {
            get { return designIndex; }
            set
            {
                if (designIndex != value)
                {
                    designIndex = value;
                    markDesignChannels();
                    OnPropertyChanged("DesignIndex");
                }
            }
        }

        /// <summary>
        /// Adds a unit; its channels are watched for selection.
        /// </summary>
        public void AddNGDInfo(NGroupDeviceInfo info)
        {
            foreach (NGroupChInfo ch in info.InInfoLs.Concat(info.OutInfoLs))
            {
                ch.PropertyChanged += Channel_PropertyChanged;
            }
            ListBoxNGDInfos.Add(info);
            RefreshCanvasNDID();
        }

        public void DeleteNGDInfo(NGroupDeviceInfo info)
        {
            if (info == null)
            {
                return;
            }
            foreach (NGroupChInfo ch in info.InInfoLs.Concat(info.OutInfoLs))
            {
                ch.PropertyChanged -= Channel_PropertyChanged;
                foreach (NGroupInfo group in NGroupInfos)
                {
                    group.Channels.Remove(ch);
                }
            }
            ListBoxNGDInfos.Remove(info);
        }

        public void DeleteNGroupInfo(NGroupInfo info)
        {
            if (info == null)
            {
                return;
            }
            NGroupInfos.Remove(info);
            if (designIndex == info.Index)
            {
                DesignIndex = -1;
            }
        }

        /// <summary>
        /// Numbers the units 1, 2, … in list order.
        /// </summary>
        public void RefreshCanvasNDID()
        {
            for (int i = 0; i < ListBoxNGDInfos.Count; i++)
            {
                ListBoxNGDInfos[i].ID = i + 1;
            }
        }

        /// <summary>
        /// The placeholder with MAC virMac takes the place of the real unit mMac: it is addressed at
        /// the real unit from now on, and the real unit leaves the list until they are separated.
        /// </summary>
        public void MergeVirtual_RealInfo(string virMac, string mMac)
        {
            NGroupDeviceInfo vInfo = ListBoxNGDInfos.FirstOrDefault(info => info.MAC == virMac);
            NGroupDeviceInfo rInfo = ListBoxNGDInfos.FirstOrDefault(info => info.MAC == mMac && info != vInfo);
            if (vInfo == null || rInfo == null)
            {
                return;
            }
            vInfo.VirtualMAC = vInfo.MAC;
            vInfo.VirtualIP = vInfo.IP;
            vInfo.MAC = rInfo.MAC;
            vInfo.IP = rInfo.IP;
            vInfo.setChannelAddress();
            mergedReals[rInfo.MAC] = rInfo;
            DeleteNGDInfo(rInfo);
            RefreshCanvasNDID();
        }

        /// <summary>
        /// Gives a merged placeholder back its own address and puts the real unit back in the list.
        /// </summary>
        public void SeparateVirtual_RealInfo(NGroupDeviceInfo info)
        {
            if (info == null || !info.IsMatchVirtual())
            {
                return;
            }
            string realMac = info.MAC;
            info.MAC = info.VirtualMAC;
            info.IP = info.VirtualIP;
            info.VirtualMAC = null;
            info.VirtualIP = null;
            info.setChannelAddress();
            NGroupDeviceInfo rInfo;
            if (mergedReals.TryGetValue(realMac, out rInfo))
            {
                mergedReals.Remove(realMac);
                AddNGDInfo(rInfo);
            }
            RefreshCanvasNDID();
        }

        /// <summary>
        /// Copies the real unit's channel settings onto the placeholder merged with it (channel by
        /// channel), which sends them on to the real unit.
        /// </summary>
        public void MergeVir2RealData(string virMac, string mMac)
        {
            NGroupDeviceInfo vInfo = ListBoxNGDInfos.FirstOrDefault(info => info.VirtualMAC == virMac);
            NGroupDeviceInfo rInfo;
            if (vInfo == null || !mergedReals.TryGetValue(mMac, out rInfo))
            {
                return;
            }
            for (int i = 0; i < vInfo.InInfoLs.Count && i < rInfo.InInfoLs.Count; i++)
            {
                vInfo.InInfoLs[i].CopySettings(rInfo.InInfoLs[i]);
            }
            for (int i = 0; i < vInfo.OutInfoLs.Count && i < rInfo.OutInfoLs.Count; i++)
            {
                vInfo.OutInfoLs[i].CopySettings(rInfo.OutInfoLs[i]);
            }
        }

        private NGroupInfo DesignGroup
        {
            get { return NGroupInfos.FirstOrDefault(group => group.Index == designIndex); }
        }

        private void markDesignChannels()
        {
            NGroupInfo group = DesignGroup;
            isMarking = true;
            foreach (NGroupDeviceInfo info in ListBoxNGDInfos)
            {
                foreach (NGroupChInfo ch in info.InInfoLs.Concat(info.OutInfoLs))
                {
                    ch.IsSelect = group != null && group.Channels.Contains(ch);
                }
            }
            isMarking = false;
        }

        private void Channel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (isMarking || e.PropertyName != "IsSelect")
            {
                return;
            }
            NGroupChInfo ch = sender as NGroupChInfo;
            NGroupInfo group = DesignGroup;
            if (group == null)
            {
                return;
            }
            if (ch.IsSelect)
            {
                if (!group.Channels.Contains(ch))
                {
                    group.Channels.Add(ch);
                }
            }
            else
            {
                group.Channels.Remove(ch);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
