/*
 * Shows and edits a crossover-style curve set: three dividing frequencies (Low_Hz, Mid_Hz,
 * High_Hz) and four band gains become filled polylines on a canvas with a log-frequency axis and a
 * dB axis. The frequency properties sit in the middle of a two-way binding chain, with the
 * NumericBox fields on one side and the loaded DEQ_Out on the other. A typed number, a dragged
 * thumb or new channel data therefore all land in the same dependency property. Each change runs
 * HzPropertyChanged, which calls setPloyLine for the segment that owns that frequency; setPloyLine
 * then repositions that segment's thumb. Canvas_SizeChanged has to run before the drawing is
 * meaningful, because it sets width, height and the log range that every coordinate conversion
 * reads. BandNumber decides which DEQ_OutBand the DEQcurve control edits, and DEQcurve's vertical
 * handle feeds back into that band's gain.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// DEQPage.xaml 的交互逻辑
    /// </summary>
    public partial class DEQPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Channel data used by the binding, reset and band methods. It stays null until setDEQData
        /// runs, and BindDEQdata and BindDEQdata_band return early while it is null.
        /// </summary>
        DEQ_Out DEQData;
        
        public DEQPage()
        {
            InitializeComponent();
            // The page is its own data context, so XAML bindings can reach the point_* collections
            // and the frequency properties directly.
            this.DataContext=this;
            // The RTA view and the title bar start hidden; only UserControl_Loaded_1 can show
            // them.
            rtaView.Visibility=Visibility.Collapsed;
            sp_titleBar.Visibility = Visibility.Collapsed;
        }
       
        /// <summary>
        /// Binds each NumericBox two-way to the page's own frequency property. Typing a number
        /// updates Low_Hz, Mid_Hz or High_Hz on every keystroke, and a drag or a data change shows
        /// up in the box. Called from UserControl_Loaded_1.
        /// </summary>
        public void bindings()
        {
            Binding b0 = new Binding("Low_Hz");
            b0.Mode = BindingMode.TwoWay;
            b0.Source = this;
            b0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            low_hz.SetBinding(NumericBox.numberProperty, b0);

            Binding b1 = new Binding("Mid_Hz");
            b1.Mode = BindingMode.TwoWay;
            b1.Source = this;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            mid_hz.SetBinding(NumericBox.numberProperty, b1);

            Binding b2 = new Binding("High_Hz");
            b2.Mode = BindingMode.TwoWay;
            b2.Source = this;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            high_hz.SetBinding(NumericBox.numberProperty, b2);

        }
        /// <summary>
        /// Makes the page's frequency and bypass properties targets of two-way bindings whose
        /// source is DEQData, which completes the chain NumericBox ↔ page ↔ DEQ_Out. Calling it
        /// again replaces the earlier bindings, because SetBinding on the same property overwrites
        /// the old one.
        /// </summary>
        public void BindDEQdata()
        {
            if (DEQData == null)
            {
                return;
            }
            Binding b0 = new Binding("LowHz");
            b0.Mode = BindingMode.TwoWay;
            b0.Source = DEQData;
            b0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With this delay, a change on the page, such as a run of DragDelta steps, is written
            // back to DEQData only after the value has stayed still for 50 ms. ByPass below has no
            // delay.
            b0.Delay = 50;
            this.SetBinding(Low_HzProperty, b0);

            Binding b1 = new Binding("MidHz");
            b1.Mode = BindingMode.TwoWay;
            b1.Source = DEQData;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b1.Delay = 50;
            this.SetBinding(Mid_HzProperty, b1);

            Binding b2 = new Binding("HighHz");
            b2.Mode = BindingMode.TwoWay;
            b2.Source = DEQData;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b2.Delay = 50;
            this.SetBinding(High_HzProperty, b2);

            Binding b3 = new Binding("ByPass");
            b3.Mode = BindingMode.TwoWay;
            b3.Source = DEQData;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BypassProperty, b3);

            // The band editor is rebound too, so new DEQData also reaches DEQcurve for the
            // currently selected band.
            BindDEQdata_band();

        }
        /// <summary>
        /// Hands DEQcurve the DEQ_OutBand that matches BandNumber, with 1 to 4 mapping to DEQ_Band1
        /// to DEQ_Band4. Any other BandNumber leaves band null and passes null on.
        /// </summary>
        public void BindDEQdata_band()
        {
            if (DEQData == null)
            {
                return;
            }
            DEQ_OutBand band=null;
            switch (BandNumber)
            {
                case 1:
                    band = DEQData.DEQ_Band1;
                    break;
                case 2:
                    band = DEQData.DEQ_Band2;
                    break;
                case 3:
                    band = DEQData.DEQ_Band3;
                    break;
                case 4:
                    band = DEQData.DEQ_Band4;
                    break;
            }
            DEQcurve.setdData_band(band);
        }
        /// <summary>
        /// Loads a channel's data: it rebinds everything, copies each band's P4Value minus 21 into
        /// the gain fields, and redraws all three segments. data must not be null, because the null
        /// check in BindDEQdata only returns, and the band reads that follow would then throw.
        /// </summary>
        public void setDEQData(DEQ_Out data)
        {
            DEQData = data;
            BindDEQdata();
            // The gains are set after the bindings are made, so the curves are redrawn here.
            gainLow = data.DEQ_Band1.P4Value - 21;
            gainMid1 = data.DEQ_Band2.P4Value - 21;
            gainMid2 = data.DEQ_Band3.P4Value - 21;
            gainHigh = data.DEQ_Band4.P4Value - 21;
            // All three segments are redrawn because every gain field feeds at least one of them;
            // gainHigh appears only in segment 3.
            setPloyLine(1);
            setPloyLine(2);
            setPloyLine(3);
        }
        int td;
        /// <summary>
        /// 通道号 (1 起): FrameWindow.ShowDEQ_IAG 用它取该通道的 DEQ 数据
        /// </summary>
        public int TD
        {
            get { return td; }
            set
            {
                td = value;
                // Every set, even with the same number, re-reads the channel output and rebinds
                // and redraws the whole page through setDEQData.
                setDEQData(Clipboard.getCHOutput(td - 1).DEQData);
            }
        }
        #region 坐标轴及图形绘制
        /// <summary>
        /// Stays 0 until Canvas_SizeChanged runs, so dBToY returns 0 for every dB before the first
        /// size change.
        /// </summary>
        double height;//canvas对象的高度
        double width = 800;//canvas对象的宽度
        double dB0_Y;//显示标准点0dB的Y坐标的值

        /// <summary>
        /// minHz and maxHz define the drawn frequency axis. The log10 fields below keep their
        /// initial values until Canvas_SizeChanged recomputes them from these two, so HzToX and
        /// XToHZ use a different range before the first size change.
        /// </summary>
        double maxHz = 20000; //设置最大频率 
        double minHz = 20; //设置最小频率
        double log10_minHz = 1;//设置最小频率的对数值
        double log10_maxHz = 2; //设置最大频率的对数值
        double loghz_divisor = 2;//设置最小频率的对数值与最大频率对数值的差
        #region 
        /// <summary>
        /// Clamp range used only for thumb drags in thump_DragDelta; typed or bound frequencies are
        /// not limited by it.
        /// </summary>
        double maxLimitHz = 20000; //设置最大频率 
        double minLimitHz = 20; //设置最小频率
        #endregion
        /// <summary>
        /// 初始化背景图
        /// </summary>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The grid is rebuilt on every size change, and the old lines are removed first so
            // that each resize does not stack another set.
            canvas_bg.Children.Clear();
            width = canvas_bg.ActualWidth;
            height = canvas_bg.ActualHeight;
            // With 20 Hz to 20000 Hz, loghz_divisor becomes 3, one unit per decade.
            log10_minHz = Math.Log10(minHz);
            log10_maxHz = Math.Log10(maxHz);
            loghz_divisor = log10_maxHz - log10_minHz;
            dB0_Y = dBToY(0);
            // Ten horizontal lines. height/42 equals 2 dB on dBToY's 84 dB scale, so i = 0 and i =
            // 1 fall at 24 dB and 20 dB, and each later i steps 10 dB: i = 2 at 10 dB, i = 3 at 0
            // dB, and so on down to i = 9 at -60 dB, the bottom edge.
            for (int i = 0; i < 10; i++)
            {
                Line hengxian = new Line();
                hengxian.Opacity = 0.5;
                hengxian.SnapsToDevicePixels = true;
                hengxian.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                //横线起点是在坐标(a,b)，终点是在坐标(c,d)
                hengxian.X1 = 0;
                hengxian.X2 = width;

                if (i == 1 || i == 0)
                {
                    hengxian.Y1 = height / 42 * 2 * i;
                }
                else
                {
                    hengxian.Y1 = (height / 42 * (i - 1) * 5) + (height / 42 * 2);
                }
                hengxian.Y2 = hengxian.Y1;
                canvas_bg.Children.Add(hengxian);
            }

            // One vertical line for each 1 to 9 step of every decade from 20 Hz to 20 kHz, 28
            // lines in all. They are placed through HzToX, so within each decade they crowd
            // towards its upper end.
            double[] hzs = new double[] { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int i = 0; i < hzs.Length; i++)
            {
                Line line = new Line();
                line.Opacity = 0.5;
                line.SetResourceReference(Line.StrokeProperty, "DefaultColor");

                //竖线起点是在坐标(a,b)，终点是在坐标(c,d)
                line.X1 = HzToX(hzs[i]);
                line.Y1 = 0.0;
                line.X2 = HzToX(hzs[i]);
                line.Y2 = height;
                canvas_bg.Children.Add(line);
            }
            // The three axis labels follow their grid lines after a resize, shifted a few pixels
            // left of the line position.
            la_100hz.Margin = new Thickness(HzToX(100) - 10, 0, 0, 0);
            la_1khz.Margin = new Thickness(HzToX(1000) - 7, 0, 0, 0);
            la_10khz.Margin = new Thickness(HzToX(10000) - 10, 0, 0, 0);

            // Thumbs and curves depend on width, height and the log range, so they are recomputed
            // after those fields are updated.
            setThumpY();
            setPloyLine(1);
            setPloyLine(2);
            setPloyLine(3);
        }
        /// <summary>
        /// Puts all three thumbs on the 0 dB line; dragging never changes their vertical position.
        /// </summary>
        public void setThumpY()
        {
            //thump的Y坐标为把0dB转换为像素值
            Canvas.SetTop(thump_low, dB0_Y);
            Canvas.SetTop(thump_mid, dB0_Y);
            Canvas.SetTop(thump_high, dB0_Y);
        }
        /// <summary>
        /// 传递给canvas_thump中相应的thump的，拖动距离
        /// </summary>
        private void thump_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            Thumb thump = sender as Thumb;
            // Only HorizontalChange is used. The new left edge is turned into a frequency: with
            // width 800 and the 20 Hz–20 kHz axis, left = 266.7 gives 10^(1 + 1.301) = 200 Hz.
            double left = Canvas.GetLeft(thump) + e.HorizontalChange;
            //thump的Y坐标不变
            double hzValue = Math.Round(XToHZ(left));//保留整数
            // Clamps to minLimitHz..maxLimitHz, so a drag past either edge stops at 20 Hz or 20000
            // Hz.
            if (hzValue > maxLimitHz)
            {
                hzValue = maxLimitHz;
            }
            else if (hzValue < minLimitHz)
            {
                hzValue = minLimitHz;
            }
            // The thumb is not moved here. Setting the property runs HzPropertyChanged, and its
            // setPloyLine call places the thumb at HzToX of the rounded value. If the value does
            // not change, for example because it is already clamped, no callback runs and the
            // thumb stays where it is.
            switch (thump.Name)
            {
                case "thump_low":
                    Low_Hz = hzValue;
                    break;
                case "thump_mid":
                    Mid_Hz = hzValue;
                    break;
                case "thump_high":
                    High_Hz = hzValue;
                    break;
            }

        }

        

        /// <summary>
        /// 重置模式
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Acts only when channel data is loaded and the user confirms the dialog text taken
            // from the tip_to_reset resource.
            if (DEQData != null && MainWindow.Show_isokWindow((string)this.FindResource("tip_to_reset")))//是否重置DEQ
            {
                // Sends a DEQParame request for this channel, with TDNums cast to byte. It then
                // blocks for 500 ms before re-reading the band P4Value fields, so whatever updates
                // DEQData during that pause is what the redraw below shows.
                上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.DEQParame, Struct_test.Responsed.response, (byte)DEQData.TDNums, Struct_test.in_out_flag.In, 0, null);
                MainWindow.Sleep(500);
                gainLow = DEQData.DEQ_Band1.P4Value - 21;
                gainMid1 = DEQData.DEQ_Band2.P4Value - 21;
                gainMid2 = DEQData.DEQ_Band3.P4Value - 21;
                gainHigh = DEQData.DEQ_Band4.P4Value - 21;
                setPloyLine(1);
                setPloyLine(2);
                setPloyLine(3);
            }
        }

        public void Reset_DEQ_point(Point p1, Point p2, Point p3)
        {

        }
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // The NumericBox bindings are made on load rather than in the constructor.
            // setBandNumber needs IsLoaded, which is true here, to apply the initial BandNumber
            // colour and band.
            bindings();
            setBandNumber();
            // The title bar and RTA view are shown only when Uesr.IsFlow("s") is true. The view's
            // visibility then follows the stored MyTool.SoftwareTool.IsShowRTA flag, and cb_RTA
            // starts in the same state.
            if (Uesr.IsFlow("s"))
            {
                cb_RTA.IsChecked = MyTool.SoftwareTool.IsShowRTA;
                sp_titleBar.Visibility = Visibility.Visible;
                rtaView.Visibility =MyTool.SoftwareTool.IsShowRTA?Visibility.Visible:Visibility.Collapsed;
                rtaView.setRTAdata(QuanJu.rtaData);
            }
        }
        /// <summary>
        /// Selected band, 1 to 4. It picks the DEQ_OutBand given to DEQcurve, DEQcurve's stroke
        /// colour, and the gain field that DEQcurve's handle changes.
        /// </summary>
        int BandNumber = 1;

        private void Radio_Checked(object sender, RoutedEventArgs e)
        {
            // Checked events raised before the page has loaded are ignored; UserControl_Loaded_1
            // applies the default band 1 instead.
            if (!IsLoaded)
            {
                return;
            }
            RadioButton bt = sender as RadioButton;
            switch (bt.Name)
            {
                case "ra_dot0":
                    BandNumber = 1;
                    break;
                case "ra_dot1":
                    BandNumber = 2;
                    break;
                case "ra_dot2":
                    BandNumber = 3;
                    break;
                case "ra_dot3":
                    BandNumber = 4;
                    break;
            }
            setBandNumber();
        }
        /// <summary>
        /// Moves DEQcurve's handle value, minus 21 as with P4Value in setDEQData, into the selected
        /// band's gain and redraws a segment that uses that gain. Band 4 redraws segment 3 because
        /// gainHigh feeds only that segment's second curve. gainMid1 and gainMid2 each appear in
        /// two segments with the same formula, so redrawing one of them is enough.
        /// </summary>
        private void DEQcurve_ThumpY4Changed(object sender, RoutedEventArgs e)
        {
            switch (BandNumber)
            {
                case 1:
                    gainLow = DEQcurve.ThumpY4 - 21;
                    setPloyLine(1);
                    break;
                case 2:
                    gainMid1 = DEQcurve.ThumpY4 - 21;
                    setPloyLine(2);
                    break;
                case 3:
                    gainMid2 = DEQcurve.ThumpY4 - 21;
                    setPloyLine(3);
                    break;
                case 4:
                    gainHigh = DEQcurve.ThumpY4 - 21;
                    setPloyLine(3);
                    break;
            }

        }
        /// <summary>
        /// Colours DEQcurve for the selected band, with bands 1 to 4 using plc1, plc3, plc4 and
        /// plc5, and rebinds it to that band's data. Does nothing until the page has loaded.
        /// </summary>
        public void setBandNumber()
        {
            if (!IsLoaded)
            {
                return;
            }
            switch (BandNumber)
            {
                case 1:
                    DEQcurve.setStrokColor(plc1.Color);
                    break;
                case 2:
                    DEQcurve.setStrokColor(plc3.Color);
                    break;
                case 3:
                    DEQcurve.setStrokColor(plc4.Color);
                    break;
                case 4:
                    DEQcurve.setStrokColor(plc5.Color);
                    break;
            }
            BindDEQdata_band();
        }
        #region 绘制曲线
        /// <summary>
        /// Filled outlines of the bands, assigned by setPloyLine: point_Low from segment 1,
        /// point_Mid1 from segment 1 or 2, point_Mid2 from segment 2 or 3, and point_High from
        /// segment 3.
        /// </summary>
        public PointCollection point_Low
        {
            get { return (PointCollection)GetValue(point_LowProperty); }
            set { SetValue(point_LowProperty, value); }
        }

        // Using a DependencyProperty as the backing store for point_Low.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty point_LowProperty =
            DependencyProperty.Register("point_Low", typeof(PointCollection), typeof(DEQPage), new PropertyMetadata(new PointCollection()));

        public PointCollection point_Mid1
        {
            get { return (PointCollection)GetValue(point_Mid1Property); }
            set { SetValue(point_Mid1Property, value); }
        }

        // Using a DependencyProperty as the backing store for point_Mid1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty point_Mid1Property =
            DependencyProperty.Register("point_Mid1", typeof(PointCollection), typeof(DEQPage), new PropertyMetadata(new PointCollection()));

        public PointCollection point_Mid2
        {
            get { return (PointCollection)GetValue(point_Mid2Property); }
            set { SetValue(point_Mid2Property, value); }
        }

        // Using a DependencyProperty as the backing store for point_Mid2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty point_Mid2Property =
            DependencyProperty.Register("point_Mid2", typeof(PointCollection), typeof(DEQPage), new PropertyMetadata(new PointCollection()));

        public PointCollection point_High
        {
            get { return (PointCollection)GetValue(point_HighProperty); }
            set { SetValue(point_HighProperty, value); }
        }

        // Using a DependencyProperty as the backing store for point_High.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty point_HighProperty =
            DependencyProperty.Register("point_High", typeof(PointCollection), typeof(DEQPage), new PropertyMetadata(new PointCollection()));

        public PointCollection point_Sum
        {
            get { return (PointCollection)GetValue(point_SumProperty); }
            set { SetValue(point_SumProperty, value); }
        }

        // Using a DependencyProperty as the backing store for point_Sum.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty point_SumProperty =
            DependencyProperty.Register("point_Sum", typeof(PointCollection), typeof(DEQPage), new PropertyMetadata(new PointCollection()));



        /// <summary>
        /// Per-band gain in dB added onto the filter shapes in setPloyLine. These are set only from
        /// P4Value or DEQcurve.ThumpY4, in both cases minus 21.
        /// </summary>
        double gainLow = 0;
        double gainMid1 = 0;
        double gainMid2 = 0;
        double gainHigh = 0;

        /// <summary>
        /// 绘制曲线
        /// </summary>
        public void setPloyLine(int duan)
        {
            //低音ployline及求和ployline的点集合
            PointCollection dB_low = new PointCollection();
            //低音ployline及求和ployline的点集合
            PointCollection dB_sum = new PointCollection();

            // duan selects a crossover point (1 = Low_Hz, 2 = Mid_Hz, 3 = High_Hz) and builds the
            // two band curves on either side of it. The band below uses Low_lnkwtz at this point,
            // plus High_lnkwtz at the previous point for middle bands. The band above uses
            // High_lnkwtz at it, plus Low_lnkwtz at the next point for middle bands. Each call
            // therefore covers exactly the two curves that depend on that frequency.
            double Hz = getDuanHz(duan);
            double x_0 = HzToX(Hz);
            if (x_0 < 0)
            {
                x_0 = 0;
            }
            double dB_low_value = 0;
            double dB_sum_value = 0;
            // Samples one point per pixel, starting at the fractional part of x_0 so that one
            // sample lands exactly on the crossover x. For example, x_0 = 453.2 gives x = 0.2,
            // 1.2, … 453.2, … up to width. A negative x_0 has already been raised to 0.
            for (double x = x_0 - (int)x_0; x <= width; x++)
            {
                switch (duan) {
                    case 1:
                        dB_low_value = Low_lnkwtz(XToHZ(x), getDuanHz(1)) + gainLow;
                        dB_sum_value = High_lnkwtz(XToHZ(x), getDuanHz(1)) + Low_lnkwtz(XToHZ(x), getDuanHz(2)) + gainMid1;
                        break;
                    case 2:
                        dB_low_value = High_lnkwtz(XToHZ(x), getDuanHz(1)) + Low_lnkwtz(XToHZ(x), getDuanHz(2)) + gainMid1;
                        dB_sum_value = High_lnkwtz(XToHZ(x), getDuanHz(2)) + Low_lnkwtz(XToHZ(x), getDuanHz(3)) + gainMid2;
                        break;
                    case 3:
                        dB_low_value = High_lnkwtz(XToHZ(x), getDuanHz(2)) + Low_lnkwtz(XToHZ(x), getDuanHz(3)) + gainMid2;
                        dB_sum_value = High_lnkwtz(XToHZ(x), getDuanHz(3)) + gainHigh;
                        break;
                }
                //添加横纵坐标的点。Y坐标为低音ployline的Y坐标
                dB_low.Add(new Point(x, dBToY(dB_low_value)));
                //Y坐求和为低音ployline的Y坐标+求和ployline的Y坐标。
                dB_sum.Add(new Point(x, dBToY(dB_sum_value)));

            }
            //低音ployline与原点的底边连接
            dB_low.Add(new Point((width + 2), dB_low[dB_low.Count - 1].Y));
            // These points close each outline: past the right edge at the last level, down to the
            // bottom, then past the left edge at the first level plus height, so the shape
            // encloses the area under the curve.
            dB_low.Add(new Point((width + 2), height));
            dB_low.Add(new Point(-2, dB_low[0].Y + height));
            //求和ployline与原点的底边连接
            dB_sum.Add(new Point((width + 2), dB_sum[dB_sum.Count - 1].Y));
            dB_sum.Add(new Point((width + 2), height));
            dB_sum.Add(new Point(-2, dB_sum[0].Y + height));
            // The first curve goes to the band below this crossover point and the second to the
            // band above.
            switch (duan)
            {
                case 1:
                    point_Low = dB_low;
                    point_Mid1 = dB_sum;
                    break;
                case 2:
                    point_Mid1 = dB_low;
                    point_Mid2 = dB_sum;
                    break;
                case 3:
                    point_Mid2 = dB_low;
                    point_High = dB_sum;
                    break;
            }
            // The thumb for this crossover point is moved last, so every redraw also keeps it at
            // HzToX of the current frequency.
            SetThumb(duan);
        }

        public void SetThumb(int duan)
        {
            switch (duan)
            {
                case 1:
                    Canvas.SetLeft(thump_low, HzToX(Low_Hz));
                    break;
                case 2:
                    
                    Canvas.SetLeft(thump_mid, HzToX(Mid_Hz));
                    break;
                case 3:
                    Canvas.SetLeft(thump_high, HzToX(High_Hz));
                    break;
            }
        }

        #region 
        /// <summary>
        /// Returns the frequency for crossover point 1, 2 or 3. It returns 20 Hz when that property
        /// is not positive or duan is outside 1..3, so the filter functions always receive a
        /// positive frequency.
        /// </summary>
        public double getDuanHz(int duan)
        {
            switch (duan)
            {
                case 1:
                    if (Low_Hz > 0)
                    {
                        return Low_Hz;
                    }
                    break;
                case 2:
                    if (Mid_Hz > 0)
                    {
                        return Mid_Hz;
                    }
                    break;
                case 3:
                    if (High_Hz > 0)
                    {
                        return High_Hz;
                    }
                    break;
                default:
                    return 20;
            }
            return 20;
        }
        /// <summary>
        /// Low-pass shape in dB at x_hz for crossover Hz. With n = x_hz/Hz it returns -20·log10((1
        /// - n²)² + (1.414·n)²). At n = 1 the sum is about 2, giving about -6 dB; at n = 2 it is 9
        /// + 8 = 17, about -24.6 dB; well below Hz the result is near 0 dB.
        /// </summary>
        public double Low_lnkwtz(double x_hz, double Hz)
        {
            double n = x_hz / Hz;
            double po = Math.Pow(n, 2);
            double db = -20 * Math.Log10(Math.Pow(-po + 1, 2) + Math.Pow(1.414 * n, 2));
            return db;
        }
        public double High_lnkwtz(double x_hz, double Hz)
        {
            double n = x_hz / Hz;
            double po = Math.Pow(n, 2);
            // Mirror of Low_lnkwtz with n replaced by 1/n: about -6 dB at n = 1, about -24.6 dB at
            // n = 0.5, and near 0 dB well above Hz. XToHZ always returns a positive value, so 1/po
            // stays finite.
            double db = -20 * Math.Log10(Math.Pow((-1) / po + 1, 2) + Math.Pow(1.414 / n, 2));
            return db;
        }
        #endregion
        #region 转换值相等的转换方法

        //hz转X
        public double HzToX(double hz)
        {
            // A zero frequency returns 1 instead of calling Log10(0).
            if (hz == 0)
            {
                return 1;
            }
            // Log frequency maps linearly onto width. With width 800 and 20 Hz–20 kHz, 1000 Hz
            // gives (3 − 1.301) × 800/3 ≈ 453 px, and 20 Hz gives 0.
            double x = (Math.Log10(hz) - log10_minHz) * (width / loghz_divisor);
            return x;
        }
        //X转hz
        public double XToHZ(double X)
        {
            // Inverse of HzToX: x = 0 gives minHz and x = width gives maxHz.
            double hz = Math.Pow(10, (X * loghz_divisor / width + log10_minHz));
            return hz;

        }
        //dB转y
        public double dBToY(double dB)
        {
            // The vertical scale spans 84 dB with +24 dB at the top, height/84 pixels per dB. With
            // height 420, 0 dB maps to y 120 and -60 dB to y 420.
            return ((24 - dB) * (height / 84));
        }
        //y转dB
        public double YTodB(double Y)
        {
            // Inverse of dBToY; for example, y = height/2 gives -18 dB.
            return (24 - (Y / height) * 84);
        }
        #endregion
        #endregion
        #endregion

        #region 触发改变图形

        /// <summary>
        /// Bound two-way to DEQData.ByPass; it is registered without a change callback, so toggling
        /// it does not redraw the curves here.
        /// </summary>
        public bool Bypass
        {
            get { return (bool)GetValue(BypassProperty); }
            set { SetValue(BypassProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Bypass.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BypassProperty =
            DependencyProperty.Register("Bypass", typeof(bool), typeof(DEQPage), new PropertyMetadata(false));


        /// <summary>
        /// Frequency of crossover point 1. The defaults (112.5, 1000 and 10000 Hz) apply until a
        /// binding supplies a value, and all three frequency properties share HzPropertyChanged.
        /// </summary>
        public double Low_Hz
        {
            get { return (double)GetValue(Low_HzProperty); }
            set { SetValue(Low_HzProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Low_Hz.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Low_HzProperty =
            DependencyProperty.Register("Low_Hz", typeof(double), typeof(DEQPage), new PropertyMetadata(112.5, HzPropertyChanged));

        public double Mid_Hz
        {
            get { return (double)GetValue(Mid_HzProperty); }
            set { SetValue(Mid_HzProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Mid_Hz.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Mid_HzProperty =
            DependencyProperty.Register("Mid_Hz", typeof(double), typeof(DEQPage), new PropertyMetadata(1000.0, HzPropertyChanged));
        public double High_Hz
        {
            get { return (double)GetValue(High_HzProperty); }
            set { SetValue(High_HzProperty, value); }
        }

        // Using a DependencyProperty as the backing store for High_Hz.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty High_HzProperty =
            DependencyProperty.Register("High_Hz", typeof(double), typeof(DEQPage), new PropertyMetadata(10000.0, HzPropertyChanged));

        /// <summary>
        /// Redraws the segment owned by the changed frequency, whether the change came from a
        /// NumericBox, a thumb drag or DEQData through BindDEQdata. No redraw happens when the new
        /// value equals the old one.
        /// </summary>
        private static void HzPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DEQPage p = obj as DEQPage;
            switch (e.Property.Name)
            {
                case "Low_Hz":
                    p.setPloyLine(1);

                    break;
                case "Mid_Hz":
                    p.setPloyLine(2);

                    break;
                case "High_Hz":
                    p.setPloyLine(3);

                    break;

            }
        }
        #endregion
        #region RTAView 测试方法
        private void btcs_Click(object sender, RoutedEventArgs e)
        {
            Random rnd = new Random();
            float[] aa = new float[32];
            // Fills 30 of the 32 entries with random values from -42 up to 0; the last two stay 0.
            // The array is then passed to QuanJu.rtaData.
            for (int i = 0; i < (32 - 2); i++)
            {
                float value = (float)rnd.NextDouble() * 42 - 42;
                aa[i] = value;
            }
            QuanJu.rtaData.setRTANums(aa);
        }
        #endregion
        #region RTA
        private void cbRTA_CheckChange(object sender, RoutedEventArgs e)
        {
            // Stores the checkbox state in the shared MyTool.SoftwareTool.IsShowRTA, which
            // UserControl_Loaded_1 reads on the next load, and shows or hides the view at once.
            MyTool.SoftwareTool.IsShowRTA = cb_RTA.IsChecked.Value;
            rtaView.Visibility = MyTool.SoftwareTool.IsShowRTA ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
    }
}
