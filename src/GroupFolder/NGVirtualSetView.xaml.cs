using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// Picks the real unit that a placeholder (virtual) unit stands for. A click on a unit gives its
    /// MAC to the callback, "None" gives null (no real unit), and "Cancel" gives back the present
    /// choice, which the caller takes as no change.
    /// </summary>
    public partial class NGVirtualSetView : UserControl
    {
        private NGroupDeviceInfo current;
        private Action<string> onChoose;

        public NGVirtualSetView()
        {
            InitializeComponent();
        }

        public void setLoadData(List<NGroupDeviceInfo> datas, NGroupDeviceInfo current, Action<string> onChoose)
        {
            this.current = current;
            this.onChoose = onChoose;
            tb_title.Text = current.Name + "  " + current.IP;
            sp_devices.Children.Clear();
            foreach (NGroupDeviceInfo info in datas)
            {
                Button bt = new Button();
                bt.Margin = new Thickness(0, 2, 0, 2);
                bt.HorizontalContentAlignment = HorizontalAlignment.Left;
                bt.Content = info.Name + "  " + info.IP + "  " + info.MAC;
                bt.Tag = info.MAC;
                // The unit already standing for this placeholder is shown as chosen.
                if (info == current)
                {
                    bt.FontWeight = FontWeights.Bold;
                }
                bt.Click += bt_device_Click;
                sp_devices.Children.Add(bt);
            }
        }

        private void bt_device_Click(object sender, RoutedEventArgs e)
        {
            onChoose?.Invoke((string)((Button)sender).Tag);
        }

        private void bt_none_Click(object sender, RoutedEventArgs e)
        {
            onChoose?.Invoke(null);
        }

        private void bt_cancel_Click(object sender, RoutedEventArgs e)
        {
            onChoose?.Invoke(current.IsVirtual() ? null : current.MAC);
        }
    }
}
