/*
 * Edits which device channels belong to an EQ group. InitData must run before the control loads,
 * handing over the table of all channels and the list of groups. refreshGroups fills the combo box
 * and selects the group whose Id equals selectedID. refreshChannels then builds one ChannelRow per
 * channel by finding which group, if any, already holds its EQItem. Ticking or unticking a row
 * changes the selected group's groupData, sends the change with EQGroup_Table.SendEQCH_info, and
 * rebuilds the list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// The "Groups_Set" tab: pick a group, then tick the device channels that belong to it. A
    /// channel that another group holds is shown with that group's name and cannot be ticked.
    /// A channel that is added takes the group's data; one that is taken out is sent as it is.
    /// </summary>
    public partial class DC_ChangeGroupData : UserControl
    {
        private Group_Table groupTable;
        private ObservableCollection<EQGroup_Table> EQGTables;
        /// <summary>
        /// The value -1 matches no group Id, in which case refreshGroups selects the first group.
        /// </summary>
        private int selectedID = -1;

        /// <summary>
        /// One row of the channel list.
        /// </summary>
        public class ChannelRow
        {
            public Group_Info GInfo { get; set; }
            public bool InGroup { get; set; }
            public bool IsFree { get; set; }
            public string Owner { get; set; }
            public string Name { get { return GInfo.SGInfo.Name; } }
            public string Model { get { return GInfo.SGInfo.Model; } }
            public string IP { get { return GInfo.SGInfo.IP; } }
            public string CH { get { return GInfo.SGInfo.CHString; } }
        }

        public DC_ChangeGroupData()
        {
            InitializeComponent();
        }

        public void InitData(Group_Table gTable, ObservableCollection<EQGroup_Table> tables)
        {
            groupTable = gTable;
            EQGTables = tables;
        }

        /// <summary>
        /// Selects the group with this number (EQGroup_Table.Id) for the next time the tab shows.
        /// </summary>
        public void selectGroupID(int id)
        {
            selectedID = id;
            // Before loading, only the id is stored, and UserControl_Loaded applies it later.
            if (IsLoaded)
            {
                refreshGroups();
            }
        }

        private EQGroup_Table SelectedTable
        {
            get
            {
                // A combo index maps one to one onto EQGTables, because refreshGroups adds one
                // item per table in the same order.
                if (EQGTables == null || cb_groups.SelectedIndex < 0 || cb_groups.SelectedIndex >= EQGTables.Count)
                {
                    return null;
                }
                return EQGTables[cb_groups.SelectedIndex];
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            refreshGroups();
        }

        private void refreshGroups()
        {
            if (EQGTables == null)
            {
                return;
            }
            // If an item was selected, clearing the items fires cb_groups_SelectionChanged while
            // SelectedTable is null, so selectedID is kept.
            cb_groups.Items.Clear();
            int index = 0;
            for (int i = 0; i < EQGTables.Count; i++)
            {
                cb_groups.Items.Add(EQGTables[i].Id + "  " + EQGTables[i].Name);
                if (EQGTables[i].Id == selectedID)
                {
                    // The last match wins. When no Id matches, index stays 0 and the first group
                    // is shown.
                    index = i;
                }
            }
            // Changing SelectedIndex raises cb_groups_SelectionChanged, which stores the Id and
            // refreshes the list. The explicit refreshChannels covers the case where the index
            // stays the same.
            cb_groups.SelectedIndex = EQGTables.Count > 0 ? index : -1;
            refreshChannels();
        }

        private void cb_groups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EQGroup_Table table = SelectedTable;
            if (table != null)
            {
                selectedID = table.Id;
            }
            refreshChannels();
        }

        private void refreshChannels()
        {
            List<ChannelRow> rows = new List<ChannelRow>();
            EQGroup_Table selected = SelectedTable;
            if (groupTable != null && selected != null)
            {
                foreach (Group_Info gi in groupTable.groupData)
                {
                    // The owner is the first group whose groupData contains this channel's EQItem,
                    // compared with Equals. A channel in no group gets a null owner.
                    EQGroup_Table owner = EQGTables.FirstOrDefault(table => table.groupData.Contains(gi.EQItem));
                    ChannelRow row = new ChannelRow();
                    row.GInfo = gi;
                    row.InGroup = owner == selected;
                    // Free means the row can be ticked: the channel is in no group or already in
                    // the selected one. For example, a channel held by group 3 while group 1 is
                    // selected gets InGroup false, IsFree false and Owner "3  " plus the group's
                    // name.
                    row.IsFree = owner == null || owner == selected;
                    row.Owner = (owner == null || owner == selected) ? "" : owner.Id + "  " + owner.Name;
                    rows.Add(row);
                }
            }
            // A new list is assigned each time, so the list box rebuilds its rows and the check
            // boxes show the current InGroup values.
            lb_channels.ItemsSource = rows;
        }

        private void cb_channel_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            ChannelRow row = cb.DataContext as ChannelRow;
            EQGroup_Table selected = SelectedTable;
            if (row == null || selected == null)
            {
                return;
            }
            EQGroup_Info info = row.GInfo.EQItem;
            if (cb.IsChecked == true)
            {
                // Contains guards against adding twice. SyncAllCHData's result for the whole group
                // is sent, so the new channel takes on the group's data.
                if (!selected.groupData.Contains(info))
                {
                    selected.groupData.Add(info);
                    EQGroup_Table.SendEQCH_info(selected.SyncAllCHData());
                }
            }
            else
            {
                // Remove returns false when the channel was not in the group, and then nothing is
                // sent. Otherwise only this channel's info is sent, carrying its current data.
                if (selected.groupData.Remove(info))
                {
                    EQGroup_Table.SendEQCH_info(new List<EQGroup_Info> { info });
                }
            }
            // The list is rebuilt so that Owner and IsFree on every row reflect the change.
            refreshChannels();
        }
    }
}
