using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// The input source choice of one input: SignalType 0 analog, 1 Dante, 2 AES, 3 auto (backup),
    /// the analog input used (AnalogType, shown when it is bound) and the source mute.
    /// </summary>
    public partial class SoundSoureBox : UserControl
    {
        public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register("SignalType", typeof(int), typeof(SoundSoureBox),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, MyPropertyChanged));
        public static readonly DependencyProperty AnalogTypeProperty = DependencyProperty.Register("AnalogType", typeof(int), typeof(SoundSoureBox),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, MyPropertyChanged));
        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register("Mute", typeof(bool), typeof(SoundSoureBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, MyPropertyChanged));
        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName", typeof(string), typeof(SoundSoureBox),
            new PropertyMetadata("", MyPropertyChanged));

        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }

        public int AnalogType
        {
            get { return (int)GetValue(AnalogTypeProperty); }
            set { SetValue(AnalogTypeProperty, value); }
        }

        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        /// <summary>
        /// The label of the auto choice ("Auto", or "Backup" where the second source backs up the first).
        /// </summary>
        public string Str_Auto
        {
            get { return Ra_auto.Content as string; }
            set { Ra_auto.Content = value; }
        }

        /// <summary>
        /// The label of the AES choice.
        /// </summary>
        public string Str_AES3
        {
            get { return Ra_AES.Content as string; }
            set { Ra_AES.Content = value; }
        }

        /// <summary>
        /// Set while the view follows the properties, so that it is not taken as a user choice.
        /// </summary>
        private bool isShowing;

        public SoundSoureBox()
        {
            InitializeComponent();
            for (int i = 1; i <= QuanJu.Basic1.InputTDNum; i++)
            {
                cb_Ana.Items.Add("Analog-" + i);
            }
            showAll();
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((SoundSoureBox)obj).showAll();
        }

        private void showAll()
        {
            isShowing = true;
            tb_name.Text = CustomName;
            Ra_Analog.IsChecked = SignalType == Variable.Channels.AnalogSource;
            Ra_Dante.IsChecked = SignalType == Variable.Channels.DigitalSource;
            Ra_AES.IsChecked = SignalType == Variable.Channels.AESSource;
            Ra_auto.IsChecked = SignalType == 3;
            cb_Ana.SelectedIndex = AnalogType < cb_Ana.Items.Count ? AnalogType : -1;
            cb_mute.IsChecked = Mute;
            isShowing = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The analog input is chosen here only where the page binds it.
            cb_Ana.Visibility = BindingOperations.IsDataBound(this, AnalogTypeProperty) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Ra_Checked(object sender, RoutedEventArgs e)
        {
            if (isShowing)
            {
                return;
            }
            SignalType = Convert.ToInt32(((RadioButton)sender).Tag);
        }

        private void cb_Ana_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isShowing || cb_Ana.SelectedIndex < 0)
            {
                return;
            }
            AnalogType = cb_Ana.SelectedIndex;
        }

        private void cb_mute_Click(object sender, RoutedEventArgs e)
        {
            Mute = cb_mute.IsChecked == true;
        }

        /// <summary>
        /// Hides the source mute where the device has none.
        /// </summary>
        public void CollapsedSoureMute()
        {
            cb_mute.Visibility = Visibility.Collapsed;
        }

        public void setAESStr(string str)
        {
            Ra_AES.Content = str;
        }
    }
}
