using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1
{
    /// <summary>
    /// Changes a number to the type the binding asks for (the source property's type on the way back).
    /// </summary>
    static class ConverterTool
    {
        public static object ToType(double value, Type targetType)
        {
            if (targetType == null || targetType == typeof(object))
            {
                return value;
            }
            return System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A radio or menu check bound to an int: checked when the int equals the parameter; checking it
    /// writes the parameter back, unchecking writes nothing.
    /// </summary>
    public class fromat_radio : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return false;
            }
            return System.Convert.ToInt32(value) == System.Convert.ToInt32(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
            {
                return System.Convert.ChangeType(parameter, targetType);
            }
            return Binding.DoNothing;
        }
    }

    /// <summary>
    /// bool -> "ON" / "OFF" (a button's Tag).
    /// </summary>
    public class fromat_ON_OFF : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? "ON" : "OFF";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "ON".Equals(value);
        }
    }

    /// <summary>
    /// Several bools -> "ON" when any of them is true, else "OFF".
    /// </summary>
    public class FromatMultiBool_ON_OFF : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            foreach (object v in values)
            {
                if (v is bool && (bool)v)
                {
                    return "ON";
                }
            }
            return "OFF";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// (noise switch, noise level in dB) -> "level dB" when the switch is on, else "OFF".
    /// </summary>
    public class DisplayNoiseStr : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2 || !(values[0] is bool) || !(bool)values[0])
            {
                return "OFF";
            }
            return values[1] + "dB";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// bool -> Visibility (true: Visible, false: Collapsed).
    /// </summary>
    public class fromat_VisToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }

    /// <summary>
    /// bool (a check box's IsChecked) <-> Visibility, both ways.
    /// </summary>
    public class fromat_VisibilityTobool_TwoWay : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }

    /// <summary>
    /// bool -> !bool, both ways.
    /// </summary>
    public class contrary_bool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }
    }

    /// <summary>
    /// A bridged pair shows twice the value of one channel: x2 shown, /2 written back.
    /// </summary>
    public class convert_Expand2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterTool.ToType(System.Convert.ToDouble(value) * 2, targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterTool.ToType(System.Convert.ToDouble(value) / 2, targetType);
        }
    }

    /// <summary>
    /// Bridged gain shows 6 dB more: +6 shown, -6 written back.
    /// </summary>
    public class convert_numAdd6 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterTool.ToType(System.Convert.ToDouble(value) + 6, targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterTool.ToType(System.Convert.ToDouble(value) - 6, targetType);
        }
    }

    /// <summary>
    /// A name -> true when it is not empty (enables a button for a used slot).
    /// </summary>
    public class format_StringIsNull : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// CPCR -> bridged: values 3 to 5 are the bridged modes.
    /// </summary>
    public class IsModeBridge : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToInt32(value) > 2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Volts <-> dBu (0 dBu = 0.775 V).
    /// </summary>
    public class Interconversion_V_dBu : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double v = System.Convert.ToDouble(value);
            if (v <= 0)
            {
                return DependencyProperty.UnsetValue;
            }
            return ConverterTool.ToType(Math.Round(20 * Math.Log10(v / 0.775), 2), targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double dBu = System.Convert.ToDouble(value);
            return ConverterTool.ToType(0.775 * Math.Pow(10, dBu / 20), targetType);
        }
    }

    /// <summary>
    /// Q <-> bandwidth in octaves when QuanJu.Basic1.QType is 1; otherwise the value passes as it is.
    /// </summary>
    public class ConverQType : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double q = System.Convert.ToDouble(value);
            if (QuanJu.Basic1.QType == 1)
            {
                q = Math.Round(QToOct(q), 2);
            }
            return ConverterTool.ToType(q, targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double n = System.Convert.ToDouble(value);
            if (QuanJu.Basic1.QType == 1)
            {
                n = OctToQ(n);
            }
            return ConverterTool.ToType(n, targetType);
        }

        /// <summary>
        /// log2((2Q²+1+√(4Q²+1))/(2Q²)), as RD_All shows Q in octaves.
        /// </summary>
        internal static double QToOct(double q)
        {
            double q2 = q * q;
            return Math.Log((2 * q2 + 1 + Math.Sqrt(4 * q2 + 1)) / (2 * q2), 2);
        }

        /// <summary>
        /// sqrt(2^N) / (2^N - 1), as Page_Input_Tongdao_one turns octaves into Q.
        /// </summary>
        internal static double OctToQ(double n)
        {
            return Math.Sqrt(Math.Pow(2, n)) / (Math.Pow(2, n) - 1);
        }
    }
}
