/*
 * Holds the editable fields of one preset speaker slot. It raises PropertyChanged on every set of
 * Flag, Name, Notes or SpeakerName so a bound grid shows the change.
 */
using System.ComponentModel;

namespace 上位机控制程序1.FileTools
{
    /// <summary>
    /// One of the 40 preset speaker slots of a device, shown in the PreSpeakerPage grid.
    /// </summary>
    public class PreSpeakerInfo : INotifyPropertyChanged
    {
        private byte flag;
        private string name = "";
        private string notes = "";
        private string speakerName = "";

        /// <summary>
        /// 1-based slot number.
        /// </summary>
        public int Number { get; set; }

        public byte Flag
        {
            get { return flag; }
            // The event is raised on every set, even when the new value equals the old one.
            set { flag = value; OnPropertyChanged("Flag"); }
        }

        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; OnPropertyChanged("Notes"); }
        }

        public string SpeakerName
        {
            get { return speakerName; }
            set { speakerName = value; OnPropertyChanged("SpeakerName"); }
        }

        public void setSpeakerName(string name)
        {
            // Same as setting SpeakerName, including the change event.
            SpeakerName = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
