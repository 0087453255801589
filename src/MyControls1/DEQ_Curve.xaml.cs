/*
 * Draws a four-point curve over a 0 dB line on a canvas and lets each point's thumb be dragged up
 * or down to edit it. The four int dependency properties hold the points in raw units.
 * setdData_band binds them two-way to a band's P1Value..P4Value, so a drag flows through setY into
 * the band and a change from the band flows back. Any change of a point redraws the line and
 * thumbs, and a change of the fourth also raises ThumpY4Changed. Drawing waits for a laid-out
 * canvas, and SizeChanged redraws once the canvas has a size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// The curve of one dynamic EQ band: its four points P1Value..P4Value (raw device values,
    /// 21 = 0 dB), evenly spaced left to right, each dragged up or down. A drag writes the point
    /// back to the band; a drag of point 4 also raises ThumpY4Changed.
    /// </summary>
    public partial class DEQ_Curve : UserControl
    {
        /// <summary>
        /// Raw values run 0..MaxValue; 21 is the 0 dB line.
        /// </summary>
        const int MaxValue = 42;
        /// <summary>
        /// Both the default of every point and the height of the 0 dB line, so a fresh curve lies
        /// flat on that line.
        /// </summary>
        const int Value0dB = 21;

        /// <summary>
        /// Two-way by default, so a binding set without a mode would still write drags back; all
        /// four properties share one change callback.
        /// </summary>
        public static readonly DependencyProperty ThumpY1Property = DependencyProperty.Register("ThumpY1", typeof(int), typeof(DEQ_Curve),
            new FrameworkPropertyMetadata(Value0dB, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ThumpYChanged));
        public static readonly DependencyProperty ThumpY2Property = DependencyProperty.Register("ThumpY2", typeof(int), typeof(DEQ_Curve),
            new FrameworkPropertyMetadata(Value0dB, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ThumpYChanged));
        public static readonly DependencyProperty ThumpY3Property = DependencyProperty.Register("ThumpY3", typeof(int), typeof(DEQ_Curve),
            new FrameworkPropertyMetadata(Value0dB, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ThumpYChanged));
        public static readonly DependencyProperty ThumpY4Property = DependencyProperty.Register("ThumpY4", typeof(int), typeof(DEQ_Curve),
            new FrameworkPropertyMetadata(Value0dB, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ThumpYChanged));

        public int ThumpY1
        {
            get { return (int)GetValue(ThumpY1Property); }
            set { SetValue(ThumpY1Property, value); }
        }

        public int ThumpY2
        {
            get { return (int)GetValue(ThumpY2Property); }
            set { SetValue(ThumpY2Property, value); }
        }

        public int ThumpY3
        {
            get { return (int)GetValue(ThumpY3Property); }
            set { SetValue(ThumpY3Property, value); }
        }

        /// <summary>
        /// The band's gain point (P4Value).
        /// </summary>
        public int ThumpY4
        {
            get { return (int)GetValue(ThumpY4Property); }
            set { SetValue(ThumpY4Property, value); }
        }

        public static readonly RoutedEvent ThumpY4ChangedEvent = EventManager.RegisterRoutedEvent(
            "ThumpY4Changed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DEQ_Curve));

        /// <summary>
        /// Raised when ThumpY4 changes, from a drag or from the band.
        /// </summary>
        public event RoutedEventHandler ThumpY4Changed
        {
            add { AddHandler(ThumpY4ChangedEvent, value); }
            remove { RemoveHandler(ThumpY4ChangedEvent, value); }
        }

        /// <summary>
        /// Every point change redraws, so the thumbs follow values set from code or from the band
        /// as well as from drags.
        /// </summary>
        private static void ThumpYChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DEQ_Curve c = (DEQ_Curve)obj;
            c.drawCurve();
            // Only the fourth point raises the routed event; it bubbles, so an ancestor can listen
            // for any curve inside it.
            if (e.Property == ThumpY4Property)
            {
                c.RaiseEvent(new RoutedEventArgs(ThumpY4ChangedEvent, c));
            }
        }

        public DEQ_Curve()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows (and edits) the points of a band; null clears them.
        /// </summary>
        public void setdData_band(global::上位机控制程序1.Variable.DEQ_OutBand band)
        {
            DependencyProperty[] dps = { ThumpY1Property, ThumpY2Property, ThumpY3Property, ThumpY4Property };
            for (int i = 0; i < dps.Length; i++)
            {
                // Clearing a binding also clears the value, so with no band every point returns to
                // its default of 21 and the curve lies on the 0 dB line.
                if (band == null)
                {
                    BindingOperations.ClearBinding(this, dps[i]);
                    continue;
                }
                Binding b = new Binding("P" + (i + 1) + "Value") { Source = band };
                b.Mode = BindingMode.TwoWay;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // Binding a new band pushes its values into the properties, which runs the change
                // callback and may raise ThumpY4Changed just for the switch.
                SetBinding(dps[i], b);
            }
            // Redraws even when the new band's values equal the old ones, since no change callback
            // runs in that case.
            drawCurve();
        }

        public void setStrokColor(Color color)
        {
            polyline.Stroke = new SolidColorBrush(color);
        }

        /// <summary>
        /// The index comes from the thumb's Tag, 1 to 4; any other number reads the fourth point.
        /// </summary>
        private int getY(int index)
        {
            switch (index)
            {
                case 1: return ThumpY1;
                case 2: return ThumpY2;
                case 3: return ThumpY3;
                default: return ThumpY4;
            }
        }

        /// <summary>
        /// Same index rule as getY: any number other than 1 to 3 writes the fourth point.
        /// </summary>
        private void setY(int index, int value)
        {
            switch (index)
            {
                case 1: ThumpY1 = value; break;
                case 2: ThumpY2 = value; break;
                case 3: ThumpY3 = value; break;
                default: ThumpY4 = value; break;
            }
        }

        private double valueToY(double value)
        {
            // Value 0 sits at the bottom edge and 42 at the top; on a 210 high canvas, 21 maps to
            // 105 and 42 to 0.
            return canvas.ActualHeight - value / MaxValue * canvas.ActualHeight;
        }

        private void drawCurve()
        {
            double w = canvas.ActualWidth;
            // Before layout the width is 0, so nothing is drawn until SizeChanged calls again.
            if (w <= 0)
            {
                return;
            }
            line_0dB.X1 = 0;
            line_0dB.X2 = w;
            line_0dB.Y1 = line_0dB.Y2 = valueToY(Value0dB);
            Thumb[] thumps = { thump1, thump2, thump3, thump4 };
            PointCollection points = new PointCollection();
            for (int i = 0; i < thumps.Length; i++)
            {
                // Points sit at one to four fifths of the width, leaving a margin at each side: a
                // 500 wide canvas puts them at 100, 200, 300 and 400.
                Point p = new Point(w * (i + 1) / 5, valueToY(getY(i + 1)));
                points.Add(p);
                // Each thumb is centred on its point, which lets the drag handler recover the
                // point from the thumb's top plus half its height.
                Canvas.SetLeft(thumps[i], p.X - thumps[i].Width / 2);
                Canvas.SetTop(thumps[i], p.Y - thumps[i].Height / 2);
            }
            polyline.Points = points;
        }

        private void thump_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (canvas.ActualHeight <= 0)
            {
                return;
            }
            Thumb thump = (Thumb)sender;
            int index = Convert.ToInt32(thump.Tag);
            // The new centre is the thumb's current centre plus the drag offset, which the next
            // line turns back into a raw value by inverting valueToY.
            double y = Canvas.GetTop(thump) + thump.Height / 2 + e.VerticalChange;
            // Example: with height 210, a thumb centre at 105 and a drag of -10 give y 95, so
            // (210-95)/210*42 rounds to 23; the result is then clamped to 0..42.
            int value = (int)Math.Round((canvas.ActualHeight - y) / canvas.ActualHeight * MaxValue);
            value = Math.Max(0, Math.Min(MaxValue, value));
            // Setting only on a real change avoids redraws for small moves; when the value does
            // change, drawCurve snaps the thumb to the rounded value's position.
            if (value != getY(index))
            {
                setY(index, value);
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            drawCurve();
        }
    }
}
