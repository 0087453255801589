using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// A number field: the value is typed (Enter or leaving the field takes it) or stepped by
    /// `change` with the buttons, the arrow keys or the mouse wheel, kept within min..max.
    /// A value set from code or through a binding is shown as it is.
    /// </summary>
    public partial class NumericBox : UserControl
    {
        public double number
        {
            get { return (double)GetValue(numberProperty); }
            set { SetValue(numberProperty, value); }
        }

        public static readonly DependencyProperty numberProperty =
            DependencyProperty.Register("number", typeof(double), typeof(NumericBox),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(numberChanged)));

        private static void numberChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            NumericBox nb = (NumericBox)obj;
            nb.showNumber();
            nb.RaiseEvent(new RoutedEventArgs(NumberChangedEvent, nb));
        }

        public static readonly RoutedEvent NumberChangedEvent =
            EventManager.RegisterRoutedEvent("NumberChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericBox));

        /// <summary>
        /// Raised after every change of number, from the user or from code.
        /// </summary>
        public event RoutedEventHandler NumberChanged
        {
            add { AddHandler(NumberChangedEvent, value); }
            remove { RemoveHandler(NumberChangedEvent, value); }
        }

        public double max { get; set; } = 99999;
        public double min { get; set; } = -99999;
        /// <summary>
        /// The step of one button press, arrow key or wheel notch.
        /// </summary>
        public double change { get; set; } = 1;

        private string _danwei = "";
        /// <summary>
        /// The unit shown after the number.
        /// </summary>
        public string danwei
        {
            get { return _danwei; }
            set
            {
                _danwei = value;
                tb_danwei.Text = value;
            }
        }

        public NumericBox()
        {
            InitializeComponent();
            showNumber();
        }

        private void showNumber()
        {
            text.Text = Math.Round(number, 3).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets a value the user chose, kept within min..max.
        /// </summary>
        private void setUserNumber(double n)
        {
            n = Math.Round(n, 6);
            if (n > max) { n = max; }
            if (n < min) { n = min; }
            number = n;
            showNumber();
        }

        private void takeText()
        {
            double n;
            if (double.TryParse(text.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out n))
            {
                setUserNumber(n);
            }
            else
            {
                showNumber();
            }
        }

        private void but_Click(object sender, RoutedEventArgs e)
        {
            setUserNumber(number + change);
        }

        private void down_Click(object sender, RoutedEventArgs e)
        {
            setUserNumber(number - change);
        }

        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    takeText();
                    break;
                case Key.Up:
                    setUserNumber(number + change);
                    e.Handled = true;
                    break;
                case Key.Down:
                    setUserNumber(number - change);
                    e.Handled = true;
                    break;
            }
        }

        private void text_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            takeText();
        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Only a box being edited takes the wheel, so scrolling a page does not change values.
            if (!IsKeyboardFocusWithin)
            {
                return;
            }
            setUserNumber(e.Delta > 0 ? number + change : number - change);
            e.Handled = true;
        }
    }
}
