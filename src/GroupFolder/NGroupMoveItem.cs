/*
 * Lets the user drag boxes around an NGroupCanvas with the mouse. A press on an unselected box
 * selects only that box. Every drag step then moves all selected boxes by the same offset, clamped
 * so their shared bounding rectangle stays inside the canvas width and height. While dragging, the
 * grabbed box is raised to the top of the Z order. On release it is briefly dropped below its
 * siblings so a hit test at the mouse point can find the NGBoxSelected underneath, and then its
 * saved ZIndex is restored.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// The thumb's DataContext is expected to be the ContentControl (an NGBoxSelected) that it
    /// moves, and that control's visual parent the NGroupCanvas.
    /// </summary>
    public class NGroupMoveItem : Thumb
    {
        NGroupCanvas ngCanvas;
        ContentControl deviceItem; //选中的框框
        /// <summary>
        /// ZIndex saved at drag start and restored at drag completion, so the dragged box returns
        /// to its own layer.
        /// </summary>
        int currentIndex;
        /// <summary>
        /// minIndex sits below the default ZIndex of 0 and maxIndex above it, so a box set to
        /// either goes under or over siblings left at the default.
        /// </summary>
        int minIndex = -1;
        int maxIndex = 9999;
        public NGroupMoveItem()
        {

            DragStarted += new DragStartedEventHandler(MoveThumb_DragStarted);
            DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler(MoveThumb_DragCompleted);
            PreviewMouseDown += new MouseButtonEventHandler(MoveThumb_MouseDown);
        }

        /// <summary>
        /// A box that is already selected keeps the whole current selection, so a multi-selection
        /// can be dragged together; an unselected box replaces the selection.
        /// </summary>
        private void MoveThumb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            NGBoxSelected selectedBox = DataContext as NGBoxSelected;

            ContentControl currentControl = DataContext as ContentControl;
         
            NGroupCanvas mainDesignerCanvas = VisualTreeHelper.GetParent(currentControl) as NGroupCanvas;
            if (currentControl != null && selectedBox.IsSelected == false && mainDesignerCanvas != null)
            {
                mainDesignerCanvas.ClearSelection();
                mainDesignerCanvas.AddToSelection(selectedBox);
                mainDesignerCanvas.Focus();//获得焦点
            }
        }
        /// <summary>
        /// 拖拽开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            deviceItem = DataContext as ContentControl;
            ngCanvas = VisualTreeHelper.GetParent(deviceItem) as NGroupCanvas;
            // Must run before SetZIndex below, otherwise the restore in DragCompleted would bring
            // back maxIndex.
            currentIndex = Panel.GetZIndex(deviceItem);//获取 ZIndex值
            Panel.SetZIndex(deviceItem, maxIndex);

        }
        /// <summary>
        /// 拖拽进行  坐标产生偏移量  
        /// 真正被拖拽的东东 deviceItem
        /// ngCanvas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            deviceItem = DataContext as ContentControl;
            ngCanvas = VisualTreeHelper.GetParent(deviceItem) as NGroupCanvas;
            if (deviceItem != null && ngCanvas != null)
            {
                var selectedItems = ngCanvas.CurrentSelection.OfType<ContentControl>();
                // With nothing selected the drag does nothing and the event stays unhandled.
                if (selectedItems.Count() < 1)
                {
                    return;
                }
                double left;
                double top;

                double down_dy = e.VerticalChange;
                double down_dx = e.HorizontalChange;
                Rect r = new Rect(double.MaxValue, double.MaxValue, 0, 0);
                foreach (ContentControl item in selectedItems)
                {
                    left = Canvas.GetLeft(item);
                    top = Canvas.GetTop(item);
                    // An unset Canvas.Left or Top is NaN and is treated as 0, the same way the
                    // move loop below treats it.
                    if (double.IsNaN(left))
                    {
                        left = 0;
                    }
                    if (double.IsNaN(top))
                    {
                        top = 0;
                    }
                    r.X = Math.Min(left, r.X);
                    r.Y = Math.Min(top, r.Y);

                    r.Width = Math.Max(r.Width, left + item.ActualWidth);
                    r.Height = Math.Max(r.Height, top + item.ActualHeight);
                }
                // Example: boxes at left 10 width 50 and left 100 width 20 give X 10 and largest
                // right 120, so the width becomes 110.
                r.Width = r.Width - r.Left;
                r.Height = r.Height - r.Top;
                // Example: if the group's left is 5 and the step is -8, the step is cut to -5 so
                // the group stops at 0.
                if ((r.Left + down_dx < 0) && down_dx < 0)
                {
                    //上下左右边界检测
                    down_dx = 0 - r.Left;

                }
                else if ((r.Right + down_dx) > ngCanvas.Width && down_dx > 0)
                {
                    down_dx = ngCanvas.Width - r.Right;

                }
                if ((r.Top + down_dy) < 0 && down_dy < 0)
                {
                    down_dy = 0 - r.Top;

                }
                else if ((r.Bottom + down_dy) > ngCanvas.Height && down_dy > 0)//不能向下移动到当前内容底部
                {
                    down_dy = ngCanvas.Height - r.Bottom;
                }
                ////////上下左右边界检测结束////////////////////////////////////////
                ////////设置当前选中元素坐标/////////////////
                double vwLeft;
                double vwTop;
                foreach (ContentControl contentControl in selectedItems)
                {
                    vwLeft = Canvas.GetLeft(contentControl);
                    vwTop = Canvas.GetTop(contentControl);
                    if (double.IsNaN(vwLeft))
                    {
                        vwLeft = 0;
                    }
                    if (double.IsNaN(vwTop))
                    {
                        vwTop = 0;
                    }
                    // The one clamped offset goes to every selected box, so their relative layout
                    // is kept.
                    Canvas.SetLeft(contentControl, vwLeft + down_dx);
                    Canvas.SetTop(contentControl, vwTop + down_dy);
                }

                ngCanvas.InvalidateMeasure();//重绘前，重新计算View面积，否则重绘时VirtualizingPanel会认为我们的Item只有以前View的大小所以用了以前的坐标绘制
                // Marks the step as consumed so it is not routed further.
                e.Handled = true;
            }
        }


        
        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            //1.更改ZIndex
            deviceItem = DataContext as ContentControl;
            ngCanvas = VisualTreeHelper.GetParent(deviceItem) as NGroupCanvas;
            Point currentPosition = Mouse.GetPosition(ngCanvas);
            //2.1 获取选中项
            Panel.SetZIndex(deviceItem, minIndex);
            getSelectedItem(ngCanvas, currentPosition);
            Panel.SetZIndex(deviceItem, currentIndex);
        }

        private ContentControl getSelectedItem(NGroupCanvas DC, Point hitPoint)
        {
            if (DC == null)
            {
                return null;
            }
            // Walks up the visual parents from the hit element. It returns the first NGBoxSelected
            // and gives up once it reaches the canvas, returning null.
            for (DependencyObject item = DC.InputHitTest(hitPoint) as DependencyObject; item != null; item = VisualTreeHelper.GetParent(item))
            {
                if (item is NGBoxSelected)
                {
                    ContentControl contentObj = item as ContentControl;
                    return contentObj;
                }
                else if (item is NGroupCanvas)
                {
                    break;
                }
            }
            return null;
        }

    }
}
