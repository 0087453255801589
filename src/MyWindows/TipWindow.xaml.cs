/*
 * Shows a small notice that closes itself. PopupMessage picks the icon colour and glyph from a
 * kind number, sets the text and where the window opens, starts the window's timer and shows the
 * window without waiting. Whichever comes first, a timer tick or a left click, stops the timer and
 * closes the window, so each instance carries one tip.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// TipWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TipWindow : Window
    {
        /// <summary>
        /// Each window has one timer, and its Tick handler is attached once in the constructor.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();

        public TipWindow()
        {
            InitializeComponent();
            timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// Shows the tip without blocking the caller. The icon kind is 0 info, 1 failure,
        /// 2 success and 255 hint (it stays longer). The tip closes by itself or on a click.
        /// </summary>
        public void PopupMessage(int icon, string tip)
        {
            // Any kind other than 1, 2 or 255 gets the info look and 2 s; kind 3, for example.
            int seconds = 2;
            switch (icon)
            {
                case 1:
                    el_icon.Fill = Brushes.IndianRed;
                    tb_icon.Text = "!";
                    break;
                case 2:
                    el_icon.Fill = Brushes.SeaGreen;
                    tb_icon.Text = "✓";
                    break;
                case 255:
                    el_icon.Fill = Brushes.DarkOrange;
                    tb_icon.Text = "?";
                    seconds = 5;
                    break;
                default:
                    el_icon.Fill = Brushes.SteelBlue;
                    tb_icon.Text = "i";
                    break;
            }
            tb_tip.Text = tip;
            // This is set before Show because the start location only applies when the window
            // first opens. A tip with no owner is also kept topmost.
            WindowStartupLocation = Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            if (Owner == null)
                Topmost = true;
            timer.Interval = TimeSpan.FromSeconds(seconds);
            timer.Start();
            Show();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before Close so that no further tick reaches a closed window.
            timer.Stop();
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            timer.Stop();
            Close();
        }
    }
}
