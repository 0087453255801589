/*
 * Draws a smooth curve from a set of band levels held in an RTA_Data object. The bands are spaced
 * evenly across the canvas width, a midpoint value is inserted between each pair, and each group
 * of three points is joined by a quadratic Bezier sampled once per pixel. The resulting points are
 * published through Point_Line for the XAML line to bind to. The curve is redrawn when the canvas
 * is resized, when setRTAdata supplies new data, and whenever the data's RefreshFlag changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// RTA_View.xaml 的交互逻辑
    /// </summary>
    public partial class RTA_View : UserControl
    {
        public RTA_View()
        {
            InitializeComponent();
            // Only RTA_line gets this control as its context, so its binding reads Point_Line.
            this.RTA_line.DataContext = this;
        }

        #region 主题功能
        double aWidth;
        double aHeight;
        private void Canvas_RTA_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The cached size drives every coordinate conversion below, so it must be set before
            // the arrays are rebuilt.
            aWidth = this.Canvas_RTA.ActualWidth;
            aHeight = this.Canvas_RTA.ActualHeight;

            // Until the first resize, the field initializers (1, 2 and 2) are used instead of the
            // log bounds of 20 Hz and 20000 Hz, which are about 1.301, 4.301 and 3.
            log10_minHz = Math.Log10(minHz);
            log10_maxHz = Math.Log10(maxHz);
            loghz_divisor = log10_maxHz - log10_minHz;

            InitRTA_Xs();
            refreshRTAView();
        }

        public void setRTAdata(上位机控制程序1.Variable.RTA_Data rtaData)
        {
            this.rtaData = rtaData;
            // n bands need 2n+1 points: the bands sit at odd indices and computed midpoints fill
            // the even ones. For example, 31 bands give 63 points.
            RTA_Count = rtaData.RTANums.Length * 2 + 1;
            InitRTA_Xs();
            // The flag's value carries no meaning. Each time it changes, the binding updates
            // RTA_RefreshFlag, whose callback redraws the curve.
            this.SetBinding(RTA_View.RTA_RefreshFlagProperty, new Binding("RefreshFlag") { Source = rtaData, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            refreshRTAView();
        }

        public static readonly DependencyProperty RTA_CountProperty =
            DependencyProperty.Register("RTA_Count", typeof(int), typeof(RTA_View), new PropertyMetadata(14, new PropertyChangedCallback(MyPropertyChanged)));
        public int RTA_Count
        {
            get { return (int)GetValue(RTA_CountProperty); }
            set { SetValue(RTA_CountProperty, value); }
        }

        public static readonly DependencyProperty RTA_RefreshFlagProperty =
            DependencyProperty.Register("RTA_RefreshFlag", typeof(bool), typeof(RTA_View), new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));
        public bool RTA_RefreshFlag
        {
            get { return (bool)GetValue(RTA_RefreshFlagProperty); }
            set { SetValue(RTA_RefreshFlagProperty, value); }
        }

        public static readonly DependencyProperty Point_LineProperty =
            DependencyProperty.Register("Point_Line", typeof(PointCollection), typeof(RTA_View), new PropertyMetadata(new PointCollection()));
        public PointCollection Point_Line
        {
            get { return (PointCollection)GetValue(Point_LineProperty); }
            set { SetValue(Point_LineProperty, value); }
        }

        private 上位机控制程序1.Variable.RTA_Data rtaData;
        private double[] rta_Xs;
        private double[] rta_Ys;
        /// <summary>
        /// Only a change of the refresh flag redraws. A change of RTA_Count does nothing here;
        /// setRTAdata rebuilds the X array itself.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var mywindow = obj as RTA_View;
            switch (e.Property.Name)
            {
                case "RTA_Count":

                    break;
                case "RTA_RefreshFlag":
                    mywindow.refreshRTAView();
                    break;
            }
        }
        #endregion

        #region hz,x轴坐标换算

        private double maxHz = 20000;
        private double minHz = 20;
        private double log10_minHz = 1;
        private double log10_maxHz = 2;
        private double loghz_divisor = 2;

        /// <summary>
        /// Maps frequency logarithmically onto the width. For example, 20 Hz gives 0, 20000 Hz
        /// gives aWidth, and about 632 Hz gives aWidth/2.
        /// </summary>
        public double HzToX(double hz)//频率转换成x坐标
        {
            var x = (Math.Log10(hz) - log10_minHz) * (aWidth / loghz_divisor);
            return x;
        }
        public double XToHZ(double X)//x坐标转换成频率
        {
            // This is the inverse of HzToX, rounded to 0.1 Hz.
            double zl = (Math.Pow(10, X * loghz_divisor / aWidth + log10_minHz));
            return Math.Round(zl,1);
        }
        public double dBToY(double dB)//dB转y
        {
            // 0 dB sits at the top and -42 dB at the bottom; for example, -21 dB gives aHeight/2.
            // Positive levels produce negative y, which places them above the canvas.
            return (0 - dB) / 42 * aHeight;//42 = 12 - (-30);
        }
        private void InitRTA_Xs()
        {
            rta_Xs = new double[RTA_Count];
            // The points are spread evenly in pixels from edge to edge, not placed at each band's
            // own frequency.
            var dv = (HzToX(maxHz) - HzToX(minHz)) / (RTA_Count - 1);
            for (int i = 0; i < RTA_Count; i++)//线性X坐标数组
            {
                rta_Xs[i] = HzToX(minHz) + i * dv;
            }
        }
        private void InitRTA_Ys()
        {
            rta_Ys = new double[RTA_Count];
            // Band values go to the odd indices. The ends and the even slots are filled next.
            for (int i = 0; i < rtaData.RTANums.Length; i++)
            {
                rta_Ys[i * 2 + 1] = (rtaData.RTANums[i]);
            }
            // The end points copy their neighbours. Each interior even slot becomes the average of
            // its two neighbours; for example, -10 and -20 give -15.
            rta_Ys[0] = rta_Ys[1];
            rta_Ys[RTA_Count - 1] = rta_Ys[RTA_Count - 2];
            for (int i = 2; i < RTA_Count - 2; i += 2)
            {
                rta_Ys[i] = (rta_Ys[i - 1] - (rta_Ys[i - 1] - rta_Ys[i + 1]) / 2);
            }
        }
        #endregion

        #region 计算Point_Line
        /// <summary>
        /// 贝塞尔函数求中间点（二阶贝塞尔）
        /// </summary>
        /// <param name="p0">p0点坐标值</param>
        /// <param name="p1">p1点坐标值</param>
        /// <param name="p2">p2点坐标值</param>
        /// <param name="t">参数</param>
        /// <returns>p0,p1,p2三点贝塞尔曲线上X或Y对应t值的某一坐标值</returns>
        public double getBessel2Point(double p0, double p1, double p2, double t)
        {
            // This is the standard quadratic Bezier: t = 0 returns p0 and t = 1 returns p2.
            var ppoint = Math.Pow(1 - t, 2) * p0 + 2 * t * (1 - t) * p1 + t * t * p2;
            return ppoint;
        }

        /// <summary>
        /// 根据给出的x坐标值，得到Xs数组中所在的位置index
        /// </summary>
        /// <param name="x">x坐标值</param>
        /// <returns>Xs数组index</returns>
        private int getBessel2Index(int x)
        {
            // The loop steps in twos so that each segment is an even-odd-even triple. A pixel on a
            // shared boundary belongs to the lower segment, and a pixel outside every segment gets
            // -1.
            for (int i = 0; i <= RTA_Count - 3; i += 2)
            {
                if (x <= rta_Xs[i + 2] && x >= rta_Xs[i])
                    return i;
            }
            return -1;
        }

        public void refreshRTAView()
        {
            if (rtaData == null)
                return;
            // A hidden control skips the work. Becoming visible does not redraw by itself; the
            // next flag change does.
            if (!this.IsVisible)
                return;
            InitRTA_Ys();

            PointCollection p = new PointCollection();

            double t = 0;

            //此处X=-1和X=画布宽度+1需要在贝塞尔计算出的points前后加上两个point
            //以达到包围住整个画布的效果
            p.Add(new Point(-1, aHeight));

            for (int x = 1; x < aWidth; x++)
            {
                var i = getBessel2Index(x);
                //获取两个p点之间线条的points
                if (i >= 0)
                {
                    // The middle X is exactly halfway between its neighbours, so the Bezier X is
                    // linear in t and px equals x. Only Y is actually curved.
                    t = (x - rta_Xs[i]) / (rta_Xs[i + 2] - rta_Xs[i]);//t取值（0,1);
                    var px = getBessel2Point(rta_Xs[i], rta_Xs[i + 1], rta_Xs[i + 2], t);
                    var py = getBessel2Point(rta_Ys[i], rta_Ys[i + 1], rta_Ys[i + 2], t);

                    p.Add(new Point(px, dBToY(py)));
                }
            }
            // Together with the starting point at (-1, aHeight), this bottom corner closes the
            // shape under the curve.
            p.Add(new Point((aWidth + 1), aHeight));

            Point_Line = null;
            Point_Line = p;//冻结的对象不能改变，此处赋给新值
        }

        #endregion

    }
}
