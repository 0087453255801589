/*
 * Shows one EQGroup_Table as a small card. The number, name and channel list are filled from
 * EQGTable whenever that property changes, and again when the control loads. A click on the set
 * button is passed on through ChangeClick.
 */
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// One group in Group_Page's detail list (tabIndex 1): its number, name and channels. The set
    /// button raises ChangeClick, which opens the group's channel settings.
    /// </summary>
    public partial class GroupItem_Info : UserControl
    {
        /// <summary>
        /// Any change to this property, from a binding or from code, runs EQGTablePropertyChanged,
        /// which redraws the card at once.
        /// </summary>
        public static readonly DependencyProperty EQGTableProperty =
            DependencyProperty.Register("EQGTable", typeof(EQGroup_Table), typeof(GroupItem_Info),
                new PropertyMetadata(null, EQGTablePropertyChanged));

        public event RoutedEventHandler ChangeClick;

        public GroupItem_Info()
        {
            InitializeComponent();
        }

        public EQGroup_Table EQGTable
        {
            get { return (EQGroup_Table)GetValue(EQGTableProperty); }
            set { SetValue(EQGTableProperty, value); }
        }

        private static void EQGTablePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as GroupItem_Info).refreshView();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            refreshView();
        }

        private void refreshView()
        {
            // Cleared first so that a null table leaves an empty channel list instead of the
            // previous group's channels.
            ic_channels.ItemsSource = null;
            if (EQGTable == null)
            {
                tb_id.Text = "";
                tb_name.Text = "";
                return;
            }
            tb_id.Text = EQGTable.Id.ToString();
            tb_name.Text = EQGTable.Name;
            ic_channels.ItemsSource = EQGTable.groupData;
        }

        private void bt_change_Click(object sender, RoutedEventArgs e)
        {
            // The card itself is the sender, so a handler can read EQGTable from it to learn which
            // group to open.
            ChangeClick?.Invoke(this, e);
        }
    }
}
