/*
 * Code-behind for a WPF user control that shows four input channels, four main volume/gain strips
 * and four output power views, all backed by one QuanJu instance. When the control loads,
 * BindingData builds every binding in code: input levels and names, two-way volume and gain,
 * output meters, mute and bridge state. It then hides the channels beyond the device's reported
 * counts and applies the layouts chosen by the Uesr checks. The two name-click handlers take a new
 * channel name from a dialog and cut it to at most 16 encoded bytes. Each sends the name over UDP
 * as a zero-padded 16-byte field, then stores the cut name in QuanJu so the label matches what was
 * sent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Udp;
using Struct_test;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.FileTools;

namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Main_GALVEMEX_AHL.xaml 的交互逻辑
    /// </summary>
    public partial class Main_GALVEMEX_AHL : UserControl
    {
        /// <summary>
        /// Single data source for this view: the constructor makes it the DataContext, and every
        /// code-built binding below names it as Source explicitly.
        /// </summary>
        private QuanJu quan = new QuanJu();
        public Main_GALVEMEX_AHL()
        {
            InitializeComponent();
            // Setting the DataContext here, before Loaded, lets bindings declared in the XAML
            // resolve against the same QuanJu instance that the code-behind bindings use.
            this.DataContext = quan;
        }

        /// <summary>
        /// Loaded can fire again whenever the control re-enters the visual tree. Each time, every
        /// binding is rebuilt, and SetBinding replaces the earlier binding on each property.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            BindingData();
            
        }

        /// <summary>
        /// Order matters here. The volume strips are bound first, and setMaxV runs only after the
        /// output views are bound. LoadFLow and loadDevice_J run last, so hiding and collapsing act
        /// on controls that are already wired.
        /// </summary>
        private void BindingData()
        {
            Binding_VolData();
            Binding_Input();
            setRF_lable();
           
          
            Binding_OutData(OutV_1, 1);
           
            Binding_OutData(OutV_2, 2);
          
            Binding_OutData(OutV_3, 3);
           
            Binding_OutData(OutV_4, 4);
            // Each output view gets the RMS_max of its own output channel object, read once at
            // load time. A later change to RMS_max is not pushed to the view.
            OutV_1.setMaxV(quan.ch_out1.RMS_max);
            OutV_2.setMaxV(quan.ch_out2.RMS_max);
            OutV_3.setMaxV(quan.ch_out3.RMS_max);
            OutV_4.setMaxV(quan.ch_out4.RMS_max);

            // Bridge bindings are added only when Uesr.IsWhole() returns true. Otherwise
            // BridgeProperty on these controls keeps whatever value the controls give it by
            // default.
            if (Uesr.IsWhole())
            {
                Binding_bridge();
            }
            Binding_IsEnabled();
            Binding_CustomName();

            LoadFLow();
            loadDevice_J();
        }
        public void setRF_lable()
        {
            // Only when Uesr.IsRF_Software() is true is the source label switched to the "input"
            // resource. SetResourceReference keeps it tracking that key, so a later change to the
            // resource dictionary updates the label.
            if (!Uesr.IsRF_Software()) { return; }
           
            la_soureName.SetResourceReference(Label.ContentProperty, "input");
          
        }
        /// <summary>
        /// Hides channel controls from the top down using the counts in quan.Basic. The thresholds
        /// cascade: an input count of 2 fails "&lt; 4" and "&lt; 3", so ISV4/MVV_4 and ISV3/MVV_3
        /// are collapsed and channels 1 and 2 stay visible. Channel 1 is never hidden, even for a
        /// count of 0 or below. Nothing here sets Visible again, so a count that later grows does
        /// not bring collapsed controls back within this method.
        /// </summary>
        private void LoadFLow()
        {
            int inChanle = quan.Basic.InputTDNum;
            int outChanle = quan.Basic.OutTDNum;
            if (inChanle < 4)
            {

                ISV4.Visibility = Visibility.Collapsed;
                MVV_4.Visibility = Visibility.Collapsed;
            }
            if (inChanle < 3)
            {

                ISV3.Visibility = Visibility.Collapsed;

                MVV_3.Visibility = Visibility.Collapsed;
            }
            if (inChanle < 2)
            {

                ISV2.Visibility = Visibility.Collapsed;

                MVV_2.Visibility = Visibility.Collapsed;
            }


            // Outputs follow the same cascade. An output count of 3 collapses only OutV_4, and
            // OutV_1 always stays visible.
            if (outChanle < 4)
            {
                OutV_4.Visibility = Visibility.Collapsed;
                
            }
            if (outChanle < 3)
            {
                OutV_3.Visibility = Visibility.Collapsed;
                
            }
            if (outChanle < 2)
            {
                OutV_2.Visibility = Visibility.Collapsed;
                
            }
        }

        /// <summary>
        /// Binds each input view's V to chN.SignalValue and its State to chN.SignalState. All eight
        /// bindings are one-way, so the views only display these values and never write them back.
        /// </summary>
        private void Binding_Input()
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("ch1.SignalValue");
            binding.Source = quan;
            binding.Mode = System.Windows.Data.BindingMode.OneWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV1.SetBinding(MyControls1.InSignal_TY.VProperty, binding);

            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding("ch2.SignalValue");
            binding2.Source = quan;
            binding2.Mode = System.Windows.Data.BindingMode.OneWay;
            binding2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV2.SetBinding(MyControls1.InSignal_TY.VProperty, binding2);

            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding("ch3.SignalValue");
            binding3.Source = quan;
            binding3.Mode = System.Windows.Data.BindingMode.OneWay;
            binding3.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV3.SetBinding(MyControls1.InSignal_TY.VProperty, binding3);

            System.Windows.Data.Binding binding4 = new System.Windows.Data.Binding("ch4.SignalValue");
            binding4.Source = quan;
            binding4.Mode = System.Windows.Data.BindingMode.OneWay;
            binding4.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV4.SetBinding(MyControls1.InSignal_TY.VProperty, binding4);

            System.Windows.Data.Binding binding5 = new System.Windows.Data.Binding("ch1.SignalState");
            binding5.Source = quan;
            binding5.Mode = System.Windows.Data.BindingMode.OneWay;
            binding5.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV1.SetBinding(MyControls1.InSignal_TY.StateProperty, binding5);

            System.Windows.Data.Binding binding6 = new System.Windows.Data.Binding("ch2.SignalState");
            binding6.Source = quan;
            binding6.Mode = System.Windows.Data.BindingMode.OneWay;
            binding6.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV2.SetBinding(MyControls1.InSignal_TY.StateProperty, binding6);

            System.Windows.Data.Binding binding7 = new System.Windows.Data.Binding("ch3.SignalState");
            binding7.Source = quan;
            binding7.Mode = System.Windows.Data.BindingMode.OneWay;
            binding7.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV3.SetBinding(MyControls1.InSignal_TY.StateProperty, binding7);

            System.Windows.Data.Binding binding8 = new System.Windows.Data.Binding("ch4.SignalState");
            binding8.Source = quan;
            binding8.Mode = System.Windows.Data.BindingMode.OneWay;
            binding8.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV4.SetBinding(MyControls1.InSignal_TY.StateProperty, binding8);
        }

        /// <summary>
        /// CH is 1-based and builds the property paths. For CH = 3 the paths are "ch3.VolumeInput"
        /// and "ch_out3.CPCR", "ch_out3.CHV" and so on. A CH with no matching property on QuanJu
        /// gives a binding path error at runtime, not an exception here.
        /// </summary>
        private void Binding_OutData(MyControls2.OutSignalView_Power OutV, int CH)
        {
            string a = "ch" + CH;
            string b = "ch_out" + CH;

            // The output view's Value edits the input-side chN.VolumeInput, the same property
            // Binding_VolData binds to the main volume strip of that number. Because both bindings
            // are two-way, moving either control updates the other through QuanJu.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding(a+".VolumeInput");
            binding.Source = quan;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            // Delay = 50 makes WPF wait 50 ms after the control's value stops changing before
            // writing to the source, so a drag writes far fewer intermediate values.
            binding.Delay = 50;
            OutV.SetBinding(MyControls2.OutSignalView_Power.ValueProperty, binding);

            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding(b + ".CPCR");
            binding2.Source = quan;
            binding2.Mode = System.Windows.Data.BindingMode.OneWay;
            binding2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(MyControls2.OutSignalView_Power.CPCRProperty, binding2);

            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding(b + ".CHV");
            binding3.Source = quan;
            binding3.Mode = System.Windows.Data.BindingMode.OneWay;
            binding3.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(MyControls2.OutSignalView_Power.VProperty, binding3);

            System.Windows.Data.Binding binding4 = new System.Windows.Data.Binding(b + ".CHA");
            binding4.Source = quan;
            binding4.Mode = System.Windows.Data.BindingMode.OneWay;
            binding4.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(MyControls2.OutSignalView_Power.AProperty, binding4);

            System.Windows.Data.Binding binding5 = new System.Windows.Data.Binding(b + ".CHT");
            binding5.Source = quan;
            binding5.Mode = System.Windows.Data.BindingMode.OneWay;
            binding5.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(MyControls2.OutSignalView_Power.TProperty, binding5);

            System.Windows.Data.Binding binding6 = new System.Windows.Data.Binding(b + ".Clip");
            binding6.Source = quan;
            binding6.Mode = System.Windows.Data.BindingMode.OneWay;
            binding6.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(MyControls2.OutSignalView_Power.StateProperty, binding6);

            // Mute is the only two-way binding on the output side apart from volume, so toggling
            // mute in the view writes ch_outN.muteOut directly.
            System.Windows.Data.Binding binding7 = new System.Windows.Data.Binding(b + ".muteOut");
            binding7.Source = quan;
            binding7.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding7.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(MyControls2.OutSignalView_Power.isMuteProperty, binding7);


            System.Windows.Data.Binding binding8 = new System.Windows.Data.Binding(b + ".LoadData");
            binding8.Source = quan;
            binding8.Mode = System.Windows.Data.BindingMode.OneWay;
            binding8.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(MyControls2.OutSignalView_Power.LoadProperty, binding8);

            System.Windows.Data.Binding binding9 = new System.Windows.Data.Binding(b + ".RMS_Value");
            binding9.Source = quan;
            binding9.Mode = System.Windows.Data.BindingMode.OneWay;
            binding9.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(MyControls2.OutSignalView_Power.RMS_ThresholdProperty, binding9);
        }

        /// <summary>
        /// Bridge state comes from the static QuanJu.CH_out1 and QuanJu.CH_out3, not from the quan
        /// instance. One Binding object is reused for three targets, and each SetBinding call
        /// creates its own binding expression. Outputs 1 and 2 plus strip 2 follow
        /// CH_out1.bridgeOut, and outputs 3 and 4 plus strip 4 follow CH_out3.bridgeOut.
        /// </summary>
        private void Binding_bridge()
        {
            System.Windows.Data.Binding binding5 = new System.Windows.Data.Binding("bridgeOut");
            binding5.Source = QuanJu.CH_out1;
            binding5.Mode = System.Windows.Data.BindingMode.OneWay;
            binding5.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.OutV_1.SetBinding(MyControls2.OutSignalView_Power.BridgeProperty, binding5);
            this.OutV_2.SetBinding(MyControls2.OutSignalView_Power.BridgeProperty, binding5);
            this.MVV_2.SetBinding(MyControls2.MainVolGain.BridgeProperty, binding5);

            System.Windows.Data.Binding binding6 = new System.Windows.Data.Binding("bridgeOut");
            binding6.Source = QuanJu.CH_out3;
            binding6.Mode = System.Windows.Data.BindingMode.OneWay;
            binding6.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.OutV_3.SetBinding(MyControls2.OutSignalView_Power.BridgeProperty, binding6);
            this.OutV_4.SetBinding(MyControls2.OutSignalView_Power.BridgeProperty, binding6);
            this.MVV_4.SetBinding(MyControls2.MainVolGain.BridgeProperty, binding6);
        }

        /// <summary>
        /// One flag from quan.myRankS drives the mute-enable state of all four output views, and a
        /// second flag drives the volume-enable state of all four strips. The channels cannot be
        /// enabled separately here.
        /// </summary>
        private void Binding_IsEnabled()
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("myRankS.out_mute");
            binding.Source = quan;
            binding.Mode = System.Windows.Data.BindingMode.OneWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            OutV_1.SetBinding(MyControls2.OutSignalView_Power.MuteEnabledProperty, binding);
            OutV_2.SetBinding(MyControls2.OutSignalView_Power.MuteEnabledProperty, binding);
            OutV_3.SetBinding(MyControls2.OutSignalView_Power.MuteEnabledProperty, binding);
            OutV_4.SetBinding(MyControls2.OutSignalView_Power.MuteEnabledProperty, binding);

            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding("myRankS.input_Vol");
            binding2.Source = quan;
            binding2.Mode = System.Windows.Data.BindingMode.OneWay;
            binding2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.MVV_1.SetBinding(MyControls2.MainVolGain.VolEnabledProperty, binding2);
            this.MVV_2.SetBinding(MyControls2.MainVolGain.VolEnabledProperty, binding2);
            this.MVV_3.SetBinding(MyControls2.MainVolGain.VolEnabledProperty, binding2);
            this.MVV_4.SetBinding(MyControls2.MainVolGain.VolEnabledProperty, binding2);
        }

        /// <summary>
        /// Input views show sourceNames.Name1–Name4 and output views show outNames.Name1–Name4.
        /// These are one-way, so the click handlers below change a name by writing the model
        /// through setSourceName/setOutName, not through the control.
        /// </summary>
        private void Binding_CustomName()
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("sourceNames.Name1");
            binding.Source = quan;
            binding.Mode = System.Windows.Data.BindingMode.OneWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV1.SetBinding(MyControls1.InSignal_TY.CustomNameProperty, binding);

            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding("sourceNames.Name2");
            binding2.Source = quan;
            binding2.Mode = System.Windows.Data.BindingMode.OneWay;
            binding2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV2.SetBinding(MyControls1.InSignal_TY.CustomNameProperty, binding2);

            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding("sourceNames.Name3");
            binding3.Source = quan;
            binding3.Mode = System.Windows.Data.BindingMode.OneWay;
            binding3.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV3.SetBinding(MyControls1.InSignal_TY.CustomNameProperty, binding3);

            System.Windows.Data.Binding binding4 = new System.Windows.Data.Binding("sourceNames.Name4");
            binding4.Source = quan;
            binding4.Mode = System.Windows.Data.BindingMode.OneWay;
            binding4.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.ISV4.SetBinding(MyControls1.InSignal_TY.CustomNameProperty, binding4);

            System.Windows.Data.Binding binding5 = new System.Windows.Data.Binding("outNames.Name1");
            binding5.Source = quan;
            binding5.Mode = System.Windows.Data.BindingMode.OneWay;
            binding5.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.OutV_1.SetBinding(MyControls2.OutSignalView_Power.CustomNameProperty, binding5);


            System.Windows.Data.Binding binding6 = new System.Windows.Data.Binding("outNames.Name2");
            binding6.Source = quan;
            binding6.Mode = System.Windows.Data.BindingMode.OneWay;
            binding6.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.OutV_2.SetBinding(MyControls2.OutSignalView_Power.CustomNameProperty, binding6);

            System.Windows.Data.Binding binding7 = new System.Windows.Data.Binding("outNames.Name3");
            binding7.Source = quan;
            binding7.Mode = System.Windows.Data.BindingMode.OneWay;
            binding7.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.OutV_3.SetBinding(MyControls2.OutSignalView_Power.CustomNameProperty, binding7);

            System.Windows.Data.Binding binding8 = new System.Windows.Data.Binding("outNames.Name4");
            binding8.Source = quan;
            binding8.Mode = System.Windows.Data.BindingMode.OneWay;
            binding8.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this.OutV_4.SetBinding(MyControls2.OutSignalView_Power.CustomNameProperty, binding8);

        }

        /// <summary>
        /// Binds the four main volume strips in channel order, 1 to 4, to their matching
        /// chN/ch_outN objects.
        /// </summary>
        private void Binding_VolData()
        {
            Binding_VolData(MVV_1, 1);
            Binding_VolData(MVV_2, 2);
            Binding_VolData(MVV_3, 3);
            Binding_VolData(MVV_4, 4);
        }

        /// <summary>
        /// Volume and gain are two-way with a 50 ms write delay, and CPCR is display-only from the
        /// output channel object of the same number.
        /// </summary>
        private void Binding_VolData(MyControls2.MainVolGain MVV, int CH)
        {
            string VolCh = "ch"+CH;
            string OutCh = "ch_out"+CH;

            System.Windows.Data.Binding binding = new System.Windows.Data.Binding(VolCh+".VolumeInput");
            binding.Source = quan;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding.Delay = 50;
            MVV.SetBinding(MyControls2.MainVolGain.ValueProperty, binding);

            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding(VolCh + ".GainSet");
            binding2.Source = quan;
            binding2.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            // The converter is picked once, when the binding is built, from displayBridgeGain's
            // value at that moment. Changing displayBridgeGain afterwards does not add or remove
            // the converter until the bindings are rebuilt on the next Loaded.
            if (MVV.displayBridgeGain)
            {
                binding2.Converter = new convert_numAdd6();
            }
            MVV.SetBinding(MyControls2.MainVolGain.GainProperty, binding2);

            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding(OutCh + ".CPCR");
            binding3.Source = quan;
            binding3.Mode = System.Windows.Data.BindingMode.OneWay;
            binding3.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MyControls2.MainVolGain.CPCRProperty, binding3);
        }

        /// <summary>
        /// Handles a click on an input channel's name. A null result from the dialog, or the
        /// unchanged current name, returns early with nothing sent or stored. FindResource throws
        /// if the "Source" or "Enter_a_name" key is missing from the resources.
        /// </summary>
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            MyControls1.InSignal_TY ISV = sender as MyControls1.InSignal_TY;
            Window_inputText win = new Window_inputText();
            string NewName = win.showTextMessage_null(FindResource("Source") + ISV.InName, FindResource("Enter_a_name") as string,  ISV.CustomName);
            if(NewName == null || NewName ==ISV.CustomName)
            {
                return;
            }
            // Maps the control's x:Name to a 0-based channel index, unlike the 1-based numbers in
            // the binding paths. A sender with any other name falls through the switch and is
            // treated as channel 0.
            int Ch = 0;
            switch (ISV.Name)
            {
                case "ISV1":
                    Ch = 0;
                    break;
                case "ISV2":
                    Ch = 1;
                    break;
                case "ISV3":
                    Ch = 2;
                    break;
                case "ISV4":
                    Ch = 3;
                    break;
            }
            // The name is measured in bytes of Encoding.Default, not in characters. The loop drops
            // one trailing character at a time until the bytes fit in 16. A 20-character ASCII
            // name ends as its first 16 characters. If a character takes several bytes, one
            // removal can shorten the result by more than one byte.
            Byte[] DataByte = System.Text.Encoding.Default.GetBytes(NewName);
            if (DataByte.Length > 16) 
            {
                do
                {
                    NewName = NewName.Remove(NewName.Length - 1);
                    DataByte = System.Text.Encoding.Default.GetBytes(NewName);
                }
                while (DataByte.Length > 16);
                
            }
            // new byte[16 - DataByte.Length] is a zero-filled array that fills the gap to 16. A
            // 10-byte name gets 6 zero bytes, and an empty name gives 0 name bytes and 16 zero
            // bytes.
            UDP.SendStruct(Gongneng.修改输入通道名称, (byte)Ch, UDP_tool.byteMerger( DataByte, new byte[16 - DataByte.Length]));
            // The shortened name is stored, not what the user typed, so the bound label shows
            // exactly the text that was sent.
            quan.sourceNames.setSourceName(Ch, NewName);
        }

        /// <summary>
        /// Same flow as the input handler, applied to output views. It takes the title from the
        /// "output" resource and maps OutV_1–OutV_4 to indices 0–3, with unmatched names falling
        /// back to 0.
        /// </summary>
        private void CHV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            MyControls2.OutSignalView_Power Out = sender as MyControls2.OutSignalView_Power;
            Window_inputText win = new Window_inputText();
            string NewName = win.showTextMessage_null(FindResource("output") + Out.OutName, FindResource("Enter_a_name")as string, Out.CustomName);
            if (NewName == null || NewName == Out.CustomName)
            {
                return;
            }
            int Ch = 0;
            switch (Out.Name)
            {
                case "OutV_1":
                    Ch = 0;
                    break;
                case "OutV_2":
                    Ch = 1;
                    break;
                case "OutV_3":
                    Ch = 2;
                    break;
                case "OutV_4":
                    Ch = 3;
                    break;
            }
            // Same 16-byte cut as for inputs. The loop stops once the encoded length is 16 or
            // less.
            Byte[] DataByte = System.Text.Encoding.Default.GetBytes(NewName);
            if (DataByte.Length > 16)
            {
                do
                {
                    NewName = NewName.Remove(NewName.Length - 1);
                    DataByte = System.Text.Encoding.Default.GetBytes(NewName);
                }
                while (DataByte.Length > 16);

            }
            // Uses the same Gongneng code as the input rename. The extra in_out_flag argument is
            // the only difference between this call and the input-side one.
            UDP.SendStruct(Gongneng.修改输入通道名称, (byte)Ch,in_out_flag.输出通道名称, 
                UDP_tool.byteMerger( DataByte, new byte[16 - DataByte.Length]));
            // After updating the bound output name, FalseSpeaker.SaveDeviceFNames() is also
            // called, a step the input rename path does not take.
            quan.outNames.setOutName(Ch, NewName);
            FalseSpeaker.SaveDeviceFNames();
        }

        private void CH_bridgeChange(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Runs only when Uesr.IsFlow("J") is true. It collapses the gain part of all four volume
        /// strips, turns off their CPCR gain display and hides the gain unit label. It runs after
        /// all bindings are built, so GainSet stays bound even though the gain part is collapsed.
        /// </summary>
        private void loadDevice_J()
        {
            if (!Uesr.IsFlow("J")) { return; }
            MVV_1.collapsedGain();
            MVV_2.collapsedGain();
            MVV_3.collapsedGain();
            MVV_4.collapsedGain();

            MVV_1.displayCpcrGain = false;
            MVV_2.displayCpcrGain = false;
            MVV_3.displayCpcrGain = false;
            MVV_4.displayCpcrGain = false;
            la_GainUnit.Visibility = Visibility.Collapsed;
        }
    }
}
