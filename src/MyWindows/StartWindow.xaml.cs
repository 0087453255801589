using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// StartWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StartWindow : Window
    {
        public StartWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The start-up splash is shown modally from the main window's constructor, before the
        /// project load, so it closes itself when its bar is full (3 s).
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DoubleAnimation da = new DoubleAnimation(0, 100, TimeSpan.FromSeconds(3));
            da.Completed += (o, args) => Close();
            pb_start.BeginAnimation(ProgressBar.ValueProperty, da);
        }
    }
}
