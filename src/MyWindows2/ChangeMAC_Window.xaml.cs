/*
 * Dialog that edits a six-byte MAC address as six hex text boxes. showWindow parses the given
 * string with Udp.UDP_tool.HexStrtoMac, fills the boxes and blocks in ShowDialog. While it is
 * open, each box's LostFocus handler writes its parsed byte back into bs_mac, and typed characters
 * are limited to hex digits. After closing, showWindow returns the colon-separated uppercase hex
 * of bs_mac, or null if Button_Colose_Click ran.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows2
{
    /// <summary>
    /// ChangeMAC_Window.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeMAC_Window : Window
    {
        /// <summary>
        /// Keeps the edited bytes; stays all zero when HexStrtoMac returns null or a length other
        /// than six.
        /// </summary>
        private byte[] bs_mac = new byte[6];
        /// <summary>
        /// Cleared only by Button_Colose_Click, so showWindow can tell that close from one through
        /// Button_Click.
        /// </summary>
        private bool closeFlag = true;
        public ChangeMAC_Window()
        {
            InitializeComponent();
        }

        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            closeFlag = false;
            this.Close();
        }

        private void tb_Mac_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            int val = 0;
            // Text that fails to parse leaves val at 0, so an emptied box becomes 00.
            int.TryParse(tb.Text,NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val);
            int Index = 0;
            switch (tb.Name) { 
                case "tb_Mac1":
                    // An odd first byte such as 01 is replaced with the stored first byte; Index
                    // stays 0 for this box.
                    if (val % 2 != 0)//不允许奇数
                    {
                        val = bs_mac[0];//还原
                    }
                    break;
                case "tb_Mac2": Index = 1; break;
                case "tb_Mac3": Index = 2; break;
                case "tb_Mac4": Index = 3; break;
                case "tb_Mac5": Index = 4; break;
                case "tb_Mac6": Index = 5; break;
            }
            tb.Text = val.ToString("X2");
            bs_mac[Index] = (byte)val;
        }

        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string str;
            int value = -1;
            str = e.Text;
            // e.Text holds the typed characters; anything not hex, such as G, is dropped by
            // marking the event handled.
            if (!int.TryParse(str, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                e.Handled = true;
            }

        }



        public string showWindow(string Mac) {


            la_oldMac.Content = Mac;
            byte[] tbs = Udp.UDP_tool.HexStrtoMac(Mac);
            if(tbs!=null && tbs.Length == 6){
                bs_mac = tbs;
            }
            displayMac();
         

            this.ShowDialog();

            if (closeFlag)
            {
                return getMacStr();
            }
            else {
                return null;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void displayMac() {
            this.tb_Mac1.Text = bs_mac[0].ToString("X2");
            this.tb_Mac2.Text = bs_mac[1].ToString("X2");
            this.tb_Mac3.Text = bs_mac[2].ToString("X2");
            this.tb_Mac4.Text = bs_mac[3].ToString("X2");
            this.tb_Mac5.Text = bs_mac[4].ToString("X2");
            this.tb_Mac6.Text = bs_mac[5].ToString("X2");
        }

        private string getMacStr() {
            string str;
            // Produces text such as 0A:1B:2C:3D:4E:5F.
            str = bs_mac[0].ToString("X2")+":";
            str += bs_mac[1].ToString("X2") + ":";
            str += bs_mac[2].ToString("X2") + ":";
            str += bs_mac[3].ToString("X2") + ":";
            str += bs_mac[4].ToString("X2") + ":";
            str += bs_mac[5].ToString("X2");

            return str;
        }
    }
}
