/*
 * Backs a WPF page where the user builds channel groups. Each group is a DC_GroupItem in
 * LB_Control, and its EQGroup_Table is kept in EQGTables in the same order. InitGroup_Page must
 * run before the page loads, because Page_Loaded reads the saved groups into groupTable and these
 * collections and then starts a background heartbeat loop. Groups can be added, deleted, reordered
 * by drag, saved to or opened from XAML wrapped in XML, and opened as tabs in the designer
 * window's PageItems. Double-clicking a channel opens a modal control window for that device and
 * then copies the device's channel values back into the group items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xaml;
using System.Threading;
using System.IO;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// Group_Page.xaml 的交互逻辑
    /// </summary>
    public partial class Group_Page : System.Windows.Controls.Page
    {
        /// <summary>
        /// Owning designer window; its tbc_main tab control is driven by the tab logic here.
        /// </summary>
        private Designer.DesignerWindow DesiW;
        /// <summary>
        /// Shared with DesiW.PageItems, so adding or removing here opens or closes tabs in the
        /// designer window.
        /// </summary>
        private ObservableCollection<Designer.PageItem> PageItems;
        private Variable.Group_Table groupTable;
        /// <summary>
        /// Holds one table per group, in the same order as the group items in LB_Control.
        /// RefrashGroupId and the drop handler rely on that order.
        /// </summary>
        private ObservableCollection<Variable.EQGroup_Table> EQGTables = new ObservableCollection<Variable.EQGroup_Table>();

        /// <summary>
        /// Shared editor that every "set" action points at a group ID before showing it. It is
        /// created once in InitChangePage.
        /// </summary>
        private Desiger_Control.DC_ChangeGroupData DC_ChangeControl;
        /// <summary>
        /// The single settings tab reused by every group. It is added to PageItems once in
        /// LoadGroupData and only refocused after that.
        /// </summary>
        private Designer.PageItem Changedata_PItem = new Designer.PageItem();

        /// <summary>
        /// Cached reference to LB_Control.Items. Besides the group items it can hold the sp_buttons
        /// panel, which AddButton_addItem keeps last.
        /// </summary>
        private System.Windows.Controls.ItemCollection Control_Items;

        public Group_Page()
        {
            InitializeComponent();
            // Binds the page to itself so the XAML can reach members such as tabIndex. LB_Info
            // then lists the group tables directly from EQGTables.
            this.DataContext = this;
            LB_Info.ItemsSource = null;
            LB_Info.ItemsSource = EQGTables;
            Control_Items = LB_Control.Items;
        }
        /// <summary>
        /// 主程序数据传入
        /// </summary>
        /// <param name="desiW"></param>
        /// <param name="GTable">群组数据</param>
        public void InitGroup_Page(Designer.DesignerWindow desiW , Variable.Group_Table GTable)
        {
            // Must run before Page_Loaded, since LoadGroupData uses PageItems and groupTable
            // without null checks.
            DesiW = desiW;
            PageItems = DesiW.PageItems;
            this.groupTable = GTable;   //群组数据来源存放位置,Group_Table
            InitChangePage();            
        }
        /// <summary>
        /// 置添加按钮置顶
        /// </summary>
        public void AddButton_addItem()
        {
            // Removing sp_buttons and adding it again always leaves the button panel as the last
            // entry, after any group item added just before the call.
            if (Control_Items.Contains(sp_buttons))
            {
                Control_Items.Remove(sp_buttons);
            }
            Control_Items.Add(sp_buttons);
        }
        /// <summary>
        /// tabIndex 属性
        /// 0：默认值，控制面板
        /// 1：群组详情
        /// </summary>
        public int tabIndex
        {
            // Default 0 shows the control grid; 1 shows the LB_Info detail list. Setting the value
            // runs changeDisplayView through the registered callback.
            get { return (int)GetValue(tabIndexProperty); }
            set { SetValue(tabIndexProperty, value); }
        }
        // Using a DependencyProperty as the backing store for tabIndex.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty tabIndexProperty =
            DependencyProperty.Register("tabIndex", typeof(int), typeof(Group_Page), new UIPropertyMetadata(0, tabIndexPropertyChanged));

        private static void tabIndexPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered only on Group_Page, so obj is always this page type here.
            Group_Page group = obj as Group_Page;
            group.changeDisplayView();
        }
        /// <summary>
        /// Tabindex变化对应的显示图层的变化
        /// </summary>
        private void changeDisplayView()
        {
            // Any value other than 0 or 1 leaves both layers as they were.
            switch (tabIndex)
            {
                default:
                    break;
                case 0:
                    grid_control.Visibility = System.Windows.Visibility.Visible;
                    LB_Info.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case 1:
                    grid_control.Visibility = System.Windows.Visibility.Collapsed;
                    LB_Info.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
        }
        /// <summary>
        /// 群组添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // The page is disabled while the new item is built and inserted, so repeated clicks
            // cannot interleave with the insertion.
            this.IsEnabled = false;
            Desiger_Control.DC_GroupItem gi = new Desiger_Control.DC_GroupItem();
            InitGroupItem(gi);
            gi.Margin = new Thickness(2);            

            Control_Items.Add(gi);
            // The new group was appended after the button panel, so the panel is moved back to the
            // end.
            AddButton_addItem();

            e.Handled = true;
            this.IsEnabled = true;
        }
        /// <summary>
        /// 初始化群组对象的各种事件处理
        /// </summary>
        /// <param name="gi"></param>
        private void InitGroupItem(Desiger_Control.DC_GroupItem gi)
        {
            // Count is read before the new item is added. With one group and the button panel
            // present, Count is 2, so the new group gets ID and name "2".
            int id = Control_Items.Count ;
            // DCGItem is the group item already placed in the layout. When it is registered
            // itself, its ID is forced to 1 instead of the current count.
            if (gi.Equals(DCGItem))
            {
                id = 1 ; //群组布局ui里面已经存在一个，新的群组id
            }
            gi.setGroupID(id);
            gi.setGroupName(id + "");
            gi.DeleteClick += DC_GroupItem_DeleteClick;
            gi.EQDetailClick += DC_GroupItem_EQDetailClick;
            gi.ListSetClick += DC_GroupItem_ListSetClick;
            gi.PreviewMouseLeftButtonDown += DCGItem_PreviewMouseLeftButtonDown;
            gi.PreviewMouseWheel += DCGItem_PreviewMouseWheel;
            // Every registered group adds its table here. Removal in the delete handler and in
            // ClearGroupItem is what keeps EQGTables in step with the list.
            EQGTables.Add(gi.EQG_Table);
            //绑定数据修改
            gi.EQG_Table.CheckChangedFunc = CheckGroupCHInfo;
        }
        /// <summary>
        /// 群组删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DC_GroupItem_DeleteClick(object sender, RoutedEventArgs e)
        {
            // Nothing is changed unless the user confirms.
            if(!MainWindow.Show_isokWindow((string)this.FindResource("Tip_DeleteGroup")))
            {
                return;
            }
            Desiger_Control.DC_GroupItem gi = sender as Desiger_Control.DC_GroupItem;
            // Removes the group from the list, closes its tab, lets the table release its data,
            // and drops it from EQGTables. RefrashGroupId then closes the gap in the numbering.
            Control_Items.Remove(gi);
            PageItems.Remove(gi.PItem);
            gi.EQG_Table.DeleteEQGroupTable();
            EQGTables.Remove(gi.EQG_Table);
            RefrashGroupId();
        }
        private void DC_GroupItem_EQDetailClick(object sender, RoutedEventArgs e)
        {
            Desiger_Control.DC_GroupItem gi = sender as Desiger_Control.DC_GroupItem;
            // If the group's tab is already open it is only selected; otherwise it is appended and
            // selected.
            if (!PageItems.Contains(gi.PItem))
            {
                // Tabs are capped: with 18 or more open, index 17 is removed before adding, so the
                // count stays at 18.
                if (PageItems.Count > 17)
                {
                    PageItems.RemoveAt(17);
                }
                PageItems.Add(gi.PItem);
                DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
            }
            else
            {
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(gi.PItem);
            }
        }

        private void DC_GroupItem_ListSetClick(object sender, RoutedEventArgs e)
        {
            Desiger_Control.DC_GroupItem gi = sender as Desiger_Control.DC_GroupItem;
            // Points the shared editor at this group before its tab is shown or focused.
            DC_ChangeControl.selectGroupID(gi.EQG_Table.Id);
            if (!PageItems.Contains(Changedata_PItem))
            {
                if (PageItems.Count > 17)
                {
                    PageItems.RemoveAt(17);
                }
                PageItems.Add(Changedata_PItem);
                DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
            }
            else
            {
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(Changedata_PItem);
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadGroupData runs before FirstLoad is set, so the saved file is read only on the
            // first load. refreshHeartInfo's own flag stops a second polling thread from starting
            // on later loads.
            LoadGroupData();
            FirstLoad = true;
            refreshHeartInfo();
            // IsLoading is set here and cleared on unload; nothing else in this page reads it.
            IsLoading = true;
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            IsLoading = false;
        }

        private bool FirstLoad;
        private bool IsLoading;
        /// <summary>
        /// 从保存的群组文件重新加载群组
        /// </summary>
        public void LoadGroupData()
        {
            // Guard so that reloading the page does not add the settings tab or the saved groups a
            // second time.
            if(FirstLoad == true)
            {
                return;
            }
            //添加 修改 群组
            PageItems.Add(Changedata_PItem);
            // Without a saved file, the group item already in the layout becomes group 1. With a
            // file, that item is removed so only the saved groups appear.
            if (!File.Exists(MyTool.GroupTool.defaultPath))
            {
                //添加默认
                InitGroupItem(DCGItem);
            }
            else
            {
                Control_Items.Remove(DCGItem);
            }
            //初始化设备通道      
            MyWindows1.LoadingWindow_Dot loadDot = new MyWindows1.LoadingWindow_Dot();
            loadDot.showLoadTip_loading();
            // A missing or unreadable file makes ReadGroupData return false, and the device
            // requests below still run.
            ReadGroupData(MyTool.GroupTool.defaultPath);
            //增加读取设备total数据哈
            groupTable.requestSynData();
            groupTable.requestGroupData();
            // The requests are issued first, and every link is cancelled before the loading
            // indicator closes.
            groupTable.CancelAllLink();
            loadDot.closeLoadTip();
        }
        private void InitChangePage()
        {
            DC_ChangeControl = new Desiger_Control.DC_ChangeGroupData();
            DC_ChangeControl.InitData(groupTable, EQGTables);
            // Header text comes from the page resource "Groups_Set". IsRemoved is false for the
            // shared settings tab.
            Changedata_PItem.Header = this.FindResource("Groups_Set").ToString();
            Changedata_PItem.Content = DC_ChangeControl;
            Changedata_PItem.IsRemoved = false;
        }
        private void GroupItem_Info_ChangeClick(object sender, RoutedEventArgs e)
        {
            Desiger_Control.GroupItem_Info gInfo = sender as Desiger_Control.GroupItem_Info;
            // Same flow as DC_GroupItem_ListSetClick, but the group ID comes from the
            // GroupItem_Info sender's table.
            DC_ChangeControl.selectGroupID(gInfo.EQGTable.Id);
            if (!PageItems.Contains(Changedata_PItem))
            {
                if (PageItems.Count > 17)
                {
                    PageItems.RemoveAt(17);
                }
                PageItems.Add(Changedata_PItem);
                DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
            }
            else
            {
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(Changedata_PItem);
            }
        }
        private void RefrashGroupId()
        {
            if(EQGTables == null)
            {
                return;
            }
            // IDs are renumbered 1..n by position, so after moves or deletions they always match
            // list order: three groups get 1, 2, 3.
            for(int i = 0;i < EQGTables.Count;i++)
            {
                EQGTables[i].Id = i + 1;
            }
        }
        /// <summary>
        /// 验证新通道是否被其他群组选择
        /// 一组一个类型,type 0 音量，1 相位
        /// </summary>
        public bool CheckGroupCHInfo(Variable.EQGroup_Table gTable, Variable.EQGroup_Info gInfo, int type)
        {
            foreach(Variable.EQGroup_Table table in EQGTables)
            {
                // The group being edited is skipped, so its own membership never counts as a
                // conflict.
                if(table.Equals(gTable))
                {
                    continue;
                }
                if(table.groupData.Contains(gInfo))
                {
                    switch(type)
                    {
                        case 0:
                            if(table.Mute)
                            {
                                return false;
                            }
                            break;
                        case 1:
                            if (table.Phase)
                            {
                                return false;
                            }
                            break;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 清空群组页面的内容与相关数据,返回之前群组使用的物理通道（数据解绑）
        /// </summary>
        /// <returns></returns>
        public List<Variable.EQGroup_Info> ClearGroupItem()
        {
            // Gathers the channels freed by every group, without duplicates, so the caller can
            // send one update for all of them.
            List<Variable.EQGroup_Info> outList = new List<Variable.EQGroup_Info>();

            foreach(Variable.EQGroup_Table gtable in EQGTables)
            {
                List<Variable.EQGroup_Info> getList = gtable.RecoverAllCHData();
                foreach (Variable.EQGroup_Info gInfo in getList)
                {
                    if(!outList.Contains(gInfo))
                    {
                        outList.Add(gInfo);
                    }
                }
            }

            EQGTables.Clear();
            int pcount = PageItems.Count;
            // Removes index 2 repeatedly so only the first two tabs stay open. With 5 tabs, three
            // removals leave 2; with 2 or fewer, the loop does nothing.
            for(int i = 2;i < pcount;i++)
            {
                PageItems.RemoveAt(2);
            }
            // Clearing the list also removes the button panel, so it is added back right after.
            Control_Items.Clear();
            AddButton_addItem();
            return outList;          
        }
        /// <summary>
        /// 通过外部选取打开群组
        /// </summary>
        private void OpenGroupData()
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Filter = "Designer Files (*.sg,*.ssg)|*.sg;*.ssg";
            if(ofd.ShowDialog()==true)
            {
                MyWindows1.LoadingWindow_Dot loadDot = new MyWindows1.LoadingWindow_Dot();
                loadDot.showLoadTip_loading();
                // A .ssg file holds one group and sends its own channel update. A .sg file holds
                // the whole list.
                if(ofd.FileName.EndsWith(".ssg"))
                {
                    ReadSingleGroupData(ofd.FileName);
                }
                else
                {
                    List<Variable.EQGroup_Info> tlists = new List<Variable.EQGroup_Info>();

                    // The channels of every group are synced and collected without duplicates,
                    // then sent in one call. If the read fails, an empty list is sent.
                    if (ReadGroupData(ofd.FileName))
                    {
                        foreach (Variable.EQGroup_Table gtable in EQGTables)
                        {
                            List<Variable.EQGroup_Info> getList = gtable.SyncAllCHData();
                            foreach (Variable.EQGroup_Info gInfo in getList)
                            {
                                if (!tlists.Contains(gInfo))
                                {
                                    tlists.Add(gInfo);
                                }
                            }
                        }
                    }
                    Variable.EQGroup_Table.SendEQCH_info(tlists);
                }
                loadDot.closeLoadTip();
            }
        }

        private void SaveGroupDataU()
        {
            Microsoft.Win32.SaveFileDialog ofd = new Microsoft.Win32.SaveFileDialog();
            ofd.Filter = "Files (*.sg)|*.sg";
            if (ofd.ShowDialog() == true)
            {
                SaveGroupData(ofd.FileName);
            }
        }
        /// <summary>
        /// 保存群组列表到Xml到默认位置
        /// </summary>
        public void SaveGroupData()
        {
            // Setting isRefresh to false makes the heartbeat loop in refreshHeartInfo exit on its
            // next check.
            isRefresh = false;
            string path = Environment.CurrentDirectory + "/GroupPageData.sg";
            // Writes GroupPageData.sg in the current working directory and passes the saved tables
            // to GroupTool.LoadgTable.
            List<Variable.SaveGroup_Table> tlist = SaveGroupData(path);
            MyTool.GroupTool.LoadgTable(tlist);
        }
        /// <summary>
        /// 保存群组列表到Xml中
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public List<Variable.SaveGroup_Table> SaveGroupData(string path)
        {
            //save gTable
            List<Variable.SaveGroup_Table> sList = new List<Variable.SaveGroup_Table>();
            foreach (Variable.EQGroup_Table gtable in EQGTables)
            {
                // Groups without a SaveAction are skipped; SaveAction has to run before SaveGroup
                // is read.
                if(gtable.SaveAction != null)
                {
                    gtable.SaveAction();
                    sList.Add(gtable.SaveGroup);
                }
            }
            //save PageID
            List<int> PageGTable = new List<int>();
            // For each open tab that belongs to a group, its GroupID is stored in tab order.
            // ReadGroupData later uses each stored value as a position in the list to reopen tabs.
            foreach (Designer.PageItem pi in PageItems)
            {
                Desiger_Control.DC_GroupItem gi = getGroupItem(pi);
                if (gi != null)
                {
                    PageGTable.Add(gi.GroupID);
                }
            }
            //save to Xml
            XElement root = new XElement("Root");
            // Both elements hold XAML text from XamlServices.Save. ReadGroupData reads it back
            // from each element's Value.
            XElement data = new XElement("Data", XamlServices.Save(sList));
            XElement page = new XElement("Page", XamlServices.Save(PageGTable)); //保存每个选项的ID号
            root.Add(data);
            root.Add(page);
            root.Save(path, SaveOptions.OmitDuplicateNamespaces);
            return sList;
        }
        /// <summary>
        /// 保存当前选择（的群组列表选项）的群组到Xml中
        /// </summary>
        public void SaveSingleGroupData()
        {
            // Does nothing when no item is selected. The save button is only enabled while a group
            // item is selected.
            if(LB_Control.SelectedIndex < 0)
            {
                return;
            }
            Desiger_Control.DC_GroupItem dcgi = LB_Control.SelectedItem as Desiger_Control.DC_GroupItem;
            dcgi.EQG_Table.SaveAction();
            Variable.SaveGroup_Table sgItem = dcgi.EQG_Table.SaveGroup;

            XElement root = new XElement("Root");
            XElement data = new XElement("Data", XamlServices.Save(sgItem));
            root.Add(data);

            Microsoft.Win32.SaveFileDialog ofd = new Microsoft.Win32.SaveFileDialog();
            ofd.Filter = "Files (*.ssg)|*.ssg";
            if (ofd.ShowDialog() == true)
            {
                root.Save(ofd.FileName, SaveOptions.OmitDuplicateNamespaces);
            }
        }
        /// <summary>
        /// 读取单个群组信息
        /// </summary>
        public void ReadSingleGroupData(string path)
        {
            try
            {
                XElement root = XElement.Load(path);

                if (root != null)
                {
                    // The Data element's text is turned back into an object, and only a single
                    // SaveGroup_Table is accepted.
                    object datas = Clipboard.getObject_XmlString(root.Element("Data").Value);
                    if (datas != null)
                    {
                        if (datas is Variable.SaveGroup_Table)
                        {
                            Variable.SaveGroup_Table sgTable = datas as Variable.SaveGroup_Table;
                            // A group whose channels already belong to a current group is refused
                            // as a whole, and nothing is added.
                            if(IsBeenAdded(sgTable))
                            {
                                MainWindow.TipMessage(1, "There are overlapping channels with other groups, please reassign.");
                                return;
                            }
                            //group
                            foreach (Variable.SaveGroup_Info sg in sgTable.GroupData)
                            {
                                // The saved channels are registered in groupTable before the new
                                // table is linked to them through addToEQItem.
                                groupTable.addGroupItem(sg);
                            }
                            //page
                            Desiger_Control.DC_GroupItem gItem = new Desiger_Control.DC_GroupItem();
                            InitGroupItem(gItem);
                            gItem.Margin = new Thickness(2);
                            Control_Items.Add(gItem);
                            gItem.EQG_Table.Name = sgTable.Header;
                            gItem.EQG_Table.setEQData(sgTable.xamlEqdata);
                            groupTable.addToEQItem(gItem.EQG_Table, sgTable.GroupData);
                            //initLastDeviceData
                            groupTable.InitDeiveDatas_4_GroupData();
                            // Only this group's channels are synced and sent.
                            List<Variable.EQGroup_Info> tlists = gItem.EQG_Table.SyncAllCHData();
                            Variable.EQGroup_Table.SendEQCH_info(tlists);                    
                        }
                    }
                    // Runs even when the data was not a group table, so the button panel always
                    // ends up last.
                    AddButton_addItem();
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 检查群组已经使用的通道是否已经被选择
        /// </summary>
        private bool IsBeenAdded(Variable.SaveGroup_Table sgt)
        {
            foreach (Variable.SaveGroup_Info sgi in sgt.GroupData)
            {
                // Finds the live channel with the same MAC and CH as the saved entry. A saved
                // channel with no live match cannot cause a conflict.
                IEnumerable<Variable.Group_Info> giwhere = groupTable.groupData.Where(item => item.SGInfo.MAC.Equals(sgi.MAC) && item.SGInfo.CH == (sgi.CH));
                Variable.Group_Info curgi = null;
                if (giwhere.Count() > 0)
                {
                    curgi = giwhere.First();
                }
                if (curgi != null)
                {
                    foreach (Variable.EQGroup_Table eqTable in EQGTables)
                    {
                        // A conflict exists when any current group already contains that channel's
                        // EQItem. The first conflict returns true.
                        IEnumerable<Variable.EQGroup_Info> eqwhere = eqTable.groupData.Where(item => item == curgi.EQItem);
                        if(eqwhere.Count() > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 读取Xml群组到页面中
        /// </summary>
        /// <param name="path"></param>
        public bool ReadGroupData(string path)
        {
            try
            {
                XElement root = XElement.Load(path);

                if (root != null)
                {
                    object datas = Clipboard.getObject_XmlString(root.Element("Data").Value);
                    if (datas != null)
                    {
                        // Every table is checked before any is added, so one overlapping group
                        // rejects the whole file and nothing is partly loaded.
                        if (datas is List<Variable.SaveGroup_Table>)
                        {
                            List<Variable.SaveGroup_Table> sgList = datas as List<Variable.SaveGroup_Table>;
                            //先验证数据，再进行添加
                            foreach(Variable.SaveGroup_Table sTable in sgList)
                            {
                                if (IsBeenAdded(sTable))
                                {
                                    MainWindow.TipMessage(1, "There are overlapping channels with other groups, please reassign or clear all.");
                                    return false;
                                }
                            }
                            foreach (Variable.SaveGroup_Table sgt in sgList)
                            {

                                //group
                                foreach (Variable.SaveGroup_Info sg in sgt.GroupData)
                                {
                                    groupTable.addGroupItem(sg);
                                }
                                //page
                                Desiger_Control.DC_GroupItem gItem = new Desiger_Control.DC_GroupItem();
                                InitGroupItem(gItem);
                                gItem.Margin = new Thickness(2);
                                Control_Items.Add(gItem);
                                gItem.EQG_Table.Name = sgt.Header;
                                gItem.EQG_Table.setEQData(sgt.xamlEqdata);
                                groupTable.addToEQItem(gItem.EQG_Table, sgt.GroupData);
                            }
                            //initLastDeviceData
                            groupTable.InitDeiveDatas_4_GroupData();
                        }
                    }
                    datas = Clipboard.getObject_XmlString(root.Element("Page").Value);
                    if (datas != null)
                    {
                        if (datas is List<int>)
                        {
                            List<int> pgList = datas as List<int>;
                            // Each stored value is used as a position in the list, and tabs are
                            // reopened in the saved order. Positions outside the list are skipped.
                            foreach (int gtable in pgList)
                            {
                                Desiger_Control.DC_GroupItem gItem = getGroupItem(gtable);
                                if (gItem != null)
                                {
                                    PageItems.Add(gItem.PItem);
                                }
                            }

                        }
                    }
                    // Selecting the first item fills LB_CHInfo through
                    // LB_Control_SelectionChanged.
                    if (LB_Control.Items.Count > 0)
                    {
                        LB_Control.SelectedIndex = 0;
                    }
                    AddButton_addItem();
                }
                   
            }
            catch
            {               
                return false;
            }
            return true;
        }
        /// <summary>
        /// 通过PageItem获取群组对象
        /// </summary>
        /// <param name="pi"></param>
        /// <returns></returns>
        public Desiger_Control.DC_GroupItem getGroupItem(Designer.PageItem pi)
        {
            // A linear scan that skips non-group entries such as the button panel. It returns null
            // when no group owns the tab.
            for(int i = 0; i < Control_Items.Count; i++)
            {
                if(Control_Items[i] is Desiger_Control.DC_GroupItem)
                {
                    Desiger_Control.DC_GroupItem gItem = (Desiger_Control.DC_GroupItem)Control_Items[i];
                    if(gItem.PItem.Equals(pi))
                    {
                        return gItem;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 通过ID获取群组对象
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Desiger_Control.DC_GroupItem getGroupItem(int index)
        {
            // Returns null for out-of-range positions; position 0 is the first list entry.
            if(index > -1 && index < Control_Items.Count)
            {
                return (Desiger_Control.DC_GroupItem)Control_Items[index];
            }
            return null;
        }
        /// <summary>
        /// 设置群组按钮打开Change_Page界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            // The editor is pointed at the selected group only when one is selected; the settings
            // tab is opened or focused either way.
            if (LB_Control.SelectedIndex > -1)
            {
                Desiger_Control.DC_GroupItem dcgi = LB_Control.SelectedItem as Desiger_Control.DC_GroupItem;
                if (dcgi != null)
                {
                    DC_ChangeControl.selectGroupID(dcgi.EQG_Table.Id);
                }
            }
            if (!PageItems.Contains(Changedata_PItem))
            {
                if (PageItems.Count > 17)
                {
                    PageItems.RemoveAt(17);
                }
                PageItems.Add(Changedata_PItem);
                DesiW.tbc_main.SelectedIndex = PageItems.Count - 1;
            }
            else
            {
                DesiW.tbc_main.SelectedIndex = PageItems.IndexOf(Changedata_PItem);
            }
        }
        //显示群组详情，默认右列表选中群组
        private void LB_Control_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The channel list and save button are reset first, so selecting the button panel or
            // nothing leaves them cleared and disabled.
            LB_CHInfo.ItemsSource = null;
            bt_save.IsEnabled = false;
            if (LB_Control.SelectedIndex > -1)
            {
                Desiger_Control.DC_GroupItem dgi = LB_Control.SelectedItem as Desiger_Control.DC_GroupItem;
                if(dgi == null)
                {
                    return;
                }
                LB_CHInfo.ItemsSource = dgi.EQG_Table.groupData;
                bt_save.IsEnabled = true;
            }
        }

        private void DCGItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Desiger_Control.DC_GroupItem dcgi = sender as Desiger_Control.DC_GroupItem;
            // A click anywhere inside a group item selects it, because the preview event reaches
            // the item before its child controls.
            if(LB_Control.Items.Contains(dcgi))
            {
                LB_Control.SelectedItem = dcgi;
            }
        }

        private void DCGItem_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            Desiger_Control.DC_GroupItem dcgi = sender as Desiger_Control.DC_GroupItem;
            // Wheel input over a group item that isn't selected is marked handled, so only the
            // selected item reacts to scrolling.
            if (LB_Control.SelectedItem != dcgi)
            {
                e.Handled = true;
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (menuItem.Tag as string)
            {
                case "Open":
                    OpenGroupData();
                    break;
                case "Save":
                    SaveGroupDataU();
                    break;
                case "Clear":
                    // The menu path clears without asking; the bt_clear button asks for
                    // confirmation first.
                    Variable.EQGroup_Table.SendEQCH_info(ClearGroupItem());
                    break;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Dispatches on the button's XAML name; an unknown name does nothing.
            switch (button.Name)
            {
                case "bt_open":OpenGroupData();break;
                case "bt_saveAll": SaveGroupDataU(); break;
                case "bt_save": SaveSingleGroupData(); break;
                case "bt_clear":
                    string tips = "Are you sure to clear?\n" +
                        "WARNING!\n" +
                        " All group settings will be deleted.";
                    if (!MainWindow.Show_isokWindow(tips))
                    {
                        return;
                    }
                    Variable.EQGroup_Table.SendEQCH_info(ClearGroupItem());

                    break;
            }
        }

        /// <summary>
        /// isRefresh keeps the polling loop running; isControlling pauses it while the device
        /// window is open.
        /// </summary>
        private bool isRefresh;
        private bool isControlling;
        private void refreshHeartInfo()
        {
            // Guard so that only one polling thread runs. It is cleared by SaveGroupData.
            if(isRefresh)
            {
                return;
            }
            isRefresh = true;
            new Thread(() =>
            {
                int count = 0;
                while (isRefresh)
                {
                    // While a device window is open the loop sleeps 100 ms and skips the heartbeat
                    // request.
                    if(isControlling )
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    groupTable.requestHeartInfo2(); //tcp
                    // count cycles 0 to 5, so group states refresh on every sixth pass: at 0 they
                    // refresh, passes 1 to 5 skip, then count 6 is reset to 0.
                    if(count > 5)
                    {
                        count = 0;
                    }
                    if(count == 0)
                    {
                        // EQGTables is shared with the UI thread and can change during the loop;
                        // any error is swallowed and the loop goes on.
                        try 
                        {
                            foreach(Variable.EQGroup_Table table in EQGTables)
                            {
                                table.refreshState();
                            }
                        }
                        catch { }
                    }
                    count++;
                }
            }).Start();       
        }

        private void LB_Control_Drop(object sender, DragEventArgs e)
        {
            Desiger_Control.DC_GroupItem dcgi = e.Data.GetData(typeof(Desiger_Control.DC_GroupItem)) as Desiger_Control.DC_GroupItem;
            // The drop target is the index of the group item under the pointer. A drop anywhere
            // else, or data that isn't a group item, is ignored.
            int id = getDropItemIndex(e.GetPosition(this));
            if(id < 0 || dcgi == null)
            {
                return;
            }
            // The table is moved in EQGTables to the same index as the control, so the two lists
            // keep the same order before IDs are renumbered.
            EQGTables.Move(Control_Items.IndexOf(dcgi), id);
            Control_Items.Remove(dcgi);
            Control_Items.Insert(id , dcgi);
            RefrashGroupId();//刷新编号
            e.Handled = true;
        }
        private int getDropItemIndex(Point hitPoint)
        {
            // Walks up the visual tree from the element under the point until it reaches a group
            // item. It returns -1 if none is found.
            DependencyObject hitObj =  this.InputHitTest(hitPoint) as DependencyObject;
            while(hitObj != null)
            {
                if(hitObj is Desiger_Control.DC_GroupItem)
                {
                    Desiger_Control.DC_GroupItem dcgi = hitObj as Desiger_Control.DC_GroupItem;
                    return Control_Items.IndexOf(dcgi);
                }
                if(hitObj is Desiger_Control.DC_GroupItem)
                {
                    break;
                }
                hitObj = VisualTreeHelper.GetParent(hitObj);
            }

            return -1;
        }

        private void DC_CHItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Desiger_Control.DC_CHItem dcgi = sender as Desiger_Control.DC_CHItem;
            // The device is looked up by the channel's MAC. Nothing opens for an unknown device or
            // one with no input or output channels.
            Variable.Device_Info dinfo = MainWindow.main_Table.getDeiveInfo_MAC(dcgi.CHInfo.SGInfo.MAC);
            if(dinfo == null)
            {
                //请检查设备是否已连接（已link）
                return;
            }
            if(dinfo.InputTD < 1 || dinfo.OutputTD < 1)
            {
                return;
            }
            // The global device state is set up and the group data is pushed into the virtual
            // device before the connection state is checked.
            QuanJu.TongDaoNum = dinfo.InputTD; //设置设备通道数
            //根据设备的四个通道初始化BasicDevice
            QuanJu.setBasicDevice(dinfo);

            GroupData2Device(dinfo); //****群组参数赋予设备

            Virtuals.VirtualTool.InitVirtualDevice(dinfo);
            //打开界面,弹出的窗口一直连接输出

            if (QuanJu.Basic1.ConnectionState)
            {
                // Devices with a V_num above 118 are refused, and so is any firmware pair that
                // GroupTool-style SoftwareTool flags as incompatible.
                if(dinfo.V_num > 118)
                {
                    MainWindow.TipMessage(1, (string)FindResource("Not_compatible"));
                    return;
                }
                if(MyTool.SoftwareTool.IsNo_DownIncompatible(dinfo.FlowNum,dinfo.V_num))
                {
                    MainWindow.TipMessage(1, "Use software that matches your amplifier firmware version.");
                    return;
                }
                InitDeviceCH_IsGrouped(dinfo);
                this.IsEnabled = false;
                // Pauses the heartbeat thread and hides the designer window while the modal
                // control window is open. ShowDialog blocks until it closes.
                isControlling = true;
                Udp.UDP.intoCW(true, dinfo.IP);
                MainWindow.cw.setCH();
                Window winn =  Window.GetWindow(this);
                winn.Opacity = 0;
                winn.ShowInTaskbar = false;
                MainWindow.cw.ShowDialog();
                this.IsEnabled = true;
                isControlling = false;
                winn.Opacity = 1;
                winn.ShowInTaskbar = true;
                // After the window closes, UDP leaves control mode and the device's current
                // channel values are copied back into the group items.
                Udp.UDP.intoCW(false, null);
                RefreshDeviceData(dinfo);
            }
        }

        /// <summary>
        /// 根据GROUPTable的数据，初始化message通道中的改变群组的值
        /// </summary>
        /// <param name="dinfo"></param>
        public void GroupData2Device(Variable.Device_Info dinfo)
        {
            Variable.DeviceGroup_Info dgi = groupTable.getDeviceGroup_Info(dinfo.MAC);
            // Only runs when a virtual group data object exists.
            if(Virtuals.VirtualTool.CurrentVGData != null)
            {
                Virtuals.VirtualTool.CurrentVGData.SetVirtualSynData(dgi);
            }
        }

        /// <summary>
        ///  根据gTable里面的信息，检测通道是否存在群组里面。 更新
        /// </summary>
        public void InitDeviceCH_IsGrouped(Variable.Device_Info dinfo)
        {
            Variable.DeviceGroup_Info dgi = groupTable.getDeviceGroup_Info(dinfo.MAC);
            // The channel index i is passed to setIsGrouped. A channel counts as grouped when any
            // group contains its EQItem.
            for(int i = 0;i < dgi.CH_Groups.Count;i++)
            {
                Variable.Group_Info gi = dgi.CH_Groups[i];
                bool isGrouped = false;
                foreach(Variable.EQGroup_Table gtable in EQGTables)
                {
                    int conn = gtable.groupData.Where(item => item.Equals(gi.EQItem)).Count();
                    if(conn > 0)
                    {
                        isGrouped = true;
                        break;
                    }
                }
                MyTool.GroupTool.setIsGrouped(i, isGrouped);
            }
        }
        /// <summary>
        /// 显示的通道数据更新到设备类（数据保存的类）中
        /// </summary>
        /// <param name="dinfo"></param>
        private void RefreshDeviceData(Variable.Device_Info dinfo)
        {
            // Does nothing if the global device is no longer the one that was opened.
            if(QuanJu.Basic1.BasicDevice.MAC != dinfo.MAC)
            {
                return;
            }
            Variable.DeviceGroup_Info dgi = groupTable.getDeviceGroup_Info(dinfo.MAC);
            for (int i = 0;i < dgi.CH_Groups.Count;i++)
            {
                Variable.Group_Info gi = dgi.CH_Groups[i];
                Variable.Channels basicCH = null;
                Variable.Channels_out basicCH_out = null;
                switch(i)
                {
                    // Only the first four channels map to QuanJu.CH1..CH4; a fifth channel ends
                    // the method.
                    default:
                        return;
                    case 0:
                        basicCH = QuanJu.CH1;
                        basicCH_out = QuanJu.CH_out1;
                        break;
                    case 1:
                        basicCH = QuanJu.CH2;
                        basicCH_out = QuanJu.CH_out2;
                        break;
                    case 2:
                        basicCH = QuanJu.CH3;
                        basicCH_out = QuanJu.CH_out3;
                        break;
                    case 3:
                        basicCH = QuanJu.CH4;
                        basicCH_out = QuanJu.CH_out4;
                        break;
                }
                // For V_num below 120 the input volume goes straight to Vol. Otherwise it becomes
                // trimVol, and Vol comes from the cached group volume for that channel.
                if(dinfo.V_num < 120)
                {
                    gi.EQItem.Vol = (float)basicCH.VolumeInput;
                }
                else
                {
                    // Both values are rounded to one decimal. Input -3.27 gives trimVol -3.3;
                    // cached -6.04 gives Vol -6.0, so TotalVol is -9.3.
                    gi.EQItem.trimVol = (float)Math.Round(basicCH.VolumeInput,1);   // 如果群组改变某个值，不一定相等
                    gi.EQItem.Vol = (float)Math.Round(GroupFolder.NGroupTool.CachedGroupVolumes[i], 1);
                    gi.EQItem.TotalVol = gi.EQItem.trimVol + gi.EQItem.Vol;
                   
                }
                // Delay, mute, polarity and EQ enabled are copied for every version.
                gi.EQItem.Delay = (float)basicCH.DelayInput;
                gi.EQItem.Mute = basicCH_out.muteOut;
                gi.EQItem.Phase = basicCH_out.Polarity;
                gi.EQItem.IsEnabled = basicCH.EQdata.IsEnabled;
            }
        }
    }
}
