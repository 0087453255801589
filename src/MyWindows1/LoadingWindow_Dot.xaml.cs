/*
 * Shows a small tip window while a load or send is in progress and keeps the user off the owner
 * window until it closes. showLoadTip sets the text and calls MainWindow.setOwner(this); if that
 * leaves an Owner, the owner is disabled before the window shows. closeLoadTip re-enables the
 * owner, closes and reactivates it. setTipValue shows a progress number and closes the window once
 * the value reaches 100.
 */
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

using Newtonsoft.Json;
using System.Media;
using System.IO.Ports;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Resources;
using System.Speech.Synthesis;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Microsoft.Win32; 

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// LoadingWindow_Dot.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingWindow_Dot : Window
    {
        public LoadingWindow_Dot()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
       
        public void showLoadTip_loading()
        {
            showLoadTip((string)FindResource("Loading_tip"));
        }
        public void showLoadTip_sending()
        {
            showLoadTip((string)FindResource("Sending_tip"));
        }
        public void showLoadTip(string tip)
        {
            Tip.Content = tip;
            // Owner is checked after setOwner because it can still be null; a disabled owner stays
            // disabled until closeLoadTip runs.
            MainWindow.setOwner(this);
            if (Owner != null)
                Owner.IsEnabled = false;
            this.Show();
        }
        public void closeLoadTip()
        {
            // The owner is enabled again before Close so that it can take the activation that
            // follows.
            if (Owner != null)
                Owner.IsEnabled = true;
            this.Close();
            if (Owner != null)
                Owner.Activate();
        }
        public void setTipValue(double num)
        {
            if (TipValue.Visibility == Visibility.Collapsed)
                TipValue.Visibility = Visibility.Visible;

            TipValue.Content = num;
            // Values of 100 or more close the window: 100 closes it, 99.5 only updates the number.
            if (num >= 100)
                closeLoadTip();
        }
    }
}
