using System.Threading;
using System.Windows;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// A saved volume/mute group tab (SaveGroup_Table.Type 0) of the designer window: the group's
    /// volume and mute, which BasicGroup_Table sends to its members, and the members' own values.
    /// </summary>
    public partial class BasicGroup_Page : System.Windows.Controls.Page
    {
        public BasicGroup_Table bg_Table { get; private set; }

        public BasicGroup_Page()
        {
            InitializeComponent();
            bg_Table = new BasicGroup_Table();
            DataContext = bg_Table;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            dg_group.ItemsSource = bg_Table.groupData;
            requestData();
        }

        private void bt_refresh_Click(object sender, RoutedEventArgs e)
        {
            requestData();
        }

        /// <summary>
        /// Asks the members that have not answered yet for their volume and mute; the request
        /// waits for replies, so it runs off the UI thread.
        /// </summary>
        private void requestData()
        {
            new Thread(() =>
            {
                bg_Table.requestData();
                Dispatcher.BeginInvoke(new System.Action(() => dg_group.Items.Refresh()));
            }).Start();
        }
    }
}
