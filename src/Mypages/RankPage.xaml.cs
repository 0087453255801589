// Written for the permission page that FrameWindow.showRankpage hosts.
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using 上位机控制程序1.FileTools;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// 权限管理: 级别 0 与 1 可用的功能 (RankConfig.RCDatas); 级别 2 全部可用
    /// </summary>
    public partial class RankPage : System.Windows.Controls.Page
    {
        public RankPage()
        {
            InitializeComponent();
            rb_rank0.IsChecked = true;
        }

        /// <summary>
        /// One check box per switch of the chosen rank's RankConfig_Info, bound two-way to it.
        /// </summary>
        private void Rank_Checked(object sender, RoutedEventArgs e)
        {
            wp_items.Children.Clear();
            if (RankConfig.RCDatas == null)
                return;
            RankConfig_Info info = RankConfig.RCDatas.getRankInfo(rb_rank1.IsChecked == true ? 1 : 0);
            if (info == null)
                return;
            foreach (PropertyInfo pi in typeof(RankConfig_Info).GetProperties())
            {
                if (pi.PropertyType != typeof(bool))
                    continue;
                CheckBox cb = new CheckBox() { Content = pi.Name, Margin = new Thickness(5, 2, 15, 2) };
                Binding b = new Binding(pi.Name);
                b.Source = info;
                b.Mode = BindingMode.TwoWay;
                cb.SetBinding(ToggleButton.IsCheckedProperty, b);
                wp_items.Children.Add(cb);
            }
        }

        /// <summary>
        /// Stores the file and applies the switches to the current rank at once.
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            RankConfig.SaveData();
            RankConfig.setRanks();
            MainWindow.TipMessage(2, (string)FindResource("successfully"));
        }
    }
}
