/*
 * Gives an input-source control two dependency properties, Slidervalue (double, default 0.0) and
 * Mute (bool, default false), with plain CLR wrappers. It also makes the control its own
 * DataContext so its XAML can bind to them by name.
 */
using MessageBox = System.Windows.MessageBox;
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// InputSourceSelects.xaml 的交互逻辑
    /// </summary>
    public partial class InputSourceSelects : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// 声音増益信号由父窗口传递过来，用于显示当前増益值
        /// </summary>
        public static readonly DependencyProperty SlidervalueProperty =
         DependencyProperty.Register("Slidervalue", typeof(double), typeof(InputSourceSelects),
         new PropertyMetadata(0.0));//依赖属性包裹类 ,默认值为0
        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register("Mute", typeof(bool), typeof(InputSourceSelects),
         new PropertyMetadata(false));//依赖属性包裹类 ,默认值为false
        //// CLR属性包装
        public double Slidervalue
        {
            get
            {
                return (double)GetValue(SlidervalueProperty);
            }
            set
            {
                SetValue(SlidervalueProperty, value);
            }
        }

        public bool Mute
        {
            get
            {
                return (bool)GetValue(MuteProperty);
            }
            set
            {
                SetValue(MuteProperty, value);
            }
        }

        public InputSourceSelects()
        {
            InitializeComponent();
            // Because DataContext is the control itself, a binding that a parent puts on
            // Slidervalue or Mute without an explicit source also resolves against this control,
            // not against the parent's data.
            this.DataContext = this;

        }


    }
}
