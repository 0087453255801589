/*
 * Draws and edits a ten-point equaliser on a canvas with a logarithmic frequency axis and a dB
 * axis, and sends the edits to channel data and over UDP; the point at FIR_EQ_Index is sent as a
 * block of FIR coefficients instead. Each point's EQ_dot object is bound two-way to the *_Line
 * properties, and the channel's point data is bound to the *_SendData properties with a 50 ms
 * delay. setSwapData copies values between these two groups. Dragging the thumb writes Hz_Line and
 * Gain_Line and bumps DragCount_HzGain, whose 200 ms delayed binding runs the Hz_Gain_SendData
 * setter, which stores and sends the values. The isDrag and isDataLoading flags hold back redraws
 * and copying while a drag or a bulk load is under way. Canvas_SizeChanged sets width, height and
 * the log range that every pixel conversion relies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// FIR_EQ_Page.xaml 的交互逻辑
    /// </summary>
    public partial class FIR_EQ_Page : System.Windows.Controls.Page
    {
        /// <summary>
        /// The five *_SendData properties, with IsRefreshing and CH_IsEnabled, all report to
        /// SendDataPropertyChanged. setBinding_SendData and setBindingChData bind them to the
        /// channel data, so a change here means the channel side has moved.
        /// </summary>
        public static readonly DependencyProperty Hz_SendDataProperty = DependencyProperty.Register
            ("Hz_SendData", typeof(double), typeof(FIR_EQ_Page), new PropertyMetadata(100.0, new PropertyChangedCallback(SendDataPropertyChanged)));

        public static readonly DependencyProperty Gain_SendDataProperty = DependencyProperty.Register
            ("Gain_SendData", typeof(double), typeof(FIR_EQ_Page), new PropertyMetadata(15.0, new PropertyChangedCallback(SendDataPropertyChanged)));

        public static readonly DependencyProperty Q_SendDataProperty = DependencyProperty.Register
            ("Q_SendData", typeof(double), typeof(FIR_EQ_Page), new PropertyMetadata(0.50, new PropertyChangedCallback(SendDataPropertyChanged)));

        public static readonly DependencyProperty Type_SendDataProperty = DependencyProperty.Register
            ("Type_SendData", typeof(int), typeof(FIR_EQ_Page), new PropertyMetadata(0, new PropertyChangedCallback(SendDataPropertyChanged)));

        public static readonly DependencyProperty IsDotEnabled_SendDataProperty = DependencyProperty.Register
            ("IsDotEnabled_SendData", typeof(bool), typeof(FIR_EQ_Page), new PropertyMetadata(true, new PropertyChangedCallback(SendDataPropertyChanged)));

        public static readonly DependencyProperty IsRefreshingProperty = DependencyProperty.Register(
          "IsRefreshing", typeof(bool), typeof(FIR_EQ_Page), new PropertyMetadata(false, new PropertyChangedCallback(SendDataPropertyChanged)));

        public static readonly DependencyProperty CH_IsEnabledProperty = DependencyProperty.Register(
         "CH_IsEnabled", typeof(bool), typeof(FIR_EQ_Page), new PropertyMetadata(false, new PropertyChangedCallback(SendDataPropertyChanged)));

        /// <summary>
        /// Counter with no change callback. It is bound two-way with a 200 ms delay to
        /// Hz_Gain_SendData, so only the last increment within that window reaches the setter that
        /// sends data.
        /// </summary>
        public static readonly DependencyProperty DragCount_HzGainProperty = DependencyProperty.Register(
        "DragCount_HzGain", typeof(int), typeof(FIR_EQ_Page), new PropertyMetadata(0));

        /// <summary>
        /// Thumb position in canvas pixels. It is bound two-way to the selected EQ_dot's DotPoint
        /// and written by SetThumb_Main.
        /// </summary>
        public static readonly DependencyProperty HZ_PointProperty = DependencyProperty.Register(
      "HZ_Point", typeof(Point), typeof(FIR_EQ_Page), new PropertyMetadata(new Point(0, 0)));

        /// <summary>
        /// The *_Line properties, Dot and IsReFresh1 report to MyPropertyChanged. setBinding_Data
        /// binds them to the EQ_dot chosen by Dot, so they always describe the selected point.
        /// </summary>
        public static readonly DependencyProperty Hz_LineProperty = DependencyProperty.Register(
        "Hz_Line", typeof(double), typeof(FIR_EQ_Page), new PropertyMetadata(2000.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty Gain_LineProperty = DependencyProperty.Register(
        "Gain_Line", typeof(double), typeof(FIR_EQ_Page), new PropertyMetadata(15.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty Q_LineProperty = DependencyProperty.Register(
        "Q_Line", typeof(double), typeof(FIR_EQ_Page), new PropertyMetadata(0.50, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty Type_LineProperty = DependencyProperty.Register(
     "Type_Line", typeof(int), typeof(FIR_EQ_Page), new PropertyMetadata(0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty IsDotEnabledProperty = DependencyProperty.Register(
        "IsDotEnabled", typeof(bool), typeof(FIR_EQ_Page), new PropertyMetadata(true, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty IsHasGainProperty = DependencyProperty.Register(
    "IsHasGain", typeof(bool), typeof(FIR_EQ_Page), new PropertyMetadata(true));

        public static readonly DependencyProperty IsHasQProperty = DependencyProperty.Register(
"IsHasQ", typeof(bool), typeof(FIR_EQ_Page), new PropertyMetadata(true));

        public static readonly DependencyProperty DotProperty = DependencyProperty.Register(
            "Dot", typeof(int), typeof(FIR_EQ_Page), new PropertyMetadata(0, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Summed response curve. setPloyLine and SetAll_line replace it with a new collection on
        /// each redraw.
        /// </summary>
        public static readonly DependencyProperty LineSum_PCProperty = DependencyProperty.Register(
            "LineSum_PC", typeof(PointCollection), typeof(FIR_EQ_Page), new PropertyMetadata(new PointCollection()));

        public static readonly DependencyProperty IsReFresh1Property = DependencyProperty.Register(
     "IsReFresh1", typeof(bool), typeof(FIR_EQ_Page), new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));

        private double height;

        /// <summary>
        /// Pixel bounds of the drawable area, taken from the frequency and dB limits in
        /// Canvas_SizeChanged. SetThumb_Main clamps the thumb to them.
        /// </summary>
        private double margeX1;

        private double margeX2;

        private double margeY1;

        private double margeY2;

        /// <summary>
        /// Frequency span of the x axis. With 20 Hz and 20 kHz the axis covers three decades, which
        /// Canvas_SizeChanged stores in loghz_divisor.
        /// </summary>
        private double maxHz = 20000D;

        private double minHz = 20D;

        /// <summary>
        /// Placeholders until Canvas_SizeChanged computes the real logarithms of minHz and maxHz.
        /// </summary>
        private double log10_minHz = 1;

        private double log10_maxHz = 2;

        private double loghz_divisor = 2;

        private double width = 800;

        /// <summary>
        /// Limits applied to a dragged point in SetHzdB_X_Y and used for the margins.
        /// </summary>
        private double maxLimitHz = 20000;

        private double minLimitHz = 20;

        private double maxLimitdB = 24;//最大值

        private double minLimitdB = -24;//最小值

        /// <summary>
        /// Set while a drag is being handled. MyPropertyChanged and IsReFresh2 skip redrawing and
        /// copying while it is true.
        /// </summary>
        private bool isDrag;//是否调节滑棒

        /// <summary>
        /// Set while bindings are rebuilt or channel data is reloaded. MyPropertyChanged does
        /// nothing further while it is true, which stops half-loaded values from being redrawn or
        /// copied back.
        /// </summary>
        private bool isDataLoading;//是否正在讲数据交换

        /// <summary>
        /// Which list com_type last showed. It starts true, so the first SetCombox_items call with
        /// a type of 0 switches to FilterStr_TY.
        /// </summary>
        private bool isHL = true;//是否是高低通

        private List<EQ_dot> EQData = new List<EQ_dot>();//数据

        /// <summary>
        /// Taken from QuanJu.CH1 when the page is created. Every null check on chEQdata guards the
        /// channel reads and sends.
        /// </summary>
        private EQdata_CH chEQdata = QuanJu.CH1.EQdata;

        /// <summary>
        /// Index of the point handled as FIR. The constructor sets it to 9, the last point.
        /// </summary>
        private int FIR_EQ_Index;

        /// <summary>
        /// Counts drag deltas so that setPloyLine runs on every second one only.
        /// </summary>
        private int DragCount;

        private int hz_gain_SendData;

        public double Hz_SendData
        {
            get { return (double)GetValue(Hz_SendDataProperty); }

            set { SetValue(Hz_SendDataProperty, value); }
        }

        public double Gain_SendData
        {
            get { return (double)GetValue(Gain_SendDataProperty); }

            set { SetValue(Gain_SendDataProperty, value); }
        }

        public double Q_SendData
        {
            get { return (double)GetValue(Q_SendDataProperty); }

            set { SetValue(Q_SendDataProperty, value); }
        }

        public int Type_SendData
        {
            get { return (int)GetValue(Type_SendDataProperty); }

            set { SetValue(Type_SendDataProperty, value); }
        }

        public bool IsDotEnabled_SendData
        {
            get { return (bool)GetValue(IsDotEnabled_SendDataProperty); }

            set { SetValue(IsDotEnabled_SendDataProperty, value); }
        }

        public bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }

            set { SetValue(IsRefreshingProperty, value); }
        }

        public bool CH_IsEnabled
        {
            get { return (bool)GetValue(CH_IsEnabledProperty); }

            set { SetValue(CH_IsEnabledProperty, value); }
        }

        public int DragCount_HzGain
        {
            get { return (int)GetValue(DragCount_HzGainProperty); }

            set { SetValue(DragCount_HzGainProperty, value); }
        }

        public Point HZ_Point
        {
            get { return (Point)GetValue(HZ_PointProperty); }

            set { SetValue(HZ_PointProperty, value); }
        }

        public double Hz_Line
        {
            get { return (double)GetValue(Hz_LineProperty); }

            set { SetValue(Hz_LineProperty, value); }
        }

        public double Gain_Line
        {
            get { return (double)GetValue(Gain_LineProperty); }

            set { SetValue(Gain_LineProperty, value); }
        }

        public double Q_Line
        {
            get { return (double)GetValue(Q_LineProperty); }

            set { SetValue(Q_LineProperty, value); }
        }

        public int Type_Line
        {
            get { return (int)GetValue(Type_LineProperty); }

            set { SetValue(Type_LineProperty, value); }
        }

        public bool IsDotEnabled
        {
            get { return (bool)GetValue(IsDotEnabledProperty); }

            set { SetValue(IsDotEnabledProperty, value); }
        }

        public bool IsHasGain
        {
            get { return (bool)GetValue(IsHasGainProperty); }

            set { SetValue(IsHasGainProperty, value); }
        }

        public bool IsHasQ
        {
            get { return (bool)GetValue(IsHasQProperty); }

            set { SetValue(IsHasQProperty, value); }
        }

        public int Dot
        {
            get { return (int)GetValue(DotProperty); }

            set { SetValue(DotProperty, value); }
        }

        public PointCollection LineSum_PC
        {
            get { return (PointCollection)GetValue(LineSum_PCProperty); }

            set { SetValue(LineSum_PCProperty, value); }
        }

        public bool IsReFresh1
        {
            get { return (bool)GetValue(IsReFresh1Property); }

            set { SetValue(IsReFresh1Property, value); }
        }

        public bool isReFresh2;//重绘标识
        /// <summary>
        /// Setting IsReFresh1 pushes through its binding to this setter, which redraws the selected
        /// curve unless a drag is active or the page has not loaded.
        /// </summary>
        public bool IsReFresh2
        {
            get { return isReFresh2; }
            set
            {
                isReFresh2 = value;
                if (!isDrag && IsLoaded)
                {
                    setPloyLine();
                }
            }
        }

        /// <summary>
        /// Builds ten points with starting frequencies from i*(i+2)*20+20, which gives 20, 80, 180
        /// … 2000 Hz for i = 0 to 9. Each point's index is its list position.
        /// </summary>
        public FIR_EQ_Page()
        {
            InitializeComponent();

            for (int i = 0; i < 10; i++)
            {
                EQ_dot eqd = new EQ_dot(i * (i + 2) * 20 + 20, EQData.Count);
                eqd.IsEnabled = true;
                EQData.Add(eqd);
            }
            // The end points get types 1 and 2. CHData2ViewData copies Type only for points 1 to
            // 8, so these two values stay as set here.
            EQData[0].Type = 1;
            EQData[9].Type = 2;

            FIR_EQ_Index = 9;
            // Runs before the bindings are created, so the first binding reads already carry the
            // channel's values.
            CHData2ViewData();

            DataContext = this;

            // Order matters: the control bindings need DataContext and this page's properties, and
            // setBinding_Data reads EQData[Dot] with Dot still 0.
            setBinding_Contorl();
            setBinding_Data();
            setBinding_Line();

            // The buttons in sp_bt are shown only when Uesr.getRank() is 2 or more.
            sp_bt.Visibility = Uesr.getRank() < 2 ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Handles changes to the view-side properties. It does property-specific work first, then
        /// redraws the selected curve and mirrors the value through setSwapData, but only outside
        /// drags, after loading and outside bulk loads.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FIR_EQ_Page lh = (obj as FIR_EQ_Page);
            if (lh.EQData == null) { return; }
            switch (e.Property.Name)
            {
                case nameof(Hz_Line):
                case nameof(Gain_Line):
                    break;

                // A new Q or type may have to be clamped, so setQ_Line runs before the redraw.
                case nameof(Q_Line):
                case nameof(Type_Line):
                lh.setQ_Line();
                    break;

                case nameof(IsDotEnabled):
                lh.SetThumb_Visibility();
                    break;

                // Selecting another point rebinds every *_Line property to that point. The common
                // tail then redraws its curve, and setSwapData("Dot") matches no case.
                case nameof(Dot):
                lh.setBinding_Data();
                    break;

                // IsReFresh1 does its redraw through the IsReFresh2 setter, so it returns here and
                // skips the common tail.
                case nameof(IsReFresh1)://重绘
                    return;
            }
            if (lh.isDrag == false && lh.IsLoaded && !lh.isDataLoading)
            {
                // While the channel reports a refresh, the curve is left alone.
                // SynData_ControlAndSend redraws everything once the refresh ends, but the value
                // is still mirrored.
                if (!lh.IsRefreshing) lh.setPloyLine();
                lh.setSwapData(e.Property.Name);
            }
        }

        /// <summary>
        /// Handles changes that come from the channel side.
        /// </summary>
        private static void SendDataPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FIR_EQ_Page ly = (obj as FIR_EQ_Page);
            switch (e.Property.Name)
            {
                // SynData_ControlAndSend returns while IsRefreshing is true, so the reload happens
                // when the flag drops back to false.
                case nameof(IsRefreshing)://数据加载判断
                ly.SynData_ControlAndSend();
                    return;
                // The bypass state changes every curve, so all of them are redrawn, except during
                // a refresh.
                case nameof(CH_IsEnabled)://bypass
                    if(!ly.IsRefreshing) ly.SetAll_line();
                    return;
            }
           ly.setSwapData(e.Property.Name);
        }

        /// <summary>
        /// 当前点与界面、通道数据之间的交换
        /// </summary>
        private void setSwapData(string name)
        {
            // For the FIR point, an edit on the view side is written straight into the channel
            // point and DragCount_HzGain is bumped, so the delayed setter sends the whole FIR
            // block. These edits are not mirrored to *_SendData. Changes coming from *_SendData
            // fall through to the mirroring below.
            if (Dot == FIR_EQ_Index && chEQdata != null)
            {
                bool isFirChanged = true;
                switch (name)
                {
                    case nameof(Hz_Line):
                        chEQdata.getEQDotData(Dot).setHZ(Hz_Line);
                        break;
                    case nameof(Gain_Line):
                        chEQdata.getEQDotData(Dot).setGain(Gain_Line);
                        break;
                    case nameof(Q_Line):
                        chEQdata.getEQDotData(Dot).setBW(Q_Line);
                        break;
                    case nameof(Type_Line):
                        chEQdata.getEQDotData(Dot).setType(Type_Line);
                        break;
                    case nameof(IsDotEnabled):
                        chEQdata.getEQDotData(Dot).setIsEnabled(IsDotEnabled);
                        break;
                    default:
                        isFirChanged = false;
                        break;
                }
                if (isFirChanged)
                {
                    DragCount_HzGain += 1;
                    return;
                }
            }

            // Copies each changed value to its counterpart in the other group. Copying back an
            // equal value does not fire the callback again, so the pair settles after one round.
            switch (name)
            {
                case nameof(Hz_SendData):
                    Hz_Line = Hz_SendData;
                    break;
                case nameof(Gain_SendData):
                    Gain_Line = Gain_SendData;
                    break;
                case nameof(Q_SendData):
                    Q_Line = Q_SendData;
                    break;
                case nameof(Type_SendData):
                    Type_Line = Type_SendData;
                    break;
                case nameof(IsDotEnabled_SendData):
                    IsDotEnabled = IsDotEnabled_SendData;
                    break;
                case nameof(Hz_Line):
                    Hz_SendData = Hz_Line;
                    break;
                case nameof(Gain_Line):
                    Gain_SendData = Gain_Line;
                    break;
                case nameof(Q_Line):
                    Q_SendData = Q_Line;
                    break;
                case nameof(Type_Line):
                    Type_SendData = Type_Line;
                    break;
                case nameof(IsDotEnabled):
                    IsDotEnabled_SendData = IsDotEnabled;
                    break;
            }
        }

        /// <summary>
        /// The channel bindings are made here rather than in the constructor; then every curve is
        /// drawn once.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            setBindingChData();//CH_IsEnabled
            SetAll_line();
        }

        /// <summary>
        /// Rebuilds the grid and labels and recomputes the scale whenever the canvas size changes.
        /// Every conversion between pixels and Hz or dB relies on these values.
        /// </summary>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            canvas_bg.Children.Clear();
            grid_lable_y.Children.Clear();
            width = canvas_bg.ActualWidth;
            height = canvas_bg.ActualHeight;

            // With minHz 20 and maxHz 20000, log10_minHz is about 1.301 and the divisor is 3.
            // HzToX(2000) then lands at two thirds of the width, for example 600 px on a 900 px
            // canvas.
            log10_minHz = Math.Log10(minHz);
            log10_maxHz = Math.Log10(maxHz);
            loghz_divisor = log10_maxHz - log10_minHz;

            // Because the limits equal the axis ends, margeX1 is 0, margeX2 is the width, margeY1
            // is 0 and margeY2 is the height.
            margeX1 = HzToX(minLimitHz);
            margeX2 = HzToX(maxLimitHz);
            margeY1 = dBToY(maxLimitdB);
            margeY2 = dBToY(minLimitdB);

            // 画横线
            for (int i = 0; i < 9; i++)
            {
                // Nine horizontal lines at eighths of the height. YTodB labels them from 24 dB at
                // the top down to -24 dB at the bottom, in 6 dB steps.
                Line linedB = new Line();
                linedB.SnapsToDevicePixels = true;
                linedB.SetResourceReference(Shape.StrokeProperty, "DefaultColor");
                linedB.X1 = 0;
                linedB.X2 = width;
                linedB.Y1 = height / 8 * i;
                linedB.Y2 = linedB.Y1;
                canvas_bg.Children.Add(linedB);

                Label labeldB = new Label();
                labeldB.VerticalAlignment = VerticalAlignment.Top;
                labeldB.FontSize = 10;
                labeldB.Content = YTodB(linedB.Y1) + "dB";
                labeldB.Margin = new Thickness(0, linedB.Y1 - 7, 0, 0);
                grid_lable_y.Children.Add(labeldB);
            }

            // 10 Hz and 25000 Hz lie outside the 20 Hz to 20 kHz axis, so their lines map to x
            // positions left of 0 and right of the width.
            double[] showFrequencies = { 10, 20, 30, 40, 50, /*
*/                                          60, 70, 80, 90, 100, /*
*/                                          200, 300, 400, 500, 600, 700, 800, 900, 1000, /*
*/                                          2000,3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, /*
*/                                          20000, 25000
    };

            // 显示频点
            for (int i = 0; i < showFrequencies.Length; i++)
            {
                Line linehz = new Line();
                linehz.SnapsToDevicePixels = true;
                linehz.SetResourceReference(Shape.StrokeProperty, "DefaultColor");
                linehz.X1 = HzToX(showFrequencies[i]);
                linehz.Y1 = 0;
                linehz.X2 = HzToX(showFrequencies[i]);
                linehz.Y2 = height;
                canvas_bg.Children.Add(linehz);
            }

            // Each axis label is shifted 20 px left of its frequency's x position.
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
            // The curves depend on width and height, so they are rebuilt once the page is loaded.
            if (IsLoaded)
                SetAll_line();
        }

        /// <summary>
        /// 控制滑块设置
        /// </summary>
        private void setBinding_Contorl()
        {
            // The EQ box and the FIR box for frequency share one binding to Hz_Line; gain below
            // works the same way.
            Binding bdHz = new Binding("Hz_Line") { Source = this };
            bdHz.Mode = BindingMode.TwoWay;
            bdHz.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Fre.SetBinding(NumericBox.numberProperty, bdHz);
            nb_hz_fir.SetBinding(NumericBox.numberProperty, bdHz);

            Binding gainHz = new Binding("Gain_Line") { Source = this };
            gainHz.Mode = BindingMode.TwoWay;
            gainHz.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Gain.SetBinding(NumericBox.numberProperty, gainHz);
            nb_gain_fir.SetBinding(NumericBox.numberProperty, gainHz);

            // QuanJu.Basic1.QType chooses the unit and range of the Q boxes. With 1 they show
            // "Oct" and use the limits in that branch; otherwise they show "Q" with 0.1 to 20 for
            // EQ points and 0.1 to 1.25 for the FIR point.
            if (QuanJu.Basic1.QType == 1)
            {
                user_Q.danwei = "Oct";
                nb_q_fir.danwei= "Oct";
                nb_q_fir.max=user_Q.max=6.67;
                nb_q_fir.min = 1.13;
                user_Q.min = 0.07;
            }
            else
            {
                user_Q.danwei = "Q";
                nb_q_fir.danwei = "Q";
                user_Q.max = 20;
                nb_q_fir.max = 1.25;
                user_Q.min = nb_q_fir.min = 0.1;
            }
            Binding q_Hz = new Binding("Q_Line") { Source = this };
            q_Hz.Mode = BindingMode.TwoWay;
            q_Hz.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The Q boxes go through ConverQType, while Q_Line itself keeps the stored value.
            q_Hz.Converter = new ConverQType();
            user_Q.SetBinding(NumericBox.numberProperty, q_Hz);
            nb_q_fir.SetBinding(NumericBox.numberProperty, q_Hz);

            // Links IsReFresh1 to the plain CLR property IsReFresh2. IsReFresh2 raises no change
            // notification, so only writes to IsReFresh1 travel through this binding.
            Binding isRef = new Binding("IsReFresh2") { Source = this };
            isRef.Mode = BindingMode.TwoWay;
            isRef.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(IsReFresh1Property, isRef);

            // Shows or hides the gain and Q boxes from IsHasGain and IsHasQ, through
            // fromat_VisToBool.
            Binding bindVis = new Binding("IsHasGain") { Source = this };
            bindVis.Converter = new fromat_VisToBool();
            bindVis.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Gain.SetBinding(VisibilityProperty, bindVis);

            Binding bindVis_q = new Binding("IsHasQ") { Source = this };
            bindVis_q.Converter = new fromat_VisToBool();
            bindVis_q.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Q.SetBinding(VisibilityProperty, bindVis_q);

        }

        /// <summary>
        /// Rebinds every per-point property to EQData[Dot], sets which panels and ranges apply to
        /// that point, then rebinds the channel side.
        /// </summary>
        public void setBinding_Data()
        {
            // The earlier isDataLoading value is kept and restored, so a call made during a bulk
            // load does not end that load early.
            bool b1 = isDataLoading;
            isDataLoading = true;
            // Dot must be 0 to 9 here, since it indexes EQData directly.
            EQ_dot ed = EQData[Dot];

            // Each SetBinding pulls the point's current value at once. isDataLoading stops those
            // changes from redrawing or being copied to the channel.
            Binding HZPoint = new Binding("DotPoint") { Source = ed };
            HZPoint.Mode = BindingMode.TwoWay;
            HZPoint.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(HZ_PointProperty, HZPoint);

            Binding hzl = new Binding("Hz") { Source = ed };
            hzl.Mode = BindingMode.TwoWay;
            hzl.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(FIR_EQ_Page.Hz_LineProperty, hzl);

            Binding gain = new Binding("Gain") { Source = ed };
            gain.Mode = BindingMode.TwoWay;
            gain.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(FIR_EQ_Page.Gain_LineProperty, gain);

            Binding ty = new Binding("Type") { Source = ed };
            ty.Mode = BindingMode.TwoWay;
            ty.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(FIR_EQ_Page.Type_LineProperty, ty);

            Binding q = new Binding("Q") { Source = ed };
            q.Mode = BindingMode.TwoWay;
            q.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(FIR_EQ_Page.Q_LineProperty, q);

            Binding Enable = new Binding("IsEnabled") { Source = ed };
            Enable.Mode = BindingMode.TwoWay;
            Enable.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(IsDotEnabledProperty, Enable);

            Binding hasQ = new Binding("IsHasQ") { Source = ed };
            hasQ.Mode = BindingMode.TwoWay;
            hasQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(IsHasQProperty, hasQ);

            Binding hasGain = new Binding("IsHasGain") { Source = ed };
            hasGain.Mode = BindingMode.TwoWay;
            hasGain.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(IsHasGainProperty, hasGain);

            // The FIR point uses the sp_FIR panel; its frequency and Q boxes are shown only for
            // rank 2 or more.
            if (Dot == FIR_EQ_Index)
            {
                sp_EQ.Visibility = Visibility.Hidden;
                sp_FIR.Visibility = Visibility.Visible;
                nb_hz_fir.Visibility= nb_q_fir.Visibility =(Uesr.getRank() < 2 ? Visibility.Collapsed : Visibility.Visible);
            }
            else
            {
                // Point 0 has no type selector. For rank below 2 its frequency and Q boxes are
                // hidden as well, matching SetHzdB_X_Y, which changes only its gain for those
                // ranks.
                com_type.Visibility = Dot == 0 ? Visibility.Collapsed : Visibility.Visible;
                sp_FIR.Visibility = Visibility.Hidden;
                sp_EQ.Visibility = Visibility.Visible;

                if (Uesr.getRank() < 2)
                {
                    user_Fre.Visibility = Dot == 0 ? Visibility.Collapsed : Visibility.Visible;
                    user_Q.Visibility = user_Fre.Visibility;
                }

                // Point 0 allows -16 to 5 dB, the same range SetHzdB_X_Y enforces when it is
                // dragged.
                if (Dot == 0)
                {
                    user_Gain.max = 5;
                    user_Gain.min = -16;
                }
                else
                {
                    user_Gain.max = 24;
                    user_Gain.min = -24;
                }
            }

            // Order: the type list is set first, then Q is clamped for that type, and the channel
            // side is bound last. Any channel value that differs is then copied into its *_Line
            // property while isDataLoading still blocks the copy back.
            SetCombox_items(ed.DotType);
            setQ_Line();
            setBinding_SendData();
            isDataLoading = b1;
        }

        /// <summary>
        /// Fixed wiring: each of the ten curves and radio buttons takes one EQ_dot as its
        /// DataContext. The wiring assumes EQData has exactly ten entries.
        /// </summary>
        public void setBinding_Line()
        {
            Line1.DataContext = EQData[0];
            Line2.DataContext = EQData[1];
            Line3.DataContext = EQData[2];
            Line4.DataContext = EQData[3];
            Line5.DataContext = EQData[4];
            Line6.DataContext = EQData[5];
            Line7.DataContext = EQData[6];
            Line8.DataContext = EQData[7];
            Line9.DataContext = EQData[8];
            Line10.DataContext = EQData[9];

            rb_H.DataContext = EQData[0];
            rb_1.DataContext = EQData[1];
            rb_2.DataContext = EQData[2];
            rb_3.DataContext = EQData[3];
            rb_4.DataContext = EQData[4];
            rb_5.DataContext = EQData[5];
            rb_6.DataContext = EQData[6];
            rb_7.DataContext = EQData[7];
            rb_8.DataContext = EQData[8];
            rb_L.DataContext = EQData[9];

            // The 200 ms delay holds back the target-to-source update. A burst of increments
            // during a drag therefore becomes one call to the Hz_Gain_SendData setter.
            Binding hzgain = new Binding("Hz_Gain_SendData") { Source = this };
            hzgain.Mode = BindingMode.TwoWay;
            hzgain.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            hzgain.Delay = 200;
            SetBinding(DragCount_HzGainProperty, hzgain);

            // The bypass checkbox and CH_IsEnabled update each other; a check change reaches
            // CH_IsEnabled after 50 ms.
            Binding by1 = new Binding("CH_IsEnabled") { Source = this };
            by1.Mode = BindingMode.TwoWay;
            by1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            by1.Delay = 50;
            cb_CHbypass.SetBinding(CheckBox.IsCheckedProperty, by1);
        }

        /// <summary>
        /// 复位确认后恢复默认EQ
        /// </summary>
        private void btReset_Click(object sender, RoutedEventArgs e)
        {
            // Returns without changes unless the user confirms.
            if (!MainWindow.Show_isokWindow((string)FindResource("tip_to_reset"))) { return; }

            // With QuanJu.TestFalge set and a channel present, defaults are written locally to
            // both the view and the channel. Otherwise the reset is requested with a UDP EQ_Reset
            // message.
            if (QuanJu.TestFalge && chEQdata != null)
            {
                RestEQ();
                for (int i = 0; i < 10; i++)
                {
                    EQDotData_CH edc = chEQdata.getEQDotData(i);
                    edc.setHZ(EQGroup_Table.InitFres[i]);
                    edc.setGain(0);
                    edc.setIsEnabled(true);
                    // Points 1 to 8 take the frequencies from EQGroup_Table.InitFres with Q 1.41
                    // and type 0. The end points go to 30 Hz and 15000 Hz with BW 1 and keep their
                    // types.
                    if (i > 0 && i < 9)
                    {
                        edc.setBW(1.41);
                        edc.setType(0);
                    }
                    else
                    {
                        if (i == 0)
                        {
                            edc.setHZ(30);
                        }
                        else
                        {
                            edc.setHZ(15000);
                        }
                        edc.setBW(1);
                    }
                }
                // Returns so that no UDP reset is sent after a local reset.
                SetAll_line();
                return;
            }
            UDP.SendStruct(Struct_test.Gongneng.EQ_Reset, Struct_test.Responsed.No, 0, Struct_test.in_out_flag.Input, 0, (byte)1);
        }

        /// <summary>
        /// Applies the same defaults as btReset_Click to the view points and turns the channel EQ
        /// on. Once the bypass binding exists, that change reaches chEQdata and triggers a full
        /// redraw.
        /// </summary>
        private void RestEQ()
        {
            for (int i = 0; i < 10; i++)
            {
                EQData[i].Hz = EQGroup_Table.InitFres[i];
                EQData[i].Gain = 0;
                EQData[i].IsEnabled = true;
                if (i > 0 && i < 9)
                {
                    EQData[i].Q = 1.41;
                    EQData[i].Type = 0;
                }
                else
                {
                    if (i == 0)
                    {
                        EQData[i].Hz = 30;
                    }
                    else
                    {
                        EQData[i].Hz = 15000;
                    }
                    EQData[i].Q = 1;
                }
            }
            CH_IsEnabled = true;
        }

        /// <summary>
        /// 赋值描述用
        /// </summary>
        private void CHData2ViewData()
        {
            // Copies every point's values from the channel into the view points; with no channel
            // it does nothing.
            if (chEQdata == null) { return; }
            for (int i = 0; i < 10; i++)
            {
                EQDotData_CH edc = chEQdata.getEQDotData(i);
                EQData[i].Hz = edc.HZ;
                EQData[i].Gain = edc.Gain;
                EQData[i].IsEnabled = edc.IsEnabled;
                EQData[i].Q = edc.BW;
                // Type is copied only for points 1 to 8, so the end points keep the types set in
                // the constructor.
                if (i > 0 && i < 9)
                {
                    EQData[i].Type = edc.Type;
                }
            }
            CH_IsEnabled = chEQdata.IsEnabled;
        }

        private void SynData_ControlAndSend()
        {
            // Skipped while the channel is still refreshing; SendDataPropertyChanged calls this
            // again when the flag clears.
            if (chEQdata == null || IsRefreshing) return;
            // isDataLoading makes the many property changes of the reload skip per-property
            // redraws and copying. One full redraw follows instead.
            isDataLoading = true;
            CHData2ViewData();
            isDataLoading = false;
            SetAll_line();
        }

        /// <summary>
        /// Called from Page_Loaded. The 50 ms delay on both bindings slows only updates sent back
        /// to the channel.
        /// </summary>
        private void setBindingChData()
        {
            if (chEQdata == null) { return; }

            Binding bindRefresh = new Binding("IsRefresh") { Source = chEQdata };
            bindRefresh.Mode = BindingMode.TwoWay;
            bindRefresh.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindRefresh.Delay = 50;
            SetBinding(IsRefreshingProperty, bindRefresh);

            Binding bindBypass = new Binding("IsEnabled") { Source = chEQdata };
            bindBypass.Mode = BindingMode.TwoWay;
            bindBypass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindBypass.Delay = 50;
            SetBinding(CH_IsEnabledProperty, bindBypass);
        }

        /// <summary>
        /// Chooses the type list for com_type from the point's DotType; a positive DotType takes
        /// FilterStr_HL.
        /// </summary>
        public void SetCombox_items(int type)
        {
            bool tgIsHL = type > 0;
            // The list is swapped only when the category changes. Type_Line is saved first and
            // written back afterwards, so the selected type survives the swap.
            if (isHL != tgIsHL)
            {
                isHL = tgIsHL;
                int tp = Type_Line;//原来的类型
                com_type.ItemsSource = null;
                if (isHL)
                {
                    com_type.ItemsSource = EQ_dot.FilterStr_HL;
                }
                else
                {
                    com_type.ItemsSource = EQ_dot.FilterStr_TY;
                }
                Type_Line = tp;//还原类型，会触发setQ
            }
        }

        /// <summary>
        /// 设置Q值
        /// </summary>
        public void setQ_Line()
        {
            // Clamps Q in place on the selected EQ_dot; the two-way binding then carries the
            // clamped value into Q_Line.
            if (EQData == null)
            { return; }

            EQ_dot q_ed = EQData[Dot];
            if (q_ed.DotType < 1)//非线性类型Q最大1.25
            {
                if (q_ed.Type == 1 || q_ed.Type == 2)
                {
                    if (q_ed.Q > 1.25)
                    {
                        q_ed.Q = 1.25;
                    }
                }
            }
        }

        /// <summary>
        /// Greys out the type, frequency, gain and Q controls when the selected point is disabled.
        /// </summary>
        public void SetThumb_Visibility()
        {
            com_type.IsEnabled = IsDotEnabled;
            user_Fre.IsEnabled = IsDotEnabled;
            user_Gain.IsEnabled = IsDotEnabled;
            user_Q.IsEnabled = IsDotEnabled;
        }

        /// <summary>
        /// 修改通道所有参数,改滑棒时不加载
        /// </summary>
        private void setBinding_SendData()
        {
            // Binds the *_SendData properties to the channel point matching Dot; with no channel
            // the old bindings stay.
            EQDotData_CH edc = getChDotData();

            if (edc == null) return;
            Binding hz_send = new Binding("HZ") { Source = edc };
            hz_send.Mode = BindingMode.TwoWay;
            hz_send.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Each binding uses a 50 ms delay, so quick edits made here reach the channel point
            // once they settle.
            hz_send.Delay = 50;
            SetBinding(FIR_EQ_Page.Hz_SendDataProperty, hz_send);

            Binding gain_send = new Binding("Gain") { Source = edc };
            gain_send.Mode = BindingMode.TwoWay;
            gain_send.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            gain_send.Delay = 50;
            SetBinding(FIR_EQ_Page.Gain_SendDataProperty, gain_send);

            Binding q_send = new Binding("BW") { Source = edc };
            q_send.Mode = BindingMode.TwoWay;
            q_send.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            q_send.Delay = 50;
            SetBinding(FIR_EQ_Page.Q_SendDataProperty, q_send);

            Binding ty_send = new Binding("Type") { Source = edc };
            ty_send.Mode = BindingMode.TwoWay;
            ty_send.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ty_send.Delay = 50;
            SetBinding(FIR_EQ_Page.Type_SendDataProperty, ty_send);

            Binding Enable_send = new Binding("IsEnabled") { Source = edc };
            Enable_send.Mode = BindingMode.TwoWay;
            Enable_send.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Enable_send.Delay = 50;
            SetBinding(FIR_EQ_Page.IsDotEnabled_SendDataProperty, Enable_send);
        }

        /// <summary>
        /// Returns the channel point for the selected index, or null when no channel is attached.
        /// </summary>
        public EQDotData_CH getChDotData()
        {
            if (chEQdata != null)
            {
                return chEQdata.getEQDotData(Dot);
            }
            return null;
        }

        /// <summary>
        /// Maps a frequency to an x pixel on the log axis. NaN maps to 0. Results outside 0 to
        /// width are possible for frequencies outside minHz to maxHz.
        /// </summary>
        public double HzToX(double hz)
        {
            if (double.IsNaN(hz))
            {
                return 0;
            }
            double x = ((Math.Log10(hz) - log10_minHz) * (width / (loghz_divisor)));

            return x;
        }

        /// <summary>
        /// Inverse of HzToX. With width 900, x = 600 gives 10^(600*3/900 + 1.301), which is about
        /// 2000 Hz.
        /// </summary>
        public double XToHZ(double X)
        {
            double x = Math.Pow(10, X * loghz_divisor / width + log10_minHz);
            return x;
        }

        /// <summary>
        /// Maps gain to y with 0 dB at mid-height and 48 dB across the full height. With height
        /// 480, 6 dB gives -60 + 240 = 180.
        /// </summary>
        public double dBToY(double dB)
        {
            double y = -dB * (height / 48) + height / 2;
            return y;
        }

        /// <summary>
        /// Inverse of dBToY. With height 480, y = 180 gives -(18 - 24) = 6 dB.
        /// </summary>
        public double YTodB(double Y)
        {
            double x = -(Y / height * 48 - 24);
            return x;
        }

        /// <summary>
        /// Converts each thumb move into new frequency and gain for the selected point.
        /// </summary>
        private void thump_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // isDrag stops MyPropertyChanged from redrawing or copying while SetHzdB_X_Y writes
            // Gain_Line and Hz_Line. The values reach the channel through the delayed counter
            // instead.
            isDrag = true;
            Thumb thump_Hz = sender as Thumb;
            //确保thump_Hz的宽高更新完成，源码中已经明确反映会影响canvas的调用，因为没更新宽高情况下Canvas的ActualWidth|ActualHeight属性值”不会实时更新“；
            //当执行GetLeft|GetTop方法时不会根据Thumb的坐标更新Actual属性,进而使计算数值不精准。添加上面的Handle解决问题。
            thump_Hz.UpdateLayout();
            //移动点的原来像素点加上移动的量
            double x = Canvas.GetLeft(thump_Hz) + e.HorizontalChange;
            // The new position is the thumb's current canvas coordinates plus the drag delta.
            double y = Canvas.GetTop(thump_Hz) + e.VerticalChange;

            SetHzdB_X_Y(x, y);
            // Redraws on every second delta only, which halves the redraw work during a drag.
            DragCount++;
            // Each increment restarts the 200 ms binding delay, so the setter that stores and
            // sends runs about 200 ms after the last movement.
            DragCount_HzGain += 1;
            if (DragCount >= 2)
            {
                setPloyLine();
                DragCount = 0;
            }
            isDrag = false;
        }

        /// <summary>
        /// Redraws once on release so the final position is drawn even when the last delta skipped
        /// redrawing.
        /// </summary>
        private void thump_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isDrag = true;
            setPloyLine();
            isDrag = false;
            // Resetting the counter is itself a change of the bound target, so one more delayed
            // call of the Hz_Gain_SendData setter follows and sends the final values.
            DragCount_HzGain = 0;
        }

        /// <summary>
        /// Draws all curves at 0.1 opacity and the curve of the selected point at 0.5.
        /// </summary>
        public void updateLineOpacity()
        {
            Line1.Opacity = Line2.Opacity = Line3.Opacity = Line4.Opacity = /*
*/Line5.Opacity = Line6.Opacity = Line7.Opacity = Line8.Opacity = Line9.Opacity = Line10.Opacity = 0.1;
            switch (Dot)
            {
                case 0:
                    Line1.Opacity = 0.5;
                    break;

                case 1:
                    Line2.Opacity = 0.5;
                    break;

                case 2:
                    Line3.Opacity = 0.5;
                    break;

                case 3:
                    Line4.Opacity = 0.5;
                    break;

                case 4:
                    Line5.Opacity = 0.5;
                    break;

                case 5:
                    Line6.Opacity = 0.5;
                    break;

                case 6:
                    Line7.Opacity = 0.5;
                    break;

                case 7:
                    Line8.Opacity = 0.5;
                    break;

                case 8:
                    Line9.Opacity = 0.5;
                    break;

                case 9:
                    Line10.Opacity = 0.5;
                    break;
            }
        }

        /// <summary>
        ///  调节单个滑棒时(逐点鼠标移动时要重绘所有线)
        /// </summary>
        public void setPloyLine()
        {
            // Recomputes only the selected point's curve and the summed curve; the other points'
            // own curves stay as they are.
            if (!IsVisible)
            {
                return;
            }
            PointCollection pc_1 = new PointCollection();
            PointCollection pc_2 = new PointCollection();

            //开始重绘
            double X, X_temp_d = HzToX(Hz_Line);
            // X starts at the fractional part of the selected point's x position, so one sample
            // falls exactly on it. For x 600.4 the samples are 0.4, 1.4 … 600.4 …
            double temp_db = 0;
            double temp_db_sum = 0;

            // The point's curve starts and ends on the 0 dB line just outside the canvas, which
            // closes the shape.
            pc_1.Add(new Point(-2, height / 2));

            for (double i = X_temp_d - (int)(X_temp_d); i <= canvas_bg.ActualWidth; i++)
            {
                X = i;
                temp_db_sum = 0;
                // With the channel EQ bypassed, temp_db and the sum stay 0, so both curves are
                // drawn flat at 0 dB.
                if (CH_IsEnabled)
                {
                    temp_db = EQData[Dot].getdB_X(XToHZ(X));
                    for (int j = 0; j < EQData.Count; j++)
                    {
                        // The selected point's value was just computed, so it is reused in the sum
                        // rather than evaluated again.
                        if (Dot == j)
                        {
                            temp_db_sum += temp_db;
                            continue;
                        }
                        temp_db_sum += EQData[j].getdB_X(XToHZ(X));
                    }
                }

                pc_1.Add(new Point(X, dBToY(temp_db)));
                pc_2.Add(new Point(X, dBToY(temp_db_sum)));
            }//闭合曲线

            pc_1.Add(new Point(width + 1, height / 2));
            // The summed line is carried past the right edge at its last level.
            pc_2.Add((new Point(width + 3, pc_2[pc_2.Count - 1].Y)));

            // A new collection is assigned rather than the old one edited. The old one is emptied
            // first.
            EQData[Dot].Dot_Line.Clear();
            EQData[Dot].Dot_Line = pc_1;

            LineSum_PC.Clear();
            LineSum_PC = null;
            LineSum_PC = pc_2;

            // Moves the thumb to match the updated Hz_Line and Gain_Line.
            SetThumb_Main();
        }

        /// <summary>
        /// 全部重绘(加载时)
        /// </summary>
        public void SetAll_line()
        {
            // Full rebuild: places every point's marker, recomputes each point's curve and the
            // sum, and ends by positioning the thumb.
            if(!IsVisible) { return; }
            PointCollection[] pc = new PointCollection[EQData.Count];

            PointCollection pc_sum = new PointCollection();
            double X1 = 0, X2 = HzToX(Hz_Line);
            double db_sum = 0;
            double[] db_x = new double[EQData.Count];
            for (int x = 0; x < EQData.Count; x++)
            {
                Point p =new Point(); //设置各个滑棒位置
                p.X = HzToX(EQData[x].Hz);
                double y = EQData[x].Gain;
                // For a type other than 0 the marker sits at half the gain, the same halving
                // SetThumb_Main uses and SetHzdB_X_Y undoes.
                if (EQData[x].Type != 0) { y /= 2; }
                p.Y = dBToY(y);
                EQData[x].DotPoint = p;

                pc[x] = new PointCollection();
                // Unlike setPloyLine, these curves start at x 0 rather than -2.
                pc[x].Add(new Point(0, height / 2));
            }

            // Samples are aligned to the selected point's x position in the same way as in
            // setPloyLine.
            for (double x = X2 - (int)(X2); x <= canvas_bg.ActualWidth; x++)
            {
                X1 = x;
                db_sum = 0;
                // When bypassed, each point's curve keeps only its start and end points, and the
                // sum stays at 0 dB.
                if (CH_IsEnabled)
                {
                    for (int i = 0; i < EQData.Count; i++)
                    {
                        db_x[i] = EQData[i].getdB_X(XToHZ(X1));
                        db_sum += db_x[i];
                        pc[i].Add(new Point(X1, dBToY(db_x[i])));
                    }
                }

                pc_sum.Add(new Point(X1, dBToY(db_sum)));
            }

            for (int i = 0; i < EQData.Count; i++)
            {
                pc[i].Add(new Point(width + 1, height / 2));
                EQData[i].Dot_Line.Clear();
                EQData[i].Dot_Line = pc[i];
            }

            // Every curve is closed back to mid-height at the right; the summed line keeps its
            // last level past the edge.
            pc_sum.Add(new Point(width + 3, pc_sum[pc_sum.Count - 1].Y));
            LineSum_PC = null;
            LineSum_PC = pc_sum;
            pc=null;

            SetThumb_Main();
        }

        /// <summary>
        /// Converts a thumb pixel position to a frequency and gain for the selected point, applies
        /// the limits for that point, and writes the values.
        /// </summary>
        public void SetHzdB_X_Y(double x, double y)
        {
            if (Type_Line != 0)
            {
                // Undoes the half-height drawing used for nonzero types by doubling the offset
                // from mid-height. With height 480, y 180 becomes 120, which is 12 dB instead of
                // 6.
                y = (y - height / 2) * 2 + height / 2;
            }

            double hz = XToHZ(x);
            double db = YTodB(y);

            // Frequency is held to 20 Hz through 20 kHz and gain to ±24 dB before the
            // point-specific limits apply.
            if (hz > maxLimitHz) { hz = maxLimitHz; }
            else if (hz < minLimitHz) { hz = minLimitHz; }

            if (db > maxLimitdB) { db = maxLimitdB; }
            else if (db < minLimitdB) { db = minLimitdB; }

            // A point without gain always gets 0 dB, so only its frequency can be dragged.
            if (!IsHasGain)
            {
                db = 0;
            }

            // The FIR point is held at 2000 Hz or above with ±16 dB; point 0 is held to -16 to 5
            // dB.
            if (Dot == FIR_EQ_Index)
            {
                if (hz < 2000) { hz = 2000; }
                if (db > 16) { db = 16; }
                else if (db < -16) { db = -16; }
            }
            else if (Dot == 0)
            {
                if (db > 5) { db = 5; }
                else if (db < -16) { db = -16; }
            }

            // Gain is rounded to 0.1 dB and frequency to 1 Hz before they are assigned.
            Gain_Line = Math.Round(db, 1);
            // For rank below 2, point 0 and the FIR point change gain only; their frequency is
            // left as it was.
            if (Uesr.getRank() < 2)
            {
                if (Dot == 0 || Dot == FIR_EQ_Index) { return; }
            }
            Hz_Line = Math.Round(hz);
        }

        /// <summary>
        /// 刷新滑棒位置(滑块值改变)
        /// </summary>
        public void SetThumb_Main()
        {
            // Positions the thumb from the current values, the reverse of SetHzdB_X_Y.
            double db = Gain_Line;
            if (Type_Line != 0) { db /= 2; }//高低通斜率没到提升值

            double x = HzToX(Hz_Line);

            double y = dBToY(db);

            // Clamps the thumb into the drawable area, so out-of-range values still put it at the
            // edge.
            if (x < margeX1) { x = margeX1; }
            else if (x > margeX2) { x = margeX2; }

            if (y < margeY1) { y = margeY1; }
            else if (y > margeY2) { y = margeY2; }

            // Setting HZ_Point also updates the selected EQ_dot's DotPoint through its two-way
            // binding.
            HZ_Point = new Point(x,y);
        }

        private bool setChangGain()
        {
            return false;
        }

        /// <summary>
        /// Clicking a curve selects its point; the Dot callback then rebinds and redraws.
        /// </summary>
        private void Line_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The curve's name decides the index; any other name leaves Dot as it was.
            Polyline line = sender as Polyline;
            switch (line.Name)
            {
                case "Line1":
                    Dot = 0;
                    break;
                case "Line2":
                    Dot = 1;
                    break;
                case "Line3":
                    Dot = 2;
                    break;
                case "Line4":
                    Dot = 3;
                    break;
                case "Line5":
                    Dot = 4;
                    break;
                case "Line6":
                    Dot = 5;
                    break;
                case "Line7":
                    Dot = 6;
                    break;
                case "Line8":
                    Dot = 7;
                    break;
                case "Line9":
                    Dot = 8;
                    break;
                case "Line10":
                    Dot = 9;
                    break;
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton r = sender as RadioButton;
            // The radio button's Tag is copied to the thumb, and opacity is updated for the
            // current Dot.
            thump_Hz.Tag = r.Tag;
            updateLineOpacity();
        }

        #region 切换不同ch，数据暂时交换模块

        /// <summary>
        /// Reached only through the delayed DragCount_HzGain binding; the value itself is stored
        /// but not used.
        /// </summary>
        public int Hz_Gain_SendData
        {
            get { return hz_gain_SendData; }
            set
            {
                hz_gain_SendData = value;
                EQDotData_CH edc = getChDotData();

                if (edc == null) { return; }

                // Frequency and gain are written to the channel point first, so both send paths
                // read the latest values.
                edc.setHZ((float)Hz_Line);
                edc.setGain((float)Gain_Line);

                // The FIR point sends its whole block of coefficients; the other points send
                // frequency and gain through SendHZ_Gain.
                if(Dot== FIR_EQ_Index)
                {
                    sendLDCData();
                    return;
                }
                edc.SendHZ_Gain(Hz_Line, Gain_Line);
            }
        }
        #region FIR数据加载
        private void btFIRCs_Click(object sender, RoutedEventArgs e)
        {
            float[] asr = ReadFIR_file();
        }

        /// <summary>
        /// Builds coefficients from the FIR point and writes them to a file through FIRDataTool.
        /// </summary>
        private void btFIRCs1_Click(object sender, RoutedEventArgs e)
        {
            double[] asr = FIRDataTool.EQ_dot2FIR(EQData[FIR_EQ_Index]);
            FIRDataTool.WriteFIRfile(asr);
        }

        /// <summary>
        /// Lets the user pick a text file and reads one number per line. It returns the numbers
        /// when there are 128 to 512 of them, and null on cancel, a bad count or an error.
        /// </summary>
        public float[] ReadFIR_file()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();  //实例化一个打开文件对话框
            dialog.Filter = "(*.xls,*.text,*.csv)|*.xls;*.txt;*.csv";                       //设置文件类型

            if (dialog.ShowDialog() == true)                       //判断是否选择文件
            {
                try
                {
                    // The file is read with the system's default encoding.
                    using (System.IO.StreamReader tempreader = new System.IO.StreamReader(dialog.FileName, Encoding.Default))
                    {
                        string id = dialog.SafeFileName;
                        List<float> templist = new List<float>();
                        float templine = 2;
                        int count = 0;
                        string tempstring;
                        while ((tempstring = tempreader.ReadLine()) != null)
                        {
                            // Lines with a space keep only the text after the last space, for
                            // example "3 0.125" becomes "0.125". Otherwise lines with a comma keep
                            // the text after the first comma.
                            if (tempstring.LastIndexOf(" ") > -1)
                            {
                                tempstring = tempstring.Substring(tempstring.LastIndexOf(" ") + 1, tempstring.Length - tempstring.LastIndexOf(" ") - 1);
                            }
                            else if (tempstring.IndexOf(",") > -1)
                            {
                                tempstring = tempstring.Substring(tempstring.IndexOf(",") + 1, tempstring.Length - tempstring.IndexOf(",") - 1);
                            }
                            // Lines that do not parse as a float are skipped and not counted.
                            if (float.TryParse(tempstring, out templine))
                            {
                                count++;
                                templist.Add(templine);
                            }
                        }

                        // Both ends of the 128 to 512 range are allowed; any other count shows the
                        // Read_failure message and returns null.
                        if (count <= 512 && count >= 128)
                        {
                            return templist.ToArray();
                        }
                        else
                        {
                            MainWindow.TipMessage(1, (string)FindResource("Read_failure"));
                        }
                    }
                }
                catch (Exception err)
                {
                    // Read errors are shown to the user and the method returns null.
                    MainWindow.TipMessage(1, err.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Sends the FIR point as an LDC struct holding 512 coefficients and the point's parameters
        /// for the current channel.
        /// </summary>
        private void sendLDCData()
        {
            // Nothing is sent while the channel is refreshing.
            if (IsRefreshing) { return; }
            double[] asr = FIRDataTool.EQ_dot2FIR(EQData[FIR_EQ_Index]);
            // Only the first 512 values from EQ_dot2FIR are converted to float, so that array
            // needs at least 512 entries.
            float[] fit = new float[512];
            for(int x=0;x<512;x++)
            {
                fit[x] = (float)asr[x];
            }
            Stru_LDC_Data ldc = new Stru_LDC_Data();
            ldc.fir_data = fit;
            ldc.EQ_Gain = (float)Gain_SendData;
            ldc.EQ_Q = (float)Q_SendData;
            ldc.EQ_Hz = (float)Hz_SendData;
            ldc.EQ_Type = (sbyte)Type_SendData;
            // A disabled point sends -(type) - 1, so type 0 becomes -1 and type 2 becomes -3.
            // Every disabled value is then negative, and the type can still be recovered.
            if (!IsDotEnabled) { ldc.EQ_Type =(sbyte)(-ldc.EQ_Type-1); }
            // Addressed to chEQdata.Index, so chEQdata must be set; the caller obtained its point
            // data from it.
            UDP.SendStruct(Struct_test.Gongneng.LDC, chEQdata.Index, ldc);
        }
        #endregion


        #endregion
    }
}
