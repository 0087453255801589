using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The group-controlled values of one device channel: input volume (Vol; on firmware 120 and
    /// up the group volume, with trimVol the channel's own volume and TotalVol their sum), input
    /// delay, output mute and phase, and the input EQ switch. One object per channel is shared by
    /// every group the channel is in.
    /// </summary>
    public class EQGroup_Info : INotifyPropertyChanged
    {
        private float vol;
        private float trimvol;
        private float totalVol;
        private float delay;
        private bool mute;
        private bool phase;
        private bool isEnabled = true;
        private bool onLine;

        public EQGroup_Info(SaveGroup_Info sgInfo)
        {
            SGInfo = sgInfo;
        }

        public SaveGroup_Info SGInfo { get; set; }

        public float Vol
        {
            get { return vol; }
            set { vol = value; OnPropertyChanged("Vol"); }
        }

        public float trimVol
        {
            get { return trimvol; }
            set { trimvol = value; OnPropertyChanged("trimVol"); }
        }

        public float TotalVol
        {
            get { return totalVol; }
            set { totalVol = value; OnPropertyChanged("TotalVol"); }
        }

        public float Delay
        {
            get { return delay; }
            set { delay = value; OnPropertyChanged("Delay"); }
        }

        public bool Mute
        {
            get { return mute; }
            set { mute = value; OnPropertyChanged("Mute"); }
        }

        public bool Phase
        {
            get { return phase; }
            set { phase = value; OnPropertyChanged("Phase"); }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; OnPropertyChanged("IsEnabled"); }
        }

        public bool OnLine
        {
            get { return onLine; }
            set { onLine = value; OnPropertyChanged("OnLine"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
