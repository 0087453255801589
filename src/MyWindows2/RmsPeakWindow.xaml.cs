/*
 * Shows a modal dialog of per-output-channel limiter tabs, where the user can copy one channel's
 * limiter settings and paste them onto another. showLimiter records which tab to open;
 * Window_Loaded then selects it, attaches each shown tab's control to its QuanJu channel data,
 * labels the tabs and hides tabs beyond QuanJu.Basic1.OutTDNum. In B, D or E flows, dependency
 * properties bound to the channel 1 and 3 controls' Bridge and to the CPCR of ch_out1 and ch_out3
 * call setBridgeMode on each change. Copied bytes are kept in the static QuanJu.Limiter_ConpyData,
 * so a paste can use any earlier copy.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Net.Sockets;
using 上位机控制程序1.MyControls2;
using 上位机控制程序1.Udp;
using 上位机控制程序1.ReceiveDatas;
namespace 上位机控制程序1.MyWindows2
{
    /// <summary>
    /// Interaction logic for RmsPeakWindow.xaml
    /// </summary>
    public partial class RmsPeakWindow : Window
    {
        /// <summary>
        /// Instance used as DataContext and as the source of the CPCR bindings in setWindowBridge;
        /// the tab controls get their data from QuanJu's static CH_out fields instead.
        /// </summary>
        QuanJu quanju = new QuanJu();
        /// <summary>
        /// One-based tab number set by showLimiter; Window_Loaded selects tab openIndex-1, so the
        /// default 0 gives index -1, which leaves no tab selected.
        /// </summary>
        public int openIndex=0;
        public RmsPeakWindow()
        {
            InitializeComponent();
            this.DataContext = quanju;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Order: select the tab, attach data and any bridge bindings, label tabs, then hide
            // the unused ones.
            TC_Limiter.SelectedIndex = openIndex-1;
            setBingding();
            setTitle();
            setTongdao();
        }
        void setTitle()
        {
            if(Uesr.IsFlow("o"))
            {
                ti_Limiter1.Header = "HF";
                ti_Limiter2.Header = "LF";
                ch1Limiter.Tag = "HF";
                ch2Limiter.Tag = "LF";
            }
            else if (Uesr.IsFlow("n") || Uesr.IsFlow("q"))
            {
                if (QuanJu.Basic1.OutTDNum == 2)
                {
                    ti_Limiter1.Header = "SUB";
                    ti_Limiter2.Header = "Full";
                    ch1Limiter.Tag = "SUB";
                    ch2Limiter.Tag = "Full";
                }
                // Runs after the two-output block above and can overwrite it: with OutTDNum 2 and
                // InputTDNum 1, the tabs first become SUB/Full and then Full/SUB.
                if (QuanJu.Basic1.InputTDNum == 1 || QuanJu.Basic1.OutTDNum == 3)
                {
                    switch (QuanJu.Basic1.OutTDNum)
                    {
                        case 3:
                            ti_Limiter1.Header = "HF";
                            ti_Limiter2.Header = "MF";
                            ti_Limiter3.Header = "SUB";
                            ch1Limiter.Tag = "HF";
                            ch2Limiter.Tag = "MF";
                            ch3Limiter.Tag = "SUB";
                            break;
                        case 2:
                            ti_Limiter1.Header = "Full";
                            ti_Limiter2.Header = "SUB";
                            ch1Limiter.Tag = "Full";
                            ch2Limiter.Tag = "SUB";
                            break;
                        case 1:
                            ti_Limiter1.Header = "SUB";
                            ch1Limiter.Tag = "SUB";
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Labels tabs 1 and 3 by bridge state: a bridged pair shows the combined name (A+B, C+D),
        /// otherwise the single channel. setBridgeMode hides tabs 2 and 4 while their pair is
        /// bridged.
        /// </summary>
        void setBridgeTitle()
        {
            if(BridgeCH1)
            {
                ti_Limiter1.Header = "A+B";
                ch1Limiter.Tag = "A+B";
            }else
            {
                ti_Limiter1.Header = "A";
                ch1Limiter.Tag = "A";
            }
            if (BridgeCH2)
            {
                ti_Limiter3.Header = "C+D";
                ch3Limiter.Tag = "C+D";
            }
            else
            {
                ti_Limiter3.Header = "C";
                ch3Limiter.Tag = "C";
            }
        }
        void setBingding()
        {
            int n = QuanJu.Basic1.OutTDNum;
                // Channel 1 is always attached; higher channels only when OutTDNum reaches them,
                // so with OutTDNum 2 the ch3 and ch4 controls get no data.
                ch1Limiter.setCHData(QuanJu.CH_out1);
            if (n >= 2)
            {
                ch2Limiter.setCHData(QuanJu.CH_out2);
            }
            if (n >= 3)
            {
                ch3Limiter.setCHData(QuanJu.CH_out3);
            }
            if (n >= 4)
            {
                ch4Limiter.setCHData(QuanJu.CH_out4);
            }
            // Bridge bindings need the channel data attached above, because they read Bridge from
            // these controls.
            if (Uesr.IsFlow("B")||Uesr.IsFlow("D")||Uesr.IsFlow("E"))
            {
                setWindowBridge();
                setBridgeTitle();
            }
        }
        /// <summary>
        /// Hides tabs above the output count; OutTDNum 1 hides all four tabs and shrinks the window
        /// to 355 by 500.
        /// </summary>
        void setTongdao()
        {
            double n = QuanJu.Basic1.OutTDNum;
            if (n < 4)
            {
                ti_Limiter4.Visibility = Visibility.Collapsed;
            }
            if (n < 3)
            {
                ti_Limiter3.Visibility = Visibility.Collapsed;
            }
            if (n < 2)
            {
                ti_Limiter2.Visibility = Visibility.Collapsed;
                ti_Limiter1.Visibility = Visibility.Collapsed;
                Height = 500;
                Width = 355;
            }
            // Tab 4 is hidden here even when OutTDNum is 4 or more.
            if (Uesr.IsNoDispalyCh4())
            {
                ti_Limiter4.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Enables the copy/paste panel; on tabs 0 and 2 it follows ch1Limiter/ch3Limiter, which
        /// setBridgeMode disables when the matching CPCR is above 3.
        /// </summary>
        private void TC_Limiter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SP_btLimiter.IsEnabled = true;
            switch (TC_Limiter.SelectedIndex)
            {
                case 0: SP_btLimiter.IsEnabled = ch1Limiter.IsEnabled; break;
                case 2: SP_btLimiter.IsEnabled = ch3Limiter.IsEnabled; break;
                default: break;
            }
        }
        /// <summary>
        /// Stores the tab number before ShowDialog so Window_Loaded can select it; blocks until the
        /// window closes.
        /// </summary>
        public void showLimiter(int td)
        {
            openIndex = td;
            MainWindow.setOwner(this);
            this.ShowDialog();
        }
        #region CPCR

        /// <summary>
        /// Mirrors ch_out1's CPCR through a binding; any change calls MyPropertyChanged, which
        /// reruns setBridgeMode.
        /// </summary>
        public static readonly DependencyProperty CpcrCH1Property = DependencyProperty.Register("CpcrCH1", typeof(int), typeof(RmsPeakWindow), new PropertyMetadata(0, MyPropertyChanged));
        public int CpcrCH1
        {
            get { return (int)GetValue(CpcrCH1Property); }
            set { SetValue(CpcrCH1Property, value); }
        }
        public static readonly DependencyProperty CpcrCH3Property = DependencyProperty.Register("CpcrCH3", typeof(int), typeof(RmsPeakWindow), new PropertyMetadata(0, MyPropertyChanged));
        public int CpcrCH3
        {
            get { return (int)GetValue(CpcrCH3Property); }
            set { SetValue(CpcrCH3Property, value); }
        }
        //桥接
        public static readonly DependencyProperty BridgeCH1Property = DependencyProperty.Register("BridgeCH1", typeof(bool), typeof(RmsPeakWindow), new PropertyMetadata(false, MyPropertyChanged));
        public bool BridgeCH1
        {
            get { return (bool)GetValue(BridgeCH1Property); }
            set { SetValue(BridgeCH1Property, value); }
        }
        public static readonly DependencyProperty BridgeCH2Property = DependencyProperty.Register("BridgeCH2", typeof(bool), typeof(RmsPeakWindow), new PropertyMetadata(false, MyPropertyChanged));
        public bool BridgeCH2
        {
            get { return (bool)GetValue(BridgeCH2Property); }
            set { SetValue(BridgeCH2Property, value); }
        }
        /// <summary>
        /// Maps the changed property to setBridgeMode's case: BridgeCH1 0, BridgeCH2 1, CpcrCH1 2,
        /// CpcrCH3 3. The callback runs only when a value really changes from the old one.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            RmsPeakWindow ctr = (obj as RmsPeakWindow);
            switch (e.Property.Name)
            {
                case "BridgeCH1":
                    ctr.setBridgeMode(0); break;
                case "BridgeCH2": ctr.setBridgeMode(1); break;
                case "CpcrCH1": ctr.setBridgeMode(2); break;
                case "CpcrCH3":  ctr.setBridgeMode(3); break;
                default:break;
            }
        }
        /// <summary>
        /// One-way bindings that feed the window's Bridge and CPCR properties from channels 1 and
        /// 3. Setting them can already call MyPropertyChanged when the bound value differs from the
        /// default false or 0.
        /// </summary>
        private void setWindowBridge()
        {
            System.Windows.Data.Binding bind1 = new System.Windows.Data.Binding("Bridge");
            bind1.Source =ch1Limiter;
            bind1.Mode = BindingMode.OneWay;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BridgeCH1Property, bind1);

            System.Windows.Data.Binding bind3 = new System.Windows.Data.Binding("Bridge");
            bind3.Source = ch3Limiter;
            bind3.Mode = BindingMode.OneWay;
            bind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BridgeCH2Property, bind3);

            System.Windows.Data.Binding bind_cpcr1 = new System.Windows.Data.Binding("CPCR");
            bind_cpcr1.Source = this.quanju.ch_out1;
            bind_cpcr1.Mode = BindingMode.OneWay;
            bind_cpcr1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_cpcr1.Delay = 50;
            this.SetBinding(RmsPeakWindow.CpcrCH1Property, bind_cpcr1);

            System.Windows.Data.Binding bind_cpcr3 = new System.Windows.Data.Binding("CPCR");
            bind_cpcr3.Source = quanju.ch_out3;
            bind_cpcr3.Mode = BindingMode.OneWay;
            bind_cpcr3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_cpcr3.Delay = 50;
            this.SetBinding(RmsPeakWindow.CpcrCH3Property, bind_cpcr3);
        }
        /// <summary>
        /// Recomputes the bridge-dependent layout from the current property values, then adjusts
        /// the selection for the property that changed (num 0 to 3).
        /// </summary>
        void setBridgeMode(int num)
        {
            setBridgeTitle();
            // A CPCR of 3 or less enables the control; for example, CpcrCH1 4 disables ch1Limiter
            // and dims it to half opacity.
            this.ch1Limiter.IsEnabled = this.CpcrCH1 <= 3;
            this.ch3Limiter.IsEnabled = this.CpcrCH3 <= 3;
            this.ch1Limiter.Opacity = this.ch1Limiter.IsEnabled ? 1 : 0.5;
            this.ch3Limiter.Opacity = this.ch3Limiter.IsEnabled ? 1 : 0.5;
            // A bridged CH1 hides tab 2; unbridging shows it again only if there are at least two
            // outputs.
            if (BridgeCH1)
            {
                ti_Limiter2.Visibility = Visibility.Collapsed;
            }else if (QuanJu.Basic1.OutTDNum >= 2)
            {
                ti_Limiter2.Visibility = Visibility.Visible;
            }
            if (BridgeCH2)
            {
                ti_Limiter4.Visibility = Visibility.Collapsed;
            }
            else if (QuanJu.Basic1.OutTDNum >= 4)
            {
                ti_Limiter4.Visibility = Visibility.Visible;
            }
            switch (num)
            {
                // If the hidden tab 2 was selected, moves the selection to tab 1, its bridge
                // partner; case 1 does the same for tabs 4 and 3.
                case 0:
                    if(this.TC_Limiter.SelectedIndex == 1)
                    {
                       this.TC_Limiter.SelectedIndex =0;
                    }
                    break;
                case 1:
                    if (this.TC_Limiter.SelectedIndex == 3)
                    {
                        this.TC_Limiter.SelectedIndex = 2;
                    }
                    break;
                // A CPCR change on the selected tab updates the panel at once, as
                // TC_Limiter_SelectionChanged does when tabs change.
                case 2:if (this.TC_Limiter.SelectedIndex == 0)
                    {
                        this.SP_btLimiter.IsEnabled = ch1Limiter.IsEnabled;
                    }
                    break;
                case 3:
                    if (this.TC_Limiter.SelectedIndex == 2)
                    {
                        this.SP_btLimiter.IsEnabled = ch3Limiter.IsEnabled;
                    }
                    break;
            }
        }
        #endregion

        private void Limiter_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "bt_LimiterCopy":
                    // Paste is enabled only after a copy has produced data.
                    bt_LimiterPast.IsEnabled = CopyLimiterData();
                    break;
                case "bt_LimiterPast":
                    PastLimerData();
                    break;
            }
        }
        /// <summary>
        /// Returns whether limiter bytes for the selected tab were obtained. The tab index is the
        /// channel number sent in the request.
        /// </summary>
        bool CopyLimiterData()
        {
            byte n = (byte)TC_Limiter.SelectedIndex;
            // In test mode, the bytes come from DemoData and no request is sent.
            if(QuanJu.TestFalge)
            {
                QuanJu.Limiter_ConpyData = UDP_tool.StructToBytes(DemoData.getLimiterStruct(n));
                return true;
            }
            this.IsEnabled = false;
            // Cleared first so the loop below waits for new data, not for an earlier copy.
            QuanJu.Limiter_ConpyData = null;
            UDP.SendStruct(Struct_test.Gongneng.Limiter, Struct_test.Responsed.Write, n, Struct_test.in_out_flag.输出, 0, null);
            // Polls every 20 ms up to 100 times, about 2 seconds, until QuanJu.Limiter_ConpyData
            // is set; the window stays disabled meanwhile.
            int i=0;
            do
            {
                MainWindow.Sleep(20);
                i++;
            } while (QuanJu.Limiter_ConpyData == null && i<100);
            this.IsEnabled = true;
            if (QuanJu.Limiter_ConpyData != null)
            {
                return true;
            }
         return false;
        }
        /// <summary>
        /// Writes the copied bytes to the selected tab's channel.
        /// </summary>
        void PastLimerData()
        {
            byte n = (byte)TC_Limiter.SelectedIndex;
            // Sends the bytes with Response, waits through waitSendSuccess(2) and shows the
            // outcome of UDP.isSendSuccess as a tip.
            if (!QuanJu.TestFalge)
            {
                UDP.SendStruct(Struct_test.Gongneng.Limiter, Struct_test.Responsed.Response, n, Struct_test.in_out_flag.输出, 0, QuanJu.Limiter_ConpyData);
                UDP_tool.waitSendSuccess(2);
                UDP_tool.showTip(TipIndex.paste, UDP.isSendSuccess);
                return;
            }
            // Test mode applies the bytes locally through RD_All instead of sending them.
            RD_All.setLimiterData(n, QuanJu.Limiter_ConpyData);
        }
    }
}
