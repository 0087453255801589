// Written for the DA8300 page that MainPage1.OpenDeviceDA8300 opens through
// FrameWindow.show8300Page: the device's name and each output's volume and mute.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    public partial class DA8300Page : System.Windows.Controls.Page
    {
        public DA8300Page()
        {
            InitializeComponent();
            // The header labels read Basic1 one-way, so they follow its values without ever
            // writing back.
            bind(la_name, ContentControl.ContentProperty, QuanJu.Basic1, "DeviceName", BindingMode.OneWay);
            bind(la_model, ContentControl.ContentProperty, QuanJu.Basic1, "Model", BindingMode.OneWay);
            bind(la_ip, ContentControl.ContentProperty, QuanJu.Basic1, "IPString", BindingMode.OneWay);
            // One column is built per output, counted from OutTDNum when the page is constructed,
            // so a later change of OutTDNum adds or removes no column. The letter is 65 plus the
            // index as a char: i = 0 gives "Out A" and i = 1 gives "Out B".
            for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
            {
                Channels_out ch = Clipboard.getCHOutput(i);
                StackPanel sp = new StackPanel() { Margin = new Thickness(10, 0, 10, 0) };
                sp.Children.Add(new Label() { Content = "Out " + (char)(i + 65), HorizontalAlignment = HorizontalAlignment.Center });
                // The range of the output trim slider in OutEQWindow.
                Slider sl = new Slider() { Orientation = Orientation.Vertical, Height = 300, Minimum = -60, Maximum = 12, SmallChange = 0.1, HorizontalAlignment = HorizontalAlignment.Center };
                bind(sl, RangeBase.ValueProperty, ch, "VolumeOut", BindingMode.TwoWay);
                sp.Children.Add(sl);
                // The "0.0" format shows one decimal, so a volume of -3.14 reads -3.1.
                Label la_v = new Label() { HorizontalAlignment = HorizontalAlignment.Center, ContentStringFormat = "0.0" };
                bind(la_v, ContentControl.ContentProperty, ch, "VolumeOut", BindingMode.OneWay);
                sp.Children.Add(la_v);
                CheckBox cb = new CheckBox() { Content = "Mute", HorizontalAlignment = HorizontalAlignment.Center };
                bind(cb, ToggleButton.IsCheckedProperty, ch, "muteOut", BindingMode.TwoWay);
                sp.Children.Add(cb);
                sp_chs.Children.Add(sp);
            }
        }

        /// <summary>
        /// Writes go to the channel model, which sends them (50 ms delay as in OutEQWindow).
        /// </summary>
        void bind(FrameworkElement fe, DependencyProperty dp, object source, string path, BindingMode mode)
        {
            // With PropertyChanged, each change is written to the source as it happens. For
            // two-way bindings, the 50 ms Delay makes the write wait until the control's value has
            // stayed unchanged that long, so a slider drag writes mostly its resting value instead
            // of every step. One-way bindings get no delay.
            Binding b = new Binding(path);
            b.Source = source;
            b.Mode = mode;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            if (mode == BindingMode.TwoWay)
                b.Delay = 50;
            fe.SetBinding(dp, b);
        }
    }
}
