using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// A rack on the workspace canvas: the content of a DesignerItem, with a row of slots that
    /// device items are dropped into. Moving the rack moves its devices with it.
    /// </summary>
    public class Racks : Border
    {
        private const double HeaderHeight = 24;
        private const double SlotHeight = 40;
        private const double SlotMargin = 4;

        private readonly DesignerItem[] slots;

        public Racks(string name, int slotCount)
        {
            slots = new DesignerItem[slotCount];
            Width = 220;
            Height = HeaderHeight + SlotHeight * slotCount + SlotMargin;
            BorderThickness = new Thickness(2);
            BorderBrush = Brushes.Gray;
            Background = new SolidColorBrush(Color.FromArgb(40, 128, 128, 128));
            TextBlock title = new TextBlock();
            title.Text = name;
            title.Margin = new Thickness(4, 2, 4, 2);
            title.VerticalAlignment = VerticalAlignment.Top;
            Child = title;
        }

        /// <summary>
        /// The DesignerItem this rack is the content of.
        /// </summary>
        private DesignerItem Owner
        {
            get { return Parent as DesignerItem; }
        }

        /// <summary>
        /// Puts the device item into the slot under the drop point. False when the point is not
        /// over a slot or the slot holds another device.
        /// </summary>
        public bool setItemGroup(DesignerItem item, Point dropPoint)
        {
            DesignerItem owner = Owner;
            if (owner == null || item == null)
            {
                return false;
            }
            double top = getTop(owner);
            int index = (int)((dropPoint.Y - top - HeaderHeight) / SlotHeight);
            if (index < 0 || index >= slots.Length)
            {
                return false;
            }
            if (slots[index] != null && slots[index] != item)
            {
                return false;
            }
            DesignerCanvas canvas = VisualTreeHelper.GetParent(owner) as DesignerCanvas;
            if (canvas != null)
            {
                foreach (Racks other in canvas.Items.Select(di => di.Content).OfType<Racks>())
                {
                    other.removeItem(item);
                }
            }
            slots[index] = item;
            item.ParentID = owner.ID;
            setItemPosition();
            return true;
        }

        public void removeItem(DesignerItem item)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i] == item)
                {
                    slots[i] = null;
                    item.ParentID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Lines the devices up in their slots at the rack's present position.
        /// </summary>
        public void setItemPosition()
        {
            DesignerItem owner = Owner;
            if (owner == null)
            {
                return;
            }
            double left = Canvas.GetLeft(owner);
            double top = getTop(owner);
            left = double.IsNaN(left) ? 0 : left;
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i] != null)
                {
                    Canvas.SetLeft(slots[i], left + SlotMargin);
                    Canvas.SetTop(slots[i], top + HeaderHeight + SlotHeight * i);
                }
            }
        }

        public IEnumerable<DesignerItem> Items
        {
            get { return slots.Where(item => item != null); }
        }

        private static double getTop(UIElement element)
        {
            double top = Canvas.GetTop(element);
            return double.IsNaN(top) ? 0 : top;
        }
    }
}
