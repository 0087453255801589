/*
 * Implements an info bar user control bound to a QuanJu instance. It shows the device IP from
 * UDP.ClientIP, lets the user rename the device over UDP and opens a network settings window. Each
 * time the grid's visibility changes, it recomputes whether the IP may be edited, which
 * temperature text block shows, and which controls the "q" flow uses. In that flow a find checkbox
 * is bound two-way to BasicDevice.Location, and each click sends a motor control write of 1 or 0.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using 上位机控制程序1.Udp;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{ /// <summary>
  /// InfoBar.xaml 的交互逻辑
  /// </summary>
    public partial class InfoBar : UserControl
    {
        /// <summary>
        /// This one QuanJu instance serves as the DataContext and as the source of quanju.Basic for
        /// the handlers below.
        /// </summary>
        private QuanJu quanju = new QuanJu();
        public InfoBar()
        {
            InitializeComponent();
            this.DataContext = quanju;
            
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            la_IP.Content = UDP.ClientIP;
        }
        private void bt_name_Click(object sender, RoutedEventArgs e)
        {
            MyWindows.Window_inputText input = new MyWindows.Window_inputText();
            // The input dialog opens prefilled with the current device name and returns the
            // entered text.
            string name4Ethernet = input.showTextMessage(this.FindResource("rename").ToString(), this.FindResource("Enter_a_name").ToString(), quanju.Basic.DeviceName);
            // An empty or unchanged name sends nothing.
            if (name4Ethernet == "") return;
            if (name4Ethernet == quanju.Basic.DeviceName) return;
            byte[] getbyte = System.Text.Encoding.Default.GetBytes(name4Ethernet);
            // The name is trimmed one character at a time until its encoded form fits 32 bytes. A
            // name that encodes to 35 bytes loses characters until it is 32 bytes or less.
            if (getbyte.Length > 32)
            {
                do
                {
                    name4Ethernet = name4Ethernet.Remove(name4Ethernet.Length - 1);
                    getbyte = System.Text.Encoding.Default.GetBytes(name4Ethernet);
                } while (getbyte.Length > 32);

            }
            // The zero-filled array of 32 - length bytes is merged with the name, so the field
            // sent is always 32 bytes.
            UDP.SendStruct(Struct_test.Gongneng.进入二级菜单, 0, UDP_tool.byteMerger(getbyte, new byte[32 - getbyte.Length]));
            // The bound name is updated only after the send call.
            quanju.Basic.DeviceName = name4Ethernet;
        }
        private void bt_IP_Click(object sender, RoutedEventArgs e)
        {
            if (IsModifyIP())
            {
                
                
                // The manual window is used when the user is not Uesr.IsWhole() or when Line_mode
                // is 2 or 5. In all other cases showWindow is used.
                if (!Uesr.IsWhole() || quanju.Basic.BasicDevice.Line_mode == 2 || quanju.Basic.BasicDevice.Line_mode == 5)
                {
                    MyWindows1.NetworkconfigWindow f = new MyWindows1.NetworkconfigWindow();
                    f.showManualWindow(quanju.Basic.BasicDevice);
                    // Only on this path is UDP.ClientIP copied back from the device's IP.
                    UDP.ClientIP = quanju.Basic.BasicDevice.IP;
                }
                else
                {
                    MyWindows1.NetworkconfigWindow change = new MyWindows1.NetworkconfigWindow();
                    change.showWindow(quanju.Basic.BasicDevice);
                }
                // The label is refreshed on both paths.
                la_IP.Content = UDP.ClientIP;

                
            }
        }
        private bool IsModifyIP()
        {
            // Editing the IP is allowed only when TestFalge is off, the device is not virtual,
            // ISVN(117) holds, the link is not remote and RS485 is not in use.
            if (QuanJu.TestFalge) return false;
            else if (Uesr.IsVirtualDevice()) return false;
            else if (Uesr.ISVN(117) && !UDP.Is_Remote && !UDP.Rs485.isUse)
            {
                return true;
            }
            return false;
        }
        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            la_IP.Content = UDP.ClientIP;
            // A dark border and translucent background mark the IP field as clickable. Otherwise
            // both are made transparent.
            if (IsModifyIP())
            {
                border_IP.BorderBrush = Brushes.Black;
                border_IP.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5FFFFFFF"));

            }
            else
            {
                border_IP.BorderBrush = Brushes.Transparent;
                border_IP.Background = Brushes.Transparent;
                
            }
            // Exactly one of tb_T_test and tb_T is visible.
            if (QuanJu.TestFalge || Uesr.IsFlow("q")) {
                tb_T_test.Visibility = Visibility.Visible;
                tb_T.Visibility = Visibility.Collapsed;
               
            }
            else
            {
                
                tb_T_test.Visibility = Visibility.Collapsed;
                tb_T.Visibility = Visibility.Visible;
            }


            LoadDevice_q();

        }

        private void cb_power_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(cb_power.IsHitTestVisible == false)
            {
                // When the power checkbox cannot be clicked, the label shows fixed text.
                la_power.Content = "Remote OFF";
            }
            else
            {
                // A resource reference keeps the label in step with later changes to the "Shut"
                // resource.
                la_power.SetResourceReference(Label.ContentProperty, "Shut");
            }
        }

        private void LoadDevice_q()
        {
            // The "q" flow hides the temperature panel and the power controls and shows the find
            // panel.
            SP_Temp.Visibility = Uesr.IsFlow("q")?Visibility.Collapsed:Visibility.Visible;
            sp_find.Visibility = Uesr.IsFlow("q") ? Visibility.Visible : Visibility.Collapsed;
            la_power.Visibility= Uesr.IsFlow("q") ? Visibility.Collapsed : Visibility.Visible;
            cb_power.Visibility = la_power.Visibility;
            if (Uesr.IsFlow("q"))
            {
                // A width of zero collapses grid column 5 in the "q" flow. Otherwise it is 110.
                girds.ColumnDefinitions[5].Width = new GridLength(0);
            }
            else
            {
                girds.ColumnDefinitions[5].Width = new GridLength(110);
            }
            if (!Uesr.IsFlow("q")) return;
            // This handler runs on every visibility change, so the binding is set again each time,
            // replacing the earlier one.
            Binding bind = new Binding("Location");
            bind.Source = quanju.Basic.BasicDevice;
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            cb_find.SetBinding(CheckBox.IsCheckedProperty, bind);
        }

        private void cb_find_Click(object sender, RoutedEventArgs e)
        {
            if (cb_find.IsChecked == true)
            {
                // A checked box writes 1 and an unchecked box writes 0.
                UDP.SendStruct(Struct_test.Gongneng.EVK电机控制, Struct_test.Responsed.成功应答_错误应答, 0, Struct_test.in_out_flag.写入, 0, 1);
            }
            else
            {
                UDP.SendStruct(Struct_test.Gongneng.EVK电机控制, Struct_test.Responsed.成功应答_错误应答, 0, Struct_test.in_out_flag.写入, 0, 0);
            }
        }
    }
}
