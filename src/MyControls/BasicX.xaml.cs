/*
 * A user control whose data context is its own QuanJu instance; on load it binds the power LED's
 * state to that instance's Basic.PowrState, and on each text change it sets the start label to the
 * Shut or Start resource according to whether the toggle is checked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// BasicX.xaml 的交互逻辑
    /// </summary>
    public partial class BasicX : UserControl
    {
        public BasicX()
        {
            InitializeComponent();
            // The field initializer has already run at this point, so the context is never null.
            this.DataContext = quanju;
        }

        /// <summary>
        /// 文本变化时，根据启动状态切换启动标签的文字
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Start2.IsChecked == true)
            {
                Start1.SetResourceReference(Label.ContentProperty, "Shut");
            }
            else
            {
                Start1.SetResourceReference(Label.ContentProperty, "Start");
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Binding binding1 = new Binding("Basic.PowrState");
            binding1.Source = quanju;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PLED.SetBinding(Page.Powr_LED.StateProperty, binding1);
        }

        QuanJu quanju = new QuanJu();
    }
}
