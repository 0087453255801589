using System;
using System.Windows;
using System.Windows.Threading;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Loading1.xaml 的交互逻辑
    /// </summary>
    public partial class Loading1 : Window
    {
        DispatcherTimer timer = new DispatcherTimer();
        DateTime endTime;

        public Loading1()
        {
            InitializeComponent();
            timer.Interval = TimeSpan.FromMilliseconds(100);
            timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// The start-up splash. It shows without blocking, so the main window goes on starting,
        /// and closes itself once the project load has ended (MainWindow.IsWindowLoad) or after
        /// 10 s at most (the load is skipped in some starts).
        /// </summary>
        public void LoadingAnimation()
        {
            endTime = DateTime.Now.AddSeconds(10);
            timer.Start();
            Show();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (MainWindow.IsWindowLoad || DateTime.Now > endTime)
            {
                timer.Stop();
                Close();
            }
        }
    }
}
