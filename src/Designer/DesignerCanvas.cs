/*
 * Places DesignerItems at absolute positions and tracks which of them are selected. Items are
 * placed with AddItem. The canvas sizes itself to the outermost item so scrolling can reach all of
 * them. SelectionService holds the selection, which a click on empty canvas clears, and its
 * methods keep each item's IsSelected flag in step with the CurrentSelection list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// The selected items of one DesignerCanvas.
    /// </summary>
    public class SelectionService
    {
        /// <summary>
        /// Public and mutable, so adding or removing items here directly skips the IsSelected
        /// updates that the methods below make.
        /// </summary>
        public List<ISelectable> CurrentSelection = new List<ISelectable>();

        public void SelectItem(ISelectable item)
        {
            ClearSelection();
            AddToSelection(item);
        }

        public void AddToSelection(ISelectable item)
        {
            // Duplicates are ignored, so an item appears in the list at most once.
            if (!CurrentSelection.Contains(item))
            {
                item.IsSelected = true;
                CurrentSelection.Add(item);
            }
        }

        public void RemoveFromSelection(ISelectable item)
        {
            // The flag is cleared even when the item was not in the list; List.Remove then just
            // returns false.
            item.IsSelected = false;
            CurrentSelection.Remove(item);
        }

        public void ClearSelection()
        {
            CurrentSelection.ForEach(item => item.IsSelected = false);
            CurrentSelection.Clear();
        }
    }

    /// <summary>
    /// The workspace canvas: it holds DesignerItems (racks and devices), which MoveThumb drags.
    /// A click on empty space clears the selection.
    /// </summary>
    public class DesignerCanvas : Canvas
    {
        public SelectionService SelectionService { get; private set; }

        public DesignerCanvas()
        {
            SelectionService = new SelectionService();
        }

        public void AddItem(DesignerItem item, double left, double top)
        {
            Canvas.SetLeft(item, left);
            Canvas.SetTop(item, top);
            Children.Add(item);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Source is the canvas only when no child was hit, since a click on an item reports
            // that item, or a part of it, as the source.
            if (e.Source == this)
            {
                SelectionService.ClearSelection();
                Focus();
                // Marked handled so the press does not bubble on to parent elements.
                e.Handled = true;
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // The canvas grows to hold its right- and bottom-most item so a ScrollViewer can reach
            // every item.
            Size size = new Size();
            foreach (UIElement element in InternalChildren)
            {
                element.Measure(constraint);
                double left = Canvas.GetLeft(element);
                double top = Canvas.GetTop(element);
                // An item with no Left or Top set reports NaN and is drawn at 0, so it is measured
                // from 0 here. Example: an item at left 100 with width 50 and another at left 30
                // with width 200 give a canvas width of 230.
                left = double.IsNaN(left) ? 0 : left;
                top = double.IsNaN(top) ? 0 : top;
                size.Width = System.Math.Max(size.Width, left + element.DesiredSize.Width);
                size.Height = System.Math.Max(size.Height, top + element.DesiredSize.Height);
            }
            return size;
        }

        public IEnumerable<DesignerItem> Items
        {
            // Only DesignerItem children are returned; any other element on the canvas is skipped.
            get { return Children.OfType<DesignerItem>(); }
        }
    }
}
