/*
 * Shows a combined volume label for one input channel as the sum of GroupVol and Volume in square
 * brackets, or nothing while GroupVol is 0. setInputGroupVol binds both properties one way to
 * VolumeInput and VolumeGroup of the channel chosen by index, and a change to either property
 * reruns setAllVol.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// allVolLable.xaml 的交互逻辑
    /// </summary>
    public partial class AllVolLable : UserControl
    {
        public double Volume { get { return (double)GetValue(VolumeProperty); } set { SetValue(VolumeProperty, value); } }
        public double GroupVol { get { return (double)GetValue(GroupVolProperty); } set { SetValue(GroupVolProperty, value); } }

        public static readonly DependencyProperty VolumeProperty = DependencyProperty.Register("Volume", typeof(double), typeof(AllVolLable), new UIPropertyMetadata(0D, VolPropertyChanged));
        public static readonly DependencyProperty GroupVolProperty = DependencyProperty.Register("GroupVol", typeof(double), typeof(AllVolLable), new UIPropertyMetadata(0D, VolPropertyChanged));
        public AllVolLable()
        {
            InitializeComponent();
        }

        private static void VolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Both dependency properties register this callback, so the label refreshes whichever
            // one changes.
            AllVolLable vol = obj as AllVolLable;
            vol.setAllVol();
        }
        private void setAllVol()
        {
            // A GroupVol of 0 blanks the label. With Volume -10 and GroupVol 3 it reads [-7].
            if (GroupVol == 0)
            {
                la_allVol.Content = "";
            }
            else
            {
                la_allVol.Content = "[" + (GroupVol + Volume) + "]";
            }

        }
        public void setInputGroupVol(int index)
        {
            // Visibility is set before the index is checked, so an index outside 0..3 leaves the
            // control visible with its earlier bindings.
            this.Visibility = Visibility.Visible;
            Variable.Channels chA = null;
            // Index 0 to 3 selects CH1 to CH4.
            switch (index)
            {
                case 0:
                    chA = QuanJu.CH1;
                    break;
                case 1:
                    chA = QuanJu.CH2;
                    break;
                case 2:
                    chA = QuanJu.CH3;
                    break;
                case 3:
                    chA = QuanJu.CH4;
                    break;
                default:
                    return;
            }
            Binding bind1 = new Binding("VolumeInput");
            bind1.Mode = BindingMode.OneWay;
            bind1.Source = chA;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(VolumeProperty, bind1);
            //群组音量
            Binding bind2 = new Binding("VolumeGroup");
            bind2.Mode = BindingMode.OneWay;
            bind2.Source = chA;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(GroupVolProperty, bind2);
        }
    }
}
