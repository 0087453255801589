using System.Windows;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_IsOk.xaml 的交互逻辑
    /// </summary>
    public partial class Window_IsOk : Window
    {
        public Window_IsOk()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks the question and waits; true only for OK. Cancel, Esc or closing give false.
        /// </summary>
        public bool showMessage(string tip)
        {
            tb_tip.Text = tip;
            WindowStartupLocation = Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            return ShowDialog() == true;
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
