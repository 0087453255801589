using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// A value shown as text; a click selects it for typing, and Enter or leaving the box takes the
    /// typed number (kept within Min..Max) into Value, which is bound two-way by default.
    /// </summary>
    public partial class ClickTextBox : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(ClickTextBox),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ValuePropertyChanged));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Max { get; set; } = 99999;
        public double Min { get; set; } = -99999;

        public ClickTextBox()
        {
            InitializeComponent();
            showValue();
        }

        private static void ValuePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((ClickTextBox)obj).showValue();
        }

        private void showValue()
        {
            TB_Value.Text = Math.Round(Value, 2).ToString(CultureInfo.InvariantCulture);
        }

        private void takeText()
        {
            double n;
            if (!double.TryParse(TB_Value.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out n))
            {
                showValue();
                return;
            }
            if (n > Max) { n = Max; }
            if (n < Min) { n = Min; }
            Value = n;
            showValue();
        }

        private void TB_Value_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                takeText();
                TB_Value.SelectAll();
            }
        }

        private void TB_Value_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TB_Value.SelectAll();
        }

        private void TB_Value_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // A box whose binding was cleared to show "---" keeps its text.
            if (IsEnabled)
            {
                takeText();
            }
        }
    }
}
