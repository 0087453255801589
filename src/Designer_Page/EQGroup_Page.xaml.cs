using System.Windows;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// A saved EQ group tab (SaveGroup_Table.Type 1) of the designer window: it shows its
    /// EQGroup_Table in a Page_EQGroupItem, the page that Group_Page's groups use too.
    /// </summary>
    public partial class EQGroup_Page : System.Windows.Controls.Page
    {
        public EQGroup_Table EQG_Table { get; private set; }

        private Page_EQGroupItem groupItemPage = new Page_EQGroupItem();

        public EQGroup_Page()
        {
            InitializeComponent();
            EQG_Table = new EQGroup_Table();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The table's EQ data is set after the page is made, so it is handed on here.
            groupItemPage.setEQG_Table(EQG_Table);
            if (frame_group.Content == null)
            {
                frame_group.Content = groupItemPage;
            }
        }
    }
}
