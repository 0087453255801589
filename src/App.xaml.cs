using System.Windows;

namespace 上位机控制程序1
{
    /// <summary>
    /// The program's start: App.xaml opens MainWindow and holds the language (slot 0) and theme (slot 1) dictionaries.
    /// </summary>
    public partial class App : Application
    {
    }
}
