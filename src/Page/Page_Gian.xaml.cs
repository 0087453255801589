using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// The input gain of a channel pair on the information page, in dB.
    /// </summary>
    public partial class Page_Gian : UserControl
    {
        public static readonly DependencyProperty GaIn_ValueProperty = DependencyProperty.Register("GaIn_Value", typeof(double), typeof(Page_Gian),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double GaIn_Value
        {
            get { return (double)GetValue(GaIn_ValueProperty); }
            set { SetValue(GaIn_ValueProperty, value); }
        }

        public Page_Gian()
        {
            InitializeComponent();
            // The gain is sent to the device as a signed byte.
            nb_gain.min = sbyte.MinValue;
            nb_gain.max = sbyte.MaxValue;
            nb_gain.danwei = "dB";
            Binding b = new Binding("GaIn_Value") { Source = this };
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_gain.SetBinding(NumericBox.numberProperty, b);
        }
    }
}
