using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Designer;
using 上位机控制程序1.Designer_Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// One group in Group_Page's list: its number, name, volume and mute, and buttons for its EQ
    /// page (PItem, a tab of the designer window), its channel settings and its deletion. The ≡
    /// handle drags it to another place in the list.
    /// </summary>
    public partial class DC_GroupItem : UserControl
    {
        public EQGroup_Table EQG_Table { get; private set; }
        public PageItem PItem { get; private set; }

        private Page_EQGroupItem eqPage;

        public event RoutedEventHandler DeleteClick;
        public event RoutedEventHandler EQDetailClick;
        public event RoutedEventHandler ListSetClick;

        public DC_GroupItem()
        {
            InitializeComponent();
            EQG_Table = new EQGroup_Table();
            DataContext = EQG_Table;

            eqPage = new Page_EQGroupItem();
            eqPage.setEQG_Table(EQG_Table);
            Frame frame = new Frame();
            frame.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
            frame.Content = eqPage;
            PItem = new PageItem(EQG_Table.Name, frame);
        }

        /// <summary>
        /// The group's 1-based number, which is also its place in the list while a file is read
        /// (the button panel stands first). Group_Page saves it for each open EQ tab and finds the
        /// group by it when the file is read back.
        /// </summary>
        public int GroupID
        {
            get { return EQG_Table.Id; }
        }

        public void setGroupID(int id)
        {
            EQG_Table.Id = id;
            tb_id.Text = id.ToString();
        }

        public void setGroupName(string name)
        {
            EQG_Table.Name = name;
            PItem.Header = name;
        }

        /// <summary>
        /// A group read from a file gets its name and EQ data after it is made, and a group that
        /// moves in the list gets a new number, so the number, the tab header and the EQ page take
        /// them again when the item is shown.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tb_id.Text = EQG_Table.Id.ToString();
            PItem.Header = EQG_Table.Name;
            eqPage.setEQG_Table(EQG_Table);
        }

        private void tb_name_LostFocus(object sender, RoutedEventArgs e)
        {
            // The binding writes the text into EQG_Table.Name on this same event.
            PItem.Header = tb_name.Text;
        }

        private void bt_EQDetail_Click(object sender, RoutedEventArgs e)
        {
            PItem.Header = EQG_Table.Name;
            EQDetailClick?.Invoke(this, e);
        }

        private void bt_ListSet_Click(object sender, RoutedEventArgs e)
        {
            ListSetClick?.Invoke(this, e);
        }

        private void bt_Delete_Click(object sender, RoutedEventArgs e)
        {
            DeleteClick?.Invoke(this, e);
        }

        private void tb_drag_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DataObject data = new DataObject(typeof(DC_GroupItem), this);
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
            }
        }
    }
}
