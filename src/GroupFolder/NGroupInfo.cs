using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// A group on the group canvas (shown by an NGControlItem): its number, name, place and the
    /// channels assigned to it. Setting the group's mute, volume, delay, polarity or EQ on/off sets
    /// it on every member channel, which sends it to its unit. The group's input EQ (ten bands) is
    /// kept here for the EQ view.
    /// </summary>
    [Serializable()]
    public class NGroupInfo : INotifyPropertyChanged
    {
        private string name;
        private int controlIndex;
        private bool mute;
        private float vol;
        private float delay;
        private bool polarity;
        private bool eqEnable = true;
        private Struct_test.input_filter_data eqData = getDefaultEQ();

        public int Index { get; set; }
        public double Local_X { get; set; }
        public double Local_Y { get; set; }
        public List<NGroupChInfo> Channels = new List<NGroupChInfo>();

        public string Name
        {
            get { return name; }
            set { if (name != value) { name = value; OnPropertyChanged("Name"); } }
        }

        /// <summary>
        /// The canvas mode its item shows (0 move, 1 assign, 2 rename, 3 mute, 4 volume, 5 delay,
        /// 6 polarity, 7 EQ).
        /// </summary>
        public int ControlIndex
        {
            get { return controlIndex; }
            set { if (controlIndex != value) { controlIndex = value; OnPropertyChanged("ControlIndex"); } }
        }

        public bool Mute
        {
            get { return mute; }
            set
            {
                mute = value;
                Channels.ForEach(ch => ch.Mute = value);
                OnPropertyChanged("Mute");
            }
        }

        public float Vol
        {
            get { return vol; }
            set
            {
                vol = value;
                Channels.ForEach(ch => ch.Vol = value);
                OnPropertyChanged("Vol");
            }
        }

        public float Delay
        {
            get { return delay; }
            set
            {
                delay = value;
                Channels.ForEach(ch => ch.Delay = value);
                OnPropertyChanged("Delay");
            }
        }

        public bool Polarity
        {
            get { return polarity; }
            set
            {
                polarity = value;
                Channels.ForEach(ch => ch.Polarity = value);
                OnPropertyChanged("Polarity");
            }
        }

        public bool EQEnable
        {
            get { return eqEnable; }
            set
            {
                eqEnable = value;
                Channels.ForEach(ch => ch.EQEnable = value);
                OnPropertyChanged("EQEnable");
            }
        }

        public Struct_test.input_filter_data getEQStruData()
        {
            return eqData;
        }

        public void setEQStruData(Struct_test.input_filter_data data)
        {
            eqData = data;
        }

        /// <summary>
        /// Back to ten flat peaking bands; returns the new data.
        /// </summary>
        public Struct_test.input_filter_data resetEQData()
        {
            eqData = getDefaultEQ();
            return eqData;
        }

        /// <summary>
        /// Keeps the EQ sent from the EQ view and turns EQ on or off on the member channels as the
        /// data's bypass byte says. Struct_test.Gongneng holds no input-EQ function code, so the
        /// bands themselves stay here.
        /// </summary>
        public void sendEQData(Struct_test.input_filter_data data)
        {
            eqData = data;
            EQEnable = data.f_CH_bypass.bypass_datas == 0;
        }

        private static Struct_test.input_filter_data getDefaultEQ()
        {
            double[] fres = { 31.5, 63, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };
            Struct_test.input_filter_data data = new Struct_test.input_filter_data();
            data.input = new Struct_test.filter_data[10];
            for (int i = 0; i < data.input.Length; i++)
            {
                data.input[i].f_freq.freq_datas = (float)fres[i];
                data.input[i].f_boost.boost_datas = 0;
                data.input[i].f_Q.Q_datas = 1.41f;
            }
            return data;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
