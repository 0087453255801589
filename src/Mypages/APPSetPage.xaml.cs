// Written for the settings page that FrameWindow.showAppSetPage hosts.
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// 应用设置: 语言与主题 (QuanJu.Basic1.Language / Theme, 同主窗口菜单)
    /// </summary>
    public partial class APPSetPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// 宿主窗口的高度
        /// </summary>
        public double windowH = 220;

        public APPSetPage()
        {
            InitializeComponent();
            bind(rb_zh, "Language", 1);
            bind(rb_en, "Language", 2);
            bind(rb_tm1, "Theme", 1);
            bind(rb_tm2, "Theme", 2);
            bind(rb_tm3, "Theme", 3);
        }

        /// <summary>
        /// Two-way through fromat_radio as in MainWindow.Bingd, so checking a button sets the
        /// value and Basic loads the matching resource dictionary.
        /// </summary>
        void bind(RadioButton rb, string path, int value)
        {
            Binding b = new Binding(path);
            b.Source = QuanJu.Basic1;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Converter = new fromat_radio();
            b.ConverterParameter = value;
            rb.SetBinding(ToggleButton.IsCheckedProperty, b);
        }
    }
}
