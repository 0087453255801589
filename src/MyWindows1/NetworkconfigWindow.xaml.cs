/*
 * Edits a device's IP mode and, for mode 2, a static address, mask and gateway typed into twelve
 * single-octet boxes, then sends the result to the device over UDP. showWindow or showManualWindow
 * stores the device, sets IpMode and opens a modal dialog. Input handlers allow only digits, clamp
 * each octet when its box loses focus, prefill the mask and gateway, and move focus between boxes.
 * Confirming runs updateIPConfig, which validates the fields and then either builds a
 * NetworkConfig_stru packet and sends it or, for manual edits, hands off to ManualUpdateIPConfig.
 * IpModeToBoolConverter maps IpMode to a radio button's checked state and back.
 */
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using Struct_test;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// NetworkconfigWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NetworkconfigWindow : Window
    {
        /// <summary>
        /// Set by showWindow or showManualWindow; supplies the MAC and current IP, and
        /// ManualUpdateIPConfig overwrites its IP.
        /// </summary>
        Device_Info device;
        /// <summary>
        /// Defaults to 1; only mode 2 makes the static address boxes required and copies them into
        /// the packet.
        /// </summary>
        public static readonly DependencyProperty IpModeProperty =
        DependencyProperty.Register("IpMode", typeof(int), typeof(NetworkconfigWindow), new PropertyMetadata(1));

        public NetworkconfigWindow()
        {
            InitializeComponent();
            rb_ipmode1.DataContext = this;
            rb_ipmode2.DataContext = this;
            lable_lIP.Content = ":" + UDP.getUDPIp();
        }

        /// <summary>
        /// Blocks any typed text that does not parse as an int, so "a" is rejected and "7" passes;
        /// spaces are handled in Text_KeyDown instead.
        /// </summary>
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string strInput = e.Text;
            int iNum = -1;
            if (!int.TryParse(strInput, out iNum))
            {
                e.Handled = true;//如果用输入法不是输入的数字,我们需要拦截掉
            }
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();   // 相应鼠标左键按下事件
            }
        }
        /// <summary>
        /// Left/Up count as moving backwards between octet boxes, Right/Down as moving forwards.
        /// </summary>
        Key[] left_Keys = new Key[] {Key.Left ,Key.Up };
        Key[] right_Keys = new Key[] { Key.Right, Key.Down };
        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Moving focus to the button first makes the box being edited lose focus, so
            // tb_IP_LostFocus clamps its value before updateIPConfig reads it.
            this.bt_ok.Focus();
            if (updateIPConfig())
            {
                Close();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (updateIPConfig())
                Close();
        }

        /// <summary>
        /// An empty box is left empty; text that is not a number becomes -1 and is then clamped to
        /// the minimum.
        /// </summary>
        private void tb_IP_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (sender as TextBox);
            if (tb.Text == "")
                return;
            int ivalue = -1;
            if (!int.TryParse(tb.Text, out ivalue))
                ivalue = -1;
            int min = 0, max = 255;
            // Most boxes allow 0–255, the first IP and gateway octets 1–223; "300" in tb_IP2
            // becomes 255 and "0" in tb_IP1 becomes 1.
            if (tb.Name.Equals("tb_IP1") || tb.Name.Equals("tb_gateway1"))//不支持127和128 因为有自循环这个
            {
                min = 1;
                max = 223;
            }
            // Values above max become max and all others become min; the tip shows the text as
            // typed, not the clamped value.
            if (ivalue < min || ivalue > max)
            {
                if (ivalue > max)
                    ivalue = max;
                else
                    ivalue = min;
                MainWindow.TipMessage(1, tb.Text + " " + (string)FindResource("Invalid_tip") + " " + min + "~" + max);
            }
            // Only the first IP octet rejects 127 and 128, and either is replaced by 1.
            if (tb == tb_IP1)
            {
                if (ivalue == 127 || ivalue == 128)
                {
                    if (ivalue == 127)
                        MainWindow.TipMessage(1, (string)FindResource("IP_127Tip"));
                    else if (ivalue == 128)
                        MainWindow.TipMessage(1, (string)FindResource("IP_128Tip"));
                    ivalue = 1;
                }
            }

            tb.Text = ivalue + "";
        }

        /// <summary>
        /// A null device opens nothing. IpMode is copied straight from device.IpMode, and the
        /// static fields are dimmed unless it is 2.
        /// </summary>
        public void showWindow(Device_Info device)
        {
            if (device == null)
                return;
            this.device = device;
            IpMode = device.IpMode;
            SP_ipMode2.Opacity = IpMode == 2 ? 1 : 0.5;
            ShowDialog();
        }
        bool IsManualModify = false;
        /// <summary>
        /// IpMode here is IpSetMode + 1, so IpSetMode 1 gives mode 2. IsManualModify sends
        /// confirmation through ManualUpdateIPConfig.
        /// </summary>
        public void showManualWindow(Device_Info device)
        {
            if (device == null)
                return;
            this.device = device;
            IpMode = device.IpSetMode + 1;
            SP_ipMode2.Opacity = IpMode == 2 ? 1 : 0.5;
            IsManualModify = true;
            ShowDialog();
        }
        public int IpMode
        {
            get { return (int)GetValue(IpModeProperty); }
            set { SetValue(IpModeProperty, value); }
        }
        private void rb_ipmode2_Unchecked(object sender, RoutedEventArgs e)
        {
            tb_IP1.Text = "";
            tb_IP2.Text = "";
            tb_IP3.Text = "";
            tb_IP4.Text = "";
            tb_mask1.Text = "";
            tb_mask2.Text = "";
            tb_mask3.Text = "";
            tb_mask4.Text = "";
            tb_gateway1.Text = "";
            tb_gateway2.Text = "";
            tb_gateway3.Text = "";
            tb_gateway4.Text = "";
            SP_ipMode2.Opacity = 0.5;
        }

        private void rb_ipmode2_Checked(object sender, RoutedEventArgs e)
        {
            SP_ipMode2.Opacity = 1;
        }

        /// <summary>
        /// Fills the mask only when all mask boxes are empty and at least one IP box has text;
        /// empty IP boxes read as 0.
        /// </summary>
        private void tb_mask_GotFocus(object sender, RoutedEventArgs e)
        {
            if (tb_mask1.Text != "" || tb_mask2.Text != "" || tb_mask3.Text != "" || tb_mask4.Text != "")
                return;
            if (tb_IP1.Text == "" && tb_IP2.Text == "" && tb_IP3.Text == "" && tb_IP4.Text == "")
                return;
            string strArray = getIPaddress();
            IPAddress ip = IPAddress.Parse(strArray);
            byte[] addressBytes = ip.GetAddressBytes();
            tb_mask1.Text = "255";
            tb_mask2.Text = "0";
            tb_mask3.Text = "0";
            tb_mask4.Text = "0";
            if (addressBytes[0] > 127)
                tb_mask2.Text = "255";
            if (addressBytes[0] >= 192)
                tb_mask3.Text = "255";
            /*
             * A类：0.0.0.0～127.255.255.255---->255.0.0.0               255.0.0.0
             *       x.0.0.0～x.255.255.255                             255.0.0.0
             * B类：128.0.0.0～191.255.255.255--->255.255.0.0
             *       128.x.0.0～191.x.255.255                           255.255.0.0
             * C类：192.0.0.0～223.255.255.255----->255.255.255.0        255.255.255.0
             */
        }

        private void tb_gateway_GotFocus(object sender, RoutedEventArgs e)
        {
            if (tb_gateway1.Text != "" || tb_gateway2.Text != "" || tb_gateway3.Text != "" || tb_gateway4.Text != "")
                return;
            if (tb_IP1.Text == "" || tb_IP2.Text == "" || tb_IP3.Text == "" || tb_IP4.Text == "")
                return;
            string strArray = getIPaddress();
            IPAddress ip = IPAddress.Parse(strArray);
            byte[] addressBytes = ip.GetAddressBytes();
            tb_gateway1.Text = addressBytes[0] + "";
            tb_gateway2.Text = addressBytes[1] + "";
            tb_gateway3.Text = addressBytes[2] + "";
            tb_gateway4.Text = "1";
        }
        /// <summary>
        /// Caret position captured on KeyDown, before the key moves it, so Text_KeyUP can tell
        /// whether the caret was already at an edge.
        /// </summary>
        private int tbSelectionStart = 0;
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tbSelectionStart = tb.SelectionStart;
            // Space is kept out of the text, but Text_KeyUP still sees it and uses it to jump to
            // the next box.
            if(e.Key == Key.Space)
                e.Handled = true;
        }

        /// <summary>
        /// Up/Down move the caret one character, and an arrow jumps to a neighbour only if the
        /// caret was already at the end (forwards) or start (backwards) on KeyDown. Otherwise the
        /// focus moves forward when the caret sits at the end and the text length equals MaxLength,
        /// or when Space is pressed after some text.
        /// </summary>
        private void Text_KeyUP(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            TextBox textBox=null;
            bool isNotSpace = left_Keys.Contains(e.Key) || right_Keys.Contains(e.Key);
            bool isRight=right_Keys.Contains(e.Key);
            if (isNotSpace)
            {
                if (e.Key == Key.Up&& tb.SelectionStart>0)
                {
                    tb.SelectionStart = tb.SelectionStart - 1;
                }
                else if(e.Key == Key.Down && tb.SelectionStart < tb.Text.Length)
                {
                    tb.SelectionStart = tb.SelectionStart + 1;
                }
                if (isRight && tbSelectionStart == tb.Text.Length)
                {
                    textBox = getJumpTextBox(tb.Name, isRight);
                }
                else if (!isRight && tbSelectionStart == 0)
                {
                    textBox = getJumpTextBox(tb.Name, isRight);
                }
            }
            else if (tb.SelectionStart == tb.Text.Length && tb.SelectionStart == tb.MaxLength)
            {
                textBox = getJumpTextBox(tb.Name, true);
            }
            else if (tb.SelectionStart > 0 && Key.Space == e.Key)
            {
                textBox = getJumpTextBox(tb.Name, true);
            }
            // After an arrow jump the caret goes to the start of the next box or the end of the
            // previous one; other jumps select all so typing replaces the octet.
            if (textBox != null)
            {
                textBox.Focus();
                if (isNotSpace)
                {
                    if (isRight)
                    {
                        textBox.SelectionStart = 0;
                    }
                    else
                    {
                        textBox.SelectionStart = textBox.Text.Length;
                    }
                }
                else
                    textBox.SelectAll();
            }
        }

        /// <summary>
        /// Returning false keeps the dialog open. In mode 2 all twelve boxes must be filled; the
        /// mask checks run in either mode on whatever the boxes hold, with empty boxes read as 0.
        /// </summary>
        private bool updateIPConfig()
        {
            if (IpMode != 1 && IpMode != 2)
                return false;
            if (IpMode == 2)
            {
                bool b = false;
                if (tb_IP1.Text == "" || tb_IP2.Text == "" || tb_IP3.Text == "" || tb_IP4.Text == "")
                    b = true;
                if (tb_mask1.Text == "" || tb_mask2.Text == "" || tb_mask3.Text == "" || tb_mask4.Text == "")
                    b = true;
                if (tb_gateway1.Text == "" || tb_gateway2.Text == "" || tb_gateway3.Text == "" || tb_gateway4.Text == "")
                    b = true;
                if (b)
                {
                    MainWindow.TipMessage(1, (string)FindResource("Some_blanks_were_not_filled_in"));
                    return false;
                }
            }
            if (!UDP_tool.IsNetmaskCheck(getNetmask()))
            {
                MainWindow.TipMessage(1, (string)FindResource("IP_MaskTip"));
                return false;
            }
            if (!UDP_tool.IsMatchIP_Netmask(getIPaddress(), getNetmask()))
            {
                MainWindow.TipMessage(1, (string)FindResource("IP_MaskCombinationTip"));
                return false;
            }
            
            // Manual edits return here after ManualUpdateIPConfig has sent its own request.
            if (IsManualModify)
            {
                ManualUpdateIPConfig();
                return true;
            }
            // The packet carries the device MAC parsed from its hex string and the mode byte;
            // address, mask and gateway are set only in mode 2.
            NetworkConfig_stru nc = new NetworkConfig_stru();
            nc.MACaddress = UDP_tool.HexStrtoMac(device.MAC);
            nc.IPmode = (byte)IpMode;
            if (IpMode == 2)
            {
                nc.IPaddress = IPAddress.Parse(getIPaddress()).GetAddressBytes();
                nc.Netmask = IPAddress.Parse(getNetmask()).GetAddressBytes();
                nc.Gateway = IPAddress.Parse(getGateway()).GetAddressBytes();
            }
            // The default is a broadcast to port 45455. When Uesr.IsVALLALOR_Software() is true,
            // the packet goes straight to the device's current IP. The old IP is swapped for the
            // new one in SearchDeviceIPs so later searches reach the device at its new address.
            IPEndPoint iPEndPoint = new IPEndPoint(IPAddress.Parse("255.255.255.255"), UDP.DevicePort);
            if (Uesr.IsVALLALOR_Software())
            {
                iPEndPoint = new IPEndPoint(IPAddress.Parse(device.IP), UDP.DevicePort);
                if (UDP_tool.SearchDeviceIPs.Contains(device.IP))
                    UDP_tool.SearchDeviceIPs.Remove(device.IP);
                if (!UDP_tool.SearchDeviceIPs.Contains(getIPaddress()))
                    UDP_tool.SearchDeviceIPs.Add(getIPaddress());
            }
            UDP.sendSpecifyIP(Gongneng.写配置信息, Responsed.主机写, 0, in_out_flag.broadcast, nc, iPEndPoint);
            return true;
        }
        /// <summary>
        /// Line_mode 2 or 5 goes through sendUpdateDanteIP, given the current IP, a flag that is
        /// true when IpMode is 1, and the typed address, mask and gateway. Any other mode sends the
        /// same packet as updateIPConfig. In both paths device.IP then takes the typed address.
        /// </summary>
        private void ManualUpdateIPConfig()
        {
            string ipaddress = getIPaddress();
            if (device.Line_mode == 2 || device.Line_mode == 5)
            {
                UDP.sendUpdateDanteIP(device.IP, IpMode == 1, ipaddress, getNetmask(), getGateway());
                device.IP = ipaddress;
                return;
            }
            NetworkConfig_stru nc = new NetworkConfig_stru();
            nc.MACaddress = UDP_tool.HexStrtoMac(device.MAC);
            nc.IPmode = (byte)IpMode;
            if (IpMode == 2)
            {
                nc.IPaddress = IPAddress.Parse(ipaddress).GetAddressBytes();
                nc.Netmask = IPAddress.Parse(getNetmask()).GetAddressBytes();
                nc.Gateway = IPAddress.Parse(getGateway()).GetAddressBytes();
            }
            IPEndPoint iPEndPoint = new IPEndPoint(IPAddress.Parse("255.255.255.255"), UDP.DevicePort);
            if (Uesr.IsVALLALOR_Software())
            {
                iPEndPoint = new IPEndPoint(IPAddress.Parse(device.IP), UDP.DevicePort);
                if (UDP_tool.SearchDeviceIPs.Contains(device.IP))
                    UDP_tool.SearchDeviceIPs.Remove(device.IP);
                if (!UDP_tool.SearchDeviceIPs.Contains(ipaddress))
                    UDP_tool.SearchDeviceIPs.Add(ipaddress);
            }
            UDP.sendSpecifyIP(Gongneng.写配置信息, Responsed.主机写, 0, in_out_flag.broadcast, nc, iPEndPoint);
            device.IP = ipaddress;
        }
        private string getIPaddress()
        {
            return getTextString(0, 0) + "." + getTextString(0, 1) + "." + getTextString(0, 2) + "." + getTextString(0, 3);
        }
        private string getNetmask()
        {
            return getTextString(1, 0) + "." + getTextString(1, 1) + "." + getTextString(1, 2) + "." + getTextString(1, 3);
        }
        private string getGateway()
        {
            return getTextString(2, 0) + "." + getTextString(2, 1) + "." + getTextString(2, 2) + "." + getTextString(2, 3);
        }
        /// <summary>
        /// type picks the row (0 address, 1 mask, 2 gateway) and index the octet 0–3; any other
        /// pair, like an empty box, yields "0".
        /// </summary>
        private String getTextString(int type, int index)
        {
            string s = "";
            switch (type)
            {
                case 0:
                    switch (index)
                    {
                        case 0:
                            s = tb_IP1.Text;
                            break;
                        case 1:
                            s = tb_IP2.Text;
                            break;
                        case 2:
                            s = tb_IP3.Text;
                            break;
                        case 3:
                            s = tb_IP4.Text;
                            break;
                    }
                    break;
                case 1:
                    switch (index)
                    {
                        case 0:
                            s = tb_mask1.Text;
                            break;
                        case 1:
                            s = tb_mask2.Text;
                            break;
                        case 2:
                            s = tb_mask3.Text;
                            break;
                        case 3:
                            s = tb_mask4.Text;
                            break;
                    }
                    break;
                case 2:
                    switch (index)
                    {
                        case 0:
                            s = tb_gateway1.Text;
                            break;
                        case 1:
                            s = tb_gateway2.Text;
                            break;
                        case 2:
                            s = tb_gateway3.Text;
                            break;
                        case 3:
                            s = tb_gateway4.Text;
                            break;
                    }
                    break;
            }
            if (s == "")
                s = "0";
            return s;
        }

        /// <summary>
        /// Neighbours exist only within the same row: going back from the first box, going forward
        /// from the fourth, or an unknown name returns null, so focus never crosses rows.
        /// </summary>
        private TextBox getJumpTextBox(String tb_name, bool isRight)
        {
            TextBox textBox = null;
            switch (tb_name)
            {
                case "tb_IP1":
                    if (isRight)
                        textBox = tb_IP2;
                    break;
                case "tb_IP2":
                    textBox = isRight ? tb_IP3 : tb_IP1;
                    break;
                case "tb_IP3":
                    textBox = isRight ? tb_IP4 : tb_IP2;
                    break;
                case "tb_IP4":
                    if (!isRight)
                        textBox = tb_IP3;
                    break;
                case "tb_mask1":
                    if (isRight)
                        textBox = tb_mask2;
                    break;
                case "tb_mask2":
                    textBox = isRight ? tb_mask3 : tb_mask1;
                    break;
                case "tb_mask3":
                    textBox = isRight ? tb_mask4 : tb_mask2;
                    break;
                case "tb_mask4":
                    if (!isRight)
                        textBox = tb_mask3;
                    break;
                case "tb_gateway1":
                    if (isRight)
                        textBox = tb_gateway2;
                    break;
                case "tb_gateway2":
                    textBox = isRight ? tb_gateway3 : tb_gateway1;
                    break;
                case "tb_gateway3":
                    textBox = isRight ? tb_gateway4 : tb_gateway2;
                    break;
                case "tb_gateway4":
                    if(!isRight)
                        textBox=tb_gateway3;
                    break;
            }
            return textBox;
        }
    }

    public class IpModeToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True when the value's text equals the parameter's text; IpMode 2 with parameter "2"
            // gives true.
            return value != null && value.ToString() == (parameter + "");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int mode;
            // Only a checked state returns the parameter as an int; unchecking returns
            // Binding.DoNothing, so the button that turns off leaves IpMode alone.
            if (value is bool && (bool)value && int.TryParse(parameter + "", out mode))
                return mode;
            return Binding.DoNothing;
        }
    }
}
