/*
 * Holds the volume, mute, sync and online state of one group member channel. Every setter raises
 * PropertyChanged with the property's name, even when the value is unchanged, so bound views
 * refresh. SGInfo links the channel to the saved record passed to the constructor.
 */
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// One member channel of a volume/mute group (BasicGroup_Table). IsSyn is set once the
    /// channel's volume and mute have been read from the device.
    /// </summary>
    public class BasicGroup_Info : INotifyPropertyChanged
    {
        private float vol;
        private bool mute;
        private bool isSyn;
        private bool onLine;

        public BasicGroup_Info(SaveGroup_Info sgInfo)
        {
            SGInfo = sgInfo;
        }

        public SaveGroup_Info SGInfo { get; set; }

        public float Vol
        {
            get { return vol; }
            set { vol = value; OnPropertyChanged("Vol"); }
        }

        public bool Mute
        {
            get { return mute; }
            set { mute = value; OnPropertyChanged("Mute"); }
        }

        public bool IsSyn
        {
            get { return isSyn; }
            set { isSyn = value; OnPropertyChanged("IsSyn"); }
        }

        public bool OnLine
        {
            get { return onLine; }
            set { onLine = value; OnPropertyChanged("OnLine"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call skips raising the event when nothing has subscribed.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
