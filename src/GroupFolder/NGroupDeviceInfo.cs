using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// A unit on the group canvas (shown by an NGroupDeviceItem): its number, name, IP, place and
    /// its input and output channels. A placeholder unit (Virtual) can be merged with a real unit:
    /// it then takes the real unit's MAC and IP and keeps its own MAC in VirtualMAC.
    /// </summary>
    [Serializable()]
    public class NGroupDeviceInfo : INotifyPropertyChanged
    {
        private int id;
        private int controlIndex;

        public string MAC { get; set; }
        public string IP { get; set; }
        public string Name { get; set; }
        public double Local_X { get; set; }
        public double Local_Y { get; set; }
        /// <summary>
        /// True for a placeholder unit of the project, one that stands for a unit not yet there.
        /// </summary>
        public bool Virtual { get; set; }
        /// <summary>
        /// The placeholder's own MAC while it is merged with a real unit, null otherwise.
        /// </summary>
        public string VirtualMAC { get; set; }
        /// <summary>
        /// The placeholder's own IP while it is merged.
        /// </summary>
        public string VirtualIP { get; set; }

        public List<NGroupChInfo> InInfoLs = new List<NGroupChInfo>();
        public List<NGroupChInfo> OutInfoLs = new List<NGroupChInfo>();

        /// <summary>
        /// The unit's number on the canvas, from 1.
        /// </summary>
        public int ID
        {
            get { return id; }
            set { if (id != value) { id = value; OnPropertyChanged("ID"); } }
        }

        /// <summary>
        /// The canvas mode its item shows; 0 shows the unit, any other its channel row.
        /// </summary>
        public int ControlIndex
        {
            get { return controlIndex; }
            set
            {
                if (controlIndex != value)
                {
                    controlIndex = value;
                    InInfoLs.ForEach(ch => ch.ControlIndex = value);
                    OutInfoLs.ForEach(ch => ch.ControlIndex = value);
                    OnPropertyChanged("ControlIndex");
                }
            }
        }

        /// <summary>
        /// A placeholder that no real unit stands for.
        /// </summary>
        public bool IsVirtual()
        {
            return Virtual && VirtualMAC == null;
        }

        /// <summary>
        /// A placeholder merged with a real unit.
        /// </summary>
        public bool IsMatchVirtual()
        {
            return VirtualMAC != null;
        }

        /// <summary>
        /// Points every channel at the unit's present MAC and IP.
        /// </summary>
        public void setChannelAddress()
        {
            foreach (NGroupChInfo ch in InInfoLs)
            {
                ch.MAC = MAC;
                ch.IP = IP;
            }
            foreach (NGroupChInfo ch in OutInfoLs)
            {
                ch.MAC = MAC;
                ch.IP = IP;
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
