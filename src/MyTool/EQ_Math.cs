/*
 * Computes and draws the response of a chain of EQ bands from analog transfer functions evaluated
 * along a log frequency axis. Each band is held as canvas coordinates in EQDuan_Data; response
 * turns the band's X into a centre frequency and its Y into a gain. It treats the first band as a
 * high-pass, the last as a low-pass and the rest by type. setPloyLine2 and setPloyLine_one2 sample
 * the canvas width into point lists, and ChangePolyline and ChangePloy_one copy those lists into
 * the shared polylines and path, so each compute step must run before its apply step.
 * canvas_ActualWidth and canvas_ActualHeight must be set first, since every conversion divides by
 * them.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// 一个EQ段在画布上的数据：EQduan_Hz为频率的X坐标，EQduan_Boost为增益相对中线的Y坐标（向下为正），
    /// EQduan_type为类型序号（负数表示旁路，由页面解码），*_value为设备上报的原始值
    /// </summary>
    public class EQDuan_Data
    {
        public double EQduan_Hz;
        public double EQduan_Boost;
        /// <summary>
        /// Starts at 1 so a band whose Q is never set still has a finite, nonzero bandwidth.
        /// </summary>
        public double EQduan_Q = 1;
        public int EQduan_type;
        public double EQduan_Hz_value;
        public double EQduan_Boost_value;
        public bool bypass;
    }

    /// <summary>
    /// 多段EQ（第一段高通、最后一段低通，中间为均衡段）的幅频、相频曲线计算与绘制。
    /// X轴从20Hz起3个十倍频程占满宽度，Y轴±24dB（相位±180°）占满高度，中线为0。
    /// </summary>
    public class EQ_Math
    {
        public double canvas_ActualHeight;
        public double canvas_ActualWidth;
        public EQDuan_Data[] EQ_duan_list;
        public List<My_EQ> My_EQs = new List<My_EQ>();
        /// <summary>
        /// 通道旁路：曲线为直线
        /// </summary>
        public bool CH_bypass;
        public Color LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
        /// <summary>
        /// 所有段合成的幅频曲线
        /// </summary>
        public Polyline polyline = new Polyline { StrokeThickness = 2, IsHitTestVisible = false };
        /// <summary>
        /// 所有段合成的相频曲线
        /// </summary>
        public Polyline polyline_XiangWei = new Polyline { StrokeThickness = 2, IsHitTestVisible = false };
        /// <summary>
        /// 当前段的幅频曲线填充区域
        /// </summary>
        public Path path = new Path { IsHitTestVisible = false };

        /// <summary>
        /// Curves are sampled every 4 pixels across the width; a 600 wide canvas gives 151 points,
        /// from x 0 to 600.
        /// </summary>
        private const int step = 4;
        private readonly List<Point> linePoints = new List<Point>();
        private readonly List<Point> phasePoints = new List<Point>();
        /// <summary>
        /// Working lists reused by each compute call; the apply calls copy them, so a later compute
        /// does not change the curves on screen.
        /// </summary>
        private readonly List<Point> onePoints = new List<Point>();

        // 贝塞尔（-3dB归一）二阶节的频率系数与Q值：2阶、4阶、8阶
        private static readonly double[][] bessel2 = { new[] { 1.2736, 0.5773 } };
        private static readonly double[][] bessel4 = { new[] { 1.4192, 0.5219 }, new[] { 1.5912, 0.8055 } };
        private static readonly double[][] bessel8 = { new[] { 1.7837, 0.5060 }, new[] { 1.8376, 0.5606 }, new[] { 1.9591, 0.7111 }, new[] { 2.1953, 1.2257 } };

        public EQ_Math(int duanNum)
        {
            // Every slot gets an empty band, so no entry is null and response can read any index
            // below duanNum.
            EQ_duan_list = new EQDuan_Data[duanNum];
            for (int i = 0; i < duanNum; i++)
            {
                EQ_duan_list[i] = new EQDuan_Data();
            }
        }

        #region 坐标换算

        /// <summary>
        /// 增益(dB)转相对中线的Y坐标
        /// </summary>
        public double dBForY(double dB)
        {
            // The full height spans 48 dB: on a 240 high canvas 1 dB is 5 pixels, so +6 dB gives
            // -30, above the midline.
            return Math.Round(-dB * canvas_ActualHeight / 48, 1);
        }

        /// <summary>
        /// 相对中线的Y坐标转增益(dB)
        /// </summary>
        public double YFordb(double y)
        {
            double dB = Math.Round(-y * 48 / canvas_ActualHeight, 1);
            // Rounding can yield -0, which the comparison turns into plain 0.
            return dB == 0 ? 0 : dB;
        }

        /// <summary>
        /// 频率转X坐标（20Hz为0，20kHz为宽度）
        /// </summary>
        public double HzForX(double hz)
        {
            // Zero or negative frequencies have no logarithm, so they are pinned to the left edge.
            if (hz <= 0)
            {
                return 0;
            }
            // Each decade takes a third of the width: on a 600 wide canvas, 200 Hz lands at 200
            // and 2 kHz at 400.
            return (Math.Log10(hz) - Math.Log10(20)) * (canvas_ActualWidth / 3);
        }

        /// <summary>
        /// X坐标转频率
        /// </summary>
        public double XForHZ(double x)
        {
            return Math.Pow(10, x * 3 / canvas_ActualWidth + Math.Log10(20));
        }

        #endregion

        #region 滤波器响应

        private static Complex lowPass2(Complex s, double w, double q)
        {
            // s is divided by the corner w, so with w 1 the section's corner is where s reaches j.
            Complex sw = s / w;
            return 1 / (sw * sw + sw / q + 1);
        }

        private static Complex highPass2(Complex s, double w, double q)
        {
            Complex sw = s / w;
            return sw * sw / (sw * sw + sw / q + 1);
        }

        /// <summary>
        /// 巴特沃斯n阶（s已按截止频率归一）
        /// </summary>
        private static Complex butterworth(Complex s, int n, bool high)
        {
            Complex h = Complex.One;
            for (int k = 1; k <= n / 2; k++)
            {
                // Each section's Q comes from the Butterworth pole angles: order 2 gives one
                // section with Q 0.707, and order 4 gives sections with Q 1.307 and 0.541.
                double q = 1 / (2 * Math.Sin((2 * k - 1) * Math.PI / (2 * n)));
                h *= high ? highPass2(s, 1, q) : lowPass2(s, 1, q);
            }
            // An odd order adds a first-order stage, so order 3 is one section with Q 1 times a
            // first-order stage.
            if (n % 2 == 1)
            {
                h *= high ? s / (s + 1) : 1 / (s + 1);
            }
            return h;
        }

        private static Complex bessel(Complex s, double[][] sections, bool high)
        {
            Complex h = Complex.One;
            foreach (double[] sec in sections)
            {
                // For the low-pass, each section's corner is scaled by its coefficient; the
                // high-pass uses the reciprocal, which mirrors the low-pass about the cutoff.
                h *= high ? highPass2(s, 1 / sec[0], sec[1]) : lowPass2(s, sec[0], sec[1]);
            }
            return h;
        }

        /// <summary>
        /// 高低通类型：BW-12、BE-12、LR-12、BW-18、BW-24、BE-24、LR-24、BW-36、BW-48、BE-48、LR-48
        /// </summary>
        private static Complex crossover(int type, Complex s, bool high)
        {
            switch (type)
            {
                case 0: return butterworth(s, 2, high);
                case 1: return bessel(s, bessel2, high);
                // The LR types are a Butterworth of half the order, squared. For example, LR-24 is
                // BW-12 times itself, which puts -6 dB at the cutoff.
                case 2: return Complex.Pow(butterworth(s, 1, high), 2);
                case 3: return butterworth(s, 3, high);
                case 4: return butterworth(s, 4, high);
                case 5: return bessel(s, bessel4, high);
                case 6: return Complex.Pow(butterworth(s, 2, high), 2);
                case 7: return butterworth(s, 6, high);
                case 8: return butterworth(s, 8, high);
                case 9: return bessel(s, bessel8, high);
                case 10: return Complex.Pow(butterworth(s, 4, high), 2);
            }
            // An unknown type passes the signal unchanged.
            return Complex.One;
        }

        private bool isBypass(int i)
        {
            // A channel bypass or a negative type bypasses the band before any per-band flag is
            // read.
            if (CH_bypass || EQ_duan_list[i].EQduan_type < 0)
            {
                return true;
            }
            // When a My_EQ exists for this index, its bypass_IsChecked overrides the stored bypass
            // flag.
            if (i < My_EQs.Count && My_EQs[i] != null)
            {
                return My_EQs[i].bypass_IsChecked;
            }
            return EQ_duan_list[i].bypass;
        }

        /// <summary>
        /// 第i段在频率f处的复数响应
        /// </summary>
        private Complex response(int i, double f)
        {
            if (isBypass(i))
            {
                return Complex.One;
            }
            EQDuan_Data d = EQ_duan_list[i];
            // EQduan_Hz holds an X coordinate, so it is turned back into a frequency; s is j times
            // f over that frequency, so s equals j at the band's centre.
            Complex s = new Complex(0, f / XForHZ(d.EQduan_Hz));
            // The first and last bands are always crossovers, and their type then picks from the
            // crossover list rather than the band types below.
            if (i == 0)
            {
                return crossover(d.EQduan_type, s, true);
            }
            if (i == EQ_duan_list.Length - 1)
            {
                return crossover(d.EQduan_type, s, false);
            }
            // A Q of zero or less would divide by zero, so it falls back to 1.
            double q = d.EQduan_Q > 0 ? d.EQduan_Q : 1;
            // a is the square root of the linear gain: +6 dB gives a = 1.41, and the peaking
            // filter then reaches a squared, 2.0 or 6 dB, at s = j.
            double a = Math.Pow(10, YFordb(d.EQduan_Boost) / 40);
            double sa = Math.Sqrt(a);
            switch (d.EQduan_type)
            {
                case 0: // Peaking
                    return (s * s + s * (a / q) + 1) / (s * s + s / (a * q) + 1);
                case 1: // Low_Shelf
                    // The shelves reach a squared, the full gain, on their own side and 1 on the
                    // other: the low shelf tends to a*a/1 as s goes to 0 and to a*s*s/(a*s*s) as s
                    // grows.
                    return a * (s * s + s * (sa / q) + a) / (a * s * s + s * (sa / q) + 1);
                case 2: // High_Shelf
                    return a * (a * s * s + s * (sa / q) + 1) / (s * s + s * (sa / q) + a);
                case 3: // All_Pass-1st
                    return (1 - s) / (1 + s);
                case 4: // All_Pass-2nd
                    return (s * s - s / q + 1) / (s * s + s / q + 1);
                case 5: // General_Low
                    return lowPass2(s, 1, q);
                case 6: // General_High
                    return highPass2(s, 1, q);
                case 7: // Butterworth_Low
                    return butterworth(s, 2, false);
                case 8: // Butterworth_High
                    return butterworth(s, 2, true);
                case 9: // Bessel_Low
                    return bessel(s, bessel2, false);
                case 10: // Bessel_High
                    return bessel(s, bessel2, true);
            }
            return Complex.One;
        }

        /// <summary>
        /// 响应转画布Y坐标（限制在画布内）
        /// </summary>
        private double gainY(Complex h)
        {
            double mag = h.Magnitude;
            // Magnitudes near zero would give an infinite log, so they are set to -240 dB, which
            // the clamp below pins to the bottom edge.
            double dB = mag > 1e-12 ? 20 * Math.Log10(mag) : -240;
            double y = dBForY(dB) + canvas_ActualHeight / 2;
            return Math.Max(0, Math.Min(canvas_ActualHeight, y));
        }

        private double phaseY(Complex h)
        {
            double degrees = h.Phase * 180 / Math.PI;
            // Complex.Phase lies between -180 and 180 degrees, which maps onto the full height
            // with 0 on the midline.
            return -degrees * canvas_ActualHeight / 360 + canvas_ActualHeight / 2;
        }

        #endregion

        #region 绘制

        /// <summary>
        /// 计算前n段合成的幅频、相频曲线点（不改界面）
        /// </summary>
        public void setPloyLine2(int n)
        {
            // An n above the band count is capped; an n of 0 leaves h at 1 and draws the flat
            // midline.
            n = Math.Min(n, EQ_duan_list.Length);
            linePoints.Clear();
            phasePoints.Clear();
            for (double x = 0; x <= canvas_ActualWidth; x += step)
            {
                double f = XForHZ(x);
                Complex h = Complex.One;
                for (int i = 0; i < n; i++)
                {
                    // Multiplying the complex responses adds the bands' gains in dB and their
                    // phases, which gives the response of the whole chain.
                    h *= response(i, f);
                }
                linePoints.Add(new Point(x, gainY(h)));
                phasePoints.Add(new Point(x, phaseY(h)));
            }
        }

        /// <summary>
        /// 把计算好的合成曲线点放到折线上
        /// </summary>
        public void ChangePolyline()
        {
            // New collections are built from the lists so the shown curves keep their points while
            // the lists are reused.
            polyline.Points = new PointCollection(linePoints);
            polyline_XiangWei.Points = new PointCollection(phasePoints);
        }

        /// <summary>
        /// 重画前n段合成的曲线
        /// </summary>
        public void setPloyLine(int n)
        {
            setPloyLine2(n);
            ChangePolyline();
        }

        /// <summary>
        /// 计算第index段的填充区域（不改界面）
        /// </summary>
        public void setPloyLine_one2(int index)
        {
            onePoints.Clear();
            // An out-of-range index leaves the list empty, and ChangePloy_one then removes the
            // fill.
            if (index < 0 || index >= EQ_duan_list.Length)
            {
                return;
            }
            for (double x = 0; x <= canvas_ActualWidth; x += step)
            {
                onePoints.Add(new Point(x, gainY(response(index, XForHZ(x)))));
            }
        }

        /// <summary>
        /// 把计算好的填充区域放到path上：高低通围到底边，其它段围到中线
        /// </summary>
        public void ChangePloy_one(int index)
        {
            if (onePoints.Count == 0)
            {
                path.Data = null;
                return;
            }
            // High- and low-pass fills close to the bottom edge, since their gain falls away from
            // 0 dB; other bands close to the 0 dB midline.
            bool isHPLP = index == 0 || index == EQ_duan_list.Length - 1;
            double baseY = isHPLP ? canvas_ActualHeight : canvas_ActualHeight / 2;
            PathFigure figure = new PathFigure { StartPoint = new Point(0, baseY), IsClosed = true };
            List<Point> points = new List<Point>(onePoints);
            // The figure runs from the base line at x 0 through the samples and back down to the
            // base line at the last sample's x, so closing it encloses the area between curve and
            // base.
            points.Add(new Point(onePoints[onePoints.Count - 1].X, baseY));
            // The segment is unstroked, so only the fill shows.
            figure.Segments.Add(new PolyLineSegment(points, false));
            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            path.Data = geometry;
            SolidColorBrush brush = new SolidColorBrush(LineColor);
            brush.Opacity = 0.2;
            path.Fill = brush;
        }

        /// <summary>
        /// 重画第index段的填充区域
        /// </summary>
        public void setPloyLine_one(int index)
        {
            setPloyLine_one2(index);
            ChangePloy_one(index);
        }

        /// <summary>
        /// 通道旁路：前n段不起作用，曲线变直
        /// </summary>
        public void CH_bypass_ON(int n)
        {
            CH_bypass = true;
            // The flag stays set and also flattens later redraws, single-band fills included,
            // until CH_bypass_OFF clears it.
            setPloyLine(n);
        }

        /// <summary>
        /// 取消通道旁路
        /// </summary>
        public void CH_bypass_OFF(int n)
        {
            CH_bypass = false;
            setPloyLine(n);
        }

        /// <summary>
        /// 在可视树中深度优先查找指定名称（名称为空时任意名称）的子元素，没有时返回null
        /// </summary>
        public T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                // An empty name matches any element of type T. The search is depth-first, so a
                // match deep under the first child wins over a later sibling.
                if (child is T && (string.IsNullOrEmpty(name) || ((T)child).Name == name))
                {
                    return (T)child;
                }
                T grandChild = GetChildObject<T>(child, name);
                if (grandChild != null)
                {
                    return grandChild;
                }
            }
            return null;
        }

        #endregion
    }
}
