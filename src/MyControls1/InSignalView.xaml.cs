using System;
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// One input on the overview: its number and name, signal level and clip state.
    /// </summary>
    public partial class InSignalView : UserControl
    {
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(InSignalView),
            new PropertyMetadata(0.0, MyPropertyChanged));
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(InSignalView),
            new PropertyMetadata(0, MyPropertyChanged));
        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName", typeof(string), typeof(InSignalView),
            new PropertyMetadata("", MyPropertyChanged));

        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        /// <summary>
        /// The input state from the device; 2 and above light CLIP.
        /// </summary>
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        private string _inName = "";
        /// <summary>
        /// The input number shown above the name and in the rename dialog.
        /// </summary>
        public string InName
        {
            get { return _inName; }
            set
            {
                _inName = value;
                TB_In.Text = value;
            }
        }

        public static readonly RoutedEvent CustomNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent(
            "CustomNameMouseLeftDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InSignalView));

        /// <summary>
        /// Raised when the name is clicked, so the page can ask for a new one.
        /// </summary>
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }

        public InSignalView()
        {
            InitializeComponent();
            showAll();
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((InSignalView)obj).showAll();
        }

        private void showAll()
        {
            TB_Custom.Text = CustomName;
            pb_V.Value = V > 0 ? Math.Log10(V) * 20 : pb_V.Minimum;
            la_V.Content = Math.Round(V, 2) + "V";
            SCB_Clip.Opacity = State >= 2 ? 1 : 0.1;
        }

        private void CustomName_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(CustomNameMouseLeftDownEvent, this));
        }
    }
}
