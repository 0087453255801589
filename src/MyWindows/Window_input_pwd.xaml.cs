using System.Windows;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_input_pwd.xaml 的交互逻辑
    /// </summary>
    public partial class Window_input_pwd : Window
    {
        string pwd = "";
        bool isWrong = false;

        public Window_input_pwd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks for the password pwd (one of the Uesr rank passwords) under the title.
        /// True only when OK is pressed with a matching password; a wrong one gives a tip and
        /// false, and so does cancel (without a tip).
        /// </summary>
        public bool showboolMessage(string pwd, string title)
        {
            this.pwd = pwd;
            la_title.Content = title;
            if (Owner == null)
                MainWindow.setOwner(this);
            WindowStartupLocation = Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            if (ShowDialog() == true)
                return true;
            // The tip comes after the dialog is closed, so it does not close with it.
            if (isWrong)
                MainWindow.TipMessage(1, (string)FindResource("Invalid_Inputs"));
            return false;
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            if (pb_pwd.Password == pwd)
            {
                DialogResult = true;
            }
            else
            {
                isWrong = true;
                DialogResult = false;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            pb_pwd.Focus();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
