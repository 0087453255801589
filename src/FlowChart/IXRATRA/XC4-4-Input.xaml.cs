/*
 * A WPF panel for four input channels. At load it binds source boxes, delay controls, level meters
 * and output-name buttons to one QuanJu object, then hides, relabels, caps or locks controls based
 * on user, device and group checks. The per-channel volume and delay toggles act as popups, and
 * ClosePup clears all of them. Buttons open the shared input EQ window on a chosen channel tab, or
 * a new DEQ frame window. Loaded must run its steps in order: read the channel count, build
 * bindings, apply visibility, then apply the device-specific limits, where later steps can
 * override earlier ones.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart.IXRATRA
{
    public partial class XC44Input : UserControl
    {
        /// <summary>
        /// The single data object for this panel. It is the DataContext and also the Source of
        /// every binding built in code, so XAML and code-behind bindings all read and write the
        /// same ch1 to ch4, outNames, sourceNames and myRankS members.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Owned by this control; on unload it is closed only if it is currently loaded.
        /// </summary>
        LinkWindows link = new LinkWindows();
        int Duannum_flag = 10;
        /// <summary>
        /// 通道数
        /// </summary>
        int TNums = 4;
        public XC44Input()
        {
            InitializeComponent();
            // Setting the DataContext to quan lets bindings declared in XAML resolve against the
            // same instance that the code bindings use as their Source.
            this.DataContext = quan;
        }
        #region --按键
        /// <summary>
        /// Closes the popups first, so no volume or delay popup stays open while the output action
        /// runs.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            FileTools.FlowChartTool.OutputClick();
        }
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button but = sender as Button;
            // Maps the button name to a zero-based channel from 0 to 3 and uses it for both the
            // tab index and the static channel index. A name that matches no case does nothing.
            switch (but.Name )
            {
                case "input1_EQ":QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    // The channel index is stored in QuanJu before setTongdao is called, so that
                    // call runs with the new channel already stored. ShowDialog then blocks this
                    // handler until the window closes.
                    QuanJu.This_TONGDAO = 0;
                      QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_EQ":QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                     QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_EQ":QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                        QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_EQ":QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO =3;
                        QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// 设置通道几路显示
        /// </summary>
        public void TongDaoShow()
        {
            int num = TNums;
            // Only a count of 2 changes anything: it collapses channels 3 and 4 in both Sp1 and
            // Sp2. Any other count leaves visibility as declared. For example, 4 shows all
            // channels and 3 hides none.
            switch (num)
            {
                case 2:
                    Sp1TD3.Visibility = Visibility.Collapsed;
                    Sp1TD4.Visibility = Visibility.Collapsed;
                    Sp2TD3.Visibility = Visibility.Collapsed;
                    Sp2TD4.Visibility = Visibility.Collapsed;
                    break;
            }
        }
        #endregion
        #region --鼠标
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Return in the delay field closes every popup, which commits the entry by
            // dismissing its popup.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        /// <summary>
        /// The last actual height and width, cached in SizeChanged for the edge test in MouseLeave.
        /// Both stay 0 until the first SizeChanged.
        /// </summary>
        double AH;
        double AW;

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point pn = e.GetPosition(this);
            // Popups close only when the pointer leaves through an edge band: left X<10, top Y<40,
            // and the last 20 pixels on the right and bottom. For example, at width 800 an exit at
            // X=785 closes them, but an exit at X=400, Y=100 keeps them open. Before any
            // SizeChanged, AW is 0, so any X of -20 or more meets the right-edge test.
            if (pn.X < 10 || pn.X >= AW - 20 || pn.Y < 40 || pn.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)//UserControl载入
        {
            // The link checkbox starts checked when the input-volume link count for channel 0 is
            // above zero.
            CB_showLink.IsChecked =LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume, 0)>0;
            // TNums has to be read here, before TongDaoShow and the SMxing assignments use it.
            TNums = quan.Basic.InputTDNum;
            BindingSource();
            Binding_InSignal();
            // SMxing is given the input channel count for both its input and output counts.
            SMxing.TD_Input = TNums;
            SMxing.TD_Output = TNums;
            TongDaoShow();
            source1.CollapsedSoureMute();
            source2.CollapsedSoureMute();
            source3.CollapsedSoureMute();
            source4.CollapsedSoureMute();

            // ISVN(118) decides two things: when false, the link checkbox is hidden; when true,
            // all four sources show "Backup" as their auto label.
            if (!Uesr.ISVN(118))
            {
                this.CB_showLink.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (Uesr.ISVN(118) == true)
            {
                source1.Str_Auto = "Backup";
                source2.Str_Auto = "Backup";
                source3.Str_Auto = "Backup";
                source4.Str_Auto = "Backup";
            }
            // Line mode 6 relabels the AES3 text of sources 3 and 4.
            if (QuanJu.Basic1.LineMode == 6)
            {
                source3.Str_AES3 = "3";
                source4.Str_AES3 = "4";
            }
            // The order matters. If both device paths apply, LoadIAG_Software runs last, so its
            // 300 delay cap on device "106" replaces the 4000 set by LoadDevice_G.
            LoadDevice_G();
            LoadIAG_Software();
        }
        private void LoadDevice_G()
        {
            // Returns at once unless the "G" flow applies. Otherwise it raises every delay maximum
            // to 4000 and hides the auto option on each source.
            if (!Uesr.IsFlow("G")) return;
            in1_delayControl.Max = 4000;
            in2_delayControl.Max = 4000;
            in3_delayControl.Max = 4000;
            in4_delayControl.Max = 4000;
            source1.Ra_auto.Visibility = Visibility.Collapsed;
            source2.Ra_auto.Visibility = Visibility.Collapsed;
            source3.Ra_auto.Visibility = Visibility.Collapsed;
            source4.Ra_auto.Visibility = Visibility.Collapsed;
        }
        private void LoadIAG_Software()
        {
            // Does nothing unless the IAG software check passes. Group volume labels are set only
            // when ISVN(119) also passes, using zero-based indexes 0 to 3.
            if (Uesr.IsIAG_Software()==false)return;
            if (Uesr.ISVN(119))
            {
                avolLable1.setInputGroupVol(0);
                avolLable2.setInputGroupVol(1);
                avolLable3.setInputGroupVol(2);
                avolLable4.setInputGroupVol(3);
            }
            // For each grouped channel, disables its delay and volume toggles and shows its lock
            // label. Ungrouped channels are left as the XAML declares them, so nothing is ever
            // re-enabled here.
            for (int i = 0; i < 4; i++)
            {
                bool isext = MyTool.GroupTool.IsGrouped(i);
                switch (i)
                {
                    case 0:
                        if (isext)
                        {
                            input1_delay.IsEnabled = false;
                            la_groupLock1.Visibility = Visibility.Visible;
                            input1_vol.IsEnabled = false;
                        }
                        break;
                    case 1:
                        if (isext)
                        {
                            input2_delay.IsEnabled = false;
                            la_groupLock2.Visibility = Visibility.Visible;
                            input2_vol.IsEnabled = false;
                        }
                        break;
                    case 2:
                        if (isext)
                        {
                            input3_delay.IsEnabled = false;
                            la_groupLock3.Visibility = Visibility.Visible;
                            input3_vol.IsEnabled = false;
                        }
                        break;
                    case 3:
                        if (isext)
                        {
                            input4_delay.IsEnabled = false;
                            la_groupLock4.Visibility = Visibility.Visible;
                            input4_vol.IsEnabled = false;
                        }
                        break;
                    default:break ;
                }
            }
            // Sources 3 and 4 reuse the labels of sources 1 and 2, so the four inputs read as two
            // AES/EBU pairs.
            source1.setAESStr("AES/EBU 1");
            source2.setAESStr("AES/EBU 2");
            source3.setAESStr("AES/EBU 1");
            source4.setAESStr("AES/EBU 2");
            // Device "106" caps every input delay at 300, below the 4000 that the G path allows.
            if (quan.Basic.BasicDevice.V_devcie == "106")
            {
                in1_delayControl.Max = 300;
                in2_delayControl.Max = 300;
                in3_delayControl.Max = 300;
                in4_delayControl.Max = 300;
            }
        }

        /// <summary>
        /// Closes the popups and, if it is loaded, the link window, so neither outlives this panel.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (link.IsLoaded == true)
            {
                link.Close();
            }
        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            // Caches the size for the MouseLeave edge test, and closes popups because their
            // placement no longer matches.
            AH = ActualHeight;
            AW = ActualWidth;
        }
        #endregion
        #region ---绑定数据
        /// <summary>
        /// Builds the bindings in code at load time. Signal type and delay use TwoWay with a 50 ms
        /// Delay, so the quan value is updated only after the control has stayed unchanged for 50
        /// ms, which thins out rapid edits.
        /// </summary>
        public void BindingSource()
        {
            Binding bing1 = new Binding("ch1.SignalType");
            bing1.Source = this.quan;
            bing1.Mode = BindingMode.TwoWay;
            bing1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bing1.Delay = 50;
            this.source1.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.SignalTypeProperty, bing1);
            Binding bing2 = new Binding("ch2.SignalType");
            bing2.Source = this.quan;
            bing2.Mode = BindingMode.TwoWay;
            bing2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bing2.Delay = 50;
            this.source2.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.SignalTypeProperty, bing2);
            Binding bing3 = new Binding("ch3.SignalType");
            bing3.Source = this.quan;
            bing3.Mode = BindingMode.TwoWay;
            bing3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bing3.Delay = 50;
            this.source3.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.SignalTypeProperty, bing3);
            Binding bing4 = new Binding("ch4.SignalType");
            bing4.Source = this.quan;
            bing4.Mode = BindingMode.TwoWay;
            bing4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bing4.Delay = 50;
            this.source4.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.SignalTypeProperty, bing4);
            //ANALOG
            if (Uesr.ISVN(118) )
            {
                // Analog type and mute are bound only when ISVN(118) passes. Otherwise these
                // source properties keep their own values and never reach quan.
                Binding bing1_1 = new Binding("ch1.AnalogType");
                bing1_1.Source = this.quan;
                bing1_1.Mode = BindingMode.TwoWay;
                bing1_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.source1.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.AnalogTypeProperty, bing1_1);
                Binding bing2_1 = new Binding("ch2.AnalogType");
                bing2_1.Source = this.quan;
                bing2_1.Mode = BindingMode.TwoWay;
                bing2_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.source2.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.AnalogTypeProperty, bing2_1);
                Binding bing3_1 = new Binding("ch3.AnalogType");
                bing3_1.Source = this.quan;
                bing3_1.Mode = BindingMode.TwoWay;
                bing3_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.source3.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.AnalogTypeProperty, bing3_1);
                Binding bing4_1 = new Binding("ch4.AnalogType");
                bing4_1.Source = this.quan;
                bing4_1.Mode = BindingMode.TwoWay;
                bing4_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.source4.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.AnalogTypeProperty, bing4_1);
                //mute
                Binding bing1_2 = new Binding("ch1.muteInput");
                bing1_2.Source = this.quan;
                bing1_2.Mode = BindingMode.TwoWay;
                bing1_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.source1.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.MuteProperty, bing1_2);
                Binding bing2_2 = new Binding("ch2.muteInput");
                bing2_2.Source = this.quan;
                bing2_2.Mode = BindingMode.TwoWay;
                bing2_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.source2.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.MuteProperty, bing2_2);
                Binding bing3_2 = new Binding("ch3.muteInput");
                bing3_2.Source = this.quan;
                bing3_2.Mode = BindingMode.TwoWay;
                bing3_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.source3.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.MuteProperty, bing3_2);
                Binding bing4_2 = new Binding("ch4.muteInput");
                bing4_2.Source = this.quan;
                bing4_2.Mode = BindingMode.TwoWay;
                bing4_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.source4.SetBinding(上位机控制程序1.MyControls1.SoundSoureBox.MuteProperty, bing4_2);
            }

            // Output names are OneWay: the buttons show the names but can never change them.
            Binding binsout1 = new Binding("outNames.Name1");
            binsout1.Source = this.quan;
            binsout1.Mode = BindingMode.OneWay;
            this.bt_out1.SetBinding(Button.ContentProperty, binsout1);
            Binding binsout2 = new Binding("outNames.Name2");
            binsout2.Source = this.quan;
            binsout2.Mode = BindingMode.OneWay;
            this.bt_out2.SetBinding(Button.ContentProperty, binsout2);
            Binding binsout3 = new Binding("outNames.Name3");
            binsout3.Source = this.quan;
            binsout3.Mode = BindingMode.OneWay;
            this.bt_out3.SetBinding(Button.ContentProperty, binsout3);
            Binding binsout4 = new Binding("outNames.Name4");
            binsout4.Source = this.quan;
            binsout4.Mode = BindingMode.OneWay;
            this.bt_out4.SetBinding(Button.ContentProperty, binsout4);
            // Each DelayControl edits its channel's DelayInput. The Max set later at load limits
            // the range without touching these bindings.
            Binding bindelay1 = new Binding("ch1.DelayInput");
            bindelay1.Source = this.quan;
            bindelay1.Mode = BindingMode.TwoWay;
            bindelay1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindelay1.Delay = 50;
            this.in1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bindelay1);
            Binding bindelay2 = new Binding("ch2.DelayInput");
            bindelay2.Source = this.quan;
            bindelay2.Mode = BindingMode.TwoWay;
            bindelay2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindelay2.Delay = 50;
            this.in2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bindelay2);
            Binding bindelay3 = new Binding("ch3.DelayInput");
            bindelay3.Source = this.quan;
            bindelay3.Mode = BindingMode.TwoWay;
            bindelay3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindelay3.Delay = 50;
            this.in3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bindelay3);
            Binding bindelay4 = new Binding("ch4.DelayInput");
            bindelay4.Source = this.quan;
            bindelay4.Mode = BindingMode.TwoWay;
            bindelay4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindelay4.Delay = 50;
            this.in4_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, bindelay4);

            // IsEnabled and custom names are bound here, so one BindingSource call sets up all the
            // source box bindings.
            BindingSource_IsEnabled();
            Binding_CustomName();
        }
        private void BindingSource_IsEnabled()
        {
            // One Binding object is applied to all four sources, which WPF allows. All four are
            // enabled or disabled together, following myRankS.input_source.
            Binding bing1 = new Binding("myRankS.input_source");
            bing1.Source = this.quan;
            bing1.Mode = BindingMode.OneWay;
            bing1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.source1.SetBinding(UIElement.IsEnabledProperty, bing1);
            this.source2.SetBinding(UIElement.IsEnabledProperty, bing1);
            this.source3.SetBinding(UIElement.IsEnabledProperty, bing1);
            this.source4.SetBinding(UIElement.IsEnabledProperty, bing1);
        }
        private void Binding_CustomName()
        {
            // Custom display names flow one way from sourceNames into each source box.
            Binding bing1 = new Binding("sourceNames.Name1");
            bing1.Source = this.quan;
            bing1.Mode = BindingMode.OneWay;
            bing1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.source1.SetBinding(MyControls1.SoundSoureBox.CustomNameProperty, bing1);
            Binding bing2 = new Binding("sourceNames.Name2");
            bing2.Source = this.quan;
            bing2.Mode = BindingMode.OneWay;
            bing2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.source2.SetBinding(MyControls1.SoundSoureBox.CustomNameProperty, bing2);
            Binding bing3 = new Binding("sourceNames.Name3");
            bing3.Source = this.quan;
            bing3.Mode = BindingMode.OneWay;
            bing3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.source3.SetBinding(MyControls1.SoundSoureBox.CustomNameProperty, bing3);
            Binding bing4 = new Binding("sourceNames.Name4");
            bing4.Source = this.quan;
            bing4.Mode = BindingMode.OneWay;
            bing4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.source4.SetBinding(MyControls1.SoundSoureBox.CustomNameProperty, bing4);
        }
        private void Binding_InSignal()
        {
            // The level meters are bound TwoWay with no Delay, so each SignalValue change reaches
            // its meter at once.
            Binding bing1 = new Binding("ch1.SignalValue");
            bing1.Source = this.quan;
            bing1.Mode = BindingMode.TwoWay;
            bing1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISM1.SetBinding(MyControls1.InSignalMeter.VProperty, bing1);
            Binding bing2 = new Binding("ch2.SignalValue");
            bing2.Source = this.quan;
            bing2.Mode = BindingMode.TwoWay;
            bing2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISM2.SetBinding(MyControls1.InSignalMeter.VProperty, bing2);
            Binding bing3 = new Binding("ch3.SignalValue");
            bing3.Source = this.quan;
            bing3.Mode = BindingMode.TwoWay;
            bing3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISM3.SetBinding(MyControls1.InSignalMeter.VProperty, bing3);
            Binding bing4 = new Binding("ch4.SignalValue");
            bing4.Source = this.quan;
            bing4.Mode = BindingMode.TwoWay;
            bing4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ISM4.SetBinding(MyControls1.InSignalMeter.VProperty, bing4);
        }
        #endregion
        #region ---独立 联控操作
        /// <summary>
        /// Saves the box's new checked state, closes every popup (which would uncheck this box too
        /// if it is one of the toggles), then restores the state. Opening one popup therefore
        /// closes all the others.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox chb = sender as CheckBox;
            bool Is = chb.IsChecked.Value; 
            ClosePup();
            chb.IsChecked = Is; 
        }
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The step is 0.1 above -20 and 1 at or below. e.Delta/120 uses integer division, so
            // one notch of ±120 moves one step and a partial delta of 60 moves nothing. For
            // example, -10 up one notch gives -9.9, and -25 down one notch gives -26. The result
            // is clamped to the slider's range.
            Slider slice = sender as Slider;
            double moveVal = 1;
            if (slice.Value > -20)
            {
                moveVal = 0.1;
            }
            else
            {
                moveVal = 1;
            }
            double toAdd = slice.Value + e.Delta / 120 * moveVal;
            if (toAdd < slice.Minimum)
            {
                toAdd = slice.Minimum;
            }
            if (toAdd > slice.Maximum)
            {
                toAdd = slice.Maximum;
            }
            slice.Value = toAdd;
        }
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slice = sender as Slider;
            // Tick spacing follows the same -20 split as the wheel step, so dragging snaps to
            // tenths near zero and to whole units lower down.
            if (slice.Value > -20)
            {
                slice.TickFrequency = 0.1;
                slice.TickFrequency = 0.1;
            }
            else
            {
                slice.TickFrequency = 1;
                slice.TickFrequency = 1;
            }
            // Value*100 mod 10 is nonzero when a second decimal is present. For example, -3.27
            // gives 327 mod 10 = 7, so the value is rounded to -3.3. Setting a rounded value
            // raises this event once more, and rounding it again gives the same value, so no
            // further change follows.
            double value = slice.Value;
            value = Math.Abs(value);
            value = ((value * 100) % 10);
            if (value > 0)
            {
                slice.Value = Math.Round(slice.Value, 1);
            }
        }
        /// <summary>
        /// Unchecks the four volume and four delay toggles. Almost every click, key, size and
        /// unload handler calls this before doing its own work.
        /// </summary>
        public void ClosePup()
        {
            input1_vol.IsChecked = false;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
            input4_vol.IsChecked = false;

            input1_delay.IsChecked = false;
            input2_delay.IsChecked = false;
            input3_delay.IsChecked = false;
            input4_delay.IsChecked = false;
        }
        /// <summary>
        /// Turning the link on asks for confirmation using the resource text. If the user declines,
        /// the box is reverted and nothing is applied. Turning it off applies with no prompt.
        /// </summary>
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chb = sender as CheckBox;
            bool isChB = chb.IsChecked.Value;
            if (isChB )
                if (MainWindow.Show_isokWindow((String)FindResource("tip_LinkAll_vol")) == false)
                {
                    chb.IsChecked = !isChB;
                    return;
                }
            LinkFunction.setLinkAll_InVol(isChB);
        }
        #endregion
        #region ---DEQ
        private void Buttons_DEQClick(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button but = sender as Button;
            // Unlike Buttons_Click, the DEQ index is one-based, from 1 to 4. A name that matches
            // no case falls back to 1.
            int index = 1;
            switch (but.Name)
            {
                case "input1_DEQ":
                    index = 1;
                    break;
                case "input2_DEQ":
                     index = 2;
                    break;
                case "input3_DEQ":
                    index = 3;
                    break;
                case "input4_DEQ":
                    index = 4;
                    break;
            }
           // A new FrameWindow is created on every click, and ShowDEQ_IAG is given the one-based
           // channel.
           FrameWindow  QuanJu_FrameWindow=new FrameWindow ();
           QuanJu_FrameWindow.ShowDEQ_IAG(index);
        }
        #endregion
    }
}
