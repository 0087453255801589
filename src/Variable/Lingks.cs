using System.Windows;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Link choices of one channel, one flag per function (read by LinkFunction). input_EQ and
    /// out_OEQ (EQ windows' link check boxes) and input_Vol and out_mute (the overviews' link
    /// marks) are bound, so they are dependency properties; the other flags are plain fields.
    /// </summary>
    public class Lingks : DependencyObject
    {
        public bool isSend;
        public bool input_All;
        public bool out_All;
        public bool input_value;
        public bool input_Gain;
        public bool input_mute;
        public bool input_Delay;
        public bool input_FIR;
        public bool input_DEQ;
        public bool out_Gain;
        public bool out_Delay;
        public bool out_Polarity;
        public bool out_RMS;
        public bool out_Peak;
        public bool out_CPCR;

        public static readonly DependencyProperty input_EQProperty = DependencyProperty.Register(
"input_EQ", typeof(bool), typeof(Lingks), new PropertyMetadata(false));
        public bool input_EQ
        {
            get { return (bool)GetValue(input_EQProperty); }
            set { SetValue(input_EQProperty, value); }
        }

        public static readonly DependencyProperty out_OEQProperty = DependencyProperty.Register(
"out_OEQ", typeof(bool), typeof(Lingks), new PropertyMetadata(false));
        public bool out_OEQ
        {
            get { return (bool)GetValue(out_OEQProperty); }
            set { SetValue(out_OEQProperty, value); }
        }

        public static readonly DependencyProperty input_VolProperty = DependencyProperty.Register(
"input_Vol", typeof(bool), typeof(Lingks), new PropertyMetadata(false));
        public bool input_Vol
        {
            get { return (bool)GetValue(input_VolProperty); }
            set { SetValue(input_VolProperty, value); }
        }

        public static readonly DependencyProperty out_muteProperty = DependencyProperty.Register(
"out_mute", typeof(bool), typeof(Lingks), new PropertyMetadata(false));
        public bool out_mute
        {
            get { return (bool)GetValue(out_muteProperty); }
            set { SetValue(out_muteProperty, value); }
        }
    }
}
