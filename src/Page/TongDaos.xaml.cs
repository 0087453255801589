/*
 * This control is one channel strip fed through dependency properties. Value and isMute bind
 * two-way by default, so volume and mute edits on the strip flow back to their source. V, A and T
 * are display-only readings, and the title is a plain property over tb_text.
 */
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// One channel strip of the information page: title, volume (dB), mute, and V / A / T readings.
    /// </summary>
    public partial class TongDaos : UserControl
    {
        /// <summary>
        /// Because of BindsTwoWayByDefault, a binding on Value or isMute writes back even without
        /// an explicit Mode. XAML must use the registered names exactly, including the lower-case
        /// "isMute".
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(TongDaos),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register("isMute", typeof(bool), typeof(TongDaos),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Plain PropertyMetadata leaves bindings one-way by default, so V, A and T only display
        /// what they are given.
        /// </summary>
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(TongDaos),
            new PropertyMetadata(0.0));
        public static readonly DependencyProperty AProperty = DependencyProperty.Register("A", typeof(double), typeof(TongDaos),
            new PropertyMetadata(0.0));
        public static readonly DependencyProperty TProperty = DependencyProperty.Register("T", typeof(double), typeof(TongDaos),
            new PropertyMetadata(0.0));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public bool isMute
        {
            get { return (bool)GetValue(isMuteProperty); }
            set { SetValue(isMuteProperty, value); }
        }

        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        public double A
        {
            get { return (double)GetValue(AProperty); }
            set { SetValue(AProperty, value); }
        }

        public double T
        {
            get { return (double)GetValue(TProperty); }
            set { SetValue(TProperty, value); }
        }

        /// <summary>
        /// The channel title.
        /// </summary>
        public string text
        {
            // text is not a dependency property, so it cannot be a binding target. It must be set
            // from code, and reads and writes go straight to tb_text.
            get { return tb_text.Text; }
            set { tb_text.Text = value; }
        }

        public TongDaos()
        {
            InitializeComponent();
        }
    }
}
