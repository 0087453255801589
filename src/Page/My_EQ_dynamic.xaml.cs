/*
 * Drives one equalizer band's editor: a filter-type combo box, frequency, gain and Q text boxes, a
 * Q slider and a bypass toggle. Each text box is checked and clamped when Return is pressed, and
 * its LostFocus handler raises a synthetic Return key-up, so leaving a box runs the same checks.
 * The mouse-wheel handlers step values in bands that grow with magnitude and clamp them to the
 * same limits. The Q limits depend on QuanJu.Basic1.QType, Uesr.IsFentetro_Software() and whether
 * the combo index is 1 or 2. The Q_Text dependency property, the Q box and the slider share the Q
 * value.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;


namespace 上位机控制程序1.Page
{
    /// <summary>
    /// My_EQ_dynamic.xaml 的交互逻辑
    /// </summary>
    public partial class My_EQ_dynamic : UserControl
    {
        public My_EQ_dynamic()
        {
            InitializeComponent();
            // Setting the control as its own DataContext lets XAML bindings reach thumbleft,
            // thumbtop, bypass_IsChecked and Q_Text without a separate view model.
            this.DataContext = this;

            Fre.KeyUp += new KeyEventHandler(Fre_KeyUp);
            Boost.KeyUp += new KeyEventHandler(Boost_KeyUp);
            Q.KeyUp += new KeyEventHandler(Q_KeyUp);

            
                // The slider's starting range is chosen once here: 0.1–5.19 when QType is 1,
                // otherwise 0.17–14.42 or 0.01–20 depending on Uesr.IsFentetro_Software().
                // EQ_Type_SelectionChanged later changes only Maximum.
                if (QuanJu.Basic1.QType==1)
                {
                    slider_Q.Minimum = 0.1;
                    slider_Q.Maximum = 5.19;
                }
                else 
                {
                    if (Uesr.IsFentetro_Software())
                {
                    slider_Q.Minimum = 0.17;
                    slider_Q.Maximum = 14.42;
                    }
                    else
                {
                        slider_Q.Minimum = 0.01;
                        slider_Q.Maximum = 20;
                    }
                }
            
        }

        public static readonly DependencyProperty thumbleftProperty = DependencyProperty.Register("thumbleft", typeof(double), typeof(My_EQ_dynamic), new PropertyMetadata(0.0));
        public static readonly DependencyProperty thumbtopProperty = DependencyProperty.Register("thumbtop", typeof(double), typeof(My_EQ_dynamic), new PropertyMetadata(0.0));
        public static readonly DependencyProperty bypass_IsCheckedProperty = DependencyProperty.Register("bypass_IsChecked", typeof(bool), typeof(My_EQ_dynamic), new PropertyMetadata(false));
        /// <summary>
        /// Q_Text is a double, and its change callback copies the new value into the Q text box.
        /// Setting it to the value it already holds raises no callback, so the box is not rewritten
        /// in that case.
        /// </summary>
        public static readonly DependencyProperty Q_TextProperty = DependencyProperty.Register("Q_Text", typeof(double), typeof(My_EQ_dynamic), new PropertyMetadata((double)0.00, new PropertyChangedCallback(Q_TextPropertyChanged)));//回调Q值
        public double thumbleft { get { return (double)GetValue(thumbleftProperty); } set { SetValue(thumbleftProperty, value); } }
        public double thumbtop { get { return (double)GetValue(thumbtopProperty); } set { SetValue(thumbtopProperty, value); } }
        public bool bypass_IsChecked { get { return (bool)GetValue(bypass_IsCheckedProperty); } set { SetValue(bypass_IsCheckedProperty, value); } }
        public double Q_Text { get { return (double)GetValue(Q_TextProperty); } set { SetValue(Q_TextProperty, value); } }


        private static void Q_TextPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            My_EQ_dynamic myeq = obj as My_EQ_dynamic;
            // NewValue.ToString() uses the current culture, so the Q box shows the number in that
            // culture's format.
            myeq.Q.Text = e.NewValue.ToString();     
        }


        private void EQ_Loaded(object sender, RoutedEventArgs e)
        {
            // The bypass button is labelled with this control's Name, so each band instance shows
            // its own name.
            ToggleButton_Bypass.Content = this.Name;//改名
        }

        public void Loaded_QorBW()
        {
            // Only the Q box's Tag changes here ("BW:" or "Q:"). The numeric limits elsewhere read
            // QType directly.
            if (QuanJu.Basic1.QType == 1)//满足QQA时改
            {
                Q.Tag = "BW:";//满足QQA时改

            }
            else 
            {
                Q.Tag = "Q:";
            }
        }


        private void EQ_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)//设置条件链接更新 
        {
            ComboBox combobox = (ComboBox)sender;
            // Filter types at indexes 1 and 2 cap the slider at 1.25. Any other index restores the
            // cap for the current QType and software check. Minimum is left as the constructor set
            // it.
            if (combobox.SelectedIndex == 1 || combobox.SelectedIndex == 2)//H r L r
            {
                slider_Q.Maximum = 1.25;
            }
            else 
            {
                if (QuanJu.Basic1.QType == 1)//满足QQA时改
                {
                    slider_Q.Maximum = 5.19;
                }
                else
                {
                    if (Uesr.IsFentetro_Software())
                {
                        slider_Q.Maximum = 14.42;
                    }
                    else
                    {
                        slider_Q.Maximum = 20;
                    }
                }
            }
        }//设置条件链接更新
        private void Fre_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex re = new Regex("[^0-9]+");//正则表达式
            // Any composed text containing a non-digit is rejected, so the frequency box can only
            // receive digits.
            e.Handled = re.IsMatch(e.Text);//输入过滤
        }

        /// <summary>
        /// Holds the frequency text from the moment the box got focus. Fre_KeyUp restores it when
        /// the entry is not all digits.
        /// </summary>
        string fre_oldtext = "";
        private void Fre_KeyUp(object sender, KeyEventArgs e)//更新频点文本框
        {
            if (e.Key == Key.Return)
            {
                TextBox textbox = (TextBox)sender;
                Regex regex = new Regex(@"^\d+$");//正则表达式
                // Accepted text is clamped to 20–20000 and otherwise left as typed. For example,
                // "5" becomes "20", "25000" becomes "20000" and "440" stays. Empty text fails the
                // pattern and falls back to fre_oldtext.
                if (regex.IsMatch(textbox.Text))
                {
                    int i = Convert.ToInt32(textbox.Text);
                    if (i < 20) { textbox.Text = "20"; }
                    else if (i > 20000) { textbox.Text = "20000"; }
                }
                else
                {
                    textbox.Text = fre_oldtext;//老值
                }
            }
        }//键盘事件更新频点文本框
        private void Boost_KeyUp(object sender, KeyEventArgs e)//更新增益文本框
        {
            // On key-up the typed character is already in the box. The last character is swapped
            // for "." and the caret is moved back to the end.
            if (e.Key == Key.Decimal)//输入小数点特殊处理
            {
                TextBox textbox = (TextBox)sender;
                string newText = textbox.Text.Remove(textbox.Text.Length - 1);//去掉输入的小数点
                textbox.Text = newText;
                textbox.Text += ".";
                textbox.SelectionStart = textbox.Text.Length;//让光标位于最后
            }
            if (e.Key == Key.Return)
            {
                TextBox textbox = (TextBox)sender;
                // Allows an optional minus sign and at most one decimal digit. For example, "-3.5"
                // passes, while "3.55" fails and resets the box to "0" with Boost_flag set to 1.
                Regex regex = new Regex(@"^(\-)?\d+(\.\d{0,1})?$");//正则表达式
                if (regex.IsMatch(textbox.Text))
                {
                    QuanJu.Boost_flag = 0;// Boost_flag-0
                    double d = Convert.ToDouble(textbox.Text);
                    double max = 24;
                                                                                                                                                                                                                                    double min = -24;
                                                                                                                                                                                                                                    // When Uesr.IsFlow("o") is true, the gain range
                                                                                                                                                                                                                                    // narrows from ±24 to ±10. For example, "15" then
                                                                                                                                                                                                                                    // becomes "10".
                                                                                                                                                                                                                                    if (Uesr.IsFlow("o"))
                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                        max = 10;
                                                                                                                                                                                                                                        min = -10;
                                                                                                                                                                                                                                    }
                    if (d < min) { textbox.Text = min.ToString(); }
                    else if (d > max) { textbox.Text = max.ToString(); }
                }
                else
                {
                    // Boost_flag records whether the last Return submission was rejected (1) or
                    // accepted (0).
                    QuanJu.Boost_flag = 1;
                    textbox.Text = "0";
                }
            }
        }//键盘事件更新增益文本框
        private void Q_KeyUp(object sender, KeyEventArgs e)//更新Q文本框
        {
            if (e.Key == Key.Decimal)//输入小数点特殊处理
            {
                TextBox textbox = (TextBox)sender;
                string newText = textbox.Text.Remove(textbox.Text.Length - 1);//去掉输入的小数点
                textbox.Text = newText;
                textbox.Text += ".";
                textbox.SelectionStart = textbox.Text.Length;//让光标位于最后
            }
            if (e.Key == Key.Return)
            {
                TextBox textbox = (TextBox)sender;
                // Same shape as the gain pattern but allows two decimal digits, so "1.25" passes
                // and "1.255" resets the box to "1" with Q_flag set to 1.
                Regex regex = new Regex(@"^(\-)?\d+(\.\d{0,2})?$");//正则表达式
                if (regex.IsMatch(textbox.Text))
                {
                    QuanJu.Q_flag = 0;// Q_flag-0
                    double d = Convert.ToDouble(textbox.Text);
                    // Keyboard Q limits: with QType 1, types 1/2 use 1.13–4.17 and other types use
                    // 0.1–5.19. Otherwise types 1/2 use 0.01–1.25, and other types use 0.17–14.42
                    // or 0.01–20 depending on the software check.
                    if (QuanJu.Basic1.QType == 1)//满足QQA时改
                    {
                        if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)//H r L r
                        {
                            if (d < 1.13) { textbox.Text = "1.13"; }
                            else if (d > 4.17) { textbox.Text = "4.17"; }
                        }
                        else 
                        {
                            if (d < 0.1) { textbox.Text = "0.1"; }
                            else if (d > 5.19) { textbox.Text = "5.19"; }
                        }
                    }
                    else
                    {
                    if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)
                    {
                        if (d < 0.01) { textbox.Text = "0.01"; }
                        else if (d > 1.25) { textbox.Text = "1.25"; }
                    }
                    else
                    {
                            if (Uesr.IsFentetro_Software())
                            {
                                if (d < 0.17) { textbox.Text = "0.17"; }
                                else if (d > 14.42) { textbox.Text = "14.42"; }
                            }
                            else
                            {
                        if (d < 0.01) { textbox.Text = "0.01"; }
                        else if (d > 20) { textbox.Text = "20"; }
                            }
                            }
                    }
                }
                else
                {
                    QuanJu.Q_flag = 1;
                    textbox.Text = "1";
                }
                ToggleButton_Bypass.Focus();//转移焦点进行更新系数
            }
        }//键盘事件更新Q文本框


        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)//同步边界 1 不除以120 固定0.1
        {
            TextBox textBox = sender as TextBox;
            textBox.Focus();//转移焦点进行更新系数
            double data;
            if (!double.TryParse(textBox.Text, out data)) return;
            // Delta/120 is integer division before the multiply, so one standard notch (Delta 120)
            // adds 0.1 and a Delta smaller than 120 adds nothing. The result is then clamped to
            // ±24.
            data += e.Delta/120*0.1;
            data = data >= 24 ? 24 : data;          
            data = data <= -24 ? -24: data;
            textBox.Text = data.ToString();
        }
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            textBox.Focus();//转移焦点进行更新系数
            double data;
            if (!double.TryParse(textBox.Text, out data)) return;
            // The frequency step grows with the value: 1 below 100, 10 below 1000 and 100 above.
            // For example, 950 goes up one notch to 960, while 1000 goes to 1100. The result is
            // clamped to 20–20000.
            if (data < 100)
            {
                data += e.Delta / 120;
            }//1
            else if (data < 1000)
            {
                data += e.Delta / 120 * 10;
            }//10
            else { data += e.Delta / 120 * 100; }//100
            data = data >= 20000 ? 20000 : data;
            data = data <= 20? 20 : data;
            textBox.Text = data.ToString();
        }
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)//Q的调整问题 暂时不同步边界 1（新增）
        {
            TextBox textBox = sender as TextBox;
            textBox.Focus();//转移焦点进行更新系数
            double data;
            if (!double.TryParse(textBox.Text, out data)) return;
            // Q wheel steps by band: 0.01 below 1, 0.1 in [1,3), 0.2 in [3,5), 0.3 in [5,10) and 1
            // from 10 up. For example, 2.9 plus one notch gives 3.0, and the next notch gives 3.2.
            if (data < 1)
            {
                data += e.Delta / 120 * 0.01;
            }
            else if (data >= 1 && data < 3)
            {
                data += e.Delta / 120 * 0.1;
            }
            else if (data >= 3 && data < 5)
            {
                data += e.Delta / 120 * 0.2;
            }
            else if (data >= 5 && data < 10)
            {
                data += e.Delta / 120 * 0.3;
            }
            else { data += e.Delta / 120 * 1; }
            // Wheel clamps: with QType 1 the range is 0.1–5.19 for every filter type. Otherwise
            // types 1/2 are held to 0.25–1.25, and other types to 0.17–14.42 or 0.01–20.
            if (QuanJu.Basic1.QType == 1)//满足QQA时改
            {
                data = data >= 5.19 ? 5.19 : data;
                data = data <= 0.1 ? 0.1 : data;
            }
            else
            {
            if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)
            {
                data = data >= 1.25 ? 1.25 : data;
                data = data <= 0.25 ? 0.25 : data;
            }
            else
            {
                    if (Uesr.IsFentetro_Software())
                    {
                        data = data >= 14.42 ? 14.42 : data;
                        data = data <= 0.17 ? 0.17 : data;
                    }
                    else
                    {
                        data = data >= 20 ? 20 : data;
                        data = data <= 0.01 ? 0.01 : data;
                    }
            }
            }
            // The result goes to Q_Text rather than straight to the box, and the property callback
            // writes it into Q.Text.
            Q_Text = data;
        }
        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)//Q的调整问题 暂时不同步边界 1（新增）
        {
            Slider slider = sender as Slider;

            // Uses the same step bands and clamps as Q_MouseWheel, but reads and writes
            // slider.Value instead of the text box.
            double data = slider.Value;
            if (data < 1)
            {
                data += e.Delta / 120 * 0.01;
            }
            else if (data >= 1 && data < 3)
            {
                data += e.Delta / 120 * 0.1;
            }
            else if (data >= 3 && data < 5)
            {
                data += e.Delta / 120 * 0.2;
            }
            else if (data >= 5 && data < 10)
            {
                data += e.Delta / 120 * 0.3;
            }
            else { data += e.Delta / 120 * 1; }
            if (QuanJu.Basic1.QType == 1)//满足QQA时改
            {
                data = data >= 5.19 ? 5.19 : data;
                data = data <= 0.1 ? 0.1 : data;
            }
            else
            {
            if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)
            {
                data = data >= 1.25 ? 1.25 : data;
                data = data <= 0.25 ? 0.25 : data;
            }
            else
            {
                    if (Uesr.IsFentetro_Software())
                    {
                        data = data >= 14.42 ? 14.42 : data;
                        data = data <= 0.17 ? 0.17 : data;
                    }

                    else
                {
                        data = data >= 20 ? 20 : data;
                        data = data <= 0.01 ? 0.01 : data;
                }
                }
            }
            // When 100 times the value is not a multiple of 10, the value is rounded to two
            // decimals. This removes the small floating-point error left by adding the fractional
            // steps. For example, 1.35 (135 % 10 = 5) is rounded.
            if ((data)*100 % 10 != 0)
                data = Math.Round(data, 2);

            slider.Value = data;
        }
        private void Boost_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Fre_LostFocus(object sender, RoutedEventArgs e)
        {
            // Builds a key-up with Key.Return from the primary keyboard and raises it on the
            // frequency box. Fre_KeyUp then validates the text exactly as if Enter had been
            // pressed.
            KeyEventArgs ee = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return);//模拟键盘事件
            ee.RoutedEvent = Keyboard.KeyUpEvent;
            Fre.RaiseEvent(ee);
        }
        private void Boost_LostFocus(object sender, RoutedEventArgs e)
        {
            KeyEventArgs ee = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return);//模拟键盘事件
            ee.RoutedEvent = Keyboard.KeyUpEvent;
            Boost.RaiseEvent(ee);
        }

        private void Q_LostFocus(object sender, RoutedEventArgs e)
        {
            double q;
            // The parsed Q text is pushed into Q_Text before the synthetic Return, so the property
            // stays in step with a valid typed value. Unparsable text leaves Q_Text unchanged.
            if (double.TryParse(Q.Text, out q))
                Q_Text = q;
            KeyEventArgs ee = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return);//模拟键盘事件
            ee.RoutedEvent = Keyboard.KeyUpEvent;
            // Q_KeyUp moves focus to the bypass button, which is already focused at this point, so
            // this raised event does not start another LostFocus round.
            Q.RaiseEvent(ee);
        }

        public void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            // Bypass disables the type, frequency, Q and gain inputs, so none of them can be
            // edited while it is checked.
            EQ_Type.IsEnabled = false;
            Fre.IsEnabled = false;
            Q.IsEnabled = false;
            Boost.IsEnabled = false;
        }

        private void EQ_Type_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the preview event handled stops the wheel from reaching the combo box, so
            // scrolling over it cannot change the filter type.
            e.Handled = true;
        }

        

        private void Fre_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            // Records the text on entry so an invalid Return submission can be undone to this
            // value.
            fre_oldtext = textbox.Text;
        }

        private void Q_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Allows digits, '.' and '-' through. Whether the resulting text is a valid number is
            // only checked on Return.
            Regex re = new Regex("[^0-9.-]+");//正则表达式
            e.Handled = re.IsMatch(e.Text);//输入过滤
        }

        /// <summary>
        /// Keeps the slider's TickFrequency equal to the wheel step for the band the current value
        /// falls in. For example, a value of 4 gives 0.2 and a value of 12 gives 1.
        /// </summary>
        private void slider_Q_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)//The change of Q shaking and sliding step
        {
            Slider slider = sender as Slider;
            double data = slider.Value;
            if (data < 1)
            {
                // Bands and step sizes match those in Q_MouseWheel and Slider_MouseWheel, so any
                // change to the bands must be made in all three places.
                slider.TickFrequency = 0.01;
            }
            else if (data >= 1 && data < 3)
            {
                slider.TickFrequency = 0.1;
            }
            else if (data >= 3 && data < 5)
            {
                slider.TickFrequency = 0.2;
            }
            else if (data >= 5 && data < 10)
            {
                slider.TickFrequency = 0.3;
            }
            else { slider.TickFrequency = 1; }
        }
    }
}
