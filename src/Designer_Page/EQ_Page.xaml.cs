/*
 * Draws the combined response of a group's EQ points. SetEQData takes the points, listens for
 * changes on each one and fills the edit table. SetAll_line samples the canvas width on a
 * log-frequency scale, adds up every point's gain at each sample and plots the sum with dB on the
 * vertical axis. Both the grid and the curve are redrawn whenever canvas_line changes size, since
 * every coordinate is scaled from its actual width and height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// The EQ curve of a group (inside Page_EQGroupItem): the summed response of the group's EQ
    /// points drawn on canvas_line (20 Hz to 20 kHz, ±20 dB) and a table to edit the points.
    /// Any change of a point redraws the curve.
    /// </summary>
    public partial class EQ_Page : System.Windows.Controls.Page
    {
        private const double MinHz = 20;
        private const double MaxHz = 20000;
        private const double MaxdB = 20;
        private const int CurvePoints = 200;

        /// <summary>
        /// Holds only the points subscribed to Dot_PropertyChanged; SetEQData keeps this list and
        /// the handlers in step.
        /// </summary>
        private List<EQ_dot> dots = new List<EQ_dot>();
        private Polyline line_sum = new Polyline();

        public EQ_Page()
        {
            InitializeComponent();
            line_sum.StrokeThickness = 2;
            // Takes the brush by resource reference, so a change to "Color_green" recolours the
            // line.
            line_sum.SetResourceReference(Shape.StrokeProperty, "Color_green");
            canvas_line.Children.Add(line_sum);
        }

        /// <summary>
        /// Takes the group's EQ points (a collection of EQ_dot); anything else leaves the page
        /// empty.
        /// </summary>
        public void SetEQData(object data)
        {
            foreach (EQ_dot dot in dots)
            {
                // Old points are unhooked first, or edits to a previous group's points would still
                // redraw this curve.
                dot.PropertyChanged -= Dot_PropertyChanged;
            }
            dots = new List<EQ_dot>();
            System.Collections.IEnumerable items = data as System.Collections.IEnumerable;
            if (items != null)
            {
                dots = items.OfType<EQ_dot>().ToList();
            }
            foreach (EQ_dot dot in dots)
            {
                dot.PropertyChanged += Dot_PropertyChanged;
            }
            // Reset to null so the grid rebinds even when the same collection is passed again.
            dg_dots.ItemsSource = null;
            dg_dots.ItemsSource = data as System.Collections.IEnumerable;
            SetAll_line();
        }

        private void Dot_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetAll_line();
        }

        /// <summary>
        /// Draws the summed curve of all points again.
        /// </summary>
        public void SetAll_line()
        {
            PointCollection points = new PointCollection();
            double width = canvas_line.ActualWidth;
            double height = canvas_line.ActualHeight;
            // The canvas has no size before layout, so the curve stays empty until
            // canvas_line_SizeChanged draws it.
            if (width > 0 && height > 0)
            {
                // Takes CurvePoints + 1 samples, so both ends, x = 0 and x = width, are included.
                for (int i = 0; i <= CurvePoints; i++)
                {
                    double x = width * i / CurvePoints;
                    double db = dots.Sum(dot => dot.getdB_X(XForHz(x, width)));
                    points.Add(new Point(x, dBForY(db, height)));
                }
            }
            line_sum.Points = points;
        }

        private static double XForHz(double x, double width)
        {
            // Log mapping at width 400: x 0 gives 20 Hz, x 200 gives 20 × √1000 ≈ 632 Hz, and x
            // 400 gives 20 kHz.
            return MinHz * Math.Pow(MaxHz / MinHz, x / width);
        }

        private static double HzForX(double hz, double width)
        {
            // The inverse of XForHz: at width 400, 1000 Hz gives 400 × log10(50) / 3 ≈ 226.
            return width * Math.Log10(hz / MinHz) / Math.Log10(MaxHz / MinHz);
        }

        private static double dBForY(double db, double height)
        {
            // Clamped to ±20 dB so the curve stays inside the canvas. At height 200, +20 dB maps
            // to y 0, +10 dB to 50, 0 dB to 100, and anything at or below −20 dB to 200.
            db = Math.Max(-MaxdB, Math.Min(MaxdB, db));
            return height / 2 - db * height / (2 * MaxdB);
        }

        private void canvas_line_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            DrawGrid();
            SetAll_line();
        }

        /// <summary>
        /// Lines at 100 Hz, 1 kHz and 10 kHz and every 10 dB.
        /// </summary>
        private void DrawGrid()
        {
            canvas_grid.Children.Clear();
            double width = canvas_line.ActualWidth;
            double height = canvas_line.ActualHeight;
            foreach (double hz in new double[] { 100, 1000, 10000 })
            {
                double x = HzForX(hz, width);
                canvas_grid.Children.Add(getLine(x, x, 0, height));
            }
            // Draws lines at −10, 0 and +10 dB; the ±20 dB limits fall on the canvas edges.
            for (double db = -MaxdB + 10; db < MaxdB; db += 10)
            {
                double y = dBForY(db, height);
                canvas_grid.Children.Add(getLine(0, width, y, y));
            }
        }

        private Line getLine(double x1, double x2, double y1, double y2)
        {
            Line l = new Line();
            l.SnapsToDevicePixels = true;
            l.SetResourceReference(Shape.StrokeProperty, "DefaultColor");
            l.X1 = x1;
            l.X2 = x2;
            l.Y1 = y1;
            l.Y2 = y2;
            return l;
        }
    }
}
