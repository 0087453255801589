// Written for the group window that MainWindow opens for DAP software; its items
// (NGroupDeviceItem, NGControlItem, NGroupItem) show their views in its float layer.
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// 分组窗口: 分组画布与浮动视图层
    /// </summary>
    public partial class NGroupWindow : Window
    {
        /// <summary>
        /// 画布的布局数据
        /// </summary>
        public NGroupData ngData = new NGroupData();

        public NGroupWindow()
        {
            InitializeComponent();
            canvas.ngData = ngData;
        }

        /// <summary>
        /// Shows a view above the canvas, which stays covered until closeFloatView.
        /// </summary>
        public void setFloatView(object view)
        {
            cc_float.Content = view;
            bd_float.Visibility = Visibility.Visible;
        }

        public void setFloatEQView(DAP_EQTongDao eqView)
        {
            setFloatView(eqView);
        }

        public void closeFloatView()
        {
            cc_float.Content = null;
            bd_float.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A click on the dimmed layer outside the view closes it.
        /// </summary>
        private void bd_float_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource == bd_float)
                closeFloatView();
        }
    }
}
