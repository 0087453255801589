/*
 * Window for viewing wall screens and their groups: on load it binds the screen list to the shared
 * table in WallUdp, the buttons send UDP requests for screen and group info, and picking a screen
 * shows that screen's group data in the second list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows2
{
    /// <summary>
    /// WallControlWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WallControlWindow : Window
    {
        public WallControlWindow()
        {
            InitializeComponent();
        }

        private void btClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        //拖动窗口方法
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is held, so it must be called from
            // this handler.
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The list displays whatever WallUdp.WScreenTable.wallScreens holds.
            lb_Screen.ItemsSource = WallUdp.WScreenTable.wallScreens;
        }
        
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            WallUdp.RequestWallScreenInfo();
        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            WallUdp.RequestWallGroupInfo("192.168.0.115");
        }

        private void lb_Screen_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so leaving early avoids reading an
            // empty selection.
            if (lb_Screen.SelectedIndex < 0)
                return;

            WallUdp.WallScreenInfo wInfo = lb_Screen.SelectedItem as WallUdp.WallScreenInfo;
            lb_Group.ItemsSource = wInfo.groupData;
            Console.WriteLine(wInfo.IP + " 分组选择");
        }

    }
}
