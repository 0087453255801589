/*
 * Hosts the designer window and the canvas drag handle used on it. The window builds a tab list
 * from a fixed Groups page plus pages restored from PageItems.sgp, keeps each tab's ID equal to
 * its position, and writes group data back when it closes. A static field shares the live group
 * table with other code while the window is open. MoveThumb drags all selected canvas items
 * together and keeps them at or past the canvas origin. When a device item is dropped onto a rack,
 * MoveThumb asks the rack to take it and orders the two by z-index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xaml;
using System.Windows.Markup;
using System.Collections.ObjectModel;
using System.IO;
using 上位机控制程序1.Designer_Page;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Virtuals;


namespace 上位机控制程序1.Designer{
    public partial class DesignerWindow : Window{
        public SmaartWindow smaartwindow = new SmaartWindow();
        AddGroup_Page AGP = new AddGroup_Page();
        Workspace_Page WorkPage = new Workspace_Page();
        /// <summary>
        /// The normal group page; on close it saves data only when the easy variant below was not
        /// created.
        /// </summary>
        Group_Page groupPage = new Group_Page();
        Group_Page_Easy GPage_E;
        public ObservableCollection<PageItem> PageItems = new ObservableCollection<PageItem>();
        public Group_Table AllGroupTable = new Group_Table();
        /// <summary>
        /// Points at AllGroupTable from the end of construction until the close button clears it,
        /// so other code can reach the live table.
        /// </summary>
        public static Group_Table GroupTables;

        public DesignerWindow(){
            InitializeComponent();
            this.DataContext = this;
            // The table is filled from the main window's device data before any page gets it,
            // because every page below is initialised with this same instance.
            AllGroupTable.initGroup_Table(MainWindow.main_Table.Main_DeivesData);
            AGP.InitPageItems(this);
            WorkPage.InitPageItems(this,AllGroupTable);
            groupPage.InitGroup_Page(this,AllGroupTable);
            // The easy group page is built only when Uesr.IsEasyGroup() is true; its non-null
            // value later decides which page is shown and which one saves.
            if (Uesr.IsEasyGroup()){
                GPage_E = new Group_Page_Easy();
                GPage_E.InitGroup_Page(this, AllGroupTable);
            }
            GroupTables = AllGroupTable;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e){
            this.DragMove();
        }
        private void WBn_Click(object sender, RoutedEventArgs e){
            Button btn = sender as Button;
            // The caption buttons are told apart by their Tag string: "1" closes, "2" toggles
            // maximise and "3" minimises.
            switch (btn.Tag.ToString()){
                case "1":
                    GroupTables = null;
                    this.Close();
                    break;
                case "2":
                    if ( this.WindowState != WindowState.Maximized){
                        this.WindowState = WindowState.Maximized;
                        // When maximised, the grid's margin comes from
                        // Clipboard.getTaskbarThickness(), and restoring resets it to zero.
                        this.grid_main.Margin = Clipboard.getTaskbarThickness();
                        btn.Content = "▣";
                    }
                    else{
                        this.WindowState = WindowState.Normal;
                        this.grid_main.Margin = new Thickness(0);
                        btn.Content = "◻";
                    }   
                    break;
                case "3":
                    this.WindowState = WindowState.Minimized;
                    break;
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e){
            Frame classifyFrame = new Frame();
            classifyFrame.Content = WorkPage;
            Frame addGroupFrame = new Frame();
            addGroupFrame.Content = AGP;
            PageItem designFrame = new PageItem(this.FindResource("Workspace").ToString(),classifyFrame,false);
            designFrame = new PageItem(this.FindResource("Add_Group").ToString(),addGroupFrame,false);
            Frame GroupFrame = new Frame();
            // Only one group page goes into the Groups tab: the easy one if it exists, otherwise
            // the normal one.
            if (GPage_E != null) {
                GroupFrame.Content = GPage_E;
            }
            else { GroupFrame.Content = groupPage; }
            
            PageItem PI = new PageItem(this.FindResource("Groups").ToString(), GroupFrame,false);
            // The Groups tab is added first, so it keeps ID 0, and the saved pages are appended
            // after it.
            PageItems.Add(PI);
            this.ReadItemData();
            // IDs are renumbered after loading so each tab's ID matches its index before the
            // collection is bound to the tab control.
            this.refreshItemID();
            tbc_main.ItemsSource = PageItems;

            smaartwindow.Width = 350;
            smaartwindow.Height = 250;
            // Owning the side window keeps it tied to this window; its position is set in
            // Window_LocationChanged.
            smaartwindow.Owner = this;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e){
            if(GPage_E != null) {
                GPage_E.SaveGroupData();
            }
            else { groupPage.SaveGroupData(); }
            // After the visible group page saves, the group list is passed to VirtualTool as a
            // List copy of deiveDatas.
            VirtualTool.GroupTable_SetVirtualData(AllGroupTable.deiveDatas.ToList<DeviceGroup_Info>());
        }
        /// <summary>
        /// Sets each tab's ID to its current index; tabColose_Click depends on this because it
        /// removes by the index stored in the close button's Tag.
        /// </summary>
        public void refreshItemID(){
            for (int i = 0; i < PageItems.Count; i++){
                PageItems[i].ID = i;
            }
        }
        private void tabColose_Click(object sender, RoutedEventArgs e){
            Button btn = sender as Button;
            int index = (int)btn.Tag;
            // Example: with tabs 0, 1 and 2, closing tab 1 removes it, and the renumbering makes
            // the old tab 2 become ID 1.
            PageItems.RemoveAt(index);
            this.refreshItemID();
        }
        private void tbc_main_SelectionChanged(object sender, SelectionChangedEventArgs e){
            // SelectionChanged bubbles up from selectors nested inside tab content, such as combo
            // boxes, so only the tab control's own changes get past this check.
            if (e.OriginalSource != sender){return;}
            this.refreshItemID();
            // On a tab switch, the side window is hidden and its combo boxes and list are emptied,
            // but only once its smaarttool exists.
            if(smaartwindow.smaarttool != null) {
                smaartwindow.Visibility = Visibility.Collapsed;
                smaartwindow.Versions_Combobox.ItemsSource = null;
                smaartwindow.Versions_Combobox.SelectedIndex = -1;
                smaartwindow.IPCombobox.ItemsSource = null;
                smaartwindow.smaarttool.SmaartListBoxs.Clear();
            }
        }
        /// <summary>
        /// Each page that has a SaveAction runs it to refresh its SaveGroup, and the tables are
        /// written as XAML text inside a PageItems root element; pages without a SaveAction are
        /// left out.
        /// </summary>
        private void WriteItemData(){
            string fileroute = Environment.CurrentDirectory + "/PageItems.sgp";
            List<SaveGroup_Table> AllSGT = new List<SaveGroup_Table>();
            foreach(PageItem pi in PageItems) {
                if (pi.SaveAction == null) {
                    continue;
                }
                pi.SaveAction();
                AllSGT.Add(pi.SaveGroup);
            }
            XElement readList = new XElement("PageItems", XamlServices.Save(AllSGT));
            readList.Save(fileroute, SaveOptions.OmitDuplicateNamespaces);
        }


        private void ReadItemData(){
            try{
                string fileroute = Environment.CurrentDirectory + "/PageItems.sgp";
                // The file's text content is XAML for a List of SaveGroup_Table, which XamlReader
                // turns back into objects; a missing or unreadable file is swallowed by the catch,
                // so only the Groups tab appears.
                XElement xe = XElement.Load(fileroute);
                if (xe != null) {
                    object Lists = System.Windows.Markup.XamlReader.Load(System.Xml.XmlReader.Create(new StringReader(xe.Value)));
                    if (Lists is List<SaveGroup_Table>) {
                        List<SaveGroup_Table> SGT = Lists as List<SaveGroup_Table>;
                        this.parseSaveGroup_Table(SGT, this.parseReadData);
                    }
                }
            }
            catch (Exception) { }
        }

        private void parseReadData(PageItem pi) {
            // Pages whose saved group Guid is not empty are also registered with the workspace
            // page; every restored page becomes a tab.
            if (!pi.SaveGroup.group_Guid.Equals(Guid.Empty)) {
                WorkPage.GroupPageItems.Add(pi);
            }
            PageItems.Add(pi);
        }
        /// <summary>
        /// For every saved table, its group entries are added to AllGroupTable, a page is built
        /// from Type, the page's SaveAction is linked, and action receives the result. A null list
        /// does nothing.
        /// </summary>
        public void parseSaveGroup_Table(List<SaveGroup_Table> SGTables, Action<PageItem> action) {
            if (SGTables == null) { return; }
            foreach (SaveGroup_Table SGT in SGTables) {
                foreach (SaveGroup_Info SGI in SGT.GroupData) {
                    AllGroupTable.addGroupItem(SGI);
                }
                Frame frame = new Frame();
                PageItem pi = new PageItem(SGT.Header, frame);
                pi.SaveGroup = SGT;
                // Type 0 builds a basic page and Type 1 an EQ page; any other Type still yields a
                // tab, but its frame stays empty and it has no SaveAction.
                switch (SGT.Type) {
                    case 0://基本画面
                        上位机控制程序1.Designer_Page.BasicGroup_Page bfp = new 上位机控制程序1.Designer_Page.BasicGroup_Page();
                        this.AllGroupTable.addToBasicItem(bfp.bg_Table, SGT.GroupData);
                        bfp.bg_Table.setBasicData(SGT.xamlVoldata);
                        bfp.bg_Table.SaveGroup=pi.SaveGroup;
                        pi.SaveAction = bfp.bg_Table.SaveAction;
                        frame.Content = bfp;
                        frame.Tag = bfp;
                        break;
                    case 1://EQ画面
                        上位机控制程序1.Designer_Page.EQGroup_Page eqp = new 上位机控制程序1.Designer_Page.EQGroup_Page();
                        this.AllGroupTable.addToEQItem(eqp.EQG_Table, SGT.GroupData);
                        eqp.EQG_Table.setEQData(SGT.xamlEqdata);
                        eqp.EQG_Table.SaveGroup = pi.SaveGroup;
                        pi.SaveAction = eqp.EQG_Table.SaveAction;
                        frame.Content = eqp;
                        frame.Tag = eqp;
                        break;
                }
                action(pi);
            }
        }

        private void Window_LocationChanged(object sender, EventArgs e) {
            // Keeps the side window docked to the right edge; for example, Left 100 and Width 800
            // put it at Left 900 with the same Top.
            if (smaartwindow.Top != this.Top || smaartwindow.Left != (this.Left + this.Width)) {
                smaartwindow.Top = this.Top;
                smaartwindow.Left = (this.Left + this.Width);
            }
        }
    }


    internal class MoveThumb:Thumb{
        private DesignerCanvas designer;
        private DesignerItem designerItem;
        private int currentIndex;
        /// <summary>
        /// Drop-time z-index for the dragged item, so a hit test at the mouse finds the item
        /// underneath instead.
        /// </summary>
        private int minIndex = -1;
        /// <summary>
        /// Z-index given to a dragged item that is not a rack, so it draws above the others while
        /// it moves.
        /// </summary>
        private int maxIndex = 9999;

        public MoveThumb(){
            DragStarted+= new DragStartedEventHandler(this.MoveThumb_DragStarted);
            DragDelta += new DragDeltaEventHandler(this.MoveThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler(this.MoveThumb_DragCompleted);
        }

        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e){
            designerItem = this.DataContext as DesignerItem;
            designer = VisualTreeHelper.GetParent(designerItem) as DesignerCanvas;
            // The starting z-index is saved so that DragCompleted can restore it.
            currentIndex = Panel.GetZIndex(designerItem);
            if(!(designerItem.Content is Racks)) {
                Panel.SetZIndex(designerItem, maxIndex);
            }
        }

        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e){
            designerItem = DataContext as DesignerItem;
            designer = VisualTreeHelper.GetParent(designerItem) as DesignerCanvas;
            if (designerItem != null && designer != null && designerItem.IsSelected){
                // Finds the smallest left and top of the whole selection, counting an unset (NaN)
                // coordinate as 0.
                double minLeft = double.MaxValue;
                double minTop = double.MaxValue;
                IEnumerable<DesignerItem> selectedItems = designer.SelectionService.CurrentSelection.OfType<DesignerItem>();
                foreach (DesignerItem item in selectedItems){
                    double left = Canvas.GetLeft(item);
                    double top = Canvas.GetTop(item);
                    minLeft = double.IsNaN(left) ? 0 : Math.Min(left, minLeft);
                    minTop = double.IsNaN(top) ? 0 : Math.Min(top, minTop);
                }
                double deltaHorizontal = e.HorizontalChange;
                double deltaVertical = e.VerticalChange;
                ScaleTransform st = designerItem.LayoutTransform as ScaleTransform;
                if(st != null) {
                    // The drag change is multiplied by the item's layout scale, so with ScaleX 2 a
                    // 10-pixel change moves the items 20 units.
                    deltaHorizontal *= st.ScaleX;
                    deltaVertical *= st.ScaleY;
                }
                // Clamps the move so that the leftmost or topmost item stops at 0. Example:
                // minLeft 5 and a change of -12 give -5.
                deltaHorizontal = Math.Max(-minLeft, deltaHorizontal);
                deltaVertical = Math.Max(-minTop, deltaVertical);

                double left1, top1;
                Racks r;
                foreach (DesignerItem item in selectedItems){
                    left1 = Canvas.GetLeft(item);
                    top1 = Canvas.GetTop(item);
                    if (double.IsNaN(left1)) left1 = 0;
                    if (double.IsNaN(top1)) top1 = 0;
                    Canvas.SetLeft(item, left1 + deltaHorizontal);
                    Canvas.SetTop(item, top1 + deltaVertical);
                    if(item.Content is Racks) {
                        r = item.Content as Racks;
                        // A rack is told about its new position after each step through
                        // setItemPosition.
                        r.setItemPosition();
                    }
                    
                }
                // Re-measures the canvas so its size follows the moved items.
                designer.InvalidateMeasure();
                e.Handled = true;
            }
        }

        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e){
            designerItem = DataContext as DesignerItem;
            designer = VisualTreeHelper.GetParent(designerItem) as DesignerCanvas;
            Point currentPosition = Mouse.GetPosition(designer);
            // Lowers the item only for the hit test below, then puts back its original z-index.
            Panel.SetZIndex(designerItem, minIndex);
            DesignerItem tempDi = this.getDesignerItem(designer, currentPosition);
            Panel.SetZIndex(designerItem, currentIndex);
            // Only a device item dropped on a different item that holds a rack is passed to that
            // rack.
            if(tempDi != null && tempDi!=designerItem && tempDi.Content is Racks && designerItem.Content is DeviceItem ) {
                this.setRack_Location(tempDi,currentPosition);
            }
            

        }

        /// <summary>
        /// Walks up from the element under the point to the nearest DesignerItem, stopping at the
        /// canvas; it returns null if none is found or the canvas is null.
        /// </summary>
        private DesignerItem getDesignerItem(DesignerCanvas DC,Point hitPoint) {
            if(DC == null) { return null; }
            DependencyObject target = DC.InputHitTest(hitPoint) as DependencyObject;
            for (; target != null; target = VisualTreeHelper.GetParent(target)){
                if (target is DesignerItem){
                    DesignerItem designerItem = target as DesignerItem;
                    return designerItem;
                }
                else if (target is DesignerCanvas){break;}
            }
            return null;
        }
        private void setRack_Location(DesignerItem di, Point currentPosition) {
            Racks rk = di.Content as Racks;
            // If the rack accepts the device, the rack gets the lower of the two z-indexes and the
            // device the higher. Example: rack 7 and device 2 become rack 2 and device 7. The rack
            // then becomes the selected item.
            if (rk.setItemGroup(designerItem, currentPosition)){
                int minIndex = Panel.GetZIndex(di);
                Panel.SetZIndex(di, Math.Min(minIndex, currentIndex));
                Panel.SetZIndex(designerItem, Math.Max(minIndex, currentIndex));
                designer.SelectionService.SelectItem(di);
            }
        }
    }
}
