/*
 * Lists every channel of the window's AllGroupTable with a check box. On add, it builds a
 * SaveGroup_Table from the name, the EQ or volume choice and the checked channels, and hands it to
 * the designer window. The window turns it into a tab, renumbers the tabs and selects the new last
 * tab. InitPageItems must run before the page loads; without it the list stays empty and the add
 * button does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using 上位机控制程序1.Designer;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// Makes a new group tab in the designer window: a name, the kind (volume/mute or EQ) and the
    /// channels it holds. The tab is built by DesignerWindow.parseSaveGroup_Table, the way saved
    /// tabs are.
    /// </summary>
    public partial class AddGroup_Page : System.Windows.Controls.Page
    {
        private DesignerWindow DesiW;

        /// <summary>
        /// One channel in the list.
        /// </summary>
        public class ChannelRow
        {
            public Group_Info GInfo { get; set; }
            /// <summary>
            /// Read when add is clicked; the rows are rebuilt on every load, so all checks reset
            /// then.
            /// </summary>
            public bool IsChecked { get; set; }
            public string Text { get; set; }
        }

        public AddGroup_Page()
        {
            InitializeComponent();
        }

        public void InitPageItems(DesignerWindow desiW)
        {
            DesiW = desiW;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesiW == null)
            {
                return;
            }
            List<ChannelRow> rows = new List<ChannelRow>();
            foreach (Group_Info gi in DesiW.AllGroupTable.groupData)
            {
                ChannelRow row = new ChannelRow();
                row.GInfo = gi;
                row.Text = gi.SGInfo.Name + "  " + gi.SGInfo.IP + "  " + gi.SGInfo.CHString;
                rows.Add(row);
            }
            lb_channels.ItemsSource = rows;
        }

        private void bt_add_Click(object sender, RoutedEventArgs e)
        {
            if (DesiW == null)
            {
                return;
            }
            SaveGroup_Table sgt = new SaveGroup_Table();
            // Type 1 marks an EQ group and 0 a volume/mute group.
            sgt.Type = ra_eq.IsChecked == true ? 1 : 0;
            // A blank name falls back to the next tab number: with 3 tabs the new group is called
            // "4".
            sgt.Header = tb_name.Text.Trim().Length > 0 ? tb_name.Text.Trim() : (DesiW.PageItems.Count + 1).ToString();
            sgt.group_Guid = Guid.NewGuid();
            IEnumerable<ChannelRow> rows = lb_channels.ItemsSource as IEnumerable<ChannelRow>;
            if (rows != null)
            {
                foreach (ChannelRow row in rows.Where(r => r.IsChecked))
                {
                    sgt.GroupData.Add(row.GInfo.SGInfo);
                }
            }
            // The callback receives the finished tab, and only then is the tab added to PageItems.
            DesiW.parseSaveGroup_Table(new List<SaveGroup_Table> { sgt }, (PageItem pi) =>
            {
                DesiW.PageItems.Add(pi);
            });
            DesiW.refreshItemID();
            DesiW.tbc_main.SelectedIndex = DesiW.PageItems.Count - 1;
            tb_name.Text = "";
        }
    }
}
