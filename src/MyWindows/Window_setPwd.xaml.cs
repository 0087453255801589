// Written for the password window of the main window.
using System.Windows;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 修改权限级别 1, 2 的密码
    /// </summary>
    public partial class Window_setPwd : Window
    {
        public Window_setPwd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The old password must match (Uesr.judgeRankPwd) and the new one be typed twice, 1 to
        /// 16 characters (what encryption_PWD takes); it is then stored with Uesr.Write_PWD.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            int rank = rb_rank1.IsChecked == true ? 1 : 2;
            string pwd = pb_new.Password;
            if (!Uesr.judgeRankPwd(rank, pb_old.Password) || pwd.Length < 1 || pwd.Length > 16 || pwd != pb_new2.Password)
            {
                MainWindow.TipMessage(1, (string)FindResource("Invalid_Inputs"));
                return;
            }
            Uesr.setRankPwd(rank, pwd);
            Uesr.Write_PWD();
            MainWindow.TipMessage(2, (string)FindResource("successfully"));
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
