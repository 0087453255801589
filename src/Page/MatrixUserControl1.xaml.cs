/*
 * Shows up to four DanteOutBox controls, one per output channel. On load, SourceNumBingding binds
 * each box's SourceNum two-way to DanteOutSourceNum on the static QuanJu.CH1 to CH4 objects, the
 * same channel objects the Information page binds to. The output count from this control's own
 * QuanJu instance then decides which of boxes 2 to 4 are shown. Box 1 is always left visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// MatrixUserControl1.xaml 的交互逻辑
    /// </summary>
    public partial class MatrixUserControl1 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Used only for Basic.OutTDNum; the bindings go to the static channel objects, not to this
        /// instance.
        /// </summary>
        QuanJu quan = new QuanJu();
        public MatrixUserControl1()
        {
            InitializeComponent();

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SourceNumBingding();

            int num = quan.Basic.OutTDNum;

            // Each box is set to Visible or Collapsed on every load, so a reload with a larger
            // count brings hidden boxes back. For example, num = 2 collapses boxes 4 and 3 and
            // shows box 2. Collapsed boxes take no layout space.
            if (num < 4)
            {
                DanteOutBox4.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                DanteOutBox4.Visibility = System.Windows.Visibility.Visible;
            }

            if (num < 3)
            {
                DanteOutBox3.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                DanteOutBox3.Visibility = System.Windows.Visibility.Visible;
            }

            if (num < 2)
            {
                DanteOutBox2.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                DanteOutBox2.Visibility = System.Windows.Visibility.Visible;
            }

        }

        private void SourceNumBingding()
        {
            Binding bingDanteOutSourceNum1 = new Binding("DanteOutSourceNum");
            bingDanteOutSourceNum1.Source = QuanJu.CH1;
            bingDanteOutSourceNum1.Mode = BindingMode.TwoWay;
            bingDanteOutSourceNum1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.DanteOutBox1.SetBinding(DanteOutBox.SourceNumProperty, bingDanteOutSourceNum1);


            Binding bingDanteOutSourceNum2 = new Binding("DanteOutSourceNum");
            bingDanteOutSourceNum2.Source = QuanJu.CH2;
            bingDanteOutSourceNum2.Mode = BindingMode.TwoWay;
            bingDanteOutSourceNum2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.DanteOutBox2.SetBinding(DanteOutBox.SourceNumProperty, bingDanteOutSourceNum2);


            Binding bingDanteOutSourceNum3 = new Binding("DanteOutSourceNum");
            bingDanteOutSourceNum3.Source = QuanJu.CH3;
            bingDanteOutSourceNum3.Mode = BindingMode.TwoWay;
            bingDanteOutSourceNum3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.DanteOutBox3.SetBinding(DanteOutBox.SourceNumProperty, bingDanteOutSourceNum3);


            Binding bingDanteOutSourceNum4 = new Binding("DanteOutSourceNum");
            bingDanteOutSourceNum4.Source = QuanJu.CH4;
            bingDanteOutSourceNum4.Mode = BindingMode.TwoWay;
            bingDanteOutSourceNum4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.DanteOutBox4.SetBinding(DanteOutBox.SourceNumProperty, bingDanteOutSourceNum4);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Writes the current CH1 source number to the console; nothing is changed.
            Console.WriteLine(QuanJu.CH1.DanteOutSourceNum);
            
        }

    }
}
