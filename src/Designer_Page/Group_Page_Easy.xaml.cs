/*
 * Edits volume and mute groups of device channels and stores them in the group file. On first load
 * it reads the saved groups, adding each saved channel to groupTable and building one
 * BasicGroup_Table per group in BGTables. The list box of group headers indexes BGTables directly,
 * so refreshGroups rebuilds the two together. For the selected group, each channel of groupTable
 * gets a row whose check box adds it to or removes it from the group, and a channel owned by
 * another group is marked with that group's header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xaml;
using System.Xml.Linq;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// The plain group page, shown instead of Group_Page where Uesr.IsEasyGroup() holds: volume and
    /// mute groups (BasicGroup_Table) of device channels, each channel in one group at most. The
    /// groups are kept in GroupPageData.sg, in the form Group_Page uses (Root/Data).
    /// </summary>
    public partial class Group_Page_Easy : System.Windows.Controls.Page
    {
        /// <summary>
        /// Set by InitGroup_Page, which must run before the page loads, because loading fills this
        /// table.
        /// </summary>
        private Group_Table groupTable;
        private List<BasicGroup_Table> BGTables = new List<BasicGroup_Table>();
        /// <summary>
        /// Loaded fires each time the page enters the visual tree; this flag stops the file from
        /// being read, and the groups added, a second time.
        /// </summary>
        private bool isLoaded;

        /// <summary>
        /// One channel in the list of the selected group.
        /// </summary>
        public class ChannelRow
        {
            public Group_Info GInfo { get; set; }
            public bool InGroup { get; set; }
            public bool IsFree { get; set; }
            public string Text { get; set; }
        }

        public Group_Page_Easy()
        {
            InitializeComponent();
        }

        public void InitGroup_Page(Designer.DesignerWindow desiW, Group_Table gTable)
        {
            groupTable = gTable;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;
            ReadGroupData(MyTool.GroupTool.defaultPath);
            refreshGroups(0);
        }

        private BasicGroup_Table SelectedTable
        {
            get
            {
                int index = lb_groups.SelectedIndex;
                // Null when nothing is selected or the index is out of range, for example −1 after
                // the last group is deleted.
                return (index < 0 || index >= BGTables.Count) ? null : BGTables[index];
            }
        }

        private void ReadGroupData(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            // Any error while reading ends the read quietly; groups already added to BGTables
            // stay.
            try
            {
                XElement root = XElement.Load(path);
                // The Data element holds the XAML text that SaveGroupData wrote with
                // XamlServices.Save. Anything other than a list of SaveGroup_Table leaves the page
                // with no groups.
                List<SaveGroup_Table> sgList = Clipboard.getObject_XmlString(root.Element("Data").Value) as List<SaveGroup_Table>;
                if (sgList == null)
                {
                    return;
                }
                foreach (SaveGroup_Table sgt in sgList)
                {
                    foreach (SaveGroup_Info sgi in sgt.GroupData)
                    {
                        // Saved channels are added to groupTable before the group's members are
                        // set from them.
                        groupTable.addGroupItem(sgi);
                    }
                    BasicGroup_Table table = new BasicGroup_Table();
                    table.SaveGroup = sgt;
                    table.setBasicData(sgt.xamlVoldata);
                    groupTable.addToBasicItem(table, sgt.GroupData);
                    BGTables.Add(table);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes every group to GroupPageData.sg and lets GroupTool know which channels are
        /// grouped.
        /// </summary>
        public void SaveGroupData()
        {
            List<SaveGroup_Table> sList = new List<SaveGroup_Table>();
            foreach (BasicGroup_Table table in BGTables)
            {
                // SaveAction runs first so each SaveGroup holds its table's current settings
                // before it is serialized.
                table.SaveAction();
                sList.Add(table.SaveGroup);
            }
            XElement root = new XElement("Root");
            root.Add(new XElement("Data", XamlServices.Save(sList)));
            root.Save(MyTool.GroupTool.defaultPath, SaveOptions.OmitDuplicateNamespaces);
            MyTool.GroupTool.LoadgTable(sList);
        }

        private void refreshGroups(int select)
        {
            lb_groups.Items.Clear();
            foreach (BasicGroup_Table table in BGTables)
            {
                lb_groups.Items.Add(table.SaveGroup.Header);
            }
            // With no groups, Math.Min gives −1 and nothing is selected; with 3 groups, a request
            // for index 5 selects index 2.
            lb_groups.SelectedIndex = Math.Min(select, BGTables.Count - 1);
            // Called here as well as from SelectionChanged, because setting the same index again
            // raises no selection change.
            refreshGroup();
        }

        private void lb_groups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            refreshGroup();
        }

        private void refreshGroup()
        {
            BasicGroup_Table selected = SelectedTable;
            sp_group.DataContext = selected;
            sp_group.IsEnabled = selected != null;
            tb_name.Text = selected == null ? "" : selected.SaveGroup.Header;
            List<ChannelRow> rows = new List<ChannelRow>();
            if (selected != null)
            {
                foreach (Group_Info gi in groupTable.groupData)
                {
                    // A channel belongs to the first group whose members hold the same SGInfo
                    // object (compared by reference), so each channel has at most one owner.
                    BasicGroup_Table owner = BGTables.FirstOrDefault(table => table.groupData.Any(bgi => bgi.SGInfo == gi.SGInfo));
                    ChannelRow row = new ChannelRow();
                    row.GInfo = gi;
                    row.InGroup = owner == selected;
                    // Example: with group "1" selected, a channel owned by group "2" has InGroup
                    // and IsFree both false and its text ends in "(2)". An unowned channel is free
                    // but not in the group.
                    row.IsFree = owner == null || owner == selected;
                    row.Text = gi.SGInfo.Name + "  " + gi.SGInfo.IP + "  " + gi.SGInfo.CHString
                        + ((owner == null || owner == selected) ? "" : "   (" + owner.SaveGroup.Header + ")");
                    rows.Add(row);
                }
            }
            lb_channels.ItemsSource = rows;
        }

        private void bt_add_Click(object sender, RoutedEventArgs e)
        {
            BasicGroup_Table table = new BasicGroup_Table();
            table.SaveGroup = new SaveGroup_Table();
            // Named by count: with 3 groups, the new one is "4".
            table.SaveGroup.Header = (BGTables.Count + 1).ToString();
            BGTables.Add(table);
            refreshGroups(BGTables.Count - 1);
        }

        private void bt_delete_Click(object sender, RoutedEventArgs e)
        {
            BasicGroup_Table selected = SelectedTable;
            if (selected == null || !MainWindow.Show_isokWindow((string)this.FindResource("Tip_DeleteGroup")))
            {
                return;
            }
            int index = lb_groups.SelectedIndex;
            BGTables.Remove(selected);
            // Selects the group before the deleted one, or the first group when the first was
            // deleted.
            refreshGroups(Math.Max(index - 1, 0));
        }

        private void tb_name_LostFocus(object sender, RoutedEventArgs e)
        {
            BasicGroup_Table selected = SelectedTable;
            if (selected == null || selected.SaveGroup.Header == tb_name.Text)
            {
                return;
            }
            selected.SaveGroup.Header = tb_name.Text;
            // The header list is rebuilt so it shows the new name.
            refreshGroups(lb_groups.SelectedIndex);
        }

        private void cb_channel_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            ChannelRow row = cb.DataContext as ChannelRow;
            BasicGroup_Table selected = SelectedTable;
            if (row == null || selected == null)
            {
                return;
            }
            if (cb.IsChecked == true)
            {
                groupTable.addToBasicItem(selected, new List<SaveGroup_Info> { row.GInfo.SGInfo });
            }
            else
            {
                // ToList takes a copy first, so items can be removed from groupData during the
                // loop.
                foreach (BasicGroup_Info bgi in selected.groupData.Where(item => item.SGInfo == row.GInfo.SGInfo).ToList())
                {
                    selected.groupData.Remove(bgi);
                }
            }
            // Rebuilt so that the ownership marks on all rows match the change.
            refreshGroup();
        }
    }
}
