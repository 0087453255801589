// Written for the About window of the main window.
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 关于: 程序名与版本号
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            la_version.Content = "Version " + Basic.version;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
