// Written for the window that UserControl_FIR's Setting button opens with the FIR taps.
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.Mypages;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 显示一组 FIR 系数的冲激, 幅频与相频曲线 (FIRPage 的绘图部分)
    /// </summary>
    public partial class FIR_Window : Window
    {
        /// <summary>
        /// FIR 系数; null 时曲线为空
        /// </summary>
        public float[] data;

        public FIR_Window()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The page shows only these taps: its channel row and its file and bypass controls,
        /// which act on a device channel, are hidden.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            FIRPage page = new FIRPage();
            page.sp_chTitle.Visibility = Visibility.Collapsed;
            page.cb_bypass.Visibility = Visibility.Collapsed;
            page.bt_import.Visibility = Visibility.Collapsed;
            page.bt_export.Visibility = Visibility.Collapsed;
            page.bt_delete.Visibility = Visibility.Collapsed;
            page.FIR_Datas = data;
            Frames.Content = page;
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
