// Written for the FIR window that the output flows open with Window_FIR { TD = n }.
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.UserControls;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 通道 TD 的 FIR 设置窗口, 内容为 UserControl_FIR
    /// </summary>
    public partial class Window_FIR : Window
    {
        /// <summary>
        /// 通道号 (0 起)
        /// </summary>
        public int TD { get; set; }

        public Window_FIR()
        {
            InitializeComponent();
        }

        /// <summary>
        /// UserControl_FIR reads its channel from QuanJu.This_TONGDAO when it is made and loaded,
        /// so the channel is set first and the control is made here, after TD is known.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            QuanJu.This_TONGDAO = TD;
            la_title.Content = "FIR  CH" + (TD + 1);
            cc_FIR.Content = new UserControl_FIR();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
