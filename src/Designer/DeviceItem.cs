using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// A device on the workspace canvas: the content of a DesignerItem, showing the device's name,
    /// model and IP. It can be dropped into a rack slot.
    /// </summary>
    public class DeviceItem : Border
    {
        public Device_Info DInfo { get; private set; }

        public DeviceItem(Device_Info dinfo)
        {
            DInfo = dinfo;
            Width = 210;
            Height = 36;
            BorderThickness = new Thickness(1);
            BorderBrush = Brushes.SteelBlue;
            Background = new SolidColorBrush(Color.FromArgb(60, 70, 130, 180));
            TextBlock text = new TextBlock();
            text.Margin = new Thickness(4, 2, 4, 2);
            text.Text = dinfo.Name + "  " + dinfo.Model + "\n" + dinfo.IP;
            Child = text;
        }
    }
}
