// Written for the permission window of the main and control windows.
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.FileTools;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 切换权限级别 0~2 (2 最高)
    /// </summary>
    public partial class Rank_Window : Window
    {
        public Rank_Window()
        {
            InitializeComponent();
            switch (Uesr.getRank())
            {
                case 0: rb_rank0.IsChecked = true; break;
                case 1: rb_rank1.IsChecked = true; break;
                default: rb_rank2.IsChecked = true; break;
            }
        }

        /// <summary>
        /// Going down needs no password; going up to rank 1 or 2 needs that rank's password
        /// (Uesr.judgeRankPwd). The new rank is saved with Write_PWD and its permissions applied.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            int rank = rb_rank0.IsChecked == true ? 0 : (rb_rank1.IsChecked == true ? 1 : 2);
            if (rank > Uesr.getRank() && !Uesr.judgeRankPwd(rank, pb_pwd.Password))
            {
                MainWindow.TipMessage(1, (string)FindResource("Invalid_Inputs"));
                pb_pwd.Clear();
                return;
            }
            if (rank != Uesr.getRank())
            {
                Uesr.Rank = rank;
                Uesr.Write_PWD();
                RankConfig.setRanks();
            }
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
