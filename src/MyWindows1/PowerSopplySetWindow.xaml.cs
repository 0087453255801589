/*
 * Runs a small dialog that edits standby settings held on the shared object QuanJu.Basic1. The
 * constructor may resize the window, then Window_Loaded binds two checkboxes, two NumericBox
 * controls and a pair of radio buttons two-way to that object's properties, so edits in the dialog
 * are written back to it as they happen. It then reveals extra panels according to Uesr checks.
 * The window is dragged by a left mouse press and closed from a button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// PowerSopplySetWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PowerSopplySetWindow : Window
    {
        public PowerSopplySetWindow()
        {
            InitializeComponent();
            // The height is set here, before the window is shown, while the visibility changes
            // wait until Window_Loaded.
            if (Uesr.IsHasTriggerStandby())
            {
                this.Height = 200;
            }
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, which holds inside this handler.
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Binding rAutoStandby = new Binding("AutoStandby");
            rAutoStandby.Source = QuanJu.Basic1;
            rAutoStandby.Mode = BindingMode.TwoWay;
            // With PropertyChanged, each tick of the checkbox writes to QuanJu.Basic1 at once, not
            // when focus leaves.
            rAutoStandby.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            cb_AutoStandby.SetBinding(CheckBox.IsCheckedProperty, rAutoStandby);

            Binding AutoStandbyTime = new Binding("AutoStandbyTime");
            AutoStandbyTime.Source = QuanJu.Basic1;
            AutoStandbyTime.Mode = BindingMode.TwoWay;
            AutoStandbyTime.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay is in milliseconds, so typing 1, 2, 0 quickly sends only 120 to the source, 50
            // ms after the last change.
            AutoStandbyTime.Delay = 50;
            nb_standbyTime.SetBinding(Page.NumericBox.numberProperty, AutoStandbyTime);

            Binding AutoStandbyGate = new Binding("AutoStandbyGate");
            AutoStandbyGate.Source = QuanJu.Basic1;
            AutoStandbyGate.Mode = BindingMode.TwoWay;
            AutoStandbyGate.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            AutoStandbyGate.Delay = 50;
            nb_standbyGate.SetBinding(Page.NumericBox.numberProperty, AutoStandbyGate);


            Binding r3Startup = new Binding("StartupStandby");
            r3Startup.Source = QuanJu.Basic1;
            r3Startup.Mode = BindingMode.TwoWay;
            r3Startup.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            cb_FirstStandby.SetBinding(CheckBox.IsCheckedProperty, r3Startup);


            Binding r3Trigger12 = new Binding("TriggerStandby");
            r3Trigger12.Source = QuanJu.Basic1;
            r3Trigger12.Mode = BindingMode.TwoWay;
            r3Trigger12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Both radio buttons bind the same TriggerStandby property through fromat_radio and
            // differ only in ConverterParameter, 0 here and 1 for rb_trigger_0V.
            r3Trigger12.Converter = new fromat_radio();
            r3Trigger12.ConverterParameter = 0;
            rb_trigger_12V.SetBinding(RadioButton.IsCheckedProperty, r3Trigger12);

            Binding r3Trigger0 = new Binding("TriggerStandby");
            r3Trigger0.Source = QuanJu.Basic1;
            r3Trigger0.Mode = BindingMode.TwoWay;
            r3Trigger0.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            r3Trigger0.Converter = new fromat_radio();
            r3Trigger0.ConverterParameter = 1;
            rb_trigger_0V.SetBinding(RadioButton.IsCheckedProperty, r3Trigger0);

            // Each check only makes a panel Visible; when it fails, the panel keeps the visibility
            // set in XAML, and sp_standbyGate can be shown by either block.
            if (Uesr.IsFlow("n") || Uesr.IsFlow("s") || Uesr.IsFlow("J"))
            {
                sp_standbyGate.Visibility = Visibility.Visible;
            }

            if (Uesr.IsV_device("115") && Uesr.IsFlow("B"))
            {
                sp_triggerStandby.Visibility = Visibility.Visible;
                sp_standbyGate.Visibility = Visibility.Visible;
            }

            if (Uesr.IsFlow("r"))
            {
                cb_FirstStandby.Visibility = Visibility.Visible;
            }       
        }
    }
}
