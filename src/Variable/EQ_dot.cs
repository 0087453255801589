/*
 * Models one point of an equalizer curve as a filter with a category (DotType), a shape index
 * (Type), a frequency Hz, a Gain in dB and a Q, and raises PropertyChanged so WPF bindings follow
 * the edits. getdB_X and getPhase_X take a frequency in Hz, dispatch first on DotType and then on
 * Type, and return the magnitude in dB or the phase in radians at that frequency. Each formula
 * works on the normalised frequency x_hz / Hz. The DotType and Type setters keep IsHasQ and
 * IsHasGain in line with the parameters the chosen shape reads, so DotType must be set before
 * Type. The two static label arrays share their indices with the Type cases.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    public class EQ_dot : INotifyPropertyChanged
    {
        /// <summary>
        /// Plain field rather than a property, so assigning it raises no PropertyChanged; the
        /// two-argument constructor is the only code here that sets it.
        /// </summary>
        public int Index;//从0开始
                         /// <summary>
                         /// 滤波器类型(0峰值或低中高搁架，1高通,2低通)
                         /// </summary>
        private int dot_type;
        /// <summary>
        /// A new category resets the availability flags: 0 turns Q and Gain on, and every other
        /// value (1, 2 or anything else) turns both off. The setter raises nothing for DotType
        /// itself, only through IsHasQ and IsHasGain. It does not re-apply the per-Type rules, so
        /// switching back to 0 shows both flags as true even when Type is an all-pass or fixed
        /// shape. Set DotType first, then Type.
        /// </summary>
        public int DotType
        {
            get { return dot_type; }
            set
            {
                // Assigning the current value is a no-op, so it never resets the flags.
                if (dot_type != value)
                {
                    dot_type = value;
                    switch (dot_type)
                    {
                        case 0:
                            IsHasQ = true; IsHasGain = true; break;
                        default:
                            {
                                IsHasQ = false;
                                IsHasGain = false;
                            }
                            break;
                    }


                }
            }
        }


        /// <summary>
        /// Starts true because a new point has DotType 0 and Type 0 (peaking), which reads both Q
        /// and Gain.
        /// </summary>
        private bool isHasQ = true;
        /// <summary>
        /// 判断Q 是否可用
        /// </summary>
        public bool IsHasQ
        {
            get { return isHasQ; }
            set
            {
                if (isHasQ != value)
                {
                    isHasQ = value;
                    OnPropertyChanged("IsHasQ");
                }
            }
        }

        /// <summary>
        /// Same default reasoning as isHasQ: the initial peaking shape uses Gain.
        /// </summary>
        private bool isHasGain = true;
        /// <summary>
        /// 判断Gain 是否可用
        /// </summary>
        public bool IsHasGain
        {
            get { return isHasGain; }
            set
            {
                if (isHasGain != value)
                {
                    isHasGain = value;
                    OnPropertyChanged("IsHasGain");
                }
            }
        }
        /// <summary>
        /// Point is a value type, so != compares X and Y, and assigning the same coordinates raises
        /// nothing. This class never reads DotPoint and never derives it from Hz or Gain.
        /// </summary>
        private Point dotPoint = new Point();
        /// <summary>
        /// 坐标值
        /// </summary>
        public Point DotPoint
        {
            get { return dotPoint; }
            set
            {
                if (dotPoint != value)
                {
                    dotPoint = value;
                    OnPropertyChanged("DotPoint");
                }
            }
        }
        /// <summary>
        /// When false, getdB_X and getPhase_X both return 0 before looking at any filter parameter.
        /// </summary>
        private bool isEnabled = true;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }
        private int type;
        /// <summary>
        /// 滤波器类型，这个顺序不能变
        /// </summary>
        public int Type
        {
            get { return type; }
            set
            {
                // Only a real change runs the rules below, so re-assigning the same Type after
                // changing DotType leaves the flags as DotType set them.
                if (type != value)
                {
                    type = value;
                    // Type only drives the flags in category 0. In categories 1 and 2, Type
                    // selects family and order, and the flags stay off as the DotType setter left
                    // them.
                    if (DotType == 0)
                    {
                        switch (type)
                        {
                            // Types 3 and 7 to 10 (first-order all-pass and the fixed Butterworth
                            // and Bessel shapes) read neither Gain nor Q in their formulas. Both
                            // are disabled, and Gain is zeroed through its setter so bindings see
                            // the reset.
                            case 3:
                            case 7:
                            case 8:
                            case 9:
                            case 10:
                                IsHasGain = false;
                                IsHasQ = false;
                                Gain = 0;
                                break;
                            // Types 4 to 6 (second-order all-pass, general low and general high)
                            // read Q but not Gain, so only Q stays available.
                            case 4:
                            case 5:
                            case 6:
                                IsHasGain = false;
                                IsHasQ = true;
                                Gain = 0;
                                break;
                            // Peaking and both shelves use Gain and Q, and so does any unlisted
                            // value.
                            default:
                                IsHasGain = true;
                                IsHasQ = true;
                                break;
                        }
                    }
                    // Raised after the flags and Gain are updated, so handlers of Type already see
                    // the new state.
                    OnPropertyChanged("Type");
                }
            }
        }
        /// <summary>
        /// Every response formula divides by this (x_hz / Hz). At 0 the ratio becomes infinite or
        /// NaN.
        /// </summary>
        private double hz;
        /// <summary>
        /// 频率
        /// </summary>
        public double Hz
        {
            get { return hz; }
            set
            {
                if (hz != value)
                {
                    hz = value;
                    OnPropertyChanged("Hz");
                }
            }
        }

        /// <summary>
        /// Entered in dB; the peaking and shelf formulas convert it with A = 10^(Gain/40). For
        /// example, Gain 6 gives A ≈ 1.413.
        /// </summary>
        private double gain;
        /// <summary>
        /// 增益
        /// </summary>
        public double Gain
        {
            get { return gain; }
            set
            {
                if (gain != value)
                {
                    gain = value;
                    OnPropertyChanged("Gain");
                }
            }
        }
        /// <summary>
        /// Divides in the peaking, shelf, general and second-order all-pass formulas, so a Q of 0
        /// yields infinite or NaN results there.
        /// </summary>
        private double q = 1.41;
        public double Q
        {
            get { return q; }
            set
            {
                if (q != value)
                {
                    q = value;
                    OnPropertyChanged("Q");
                }
            }
        }


        /// <summary>
        /// 点连线,
        /// </summary>
        public PointCollection dot_Line = new PointCollection();

        /// <summary>
        /// Comparison is by reference, so only replacing the whole collection raises Dot_Line.
        /// Points added to the existing collection do not pass through here. Assigning the public
        /// dot_Line field directly also bypasses the notification.
        /// </summary>
        public PointCollection Dot_Line
        {
            get { return dot_Line; }
            set
            {
                if (dot_Line != value)
                {
                    dot_Line = null; dot_Line = value;
                    OnPropertyChanged("Dot_Line");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter calls this only after the stored value has changed, passing the property
        /// name as a string literal. If a property is renamed, its literal must change too, or
        /// bindings stop refreshing.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public EQ_dot() { }
        /// <summary>
        /// Hz goes through its setter, and Index is the plain field. Everything else keeps its
        /// default: enabled, DotType 0, Type 0, Gain 0, Q 1.41. A fresh point is therefore a
        /// peaking filter whose ratio at the centre is A^4 = 1, i.e. 0 dB.
        /// </summary>
        public EQ_dot(double fre, int index)
        {
            Hz = fre;
            Index = index;

        }


        /// <summary>
        /// 返回某个分频率下的增益值
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double getdB_X(double x_hz)
        {

            // A disabled point reports 0 dB, which means no level change, before any formula runs.
            if (IsEnabled == false) return 0;

            // Two-level dispatch: DotType picks the table and Type picks the row. In categories 1
            // and 2, Type maps to family and order as labelled in FilterStr_HL; for example,
            // DotType 2 with Type 6 calls Low_lnkwtz with order 4.
            switch (DotType)
            {
                case 0:
                    switch (Type)
                    {
                        case 0:
                            return EQ_Peaking(x_hz);
                        case 1:
                            return EQ_lowShelf(x_hz);
                        case 2:
                            return EQ_highShelf(x_hz);
                        // All-pass shapes keep the magnitude flat, so they report 0 dB here and
                        // differ only in getPhase_X.
                        case 3:
                            return 0;
                        case 4:
                            return 0;
                        case 5:
                            return General_low(x_hz);
                        case 6:
                            return General_high(x_hz);
                        case 7:
                            return Butterworth_low(x_hz);
                        case 8:
                            return Butterworth_high(x_hz);
                        case 9:
                            return Bessel_low(x_hz);
                        case 10:
                            return Bessel_high(x_hz);
                        default:
                            break;
                    }
                    break;
                // High-pass category. The order argument of each row is one sixth of the dB figure
                // in the matching FilterStr_HL label; for example, row 3 is order 3, "18dB".
                case 1:
                    switch (Type)
                    {
                        case 0:
                            return High_Butterworth(x_hz, 2);
                        case 1:
                            return High_Bessel(x_hz, 2);
                        case 2:
                            return High_lnkwtz(x_hz, 2);
                        case 3:
                            return High_Butterworth(x_hz, 3);
                        case 4:
                            return High_Butterworth(x_hz, 4);
                        case 5:
                            return High_Bessel(x_hz, 4);
                        case 6:
                            return High_lnkwtz(x_hz, 4);
                        case 7:
                            return High_Butterworth(x_hz, 6);
                        case 8:
                            return High_Butterworth(x_hz, 8);
                        case 9:
                            return High_Bessel(x_hz, 8);
                        case 10:
                            return High_lnkwtz(x_hz, 8);
                        default:
                            break;
                    }
                    break;
                case 2:
                    switch (Type)
                    {
                        case 0:
                            return Low_Butterworth(x_hz, 2);
                        case 1:
                            return Low_Bessel(x_hz, 2);
                        case 2:
                            return Low_lnkwtz(x_hz, 2);
                        case 3:
                            return Low_Butterworth(x_hz, 3);
                        case 4:
                            return Low_Butterworth(x_hz, 4);
                        case 5:
                            return Low_Bessel(x_hz, 4);
                        case 6:
                            return Low_lnkwtz(x_hz, 4);
                        case 7:
                            return Low_Butterworth(x_hz, 6);
                        case 8:
                            return Low_Butterworth(x_hz, 8);
                        case 9:
                            return Low_Bessel(x_hz, 8);
                        case 10:
                            return Low_lnkwtz(x_hz, 8);
                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }


            // An unknown DotType or an out-of-range Type falls through to 0 dB instead of
            // throwing.
            return 0;
        }



        /// <summary>
        /// EQ 峰值
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        private double EQ_Peaking(double x_hz)
        {
            double w = x_hz / Hz;
            // A carries a quarter of Gain in dB. At w = 1 the real part 1 - w² is 0, so the ratio
            // below is (A/Q)² / (1/(A·Q))² = A^4, and 10·log10(A^4) = 40·log10(A) = Gain exactly.
            // With Gain 6 the peak is 6 dB.
            double A = Math.Pow(10, Gain / 40);
            double w2 = Math.Pow(w, 2);
            // molecule and denominator are squared magnitudes written as real² + imaginary², with
            // real part (1 - w²) and imaginary part w·A/Q or w/(A·Q). EQ_PeakingPhase takes the
            // angles of these same parts.
            double molecule = Math.Pow(1 - w2, 2)+
                              Math.Pow(w*A/Q, 2);
            double denominator = Math.Pow(1 - w2, 2) + Math.Pow(w / (A * Q), 2);

            // 10·log10 is used because the ratio is already a squared, power-like ratio. Far from
            // the centre both sums tend to (1 - w²)², so the curve returns to 0 dB.
            return Math.Log10(molecule / denominator) * 10;
        }

        /// <summary>
        /// Squared-magnitude ratio of a low shelf. At w = 0 the ratio is (A·A)² / 1 = A^4, giving
        /// Gain in dB. At w = 1 it simplifies to A², giving Gain/2. For large w both sums approach
        /// A²·w^4, so the curve returns to 0 dB. Q only shapes the transition through the sqrtA/Q·w
        /// terms.
        /// </summary>
        public double EQ_lowShelf(double x_hz)
        {
            double w = x_hz / Hz;
            double A = Math.Pow(10, Gain / 40);
            double w2 = Math.Pow(w, 2);
            double sqrtA = Math.Sqrt(A);
            double molecule = Math.Pow(A * (A - w2), 2) + Math.Pow(A * sqrtA / Q * w, 2);
            double denominator = Math.Pow(1 - A * w2, 2) + Math.Pow(sqrtA / Q * w, 2);

            return Math.Log10(molecule / denominator) * 10;
        }
        /// <summary>
        /// Mirror of EQ_lowShelf. At w = 0 the ratio is A²/A², giving 0 dB. At w = 1 it is again
        /// A², giving Gain/2. For large w it approaches A^4·w^4 / w^4 = A^4, so the shelf raises or
        /// lowers the high end by Gain.
        /// </summary>
        public double EQ_highShelf(double x_hz)
        {
            double w = x_hz / Hz;
            double A = Math.Pow(10, Gain / 40);
            double w2 = Math.Pow(w, 2);
            double sqrtA = Math.Sqrt(A);
            double molecule = Math.Pow(A * (1 - A * w2), 2) + Math.Pow(A * sqrtA / Q * w, 2);
            double denominator = Math.Pow(A - w2, 2) + Math.Pow(sqrtA / Q * w, 2);

            return Math.Log10(molecule / denominator) * 10;
        }


        /// <summary>
        /// 广义低通 非工程化设计-6dB/OCT
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double General_low(double x_hz)
        {
            // Second-order low-pass: -10·log10 of (1 - x²)² + x²/Q², with x = x_hz / Hz. At x = 1
            // only x²/Q² remains, so the result is 20·log10(Q); the default Q of 1.41 gives about
            // +2.98 dB. Q therefore sets the level at the corner.
            return -10 * Math.Log10(Math.Pow(1 - Math.Pow(x_hz / Hz, 2), 2)
                + Math.Pow(x_hz / Hz, 2) / Math.Pow(Q, 2));
        }
        /// <summary>
        /// 广义高通 非工程化设计-6dB/OCT
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double General_high(double x_hz)
        {
            // The same expression with the ratio inverted (Hz / x_hz), which mirrors the curve
            // around Hz. An x_hz of 0 makes the ratio infinite.
            return -10 * Math.Log10(Math.Pow(1 - Math.Pow(Hz / x_hz, 2), 2)
                + Math.Pow(Hz / x_hz, 2) / Math.Pow(Q, 2));
        }
        /// <summary>
        /// Butterworth 低通滤波器-12dB/oct
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double Butterworth_low(double x_hz)
        {
            // Closed form 1/sqrt(1 + x^4) as an amplitude, hence 20·log10. At x = 1 this is about
            // -3.01 dB, and at x = 2 it is 20·log10(1/sqrt(17)) ≈ -12.3 dB.
            return Math.Log10(1 / Math.Sqrt(1 + Math.Pow(x_hz / Hz, 4))) * 20;
        }
        /// <summary>
        /// Butterworth 高通滤波器 -12dB/oct
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double Butterworth_high(double x_hz)
        {
            // Reciprocal ratio: also about -3.01 dB at x_hz = Hz, and about -12.3 dB at Hz/2.
            return Math.Log10(1 / Math.Sqrt(1 + Math.Pow(Hz / x_hz, 4))) * 20;
        }
        /// <summary>
        /// Bessel 低通滤波器-12dB oct
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double Bessel_low(double x_hz)
        {
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_4 = Math.Pow(x, 4);
            // At x = 1 this is -10·log10(3) ≈ -4.77 dB, so this shape is already below -3 dB at
            // Hz.
            return -10 * Math.Log10(x_4 + x_2 + 1);
        }
        /// <summary>
        /// Bessel 高通滤波器-12dB oct
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double Bessel_high(double x_hz)
        {
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_4 = Math.Pow(x, 4);
            // Reciprocal form of Bessel_low, also about -4.77 dB at x_hz = Hz. With x_hz of 0 the
            // reciprocals become infinite.
            return -10 * Math.Log10(1 / x_4 + 1 / x_2 + 1);
        }


        /// <summary>
        /// 巴特沃斯低通滤波器，设置频率与阶数
        /// </summary>
        /// <param name="order">阶数</param>
        /// <param name="x_hz">横坐标X</param>
        /// <returns></returns>
        public double Low_Butterworth(double x_hz, int order)
        {
            // Each case squares an even-power polynomial in x (the real part) and an odd-power
            // polynomial (the imaginary part) and returns -10·log10 of their sum. For order 2 at x
            // = 1 the sum is 0² + 1.414² ≈ 1.999, about -3.01 dB. For order 4 at x = 1, (1 - 3.414
            // + 1)² ≈ 1.999 with an odd part of 0. Every listed order lands close to -3 dB at Hz.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            double x_5 = Math.Pow(x, 5);
            double x_6 = Math.Pow(x, 6);
            double x_7 = Math.Pow(x, 7);
            double x_8 = Math.Pow(x, 8);
            switch (order)
            {
                case 2:
                    return -10 * Math.Log10
                        (Math.Pow(1 - x_2, 2) + Math.Pow(1.414 * x, 2));
                case 3:
                    return -10 * Math.Log10
                         (Math.Pow(1 - 2 * x_2, 2) + Math.Pow(2 * x - x_3, 2));
                case 4:
                    return -10 * Math.Log10
                          (Math.Pow(1 - 3.414 * x_2 + x_4, 2) +
                          Math.Pow(2.613 * x - 2.613 * x_3, 2));
                case 6:
                    return -10 * Math.Log10
                          (Math.Pow(1 - 7.46 * x_2 + 7.46 * x_4 - x_6, 2) +
                          Math.Pow(3.86 * x - 9.14 * x_3 + 3.86 * x_5, 2));
                case 8:
                    return -10 * Math.Log10
                          (Math.Pow(1 - 13.14 * x_2 + 25.69 * x_4 - 13.14 * x_6 + x_8, 2) +
                        Math.Pow(5.126 * x - 21.85 * x_3 + 21.85 * x_5 - 5.126 * x_7, 2));
                // Only orders 2, 3, 4, 6 and 8 have formulas, which are the ones getdB_X passes;
                // any other order returns 0 dB.
                default:
                    return 0;
            }

        }
        /// <summary>
        /// 贝塞尔低通滤波器，设置频率与阶数
        /// </summary>
        /// <param name="order"></param>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double Low_Bessel(double x_hz, int order)
        {
            // Same real² + imaginary² scheme with the Bessel polynomials, for orders 2, 4 and 8
            // only. Order 2 at x = 1 gives 1.732² ≈ 3.0, about -4.77 dB, the same value as
            // Bessel_low. Order 4 at x = 1 gives (-2.392)² + 0.077² ≈ 5.73, about -7.58 dB.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            double x_5 = Math.Pow(x, 5);
            double x_6 = Math.Pow(x, 6);
            double x_7 = Math.Pow(x, 7);
            double x_8 = Math.Pow(x, 8);
            switch (order)
            {
                case 2:
                    return -10 * Math.Log10
                       (Math.Pow(1 - x_2, 2) + Math.Pow(1.732 * x, 2));
                case 4:
                    return -10 * Math.Log10
                         (Math.Pow(1 - 4.392 * x_2 + x_4, 2) +
                         Math.Pow(3.201 * x - 3.124 * x_3, 2));
                case 8:
                    return -10 * Math.Log10
                         (Math.Pow(1 - 17.61 * x_2 + 36.51 * x_4 - 16.7 * x_6 + x_8, 2)
                         + Math.Pow(6.143 * x - 30.9 * x_3 + 29.90 * x_5 - 5.861 * x_7, 2));
                default:
                    return 0;
            }
        }
        /// <summary>
        /// LR滤波器，低通
        /// </summary>
        /// <param name="x_hz"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public double Low_lnkwtz(double x_hz, int order)
        {
            // Unlike the Butterworth and Bessel methods, these cases take -20·log10 of the sum,
            // which doubles the dB figure of that polynomial. Orders 4 and 8 reuse the order-2 and
            // order-4 polynomials from Low_Butterworth. At x = 1 order 2 gives -20·log10(2) ≈
            // -6.02 dB, and orders 4 and 8 give about -20·log10(1.999), also near -6.02 dB.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);

            switch (order)
            {
                case 2:
                    return -20 * Math.Log10
                        ( 1+x_2);
                case 4:
                    return -20 * Math.Log10
                            (Math.Pow(1 - x_2, 2) +
                            Math.Pow(1.414 * x, 2));
                case 8:
                    return -20 * Math.Log10
                        (Math.Pow(1 - 3.414 * x_2 + x_4, 2) +
                        Math.Pow(2.613 * x - 2.613 * x_3, 2));
                default:
                    return 0;
            }
        }




        /// <summary>
        /// 巴特沃斯高通滤波器，设置频率
        /// </summary>
        /// <param name="x_hz">横坐标X</param>
        /// <returns></returns>
        public double High_Butterworth(double x_hz, int order)
        {
            // Same polynomials as Low_Butterworth with every x replaced by 1/x, so the response
            // mirrors around Hz. Order 2 at x_hz = Hz is about -3.01 dB. At x = 0.5 it is
            // -10·log10((1 - 4)² + 2.828²) ≈ -12.3 dB, matching Butterworth_high.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            double x_5 = Math.Pow(x, 5);
            double x_6 = Math.Pow(x, 6);
            double x_7 = Math.Pow(x, 7);
            double x_8 = Math.Pow(x, 8);
            // With x_hz of 0, x is 0 and the 1/x terms are infinite. Depending on the order, the
            // sum is Infinity (a result of -Infinity dB) or contains Infinity - Infinity and
            // becomes NaN.
            switch (order)
            {
                case 2:
                    return -10 * Math.Log10
                      (Math.Pow(1 - 1 / x_2, 2) + Math.Pow(1.414 / x, 2));
                case 3:
                    return -10 * Math.Log10
                      (Math.Pow(1 - 2 / x_2, 2) + Math.Pow(2 / x - 1 / x_3, 2));
                case 4:
                    return -10 * Math.Log10
                       (Math.Pow(1 - 3.414 / x_2 + 1 / x_4, 2)
                       + Math.Pow(-1 / x_3 * 2.613 + 1 / x * 2.613, 2));
                case 6:
                    return -10 * Math.Log10
                       (Math.Pow(1 - 7.46 / x_2 + 7.46 / x_4 - 1 / x_6, 2)
                       + Math.Pow(-1 / x_3 * 9.14 + 1 / x * 3.864 + 1 / x_5 * 3.86, 2));
                case 8:
                    return -10 * Math.Log10
                       (Math.Pow(1 - 13.14 / x_2 + 25.69 / x_4 - 13.14 / x_6 + 1 / x_8, 2) + Math.Pow(5.126 / x - 21.85 / x_3 + 21.85 / x_5 - 5.126 / x_7, 2));
                default:
                    return 0;
            }

        }
        /// <summary>
        /// Bessel 滤波器，高通
        /// </summary>
        /// <param name="x_hz"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public double High_Bessel(double x_hz, int order)
        {
            // Mirror of Low_Bessel with x replaced by 1/x. Order 2 at x_hz = Hz gives -10·log10(3)
            // ≈ -4.77 dB, as Bessel_high does.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            double x_5 = Math.Pow(x, 5);
            double x_6 = Math.Pow(x, 6);
            double x_7 = Math.Pow(x, 7);
            double x_8 = Math.Pow(x, 8);
            switch (order)
            {
                case 2:
                    return -10 * Math.Log10
                     (Math.Pow(1 - 1 / x_2, 2) + Math.Pow(1.732 / x, 2));
                case 4:
                    return -10 * Math.Log10
                       (Math.Pow(1 - 4.392 / x_2 + 1 / x_4, 2) + Math.Pow(3.124 / x - 3.201 / x_3, 2));
                case 8:
                    return -10 * Math.Log10
                       (Math.Pow(1 - 17.61 / x_2 + 36.51 / x_4 - 16.7 / x_6 + 1 / x_8, 2) + Math.Pow(6.143 / x - 30.9 / x_3 + 29.90 / x_5 - 5.861 / x_7, 2));
                default:
                    return 0;
            }
        }
        /// <summary>
        /// LR滤波器，高通
        /// </summary>
        /// <param name="x_hz"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public double High_lnkwtz(double x_hz, int order)
        {
            // Reciprocal form of Low_lnkwtz, also on the -20·log10 scale. Order 2 at x = 2 gives
            // -20·log10(1 + 0.25) ≈ -1.94 dB.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            switch (order)
            {
                case 2:
                    return -20 * Math.Log10
                     (1+ 1 / x_2);
                case 4:
                    return -20 * Math.Log10
                       (Math.Pow(1 - 1 / x_2, 2) + Math.Pow(1.414 / x, 2));
                case 8:
                    return -20 * Math.Log10
                   (Math.Pow(1 - 3.414 / x_2 + 1 / x_4, 2)
                   + Math.Pow(-1 / x_3 * 2.613 + 1 / x * 2.613, 2));
                default:
                    return 0;
            }
        }
        #region 滤波器相位部分




        /// <summary>
        /// 返回某个分频率下的相位值
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double getPhase_X(double x_hz)
        {
            // Same gate as getdB_X: a disabled point gives zero phase.
            if (IsEnabled == false)
                return 0;
            // The cases mirror getdB_X index for index, so magnitude and phase describe the same
            // filter. The fixed shapes 7 to 10 reuse the order-2 family phase methods.
            switch (DotType)
            {
                case 0:
                    switch (Type)
                    {
                        case 0:
                            return EQ_PeakingPhase(x_hz);
                        case 1:
                            return EQ_lowShelfPhase(x_hz);
                        case 2:
                            return EQ_highShelfPhase(x_hz);
                        case 3:
                            // The all-pass types, flat in getdB_X, show their effect only here.
                            return AllPass1Phase(x_hz);
                        case 4:
                            return AllPass2Phase(x_hz);
                        case 5:
                            return General_lowPhase(x_hz);
                        case 6:
                            return General_highPhase(x_hz);
                        case 7:
                            return Butterworth_lowPhase(x_hz);
                        case 8:
                            return Butterworth_highPhase(x_hz);
                        case 9:
                            return Bessel_lowPhase(x_hz);
                        case 10:
                            return Bessel_highPhase(x_hz);
                        default:
                            break;
                    }
                    break;
                case 1:
                    switch (Type)
                    {
                        case 0:
                            return High_ButterworthPhase(x_hz, 2);
                        case 1:
                            return High_BesselPhase(x_hz, 2);
                        case 2:
                            return High_lnkwtzPhase(x_hz, 2);
                        case 3:
                            return High_ButterworthPhase(x_hz, 3);
                        case 4:
                            return High_ButterworthPhase(x_hz, 4);
                        case 5:
                            return High_BesselPhase(x_hz, 4);
                        case 6:
                            return High_lnkwtzPhase(x_hz, 4);
                        case 7:
                            return High_ButterworthPhase(x_hz, 6);
                        case 8:
                            return High_ButterworthPhase(x_hz, 8);
                        case 9:
                            return High_BesselPhase(x_hz, 8);
                        case 10:
                            return High_lnkwtzPhase(x_hz, 8);
                        default:
                            break;
                    }
                    break;
                case 2:
                    switch (Type)
                    {
                        case 0:
                            return Low_ButterworthPhase(x_hz, 2);
                        case 1:
                            return Low_BesselPhase(x_hz, 2);
                        case 2:
                            return Low_lnkwtzPhase(x_hz, 2);
                        case 3:
                            return Low_ButterworthPhase(x_hz, 3);
                        case 4:
                            return Low_ButterworthPhase(x_hz, 4);
                        case 5:
                            return Low_BesselPhase(x_hz, 4);
                        case 6:
                            return Low_lnkwtzPhase(x_hz, 4);
                        case 7:
                            return Low_ButterworthPhase(x_hz, 6);
                        case 8:
                            return Low_ButterworthPhase(x_hz, 8);
                        case 9:
                            return Low_BesselPhase(x_hz, 8);
                        case 10:
                            return Low_lnkwtzPhase(x_hz, 8);
                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }

            // An unknown category or type gives 0 radians.
            return 0;
        }




        /// <summary>
        /// Numerator angle minus denominator angle, each as Atan2(imaginary, real) of the parts
        /// EQ_Peaking squares, in radians. At w = 1 both real parts are 0, so both angles are π/2
        /// and the phase is 0 for positive A and Q. With Gain &gt; 0 the phase is positive below
        /// the centre and negative above it.
        /// </summary>
        private double EQ_PeakingPhase(double x_hz)
        {
            double w = x_hz / Hz;
            double A = Math.Pow(10, Gain / 40);
            double w2 = Math.Pow(w, 2);
            double molecule = w * A / Q;

            double denominator = w / (A * Q);

            return Math.Atan2(molecule, 1 - w2) - Math.Atan2(denominator, 1 - w2);
        }

        /// <summary>
        /// Atan2 of the same real and imaginary parts EQ_lowShelf squares, numerator angle minus
        /// denominator angle. At w = 0 both imaginary parts are 0 and the real parts A² and 1 are
        /// positive, so the phase starts at 0.
        /// </summary>
        public double EQ_lowShelfPhase(double x_hz)
        {
            double w = x_hz / Hz;
            double A = Math.Pow(10, Gain / 40);
            double w2 = Math.Pow(w, 2);
            double sqrtA = Math.Sqrt(A);
            // Q is used as EQ_lowShelf and EQ_highShelf use it, so phase and magnitude describe
            // one filter.
            double molecule = A * sqrtA / Q * w;
            double denominator = sqrtA / Q * w;

            return Math.Atan2(molecule, A * (A - w2)) - Math.Atan2(denominator, 1 - A * w2);
        }
        /// <summary>
        /// Parts match EQ_highShelf. At w = 0 the real parts are A and A with zero imaginary parts,
        /// so the phase starts at 0.
        /// </summary>
        public double EQ_highShelfPhase(double x_hz)
        {
            double w = x_hz / Hz;
            double A = Math.Pow(10, Gain / 40);
            double w2 = Math.Pow(w, 2);
            double sqrtA = Math.Sqrt(A);
            double molecule = A * sqrtA / Q * w;
            double denominator = sqrtA / Q * w;

            return Math.Atan2(molecule, A * (1 - A * w2)) - Math.Atan2(denominator, A - w2);
        }


        /// <summary>
        /// Atan(-w) - Atan(w) equals -2·Atan(w). It runs from 0 at w = 0, through -π/2 at w = 1,
        /// toward -π at high frequency. Each Atan stays within (-π/2, π/2), so the result never
        /// jumps.
        /// </summary>
        public double AllPass1Phase(double x_hz)
        {
            double w = x_hz / Hz;

            return Math.Atan(-w / 1) - Math.Atan(w);
        }
        /// <summary>
        /// Both terms use t = num / (1 - 1/w²), and Atan is odd, so the result is 2·Atan(t) within
        /// [-π, π]. At w = 1 the divisor is 0, t becomes +Infinity for positive Q, and the result
        /// is π. Below w = 1 the divisor is negative, so the result is negative; above w = 1 it is
        /// positive.
        /// </summary>
        public double AllPass2Phase(double x_hz)
        {
            double w = x_hz / Hz;
            double w2 = Math.Pow(w, 2);


            double num = 1 / (Q * w);

            return Math.Atan(num / (1 - 1 / w2)) - Math.Atan(-num / (1 - 1 / w2));
        }


        /// <summary>
        /// 广义低通 非工程化设计-6dB/OCT
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double General_lowPhase(double x_hz)
        {
            // Negated angle of the General_low denominator: real part 1 - w², imaginary part w/Q.
            // It is -π/2 at w = 1 for any positive Q and moves from 0 toward -π as w grows.
            double w = x_hz / Hz;
            double w2 = Math.Pow(w, 2);
            return -Math.Atan2(w / Q, 1 - w2);

        }
        /// <summary>
        /// 广义高通 非工程化设计-6dB/OCT
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double General_highPhase(double x_hz)
        {
            double w = x_hz / Hz;
            double w2 = Math.Pow(w, 2);
            // Reciprocal form without negation. At low frequency 1 - 1/w² is large and negative,
            // so the angle is near π. It is π/2 at w = 1 and tends to 0 at high frequency.
            return Math.Atan2(1 / w / Q, 1 - 1 / w2);

        }
        /// <summary>
        /// Butterworth 低通滤波器-12dB/oct
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double Butterworth_lowPhase(double x_hz)
        {
            // (1 - x²)² + (1.414·x)² expands to about 1 + x^4, the curve Butterworth_low computes
            // in closed form. This is why the order-2 phase pairs with it.
            return Low_ButterworthPhase(x_hz, 2);
        }
        /// <summary>
        /// Butterworth 高通滤波器 -12dB/oct
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double Butterworth_highPhase(double x_hz)
        {
            return High_ButterworthPhase(x_hz, 2);
        }
        /// <summary>
        /// Bessel 低通滤波器-12dB oct
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double Bessel_lowPhase(double x_hz)
        {
            // (1 - x²)² + (1.732·x)² expands to about 1 + x² + x^4, the polynomial Bessel_low
            // uses, so the order-2 phase pairs with it.
            return Low_BesselPhase(x_hz, 2);
        }
        /// <summary>
        /// Bessel 高通滤波器-12dB oct
        /// </summary>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double Bessel_highPhase(double x_hz)
        {
            return High_BesselPhase(x_hz, 2);
        }


        /// <summary>
        /// 巴特沃斯低通滤波器，设置频率与阶数
        /// </summary>
        /// <param name="order">阶数</param>
        /// <param name="x_hz">横坐标X</param>
        /// <returns></returns>
        public double Low_ButterworthPhase(double x_hz, int order)
        {
            // Negated Atan2(odd part, even part) of the polynomials Low_Butterworth squares, in
            // radians. Order 2 at x = 1 gives -Atan2(1.414, 0) = -π/2. Atan2 returns a single
            // turn, so the curves for orders above 2 show 2π jumps where the angle crosses ±π.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            double x_5 = Math.Pow(x, 5);
            double x_6 = Math.Pow(x, 6);
            double x_7 = Math.Pow(x, 7);
            double x_8 = Math.Pow(x, 8);
            switch (order)
            {
                case 2:
                    return -Math.Atan2
                       (1.414 * x, 1 - x_2);
                case 3:
                    return -Math.Atan2
                         (2 * x - x_3, 1 - 2 * x_2);
                case 4:
                    return -Math.Atan2
                          (2.613 * x - 2.613 * x_3, 1 - 3.414 * x_2 + x_4);
                case 6:
                    return -Math.Atan2
                          (3.86 * x - 9.14 * x_3 + 3.86 * x_5, 1 - 7.46 * x_2 + 7.46 * x_4 - x_6);
                case 8:
                    return -Math.Atan2
                          (5.126 * x - 21.85 * x_3 + 21.85 * x_5 - 5.126 * x_7, 1 - 13.14 * x_2 + 25.69 * x_4 - 13.14 * x_6 + x_8);
                default:
                    return 0;
            }

        }
        /// <summary>
        /// 贝塞尔低通滤波器，设置频率与阶数
        /// </summary>
        /// <param name="order"></param>
        /// <param name="x_hz"></param>
        /// <returns></returns>
        public double Low_BesselPhase(double x_hz, int order)
        {
            // Same scheme as Low_ButterworthPhase with the Low_Bessel polynomials. Order 2 at x =
            // 1 gives -Atan2(1.732, 0) = -π/2.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            double x_5 = Math.Pow(x, 5);
            double x_6 = Math.Pow(x, 6);
            double x_7 = Math.Pow(x, 7);
            double x_8 = Math.Pow(x, 8);
            switch (order)
            {
                case 2:
                    return -Math.Atan2
                        (1.732 * x, 1 - x_2);
                case 4:
                    return -Math.Atan2
                         (3.201 * x - 3.124 * x_3, 1 - 4.392 * x_2 + x_4);
                case 8:
                    return -Math.Atan2
                         (6.143 * x - 30.9 * x_3 + 29.90 * x_5 - 5.861 * x_7 , 1-17.61 * x_2 + 36.51 * x_4 - 16.7 * x_6 + x_8);

                default:
                    return 0;
            }
        }
        /// <summary>
        /// LR滤波器，低通
        /// </summary>
        /// <param name="x_hz"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public double Low_lnkwtzPhase(double x_hz, int order)
        {
            // Each case doubles an angle after Atan2. Order 2 doubles Atan2(x, 1), and orders 4
            // and 8 double the Butterworth order-2 and order-4 angles. At x = 1 order 2 gives -π/2
            // and order 4 gives -π. Because of the doubling, results can reach ±2π.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            double phase = 0;
            switch (order)
            {
                case 2:
                    phase =
                         -Math.Atan2(x, 1) * 2;
                    break;
                case 4:
                    phase =
                         -Math.Atan2(1.414 * x, 1 - x_2) * 2;
                    break;
                case 8:
                    phase =
                (-Math.Atan2
                (2.613 * x - 2.613 * x_3, 1 - 3.414 * x_2 + x_4)) * 2
                ;
                    break;
                default:
                    return 0;
            }
            return phase;
        }




        /// <summary>
        /// 巴特沃斯高通滤波器，设置频率 
        /// </summary>
        /// <param name="x_hz">横坐标X</param>
        /// <returns></returns>
        public double High_ButterworthPhase(double x_hz, int order)
        {
            // Atan2 of the reciprocal polynomials from High_Butterworth, without the negation the
            // low-pass methods apply, so the phase is positive. Order 2 at x_hz = Hz gives
            // Atan2(1.414, 0) = +π/2 and tends to 0 far above Hz.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            double x_5 = Math.Pow(x, 5);
            double x_6 = Math.Pow(x, 6);
            double x_7 = Math.Pow(x, 7);
            double x_8 = Math.Pow(x, 8);
            switch (order)
            {
                case 2:
                    return Math.Atan2
                      (1.414 / x, -1 / x_2 + 1);
                case 3:
                    return Math.Atan2
                      (2 / x - 1 / x_3, -2 / x_2 + 1);
                case 4:
                    return Math.Atan2
                       (-1 / x_3 * 2.613 + 1 / x * 2.613, 1 / x_4 - 3.414 / x_2 + 1);
                case 6:
                    return Math.Atan2
                       (-1 / x_3 * 9.14 + 1 / x * 3.864 + 1 / x_5 * 3.86, -1 / x_6 + 7.46 / x_4 - 7.46 / x_2 + 1);
                case 8:
                    return Math.Atan2
                       (5.126 / x - 21.85 / x_3 + 21.85 / x_5 - 5.126 / x_7, 1 / x_8 - 13.14 / x_6 + 25.69 / x_4 - 13.14 / x_2 + 1);
                default:
                    return 0;
            }

        }
        /// <summary>
        /// Bessel 滤波器，高通
        /// </summary>
        /// <param name="x_hz"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public double High_BesselPhase(double x_hz, int order)
        {
            // Reciprocal Bessel polynomials without negation. Order 2 at x_hz = Hz gives
            // Atan2(1.732, 0) = +π/2.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            double x_5 = Math.Pow(x, 5);
            double x_6 = Math.Pow(x, 6);
            double x_7 = Math.Pow(x, 7);
            double x_8 = Math.Pow(x, 8);
            switch (order)
            {
                case 2:
                    return Math.Atan2
                     (1.732 / x, -1 / x_2 + 1);
                case 4:
                    return Math.Atan2
                       (-1 / x_3 * 3.201 + 1 / x * 3.124, 1 / x_4 - 4.392 / x_2 + 1);
                case 8:
                    return Math.Atan2
                       (-1 / x_7 * 5.861 + 1 / x_5 * 29.9 - 1 / x_3 * 30.9 + 1 / x * 6.143, 1 / x_8 - 16.7 / x_6 + 36.51 / x_4 - 17.61 / x_2 + 1);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// LR滤波器，高通
        /// </summary>
        /// <param name="x_hz"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public double High_lnkwtzPhase(double x_hz, int order)
        {
            // Positive counterpart of Low_lnkwtzPhase. At x = 1 order 2 gives Atan2(1, 1)·2 = π/2
            // and order 4 gives π.
            double x = x_hz / Hz;
            double x_2 = Math.Pow(x, 2);
            double x_3 = Math.Pow(x, 3);
            double x_4 = Math.Pow(x, 4);
            double phase = 0;
            switch (order)
            {
                case 2:
                    phase =
                         Math.Atan2(1 / x, 1) * 2;
                    break;
                case 4:
                    phase =
                         Math.Atan2(1.414 / x, -1 / x_2 + 1) * 2;
                    break;
                case 8:
                    phase =
                 Math.Atan2
                 (-1 / x_3 * 2.613 + 1 / x * 2.613, 1 / x_4 - 3.414 / x_2 + 1) *2;
                    break;
                default:
                    return 0;
            }
            return phase;
        }




        #endregion


        /// <summary>
        /// Labels for DotType 0, indexed by Type. Position 0 is the peaking case and position 10
        /// the Bessel high-pass in both getdB_X and getPhase_X. Reordering these entries means
        /// reordering both switches and the Type setter's groups.
        /// </summary>
        public static readonly string[] FilterStr_TY = {
            "Peaking",
            "Low Shelf",
            "High Shelf",
            "AllPass 1st",
            "AllPass 2nd",
            "General Low",
             "General High",
            "Bworth Low",
            "Bworth High",
            "Bessel Low",
            "Bessel High"
        };

        /// <summary>
        /// Labels for DotType 1 and 2, indexed by Type. The dB figure is six times the order
        /// argument that index dispatches: index 3 is Butterworth order 3 ("18dB"), and index 10 is
        /// the order-8 lnkwtz method ("48dB").
        /// </summary>
        public static readonly string[] FilterStr_HL = {
            "12dB Bworth",
              "12dB Bessel",
            "12dB L-R",
            "18dB Bworth",
            "24dB Bworth",
            "24dB Bessel",
              "24dB L-R",
            "36dB Bworth",
            "48dB Bworth",
            "48dB Bessel",
            "48dB L-R"
        };
    }


}
