using System.Windows;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Link choices of one channel for the EQ windows. input_EQ and out_OEQ are bound to the
    /// link check boxes; isSend, input_All and out_All are plain flags read by the windows.
    /// </summary>
    public class Lingks : DependencyObject
    {
        public bool isSend;
        public bool input_All;
        public bool out_All;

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
    }
}
