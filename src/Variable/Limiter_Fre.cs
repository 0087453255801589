using System.Windows;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// A band limiter of an output channel: TYPE 0 is the RMS one, 1 the peak one. YN follows the
    /// channel's YN through a one-way binding.
    /// </summary>
    public class Limiter_Fre : DependencyObject
    {
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register(
"YN", typeof(bool), typeof(Limiter_Fre), new PropertyMetadata(true));
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }

        public static readonly DependencyProperty TDNumsProperty = DependencyProperty.Register(
"TDNums", typeof(int), typeof(Limiter_Fre), new PropertyMetadata(0));
        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }

        public static readonly DependencyProperty TYPEProperty = DependencyProperty.Register(
"TYPE", typeof(int), typeof(Limiter_Fre), new PropertyMetadata(0));
        public int TYPE
        {
            get { return (int)GetValue(TYPEProperty); }
            set { SetValue(TYPEProperty, value); }
        }
    }
}
