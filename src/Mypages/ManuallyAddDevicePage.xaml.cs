/*
 * Lets the user type an IPv4 address into four numeric boxes and send a UDP search packet to it,
 * or to a range of addresses. Key handlers let only digits through and record the caret position
 * on key down. On key up they move focus between the boxes through getJumpTextBox when the caret
 * passes an edge, the box fills, or space or decimal is pressed. Losing focus clamps each octet
 * into range. The button checks the full address and calls searchDevice, which sends the bytes in
 * sendBs and, when cb_keep is checked, adds each address to the main device table through
 * add_IP_Device.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Variable;
using Struct_test;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// ManuallyAddDevicePage.xaml 的交互逻辑
    /// </summary>
    public partial class ManuallyAddDevicePage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Left and Up count as moving backward, Right and Down as moving forward, so either pair
        /// of arrow keys can cross from one box to the next.
        /// </summary>
        private Key[] left_Keys=new Key[]{Key.Left,Key.Up};
        private Key[] right_Keys=new Key[]{Key.Right,Key.Down};

        /// <summary>
        /// Caret position saved on key down, before the key acts; Text_KeyUP tests this older
        /// value, so a jump happens only when the caret was already at the edge and not when a key
        /// has just moved it there.
        /// </summary>
        private int tbSelectionStart;

        public ManuallyAddDevicePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marks the input handled, so it is discarded, whenever the typed text does not parse as
        /// an int; a digit such as "7" passes, while a letter or "." is dropped.
        /// </summary>
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string str= e.Text;
            int intstr = -1;
            if (!int.TryParse(str, out intstr))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Space is swallowed here so it never inserts a blank; its KeyUp still reaches Text_KeyUP,
        /// which uses it to jump to the next box.
        /// </summary>
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            var textbox=sender as TextBox;
            tbSelectionStart = textbox.SelectionStart;
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 1.手动添加IP组件拖箭头比较容易偏移，光标会变为❌。
        /// 2.注意 textBox.SelectionStart 和 textBox.CaretIndex 是不同的，
        /// SelectionStart表示被选中的内容的起始位置，CaretIndex表示光标所在位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Text_KeyUP(object sender, KeyEventArgs e)
        {
            var curTextBox = sender as TextBox;
            TextBox jumpTextBox = null;
            bool isLeftOrRight = left_Keys.Contains(e.Key) || right_Keys.Contains(e.Key);
            bool isRight = right_Keys.Contains(e.Key);
            // Up and Down are turned into one-step caret moves. For every arrow key, the jump test
            // uses the caret position from before the key: pressing Right at the end of "192"
            // (tbSelectionStart 3 equals length 3) moves to the next box.
            if (isLeftOrRight)
            {
                //上键时
                if (e.Key == Key.Up && curTextBox.SelectionStart>0)
                {
                    //光标左移一位
                    curTextBox.SelectionStart = curTextBox.SelectionStart - 1;//注意这里，框架存在bug，不可以用 curTextBox.SelectionStart--
                }
                //下键时
                else if (e.Key == Key.Down && curTextBox.SelectionStart < curTextBox.Text.Length)
                {
                    //光标右移一位
                    curTextBox.SelectionStart = curTextBox.SelectionStart + 1;//注意这里，框架存在bug，不可以用 curTextBox.SelectionStart++
                }

                if (isRight && tbSelectionStart == curTextBox.Text.Length)
                {
                    jumpTextBox = getJumpTextBox(curTextBox.Name,isRight);
                }
                else if(!isRight && tbSelectionStart == 0)
                {
                    jumpTextBox = getJumpTextBox(curTextBox.Name,isRight);
                }
            }
            else
            {
                //这样可以处理输入框满的情况时，输入一个数字框会跳的问题
                if (curTextBox.SelectionStart == curTextBox.Text.Length && curTextBox.SelectionStart == curTextBox.MaxLength)
                {
                    jumpTextBox = getJumpTextBox(curTextBox.Name, true);//数字按键只要超过输入框长度，文本框焦点都应该跳向右方。
                }
                else if (curTextBox.SelectionStart > 0)//要求必须从文本框从第二位开始输入小数点，第一位输入默认为整数位
                {
                    if (Key.Space == e.Key || Key.Decimal == e.Key)//这两个键如果可以用，现在输入需求是整数，所以等于在限制输入
                    {
                        jumpTextBox = getJumpTextBox(curTextBox.Name,true);//点击空格和点击小数点自动跳往右方
                    }
                }
            }

            // Arrow jumps place the caret at the near edge of the new box: the start when going
            // right, the end when going left. Other jumps select all of its text, so the next
            // digit replaces the old value.
            if (jumpTextBox != null)
            {
                jumpTextBox.Focus();
                if (isLeftOrRight)
                {
                    if (isRight)
                    {
                        jumpTextBox.SelectionStart = 0;
                    }
                    else
                    {
                        jumpTextBox.SelectionStart = jumpTextBox.Text.Length;
                    }
                }
                else //这样可以处理文本框不为空自动跳转时，再按数字键文本不被选择的问题
                {
                    jumpTextBox.SelectAll();
                }
            }
        }

        /// <summary>
        /// Empty boxes stay empty so Button_Click can catch the blank. Other text is clamped to
        /// 0–255, or 1–223 for the first octet, with a tip showing the old text and the range;
        /// "300" in tb_IP1 becomes 223.
        /// </summary>
        private void tb_IP_LostFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb.Text == "")
                return;

            int intstr = -1;
            if (!int.TryParse(tb.Text, out intstr))
            {
                // Text that does not parse becomes -1, which the range check then raises to the
                // minimum.
                intstr = -1;
            }

            int minIP = 0, maxIP = 255;
            if (tb.Name.Equals("tb_IP1"))
            {
                minIP = 1;
                maxIP = 223;
            }
            if (intstr < minIP || intstr > maxIP)
            {
                if (intstr > maxIP)
                {
                    intstr = maxIP;
                }
                else
                {
                    intstr = minIP;
                }
                MainWindow.TipMessage(1, tb.Text + " " + this.FindResource("Invalid_tip") + " " + minIP + "~" + maxIP);
            }

            // A first octet of 127 or 128 is replaced by 1 after the matching tip is shown.
            if (tb == tb_IP1)
            {
                if (intstr == 127 || intstr == 128)
                {
                    if (intstr == 127)
                    {
                        MainWindow.TipMessage(1, this.FindResource("IP_127Tip").ToString());
                    }
                    else if (intstr == 128)
                    {
                        MainWindow.TipMessage(1, this.FindResource("IP_128Tip").ToString());
                    }
                    //修改成内网段
                    intstr = 1;
                }
            }
            tb.Text = "" + intstr;
        }

        /// <summary>
        /// Chains the four boxes left to right. Returns the neighbour in the given direction, or
        /// null at either end and for any other name, so the caller does nothing.
        /// </summary>
        private TextBox getJumpTextBox(string tb_name,bool isRight)
        {
            TextBox jumpTextBox = null;
            switch (tb_name)
            {
                case "tb_IP1":
                    jumpTextBox = isRight ? tb_IP2:null;
                    break;
                case "tb_IP2":
                    jumpTextBox = isRight ? tb_IP3:tb_IP1;
                    break;
                case "tb_IP3":
                    jumpTextBox = isRight ? tb_IP4:tb_IP2;
                    break;
                case "tb_IP4":
                    jumpTextBox = isRight ? null:tb_IP3;
                    break;
            }
            return jumpTextBox;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A blank box gives text such as "192..1.5", which TryParse rejects, so the tip about
            // unfilled blanks is shown.
            string ipInput = tb_IP1.Text + '.' + tb_IP2.Text + '.' + tb_IP3.Text + '.' + tb_IP4.Text;
            System.Net.IPAddress clientIp;
            if (!System.Net.IPAddress.TryParse(ipInput,out clientIp))
            {
                MainWindow.TipMessage(1, this.FindResource("Some_blanks_were_not_filled_in").ToString());
                return;
            }

            searchDevice();
        }


        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkboxValue = sender as CheckBox;
            switch (checkboxValue.Name)
            {
                case "cb_multi":
                    {
                        la_multi.Visibility = cb_multi.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
                    }
                    break;
                case "cb_keep":
                    break;
            }
        }
        /// <summary>
        /// Fixed request bytes that searchDevice sends unchanged to each target address.
        /// </summary>
        byte[] sendBs = new byte[] { 0x03, 0xD9, 0x00, 0x00, 0x01, 0x0D, 0x00, 0x01, 0x00, 0x00, 0x55, 0x00, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x0D, 0x64 };
        public void searchDevice()
        {
            var structHeader = new structHeader();
            structHeader.Head = 0x55;
            structHeader.Function_code = 0;//查询
            structHeader.Status_code = 2;//指向UDP搜索和返回UDP搜索命令
            // In multi mode with a number in tb_IP5, every last octet between tb_IP4 and tb_IP5
            // inclusive, in either order, is probed on a background thread; 10 and 5 send to .5
            // through .10.
            if (cb_multi.IsChecked.Value)
            {
                int ip_num2;
                if(int.TryParse(tb_IP5.Text,out ip_num2))
                {
                    int ip_num1=int.Parse(tb_IP4.Text);
                    string ipstr = tb_IP1.Text + '.' + tb_IP2.Text + '.' + tb_IP3.Text + '.';
                    System.Threading.Thread thr3 = new System.Threading.Thread(() =>
                    {
                        int min = Math.Min(ip_num1,ip_num2);
                        int max = Math.Max(ip_num1,ip_num2);
                        while (min <= max)
                        {
                            var ipstr_copy=ipstr+min;
                            UDP.SendData4AnyIP(sendBs, ipstr_copy, UDP.DevicePort);//离开页面该线程不会自动结束
                            // add_IP_Device reads checkboxes and changes the bound device list, so
                            // it runs on the UI thread; Invoke waits until it finishes before the
                            // next send.
                            Application.Current.Dispatcher.Invoke(() => {
                                add_IP_Device(ipstr_copy);
                            });

                            min++;
                        }
                    });
                    thr3.Start();
                    return;
                }
            }
            // Used when multi mode is off or tb_IP5 does not parse: a single packet goes to the
            // four-box address.
            string ipInput = tb_IP1.Text + '.' + tb_IP2.Text + '.' + tb_IP3.Text + '.' + tb_IP4.Text;
            UDP.SendData4AnyIP(sendBs, ipInput,UDP.DevicePort);
            add_IP_Device(ipInput);
        }

        /// <summary>
        /// Acts only when cb_keep is checked and the table lacks this IP. It records the address in
        /// SearchDeviceIPs and appends a row that uses the IP as name, IP and MAC. ID is the row
        /// count plus one, so a table of 4 rows gives ID 5.
        /// </summary>
        public void add_IP_Device(string IP)
        {
            if (!cb_keep.IsChecked.Value)
            {
                return;
            }
            if (MainWindow.main_Table.IsContainDevice4IP(IP))
            {
                return;
            }

            UDP_tool.SearchDeviceIPs.Add(IP);

            Device_Info infos = new Device_Info();
            infos.AutoName = IP;
            infos.Name = " ";
            infos.IP = IP;
            infos.MAC = IP;
            infos.ID = MainWindow.main_Table.Main_DeivesData.Count + 1;
            MainWindow.main_Table.Main_DeivesData.Add(infos);
        }
    }
}
