/*
 * Implements a rotary knob whose handle moves along a 270-degree arc in a 60-by-60 area and maps
 * that angle linearly onto Value between MinValue and MaxValue. Dragging feeds the pointer through
 * setThumpAngle, which clamps it, turns it into an angle with getAngle_tan and stores it in Ang.
 * setDatas then places the arc end point, derives Value from Ang and picks ThumbAngle according to
 * ValueMode. An outside write to Value, the mouse wheel and the Loaded event go the other way,
 * turning a value into Ang before calling setDatas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// XDCP_Button.xaml 的交互逻辑
    /// </summary>
    public partial class XDCP_Button : UserControl
    {
        public XDCP_Button()
        {
            InitializeComponent();
            // Making the control its own DataContext lets the XAML bind straight to Value, Title
            // and ThumbAngle.
            this.DataContext = this;

            Num93_169 = 0.5502958579881657;
            // This comes to about 0.0244, the share of the sweep that the mode-1 curve leaves
            // above Value 11, which setLogThumbAngle_12 hands to a second curve.
            NumLog11 = Math.Log10(2*Num93_169) /Math.Log10(93*Num93_169);
        }

        //======================================================================
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double),  typeof(XDCP_Button), new UIPropertyMetadata(0D, MyPropertyChanged));

        public double Value { get { return (double)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }

        private double radius = 30.0D;
        /// <summary>
        /// setThumpAngle clamps to this value while the angle math uses radius, so the two need
        /// changing together.
        /// </summary>
        private double radius_X2 = 60.0D;
        //当前拖拽点的角度

        private double Ang;
        //最大半圆的角度

        private double maxAng = 270;
        //最小值

        private double minValue;
        //最大值

        private double maxValue = 50;
        //当前值的数值模式
        private int valueMode;
        private double Num93_169;
        private double NumLog11;
        

        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        public double MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public string danwei
        {
            set
            {
                la_v.Tag = value;
            }
            get { return la_v.Tag.ToString(); }
        }
        public int ValueMode
        {
            get { return valueMode; }
            set { valueMode = value;}
        }

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string),  typeof(XDCP_Button), new UIPropertyMetadata(""));

        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

        public static readonly DependencyProperty ThumbAngleProperty = DependencyProperty.Register("ThumbAngle", typeof(double), typeof(XDCP_Button), new UIPropertyMetadata(0D));

        public double ThumbAngle { get { return (double)GetValue(ThumbAngleProperty); } set { SetValue(ThumbAngleProperty, value); } }
        //======================================================================
        #region 函数集合
        public void setThumpAngle(double X, double Y)
        {
            // Clamping to the 0..60 square means a pointer dragged outside the control still gives
            // an angle on the knob's edge.
            if (X < 0)
            {
                X = 0;
            }
            else if (X > radius_X2)
            {
                X = radius_X2;
            }
            
            if (Y < 0)
            {
                Y = 0;
            }
            else if (Y > radius_X2)
            {
                Y = radius_X2;
            }

                double num = getAngle_tan(X, Y);
            
            // With the knob at either end, an angle more than 90 degrees away is ignored, so the
            // handle cannot jump from one end to the other across the unused lower-left quarter.
            if (Ang == maxAng || Ang == 0)
            {
                if (  Math.Abs(num - Ang) > 90)
                {
                    return;
                }
            }

            // A jump of more than 270 degrees, such as from 10 to 300, counts as crossing the gap
            // and becomes 360, which the next check snaps to an end.
            if (Math.Abs(num - Ang) >270)
            {
                num = 360;
            }
            // Angles from 270 to 360 lie in the gap and snap to the end nearer the current Value:
            // with range 0..50 and Value 2, sub1 is 48 and sub2 is 2, so num becomes 0.
            if (num > maxAng)
            {
                double sub1 = maxValue - Value;
                double sub2 = Value - minValue;
                if (sub1 > sub2)
                {
                    num = 0;
                }
                else
                {
                    num = maxAng;
                }
            }
            Ang = num;

            setDatas();
        }

        public void setDatas()
        {
            // Uses the same convention as getAngle_tan, so Ang 0 gives (0, 30), 90 gives (30, 0),
            // 180 gives (60, 30) and 270 gives (30, 60).
            double y = radius - Math.Sin(Ang / 180 * Math.PI) * radius;
            double x = radius - Math.Cos(Ang / 180 * Math.PI) * radius;
            this.ArcS.Point = new Point(x, y);

            // y passes the centre once Ang goes beyond 180, and from there the segment is drawn as
            // the large arc.
            if (y > radius)
            {
                ArcS.IsLargeArc = true;
            }
            else
            {
                ArcS.IsLargeArc = false;
            }
            
            // With the default range 0..50, Ang 135 gives 25. Rounding to one decimal lets
            // setValueData see the value it just wrote as unchanged.
            double v1 = Ang / maxAng * (maxValue - minValue) + minValue;
            this.Value = System.Math.Round(v1, 1);
            
            switch (valueMode)
            {
                case 1:
                    ///设置音量的角度显示不均匀
                    setLogThumbAngle_12();
                    break;
                case 2:
                    ///设置音量的角度显示不均匀
                    setLogThumbAngle_0();
                    break;
                default:
                    //设置音量的角度显示均匀
                    this.ThumbAngle = Ang;
                    break;
            }

            
        }
        #region 反正切模式
        /// <summary>
        /// Below 11 the angle is 270 times 1 - log10((13 - Value) * Num93_169) / log10(93 *
        /// Num93_169), which is 0 at Value -80 and about 263 at Value 11.
        /// </summary>
        public void setLogThumbAngle_12()
        {
            if (this.Value <= minValue)
            {
                ThumbAngle = 0;
                return;
            }
            if (this.Value >= maxValue)
            {
                ThumbAngle = 270;
                return;
            }
            double num_v = ((13) - this.Value)* Num93_169;
            double cherd = 93 * Num93_169;
            num_v = 1 - Math.Log10(num_v) / Math.Log10(cherd);
            if (this.Value > 11)
            {
                // At 11 this gives 1 - NumLog11, which matches the first curve, and the log term
                // falls to 0 as Value nears 12, bringing the angle to 270.
                num_v = (1 - NumLog11) + (1-Math.Log10((12 - this.Value) * 100) / Math.Log10(100)) * NumLog11;
            }
            ThumbAngle = num_v * maxAng;
        }
        #endregion
        #region 正切模式
        /// <summary>
        /// Value -80 gives log10(49)/log10(49) and angle 0, -10 gives log10(7)/log10(49) = 0.5 and
        /// angle 135, and 0 gives 270.
        /// </summary>
        public void setLogThumbAngle_0()
        {
            if (this.Value <= minValue)
            {
                ThumbAngle = 0;
                return;
            }
            if (this.Value >= maxValue)
            {
                ThumbAngle = 270;
                return;
            }
            
            double num_v = (0 - this.Value) * Num60_100;
            double cherd = 80 * Num60_100;
            num_v = 1 - Math.Log10(num_v+1) / Math.Log10(cherd+1);
            
            ThumbAngle = num_v * maxAng;
        }
        double Num60_100 = 0.6;
        #endregion
        /// <summary>
        /// Uses the arcsine of the horizontal offset with the same convention as getAngle_tan, and
        /// mirrors points below the centre to 360 minus the angle, so (30, 60) gives 270.
        /// </summary>
        public double getAngle_X(double x, double y)
        {
            x -= radius;
            double num = Math.Asin(x / radius) * 180 / Math.PI + 90;
            if (y > radius)
            {
                num = 360 - num;
            }
            return num;

        }
        /// <summary>
        /// Uses the arcsine of the vertical offset. Points right of the centre become 180 minus the
        /// angle and negative results wrap by 360, so (30, 60) also gives 270.
        /// </summary>
        public double getAngle_Y(double x, double y)
        {
            y = radius - y;
            double num = Math.Asin(y / radius) * 180 / Math.PI;

            if (x > radius)
            {
                num = 180 - num;
            }
            else if (num < 0)
            {
                num += 360;
            }

            return num;
        }

        /// <summary>
        /// Measures degrees clockwise from the left-middle point: (0, 30) gives 0, (30, 0) gives
        /// 90, (60, 30) gives 180, (30, 60) gives 270 and (0, 60) gives 45 + 270 = 315.
        /// </summary>
        public double getAngle_tan(double x, double y)
        {
            x = radius - x;
            y = y - radius;
            double num = Math.Atan2(x, y) * 180 / Math.PI;
            if (num < 90)
            {
                num += 270;
            }
            else
            {
                num -= 90;
            }

            return num;
        }
        #endregion

        //-----------------------------------------------------------------------------

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // setValueData does nothing until the control is loaded, so a Value set in XAML first
            // becomes an angle here.
            Ang = (Value - minValue) / (maxValue - minValue) * maxAng;
            setDatas();
        }
        #region 测试模块
        /// 鼠标滚轮
        private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // e.Delta / 120 is integer division, so one notch of 120 moves the value by 0.1 and a
            // delta smaller than 120 in size moves it by nothing.
            double numa = Value + e.Delta / 120 * 0.1;
            if (numa > maxValue)
            {
                numa = maxValue;
                
            }
            else if (numa < minValue)
            {
                numa = minValue;
            }
            Ang = (numa - minValue) / (maxValue - minValue) * maxAng;
            setDatas();
        }
        private void setValueData()
        {
            if (this.IsLoaded == true)
            {
                double value_a = Ang / maxAng * (maxValue - minValue) + minValue;
                
                value_a = System.Math.Round(value_a, 1);

                // When setDatas wrote Value itself, the recomputed number matches and nothing
                // happens, which ends the change callback. Only an outside value moves Ang.
                if (value_a != Value)
                {
                    Ang = (Value - minValue) / (maxValue - minValue) * maxAng;
                    setDatas();
                }
                
                
            }
        }
        #endregion
        
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XDCP_Button xdcp = obj as XDCP_Button;
            //读取
            string name = e.Property.Name;
            // ValueProperty is the only property that registers this callback, so the name here is
            // always Value.
            switch (name)
            {
                case "Value":
                    xdcp.setValueData();
                    break;
                default:
                    break;
            }
        }

        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // The drag delta is ignored, and the handle follows the pointer position relative to
            // path_arc, which setThumpAngle clamps to 0..60.
            Point point = Mouse.GetPosition(path_arc);
            setThumpAngle(point.X, point.Y);
        }

    }
}
