/*
 * Hosts NGBoxSelected items on a WPF canvas, tracks which of them are selected, and runs routed
 * commands that delete, reorder, align and distribute that selection. Items enter through AddItem
 * into both AllItems and, when they are controls, the Children collection. A left click on empty
 * canvas clears CurrentSelection and starts a box selection, while the command handlers read
 * CurrentSelection and rewrite each member's Panel.ZIndex or Canvas.Top/Left. A faint background
 * canvas holding a 20-unit grid stays among the children and is redrawn on resize. Deleting also
 * removes matching records from ngData when it is set, then renumbers the remaining z-indexes.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Input;
using System;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// Canvas 挂载 Item 控件，并多选操作加事件功能
    /// </summary>
    public class NGroupCanvas : Canvas
    {
        //顺序相关
        public static RoutedCommand SelectAllCommand = new RoutedCommand();
        /// <summary>
        /// Static commands are shared by every canvas instance; each instance binds them to its own
        /// handlers in InitCommand, so they only act on the canvas that has focus or contains the
        /// command source.
        /// </summary>
        public static RoutedCommand BringForward = new RoutedCommand();
        public static RoutedCommand BringToFront = new RoutedCommand();
        public static RoutedCommand SendBackward = new RoutedCommand();
        public static RoutedCommand SendToBack = new RoutedCommand();
        public static RoutedCommand AlignTop = new RoutedCommand();
        public static RoutedCommand AlignBottom = new RoutedCommand();
        public static RoutedCommand AlignLeft = new RoutedCommand();
        public static RoutedCommand AlignRight = new RoutedCommand();
        public static RoutedCommand DistributeHorizontal = new RoutedCommand();
        public static RoutedCommand DistributeVertical = new RoutedCommand();

        //布局相关信息
        public NGroupData ngData;

        /// <summary>
        /// Set when a left press lands on the bare canvas and cleared once the left button is no
        /// longer held; a non-null value means a box selection is in progress.
        /// </summary>
        private Point? selectionStartPoint = null;//矩形框起点
        private bool isShowBg = true;//是否显示背景线
        public bool IsAllowBoxSelect = true;//是否允许选择框出现

        /// <summary>
        /// Grid host kept as a child of this canvas, so the reorder handlers must skip it when
        /// renumbering z-indexes.
        /// </summary>
        private Canvas bgCanvas = new Canvas();//背景
        /// <summary>
        /// Items currently marked selected; every command handler works from this list, while
        /// AllItems holds every registered item whether selected or not.
        /// </summary>
        internal List<NGBoxSelected> CurrentSelection = new List<NGBoxSelected>();
        /// <summary>
        /// 所有的框
        /// </summary>
        internal List<NGBoxSelected> AllItems = new List<NGBoxSelected>();

        #region 初始化函数
        public NGroupCanvas()
        {
            // InitCommand calls FindResource, which throws if no "NGroupCanvasContextMenu"
            // resource can be reached from this element.
            InitCommand();
            SizeChanged += Canvas_SizeChanged;

            bgCanvas.Opacity = 0.1;
            // Not hit-testable, so clicks pass through the grid and report this canvas as their
            // source, which the check in OnMouseDown relies on.
            bgCanvas.IsHitTestVisible = false;
            Children.Add(bgCanvas);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Only a left press directly on the canvas, not on a child item, starts box selection;
            // presses on items reach the else branch and only log.
            if(e.Source == this &&IsAllowBoxSelect && (e.LeftButton == MouseButtonState.Pressed))
            {
                //选择框操作
                selectionStartPoint = e.GetPosition(this);
                ClearSelection();
                // Taking focus lets keyboard gestures such as Ctrl+A and Delete reach this
                // canvas's command bindings.
                Focus();
                e.Handled = true;
            }
            else
            {
                Console.WriteLine($"{e.Source}-- 画布鼠标按下 -- {IsAllowBoxSelect}");
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Releasing the button outside the canvas is caught here on the next move, ending the
            // box selection.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                selectionStartPoint = null;
            }
            if (selectionStartPoint != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null)
                {
                    // While the left button stays held, each move adds a new NGCanvasAdorner to
                    // the adorner layer and passes it the recorded start point.
                    var adorner = new NGCanvasAdorner(this, selectionStartPoint);
                    if (adorner != null)
                    {
                        layer.Add(adorner);
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// 大小变化时触发，重绘背景网格线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            DrawBgGrid();
        }

        /// <summary>
        /// 绘制背景网格
        /// </summary>
        private void DrawBgGrid()
        {
            // bgCanvas.Width starts as NaN, which compares unequal to any size, so the first call
            // always draws; later calls redraw only when the actual size really changed.
            if (bgCanvas.Width != this.ActualWidth || bgCanvas.Height != this.ActualHeight)
            {
                
                bgCanvas.Width = this.ActualWidth;
                bgCanvas.Height = this.ActualHeight;

                bgCanvas.Children.Clear();
                
                // Grid spacing in device-independent units. For a 100 x 60 canvas, wAll is 5 and
                // hAll is 3, so the loops draw horizontal lines at y = 20, 40 and vertical lines
                // at x = 20, 40, 60, 80.
                int w = 20;
                double wAll = ActualWidth / w, hAll = ActualHeight / w;

                // 纵向网格
                for (int i = 1; i < hAll; i++)
                {
                    // Spans the full width at height w * i, giving a horizontal line.
                    bgCanvas.Children.Add(getLine(0, this.ActualWidth, w * i, w * i));
                }
                // 横向网格
                for (int i = 1; i < wAll; i++)
                {
                    // Spans the full height at x = w * i, giving a vertical line.
                    bgCanvas.Children.Add(getLine(w * i, w * i, 0, this.ActualHeight));
                }
            }
        }
        /// <summary>
        /// 获取线条
        /// </summary>
        /// <param name="x1">起点横坐标</param>
        /// <param name="x2">终点横坐标</param>
        /// <param name="y1">起点纵坐标</param>
        /// <param name="y2">终点纵坐标</param>
        /// <returns></returns>
        private Line getLine(double x1, double x2, double y1, double y2)
        {
            Line l = new Line();
            l.SnapsToDevicePixels = true;
            // A resource reference rather than a fixed brush, so the line stroke follows later
            // changes to the "DefaultColor" resource.
            l.SetResourceReference(Line.StrokeProperty, "DefaultColor");
            l.X1 = x1;
            l.X2 = x2;
            l.Y1 = y1;
            l.Y2 = y2;
            return l;
        }

        /// <summary>
        /// 设置/获取是否显示背景线
        /// </summary>
        public Boolean IsShowBgGrid
        {
            get
            {
                return isShowBg;
            }
            set
            {
                isShowBg = value;
                if (value)
                {
                    // Collapsed rather than Hidden removes the grid from layout as well as from
                    // view; the lines themselves are kept and reused when shown again.
                    bgCanvas.Visibility = Visibility.Visible;
                }
                else
                {
                    bgCanvas.Visibility = Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region 选择相关函数
        /// <summary>
        /// 选择一个
        /// </summary>
        /// <param name="item"></param>
        internal void SelectItem(NGBoxSelected item)
        {
            // Clearing first makes this a single selection: every previously selected item gets
            // IsSelected reset before the new one is added.
            ClearSelection();
            AddToSelection(item);
        }
        /// <summary>
        /// 添加到选择列表
        /// </summary>
        /// <param name="item"></param>
        internal void AddToSelection(NGBoxSelected item)
        {
            // There is no duplicate check, so an item added twice appears twice in
            // CurrentSelection.
            item.IsSelected = true;
            CurrentSelection.Add(item);
        }
        /// <summary>
        /// 清空选取
        /// </summary>
        internal void ClearSelection()
        {
            // Each item's IsSelected flag is reset before the list is emptied, keeping item flags
            // and the list in step.
            CurrentSelection.ForEach(item => item.IsSelected = false);
            CurrentSelection.Clear();
        }
        /// <summary>
        /// 全部选择
        /// </summary>
        internal void SelectAll()
        {
            ClearSelection();
            // Takes the NGBoxSelected controls found among Children, so bgCanvas and any non-item
            // children are excluded.
            CurrentSelection.AddRange(this.Children.OfType<NGBoxSelected>());
            CurrentSelection.ForEach(item => item.IsSelected = true);
        }
        /// <summary>
        /// 从选中列表中移除项目
        /// </summary>
        /// <param name="item"></param>
        internal void RemoveFromSelection(NGBoxSelected item)
        {
            item.IsSelected = false;
            CurrentSelection.Remove(item);
        }
        #endregion

        #region item相关函数
        /// <summary>
        /// 清空所有的item
        /// </summary>
        internal void ClearItem()
        {
            foreach (NGBoxSelected item in AllItems)
            {
                // Each item's record is removed from ngData by its concrete type; when ngData is
                // null only the local lists are cleared.
                if (item is NGroupDeviceItem)
                {
                    //清除数据
                    ngData?.DeleteNGDInfo(((NGroupDeviceItem)item).NGDInfo);
                }
                else if (item is NGControlItem)
                {
                    //清除数据
                    ngData?.DeleteNGroupInfo(((NGControlItem)item).NGInfo);
                    //从显示画布中移除
                    this.Children.Remove((NGControlItem)item);
                }
            }
            //清空列表信息
            AllItems.Clear();
            // Selected items are dropped from the list here without resetting their IsSelected
            // flags.
            CurrentSelection.Clear();
        }
        /// <summary>
        /// 添加到显示列表中
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(NGBoxSelected item)
        {
            // Every item is registered in AllItems, but it is only placed on screen when it is a
            // Control, since Children accepts only UIElements.
            AllItems.Add(item);
            if (item is Control)
            {
                this.Children.Add(item as Control);
            }
        }
        /// <summary>
        /// 从显示列表中删除
        /// </summary>
        /// <param name="item"></param>
        public void DeleteItem(NGBoxSelected item)
        {
            AllItems.Remove(item);
            if (item is Control)
            {
                this.Children.Remove(item as Control);
            }
        }
        /// <summary>
        /// 删除选中项目
        /// </summary>
        private void DeleteCurrentSelection()
        {
            // DeleteItem changes AllItems and Children but not CurrentSelection, so iterating the
            // selection while deleting does not disturb the loop.
            foreach (NGBoxSelected item in CurrentSelection)
            {
                if (item is NGroupDeviceItem)
                {
                    //清除数据
                    ngData?.DeleteNGDInfo(((NGroupDeviceItem)item).NGDInfo);
                }
                else if (item is NGControlItem)
                {
                    //清除数据
                    ngData?.DeleteNGroupInfo(((NGControlItem)item).NGInfo);
                    //清除显示
                    DeleteItem(item);
                }
            }
            //重置编号列表
            ngData?.RefreshCanvasNDID();
            ClearSelection();
            // Deleting leaves gaps in z-indexes; UpdateZIndex renumbers the remaining items so the
            // reorder commands start from contiguous values.
            UpdateZIndex();
        }
        /// <summary>
        /// 更新所有框的位置
        /// </summary>
        public void setItemPoint()
        {
            for (int i = 0; i < AllItems.Count; i++)
            {
                // Each registered item runs its own getPoint, in AllItems order; this canvas does
                // not read any result back.
                AllItems[i].getPoint();
            }
        }
        #endregion
        #region 框操作函数 框操作
        /// <summary>
        /// 初始化命令和右键菜单
        /// </summary>
        private void InitCommand()
        {
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, Delete_Executed, Delete_Enabled));

            this.CommandBindings.Add(new CommandBinding(SelectAllCommand, SelectAll_Executed));
            // The gesture is added to the shared static command, so Ctrl+A triggers
            // SelectAll_Executed on whichever canvas has focus.
            SelectAllCommand.InputGestures.Add(new KeyGesture(Key.A, ModifierKeys.Control));

            this.CommandBindings.Add(new CommandBinding(BringForward, BringForward_Executed, Order_Enabled));
            this.CommandBindings.Add(new CommandBinding(BringToFront, BringToFront_Executed, Order_Enabled));
            this.CommandBindings.Add(new CommandBinding(SendBackward, SendBackward_Executed, Order_Enabled));
            this.CommandBindings.Add(new CommandBinding(SendToBack, SendToBack_Executed, Order_Enabled));

            this.CommandBindings.Add(new CommandBinding(AlignTop, AlignTop_Executed, Align_Enabled));
            this.CommandBindings.Add(new CommandBinding(AlignBottom, AlignBottom_Executed, Align_Enabled));
            this.CommandBindings.Add(new CommandBinding(AlignLeft, AlignLeft_Executed, Align_Enabled));
            this.CommandBindings.Add(new CommandBinding(AlignRight, AlignRight_Executed, Align_Enabled));

            this.CommandBindings.Add(new CommandBinding(DistributeHorizontal, DistributeHorizontal_Executed, Distribute_Enabled));
            this.CommandBindings.Add(new CommandBinding(DistributeVertical, DistributeVertical_Executed, Distribute_Enabled));

            AllowDrop = true;
            Focusable = true;
            // Clipping keeps grid lines and items dragged past the edge from painting outside the
            // canvas bounds.
            ClipToBounds = true;

            // 默认菜单｛需要自己制作｝
            ContextMenu = (ContextMenu)FindResource("NGroupCanvasContextMenu");
        }


        private void SelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //选择所有项目，并允许删除等操作
            // The selection is cleared first. SelectAll() is a separate path that takes
            // the NGBoxSelected children instead of AllItems.
            ClearSelection();
            // Flags are set before the list is filled; ClearSelection above has already reset the
            // previous members.
            AllItems.ForEach(Item => Item.IsSelected = true);
            CurrentSelection.AddRange(AllItems);
        }

        /// <summary>
        /// Also gates BringForward, BringToFront, SendBackward and SendToBack; any of them needs at
        /// least one selected item.
        /// </summary>
        private void Order_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // 有选中项时启用
            e.CanExecute = CurrentSelection.Count() > 0;
        }

        private void BringForward_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Processed from highest z-index down so that raising one item never lets it overtake
            // another selected item still waiting its turn.
            List<UIElement> currentSelection = CurrentSelection.OrderByDescending((NGBoxSelected item) => Panel.GetZIndex(item as UIElement))
                .Select(item => item as UIElement).ToList();

            int count = Children.Count;

            // 交换层级排序
            for (int i = 0; i < currentSelection.Count; i++)
            {
                int zIndex = Panel.GetZIndex(currentSelection[i]);
                // Cap count - 1 - i keeps the i-th highest selected item below those already
                // handled. With 5 children and selected z-indexes 4 and 2: z 4 stays at 4; z 2
                // becomes 3, and the element that held 3 drops to 2.
                int newIndex = Math.Min(count - 1 - i, zIndex + 1);
                if (zIndex != newIndex)
                {
                    Panel.SetZIndex(currentSelection[i], newIndex);
                    IEnumerable<UIElement> samePositions = Children.OfType<UIElement>().Where(item => Panel.GetZIndex(item) == newIndex);
                    foreach (UIElement item in samePositions)
                    {
                        if (item != currentSelection[i])
                        {
                            // Only the first other element at the target index is swapped down, so
                            // one step raises the item past exactly one neighbour.
                            Panel.SetZIndex(item, zIndex);
                            break;
                        }
                    }
                }
            }
        }

        private void BringToFront_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //置顶
            List<UIElement> currentSelection = CurrentSelection.OrderBy((NGBoxSelected item) => Panel.GetZIndex(item as UIElement))
                .Select(item => item as UIElement).ToList();

            // Every child, including bgCanvas, sorted by current z-index so relative order is
            // preserved within each group.
            List<UIElement> all = Children.Cast<UIElement>().OrderBy(item => Panel.GetZIndex(item)).Select(item => item).ToList();


            int otherStartIndex = 0;
            int currentStartIndex = 0;

            foreach (UIElement item in all)
            {
                if (item.Equals(bgCanvas))
                {
                    continue;
                }

                if (currentSelection.Contains(item))
                {
                    // Selected items take the top values in their old order. With 5 children
                    // including bgCanvas and 2 selected, the two others get 0 and 1 and the
                    // selected get 3 and 4.
                    Panel.SetZIndex(item, all.Count - currentSelection.Count + currentStartIndex++);
                }
                else
                {
                    Panel.SetZIndex(item, otherStartIndex++);
                }
            }
        }

        private void SendBackward_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Processed from lowest z-index up, mirroring BringForward, so lowering one item never
            // passes another selected item.
            List<UIElement> currentSelection = CurrentSelection.OrderBy((NGBoxSelected item) => Panel.GetZIndex(item as UIElement))
                .Select(item => item as UIElement).ToList();

            for (int i = 0; i < currentSelection.Count; i++)
            {
                int zIndex = Panel.GetZIndex(currentSelection[i]);
                // Floor i keeps the i-th lowest selected item above those already handled. With
                // selected z-indexes 0 and 3: z 0 stays, z 3 becomes 2 and the element that held 2
                // rises to 3.
                int newIndex = Math.Max(i, zIndex - 1);
                if (zIndex != newIndex)
                {
                    Panel.SetZIndex(currentSelection[i], newIndex);
                    IEnumerable<UIElement> samePositions = Children.OfType<UIElement>().Where(item => Panel.GetZIndex(item) == newIndex);
                    foreach (UIElement item in samePositions)
                    {
                        // bgCanvas may share the target index, so it is skipped and never takes
                        // the swapped value.
                        if (!item.Equals(bgCanvas))
                        {
                            if (item != currentSelection[i])
                            {
                                Panel.SetZIndex(item, zIndex);
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void SendToBack_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            List<UIElement> currentSelection = CurrentSelection.OrderBy((NGBoxSelected item) => Panel.GetZIndex(item as UIElement))
                .Select(item => item as UIElement).ToList();

            List<UIElement> all = Children.Cast<UIElement>().OrderBy(item => Panel.GetZIndex(item)).Select(item => item).ToList();


            int otherStartIndex = 0;
            int currentStartIndex = 0;

            foreach (UIElement item in all)
            {
                if (item.Equals(bgCanvas))
                {
                    continue;
                }

                if (currentSelection.Contains(item))
                {
                    // Selected items take 0 upward in their old order, and every other item is
                    // shifted up by the selection count, keeping its relative order.
                    Panel.SetZIndex(item, currentStartIndex++);
                }
                else
                {
                    Panel.SetZIndex(item, currentSelection.Count + otherStartIndex++);
                }
            }
        }

        private void Align_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Aligning needs at least two items to have a reference edge worth matching.
            e.CanExecute = CurrentSelection.Count() > 1;
        }

        private void AlignTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            double top = double.MaxValue;
            // Finds the smallest Top among the selection and moves every selected item onto it;
            // Canvas.GetTop returns NaN for an item whose Top was never set.
            CurrentSelection.ForEach(item => top = Math.Min(top, Canvas.GetTop(item as Control)));
            CurrentSelection.ForEach(item => Canvas.SetTop(item as Control, top));
        }

        private void AlignBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The largest bottom edge (Top plus height) wins, and each item is moved to match it.
            double top = 0;
            // Example: tops 10 and 50 with heights 30 and 20 give bottoms 40 and 70, so both items
            // end with their bottom at 70, at tops 40 and 50.
            CurrentSelection.ForEach(item => top = Math.Max(top, Canvas.GetTop(item as Control) + (item as Control).ActualHeight));
            CurrentSelection.ForEach(item => Canvas.SetTop(item as Control, top - (item as Control).ActualHeight));
        }

        private void AlignLeft_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            double left = double.MaxValue;
            // Same as AlignTop on the horizontal axis: every selected item moves to the smallest
            // Left.
            CurrentSelection.ForEach(item => left = Math.Min(left, Canvas.GetLeft(item as Control)));
            CurrentSelection.ForEach(item => Canvas.SetLeft(item as Control, left));
        }

        private void AlignRight_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            double left = 0;
            // The largest right edge (Left plus ActualWidth) is found, then each item's Left is
            // set so its right edge lands there.
            CurrentSelection.ForEach(item => left = Math.Max(left, Canvas.GetLeft(item as Control) + (item as Control).ActualWidth));
            CurrentSelection.ForEach(item => Canvas.SetLeft(item as Control, left - (item as Control).ActualWidth));
        }

        private void Distribute_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CurrentSelection.Count() > 1;
        }

        private void DistributeVertical_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //垂直分布
            IOrderedEnumerable<NGBoxSelected> list = CurrentSelection.OrderBy(item => Canvas.GetTop(item as Control));

            double min = double.MaxValue, max = double.MinValue, totalHeight = 0;
            foreach (Control item in list)
            {
                min = Math.Min(min, Canvas.GetTop(item));
                max = Math.Max(max, Canvas.GetTop(item) + item.ActualHeight);
                totalHeight += item.ActualHeight;
            }
            // Free space inside the span divided into equal gaps, floored at 0 when items overlap.
            // Tops 0, 15, 60 with heights 10, 10, 20: span 0 to 80, total height 40, so gap 20 and
            // new tops 0, 30, 60.
            double margin = Math.Max(0, (max - min - totalHeight) / (list.Count() - 1));

            foreach (Control item in list)
            {
                // min is reused as the running position: each item is moved to it, then it
                // advances by that item's height plus the gap.
                double distance = min - Canvas.GetTop(item);
                Canvas.SetTop(item, Canvas.GetTop(item) + distance);
                min = min + item.ActualHeight + margin;
            }
        }

        private void DistributeHorizontal_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //水平分布
            IOrderedEnumerable<NGBoxSelected> list = CurrentSelection.OrderBy(item => Canvas.GetLeft(item as Control));

            double min = double.MaxValue;
            double max = double.MinValue;
            double totalWidth = 0;
            foreach (Control item in list)
            {
                min = Math.Min(min, Canvas.GetLeft(item));
                max = Math.Max(max, Canvas.GetLeft(item) + item.ActualWidth);
                totalWidth += (double)item.ActualWidth;
            }
            // Example: lefts 0, 40, 50 with widths 20, 20, 30 give span 0 to 80 and total width
            // 70, so gap 5 and new lefts 0, 25, 50.
            double margin = Math.Max(0, (max - min - totalWidth) / (list.Count() - 1));

            foreach (Control item in list)
            {

                double distance = min - Canvas.GetLeft(item);
                Canvas.SetLeft(item, Canvas.GetLeft(item) + distance);
                min = min + item.ActualWidth + margin;
            }
        }


        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Removes the selected items' records from ngData, takes control items off the canvas,
            // clears the selection and renumbers z-indexes.
            DeleteCurrentSelection();
        }

        private void Delete_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CurrentSelection.Count() > 0;
        }

        /// <summary>
        /// 更新所有item的层级列表
        /// </summary>
        private void UpdateZIndex()
        {
            // Stable sort by current z-index, then 0..n-1 are assigned in that order; for example
            // z-indexes 0, 3, 7 become 0, 1, 2 with the same stacking.
            IEnumerable<UIElement> items = AllItems.Cast<UIElement>().OrderBy(item => Panel.GetZIndex(item)).Select(item => item);
            List<UIElement> all = items.ToList();
            for (int i = 0; i < all.Count; i++)
            {
                Panel.SetZIndex(all[i], i);
            }

        }
        #endregion
    }
}
