using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Loading.xaml 的交互逻辑
    /// </summary>
    public partial class Loading : Window
    {
        public Loading()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows tip1 and tip2 with a bar that fills in s seconds, and blocks the caller until
        /// the bar is full and the window has closed itself.
        /// </summary>
        public void LoadingAnimation(double s, string tip1, string tip2)
        {
            tb_tip1.Text = tip1;
            tb_tip2.Text = tip2;
            MainWindow.setOwner(this);
            WindowStartupLocation = Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            DoubleAnimation da = new DoubleAnimation(0, 100, TimeSpan.FromSeconds(s));
            da.Completed += (sender, e) => Close();
            pb_load.BeginAnimation(ProgressBar.ValueProperty, da);
            ShowDialog();
        }
    }
}
