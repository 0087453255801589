/*
 * Draws the gain and phase curves of equalizer bands on a WPF canvas. The x-axis is a logarithmic
 * frequency scale spanning three decades across the full width. On the y-axis the full height
 * spans 48 dB for gain or 360 degrees for phase. Each band's center frequency and gain come from
 * its thumb's position. EQ_lvboqi_TYPE and EQ_lvboqi_TYPE_XiangWei turn one pixel column into a
 * frequency ratio, store it and its powers in shared Omega fields, then dispatch on the band's
 * kind and selected type to a formula that reads those fields and returns a pixel offset from the
 * midline. setPloyLine_ALL sums those offsets over all bands, setPloyLine draws one band alone,
 * and setPloyLine_one fills the area under one band's curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Effects;
using System.Windows.Ink;
using System.Windows.Threading;
using System.Numerics;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.MyTool
{
    class EQ_Math2
    {
        /// <summary>
        /// Every pixel/unit conversion below reads this canvas's ActualWidth and ActualHeight, so
        /// results change whenever the canvas is resized.
        /// </summary>
        public Canvas canvas;
        /// <summary>
        /// Shared scratch state: EQ_lvboqi_TYPE and EQ_lvboqi_TYPE_XiangWei set Hz (band center), f
        /// (column frequency), Omega = f / Hz and its powers, and the filter formulas read these
        /// fields instead of taking them as arguments, so those formulas are only meaningful right
        /// after one of the two dispatchers has run for the same column.
        /// </summary>
        public double Omega=0, Omega2=0, Omega3=0, Omega4=0, Omega5 = 0,Omega6=0,Omega7=0,Omega8=0 , Hz= 0, f=0;
        /// <summary>
        /// Last shelf phase in radians, used by Low_Shelf_XiangWei and High_Shelf_XiangWei to
        /// detect jumps between neighboring columns; a value of exactly 0 is treated as having no
        /// previous column.
        /// </summary>
        private double lowshelf_result;
        private double highshelf_result;
        /// <summary>
        /// Column step for the combined curves; with 4, a canvas 800 pixels wide is sampled at 0,
        /// 4, …, 792, so far fewer formula calls than one per pixel.
        /// </summary>
        int setployline_Pixels = 4;
        /// <summary>
        /// Column step between points of the filled single-band shape in setPloyLine_one.
        /// </summary>
        int setployline_one_Pixels = 4;
        double[] result1 = new double[10];
        List<Point> LinePoints = new List<Point>(1000);
        List<Point> LinePoint_XiangWeis = new List<Point>(1000);
        /// <summary>
        /// Point structs reused as scratch for the two ends of each drawn segment; DrawLine takes
        /// them by value, so overwriting them on the next step does not change earlier segments.
        /// </summary>
        Point LinePoint = new Point();
        Point LinePoint2 = new Point();
        Point LinePoint_XiangWei = new Point();
        Point LinePoint_XiangWei2 = new Point();
        /// <summary>
        /// Reused across calls: RenderOpen replaces this visual's previous drawing content rather
        /// than adding to it.
        /// </summary>
        DrawingVisual drawingVisual = new DrawingVisual();
        DrawingVisual drawingVisual_XiangWeis = new DrawingVisual();
        DrawingVisual drawingVisual_one = new DrawingVisual();
        /// <summary>
        /// Host for the combined gain curve; bitmap caching avoids re-rasterizing the polyline on
        /// every frame, and it ignores hit testing so thumbs drawn above it keep receiving the
        /// mouse.
        /// </summary>
        public VisualHost visualHost = new VisualHost
        {
            CacheMode = new System.Windows.Media.BitmapCache(),
            IsHitTestVisible = false
        };
        public VisualHost visualHost_XiangWei = new VisualHost
        {
            CacheMode = new System.Windows.Media.BitmapCache(),
            IsHitTestVisible = false
        };
        public VisualHost visualHost_one = new VisualHost
        {
            CacheMode = new System.Windows.Media.BitmapCache(),
            IsHitTestVisible = false
        };
        /// <summary>
        /// figure → segmentline → conllection_one form one geometry wired up in the constructor, so
        /// refilling conllection_one is enough to reshape pathGeometry for the next draw.
        /// </summary>
        System.Windows.Media.PathFigure figure = new System.Windows.Media.PathFigure();
        System.Windows.Media.PathGeometry pathGeometry = new System.Windows.Media.PathGeometry();
        System.Windows.Media.PolyLineSegment segmentline = new System.Windows.Media.PolyLineSegment();
        System.Windows.Media.PointCollection conllection_one = new System.Windows.Media.PointCollection();
        double Y=0;
        double Y2 = 0;
        double XiangWeiY = 0;
        double XiangWeiY2 = 0;
        /// <summary>
        /// Canvas y of the midline, which is 0 dB on the gain plot and 0 degrees on the phase plot;
        /// every offset returned by the formulas is added to it.
        /// </summary>
        double canvas_halfHeight = 0;
        /// <summary>
        /// Exclusive upper bound for drawing loops; setPloyLine_ALL sets it to width − 4 and
        /// setPloyLine_one to width − 1, and setPloyLine uses whichever ran last (0 before either,
        /// which draws nothing).
        /// </summary>
        int canvas_maxWidth = 0;
        /// <summary>
        /// Adds the three hosts to the canvas once each, then links the reusable path objects.
        /// </summary>
        public EQ_Math2(Canvas canvas)
        {
              this.canvas = canvas;
            //添加VisualHost到Canvas中
            if (!canvas.Children.Contains(visualHost))
            {
                // Inserting at index 0 puts the host beneath the canvas's existing children; since
                // each later insert also goes to index 0, visualHost_one ends up bottom-most.
                canvas.Children.Insert(0, visualHost);
            }
            //添加VisualHost到Canvas中
            if (!canvas.Children.Contains(visualHost_XiangWei))
            {
                canvas.Children.Insert(0, visualHost_XiangWei);
            }
            //添加VisualHost到Canvas中
            if (!canvas.Children.Contains(visualHost_one))
            {
                canvas.Children.Insert(0, visualHost_one);
            }
            // Order matters only in that all three links must exist before setPloyLine_one draws
            // pathGeometry.
            segmentline.Points = conllection_one;
            figure.Segments.Add(segmentline);
            pathGeometry.Figures.Add(figure);
        }
        /// <summary>
        /// Redraws one band's own gain and phase curves into that band's own hosts, one segment per
        /// pixel column from i to i + 1.
        /// </summary>
        public void setPloyLine(DAP_EQDuan duan)
        {
            // Thumb center in canvas coordinates; the x value becomes the center frequency and the
            // y value the gain in EQ_lvboqi_TYPE. Canvas.GetLeft/GetTop return NaN when the
            // position was never set, and NaN then flows through every point.
            duan.thumbcenter_X = Canvas.GetLeft(duan.thumb) + duan.thumb.Height / 2;
            duan.thumbcenter_Y = Canvas.GetTop(duan.thumb) + duan.thumb.Width / 2;
            // Old visuals are cleared first so the host holds only this redraw; a new
            // DrawingVisual is created each call.
            duan.visualHost.ClearVisuals();
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext dc3 = drawingVisual.RenderOpen())
            {
                Pen pen2 = new Pen(duan.Line_Color, 2);
                pen2.Freeze();
                for (int i = 0; i < canvas_maxWidth; i++)
                {
                    // EQ_lvboqi_TYPE returns a pixel offset where negative means boost, because
                    // dBForY negates the dB value to match canvas y growing downward.
                    LinePoint.X = (i); LinePoint.Y = (EQ_lvboqi_TYPE(i,duan))+ canvas_halfHeight;
                    LinePoint2.X = (i + 1); LinePoint2.Y = (EQ_lvboqi_TYPE(i + 1,duan))+ canvas_halfHeight;
                    dc3.DrawLine(pen2, LinePoint, LinePoint2);
                }
            }
            duan.visualHost.AddVisual(drawingVisual);

            //相位图
            {
                duan.visualHost_XiangWei.ClearVisuals();
                DrawingVisual drawingVisual2 = new DrawingVisual();
                using (DrawingContext dc3 = drawingVisual2.RenderOpen())
                {
                    Pen pen2 = new Pen(duan.XiangWei_Color, 2);
                    pen2.Freeze();
                    for (int i = 0; i < canvas_maxWidth; i++)
                    {
                        // The formula returns a phase as a pixel offset; YForDegrees turns it back
                        // into degrees so ReturnXiangWei can fold it into ±180 before converting
                        // to pixels again. The shelf unwrap fields are not reset here and carry
                        // over from the previous call.
                        LinePoint_XiangWei.X = (i); LinePoint_XiangWei.Y = ReturnXiangWei(YForDegrees(EQ_lvboqi_TYPE_XiangWei(i, duan))) + canvas_halfHeight;
                        LinePoint_XiangWei2.X = (i + 1); LinePoint_XiangWei2.Y = ReturnXiangWei(YForDegrees(EQ_lvboqi_TYPE_XiangWei(i + 1, duan))) + canvas_halfHeight;
                        dc3.DrawLine(pen2, LinePoint_XiangWei, LinePoint_XiangWei2);
                    }
                }
                duan.visualHost_XiangWei.AddVisual(drawingVisual2);
            }
        }
        /// <summary>
        /// Recomputes every band's thumb center, then draws the summed gain curve in blue and the
        /// summed phase curve in red, stepping setployline_Pixels columns at a time.
        /// </summary>
        public void setPloyLine_ALL(List<DAP_EQDuan> duans)
        {
           
            // Stored in fields so later setPloyLine calls use the same midline and width.
            canvas_halfHeight = canvas.ActualHeight / 2;
            // Width minus one step keeps the last segment end i + 4 inside the canvas: width 800
            // gives 796, so the last segment runs from 792 to 796.
            canvas_maxWidth = (int)canvas.ActualWidth - setployline_Pixels;
            foreach (DAP_EQDuan duan in duans)
            {
                // All thumb centers must be current before any band is evaluated, because each
                // band's formula reads its own center during the inner loop.
                duan.thumbcenter_X = Canvas.GetLeft(duan.thumb) + duan.thumb.Height / 2;
                duan.thumbcenter_Y = Canvas.GetTop(duan.thumb) + duan.thumb.Width / 2;
            }
            visualHost.ClearVisuals();
            using (DrawingContext dc3 = drawingVisual.RenderOpen())
            {
                Pen pen2 = new Pen(Brushes.Blue, 2);
                pen2.Freeze();
                // Each step evaluates both ends of a segment, so every interior column is computed
                // twice, once as a right end and once as the next left end.
                for (int i = 0; i < canvas_maxWidth;)
                {
                    Y = 0;
                    Y2 = 0;
                    for (int j = 0; j < duans.Count; j++)
                    {
                        // Offsets add because gains in dB of cascaded bands add; bypassed or
                        // unrecognized bands contribute 0.
                        Y += EQ_lvboqi_TYPE(i, duans[j]);
                        Y2 += EQ_lvboqi_TYPE(i + setployline_Pixels, duans[j]);

                    }
                    LinePoint.X = (i); LinePoint.Y = Y + canvas_halfHeight;
                    LinePoint2.X = (i + setployline_Pixels); LinePoint2.Y = Y2 + canvas_halfHeight;
                    dc3.DrawLine(pen2, LinePoint, LinePoint2);
                    // The step is done here instead of in the for header, with the same effect.
                    i = i + setployline_Pixels;
                }
            }
            visualHost.AddVisual(drawingVisual);

            //相位图
            {
                visualHost_XiangWei.ClearVisuals();
                using (DrawingContext dc3 = drawingVisual_XiangWeis.RenderOpen())
                {
                    Pen pen2 = new Pen(Brushes.Red, 2);
                    pen2.Freeze();
                    // Each band keeps its own shelf unwrap reference from one pixel to the next.
                    double[] lowshelf_refs = new double[duans.Count];
                    double[] highshelf_refs = new double[duans.Count];
                    for (int i = 0; i < canvas_maxWidth;)
                    {
                        XiangWeiY = 0;
                        XiangWeiY2 = 0;
                        for (int j = 0; j < duans.Count; j++)
                        {
                            // The shared shelf fields are loaded from this band's slot before
                            // evaluation and saved back after it, so one band's unwrap history is
                            // not mixed with another's while columns advance left to right. A new
                            // array starts every band at 0, meaning no reference.
                            lowshelf_result = lowshelf_refs[j];
                            highshelf_result = highshelf_refs[j];
                            // Each band's phase is folded into ±180 degrees on its own, but the
                            // sum over bands is not folded again, so the red curve can go beyond
                            // ±180 degrees of canvas height.
                            XiangWeiY += ReturnXiangWei(YForDegrees(EQ_lvboqi_TYPE_XiangWei(i, duans[j])));
                            XiangWeiY2 += ReturnXiangWei(YForDegrees(EQ_lvboqi_TYPE_XiangWei(i + setployline_Pixels, duans[j])));
                            lowshelf_refs[j] = lowshelf_result;
                            highshelf_refs[j] = highshelf_result;
                        }
                        // Phase shares the gain plot's midline; a full canvas height spans 360
                        // degrees.
                        LinePoint_XiangWei.X = (i); LinePoint_XiangWei.Y = XiangWeiY + canvas_halfHeight;
                        LinePoint_XiangWei2.X = (i + setployline_Pixels); LinePoint_XiangWei2.Y = XiangWeiY2 + canvas_halfHeight;
                        dc3.DrawLine(pen2, LinePoint_XiangWei, LinePoint_XiangWei2);
                        i = i + setployline_Pixels;
                    }
                }
                visualHost_XiangWei.AddVisual(drawingVisual_XiangWeis);
            }
        }
        /// <summary>
        /// Fills the region between one band's gain curve and a baseline with translucent blue,
        /// sampling every setployline_one_Pixels columns.
        /// </summary>
        public void setPloyLine_one(DAP_EQDuan duan)
        {
            canvas_halfHeight = canvas.ActualHeight / 2;
            // Width − 1 is stored for a later setPloyLine call, while the fill loop below runs to
            // the full ActualWidth.
            canvas_maxWidth = (int)canvas.ActualWidth - 1;

            conllection_one.Clear();
            // Points are taken while i < ActualWidth, so the last sampled column may fall short of
            // the right edge; the closing point added next reaches it.
            for (int i = 0; i < canvas.ActualWidth;)
            {
                LinePoint.X = i; LinePoint.Y = EQ_lvboqi_TYPE(i, duan) + canvas_halfHeight;
                conllection_one.Add(LinePoint);
                i = i + setployline_one_Pixels;
            }
            // Crossover bands close the shape along the bottom edge, so the fill covers everything
            // under the curve. Other bands close along the midline, so only the area between the
            // curve and 0 dB is shaded.
            if (duan.isHPLP)
            {
                conllection_one.Add(new Point(canvas.ActualWidth, canvas.ActualHeight));
                figure.StartPoint = new Point(0, canvas.ActualHeight);
            }
            else
            {
                conllection_one.Add(new Point(canvas.ActualWidth, canvas_halfHeight));
                figure.StartPoint = new Point(0, canvas_halfHeight);
            }

            // drawingVisual_one is re-rendered in place, and the host is cleared first so it does
            // not hold the same visual twice.
            visualHost_one.ClearVisuals();
            using (DrawingContext dc3 = drawingVisual_one.RenderOpen())
            {
                // No pen is passed, so only the fill is drawn; the geometry is filled as if closed
                // from the last point back to StartPoint.
                SolidColorBrush brush = new SolidColorBrush(Colors.Blue);
                brush.Opacity = 0.2;
                brush.Freeze();
                dc3.DrawGeometry(brush, null, pathGeometry);
            }
            visualHost_one.AddVisual(drawingVisual_one);
        }
        /// <summary>
        /// Folds a phase in degrees into ±180 with a single 360 step, then returns it as a pixel
        /// offset: 250 becomes −110, which with a 360-pixel canvas is y = +110. Inputs beyond ±540
        /// stay outside the range after one step.
        /// </summary>
        public double ReturnXiangWei(double XiangWeiY)
        {
            {
                if (XiangWeiY > 180) XiangWeiY = XiangWeiY - 360;
                else if (XiangWeiY < -180) XiangWeiY = XiangWeiY + 360;

                return DegreesForY(XiangWeiY);
            }
        }

        /// <summary>Maps a y-axis coordinate position in pixels to a phase in degrees.</summary>
        public double YForDegrees(double y)
        {
            // With a 360-pixel-tall canvas, y = −90 gives 90 degrees; upward on screen is positive
            // phase.
            return (-y*360) / canvas.ActualHeight;
        }
        /// <summary>
        /// Inverse of YForDegrees: the argument is a phase in degrees, and the whole canvas height
        /// covers 360 of them.
        /// </summary>
        public double DegreesForY(double dB)
        {
            double y;
            y = (-dB*canvas.ActualHeight) / 360;
            return y;
        }
        /// <summary>
        /// Gain in dB to pixel offset, 48 dB per full canvas height, rounded to 0.1 pixel: with
        /// height 480, +6 dB gives −60 (a boost is drawn above the midline).
        /// </summary>
        public double dBForY(double dB)
        {
            double y;
            y = Math.Round((-dB*canvas.ActualHeight / 48), 1);
            return y;
        }
        // EgqraphY => dB
        public double YFordb(double y)
        {
            // For an offset of exactly zero this returns a plain 0. Otherwise the offset becomes
            // dB rounded to 0.1: with height 480, −60 gives +6.0.
            if (-y * 48 / canvas.ActualHeight == 0)
            {
                return 0;
            }
            return Math.Round((-y * 48 / canvas.ActualHeight), 1);
        }
        /// <summary>Maps a frequency to a x-axis coordinate position in pixels.</summary>
        public double HzForX(double HZ)
        {
            // Zero is mapped to the left edge directly because Math.Log10(0) is negative infinity;
            // negative inputs still give NaN.
            if (HZ == 0)
            {
                return 0;
            }
            double x = 0;
            // Three decades span the width: with width 900, 200 Hz gives (2.30103 − 1.30103) × 300
            // = 300 pixels, and 2000 Hz gives 600.
            x= (Math.Log10(HZ) - 1.3010299956639813) * (canvas.ActualWidth/ 3);
            return x;
        }
        /// <summary>
        /// Despite its name this takes a pixel x and returns a frequency in Hz, the inverse of
        /// HzForX: with width 900, x = 300 gives 10^2.30103 ≈ 200 Hz, x = 0 gives about 20 Hz and x
        /// = 900 about 20000 Hz.
        /// </summary>
        public double XForHZ(double X)
        {
            double Hz = 0;
            Hz = Math.Pow(10, (X * 3 / canvas.ActualWidth) + 1.3010299956639813);
            return Hz;
        }
        /// <summary>
        /// Depth-first search of the visual tree for the first element of type T whose Name equals
        /// name, or the first T at all when name is null or empty; returns null when none is found.
        /// </summary>
        public T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            T grandChild = null;
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                // A T whose name does not match is not returned but is still searched below, so a
                // matching descendant inside it can be found.
                if (child is T && (((T)child).Name == name | string.IsNullOrEmpty(name)))
                    return (T)child;
                else
                {
                    grandChild = GetChildObject<T>(child, name);
                    if (grandChild != null)
                        return grandChild;
                }
            }
            return null;
        }
        /// <summary>
        /// Gain of one band at pixel column i, returned as a pixel offset from the midline. Choose
        /// the formula from bypass_Content: "HP" or "LP" bands use the crossover formulas by order,
        /// and any other band uses the Q-based formulas. Every path returns 0, meaning flat, when
        /// the band's bypass box is checked or SelectedIndex is outside 0–10.
        /// </summary>
        public double EQ_lvboqi_TYPE(int i, DAP_EQDuan duan)
        {
            // The thumb's x converted to Hz, which is the band's center frequency; Hz below is the
            // same value.
            double pad_Center_Q_X = XForHZ(duan.thumbcenter_X);
            // Thumb's y measured from the midline and converted to dB: with height 480, a center
            // at y = 180 gives an offset of −60 and a gain of +6 dB.
            double pad_Center_Q = YFordb(duan.thumbcenter_Y - canvas.ActualHeight / 2);
            Hz = XForHZ(duan.thumbcenter_X);
            // Frequency at column i, the same mapping as XForHZ(i).
            f = Math.Pow(10, (1.3010299956639813 + (i * 3 / (double)canvas.ActualWidth)));
            // Ratio of column frequency to band center: 1 exactly at the thumb's column, 10 one
            // third of the width to its right. All formulas below are written in this ratio.
            Omega = f / Hz;
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);

            // The LP and HP branches map the same SelectedIndex values to the same order and
            // family, differing only in which low- or high-pass formula they call.
            if (duan.bypass_Content.Equals("HP") || duan.bypass_Content.Equals("LP"))
            {
                if (duan.bypass_Content.Equals("LP"))
                {
                    if (duan.bypass.IsChecked == true)
                    {
                        return 0;
                    }

                    if (duan.EQ_Type.SelectedIndex == 0)//2 Butterworth
                    {
                        return tongyong_Butterworth_Low(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 1)//2 Bessel
                    {
                        return tongyong_bessel_low(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 2)//2 Linkwtz
                    {
                        return tongyong_lnkwtz_low(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 3)//3 Butterworth
                    {
                        return tongyong_Butterworth_Low(i, 3);
                    }
                    if (duan.EQ_Type.SelectedIndex == 4)//4 Butterworth
                    {
                        return tongyong_Butterworth_Low(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 5)//4 Bessel
                    {
                        return tongyong_bessel_low(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 6)//4 Linkwtz
                    {
                        return tongyong_lnkwtz_low(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 7)//6 Butterworth
                    {
                        return tongyong_Butterworth_Low(i, 6);
                    }
                    if (duan.EQ_Type.SelectedIndex == 8)//8 Butterworth
                    {
                        return tongyong_Butterworth_Low(i, 8);
                    }
                    if (duan.EQ_Type.SelectedIndex == 9)//8 Bessel
                    {
                        return tongyong_bessel_low(i, 8);
                    }
                    if (duan.EQ_Type.SelectedIndex == 10)//8 Linkwtz
                    {
                        return tongyong_lnkwtz_low(i, 8);
                    }
                }
                else
                {
                    if (duan.bypass.IsChecked == true)
                    {
                        return 0;
                    }

                    if (duan.EQ_Type.SelectedIndex == 0)//2 Butterworth
                    {
                        return tongyong_Butterworth_high(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 1)//2 Bessel
                    {
                        return tongyong_bessel_high(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 2)//2 Linkwtz
                    {
                        return tongyong_lnkwtz_high(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 3)//3 Butterworth
                    {
                        return tongyong_Butterworth_high(i, 3);
                    }
                    if (duan.EQ_Type.SelectedIndex == 4)//4 Butterworth
                    {
                        return tongyong_Butterworth_high(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 5)//4 Bessel
                    {
                        return tongyong_bessel_high(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 6)//4 Linkwtz
                    {
                        return tongyong_lnkwtz_high(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 7)//6 Butterworth
                    {
                        return tongyong_Butterworth_high(i, 6);
                    }
                    if (duan.EQ_Type.SelectedIndex == 8)//8 Butterworth
                    {
                        return tongyong_Butterworth_high(i, 8);
                    }
                    if (duan.EQ_Type.SelectedIndex == 9)//8 Bessel
                    {
                        return tongyong_bessel_high(i, 8);
                    }
                    if (duan.EQ_Type.SelectedIndex == 10)//8 Linkwtz
                    {
                        return tongyong_lnkwtz_high(i, 8);
                    }
                }
                // Reached for an index beyond those listed, giving a flat line.
                return 0;
            }
            else
            {
                //只有Q的EQ段
                double thumbCenter_Q = duan.Q.number;
                // thumbCenter_Q is read before the bypass check, so duan.Q must be set even for a
                // bypassed band.
                if (duan.bypass.IsChecked == true)
                {
                    return 0;
                }
                if (duan.EQ_Type.SelectedIndex == 0)//PEAKING
                {
                    return Peaking(i, pad_Center_Q, thumbCenter_Q);
                }
                if (duan.EQ_Type.SelectedIndex == 1)//Low_Shelf
                {
                    return Tone_Low_Shelf(i, pad_Center_Q_X, pad_Center_Q, thumbCenter_Q);
                }
                if (duan.EQ_Type.SelectedIndex == 2)//High_Shelf
                {
                    return Tone_high_Shelf(i, pad_Center_Q_X, pad_Center_Q, thumbCenter_Q);
                }
                // Both all-pass types are flat in gain; only their phase is drawn, by
                // EQ_lvboqi_TYPE_XiangWei.
                if (duan.EQ_Type.SelectedIndex == 3)//ALLPASS1
                {
                    return 0;
                }
                if (duan.EQ_Type.SelectedIndex == 4)//ALLPASS2
                {
                    return 0;
                }
                if (duan.EQ_Type.SelectedIndex == 5)//General_Q_low
                {
                    return General_low(i, pad_Center_Q_X, thumbCenter_Q);
                }
                if (duan.EQ_Type.SelectedIndex == 6)//General_Q_high
                {
                    return General_high(i, pad_Center_Q_X, thumbCenter_Q);
                }
                if (duan.EQ_Type.SelectedIndex == 7)//Butterworth_Low_Shelf
                {
                    return Butterworth_Low_Shelf(i, pad_Center_Q_X);
                }
                if (duan.EQ_Type.SelectedIndex == 8)//Butterworth_High_Shelf
                {
                    return Butterworth_high_Shelf(i, pad_Center_Q_X);
                }
                if (duan.EQ_Type.SelectedIndex == 9)//Bessel_low
                {
                    return bessel_low(i, pad_Center_Q_X);
                }
                if (duan.EQ_Type.SelectedIndex == 10)//Bessel_high
                {
                    return bessel_high(i, pad_Center_Q_X);
                }
                return 0;
            }
        }
        /// <summary>
        /// Phase twin of EQ_lvboqi_TYPE with the same setup, the same Omega fields and the same
        /// dispatch. It returns the phase as a pixel offset (full height = 360 degrees). Bypassed
        /// or unlisted types give 0.
        /// </summary>
        public double EQ_lvboqi_TYPE_XiangWei(int i, DAP_EQDuan duan)
        {
            double pad_Center_Q_X = XForHZ(duan.thumbcenter_X);
            double pad_Center_Q = YFordb(duan.thumbcenter_Y - canvas.ActualHeight / 2);
            Hz = XForHZ(duan.thumbcenter_X);
            f = Math.Pow(10, (1.3010299956639813 + (i * 3 / (double)canvas.ActualWidth)));
            Omega = f / Hz;
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);

            if (duan.bypass_Content.Equals("HP") || duan.bypass_Content.Equals("LP"))
            {
                if (duan.bypass_Content.Equals("LP"))
                {
                    if (duan.bypass.IsChecked == true)
                    {
                        return 0;
                    }

                    if (duan.EQ_Type.SelectedIndex == 0)//2 Butterworth
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 1)//2 Bessel
                    {
                        return tongyong_bessel_low_XiangWei(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 2)//2 Linkwtz
                    {
                        return tongyong_lnkwtz_low_XiangWei(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 3)//3 Butterworth
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 3);
                    }
                    if (duan.EQ_Type.SelectedIndex == 4)//4 Butterworth
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 5)//4 Bessel
                    {
                        return tongyong_bessel_low_XiangWei(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 6)//4 Linkwtz
                    {
                        return tongyong_lnkwtz_low_XiangWei(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 7)//6 Butterworth
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 6);
                    }
                    if (duan.EQ_Type.SelectedIndex == 8)//8 Butterworth
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 8);
                    }
                    if (duan.EQ_Type.SelectedIndex == 9)//8 Bessel
                    {
                        return tongyong_bessel_low_XiangWei(i, 8);
                    }
                    if (duan.EQ_Type.SelectedIndex == 10)//8 Linkwtz
                    {
                        return tongyong_lnkwtz_low_XiangWei(i, 8);
                    }
                }
                else
                {
                    if (duan.bypass.IsChecked == true)
                    {
                        return 0;
                    }

                    if (duan.EQ_Type.SelectedIndex == 0)//2 Butterworth
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 1)//2 Bessel
                    {
                        return tongyong_bessel_high_XiangWei(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 2)//2 Linkwtz
                    {
                        return tongyong_lnkwtz_high_XiangWei(i, 2);
                    }
                    if (duan.EQ_Type.SelectedIndex == 3)//3 Butterworth
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 3);
                    }
                    if (duan.EQ_Type.SelectedIndex == 4)//4 Butterworth
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 5)//4 Bessel
                    {
                        return tongyong_bessel_high_XiangWei(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 6)//4 Linkwtz
                    {
                        return tongyong_lnkwtz_high_XiangWei(i, 4);
                    }
                    if (duan.EQ_Type.SelectedIndex == 7)//6 Butterworth
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 6);
                    }
                    if (duan.EQ_Type.SelectedIndex == 8)//8 Butterworth
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 8);
                    }
                    if (duan.EQ_Type.SelectedIndex == 9)//8 Bessel
                    {
                        return tongyong_bessel_high_XiangWei(i, 8);
                    }
                    if (duan.EQ_Type.SelectedIndex == 10)//8 Linkwtz
                    {
                        return tongyong_lnkwtz_high_XiangWei(i, 8);
                    }
                }
                return 0;
            }
            else
            {
                //只有Q的EQ段
                double thumbCenter_Q = duan.Q.number;
                if (duan.bypass.IsChecked == true)
                {
                    return 0;
                }
                if (duan.EQ_Type.SelectedIndex == 0)//PEAKING
                {
                    return Peaking_XiangWei(i, pad_Center_Q, thumbCenter_Q);
                }
                if (duan.EQ_Type.SelectedIndex == 1)//Low_Shelf
                {
                    return Low_Shelf_XiangWei(i, pad_Center_Q_X, pad_Center_Q, thumbCenter_Q);
                }
                if (duan.EQ_Type.SelectedIndex == 2)//High_Shelf
                {
                    return High_Shelf_XiangWei(i, pad_Center_Q_X, pad_Center_Q, thumbCenter_Q);
                }
                if (duan.EQ_Type.SelectedIndex == 3)//ALLPASS1
                {
                    return ALLPASS1_XiangWei(i);
                }
                if (duan.EQ_Type.SelectedIndex == 4)//ALLPASS2
                {
                    return ALLPASS2_XiangWei(i, thumbCenter_Q);
                }
                if (duan.EQ_Type.SelectedIndex == 5)//General_Q_low
                {
                    return general_low_XiangWei(i, pad_Center_Q, thumbCenter_Q);
                }
                if (duan.EQ_Type.SelectedIndex == 6)//General_Q_high
                {
                    return general_high_XiangWei(i, pad_Center_Q, thumbCenter_Q);
                }
                // Indices 7–10 reuse the second-order Butterworth and Bessel phase formulas. This
                // matches their gain formulas, whose magnitudes equal the second-order versions up
                // to coefficient rounding, for example 1 + Ω⁴ for Butterworth.
                if (duan.EQ_Type.SelectedIndex == 7)//Butterworth_Low_Shelf
                {
                    return tongyong_Butterworth_Low_XiangWei(i,2);
                }
                if (duan.EQ_Type.SelectedIndex == 8)//Butterworth_High_Shelf
                {
                    return tongyong_Butterworth_high_XiangWei(i, 2);
                }
                if (duan.EQ_Type.SelectedIndex == 9)//Bessel_low
                {
                    return tongyong_bessel_low_XiangWei(i, 2);
                }
                if (duan.EQ_Type.SelectedIndex == 10)//Bessel_high
                {
                    return tongyong_bessel_high_XiangWei(i, 2);
                }
                return 0;
            }
        }

        #region 只有Q的EQ段
        //peaking滤波器
        public double Peaking(int i, double thumbCenter_Y, double Q)
        {
            double A;
            // Linear amplitude factor from the gain: 10^(dB/40), the square root of the gain's
            // linear amplitude.
            A = Math.Pow(10, thumbCenter_Y / 40);
            double result;
            // Squared-magnitude ratio of the peaking response. At Ω = 1 the (1 − Ω²) terms vanish
            // and the ratio is A⁴, so 10·log10 gives exactly the thumb's gain (+6 dB thumb → +6 dB
            // at its column). Far from the center both sides approach (1 − Ω²)² and the gain tends
            // to 0 dB.
            result = dBForY(10 * Math.Log10((Math.Pow((1 - Math.Pow(Omega, 2)), 2) + Math.Pow((A * Omega / Q), 2)) / (Math.Pow((1 - Math.Pow(Omega, 2)), 2) + Math.Pow((Omega / (A * Q)), 2))));

            return result;
        }
        //peaking滤波器
        public double Peaking_XiangWei(int i, double thumbCenter_Y, double Q)
        {
            double A;

            A = Math.Pow(10, thumbCenter_Y / 40);
            double result;
            // Written in 1/Ω with atan2 so each term keeps its quadrant. At Ω = 1 both real parts
            // are 0 and both imaginary parts negative, so both angles are −π/2 and the phase at
            // the band center is 0.
            result = (Math.Atan2(-A / (Omega * Q), 1 - 1 / Omega2) - Math.Atan2(-1 / (A * Q * Omega), 1 - 1 / Omega2)) ;
            
            // C# % keeps the sign of the dividend, so degrees end up in (−360, 360) before the
            // single fold into ±180.
            result = result / Math.PI * 180 % 360;
            if (result < -180) result += 360;
            else if (result > 180) result -= 360;


            return DegreesForY(result);
        }
        //全通1阶
        public double ALLPASS1_XiangWei(int i)
        {
            double result;
            // Equal to −2·atan(Ω): 0 at low frequency, −90 degrees at the center (Ω = 1),
            // approaching −180 at high frequency.
            result = (Math.Atan((-Omega / 1)) - Math.Atan(Omega));
            result = result / Math.PI * 180 % 360;
            if (result < -180) result += 360;
            else if (result > 180) result -= 360;
            return DegreesForY(result);
        }
        //全通2阶
        public double ALLPASS2_XiangWei(int i, double Q)
        {
            double result;
            // Plain atan keeps each term within ±90 degrees, so the difference stays within ±180.
            // If Ω is exactly 1 the denominator is 0, the two quotients become +∞ and −∞ for
            // positive Q, and the result is 180 degrees.
            result=(Math.Atan((1 / (Q * Omega)) / (1 - 1 / Omega2)) - Math.Atan((-1 / (Q * Omega)) / (1 - 1 / Omega2)));

            result = result / Math.PI * 180 % 360;
            if (result < -180) result += 360;
            else if (result > 180) result -= 360;

            return DegreesForY(result);
        }

        //Low_Shelf滤波器
        public double Low_Shelf_XiangWei(int i, double thumbCenter_X, double thumbCenter_Y, double EQduan_Q)
        {
            double A, Q;

            A = Math.Pow(10, thumbCenter_Y / 40);
            Q = EQduan_Q;

            // Converts the band's Q setting into the shelf's internal Q with the gain: with Q = 1
            // the first term vanishes and this is 1/√2 ≈ 0.707 at any gain. For a large Q and a
            // large gain the square-root argument turns negative and the result is NaN (at +12 dB,
            // A = 2, this happens for Q > 5).
            double LowShelf_Q = 1 / (Math.Sqrt((A + 1 / A) * (1 / Q - 1) + 2));

            

            // Each atan only covers ±90 degrees, so the phase jumps by π wherever a denominator
            // (A² − AΩ², 1 − AΩ²) crosses zero between columns.
            double Result = Math.Atan((Math.Sqrt(A) / LowShelf_Q) * (A * Omega)/ (Math.Pow(A, 2) - A * Omega2)) - Math.Atan(Math.Sqrt(A) / LowShelf_Q * Omega / (1 - A * Omega2));

            // Jump correction: a change of 0.7 radians or more from the previous column is taken
            // as a wrap and pulled back by π toward zero. This only works when columns arrive in
            // left-to-right order with the reference kept in lowshelf_result.
            if (lowshelf_result != 0)
            {
                if (Math.Abs(lowshelf_result - Result) >= 0.7)
                {
                    if (Result > 0)
                    {
                        Result = Result - Math.PI;
                    }
                    else if (Result < 0)
                    {
                        Result = Math.PI + Result;
                    }
                }
            }
            // The corrected value in radians becomes the reference for the next column.
            lowshelf_result = Result;

            Result = Result / Math.PI * 180 % 360;
            if (Result < -180) Result += 360;
            else if (Result > 180) Result -= 360;

            // Only the sign is used: YForDegrees(dBForY(g)) equals 7.5·g, so result is positive
            // exactly when the shelf gain at this column is a boost. The shelf's internal Q is
            // passed as the Q argument, so it goes through the same Q conversion a second time.
            double result = YForDegrees(Tone_Low_Shelf(i, thumbCenter_X, thumbCenter_Y, LowShelf_Q));
            // At the leftmost column the starting branch is chosen by the gain's sign: a boost
            // with positive phase or a cut with negative phase is moved by 180 degrees, and the
            // reference is reseeded in radians so the following columns continue from that branch.
            if (i == 0)
            {
                if (result > 0)
                {
                    if (Result > 0)
                    {
                        Result -= 180;
                        lowshelf_result = ((Result) * Math.PI) / (180);
                    }
                }
                else if (result < 0)
                {
                    if (Result < 0)
                    {
                        Result += 180;
                        lowshelf_result = ((Result) * Math.PI) / (180);
                    }
                }

            }
            return DegreesForY(Result);
        }
        //High_Shelf滤波器
        public double High_Shelf_XiangWei(int i, double thumbCenter_X, double thumbCenter_Y, double EQduan_Q)
        {
            double A, Q;

            A = Math.Pow(10, thumbCenter_Y / 40);
            Q = EQduan_Q;


            // Same gain-dependent conversion of Q as the low shelf: Q = 1 gives about 0.707 for
            // any gain.
            double HighShelf_Q = 1 / (Math.Sqrt((A + 1 / A) * (1 / Q - 1) + 2));

            // Same atan difference idea as the low shelf with the roles mirrored. Jumps of π occur
            // where 1 − AΩ² or A − Ω² changes sign.
            double Result = Math.Atan(Math.Sqrt(A) / HighShelf_Q * Omega / (1 - A * Omega2)) - Math.Atan(Math.Sqrt(A) / HighShelf_Q * Omega / (A - Omega2));
            
            if (highshelf_result != 0)
            {
                if (Math.Abs(highshelf_result - Result) >= 0.7)
                {
                    if (Result > 0)
                    {
                        Result = Result - Math.PI;
                    }
                    else if (Result < 0)
                    {
                        Result = Math.PI + Result;
                    }
                }
            }
            highshelf_result = Result;
            // Unlike the low shelf, the degrees are left in (−360, 360) here with no ±180 fold;
            // ReturnXiangWei folds them later when the curve is drawn.
            Result = Result / Math.PI * 180 % 360;

            // The boost/cut sign at column 0 is taken from the low-shelf gain formula. At the
            // leftmost column that gain is near its full boost or cut while the high shelf is near
            // 0 dB, but both share the sign of the thumb's gain.
            double result = YForDegrees(Tone_Low_Shelf(i, thumbCenter_X, thumbCenter_Y, HighShelf_Q));
            // Leftmost column: a boost with negative phase gets +180 and a cut with positive phase
            // gets −180, the opposite of the low-shelf rule, and the reference is reseeded in
            // radians.
            if (i == 0)
            {
                if (result > 0)
                {
                    if (Result < 0)
                    {
                        Result += 180;
                        highshelf_result = ((Result) * Math.PI) / (180);
                    }
                }
                else if (result < 0)
                {
                    if (Result > 0)
                    {
                        Result = Result - 180;
                        highshelf_result = ((Result) * Math.PI) / (180);

                    }
                }
            }
            return DegreesForY(Result);
        }




        public double general_low_XiangWei(int i, double thumbCenter_Y, double EQduan_Q)
        {
            double Q;
            Q = EQduan_Q;

            // Second-order low-pass phase with the band's Q: −90 degrees at Ω = 1, tending to 0
            // below and −180 above for positive Q. thumbCenter_Y is not used.
            double result=-1 * Math.Atan2((Omega / Q),(1 - Omega2)) ;

            return Return180L(result, 2, i);
        }
        public double general_high_XiangWei(int i, double thumbCenter_Y, double EQduan_Q)
        {
            double A, Q;
            A = Math.Pow(10, thumbCenter_Y / 40);
            Q = EQduan_Q;
            // The band's Q is converted with the gain the same way as for the shelves, although
            // the gain formula General_high uses Q directly. At 0 dB, A = 1 and this is √(Q/2),
            // for example Q = 2 gives 1.
            double FAQ = 1 / (Math.Sqrt((A + 1 / A) * (1 / Q - 1) + 2));
            // Positive imaginary part keeps atan2 in (0, 180) degrees: +90 at Ω = 1, tending to
            // +180 at low frequency and 0 at high frequency.
            double result = Math.Atan2((1 / (Omega * FAQ)), (1 - 1 / Omega2) );

            return Return180H ( result,2,i);
        }

        //Bessel滤波器
        public double bessel_low(int i, double thumbCenter_X)
        {
            double Bessel_low;

            // thumbCenter_X here is the center frequency in Hz, passed in by EQ_lvboqi_TYPE, so
            // the quotient is Ω again. The denominator is Ω⁴ + Ω² + 1, which at Ω = 1 gives
            // −10·log10(3) ≈ −4.77 dB.
            Bessel_low = (Math.Pow((Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth)) / thumbCenter_X), 4) + Math.Pow((Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth)) / thumbCenter_X), 2) + 1);

            return dBForY(-10 * Math.Log10(Bessel_low));
        }
        public double bessel_high(int i, double thumbCenter_X)
        {
            double Bessel_high;
            // Same polynomial in 1/Ω, giving a high-pass with the same −4.77 dB at the center
            // frequency.
            Bessel_high = (Math.Pow((thumbCenter_X / Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth))), 4) + Math.Pow((thumbCenter_X / Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth))), 2) + 1);

            return dBForY(-10 * Math.Log10(Bessel_high));
        }

        //此处为通用型滤波器
        public double General_low(int i, double thumbCenter_X, double Q)
        {
            double General_low;

            // (1 − Ω²)² + Ω²/Q² at Ω = 1 leaves 1/Q², so the gain at the center is 20·log10(Q): Q
            // = 2 gives a bump of about +6 dB and Q = 0.707 a dip of about −3 dB.
            General_low = Math.Pow(1 - Math.Pow((Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth)) / thumbCenter_X), 2), 2) +
                Math.Pow((Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth)) / thumbCenter_X), 2) / Math.Pow(Q, 2);
            return dBForY(-10 * Math.Log10(General_low));
        }

        public double General_high(int i, double thumbCenter_X, double Q)
        {
            double General_high;

            double tempa = thumbCenter_X;

            double tempb = Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth));

            double tempc = tempb / tempa;

            // Mirror of General_low in 1/Ω with the same 20·log10(Q) value at the center column.
            General_high = Math.Pow(1 - Math.Pow(1 / tempc, 2), 2) +
                Math.Pow(1 / (tempc * Q), 2);
            return dBForY(-10 * Math.Log10(General_high));
        }

        public double Tone_Low_Shelf(int i, double thumbCenter_X, double thumbCenter_Y, double EQduan_Q)
        {
            double Tone_Low_Shelf;

            double tempa = thumbCenter_X;
            double tempb = Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth));
            double tempc = tempb / tempa;

            double tempd;
            tempd = Math.Pow(10, thumbCenter_Y / 40);
            double tempe = EQduan_Q;

            double qi;
            // Gain-dependent shelf Q, the same conversion used by the shelf phase formulas.
            qi = 1 / (Math.Sqrt((tempd + 1 / tempd) * (1 / tempe - 1) + 2));




            // Squared-magnitude ratio of the low shelf. At Ω → 0 it tends to A⁴, the full thumb
            // gain. At Ω → ∞ it tends to 1, i.e. 0 dB. At Ω = 1 it reduces to A², half the gain in
            // dB: a +6 dB thumb gives +3 dB at its own column.
            Tone_Low_Shelf = (Math.Pow(tempd - Math.Pow(tempc, 2), 2) + tempd * Math.Pow((tempc / qi), 2)) /
                (Math.Pow(1 / tempd - Math.Pow(tempc, 2), 2) +
                Math.Pow((tempc / qi), 2) / tempd);
            return dBForY(10 * Math.Log10(Tone_Low_Shelf));
        }

        public double Tone_high_Shelf(int i, double thumbCenter_X, double thumbCenter_Y, double EQduan_Q)
        {
            double Tone_high_Shelf;

            double tempa = thumbCenter_X;
            double tempb = Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth));
            double tempc = tempb / tempa;

            double tempd;
            tempd = Math.Pow(10, thumbCenter_Y / 40);
            double tempe = EQduan_Q;

            double qi;
            qi = 1 / (Math.Sqrt((tempd + 1 / tempd) * (1 / tempe - 1) + 2));


            // Mirror of the low shelf: 0 dB at low frequency, the full thumb gain at high
            // frequency, and half the gain in dB at Ω = 1.
            Tone_high_Shelf = (Math.Pow(1 - (tempd * Math.Pow(tempc, 2)), 2) + tempd * Math.Pow((tempc / qi), 2)) /
                (Math.Pow(1 - Math.Pow(tempc, 2) / tempd, 2) +
                Math.Pow((tempc / qi), 2) / tempd);

            return dBForY(10 * Math.Log10(Tone_high_Shelf));
        }
        //Butterworth_Low滤波器
        public double Butterworth_Low_Shelf(int i, double thumbCenter_X)
        {
            // 20·log10(1/√(1 + Ω⁴)) is −10·log10(1 + Ω⁴): 0 dB far below the center and about
            // −3.01 dB at Ω = 1, falling 12 dB per octave above.
            return dBForY(Math.Log10(1 / Math.Sqrt(1 + Math.Pow((Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth)) / thumbCenter_X), 4))) * 20);
        }

        //Butterworth_high滤波器
        public double Butterworth_high_Shelf(int i, double thumbCenter_X)
        {
            // Same curve with Ω replaced by 1/Ω, so it rises toward 0 dB above the center and is
            // about −3.01 dB at Ω = 1.
            return dBForY(Math.Log10(1 / Math.Sqrt(1 + Math.Pow((thumbCenter_X / Math.Pow(10, 1.3010299956639813 + ((double)i * 3 / canvas.ActualWidth))), 4))) * 20);
        }
        #endregion

        #region 1.14通用型滤波器试运行
        /// <summary>
        /// Low-pass gain of a given order as −10·log10(real² + imaginary²) of its denominator
        /// polynomial in Ω, using the Omega power fields. For every supported order (2, 3, 4, 6, 8)
        /// the value at Ω = 1 is close to −3 dB; any other order gives 0.
        /// </summary>
        public double tongyong_Butterworth_Low(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                // Order 2: (1 − Ω²)² + (1.414Ω)² ≈ 1 + Ω⁴, so at Ω = 1 the sum is 1.999 and the
                // gain is about −3.01 dB.
                return dBForY(-10 * Math.Log10(Math.Pow((Omega2 * -1 + 1), 2) + Math.Pow((Omega * 1.414),2)));
            }
            else if (jieshu == 3)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega2 * -2 + 1), 2) + Math.Pow((Omega3 * -1 + Omega * 2),2)));
            }
            else if (jieshu == 4)
            {
                // Order 4 at Ω = 1: the imaginary part cancels and the real part is 2 − 3.414 =
                // −1.414, so the sum is again about 2, giving −3 dB.
                return dBForY(-10 * Math.Log10(Math.Pow((Omega4 - 3.414 * Omega2 + 1), 2) + Math.Pow((Omega3 * -2.613 + Omega * 2.613),2)));
            }
            else if (jieshu == 6)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega6 * -1 + 7.46 * Omega4 - 7.46 * Omega2 + 1), 2) + Math.Pow((Omega5 * 3.86 - Omega3 * 9.14 + Omega * 3.86),2)));
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega8 - 13.14 * Omega6 + 25.69 * Omega4 - 13.14 * Omega2 + 1),2) + Math.Pow((Omega7 * -5.126 + Omega5 * 21.85 - Omega3 * 21.85 + Omega * 5.126),2)));
            }

            return 0;
        }
        /// <summary>
        /// Phase of the same low-pass polynomials as −atan2(imaginary, real), then converted to a
        /// pixel offset by Return180L. Orders outside 2, 3, 4, 6, 8 give 0.
        /// </summary>
        public double tongyong_Butterworth_Low_XiangWei(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                double result;
                double Imag;
                double dreal;
                Imag = 1.414 * Omega;
                dreal = 1 - Omega2;
                // Order 2 at Ω = 1: the real part is 0 and the imaginary part 1.414, so atan2
                // gives π/2 and the phase is −90 degrees.
                result = -1 * Math.Atan2(Imag, dreal);
                return Return180L(result, jieshu, i);
            }
            else if (jieshu == 3)
            {
                double result;
                double Imag;
                double dreal;
                Imag = Omega3 * -1 + Omega * 2;
                dreal = Omega2 * -2 + 1;
                result =-1 * Math.Atan2(Imag, dreal);
                return Return180L(result, jieshu, i);
            }
            else if (jieshu == 4)
            {
                double result;
                double Imag;
                double dreal;
                Imag = Omega * 2.613 - Omega3 * 2.613;
                dreal = 1 - 3.414 * Omega2 + Omega4;
                // Order 4 at Ω = 1: the imaginary part is exactly 0 and the real part −1.414, so
                // atan2 returns π and the phase is −180 degrees.
                result =-1 * Math.Atan2(Imag, dreal);
                return Return180L(result, jieshu, i);
            }
            else if (jieshu == 6)
            {
                double result;
                double Imag;
                double dreal;
                Imag = Omega * 3.864 - Omega3 * 9.142 + Omega5 * 3.864;
                dreal = 1 - 7.464 * Omega2 + 7.464 * Omega4 - Omega6;
                result = Math.Atan2(Imag, dreal) * -1;
                return  Return180L(result, jieshu, i);
            }
            else if (jieshu == 8)
            {
                double result;
                double Imag;
                double dreal;
                Imag = Omega7 * -5.126 + Omega5 * 21.85 - Omega3 * 21.85 + Omega * 5.126;
                dreal = Omega8 - 13.14 * Omega6 + 25.69 * Omega4 - 13.14 * Omega2 + 1;
                result =-1 * Math.Atan2(Imag, dreal);
                return Return180L(result, jieshu, i);
            }
            
            return 0;
        }
        /// <summary>
        /// High-pass counterpart of tongyong_Butterworth_Low with every Ω replaced by 1/Ω, giving
        /// about −3 dB at Ω = 1 for each supported order and 0 for any other order.
        /// </summary>
        public double tongyong_Butterworth_high(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                // Order 2: 0 dB well above the center, falling about 12 dB per octave below it.
                return dBForY(-10 * Math.Log10(Math.Pow(1 / Omega2 * -1 + 1,2) + Math.Pow((1.414 / Omega),2)));
            }
            else if (jieshu == 3)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega2 * -2 + 1),2) + Math.Pow((1 / Omega3 * -1 + 1 / Omega * 2),2)));

            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega4 - 3.414 / Omega2 + 1),2) + Math.Pow((1 / Omega3 * -2.613 + 1 / Omega * 2.613),2)));
            }
            else if (jieshu == 6)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega6 * -1 + 7.46 / Omega4 - 7.46 / Omega2 + 1),2) + Math.Pow((1 / Omega5 * 3.86 - 1 / Omega3 * 9.14 + 1 / Omega * 3.864),2)));
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega8 - 13.14 / Omega6 + 25.69 / Omega4 - 13.14 / Omega2 + 1),2) +
                    Math.Pow((1 / Omega7 * -5.126 + 1 / Omega5 * 21.85 - 1 / Omega3 * 21.85 + 1 / Omega * 5.126),2)));
            }

            return 0;
        }
        /// <summary>
        /// High-pass phase. Orders 2, 4 and 6 negate atan2 while orders 3 and 8 use it unnegated,
        /// so the sign of the curve differs between orders.
        /// </summary>
        public double tongyong_Butterworth_high_XiangWei(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                double result;
                double Imag;
                double dreal;
                dreal = 1 - (1 / Omega2);
                Imag = -1.414 / Omega;
                // Order 2 at Ω = 1: the real part is 0 and the imaginary part −1.414, so atan2
                // gives −π/2 and the phase is +90 degrees.
                result = 0 - Math.Atan2(Imag, dreal);
                return Return180H(result, jieshu, i);
            }
            else if (jieshu == 3)
            {
                double result;
                double Imag;
                double dreal;
                dreal = 1 / Omega2 * -2 + 1;
                Imag = 1 / Omega * 2 - 1 / Omega3;
                // Order 3 at Ω = 1: real −1, imaginary 1, so atan2 gives 3π/4, i.e. 135 degrees.
                result = Math.Atan2(Imag, dreal);
                return Return180H(result, jieshu, i);
            }
            else if (jieshu == 4)
            {
                double result;
                double Imag;
                double dreal;
                dreal = 1 - 3.414 / Omega2 + (1 / Omega4);
                Imag = 2.613 / Omega * -1 + 2.613 / Omega3;
                result = 0 - Math.Atan2(Imag, dreal);
                return Return180H(result, jieshu, i);
            }
            else if (jieshu == 6)
            {
                double result;
                double Imag;
                double dreal;
                dreal = 1 - 7.464 / Omega2 + 7.464 / Omega4 - 1 / Omega6;
                Imag = 3.864 / Omega * -1 + 9.142 / Omega3 - 3.864 / Omega5;
                result = 0 - Math.Atan2(Imag, dreal);
                return Return180H(result, jieshu, i);
            }
            else if (jieshu == 8)
            {
                double result;
                double Imag;
                double dreal;
                dreal = 1 / Omega8 - 13.14 / Omega6 + 25.69 / Omega4 - 13.14 / Omega2 + 1;
                Imag = 1 / Omega7 * -5.126 + 1 / Omega5 * 21.85 - 1 / Omega3 * 21.85 + 1 / Omega * 5.126;
                result = Math.Atan2(Imag, dreal);

                return Return180H(result, jieshu, i); 
            }
            return 0;
        }
        /// <summary>
        /// Bessel low-pass gain for orders 2, 4 and 8 in the same real/imaginary form. Any other
        /// order, including 3 and 6, gives 0.
        /// </summary>
        public double tongyong_bessel_low(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                // Order 2: 1.732² ≈ 3, so at Ω = 1 the sum is 3 and the gain is about −4.77 dB,
                // matching bessel_low.
                return dBForY(-10 * Math.Log10(Math.Pow((Omega2 * -1 + 1),2) + Math.Pow((Omega * 1.732),2)));

            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega4 - 4.392 * Omega2 + 1),2) + Math.Pow((Omega3 * -3.124 + Omega * 3.201),2)));
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega8 - 16.7 * Omega6 + 36.51 * Omega4 - 17.61 * Omega2 + 1),2) +Math.Pow( (Omega7 * -5.861 + Omega5 * 29.9 - Omega3 * 30.9 + Omega * 6.143),2)));
            }

            return 0;
        }
        /// <summary>
        /// Bessel low-pass phase for orders 2, 4 and 8, each as −atan2 passed through Return180L.
        /// Order 2 gives −90 degrees at Ω = 1.
        /// </summary>
        public double tongyong_bessel_low_XiangWei(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                double result;
                double Imag;
                double dreal;
                Imag = Omega * 1.732;
                dreal = 1 - Omega2;
                result = 0 - Math.Atan2(Imag, dreal);
                return Return180L(result, jieshu, i);

            }
            else if (jieshu == 4)
            {
                double result;
                double Imag;
                double dreal;
                Imag = Omega3 * -3.124 + Omega * 3.201;
                dreal = Omega4 - 4.392 * Omega2 + 1;
                result = 0 - Math.Atan2(Imag, dreal);
                return Return180L(result, jieshu, i);
            }
            else if (jieshu == 8)
            {
                double result;
                double Imag;
                double dreal;
                Imag = Omega7 * -5.861 + Omega5 * 29.9 - Omega3 * 30.9 + Omega * 6.143;
                dreal = Omega8 - 16.7 * Omega6 + 36.51 * Omega4 - 17.61 * Omega2 + 1;
                result = 0 - Math.Atan2(Imag, dreal);
                return Return180L(result, jieshu, i);
            }
            return 0;
        }
        /// <summary>
        /// Bessel high-pass gain in 1/Ω. At order 4 the two odd coefficients appear in the opposite
        /// positions from the low-pass version.
        /// </summary>
        public double tongyong_bessel_high(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((-1 / Omega2 + 1),2) + Math.Pow((1.732 / Omega),2)));
            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega4 - 4.392 / Omega2 + 1),2) + Math.Pow((1 / Omega3 * -3.201 + 1 / Omega * 3.124),2)));
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega8 - 16.7 / Omega6 + 36.51 / Omega4 - 17.61 / Omega2 + 1),2) +
                    Math.Pow((1 / Omega7 * -5.861 + 1 / Omega5 * 29.9 - 1 / Omega3 * 30.9 + 1 / Omega * 6.143),2)));
            }


            return 0;
        }
        /// <summary>
        /// Bessel high-pass phase. Order 2 negates atan2 while orders 4 and 8 do not. Order 2 gives
        /// +90 degrees at Ω = 1.
        /// </summary>
        public double tongyong_bessel_high_XiangWei(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                double result;
                double Imag;
                double dreal;
                Imag = -1.732 / Omega;
                dreal = 1 - 1 / (Omega2);
                result = 0 - Math.Atan2(Imag, dreal);
                return Return180H(result, jieshu, i);
            }
            else if (jieshu == 4)
            {
                double result;
                double Imag;
                double dreal;
                Imag = 1 / Omega3 * -3.201 + 1 / Omega * 3.124;
                dreal = 1 / Omega4 - 4.392 / Omega2 + 1;
                result = Math.Atan2(Imag, dreal);
                return Return180H(result, jieshu, i);
            }
            else if (jieshu == 8)
            {
                double result;
                double Imag;
                double dreal;
                Imag = 1 / Omega7 * -5.861 + 1 / Omega5 * 29.9 - 1 / Omega3 * 30.9 + 1 / Omega * 6.143;
                dreal = 1 / Omega8 - 16.7 / Omega6 + 36.51 / Omega4 - 17.61 / Omega2 + 1;
                result = Math.Atan2(Imag, dreal);
                return Return180H(result, jieshu, i);
            }
            return 0;
        }


        /// <summary>
        /// Gain of orders 2, 4 and 8 as −20·log10 of a lower-order denominator's squared magnitude,
        /// i.e. twice the dB of that lower-order curve, so each gives about −6 dB at Ω = 1.
        /// </summary>
        public double tongyong_lnkwtz_low(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                // Order 2: −20·log10(1 + Ω²) is −6.02 dB at Ω = 1.
                return dBForY(-20 * Math.Log10((1 + Omega2)));
            }
            else if (jieshu == 4)
            {
                return dBForY(-20 * Math.Log10((Math.Pow((Omega2 * -1 + 1),2) + Math.Pow((Omega * 1.414),2))));
            }
            else if (jieshu == 8)
            {
                return dBForY(-20 * Math.Log10((Math.Pow((Omega4 - 3.414 * Omega2 + 1),2) + Math.Pow((Omega3 * -2.613 + Omega * 2.613),2))));
            }

            return 0;
        }
        /// <summary>
        /// Phase from the same lower-order polynomial as the gain. Return180L_lnkwtz doubles it, as
        /// the squared magnitude doubles the dB.
        /// </summary>
        public double tongyong_lnkwtz_low_XiangWei(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                double result;
                double Imag;
                double dreal;
                Imag = Omega;
                dreal = 1;
                result = -1 * Math.Atan2(Imag, dreal);
                // Order 2: −atan(Ω) doubled is −90 degrees at Ω = 1.
                return Return180L_lnkwtz(result, jieshu, i);
            }
            else if (jieshu == 4)
            {
                double result;
                double Imag;
                double dreal;
                Imag =  1.414 * Omega;
                dreal = 1 - Omega2;
                result = -1 * Math.Atan2(Imag, dreal);
                return Return180L_lnkwtz(result, jieshu, i);
            }
            else if (jieshu == 8)
            {
                double result;
                double Imag;
                double dreal;
                Imag = Omega * 2.613 - Omega3 * 2.613;
                dreal = 1 - 3.414 * Omega2 + Omega4;
                result = -1 * Math.Atan2(Imag, dreal);
                return Return180L_lnkwtz(result, jieshu, i);
            }
            return 0;
        }
        /// <summary>
        /// High-pass version with 1/Ω, again about −6 dB at Ω = 1 for each supported order and 0
        /// otherwise.
        /// </summary>
        public double tongyong_lnkwtz_high(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                return dBForY(-20 * Math.Log10((1 + (1 / Omega2))));
            }
            else if (jieshu == 4)
            {
                return dBForY(-20 * Math.Log10((Math.Pow((1 / Omega2 * -1 + 1),2) + Math.Pow((1.414 / Omega),2))));
            }
            else if (jieshu == 8)
            {
                return dBForY(-20 * Math.Log10((Math.Pow((1 / Omega4 - 3.414 / Omega2 + 1),2) + Math.Pow((1 / Omega3 * -2.613 + 1 / Omega * 2.613),2))));
            }
            return 0;
        }
        /// <summary>
        /// High-pass phase of the lower-order polynomial in 1/Ω, doubled by Return180H_lnkwtz.
        /// Order 2 gives +90 degrees at Ω = 1.
        /// </summary>
        public double tongyong_lnkwtz_high_XiangWei(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                double result;
                double Imag;
                double dreal;
                Imag = 1 / Omega *-1;
                dreal = 1;
                result = 0 - Math.Atan2(Imag, dreal);
                return Return180H_lnkwtz(result, jieshu, i);
            }
            else if (jieshu == 4)
            {
                double result;
                double Imag;
                double dreal;
                Imag =  1.414 / Omega * -1;
                dreal = 1 - 1 / Omega2;
                result = 0 - Math.Atan2(Imag, dreal);
                return Return180H_lnkwtz(result, jieshu, i);
            }
            else if (jieshu == 8)
            {
                double result;
                double Imag;
                double dreal;
                Imag = 2.613 / Omega * -1 + 2.613 / Omega3;
                dreal = 1 - 3.414 / Omega2 + 1 / Omega4;
                result = 0 - Math.Atan2(Imag, dreal);
                return Return180H_lnkwtz(result, jieshu, i);
            }
            return 0;
        }
        #endregion

        //取相位值
        public double Return180L(double result,int jieshu,int i)
        {
            // Radians to degrees and then to a pixel offset. The atan2 input is already within ±π,
            // so % 360 leaves it unchanged. jieshu and i are not used, and Return180H below works
            // identically.
            result = result / Math.PI * 180 % 360;
            return DegreesForY(result);
        }
        public double Return180H(double result,int jieshu,int i)
        {
            result = result / Math.PI * 180 % 360;
            return DegreesForY(result);
        }
        public double Return180L_lnkwtz(double result, int jieshu, int i)
        {
            // % binds before *2, so the phase in degrees is doubled after the modulo and then
            // folded once: order 4 at Ω = 1 gives −180 (unchanged), and order 8 gives −360, which
            // folds to 0.
            result = result / Math.PI * 180 % 360*2;
            if (result < -180) result += 360;
            else if (result > 180) result -= 360;
            return DegreesForY(result);
        }
        public double Return180H_lnkwtz(double result, int jieshu, int i)
        {
            result = result / Math.PI * 180 % 360*2;

            if (result < -180) result += 360;
            else if (result > 180) result -= 360;
            return DegreesForY(result);
        }
    }
}
