/*
 * Hosts DrawingVisual objects inside a WPF element. Visuals added to the VisualCollection become
 * this element's visual children, and WPF reaches them through the VisualChildrenCount and
 * GetVisualChild overrides. DrawLine replaces whatever is held with a single red line two units
 * wide.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace 上位机控制程序1.MyTool
{
    public class VisualHost : FrameworkElement
    {
        private readonly VisualCollection _children;

        public VisualHost()
        {
            // Passing this as the parent makes the collection attach each added visual as a child
            // of this element.
            _children = new VisualCollection(this);
        }

        public void AddVisual(Visual visual)
        {
            _children.Add(visual);
        }

        public void ClearVisuals()
        {
            _children.Clear();
        }

        protected override int VisualChildrenCount
        {
            get { return _children.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= _children.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            return _children[index];
        }

        // 绘制线条
        public void DrawLine(Point p1, Point p2)
        {
            // Clearing first means only the most recent line is kept.
            _children.Clear();
            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
            {
                Pen penRed = new Pen(Brushes.Red, 2);
                dc.DrawLine(penRed, p1, p2);
            }
            _children.Add(visual);
        }

    }
}
