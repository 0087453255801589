/*
 * Configures up to four input channels, each with an analog source and optional Dante and AES
 * inputs, through a window whose controls are bound two-way to the per-channel objects from
 * Clipboard.getCHInput. The constructor reads the device settings into the fields (channel count,
 * which digital inputs exist, analog gain offset) and creates the bindings. The Loaded handler
 * then fills the analog combo boxes and hides or disables what the device lacks. Each channel has
 * three backup-priority slots held as window dependency properties: the first two are bound to the
 * channel, and the third is derived from them. Every slot change runs one shared callback that
 * recomputes the third slot and rewrites that channel's three button labels, and the priority
 * buttons reorder the slots through that same path.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.MyWindows2
{
    /// <summary>
    /// SoureConfigWindow.xaml 的交互逻辑
    /// </summary>

    public partial class SoureConfigWindow : Window
    {
        /// <summary>
        /// Number of input channels shown; the layout code handles 1 to 4. InitDeviceData replaces
        /// it before any binding loop reads it, and rows at or beyond it are left unbound.
        /// </summary>
        int TdNum = 4;
        /// <summary>
        /// Whether the device has Dante and AES inputs, set from LineMode in InitDeviceData; a
        /// LineMode the switch does not list keeps these initial true values.
        /// </summary>
        bool IsHasDante = true;
        bool IsHasAES = true;
        /// <summary>
        /// Derived in LoadSoureTypeSet during Loaded: IsHasPriority when either digital input
        /// exists, IsHasPriority3 when both do. Until then they hold their initial true, including
        /// while the constructor's priority bindings fire the change callback.
        /// </summary>
        bool IsHasPriority = true;
        bool IsHasPriority3 = true;
        /// <summary>
        /// Offset for analog gain. It centres the analog gain boxes' range and is captured by the
        /// Gain_Ana converter, so it must be final before the bindings are made.
        /// </summary>
        double maxGain = 39;
        /// <summary>
        /// Order matters: InitializeComponent must run first because InitDeviceData sets ranges and
        /// bindings on named controls, and the priority callback writes button content. DataContext
        /// = this lets XAML bindings reach the window's own dependency properties.
        /// </summary>
        public SoureConfigWindow()
        {
            InitializeComponent();
            this.DataContext = this;
            InitDeviceData();
        }

        private void btClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Lets the window be dragged by pressing the left button anywhere on it.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        #region 信号选择
        /// <summary>
        /// Runs after the constructor, so TdNum and the Dante/AES flags are already final here. The
        /// combo boxes are filled before LoadTdNumSet hides the rows that are not used.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadAnalogType();
            LoadTdNumSet();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
        }
        #endregion



        #region 备用优先级设置

        /// <summary>
        /// Each priority button reorders its own channel's slots. The row and the slot are both
        /// read from the button's name. Every write goes through setPriorityNum and so triggers the
        /// change callback in the middle of the sequence.
        /// </summary>
        private void Priority_Click(object sender, RoutedEventArgs e)
        {
            Button updatePri = sender as Button;
            string priName = updatePri.Name;

            int ch = 0;
            // The last character gives the channel: "bt_Priority2Ch3" ends in 3, so ch is 2. If it
            // is not a digit, TryParse leaves ch at 0.
            if (int.TryParse(priName.Substring(priName.Length - 1), out ch))
            {
                ch--;
            }
            // Dropping the last three characters strips the "ChN" suffix: "bt_Priority2Ch3"
            // becomes "bt_Priority2".
            priName = priName.Remove(priName.Length - 3);


            switch (priName)
            {
                // With three slots the first button rotates left. Starting from the defaults
                // [2,1,0] (AES, Dante, Analog) the result is [1,0,2] (Dante, Analog, AES). With
                // two slots it swaps slots 1 and 2.
                case "bt_Priority1":
                    {
                        // The first slot is saved before it is overwritten, so it can go to the
                        // last slot. The third is saved too, because writing a slot makes the
                        // change callback rebuild the third.
                        int temp = getPriorityNum(ch, 0);
                        int last = getPriorityNum(ch, 2);
                        setPriorityNum(ch, 0, getPriorityNum(ch, 1));

                        if (IsHasPriority3)
                        {
                            setPriorityNum(ch, 1, last);
                            setPriorityNum(ch, 2, temp);
                        }
                        else
                        {
                            setPriorityNum(ch, 1, temp);
                        }
                    }
                    break;
                // With three slots the second button swaps slots 2 and 3: [2,1,0] becomes [2,0,1].
                // With two slots it swaps slots 1 and 2.
                case "bt_Priority2":
                    {
                        int temp = getPriorityNum(ch, 1);
                        if (IsHasPriority3)
                        {
                            // Writing slot 2 already makes the callback set slot 3 to the
                            // remaining source. For [2,1,0], slot 2 becomes 0 and the callback
                            // sets slot 3 to 1. The following write of temp (1) then changes
                            // nothing.
                            setPriorityNum(ch, 1, getPriorityNum(ch, 2));
                            setPriorityNum(ch, 2, temp);
                        }
                        else
                        {
                            setPriorityNum(ch, 1, getPriorityNum(ch, 0));
                            setPriorityNum(ch, 0, temp);
                        }

                    }
                    break;
                // Rotates right; this button is hidden unless three slots exist. [2,1,0] becomes
                // [0,2,1]. Slot 3 is saved first because the callback rewrites it after the first
                // write: for [2,1,0], the first write gives [2,1,1] and the callback resets slot 3
                // to 0.
                case "bt_Priority3":
                    {

                        int temp = getPriorityNum(ch, 2);
                        setPriorityNum(ch, 2, getPriorityNum(ch, 1));
                        setPriorityNum(ch, 1, getPriorityNum(ch, 0));
                        setPriorityNum(ch, 0, temp);
                    }
                    break;
                default:
                    break;
            }
            // Rewrites the labels even when no slot value changed. WPF raises no change callback
            // for a write of an equal value, so without this call the buttons could be left
            // unrefreshed.
            refreshPriorityView(ch);
            // Called once the slots are final, with this channel's input object and
            // Variable.Channels.IsBackupProperty.
            Clipboard.refrashDependencyProperty(Clipboard.getCHInput(ch), Variable.Channels.IsBackupProperty);

        }

        /// <summary>
        /// Slot 3 becomes whichever of 1 (Dante) and 2 (AES) is absent from slots 1 and 2, or else
        /// 0 (Analog). Examples: [2,1] gives 0, [1,0] gives 2, [0,2] gives 1. Writing slot 3
        /// re-enters this method through the callback, but the nested pass computes the same value,
        /// so its write is not a change and the recursion stops. With two slots, slot 3 is left
        /// untouched.
        /// </summary>
        private void refreshPriorityView(int ch)
        {
            if (IsHasPriority3)
            {
                int p3 = 0;
                if (getPriorityNum(ch, 0) != 1 && getPriorityNum(ch, 1) != 1)
                {
                    p3 = 1;
                }
                else if (getPriorityNum(ch, 0) != 2 && getPriorityNum(ch, 1) != 2)
                {
                    p3 = 2;
                }
                setPriorityNum(ch, 2, p3);
            }


            // A channel outside 0–3 updates no buttons.
            switch (ch)
            {
                case 0:
                    bt_Priority1Ch1.Content = getPriorityStr(getPriorityNum(ch, 0));
                    bt_Priority2Ch1.Content = getPriorityStr(getPriorityNum(ch, 1));
                    bt_Priority3Ch1.Content = getPriorityStr(getPriorityNum(ch, 2));
                    break;
                case 1:
                    bt_Priority1Ch2.Content = getPriorityStr(getPriorityNum(ch, 0));
                    bt_Priority2Ch2.Content = getPriorityStr(getPriorityNum(ch, 1));
                    bt_Priority3Ch2.Content = getPriorityStr(getPriorityNum(ch, 2));
                    break;
                case 2:
                    bt_Priority1Ch3.Content = getPriorityStr(getPriorityNum(ch, 0));
                    bt_Priority2Ch3.Content = getPriorityStr(getPriorityNum(ch, 1));
                    bt_Priority3Ch3.Content = getPriorityStr(getPriorityNum(ch, 2));
                    break;
                case 3:
                    bt_Priority1Ch4.Content = getPriorityStr(getPriorityNum(ch, 0));
                    bt_Priority2Ch4.Content = getPriorityStr(getPriorityNum(ch, 1));
                    bt_Priority3Ch4.Content = getPriorityStr(getPriorityNum(ch, 2));
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Each of the four combos gets "Analog-1" up to "Analog-N" with N = TdNum; TdNum 2 gives
        /// two entries each. Clearing first keeps a repeated call from duplicating items. Rows that
        /// will be hidden are filled too.
        /// </summary>
        private void LoadAnalogType()
        {
            cb_AnaCh1.Items.Clear();
            cb_AnaCh2.Items.Clear();
            cb_AnaCh3.Items.Clear();
            cb_AnaCh4.Items.Clear();
            for (int i = 1; i <= TdNum; i++)
            {
                cb_AnaCh1.Items.Add("Analog-" + i);
                cb_AnaCh2.Items.Add("Analog-" + i);
                cb_AnaCh3.Items.Add("Analog-" + i);
                cb_AnaCh4.Items.Add("Analog-" + i);
            }

        }

        /// <summary>
        /// The checks are cumulative, so every row above TdNum is hidden: TdNum 2 hides rows 3 and
        /// 4. With a single channel the analog combo is replaced by a label.
        /// </summary>
        private void LoadTdNumSet()
        {
            if (TdNum < 4)
            {
                sp_soure4.Visibility = Visibility.Hidden;
                boder_seletion4.Visibility = Visibility.Hidden;
            }
            if (TdNum < 3)
            {
                sp_soure3.Visibility = Visibility.Hidden;
                boder_seletion3.Visibility = Visibility.Hidden;
            }
            if (TdNum < 2)
            {
                sp_soure2.Visibility = Visibility.Hidden;
                boder_seletion2.Visibility = Visibility.Hidden;

            }
            if (TdNum == 1)
            {
                cb_AnaCh1.Visibility = Visibility.Hidden;
                la_AnaCh1.Visibility = Visibility.Visible;
            }
            // 100 pixels are removed per unused row: TdNum 4 gives 550, TdNum 2 gives 350, TdNum 1
            // gives 250.
            this.Height = 550 - ((4 - TdNum) * 100);

            LoadSoureTypeSet();
        }

        /// <summary>
        /// Applies the Dante/AES flags to all four rows, hidden ones included. It also derives the
        /// priority flags, which the priority buttons and refreshPriorityView read from then on.
        /// </summary>
        private void LoadSoureTypeSet()
        {
            nb1_delay_Dante.IsEnabled = IsHasDante;
            nb2_delay_Dante.IsEnabled = IsHasDante;
            nb3_delay_Dante.IsEnabled = IsHasDante;
            nb4_delay_Dante.IsEnabled = IsHasDante;
            nb1_gain_Dante.IsEnabled = IsHasDante;
            nb2_gain_Dante.IsEnabled = IsHasDante;
            nb3_gain_Dante.IsEnabled = IsHasDante;
            nb4_gain_Dante.IsEnabled = IsHasDante;


            nb1_delay_AES.IsEnabled = IsHasAES;
            nb2_delay_AES.IsEnabled = IsHasAES;
            nb3_delay_AES.IsEnabled = IsHasAES;
            nb4_delay_AES.IsEnabled = IsHasAES;
            nb1_gain_AES.IsEnabled = IsHasAES;
            nb2_gain_AES.IsEnabled = IsHasAES;
            nb3_gain_AES.IsEnabled = IsHasAES;
            nb4_gain_AES.IsEnabled = IsHasAES;


            // One digital input gives a two-slot order (that input and Analog); both give three
            // slots; none leaves no backup at all.
            IsHasPriority = (IsHasDante || IsHasAES);
            IsHasPriority3 = (IsHasDante && IsHasAES);
            Ra_DanteCh1.IsEnabled = IsHasDante;
            Ra_DanteCh2.IsEnabled = IsHasDante;
            Ra_DanteCh3.IsEnabled = IsHasDante;
            Ra_DanteCh4.IsEnabled = IsHasDante;
            Ra_AES3Ch1.IsEnabled = IsHasAES;
            Ra_AES3Ch2.IsEnabled = IsHasAES;
            Ra_AES3Ch3.IsEnabled = IsHasAES;
            Ra_AES3Ch4.IsEnabled = IsHasAES;

            Ra_BackupCh1.IsEnabled = IsHasPriority;
            Ra_BackupCh2.IsEnabled = IsHasPriority;
            Ra_BackupCh3.IsEnabled = IsHasPriority;
            Ra_BackupCh4.IsEnabled = IsHasPriority;

            // With no digital input the backup radio buttons are already disabled above. Here the
            // priority panels are also hidden and their borders lose their background.
            if (!IsHasPriority)
            {
                SP_PriorityCh1.Visibility = Visibility.Hidden;
                SP_PriorityCh2.Visibility = Visibility.Hidden;
                SP_PriorityCh3.Visibility = Visibility.Hidden;
                SP_PriorityCh4.Visibility = Visibility.Hidden;
                boder_backup1.Background = Brushes.Transparent;
                boder_backup2.Background = Brushes.Transparent;
                boder_backup3.Background = Brushes.Transparent;
                boder_backup4.Background = Brushes.Transparent;
            }
            else
            {
                // With two slots the third button is hidden, and refreshPriorityView no longer
                // recomputes slot 3.
                if (!IsHasPriority3)
                {
                    bt_Priority3Ch1.Visibility = Visibility.Hidden;
                    bt_Priority3Ch2.Visibility = Visibility.Hidden;
                    bt_Priority3Ch3.Visibility = Visibility.Hidden;
                    bt_Priority3Ch4.Visibility = Visibility.Hidden;
                }
            }

        }


        /// <summary>
        /// Maps a slot value to a label: 1 is Dante, and 2 is AES, with the wording chosen by
        /// Uesr.IsIAG_Software(). Any other value, including slot 3's default 0 and the 0 that
        /// getPriorityNum returns for unknown keys, shows Analog.
        /// </summary>
        private string getPriorityStr(int num)
        {
            switch (num)
            {
                case 1:
                    return "Dante";
                case 2:
                    if (Uesr.IsIAG_Software())
                        return "AES/EBU";
                    else
                        return "AES3";
                default:
                    return "Analog";
            }
        }

        /// <summary>
        /// Runs in the constructor, before Loaded. The flags, maxGain and TdNum must be set before
        /// the four setup calls: the gain range and the converter capture maxGain, and every
        /// binding loop reads TdNum.
        /// </summary>
        private void InitDeviceData()
        {
            // LineMode 0 and 3 give neither digital input; 1, 4 and 6 give AES only; 2 gives Dante
            // only; 5 gives both.
            switch (QuanJu.Basic1.LineMode)
            {
                case 0:
                case 3:
                    {
                        IsHasDante = false;
                        IsHasAES = false;
                    }
                    break;
                case 1:
                case 4:
                case 6:
                    {
                        IsHasDante = false;
                        IsHasAES = true;
                    }
                    break;
                case 2:
                    {
                        IsHasDante = true;
                        IsHasAES = false;
                    }
                    break;
                case 5:
                    {
                        IsHasDante = true;
                        IsHasAES = true;
                    }
                    break;
                default:
                    break;
            }

            maxGain = QuanJu.Basic1.MaxGain;
            // Values above 50 are lowered by 30: 60 becomes 30. A value of 39, or exactly 50, is
            // kept as it is.
            if (maxGain > 50)
                maxGain -= 30;
            TdNum = QuanJu.Basic1.InputTDNum;

            setSoureGain();
            setSoureType();
            setSoureCongfigBinding();
            setPriorityBinding();


        }

        /// <summary>
        /// Each analog gain box spans maxGain ± 18; with maxGain 39 that is 21 to 57. Because the
        /// converter adds maxGain for display, the stored gain spans −18 to 18.
        /// </summary>
        private void setSoureGain()
        {
            nb1_gain_Ana.max = maxGain + 18;
            nb1_gain_Ana.min = maxGain - 18;
            nb2_gain_Ana.max = maxGain + 18;
            nb2_gain_Ana.min = maxGain - 18;
            nb3_gain_Ana.max = maxGain + 18;
            nb3_gain_Ana.min = maxGain - 18;
            nb4_gain_Ana.max = maxGain + 18;
            nb4_gain_Ana.min = maxGain - 18;
        }

        /// <summary>
        /// Binds the window's SignalTypeN and AnalogTypeN two-way to the channel's SignalType and
        /// AnalogType. The PropertyChanged trigger pushes every change back at once. Rows at or
        /// beyond TdNum keep the defaults SignalType 1 and AnalogType 0.
        /// </summary>
        private void setSoureType()
        {
            for (int i = 0; i < TdNum; i++)
            {
                Binding b1 = new Binding("SignalType") { Source = Clipboard.getCHInput(i) };
                b1.Mode = BindingMode.TwoWay;
                b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                Binding b2 = new Binding("AnalogType") { Source = Clipboard.getCHInput(i) };
                b2.Mode = BindingMode.TwoWay;
                b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                switch (i)
                {
                    case 0:
                        SetBinding(SignalType1Property, b1);
                        SetBinding(AnalogType1Property, b2);
                        break;
                    case 1:
                        SetBinding(SignalType2Property, b1);
                        SetBinding(AnalogType2Property, b2);
                        break;
                    case 2:
                        SetBinding(SignalType3Property, b1);
                        SetBinding(AnalogType3Property, b2);
                        break;
                    case 3:
                        SetBinding(SignalType4Property, b1);
                        SetBinding(AnalogType4Property, b2);
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// Binds each used row's seven numeric boxes straight to the channel object through
        /// NumericBoxBinding. The boxes named Dante map to the channel's Delay_Dig and Gain_Dig.
        /// </summary>
        private void setSoureCongfigBinding()
        {
            for (int i = 0; i < TdNum; i++)
            {
                Variable.Channels ch = Clipboard.getCHInput(i);
                switch (i)
                {
                    case 0:
                        NumericBoxBinding(nb1_delay_Ana, ch, "Delay_Ana");
                        NumericBoxBinding(nb1_delay_Dante, ch, "Delay_Dig");
                        NumericBoxBinding(nb1_delay_AES, ch, "Delay_AES");
                        NumericBoxBinding(nb1_gain_Ana, ch, "Gain_Ana");
                        NumericBoxBinding(nb1_gain_Dante, ch, "Gain_Dig");
                        NumericBoxBinding(nb1_gain_AES, ch, "Gain_AES");
                        NumericBoxBinding(nb_backThreCh1, ch, "AutoThreshold");
                        break;
                    case 1:
                        NumericBoxBinding(nb2_delay_Ana, ch, "Delay_Ana");
                        NumericBoxBinding(nb2_delay_Dante, ch, "Delay_Dig");
                        NumericBoxBinding(nb2_delay_AES, ch, "Delay_AES");
                        NumericBoxBinding(nb2_gain_Ana, ch, "Gain_Ana");
                        NumericBoxBinding(nb2_gain_Dante, ch, "Gain_Dig");
                        NumericBoxBinding(nb2_gain_AES, ch, "Gain_AES");
                        NumericBoxBinding(nb_backThreCh2, ch, "AutoThreshold");
                        break;
                    case 2:
                        NumericBoxBinding(nb3_delay_Ana, ch, "Delay_Ana");
                        NumericBoxBinding(nb3_delay_Dante, ch, "Delay_Dig");
                        NumericBoxBinding(nb3_delay_AES, ch, "Delay_AES");
                        NumericBoxBinding(nb3_gain_Ana, ch, "Gain_Ana");
                        NumericBoxBinding(nb3_gain_Dante, ch, "Gain_Dig");
                        NumericBoxBinding(nb3_gain_AES, ch, "Gain_AES");
                        NumericBoxBinding(nb_backThreCh3, ch, "AutoThreshold");
                        break;
                    case 3:
                        NumericBoxBinding(nb4_delay_Ana, ch, "Delay_Ana");
                        NumericBoxBinding(nb4_delay_Dante, ch, "Delay_Dig");
                        NumericBoxBinding(nb4_delay_AES, ch, "Delay_AES");
                        NumericBoxBinding(nb4_gain_Ana, ch, "Gain_Ana");
                        NumericBoxBinding(nb4_gain_Dante, ch, "Gain_Dig");
                        NumericBoxBinding(nb4_gain_AES, ch, "Gain_AES");
                        NumericBoxBinding(nb_backThreCh4, ch, "AutoThreshold");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Only slots 1 and 2 are bound to the channel; slot 3 is always derived. When the
        /// channel's value differs from the window property's current value, applying the binding
        /// runs AutoPriorityPropertyChanged, which refreshes that channel's buttons.
        /// </summary>
        private void setPriorityBinding()
        {
            for (int i = 0; i < TdNum; i++)
            {
                Variable.Channels ch = Clipboard.getCHInput(i);
                Binding b1 = new Binding("AutoPriority1") { Source = ch };
                b1.Mode = BindingMode.TwoWay;
                b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                Binding b2 = new Binding("AutoPriority2") { Source = ch };
                b2.Mode = BindingMode.TwoWay;
                b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                switch (i)
                {
                    case 0:
                        SetBinding(AutoPriority1Ch1Property, b1);
                        SetBinding(AutoPriority2Ch1Property, b2);
                        break;
                    case 1:
                        SetBinding(AutoPriority1Ch2Property, b1);
                        SetBinding(AutoPriority2Ch2Property, b2);
                        break;
                    case 2:
                        SetBinding(AutoPriority1Ch3Property, b1);
                        SetBinding(AutoPriority2Ch3Property, b2);
                        break;
                    case 3:
                        SetBinding(AutoPriority1Ch4Property, b1);
                        SetBinding(AutoPriority2Ch4Property, b2);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Two-way binding whose source update waits until the value has been steady for 50 ms, so
        /// a burst of edits writes the channel once. The Gain_Ana converter captures maxGain now,
        /// so a later change to maxGain does not reach existing bindings.
        /// </summary>
        private void NumericBoxBinding(Page.NumericBox nb, object soure, string path)
        {
            Binding bg_Ana = new Binding(path) { Source = soure };
            bg_Ana.Mode = BindingMode.TwoWay;
            bg_Ana.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bg_Ana.Delay = 50;
            // Only analog gain is offset; delays, digital gains and AutoThreshold pass through
            // unchanged.
            if (path == "Gain_Ana")
                bg_Ana.Converter = new AnaTrimConvertGain(maxGain);
            nb.SetBinding(Page.NumericBox.numberProperty, bg_Ana);
        }

        /// <summary>
        /// Display value = stored + trim and stored = display − trim, both rounded to 0.1. With
        /// trim 39, a stored −2.5 shows as 36.5, and a typed 40 stores 1. Text that does not parse
        /// counts as 0, so Convert yields trim and ConvertBack yields −trim.
        /// </summary>
        class AnaTrimConvertGain : IValueConverter
        {
            double trim;
            public AnaTrimConvertGain(double trim)
            {
                this.trim = trim;
            }
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                string str = value.ToString();
                double temp = 0;
                double.TryParse(str, out temp);
                return Math.Round(temp + trim, 1);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                string str = value.ToString();
                double temp = 0;
                double.TryParse(str, out temp);
                return Math.Round(temp - trim, 1);
            }
        }
        #region 自定义属性
        /// <summary>
        /// Rows at or beyond TdNum get no binding, so these defaults (SignalType 1, AnalogType 0)
        /// stay in force for them.
        /// </summary>
        public static readonly DependencyProperty SignalType1Property = DependencyProperty.Register("SignalType1", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(1));
        public static readonly DependencyProperty SignalType2Property = DependencyProperty.Register("SignalType2", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(1));
        public static readonly DependencyProperty SignalType3Property = DependencyProperty.Register("SignalType3", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(1));
        public static readonly DependencyProperty SignalType4Property = DependencyProperty.Register("SignalType4", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(1));

        public static readonly DependencyProperty AnalogType1Property = DependencyProperty.Register("AnalogType1", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(0));
        public static readonly DependencyProperty AnalogType2Property = DependencyProperty.Register("AnalogType2", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(0));
        public static readonly DependencyProperty AnalogType3Property = DependencyProperty.Register("AnalogType3", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(0));
        public static readonly DependencyProperty AnalogType4Property = DependencyProperty.Register("AnalogType4", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(0));

        /// <summary>
        /// The binding engine writes through the dependency property and not through these setters,
        /// so logic placed in a setter would not run for bound updates.
        /// </summary>
        public int SignalType1
        {
            get { return (int)GetValue(SignalType1Property); }
            set { SetValue(SignalType1Property, value); }
        }

        public int SignalType2
        {
            get { return (int)GetValue(SignalType2Property); }
            set { SetValue(SignalType2Property, value); }
        }
        public int SignalType3
        {
            get { return (int)GetValue(SignalType3Property); }
            set { SetValue(SignalType3Property, value); }
        }
        public int SignalType4
        {
            get { return (int)GetValue(SignalType4Property); }
            set { SetValue(SignalType4Property, value); }
        }


        public int AnalogType1
        {
            get { return (int)GetValue(AnalogType1Property); }
            set { SetValue(AnalogType1Property, value); }
        }

        public int AnalogType2
        {
            get { return (int)GetValue(AnalogType2Property); }
            set { SetValue(AnalogType2Property, value); }
        }
        public int AnalogType3
        {
            get { return (int)GetValue(AnalogType3Property); }
            set { SetValue(AnalogType3Property, value); }
        }
        public int AnalogType4
        {
            get { return (int)GetValue(AnalogType4Property); }
            set { SetValue(AnalogType4Property, value); }
        }

        /// <summary>
        /// Default order per channel is 2, 1, 0 (AES, Dante, Analog). All twelve slots share
        /// AutoPriorityPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty AutoPriority1Ch1Property = DependencyProperty.Register("AutoPriority1Ch1", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(2, AutoPriorityPropertyChanged));
        public static readonly DependencyProperty AutoPriority2Ch1Property = DependencyProperty.Register("AutoPriority2Ch1", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(1, AutoPriorityPropertyChanged));
        public static readonly DependencyProperty AutoPriority3Ch1Property = DependencyProperty.Register("AutoPriority3Ch1", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(0, AutoPriorityPropertyChanged));

        public static readonly DependencyProperty AutoPriority1Ch2Property = DependencyProperty.Register("AutoPriority1Ch2", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(2, AutoPriorityPropertyChanged));
        public static readonly DependencyProperty AutoPriority2Ch2Property = DependencyProperty.Register("AutoPriority2Ch2", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(1, AutoPriorityPropertyChanged));
        public static readonly DependencyProperty AutoPriority3Ch2Property = DependencyProperty.Register("AutoPriority3Ch2", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(0, AutoPriorityPropertyChanged));

        public static readonly DependencyProperty AutoPriority1Ch3Property = DependencyProperty.Register("AutoPriority1Ch3", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(2, AutoPriorityPropertyChanged));
        public static readonly DependencyProperty AutoPriority2Ch3Property = DependencyProperty.Register("AutoPriority2Ch3", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(1, AutoPriorityPropertyChanged));
        public static readonly DependencyProperty AutoPriority3Ch3Property = DependencyProperty.Register("AutoPriority3Ch3", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(0, AutoPriorityPropertyChanged));


        public static readonly DependencyProperty AutoPriority1Ch4Property = DependencyProperty.Register("AutoPriority1Ch4", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(2, AutoPriorityPropertyChanged));
        public static readonly DependencyProperty AutoPriority2Ch4Property = DependencyProperty.Register("AutoPriority2Ch4", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(1, AutoPriorityPropertyChanged));
        public static readonly DependencyProperty AutoPriority3Ch4Property = DependencyProperty.Register("AutoPriority3Ch4", typeof(int), typeof(SoureConfigWindow), new PropertyMetadata(0, AutoPriorityPropertyChanged));



        /// <summary>
        /// The key is ch * 10 + index: ch 2, index 1 gives 21, which is AutoPriority2Ch3. The cases
        /// 00, 01 and 02 are simply 0, 1 and 2. Any key outside ch 0–3 and index 0–2 returns 0,
        /// which reads as Analog.
        /// </summary>
        private int getPriorityNum(int ch, int index)
        {
            int num = ch * 10 + index;
            switch (num)
            {
                case 00:
                    return AutoPriority1Ch1;
                case 01:
                    return AutoPriority2Ch1;
                case 02:
                    return AutoPriority3Ch1;
                case 10:
                    return AutoPriority1Ch2;
                case 11:
                    return AutoPriority2Ch2;
                case 12:
                    return AutoPriority3Ch2;
                case 20:
                    return AutoPriority1Ch3;
                case 21:
                    return AutoPriority2Ch3;
                case 22:
                    return AutoPriority3Ch3;
                case 30:
                    return AutoPriority1Ch4;
                case 31:
                    return AutoPriority2Ch4;
                case 32:
                    return AutoPriority3Ch4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Uses the same key as getPriorityNum; an unmatched key writes nothing. A write that
        /// changes the value runs the change callback before this method returns, which rebuilds
        /// slot 3 and the labels. This is why callers save values before overwriting.
        /// </summary>
        private void setPriorityNum(int ch, int index, int num)
        {
            int con = ch * 10 + index;
            switch (con)
            {
                case 00:
                    AutoPriority1Ch1 = num;
                    break;
                case 01:
                    AutoPriority2Ch1 = num;
                    break;
                case 02:
                    AutoPriority3Ch1 = num;
                    break;
                case 10:
                    AutoPriority1Ch2 = num;
                    break;
                case 11:
                    AutoPriority2Ch2 = num;
                    break;
                case 12:
                    AutoPriority3Ch2 = num;
                    break;
                case 20:
                    AutoPriority1Ch3 = num;
                    break;
                case 21:
                    AutoPriority2Ch3 = num;
                    break;
                case 22:
                    AutoPriority3Ch3 = num;
                    break;
                case 30:
                    AutoPriority1Ch4 = num;
                    break;
                case 31:
                    AutoPriority2Ch4 = num;
                    break;
                case 32:
                    AutoPriority3Ch4 = num;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Setting one of these from code runs the change callback synchronously inside SetValue.
        /// </summary>
        public int AutoPriority1Ch1
        {
            get { return (int)GetValue(AutoPriority1Ch1Property); }
            set { SetValue(AutoPriority1Ch1Property, value); }
        }

        public int AutoPriority2Ch1
        {
            get { return (int)GetValue(AutoPriority2Ch1Property); }
            set { SetValue(AutoPriority2Ch1Property, value); }
        }
        public int AutoPriority3Ch1
        {
            get { return (int)GetValue(AutoPriority3Ch1Property); }
            set { SetValue(AutoPriority3Ch1Property, value); }
        }

        public int AutoPriority1Ch2
        {
            get { return (int)GetValue(AutoPriority1Ch2Property); }
            set { SetValue(AutoPriority1Ch2Property, value); }
        }

        public int AutoPriority2Ch2
        {
            get { return (int)GetValue(AutoPriority2Ch2Property); }
            set { SetValue(AutoPriority2Ch2Property, value); }
        }
        public int AutoPriority3Ch2
        {
            get { return (int)GetValue(AutoPriority3Ch2Property); }
            set { SetValue(AutoPriority3Ch2Property, value); }
        }
        public int AutoPriority1Ch3
        {
            get { return (int)GetValue(AutoPriority1Ch3Property); }
            set { SetValue(AutoPriority1Ch3Property, value); }
        }

        public int AutoPriority2Ch3
        {
            get { return (int)GetValue(AutoPriority2Ch3Property); }
            set { SetValue(AutoPriority2Ch3Property, value); }
        }
        public int AutoPriority3Ch3
        {
            get { return (int)GetValue(AutoPriority3Ch3Property); }
            set { SetValue(AutoPriority3Ch3Property, value); }
        }
        public int AutoPriority1Ch4
        {
            get { return (int)GetValue(AutoPriority1Ch4Property); }
            set { SetValue(AutoPriority1Ch4Property, value); }
        }

        public int AutoPriority2Ch4
        {
            get { return (int)GetValue(AutoPriority2Ch4Property); }
            set { SetValue(AutoPriority2Ch4Property, value); }

        }   
        public int AutoPriority3Ch4
        {
            get { return (int)GetValue(AutoPriority3Ch4Property); }
            set { SetValue(AutoPriority3Ch4Property, value); }
        }

        /// <summary>
        /// Takes the channel from the last character of the property name: "AutoPriority3Ch2" gives
        /// ch 1. It runs for binding updates, for button reorders, and for the slot 3 writes made
        /// by refreshPriorityView itself.
        /// </summary>
        private static void AutoPriorityPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var senke = obj as SoureConfigWindow;
            string priName = e.Property.Name;

            int ch = 0;
            if (int.TryParse(priName.Substring(priName.Length - 1), out ch))
            {
                ch--;
            }
            senke.refreshPriorityView(ch);
        }

        #endregion

    }
}
