using System.ComponentModel;
using System.Net;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// One channel of one device in the all-device control table: output mute, input volume and
    /// output delay. Setting Mute, Vol or Delay sends the value to the device; the lower-case
    /// fields are written by data read back, followed by notifyChanged.
    /// </summary>
    public class Universal_ItemInfo : INotifyPropertyChanged
    {
        public bool mute;
        public float vol;
        public float delay;
        public double maxVol = 18;
        public double maxDelay;
        private readonly Device_Info dInfo;
        private readonly int td;
        private int classId;

        public Universal_ItemInfo(Device_Info di, int td, double maxDelay)
        {
            dInfo = di;
            this.td = td;
            this.maxDelay = maxDelay;
        }

        public int ClassId
        {
            get { return classId; }
            set { classId = value; OnPropertyChanged("ClassId"); }
        }

        public bool Mute
        {
            get { return mute; }
            set
            {
                mute = value;
                // Muted is 0 on the wire, as in DeviceLinkTable.
                send(Struct_test.Gongneng.list_Data_MUTE, Struct_test.in_out_flag.output, (byte)(value ? 0 : 1));
            }
        }

        public double Vol
        {
            get { return vol; }
            set
            {
                vol = (float)value;
                send(Struct_test.Gongneng.list_Data_VOLUME, Struct_test.in_out_flag.input, vol);
            }
        }

        public double Delay
        {
            get { return delay; }
            set
            {
                delay = (float)value;
                send(Struct_test.Gongneng.list_Data_DELAY, Struct_test.in_out_flag.output, delay);
            }
        }

        public int getTD()
        {
            return td;
        }

        public int getInputTDNum()
        {
            return dInfo.InputTD;
        }

        private void send(Struct_test.Gongneng gongneng, Struct_test.in_out_flag flag, object data)
        {
            if (!dInfo.Online)
            {
                return;
            }
            IPEndPoint point = new IPEndPoint(IPAddress.Parse(dInfo.IP), Udp.UDP.DevicePort);
            Udp.UDP.sendSpecifyIP(gongneng, Struct_test.Responsed.HaveOrck, td, flag, data, point);
        }

        /// <summary>
        /// Tells the view that the field of the given function (Universal_Item.FunctionClass)
        /// has been changed.
        /// </summary>
        public void notifyChanged(int functionClass)
        {
            switch (functionClass)
            {
                case (int)Universal_Item.FunctionClass.静音:
                    OnPropertyChanged("Mute");
                    break;
                case (int)Universal_Item.FunctionClass.延时:
                    OnPropertyChanged("Delay");
                    break;
                case (int)Universal_Item.FunctionClass.音量:
                    OnPropertyChanged("Vol");
                    break;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
