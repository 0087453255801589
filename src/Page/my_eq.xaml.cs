/*
 * Implements one equalizer band control with text boxes for frequency, boost and Q or bandwidth, a
 * Q slider, a filter-type combo box and a bypass toggle. Each text box is checked and clamped when
 * Enter is released, and losing focus replays that same Enter path, while mouse-wheel handlers
 * step the values in bands that grow with the value. The allowed Q range depends on
 * QuanJu.Basic1.QType, on the selected filter index and on Uesr checks, and the same limits appear
 * in the constructor, the selection handler, the KeyUp handler and both wheel handlers, so a
 * change to one range must be made in all of them. The Q slider is sometimes bound one-way to the
 * Q text and later unbound, so the slider follows the text only between those two points. QorBW is
 * kept two-way bound to QuanJu.Basic1.QType, and the nested converter turns that 0 or 1 into the
 * "Q:" or "BW:" label.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// My_EQ.xaml 的交互逻辑
    /// </summary>
    public partial class My_EQ : UserControl
    {
        

        /// <summary>
        /// Q值<->BW数据转换接口
        /// </summary>
        public class fromat_InttoQorBW : IValueConverter
        {
            /// <summary>
            /// 转换数据  int--》"Q:" OR"BW:"
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A QType of 0 gives "Q:", and any other number, such as 1 or 2, gives "BW:".
                int value1 = (int)value;

                if (value1 == 0)
                {
                    return "Q:";
                }
                else
                    return "BW:";
            }


            /// <summary>
            /// 转换数据  "Q:" OR"BW:"-->int
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                string value1 = (string)value;
                // Only the exact string "Q:" maps back to 0. Any other string, including "BW:" or
                // an empty one, gives 1.
                if (value1.Equals("Q:"))
                {
                    return 0;
                }
                else
                {
                    return 1;
                }

            }

        }


        /// <summary>
        /// Wrapper over QorBWProperty. The constructor binds it two-way to QuanJu.Basic1.QType, so
        /// setting it writes through to that shared setting.
        /// </summary>
        public int QorBW
        {
            get { return (int)GetValue(QorBWProperty); }
            set { SetValue(QorBWProperty, value); }
        }
        public bool IsQorBWChanged;


        public static readonly DependencyProperty QorBWProperty =
            DependencyProperty.Register("QorBW", typeof(int), typeof(My_EQ),
            new PropertyMetadata(0));

        /// <summary>
        /// Default 0. The shown code reads and writes this only through the thumbleft wrapper.
        /// </summary>
        public static readonly DependencyProperty thumbleftProperty =
            DependencyProperty.Register("thumbleft", typeof(double), typeof(My_EQ),
            new PropertyMetadata(0d));

        public static readonly DependencyProperty thumbtopProperty =
            DependencyProperty.Register("thumbtop", typeof(double), typeof(My_EQ),
            new PropertyMetadata(0d));

        public static readonly DependencyProperty bypass_IsCheckedProperty =
            DependencyProperty.Register("bypass_IsChecked", typeof(bool), typeof(My_EQ),
            new PropertyMetadata(false));

        /// <summary>
        /// Holds the frequency text as it was when Fre got focus. Fre_KeyUp restores it when the
        /// text on Enter is not all digits.
        /// </summary>
        private string fre_oldtext = "";



        public My_EQ()
        {


            InitializeComponent();


            // Lets XAML bindings without an explicit source resolve against this control's own
            // dependency properties.
            this.DataContext = this;
            // KeyUp handlers are attached here rather than in markup. The LostFocus handlers below
            // raise KeyUp events and so reach these same handlers.
            Fre.KeyUp += new KeyEventHandler(this.Fre_KeyUp);
            Boost.KeyUp += new KeyEventHandler(this.Boost_KeyUp);
            Q.KeyUp += new KeyEventHandler(this.Q_KeyUp);

            // The starting slider range depends on the mode. For example, QType 1 gives 0.1 to
            // 5.19, the Uesr check gives 0.17 to 14.42, and otherwise the range is 0.01 to 20.
            if (QuanJu.Basic1.QType == 1)//开启BW设置，屏蔽Q的设置
            {
                slider_Q.Minimum = 0.1;
                slider_Q.Maximum = 5.19;
            }

            else if (Uesr.IsFentetro_Software())
            {
                slider_Q.Minimum = 0.17;
                slider_Q.Maximum = 14.42;
            }


            else
            {
                slider_Q.Minimum = 0.01;
                slider_Q.Maximum = 20;
            }




            // Binds to QuanJu.Basic1 after the range is set. Setting a binding with
            // PropertyChanged in both directions means a change on either side updates the other
            // at once.
            Binding bind = new Binding("QType");
            bind.Source = QuanJu.Basic1;
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(My_EQ.QorBWProperty, bind);
        }


        public double thumbleft
        {
            get { return (double)GetValue(thumbleftProperty); }
            set { SetValue(thumbleftProperty, value); }
        }

        public double thumbtop
        {
            get { return (double)GetValue(thumbtopProperty); }
            set { SetValue(thumbtopProperty, value); }
        }

        public bool bypass_IsChecked
        {
            get { return (bool)GetValue(bypass_IsCheckedProperty); }
            set { SetValue(bypass_IsCheckedProperty, value); }
        }

        public void EQ_Loaded(object sender, RoutedEventArgs e)
        {
            // The button caption is the tooltip text when it is not empty, and otherwise the
            // control's Name.
            if (this.ToggleButton_Bypass.ToolTip.ToString() != "")
            {
                this.ToggleButton_Bypass.Content = this.ToggleButton_Bypass.ToolTip;
            }
            else
            {
                this.ToggleButton_Bypass.Content = this.Name;
            }
        }

        private void EQ_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox box = (ComboBox)(sender);
            {
                // Indices 1 and 2 (marked BP and BPF elsewhere) cap the slider at 1.25. Minimum is
                // not changed here, so it stays at whatever the constructor chose.
                if (box.SelectedIndex == 1 || box.SelectedIndex == 2)
                {
                    slider_Q.Maximum = 1.25;
                }
                else
                {
                    // For other types the maximum returns to the value the constructor picked for
                    // the current mode.
                    if (QuanJu.Basic1.QType == 1)//开启BW设置，屏蔽Q的设置
                    {
                        slider_Q.Maximum = 5.19;
                    }
                    else if (Uesr.IsFentetro_Software())
                    {
                        slider_Q.Maximum = 14.42;
                    }

                    else
                    {
                        slider_Q.Maximum = 20;
                    }


                }
            }

        }

        private void Fre_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Input containing any character that is not a digit is marked handled, so it never
            // reaches the text box. Minus signs and decimal points are therefore rejected.
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }

        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox tb = (TextBox)(sender);
                // Checks the whole text on Enter, because text can also arrive by paste or by the
                // wheel handler, not only by typing.
                Regex re = new Regex(@"^\d+$");
                if (re.IsMatch(tb.Text))
                {
                    int val = Convert.ToInt32(tb.Text);
                    // The lower frequency limit is 5 when the Uesr device-and-flow check passes
                    // and 20 otherwise, and the upper limit is always 20000. For example, "15"
                    // becomes "20" on the default path, and "25000" becomes "20000".
                    if (Uesr.IsV_device("115") && Uesr.IsFlow("B"))
                    {
                        if (val < 5)
                        {
                            tb.Text = "5";
                        }
                        else if (val > 20000)
                        {
                            tb.Text = "20000";
                        }
                    }
                    else
                    {
                        if (val < 20)
                        {
                            tb.Text = "20";
                        }
                        else if (val > 20000)
                        {
                            tb.Text = "20000";
                        }
                    }
                }
                else
                {

                    // Text that is not all digits, including an empty box, goes back to the value
                    // saved in Fre_GotFocus.
                    tb.Text = fre_oldtext;
                }
            }
        }

        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {

            // For the decimal key, the last character of the text is replaced with "." and the
            // caret moves to the end, so the decimal separator is always a period.
            if (e.Key == Key.Decimal)
            {
                TextBox tb = (TextBox)(sender);
                String tbtext = tb.Text.Remove(tb.Text.Length - 1);
                tb.Text = tbtext;
                tb.Text += ".";
                tb.SelectionStart = tb.Text.Length;
            }
            if (e.Key == Key.Enter)
            {
                TextBox tb = (TextBox)(sender);
                // Accepts an optional leading minus, digits, and an optional fractional part. For
                // example, "-3.25" and "7." match, but ".5" and "+2" do not.
                Regex re = new Regex(@"^(\-)?\d+(\.\d{0,999})?$");
                if (re.IsMatch(tb.Text))
                {
                    QuanJu.Boost_flag = 0;
                    double val = Convert.ToDouble(tb.Text);
                    // The value is rounded to one decimal before clamping. For example, "3.26"
                    // becomes 3.3, and "30" becomes "24.0".
                    val = System.Math.Round(val, 1);

                    if (val < -24)
                    {
                        tb.Text = "-24.0";

                    }
                    else if (val > 24)
                    {
                        tb.Text = "24.0";

                    }
                    else
                    {
                        tb.Text = val.ToString();

                    }
                }
                else
                {
                    // QuanJu.Boost_flag is reset on both the valid path and the invalid path.
                    // Invalid text resets the boost to "0".
                    QuanJu.Boost_flag = 0;
                    tb.Text = "0";
                }
            }

        }

        private void Q_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Decimal)
            {
                TextBox tb = (TextBox)(sender);
                String tbtext = tb.Text.Remove(tb.Text.Length - 1);
                tb.Text = tbtext;
                tb.Text += ".";
                tb.SelectionStart = tb.Text.Length;
            }
            if (e.Key == Key.Enter)
            {
                TextBox tb = (TextBox)(sender);
                Regex re = new Regex(@"^(\-)?\d+(\.\d{0,999})?$");
                if (re.IsMatch(tb.Text))
                {
                    QuanJu.Q_flag = 0;
                    double val = Convert.ToDouble(tb.Text);
                    // Limits are chosen in this order: bandwidth mode first (1.13 to 4.17 for
                    // indices 1 and 2, and 0.1 to 5.19 for other types), then indices 1 and 2 in Q
                    // mode (0.25 to 1.25), then the Uesr check (0.17 to 14.42), then the default
                    // (0.01 to 20).
                    if (QuanJu.Basic1.QType == 1)
                    {
                        if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)//BP BPF
                        {
                            if (val < 1.13)
                            {
                                tb.Text = "1.13";
                            }
                            else if (val > 4.17)
                            {
                                tb.Text = "4.17";
                            }
                        }
                        else
                        {
                            if (val < 0.1)
                            {
                                tb.Text = "0.1";
                            }
                            else if (val > 5.19)
                            {
                                tb.Text = "5.19";
                            }
                        }
                    }

                    else
                    if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)//BP BPF
                    {
                        if (val < 0.25)
                        {
                            tb.Text = "0.25";
                        }
                        else if (val > 1.25)
                        {
                            tb.Text = "1.25";
                        }
                    }
                    else
                        if (Uesr.IsFentetro_Software())
                    {
                        if (val < 0.17)
                        {
                            tb.Text = "0.17";
                        }
                        else if (val > 14.42)
                        {
                            tb.Text = "14.42";
                        }
                    }
                    else
                    {
                        // Only the default branch rounds the value and rewrites the text when it
                        // is in range. For example, "3.456" becomes "3.46". In the other branches,
                        // in-range text is left exactly as typed.
                        val = System.Math.Round(val, 2);
                        if (val < 0.01)
                        {
                            tb.Text = "0.01";
                        }
                        else if (val > 20)
                        {
                            tb.Text = "20";
                        }
                        else
                        {
                            tb.Text = val.ToString();
                        }
                    }
                    // The value itself is not clamped, only the text. The Slider keeps its Value
                    // within its own Minimum and Maximum, so an out-of-range value such as 30
                    // lands on the slider's maximum.
                    slider_Q.Value = val;
                }
                else
                {
                    QuanJu.Q_flag = 0;
                    // Invalid Q text resets to "1".
                    tb.Text = "1";
                }
                // Moves keyboard focus off the Q box after Enter.
                ToggleButton_Bypass.Focus();
            }
        }

        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox t = sender as TextBox;
            t.Focus();
            double value;
            if (!double.TryParse(t.Text, out value)) return;
            // e.Delta / 120 is integer division, so one standard notch of 120 or -120 gives a step
            // of plus or minus 0.1. For example, 3.0 rises to 3.1, and the result is shown with
            // one decimal.
            value += e.Delta / 120 * 0.1;
            value = value >= 24 ? 24 : value;
            value = value <= -24 ? -24 : value;
            t.Text = value.ToString("N1");

        }
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox t = sender as TextBox;
            t.Focus();
            // Text that is empty or not a number is left as it is. This is the same for all three
            // wheel handlers.
            double value;
            if (!double.TryParse(t.Text, out value)) return;

            // The step depends on the current value: 1 below 100, 10 from 100 to 999, and 100 from
            // 1000 upward. For example, one notch up turns 950 into 960 and 1000 into 1100.
            if (value < 100)
            {
                value += e.Delta / 120 * 1;
            }
            else if (value < 1000)
            {
                value += e.Delta / 120 * 10;
            }
            else
            {
                value += e.Delta / 120 * 100;
            }

            // Clamping happens after the step, with the same limits as Fre_KeyUp.
            value = value >= 20000 ? 20000 : value;
            if (Uesr.IsV_device("115") && Uesr.IsFlow("B"))
            {
                value = value <= 5 ? 5 : value;
            }
            else
            {
                value = value <= 20 ? 20 : value;
            }
            t.Text = value.ToString();
        }
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox t = sender as TextBox;
            double value;
            if (!double.TryParse(t.Text, out value)) return;

            // For the rest of this handler, the slider follows the Q text through a one-way
            // binding. The binding is cleared at the end.
            Binding bind = new Binding("Text");
            bind.Source = Q;
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            slider_Q.SetBinding(Slider.ValueProperty, bind);

            t.Focus();

            // The step bands match slider_Q_ValueChanged and Slider_MouseWheel: 0.01 below 1, 0.1
            // below 3, 0.2 below 5, 0.3 below 10, and 1 above that. For example, one notch up
            // turns 2.9 into 3.0, and the next notch turns 3.0 into 3.2.
            if (value < 1)
            {
                value += e.Delta / 120 * 0.01;
            }
            else if (value >= 1 && value < 3)
            {
                value += e.Delta / 120 * 0.1;
            }
            else if (value >= 3 && value < 5)
            {
                value += e.Delta / 120 * 0.2;
            }
            else if (value >= 5 && value < 10)
            {
                value += e.Delta / 120 * 0.3;
            }
            else
            {
                value += e.Delta / 120 * 1;
            }

            // Uses the same order of limits as Q_KeyUp. Bandwidth mode uses a single 0.1 to 5.19
            // range here, whatever the filter type.
            if (QuanJu.Basic1.QType == 1)
            {
                value = value >= 5.19 ? 5.19 : value;
                value = value <= 0.1 ? 0.1 : value;
            }

            else if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)//BP BPF
            {
                value = value >= 1.25 ? 1.25 : value;
                value = value <= 0.25 ? 0.25 : value;
            }
            else
                if (Uesr.IsFentetro_Software())
            {
                value = value >= 14.42 ? 14.42 : value;
                value = value <= 0.17 ? 0.17 : value;
            }
            else
            {
                value = value >= 20 ? 20 : value;
                value = value <= 0.01 ? 0.01 : value;
            }
            t.Text = value.ToString("N2");

            // The slider is set from the text as formatted with two decimals, so the slider and
            // the box show the same rounded number.
            slider_Q.Value = double.Parse(Q.Text);

            BindingOperations.ClearBinding(this.slider_Q, Slider.ValueProperty);

        }

        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider t = sender as Slider;
            double value = t.Value;

            // The slider is stepped with the same bands and the same limits as the Q text box
            // wheel handler.
            if (value < 1)
            {
                value += e.Delta / 120 * 0.01;
            }
            else if (value >= 1 && value < 3)
            {
                value += e.Delta / 120 * 0.1;
            }
            else if (value >= 3 && value < 5)
            {
                value += e.Delta / 120 * 0.2;
            }
            else if (value >= 5 && value < 10)
            {
                value += e.Delta / 120 * 0.3;
            }
            else
            {
                value += e.Delta / 120 * 1;
            }
            if (QuanJu.Basic1.QType == 1)
            {
                value = value >= 5.19 ? 5.19 : value;
                value = value <= 0.1 ? 0.1 : value;

            }
            else if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)//BP BPF
            {
                value = value >= 1.25 ? 1.25 : value;
                value = value <= 0.25 ? 0.25 : value;
            }
            else
                if (Uesr.IsFentetro_Software())
            {
                value = value >= 14.42 ? 14.42 : value;
                value = value <= 0.17 ? 0.17 : value;
            }
            else
            {
                value = value >= 20 ? 20 : value;
                value = value <= 0.01 ? 0.01 : value;
            }
            // Rounds to two decimals whenever the hundredths digit is not zero. For example, 0.50
            // plus 0.01 gives 0.51, which is rounded to remove any binary remainder.
            if ((value * 100) % 10 != 0)
            {
                value = System.Math.Round(value, 2);
            }
            t.Value = value;

        }

        private void Q_GotFocus(object sender, RoutedEventArgs e)
        {
            // An empty box leaves the slider unchanged. Any other text is parsed, and text that is
            // not a number would throw here.
            if (this.Q.Text != "")
                this.slider_Q.Value = double.Parse(Q.Text);
            // Once Q has focus, the slider no longer follows the Q text.
            BindingOperations.ClearBinding(this.slider_Q, Slider.ValueProperty);

        }


        private void Boost_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter in the boost box binds the slider to the Q text again. The slider then
                // follows Q until Q_GotFocus or Q_MouseWheel clears the binding.
                Binding bind = new Binding("Text");
                bind.Source = Q;
                bind.Mode = BindingMode.OneWay;
                bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                slider_Q.SetBinding(Slider.ValueProperty, bind);
            }
        }

        private void Fre_LostFocus(object sender, RoutedEventArgs e)
        {
            // Raises a synthetic Enter KeyUp so that leaving the box runs the same check and
            // clamping as pressing Enter.
            Fre.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Enter) { RoutedEvent = Keyboard.KeyUpEvent });
        }
        private void Boost_LostFocus(object sender, RoutedEventArgs e)
        {
            Boost.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Enter) { RoutedEvent = Keyboard.KeyUpEvent });
        }
        private void Q_LostFocus(object sender, RoutedEventArgs e)
        {
            Q.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Enter) { RoutedEvent = Keyboard.KeyUpEvent });
        }

        public void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.EQ_Type.Tag.ToString() != "0" || this.EQ_Type.Tag.ToString() != "9")
            {
                // Which boxes are enabled depends on the filter index. Indices 0 to 2 enable all
                // three boxes, index 3 enables only frequency, and indices 4 to 6 enable frequency
                // and Q. Any other index, including -1 for no selection, enables only frequency.
                if (EQ_Type.SelectedIndex < 7 && EQ_Type.SelectedIndex >= 0)
                {
                    if (EQ_Type.SelectedIndex < 3 && EQ_Type.SelectedIndex >= 0)
                    {
                        Fre.IsEnabled = true;
                        Q.IsEnabled = true;
                        Boost.IsEnabled = true;
                    }
                    else if (EQ_Type.SelectedIndex == 3)
                    {
                        Fre.IsEnabled = true;
                        Q.IsEnabled = false;
                        Boost.IsEnabled = false;
                    }
                    else
                    {
                        Fre.IsEnabled = true;
                        Q.IsEnabled = true;
                        Boost.IsEnabled = false;
                    }
                }
                else
                {
                    Fre.IsEnabled = true;
                    Q.IsEnabled = false;
                    Boost.IsEnabled = false;
                }
            }
            // The type selector is enabled again in every case, after the inputs are set.
            this.EQ_Type.IsEnabled = true;
        }
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            // Bypass disables the type selector and all three inputs, whatever the current type.
            this.EQ_Type.IsEnabled = false;
            Fre.IsEnabled = false;
            Q.IsEnabled = false;
            Boost.IsEnabled = false;
        }

        private void EQ_Type_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marks the wheel event as handled before the combo box sees it, so scrolling over the
            // box cannot change the filter type.
            e.Handled = true;
        }

        private void Fre_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Saves the text on focus so that Fre_KeyUp can restore it.
            fre_oldtext = tb.Text;
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void slider_Q_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double value = slider.Value;

            // Tick spacing follows the same bands as the wheel steps. For example, a value of 4
            // gives ticks every 0.2.
            if (value < 1)
            {
                slider.TickFrequency = 0.01;
            }
            else if (value >= 1 && value < 3)
            {
                slider.TickFrequency = 0.1;
            }
            else if (value >= 3 && value < 5)
            {
                slider.TickFrequency = 0.2;
            }
            else if (value >= 5 && value < 10)
            {
                slider.TickFrequency = 0.3;
            }
            else
            {
                slider.TickFrequency = 1;
            }
        }

        public void Loaded_QorBW()
        {
            // Sets Q.Tag to the same "BW:" or "Q:" strings the converter produces, based on the
            // current QType.
            if (QuanJu.Basic1.QType == 1)
            {
                Q.Tag = "BW:";
            }
            else
            {
                Q.Tag = "Q:";
            }

        }
    }
}
