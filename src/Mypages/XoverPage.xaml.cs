/*
 * Draws and edits a crossover curve made of one high-pass and one low-pass filter, on a
 * log-frequency axis with a ±24 dB range. Each filter's frequency, gain, Q, type and enable flag
 * live in page dependency properties. These are bound two-way to NumericBox controls on one side
 * and to the dotHP/dotLP EQ_dot objects on the other, so a value typed, dragged or set on the data
 * side reaches the other two. Canvas_SizeChanged must run before any drawing makes sense: it sets
 * width, height and the log constants that HzToX, XToHZ, dBToY and YTodB depend on, and it draws
 * the grid. setPloyLine samples the summed response of both filters once per pixel column into
 * Line_sum, then moves the dots through SetThumb_Main. Property changes, thumb drags and
 * IsReFresh2 all end in that call, gated by isDrag, IsLoaded and isDataLoading.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// XoverPage.xaml 的交互逻辑
    /// </summary>
    public partial class XoverPage : System.Windows.Controls.Page
    {
        #region 属性

        /// <summary>
        /// These are the ends of the plotted frequency axis. Canvas_SizeChanged takes their log10,
        /// so 20 Hz maps to X=0 and 20000 Hz maps to X=width.
        /// </summary>
        private double maxHz = 20000;
        private double minHz = 20;

        /// <summary>
        /// HzToX and XToHZ use these log-axis constants. The initial values hold only until
        /// Canvas_SizeChanged replaces them with log10(minHz), log10(maxHz) and their difference,
        /// about 1.301, 4.301 and 3.
        /// </summary>
        private double log10_minHz = 1;
        private double log10_maxHz = 2;
        private double loghz_divisor = 2;

        /// <summary>
        /// Canvas size in pixels, refreshed on every resize. height stays 0 until the first
        /// Canvas_SizeChanged, so until then dBToY returns 0 for any gain.
        /// </summary>
        private double width = 800;
        private double height;


        //限定值
        private double maxLimitHz = 20000;
        /// <summary>
        /// SetHzdB_X_Y clamps dragged values to these limits, and Canvas_SizeChanged converts them
        /// into the pixel box that holds the dots.
        /// </summary>
        private double minLimitHz = 20;
        private double maxLimitdB = 24;
        private double minLimitdB = -24;
        //边界值
        private double margeX1;
        /// <summary>
        /// The margeX/margeY fields are those limits in pixels. With the default ranges they are
        /// margeX1=0, margeX2=width, margeY1=0 (+24 dB) and margeY2=height (−24 dB), and
        /// SetThumb_Main pins every dot inside them.
        /// </summary>
        private double margeX2;
        private double margeY1;
        private double margeY2;
        /// <summary>
        /// Set true for the span of a drag handler, so MyPropertyChanged and IsReFresh2 skip their
        /// redraws while SetHzdB_X_Y writes several properties in a row.
        /// </summary>
        private bool isDrag;
        /// <summary>
        /// While this is true, MyPropertyChanged skips the redraw.
        /// </summary>
        private bool isDataLoading;
        /// <summary>
        /// Counts drag deltas, so thump_DragDelta redraws the curve only on every second one.
        /// </summary>
        private int DragCount;
        //Ployline
        private EQdata_CH EQdata = QuanJu.CH1.EQdata;
        /// <summary>
        /// The two filter dots. They supply the response through getdB_X, carry DotPoint for
        /// display, and are the binding sources of the HP_* and LP_* properties.
        /// </summary>
        private EQ_dot dotHP = new EQ_dot(20, 0);
        private EQ_dot dotLP = new EQ_dot(20000, 1);
        //依赖属性
        public static readonly DependencyProperty HP_HzProperty =
            DependencyProperty.Register("HP_Hz", typeof(double), typeof(XoverPage), new PropertyMetadata((double)20.0, MyPropertyChanged));

        /// <summary>
        /// Every property here except DragCount_HzGain shares MyPropertyChanged. Their defaults
        /// last only until setBinding_Data binds them and pulls in the dot values.
        /// </summary>
        public static readonly DependencyProperty LP_HzProperty =
            DependencyProperty.Register("LP_Hz", typeof(double), typeof(XoverPage), new PropertyMetadata((double)20000.0, MyPropertyChanged));

        public static readonly DependencyProperty HP_GainProperty =
            DependencyProperty.Register("HP_Gain", typeof(double), typeof(XoverPage), new PropertyMetadata((double)15.0, MyPropertyChanged));

        public static readonly DependencyProperty LP_GainProperty =
            DependencyProperty.Register("LP_Gain", typeof(double), typeof(XoverPage), new PropertyMetadata((double)15.0, MyPropertyChanged));

        public static readonly DependencyProperty HP_QProperty =
            DependencyProperty.Register("HP_Q", typeof(double), typeof(XoverPage), new PropertyMetadata((double)0.5, MyPropertyChanged));

        public static readonly DependencyProperty LP_QProperty =
            DependencyProperty.Register("LP_Q", typeof(double), typeof(XoverPage), new PropertyMetadata((double)0.5, MyPropertyChanged));

        public static readonly DependencyProperty HP_TypeProperty =
            DependencyProperty.Register("HP_Type", typeof(int), typeof(XoverPage), new PropertyMetadata((int)0, MyPropertyChanged));

        public static readonly DependencyProperty LP_TypeProperty =
            DependencyProperty.Register("LP_Type", typeof(int), typeof(XoverPage), new PropertyMetadata((int)0, MyPropertyChanged));

        public static readonly DependencyProperty HP_EnabledProperty =
            DependencyProperty.Register("HP_Enabled", typeof(bool), typeof(XoverPage), new PropertyMetadata((bool)true, MyPropertyChanged));

        public static readonly DependencyProperty LP_EnabledProperty =
            DependencyProperty.Register("LP_Enabled", typeof(bool), typeof(XoverPage), new PropertyMetadata((bool)true, MyPropertyChanged));

        /// <summary>
        /// IsReFresh1 is wired to the shared callback, but MyPropertyChanged ignores it, so setting
        /// it never redraws.
        /// </summary>
        public static readonly DependencyProperty IsReFresh1Property =
            DependencyProperty.Register("IsReFresh1", typeof(bool), typeof(XoverPage), new PropertyMetadata((bool)false, MyPropertyChanged));

        /// <summary>
        /// This one is registered without a callback, so changing it never redraws. Its value
        /// reaches Hz_Gain_SendData through the delayed binding in setBinding_Contorl.
        /// </summary>
        public static readonly DependencyProperty DragCount_HzGainProperty =
            DependencyProperty.Register("DragCount_HzGain", typeof(int), typeof(XoverPage), new PropertyMetadata((int)0));//Slider拖动计数

        //graph->data 
        public double HP_Hz
        {
            get { return (double)GetValue(HP_HzProperty); }
            set { SetValue(HP_HzProperty, value); }
        }
        public double LP_Hz
        {
            get { return (double)GetValue(LP_HzProperty); }
            set { SetValue(LP_HzProperty, value); }
        }
        public double HP_Gain
        {
            get { return (double)GetValue(HP_GainProperty); }
            set { SetValue(HP_GainProperty, value); }
        }
        public double LP_Gain
        {
            get { return (double)GetValue(LP_GainProperty); }
            set { SetValue(LP_GainProperty, value); }
        }
        public double HP_Q
        {
            get { return (double)GetValue(HP_QProperty); }
            set { SetValue(HP_QProperty, value); }
        }
        public double LP_Q
        {
            get { return (double)GetValue(LP_QProperty); }
            set { SetValue(LP_QProperty, value); }
        }
        public int HP_Type
        {
            get { return (int)GetValue(HP_TypeProperty); }
            set { SetValue(HP_TypeProperty, value); }
        }
        public int LP_Type
        {
            get { return (int)GetValue(LP_TypeProperty); }
            set { SetValue(LP_TypeProperty, value); }
        }
        public bool HP_Enabled
        {
            get { return (bool)GetValue(HP_EnabledProperty); }
            set { SetValue(HP_EnabledProperty, value); }
        }
        public bool LP_Enabled
        {
            get { return (bool)GetValue(LP_EnabledProperty); }
            set { SetValue(LP_EnabledProperty, value); }
        }
        public bool IsReFresh1
        {
            get { return (bool)GetValue(IsReFresh1Property); }
            set { SetValue(IsReFresh1Property, value); }
        }

        //上位机程序->窗口，改变窗口数值刷新时用到
        public bool isReFresh2;
        /// <summary>
        /// This is a plain CLR property. Every assignment, even of the same value, redraws at once
        /// if the page is loaded and no drag is running. Unlike MyPropertyChanged, it does not
        /// check isDataLoading.
        /// </summary>
        public bool IsReFresh2
        {
            get { return isReFresh2; }
            set
            {
                isReFresh2 = value;
                if ((!isDrag) && (IsLoaded))
                    setPloyLine();
            }
        }
        public int DragCount_HzGain//Slider拖动计数
        {
            get { return (int)GetValue(DragCount_HzGainProperty); }
            set { SetValue(DragCount_HzGainProperty, value); }
        }

        /// <summary>
        /// Any change to a property other than IsReFresh1 redraws the whole curve, unless a drag is
        /// running, the page is not loaded yet, or data is loading. During a drag, SetHzdB_X_Y sets
        /// Hz and Gain back to back, and isDrag stops each of those from triggering its own redraw.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XoverPage sv = obj as XoverPage;
            switch (e.Property.Name)
            {
                case "IsReFresh1":
                    break;
                default:
                    if ((!sv.isDrag) && (sv.IsLoaded) && (!sv.isDataLoading))
                    {
                        sv.setPloyLine();
                    }
                    break;
            }
        }

        private int hz_gain_SendData;
        /// <summary>
        /// This is the source end of the delayed DragCount_HzGain binding, and it only stores the
        /// count.
        /// </summary>
        public int Hz_Gain_SendData
        {
            get { return hz_gain_SendData; }
            set
            {
                hz_gain_SendData = value;
            }
        }

        #endregion
        //==构造加载初始化函数==
        public XoverPage()
        {
            // InitializeComponent must run first so the named controls exist. The dot types are
            // set before setBinding_Data, so the first binding transfer already carries them into
            // HP_Type and LP_Type.
            InitializeComponent();
            //主数据层绑定
            DataContext = this;

            dotHP.Type = Variable.EQ_TYPE.HP;
            dotLP.Type = Variable.EQ_TYPE.LP;
            thump_HP.DataContext = dotHP;
            thump_LP.DataContext = dotLP;
            // Both combo boxes share the same FilterStr_TY list.
            cb_Type_HP.ItemsSource = Variable.EQ_dot.FilterStr_TY;
            cb_Type_LP.ItemsSource = Variable.EQ_dot.FilterStr_TY;

            // Controls are bound to the page properties before those properties are bound to the
            // dots. Because both bindings are two-way, the chain runs NumericBox ↔ page property ↔
            // EQ_dot.
            setBinding_Contorl();
            setBinding_Data();
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Canvas_SizeChanged skips its redraw until IsLoaded is true, so this call draws the
            // initial curve.
            setPloyLine();
        }

        #region -Canvas背景绘制部分-
        /// <summary>
        /// Rebuilds the whole grid for the new size. Clearing canvas_bg and grid_lable_y removes
        /// every child, so anything other than the generated grid put in them is lost on each
        /// resize.
        /// </summary>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //移除之前所绘制的直线 
            canvas_bg.Children.Clear();
            grid_lable_y.Children.Clear();

            width = canvas_bg.ActualWidth;
            height = canvas_bg.ActualHeight;

            // These are recomputed before any HzToX call below. With 20 to 20000 Hz the divisor is
            // 3 decades, so at width 800 each decade spans about 266.7 pixels.
            log10_minHz = Math.Log10(minHz);
            log10_maxHz = Math.Log10(maxHz);
            loghz_divisor = log10_maxHz - log10_minHz;

            // The dots' clamp box in pixels, derived from the limits. +24 dB gives the top edge
            // Y=0 and −24 dB gives Y=height.
            margeX1 = HzToX(minLimitHz);//当前X Hz轴最小限定值
            margeX2 = HzToX(maxLimitHz);//当前X Hz轴最大限定值
            margeY1 = dBToY(maxLimitdB);//当前Y dB轴最小限定值
            margeY2 = dBToY(minLimitdB);//当前Y dB轴最大限定值
            #region Y轴刻度绘制
            // Draws nine horizontal lines at height/8 steps. YTodB turns them into the labels 24,
            // 18, 12 … −24 dB, 6 dB apart.
            for (int i = 0; i < 9; i++)//dB刻线绘制
            {
                //dB线绘制方法
                Line lineY = new Line();
                lineY.SnapsToDevicePixels = true;
                lineY.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                lineY.X1 = 0;
                lineY.X2 = width;
                lineY.Y1 = ((height / 8) * (i));
                lineY.Y2 = lineY.Y1;
                //将该直线添加进父容器
                canvas_bg.Children.Add(lineY);

                //立轴刻度说明文本
                Label lbY = new Label();
                lbY.VerticalAlignment = VerticalAlignment.Top;
                lbY.FontSize = 10;
                lbY.Content = YTodB(lineY.Y1) + "dB";
                // The label is raised 7 units so its text sits around the line rather than below
                // it.
                lbY.Margin = new Thickness(0, lineY.Y1 - 7, 0, 0);
                grid_lable_y.Children.Add(lbY);
            }
            #endregion

            #region X轴刻度绘制
            // Grid frequencies. 10 Hz and 25000 Hz lie outside 20 to 20000 Hz, so at width 800
            // HzToX places them at about −80 and about 826, off either edge.
            double[] arrHz = new double[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000, 25000 };

            for (int i = 0; i < arrHz.Length; i++)
            {
                //hz线绘制方法
                Line lineX = new Line();
                lineX.SnapsToDevicePixels = true;
                lineX.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                lineX.X1 = HzToX(arrHz[i]);
                lineX.Y1 = 0;
                lineX.X2 = HzToX(arrHz[i]);
                lineX.Y2 = height;
                //将该直线添加进父容器
                canvas_bg.Children.Add(lineX);
            }
            // Each fixed X-axis label is shifted 20 units left of its grid line. For example, 1
            // kHz at width 800 gets Margin.Left ≈ 453 − 20 = 433.
            x_10.Margin = new Thickness(HzToX(10) - 20, 0, 0, 0);
            x_20.Margin = new Thickness(HzToX(20) - 20, 0, 0, 0);
            x_50.Margin = new Thickness(HzToX(50) - 20, 0, 0, 0);
            x_100.Margin = new Thickness(HzToX(100) - 20, 0, 0, 0);
            x_200.Margin = new Thickness(HzToX(200) - 20, 0, 0, 0);
            x_500.Margin = new Thickness(HzToX(500) - 20, 0, 0, 0);
            x_1k.Margin = new Thickness(HzToX(1000) - 20, 0, 0, 0);
            x_2k.Margin = new Thickness(HzToX(2000) - 20, 0, 0, 0);
            x_5k.Margin = new Thickness(HzToX(5000) - 20, 0, 0, 0);
            x_10k.Margin = new Thickness(HzToX(10000) - 20, 0, 0, 0);
            x_20k.Margin = new Thickness(HzToX(20000) - 20, 0, 0, 0);
            #endregion
            // Redraws only after load, because Page_Loaded does the first draw.
            if (IsLoaded)
                setPloyLine();
        }
        //拖动thump
        private void thump_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // The target point is the thumb's current Canvas position plus the drag change. The
            // thumb's Canvas.Left/Top is not written here, so the dot moves only through the
            // values SetHzdB_X_Y stores and the redraw that follows.
            isDrag = true;
            Thumb thumb = sender as Thumb;
            thumb.UpdateLayout();
            double dotX = Canvas.GetLeft(thumb) + e.HorizontalChange;//按键x值
            double dotY = Canvas.GetTop(thumb) + e.VerticalChange;//按键y值
            if (thumb == thump_HP)
            {
                SetHzdB_X_Y(dotX, dotY, 0);
            }
            else
            {
                SetHzdB_X_Y(dotX, dotY, 1);
            }
            // The curve redraws on every second delta, and DragCount_HzGain counts every delta for
            // the delayed binding. An odd final delta is drawn by thump_MouseLeftButtonUp.
            DragCount += 1;
            DragCount_HzGain += 1;
            if (DragCount >= 2)
            {
                setPloyLine();
                DragCount = 0;
            }
            isDrag = false;
        }
        private void thump_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The redraw on release covers any delta skipped by the every-second rule. Resetting
            // DragCount_HzGain to 0 pushes a zero through the delayed binding.
            isDrag = true;
            setPloyLine();
            isDrag = false;
            DragCount_HzGain = 0;
        }
        private void Line_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        #endregion

        private void setBinding_Contorl()//控件->数据
        {
            #region CONTROL->data
            // PropertyChanged as the trigger pushes each NumericBox edit to the page property at
            // once, and setBinding_Data carries it on to the dot.
            Binding ltb_Binding1 = new Binding("HP_Hz") { Source = this };
            ltb_Binding1.Mode = BindingMode.TwoWay;
            ltb_Binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_hz_HP.SetBinding(NumericBox.numberProperty, ltb_Binding1);

            Binding ltb_Binding2 = new Binding("LP_Hz") { Source = this };
            ltb_Binding2.Mode = BindingMode.TwoWay;
            ltb_Binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_hz_LP.SetBinding(NumericBox.numberProperty, ltb_Binding2);

            Binding ltb_Binding3 = new Binding("HP_Gain") { Source = this };
            ltb_Binding3.Mode = BindingMode.TwoWay;
            ltb_Binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_gain_HP.SetBinding(NumericBox.numberProperty, ltb_Binding3);

            Binding ltb_Binding4 = new Binding("LP_Gain") { Source = this };
            ltb_Binding4.Mode = BindingMode.TwoWay;
            ltb_Binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_gain_LP.SetBinding(NumericBox.numberProperty, ltb_Binding4);

            Binding ltb_Binding5 = new Binding("HP_Q") { Source = this };
            ltb_Binding5.Mode = BindingMode.TwoWay;
            ltb_Binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_q_HP.SetBinding(NumericBox.numberProperty, ltb_Binding5);

            Binding ltb_Binding6 = new Binding("LP_Q") { Source = this };
            ltb_Binding6.Mode = BindingMode.TwoWay;
            ltb_Binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_q_LP.SetBinding(NumericBox.numberProperty, ltb_Binding6);

            // The target here is the page's own DragCount_HzGain. Delay 100 waits 100 ms after the
            // last target change before updating Hz_Gain_SendData, so a burst of drag deltas
            // reaches it as a single update.
            Binding ltb_Binding8 = new Binding("Hz_Gain_SendData") { Source = this };
            ltb_Binding8.Mode = BindingMode.TwoWay;
            ltb_Binding8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ltb_Binding8.Delay = 100;
            this.SetBinding(DragCount_HzGainProperty, ltb_Binding8);
            #endregion
        }
        /// <summary>
        /// The page properties are the binding targets and the dots are the sources. Binding
        /// therefore pulls each dot's current value in, and, being two-way, assigning HP_Hz and the
        /// others (as SetHzdB_X_Y does) writes back to the dot.
        /// </summary>
        public void setBinding_Data()  //数据->控件
        {
            #region data->CONTROL
            Binding ltb_Binding7 = new Binding("Hz") { Source = dotHP };
            ltb_Binding7.Mode = BindingMode.TwoWay;
            ltb_Binding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(HP_HzProperty, ltb_Binding7);

            Binding ltb_Binding9 = new Binding("Gain") { Source = dotHP };
            ltb_Binding9.Mode = BindingMode.TwoWay;
            ltb_Binding9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(HP_GainProperty, ltb_Binding9);

            Binding ltb_Binding10 = new Binding("Type") { Source = dotHP };
            ltb_Binding10.Mode = BindingMode.TwoWay;
            ltb_Binding10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(HP_TypeProperty, ltb_Binding10);

            Binding ltb_Binding11 = new Binding("Q") { Source = dotHP };
            ltb_Binding11.Mode = BindingMode.TwoWay;
            ltb_Binding11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(HP_QProperty, ltb_Binding11);

            Binding ltb_Binding12 = new Binding("IsEnabled") { Source = dotHP };
            ltb_Binding12.Mode = BindingMode.TwoWay;
            ltb_Binding12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(HP_EnabledProperty, ltb_Binding12);

            Binding ltb_Binding13 = new Binding("Hz") { Source = dotLP };
            ltb_Binding13.Mode = BindingMode.TwoWay;
            ltb_Binding13.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(LP_HzProperty, ltb_Binding13);

            Binding ltb_Binding14 = new Binding("Gain") { Source = dotLP };
            ltb_Binding14.Mode = BindingMode.TwoWay;
            ltb_Binding14.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(LP_GainProperty, ltb_Binding14);

            Binding ltb_Binding15 = new Binding("Type") { Source = dotLP };
            ltb_Binding15.Mode = BindingMode.TwoWay;
            ltb_Binding15.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(LP_TypeProperty, ltb_Binding15);

            Binding ltb_Binding16 = new Binding("Q") { Source = dotLP };
            ltb_Binding16.Mode = BindingMode.TwoWay;
            ltb_Binding16.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(LP_QProperty, ltb_Binding16);

            Binding ltb_Binding17 = new Binding("IsEnabled") { Source = dotLP };
            ltb_Binding17.Mode = BindingMode.TwoWay;
            ltb_Binding17.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(LP_EnabledProperty, ltb_Binding17);
            #endregion
        }

        #region [自定义函数]
        /// <summary>
        /// Log mapping: X = (log10(hz) − log10_minHz) × width / decades. At width 800, 200 Hz gives
        /// (2.301 − 1.301) × 266.7 ≈ 266.7. NaN returns 0, while zero or negative hz passes through
        /// Math.Log10 and yields a non-finite X.
        /// </summary>
        public double HzToX(double hz)
        {
            if (double.IsNaN(hz))
                return 0;
            double x = (Math.Log10(hz) - log10_minHz) * (width / loghz_divisor);
            return x;
        }
        /// <summary>
        /// Inverse of HzToX. X=400 at width 800 gives 10^(1.5 + 1.301) ≈ 632 Hz.
        /// </summary>
        public double XToHZ(double X)
        {
            double hz = Math.Pow(10, X * loghz_divisor / width + log10_minHz);//X轴数值到hz值转换
            return hz;
        }
        /// <summary>
        /// Maps a 48 dB span linearly over the height with 0 dB at the centre. At height 480, +24
        /// dB gives 0, 0 dB gives 240 and −12 dB gives 360.
        /// </summary>
        public double dBToY(double dB)
        {
            return ((-dB) * (height / 48)) + (height / 2);
        }
        /// <summary>
        /// Inverse of dBToY. It divides by height, so it only makes sense after Canvas_SizeChanged
        /// has set a nonzero height.
        /// </summary>
        public double YTodB(double Y)
        {
            return -((Y / height * 48) - 24);//Y轴数值到dB值转换
        }

        /// <summary>
        /// Does nothing while the page is hidden. Otherwise it rebuilds the whole curve and then
        /// repositions both dots.
        /// </summary>
        public void setPloyLine()
        {
            if (!IsVisible)
                return;
            // Adds one point per pixel column from 0 to canvas_bg.ActualWidth inclusive, e.g. 801
            // points at width 800. Each Y is the sum of both filters' dB responses at that
            // column's frequency, so the line shows the combined response.
            PointCollection TMPpoints = new PointCollection();//用于容纳点
            double i = 0, j;//i 横轴数据源  j 纵轴数据源
            for (i = 0; i <= canvas_bg.ActualWidth; i++)//最大界限根据canvas宽度自动计算
            {
                j = dotHP.getdB_X(XToHZ(i)) + dotLP.getdB_X(XToHZ(i));
                TMPpoints.Add(new Point(i, dBToY(j)));//添加一个点
            }
            // The loop always adds the point at i=0, so a last point always exists. Repeating its
            // Y at width+3 carries the curve past the right edge.
            TMPpoints.Add(new Point(width + 3, TMPpoints[TMPpoints.Count - 1].Y));//延长右侧一小段直线
            //移除所有点
            Line_sum.Points.Clear();
            // The points are built in a separate collection and assigned in one step, so Line_sum
            // is never updated point by point during the loop.
            Line_sum.Points = null;
            //添加所有点
            Line_sum.Points = TMPpoints;
            //限幅显示thump按键
            SetThumb_Main();
        }
        //thump1,thump2 移动到指定x,y坐标位置
        public void SetHzdB_X_Y(double x, double y, int index)
        {
            // Converts a pixel position into frequency and gain for index 0 (HP) or index 1 (LP).
            // Any other index still converts and clamps but stores nothing.
            int tempTP = HP_Type;
            if (index == 1) tempTP = LP_Type;

            //半程限制
            if (tempTP != 0)
            { y = (y - height / 2) * 2 + height / 2; }

            // For a type other than 0, the step above doubled y's distance from the centre line,
            // so the drag covers twice the gain. At height 480, y=180 gives 12 dB instead of 6 dB.
            double Hz = XToHZ(x);
            double dB = YTodB(y);
            //限幅
            if (Hz > maxLimitHz) Hz = maxLimitHz;
            else if (Hz < minLimitHz) Hz = minLimitHz;
            if (dB > maxLimitdB) dB = maxLimitdB;
            else if (dB < minLimitdB) dB = minLimitdB;

            // Values arriving here are clamped to 20–20000 Hz and ±24 dB. Hz is rounded to a whole
            // number and gain to 0.1 dB, and each assignment reaches the dot through the two-way
            // binding.
            switch (index)
            {
                case 0:
                    HP_Hz = Math.Round(Hz);
                    HP_Gain = Math.Round(dB, 1);
                    break;
                case 1:
                    LP_Hz = Math.Round(Hz);
                    LP_Gain = Math.Round(dB, 1);
                    break;
            }
        }
        //限幅显示Thump图标
        public void SetThumb_Main()
        {
            // Places both dots from the current property values, HP first and LP second, by
            // converting Hz and gain back to pixels.
            double dB = HP_Gain;
            double Hz = HP_Hz;
            int tempTP = HP_Type;

            for (int index = 0; index < 2; index++)//先设置hp后设置lp
            {
                if (index == 1)
                {
                    dB = LP_Gain;
                    Hz = LP_Hz;
                    tempTP = LP_Type;
                }
                //半程的显示隐射对应值处理
                if (tempTP != 0)
                { dB = dB / 2; }

                // For a non-zero type the gain was halved above, mirroring the doubling in
                // SetHzdB_X_Y, so a 12 dB gain is drawn at the 6 dB height.
                double newX = HzToX(Hz);
                double newY = dBToY(dB);
                //限幅显示，其实就是限制可显示区，例如,dot超出区域就不显示了。
                if (newX < margeX1)
                    newX = margeX1;
                else if (newX > margeX2)
                    newX = margeX2;
                // Any position outside the margeX/margeY box is pinned to its edge, so a dot for
                // an out-of-range value stays on the border of the canvas.
                if (newY < margeY1)
                    newY = margeY1;
                else if (newY > margeY2)
                    newY = margeY2;
                //==
                if (index == 0)
                {
                    dotHP.DotPoint = new Point(newX, newY);
                }
                else
                {
                    dotLP.DotPoint = new Point(newX, newY);
                }
            }
        }

        #region -信号发送部分-
        //改变增益方法
        private bool setChangGain()//改变增益时要比较一下
        {
            return false;
        }
        #endregion

        #endregion
    }
}
