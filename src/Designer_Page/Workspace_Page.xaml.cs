using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.Designer;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// The workspace tab: the saved group tabs (GroupPageItems; a double-click opens one) and a
    /// canvas with a rack and every device, which can be dragged into the rack's slots.
    /// </summary>
    public partial class Workspace_Page : System.Windows.Controls.Page
    {
        private DesignerWindow DesiW;

        public List<PageItem> GroupPageItems { get; private set; }

        public Workspace_Page()
        {
            InitializeComponent();
            GroupPageItems = new List<PageItem>();
        }

        /// <summary>
        /// The devices on the canvas are those of the main device list, which the group table is
        /// built from too.
        /// </summary>
        public void InitPageItems(DesignerWindow desiW, Group_Table gTable)
        {
            DesiW = desiW;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            lb_groups.ItemsSource = null;
            lb_groups.ItemsSource = GroupPageItems;
            if (designer.Children.Count > 0)
            {
                return;
            }
            int count = MainWindow.main_Table.Main_DeivesData.Count;
            DesignerItem rackItem = new DesignerItem();
            rackItem.Content = new Racks(this.FindResource("Workspace").ToString(), System.Math.Max(count, 1));
            designer.AddItem(rackItem, 10, 10);
            for (int i = 0; i < count; i++)
            {
                DesignerItem deviceItem = new DesignerItem();
                deviceItem.Content = new DeviceItem(MainWindow.main_Table.Main_DeivesData[i]);
                designer.AddItem(deviceItem, 260, 10 + 44 * i);
            }
        }

        private void lb_groups_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PageItem pi = lb_groups.SelectedItem as PageItem;
            if (pi == null || DesiW == null)
            {
                return;
            }
            if (!DesiW.PageItems.Contains(pi))
            {
                DesiW.PageItems.Add(pi);
                DesiW.refreshItemID();
            }
            DesiW.tbc_main.SelectedIndex = DesiW.PageItems.IndexOf(pi);
        }
    }
}
