/*
 * Shows and edits the signal source of one input channel. The constructor fills the analog and
 * Dante combo boxes with one entry per input up to QuanJu.Basic1.InputTDNum. It also sets the
 * combos and radio buttons to use this control as their data context, so the XAML can reach
 * SignalType, AnalogType and DanteType. On Loaded, those three properties are bound two-way to the
 * channel object returned for CH, so CH must be set before the control loads. The set button opens
 * a separate page for the same channel near the mouse.
 */
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.MyControls2
{
   public partial class DD_SoureView : System.Windows.Controls.UserControl
   {
      /// <summary>
      /// Holds 1 until the Loaded binding replaces it with the channel's value; the other two
      /// properties start at 0.
      /// </summary>
      public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register("SignalType", typeof(int), typeof(DD_SoureView), new PropertyMetadata(1));
      public static readonly DependencyProperty AnalogTypeProperty = DependencyProperty.Register("AnalogType", typeof(int), typeof(DD_SoureView), new PropertyMetadata(0));
      public static readonly DependencyProperty DanteTypeProperty = DependencyProperty.Register("DanteType", typeof(int), typeof(DD_SoureView), new PropertyMetadata(0));
      /// <summary>
      /// Zero-based channel index, read only in ViewLoaded and bt_set_Click, so changing it after
      /// load does not rebind the properties.
      /// </summary>
      private int ch;
      public DD_SoureView()
      {
         this.InitializeComponent();

         this.cb_Ana.Items.Clear();
         this.cb_Dante.Items.Clear();
         // Labels are 1-based, so with InputTDNum 4 each combo holds four items, from Analog-1 to
         // Analog-4.
         for(int i = 1; i <= QuanJu.Basic1.InputTDNum; i++)
         {
            this.cb_Ana.Items.Add("Analog-" + i);
            this.cb_Dante.Items.Add("Dante-" + i);
         }
         this.cb_Ana.DataContext = this;
         this.cb_Dante.DataContext = this;
         this.Ra_Analog.DataContext = this;
         this.Ra_Dante.DataContext = this;
         this.Ra_auto.DataContext = this;
      }

      private void ViewLoaded(object sender, RoutedEventArgs e)
      {
         // The title tag shows the 1-based number, so ch 0 is shown as 1.
         this.la_title.Tag = ch + 1;

         上位机控制程序1.Variable.Channels channel = 上位机控制程序1.Clipboard.getCHInput(ch);
         // Each binding pushes changes back to the channel on every property change, so edits
         // reach the channel object at once.
         Binding bandIsShow = new Binding("SignalType") { Source = channel };
         bandIsShow.Mode = BindingMode.TwoWay;
         bandIsShow.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
         base.SetBinding(DD_SoureView.SignalTypeProperty, bandIsShow);

         Binding bandIsShow1 = new Binding("AnalogType") { Source = channel };
         bandIsShow1.Mode = BindingMode.TwoWay;
         bandIsShow1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
         base.SetBinding(DD_SoureView.AnalogTypeProperty, bandIsShow1);

         Binding bandIsShow2 = new Binding("DanteType") { Source = channel };
         bandIsShow2.Mode = BindingMode.TwoWay;
         bandIsShow2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
         base.SetBinding(DD_SoureView.DanteTypeProperty, bandIsShow2);
      }

      private void RadioButton_Checked(object sender, RoutedEventArgs e)
      {
      }

      private void bt_set_Click(object sender, RoutedEventArgs e)
      {
         Point p = System.Windows.Input.Mouse.GetPosition(Window.GetWindow(this));
         // Turns the window-relative mouse point into screen coordinates and shifts it 135 to the
         // left; with window Left 100 and mouse X 300, p.X becomes 265.
         p.X = Window.GetWindow(this).Left + p.X - 135;
         p.Y = Window.GetWindow(this).Top + p.Y;
 
         new 上位机控制程序1.MyWindows1.FrameWindow().showDD_SourePage(上位机控制程序1.Clipboard.getCHInput(ch), p);
      }

      public int CH
      {
         get { return this.ch; }
         set
         {
            this.ch = value;
         }
      }

      public int SignalType
      {
         get { return (int)GetValue(SignalTypeProperty); }
         set { SetValue(SignalTypeProperty, value); }
      }

      public int AnalogType
      {
         get { return (int)GetValue(AnalogTypeProperty); }
         set { SetValue(AnalogTypeProperty, value); }
      }

      public int DanteType
      {
         get { return (int)GetValue(DanteTypeProperty); }
         set { SetValue(DanteTypeProperty, value); }
      }
   }
}
