/*
 * Displays one setting of a Universal_ItemInfo object as a mute box, a delay box or a volume box,
 * choosing which by ClassId. On load the control hides itself when ItemInfo is null; otherwise
 * BindingData copies the limits and binds ClassId, Mute, Vol and Delay to the item. Vol and Delay
 * are also bound two-way to the number boxes, so an edit flows from a box into this control and
 * then, after a 50 ms delay, into the item. Item changes flow back the same way.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// UniverasalControlItem.xaml 的交互逻辑
    /// </summary>
    public partial class UniverasalControlItem : UserControl
    {
        public UniverasalControlItem()
        {
            InitializeComponent();
            // Bindings on the mute checkbox that name no source resolve against this control, for
            // example against its Mute property.
            cb_mute.DataContext = this;
        }

        #region  属性

        /// <summary>
        /// All five properties share MyPropertyChanged, but only a ClassId change has any effect.
        /// </summary>
        public static readonly DependencyProperty VolProperty = DependencyProperty.Register("Vol", typeof(double), typeof(UniverasalControlItem), 
        new UIPropertyMetadata(0.0, MyPropertyChanged));

        public double Vol
        {
            get { return (double)GetValue(VolProperty); }
            set { SetValue(VolProperty, value); }
        }

        public static readonly DependencyProperty DelayProperty = DependencyProperty.Register("Delay", typeof(double), typeof(UniverasalControlItem),
        new UIPropertyMetadata(0.0, MyPropertyChanged));

        public double Delay
        {
            get { return (double)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }
     
        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register("Mute", typeof(bool), typeof(UniverasalControlItem),
        new UIPropertyMetadata(false, MyPropertyChanged));

        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        public static readonly DependencyProperty ItemInfoProperty = DependencyProperty.Register("ItemInfo", typeof(Universal_ItemInfo), typeof(UniverasalControlItem),
        new UIPropertyMetadata(null, MyPropertyChanged));
        /// <summary>
        /// 控件包含信息
        /// </summary>
        public Universal_ItemInfo ItemInfo
        {
            get { return (Universal_ItemInfo)GetValue(ItemInfoProperty); }
            set { SetValue(ItemInfoProperty, value); }
        }

        public static readonly DependencyProperty ClassIdProperty = DependencyProperty.Register("ClassId", typeof(int), typeof(UniverasalControlItem),
        new UIPropertyMetadata(0, MyPropertyChanged));

        public int ClassId
        {
            get { return (int)GetValue(ClassIdProperty); }
            set { SetValue(ClassIdProperty, value); }
        }

        #endregion




        /// <summary>
        /// 判断当前的数据类型，根据具体要求将控件变成不能用，或者不显示
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UniverasalControlItem m_w = obj as UniverasalControlItem;
            switch (e.Property.Name)
            {
                case "Vol":
                    break;
                case "Delay":
                    break;
                case "Mute":
                    break;
                case "ItemInfo":
                    break;
                case "ClassId":
                    // Runs when the ClassId bound from ItemInfo changes, so the visible part
                    // follows the item.
                    m_w.ClassIdChange();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 在加载完成之后，赋值
        /// 主要对增益、延时滑块进行赋值处理
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // With no item the whole control is collapsed and no item bindings exist, but the
            // number boxes are still bound to Vol and Delay below.
            if (ItemInfo == null)
                Visibility = Visibility.Collapsed;
            else
                BindingData();

            // This binding is two-way and updates at once: a value typed in nb_vol lands in Vol
            // immediately, and Vol's own binding then carries it on to the item.
            Binding binding1 = new Binding("Vol");
            binding1.Source = this;
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_vol.SetBinding(Page.NumericBox.numberProperty, binding1);

            Binding binding2 = new Binding("Delay");
            binding2.Source = this;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_delay.SetBinding(Page.NumericBox.numberProperty, binding2);
        }

        /// <summary>
        /// 为本类的类型和最大值赋值
        /// </summary>
        private void BindingData()
        {
            // The limits are copied once here, so later changes to the item's maxVol or maxDelay
            // do not reach the boxes.
            nb_vol.max = ItemInfo.maxVol;
            nb_delay.max = ItemInfo.maxDelay;

            //类别
            Binding binding = new Binding("ClassId");
            binding.Source = ItemInfo;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // This binding is OneWay, so ClassId follows ItemInfo and is never written back. Its
            // change callback runs ClassIdChange to choose the visible part. Class 0, the default,
            // raises no change, so ClassIdChange is also run here.
            this.SetBinding(ClassIdProperty, binding);
            ClassIdChange();

            //静音
            Binding binding1 = new Binding("Mute");
            binding1.Source = ItemInfo;
            binding1.Mode = BindingMode.TwoWay;
            // Delay waits for 50 ms without further change before writing this control's value to
            // the item, so a run of quick edits ends in fewer writes.
            binding1.Delay = 50;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(MuteProperty, binding1);

            Binding binding2 = new Binding("Vol");
            binding2.Source = ItemInfo;
            binding2.Mode = BindingMode.TwoWay;
            binding2.Delay = 50;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(VolProperty, binding2);

            Binding binding3 = new Binding("Delay");
            binding3.Source = ItemInfo;
            binding3.Mode = BindingMode.TwoWay;
            binding3.Delay = 50;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DelayProperty, binding3);
        }

        /// <summary>
        /// 对控件内容进行分类，如果是静音则只显示静音
        /// </summary>
        private void ClassIdChange()
        {
            // Everything is collapsed first, the control itself included; each case then reveals
            // the control and one part, so a ClassId other than 0, 1 or 2 leaves the whole item
            // hidden.
            cb_mute.Visibility = Visibility = nb_vol.Visibility = nb_delay.Visibility = Visibility.Collapsed;

            switch (ClassId)
            {
                case 0:
                    cb_mute.Visibility = Visibility = Visibility.Visible;
                    break;
                case 1:
                    nb_delay.Visibility = Visibility = Visibility.Visible;
                    break;
                case 2:
                    // Volume is shown only when getInputTDNum exceeds getTD: with 4 and 2 the box
                    // and control appear, while with 2 and 2 the whole control stays collapsed.
                    if (ItemInfo.getInputTDNum() > ItemInfo.getTD())
                        nb_vol.Visibility = Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }
    }
}
