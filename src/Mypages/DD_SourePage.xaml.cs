// Written for the source page that FrameWindow.showDD_SourePage opens from DD_SoureView.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// 输入通道的信号源: 模拟或 Dante, 以及所用的模拟/Dante 通道
    /// </summary>
    public partial class DD_SourePage : System.Windows.Controls.Page
    {
        public DD_SourePage()
        {
            InitializeComponent();
            // One entry per input, labelled from 1, as in DD_SoureView.
            for (int i = 1; i <= QuanJu.Basic1.InputTDNum; i++)
            {
                cb_Ana.Items.Add("Analog-" + i);
                cb_Dante.Items.Add("Dante-" + i);
            }
        }

        /// <summary>
        /// Binds the controls two-way to the channel; the channel sends each change to the device
        /// (Channels.IntPropertyChanged).
        /// </summary>
        public void setCHdata(Channels ch)
        {
            bindRadio(Ra_Analog, ch, Channels.AnalogSource);
            bindRadio(Ra_Dante, ch, Channels.DigitalSource);
            bindIndex(cb_Ana, ch, "AnalogType");
            bindIndex(cb_Dante, ch, "DanteType");
        }

        void bindRadio(RadioButton rb, Channels ch, int value)
        {
            Binding b = new Binding("SignalType");
            b.Source = ch;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Converter = new fromat_radio();
            b.ConverterParameter = value;
            rb.SetBinding(ToggleButton.IsCheckedProperty, b);
        }

        void bindIndex(ComboBox cb, Channels ch, string path)
        {
            Binding b = new Binding(path);
            b.Source = ch;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            cb.SetBinding(Selector.SelectedIndexProperty, b);
        }
    }
}
