using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// The selection band of an NGroupCanvas: drawn from the press point to the mouse while the
    /// left button is held, it selects every box it touches and removes itself when the button
    /// is released.
    /// </summary>
    public class NGCanvasAdorner : Adorner
    {
        private Point? startPoint;
        private Point? endPoint;
        private NGroupCanvas canvas;
        private Pen bandPen;

        public NGCanvasAdorner(NGroupCanvas canvas, Point? startPoint) : base(canvas)
        {
            this.canvas = canvas;
            this.startPoint = startPoint;
            bandPen = new Pen(Brushes.LightSlateGray, 1);
            bandPen.DashStyle = new DashStyle(new double[] { 2 }, 1);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (!IsMouseCaptured)
                {
                    CaptureMouse();
                }
                endPoint = e.GetPosition(this);
                updateSelection();
                InvalidateVisual();
            }
            else if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(canvas);
            if (layer != null)
            {
                layer.Remove(this);
            }
            e.Handled = true;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // A transparent fill lets the adorner take the mouse over the whole canvas.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            if (startPoint.HasValue && endPoint.HasValue)
            {
                dc.DrawRectangle(null, bandPen, new Rect(startPoint.Value, endPoint.Value));
            }
        }

        /// <summary>
        /// Selects the boxes whose bounds meet the band, and only those.
        /// </summary>
        private void updateSelection()
        {
            canvas.ClearSelection();
            Rect band = new Rect(startPoint.Value, endPoint.Value);
            foreach (NGBoxSelected item in canvas.AllItems)
            {
                FrameworkElement fe = item as FrameworkElement;
                if (fe == null || !fe.IsVisible || !canvas.IsAncestorOf(fe))
                {
                    continue;
                }
                Rect bounds = fe.TransformToAncestor(canvas).TransformBounds(new Rect(fe.RenderSize));
                if (band.IntersectsWith(bounds))
                {
                    canvas.AddToSelection(item);
                }
            }
        }
    }
}
