/*
 * Builds the gain page's input, volume/gain and output channel strips at run time by binding each
 * one in code to channel properties of a single QuanJu instance. When the control loads,
 * BindingData creates all bindings first. It then hides strips for unused channels based on the
 * configured input and output counts. After that it runs a chain of flow-specific adjustments
 * chosen by Uesr checks, and later steps may re-show or restyle what earlier ones hid. The rename
 * handlers send a zero-padded 16-byte name over UDP and update the local name store. Four
 * SignalType dependency properties, fed by a multi-binding converter, enable or disable input
 * signal display in flow K.
 */
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyControls2;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Udp;
using Struct_test;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Logica di interazione per Main_GainView.xaml
    /// </summary>
    public partial class Main_GainView : UserControl
    {
        //--------------输入输出视图--------------
        //--------------绑定数据--------------
        QuanJu quan = new QuanJu();

        public Main_GainView()
        {
            InitializeComponent();
            // The bindings made in code below all set Source = quan explicitly, so they do not
            // rely on this DataContext; it serves any XAML bindings that give no source of their
            // own.
            this.DataContext = quan;
        }

        //-------------1.main-------------

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs each time Loaded is raised, so all of BindingData is repeated on every raise.
            BindingData();
        }
        /// <summary>
        /// Order matters here. The count-based hiding in LoadFLow runs before setFDB and the
        /// per-flow loaders, so those can re-show or restyle strips it collapsed. setRF_lable runs
        /// before LoadFLow's loadDevice_K, so in flow K the source label ends up with the
        /// Analog_Source resource.
        /// </summary>
        private void BindingData()
        {
            // Binding_VolData also sets displayBridgeGain on each MVV strip, which decides whether
            // its gain binding gets a converter.
            Binding_VolData();
            Binding_Input();
            setRF_lable();

            // Output strips 1–4 map to ch1–ch4 and ch_out1–ch_out4 by the number passed in.
            Binding_OutData(OutV_1, 1);
            Binding_OutData(OutV_2, 2);
            Binding_OutData(OutV_3, 3);
            Binding_OutData(OutV_4, 4);
            // Each output strip's maximum is read once from its own ch_outN.RMS_max and passed
            // through a method call rather than a binding.
            OutV_1.setMaxV(quan.ch_out1.RMS_max);
            OutV_2.setMaxV(quan.ch_out2.RMS_max);
            OutV_3.setMaxV(quan.ch_out3.RMS_max);
            OutV_4.setMaxV(quan.ch_out4.RMS_max);

            // Bridge flags are bound only when Uesr.IsWhole() is true; otherwise BridgeProperty on
            // these strips stays as the controls leave it.
            if (Uesr.IsWhole())
            {
                Binding_bridge();
            }
            Binding_IsEnabled();
            Binding_CustomName();
            Binding_Signal();

            // LoadFLow runs after every binding is set, so flow loaders can replace bindings made
            // above, as loadDeive_q does for ISV1's mute and setSR_CV318_218 does for OutV_2 and
            // OutV_3.
            LoadFLow();
            setFDB();
            loadDevice_r();
            loadDevice_P();
            loadDevice_J();
            loadDevice_R();
            loadDevice_B();
        }

        /// <summary>
        /// Acts only in RF software, where SetResourceReference makes la_soureName follow the
        /// "input" resource, including later changes to that resource.
        /// </summary>
        public void setRF_lable()
        {
            if (!Uesr.IsRF_Software()) { return; }
            la_soureName.SetResourceReference(ContentProperty, "input");
        }

        public void setFDB()
        {
            if (!Uesr.IsFDB_Software()) { return; }
            // Hides MVV_1's gain only when FDB software runs flow n with one input and two
            // outputs; any other combination leaves the strip as the earlier steps set it.
            if (Uesr.IsFlow("n") && quan.Basic.InputTDNum == 1 && quan.Basic.OutTDNum == 2)
            {
                MVV_1.hidenGain();
            }
        }
        /// <summary>
        /// Collapses trailing strips by channel count. With InputTDNum 2 and OutTDNum 3, the checks
        /// hide ISV3, ISV4, MVV_3, MVV_4 and OutV_4, while OutV_3 stays visible. No check ever
        /// hides channel 1, so a count of 0 or below behaves like 1.
        /// </summary>
        private void LoadFLow()
        {
            int num_input = quan.Basic.InputTDNum;
            int num_output = quan.Basic.OutTDNum;
            if (num_input < 4)
            {
                ISV4.Visibility = Visibility.Collapsed;
                MVV_4.Visibility = Visibility.Collapsed;
            }
            if (num_input < 3)
            {
                ISV3.Visibility = Visibility.Collapsed;
                MVV_3.Visibility = Visibility.Collapsed;
            }
            if (num_input < 2)
            {
                ISV2.Visibility = Visibility.Collapsed;
                MVV_2.Visibility = Visibility.Collapsed;
            }

            if (num_output < 4)
            {
                OutV_4.Visibility = Visibility.Collapsed;
            }
            if (num_output < 3)
            {
                OutV_3.Visibility = Visibility.Collapsed;
            }
            if (num_output < 2)
            {
                OutV_2.Visibility = Visibility.Collapsed;
            }

            // Each flow loader returns at once unless its flow is active. They run after the
            // collapses so they can re-show strips, as loadDevice_n and setSR_CV318_218 do.
            loadDevice_K();
            loadDevice_n();
            loadDeive_q();
            loadDeive_s();
        }
        /// <summary>
        /// One-way bindings from chN.SignalValue and chN.SignalState drive the V and State of input
        /// strips 1–4, so these strips display the values and never write them back.
        /// </summary>
        private void Binding_Input()
        {
            Binding bind_V1 = new Binding("ch1.SignalValue"); bind_V1.Source = quan;
            bind_V1.Mode = BindingMode.OneWay; bind_V1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignal_TY.VProperty, bind_V1);
            Binding bind_V2 = new Binding("ch2.SignalValue"); bind_V2.Source = quan;
            bind_V2.Mode = BindingMode.OneWay; bind_V2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignal_TY.VProperty, bind_V2);
            Binding bind_V3 = new Binding("ch3.SignalValue"); bind_V3.Source = quan;
            bind_V3.Mode = BindingMode.OneWay; bind_V3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignal_TY.VProperty, bind_V3);
            Binding bind_V4 = new Binding("ch4.SignalValue"); bind_V4.Source = quan;
            bind_V4.Mode = BindingMode.OneWay; bind_V4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignal_TY.VProperty, bind_V4);

            Binding bind_S1 = new Binding("ch1.SignalState"); bind_S1.Source = quan;
            bind_S1.Mode = BindingMode.OneWay; bind_S1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignal_TY.StateProperty, bind_S1);
            Binding bind_S2 = new Binding("ch2.SignalState"); bind_S2.Source = quan;
            bind_S2.Mode = BindingMode.OneWay; bind_S2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignal_TY.StateProperty, bind_S2);
            Binding bind_S3 = new Binding("ch3.SignalState"); bind_S3.Source = quan;
            bind_S3.Mode = BindingMode.OneWay; bind_S3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignal_TY.StateProperty, bind_S3);
            Binding bind_S4 = new Binding("ch4.SignalState"); bind_S4.Source = quan;
            bind_S4.Mode = BindingMode.OneWay; bind_S4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignal_TY.StateProperty, bind_S4);
        }
        /// <summary>
        /// Builds property paths from the channel number; CH 3 gives ch3.VolumeInput, ch_out3.CPCR
        /// and link3.out_mute. Only the volume and muteOut bindings are TwoWay. The strip shares
        /// chN.VolumeInput with MVV strip N, which is bound to it in Binding_VolData, so both
        /// controls edit the same value.
        /// </summary>
        private void Binding_OutData(OutSignalView_TY OutV, int CH)
        {
            string ch = "ch" + CH;
            string ch_out = "ch_out" + CH;

            Binding paraBinding;
            paraBinding = new Binding(ch + ".VolumeInput"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.TwoWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            paraBinding.Delay = 50;//必须延迟。不然设置2数值，会出现先读取1数值的BUG
            OutV.SetBinding(OutSignalView_TY.ValueProperty, paraBinding);

            paraBinding = new Binding(ch_out + ".CPCR"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.CPCRProperty, paraBinding);

            paraBinding = new Binding(ch_out + ".CHV"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.VProperty, paraBinding);

            paraBinding = new Binding(ch_out + ".CHA"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.AProperty, paraBinding);

            paraBinding = new Binding(ch_out + ".CHT"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.TProperty, paraBinding);

            paraBinding = new Binding(ch_out + ".Clip"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.StateProperty, paraBinding);

            paraBinding = new Binding(ch_out + ".muteOut"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.TwoWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.isMuteProperty, paraBinding);

            // linkN.out_mute drives IsMuteLink, which is kept separate from the strip's own
            // muteOut state.
            paraBinding = new Binding("link" + CH + ".out_mute"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_TY.IsMuteLinkProperty, paraBinding);

            //---------没有Z-P
            if (Uesr.IsFlow("K"))
            {
                // This runs inside every Binding_OutData call, so the shared heading la_hiZ is
                // collapsed once per channel.
                OutV.la_Hi_Z.Visibility = Visibility.Collapsed;
                la_hiZ.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Uses the static QuanJu.CH_out1 and CH_out3 rather than the quan instance. One Binding
        /// object serves a channel pair plus the even gain strip: output 1's bridgeOut drives
        /// OutV_1, OutV_2 and MVV_2, and output 3's drives OutV_3, OutV_4 and MVV_4. WPF lets one
        /// Binding be applied to several targets, each getting its own binding expression.
        /// </summary>
        private void Binding_bridge()
        {
            Binding paraBinding;
            paraBinding = new Binding("bridgeOut"); paraBinding.Source = QuanJu.CH_out1;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_1.SetBinding(OutSignalView_TY.BridgeProperty, paraBinding);
            OutV_2.SetBinding(OutSignalView_TY.BridgeProperty, paraBinding);
            MVV_2.SetBinding(MainVolGain.BridgeProperty, paraBinding);

            paraBinding = new Binding("bridgeOut"); paraBinding.Source = QuanJu.CH_out3;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_3.SetBinding(OutSignalView_TY.BridgeProperty, paraBinding);
            OutV_4.SetBinding(OutSignalView_TY.BridgeProperty, paraBinding);
            MVV_4.SetBinding(MainVolGain.BridgeProperty, paraBinding);
        }

        private void Binding_IsEnabled()
        {
            //---------out------------
            Binding paraBinding;
            //out--------------------
            paraBinding = new Binding("myRankS.out_mute"); paraBinding.Source = quan;
            // myRankS flags gate whole groups. out_mute enables output mute, input_Vol enables
            // volume on the MVV strips, and input_Mute enables input mute. Each flag is bound to
            // all four channels of its group, so channels in a group cannot differ.
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_1.SetBinding(OutSignalView_TY.MuteEnabledProperty, paraBinding);
            OutV_2.SetBinding(OutSignalView_TY.MuteEnabledProperty, paraBinding);
            OutV_3.SetBinding(OutSignalView_TY.MuteEnabledProperty, paraBinding);
            OutV_4.SetBinding(OutSignalView_TY.MuteEnabledProperty, paraBinding);

            //------------------gain------------------
            paraBinding = new Binding("myRankS.input_Vol"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV_1.SetBinding(MainVolGain.VolEnabledProperty, paraBinding);
            MVV_2.SetBinding(MainVolGain.VolEnabledProperty, paraBinding);
            MVV_3.SetBinding(MainVolGain.VolEnabledProperty, paraBinding);
            MVV_4.SetBinding(MainVolGain.VolEnabledProperty, paraBinding);
            //------------------mute------------------
            paraBinding = new Binding("myRankS.input_Mute"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignal_TY.MuteEnabledProperty, paraBinding);
            ISV2.SetBinding(InSignal_TY.MuteEnabledProperty, paraBinding);
            ISV3.SetBinding(InSignal_TY.MuteEnabledProperty, paraBinding);
            ISV4.SetBinding(InSignal_TY.MuteEnabledProperty, paraBinding);
        }
        private void Binding_CustomName()
        {
            //Input
            Binding paraBinding;
            // Name1–Name4 of sourceNames and outNames map in order to strips 1–4. These are
            // display-only; the click handlers below change names through setSourceName and
            // setOutName.
            paraBinding = new Binding("sourceNames.Name1"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignal_TY.CustomNameProperty, paraBinding);
            paraBinding = new Binding("sourceNames.Name2"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignal_TY.CustomNameProperty, paraBinding);
            paraBinding = new Binding("sourceNames.Name3"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignal_TY.CustomNameProperty, paraBinding);
            paraBinding = new Binding("sourceNames.Name4"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignal_TY.CustomNameProperty, paraBinding);

            //Output
            paraBinding = new Binding("outNames.Name1"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_1.SetBinding(OutSignalView_TY.CustomNameProperty, paraBinding);
            paraBinding = new Binding("outNames.Name2"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_2.SetBinding(OutSignalView_TY.CustomNameProperty, paraBinding);
            paraBinding = new Binding("outNames.Name3"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_3.SetBinding(OutSignalView_TY.CustomNameProperty, paraBinding);
            paraBinding = new Binding("outNames.Name4"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_4.SetBinding(OutSignalView_TY.CustomNameProperty, paraBinding);
        }
        //-----------------Main_--------------------

        //-----------------绑定-----------------
        private void Binding_VolData()
        {
            // Wires MVV_1–MVV_4 to channels 1–4.
            Binding_VolData(MVV_1, 1);
            Binding_VolData(MVV_2, 2);
            Binding_VolData(MVV_3, 3);
            Binding_VolData(MVV_4, 4);
        }
        private void Binding_VolData(MainVolGain MVV, int CH)
        {
            string ch = "ch" + CH;
            string ch_out = "ch_out" + CH;

            // Set before the gain binding is built because it decides whether convert_numAdd6 is
            // attached below.
            MVV.displayBridgeGain = IsGainAdd6(CH);

            Binding paraBinding;
            paraBinding = new Binding(ch + ".VolumeInput"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.TwoWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            paraBinding.Delay = 50;//必须延迟。不然设置2数值，会出现先读取1数值的BUG
            MVV.SetBinding(MainVolGain.ValueProperty, paraBinding);

            // linkN.input_Vol drives IsVolLink, separate from the volume value itself.
            paraBinding = new Binding("link" + CH + ".input_Vol"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolGain.IsVolLinkProperty, paraBinding);

            // When IsSoureTrimGain is true, the SEN box and gain are collapsed and no GainSet
            // binding is made; loadDevice_B then binds analog gain on the input strips under the
            // same condition.
            if (Uesr.IsSoureTrimGain())
            {
                MVV.ctb_SEN.Visibility = Visibility.Collapsed;
                MVV.collapsedGain();
            }
            else
            {
                paraBinding = new Binding(ch + ".GainSet"); paraBinding.Source = quan;
                paraBinding.Mode = BindingMode.TwoWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                paraBinding.Delay = 50;//必须延迟。不然设置2数值，会出现先读取1数值的BUG
                if (MVV.displayBridgeGain)
                {
                    // Reached only for channel 1 in flow n with two inputs and four outputs (see
                    // IsGainAdd6). Because the binding is TwoWay, the converter is used in both
                    // directions between GainSet and Gain.
                    paraBinding.Converter = new convert_numAdd6();
                }
                MVV.SetBinding(MainVolGain.GainProperty, paraBinding);
            }


            // ch_outN.CPCR feeds both this MVV strip and output strip N bound in Binding_OutData.
            paraBinding = new Binding(ch_out + ".CPCR"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolGain.CPCRProperty, paraBinding);
        }

        private void Binding_Signal()
        {
            Binding_Signal(1);
            Binding_Signal(2);
            Binding_Signal(3);
            Binding_Signal(4);
        }
        /// <summary>
        /// Combines chN.SignalType and chN.SignalAutoType through MVC_SignalType into one int and
        /// binds it to this view's own SignalTypeN property. The change callback on that property
        /// then updates the matching input strip. For a CH outside 1–4 the MultiBinding is built
        /// but applied nowhere.
        /// </summary>
        private void Binding_Signal(int CH)
        {
            string ch = "ch" + CH;

            MultiBinding paraMBinding;
            paraMBinding = new MultiBinding();
            paraMBinding.Mode = BindingMode.OneWay; paraMBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            paraMBinding.Converter = new MVC_SignalType();

            Binding paraBinding;
            paraBinding = new Binding(ch + ".SignalType"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            paraMBinding.Bindings.Add(paraBinding);
            paraBinding = new Binding(ch + ".SignalAutoType"); paraBinding.Source = quan;
            paraBinding.Mode = BindingMode.OneWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            paraMBinding.Bindings.Add(paraBinding);

            switch (CH)
            {
                case 1:
                    SetBinding(SignalType1Property, paraMBinding);
                    break;
                case 2:
                    SetBinding(SignalType2Property, paraMBinding);
                    break;
                case 3:
                    SetBinding(SignalType3Property, paraMBinding);
                    break;
                case 4:
                    SetBinding(SignalType4Property, paraMBinding);
                    break;
                default: break;
            }

        }

        //设置CustomName
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // Asks for a new source name with the current one prefilled. A null result or an
            // unchanged name returns without sending anything.
            InSignal_TY ISV = sender as InSignal_TY;

            Window_inputText ui = new Window_inputText();
            string text = ui.showTextMessage_null((string)FindResource("Source") + ISV.InName
                , (string)FindResource("Enter_a_name"), ISV.CustomName);
            if (text == null || text == ISV.CustomName) { return; }

            // The control's name gives a 0-based index. An unrecognized name leaves sourceNum at
            // 0, which addresses the first source.
            int sourceNum = 0;
            switch (ISV.Name)
            {
                case "ISV1": sourceNum = 0; break;
                case "ISV2": sourceNum = 1; break;
                case "ISV3": sourceNum = 2; break;
                case "ISV4": sourceNum = 3; break;
                default: break;
            }

            // The name field is 16 bytes under Encoding.Default, where one character may take more
            // than one byte, so characters are dropped from the end until it fits. A 20-character
            // single-byte name loses 4 characters; nine two-byte characters (18 bytes) lose one,
            // leaving 16 bytes.
            byte[] encodedBytes = Encoding.Default.GetBytes(text);
            if (encodedBytes.Length > 16)
            {
                while (encodedBytes.Length > 16)
                {
                    text = text.Remove(text.Length - 1);
                    encodedBytes = Encoding.Default.GetBytes(text);
                }
            }

            // Zero bytes pad the name to exactly 16; a 10-byte name gets 6. The name is sent
            // before the local store is updated, so the page shows the trimmed text that was sent,
            // not the full entry.
            UDP.SendStruct(Gongneng.SourceNames, (byte)sourceNum, UDP_tool.byteMerger(encodedBytes, new byte[16 - encodedBytes.Length]));
            quan.sourceNames.setSourceName(sourceNum, text);
        }
        //设置CustomName
        private void CHV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // Same steps as the source rename, for outputs. The index comes from the strip name,
            // with an unknown name falling to 0. The trimmed, zero-padded 16 bytes are sent under
            // Gongneng.SourceNames with in_out_flag.Out, then stored with setOutName and saved
            // through FalseSpeaker.SaveDeviceFNames.
            OutSignalView_TY OutV = sender as OutSignalView_TY;

            Window_inputText ui = new Window_inputText();
            string text = ui.showTextMessage_null((string)FindResource("output") + OutV.OutName
                , (string)FindResource("Enter_a_name"), OutV.CustomName);
            if (text == null || text == OutV.CustomName) { return; }

            int outNum = 0;
            switch (OutV.Name)
            {
                case "OutV_1": outNum = 0; break;
                case "OutV_2": outNum = 1; break;
                case "OutV_3": outNum = 2; break;
                case "OutV_4": outNum = 3; break;
                default: break;
            }

            byte[] encodedBytes = Encoding.Default.GetBytes(text);
            if (encodedBytes.Length > 16)
            {
                while (encodedBytes.Length > 16)
                {
                    text = text.Remove(text.Length - 1);
                    encodedBytes = Encoding.Default.GetBytes(text);
                }
            }

            UDP.SendStruct(Gongneng.SourceNames, (byte)outNum, in_out_flag.Out, UDP_tool.byteMerger(encodedBytes, new byte[16 - encodedBytes.Length]));
            quan.outNames.setOutName(outNum, text);
            FalseSpeaker.SaveDeviceFNames();
        }

        private void CH_bridgeChange(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// True only for channel 1 in flow n with 2 inputs and 4 outputs. Channel 2 in the same
        /// setup returns false, and so does channel 1 with 4 outputs but 1 input.
        /// </summary>
        private bool IsGainAdd6(int CH)
        {
            if (Uesr.IsFlow("n") && CH == 1 && quan.Basic.InputTDNum == 2 && quan.Basic.OutTDNum == 4)
            {
                return true;
            }
            return false;
        }
        //--------------------F流程------------------
        private void loadDevice_n()
        {
            // In flow n, a 2-in/4-out setup re-shows MVV_3 and MVV_4, which LoadFLow collapsed
            // because there are fewer than 4 and 3 inputs. Any other setup goes through
            // setXDCP_Button. If that setup also has 1 input or 3 outputs (either one is enough),
            // the gain on strips 1 and 2 is hidden along with the heading and unit labels.
            if (!Uesr.IsFlow("n")) { return; }
            //--------------------n-----------------
            if (quan.Basic.InputTDNum == 2 && quan.Basic.OutTDNum == 4)
            {
                MVV_3.Visibility = Visibility.Visible;
                MVV_4.Visibility = Visibility.Visible;
            }
            else
            {
                setXDCP_Button();
                if (quan.Basic.InputTDNum == 1 || quan.Basic.OutTDNum == 3)
                {
                    MVV_1.collapsedGain();
                    MVV_2.collapsedGain();
                    la_GainTitle.Visibility = Visibility.Collapsed;
                    la_GainUnit.Visibility = Visibility.Collapsed;
                }
            }
            // A single-input device blanks MVV_1's input name.
            if (quan.Basic.InputTDNum == 1)
            {
                MVV_1.InName = "";
            }
            // Called for every flow-n setup, but it only changes anything on 1-in/1-out devices.
            setSR_CV318_218();

            //隐藏V 桥接 z-p 功率 电池 
            la_brdige.Visibility = Visibility.Collapsed;
            la_hiZ.Visibility = Visibility.Collapsed;
            sp_powerT.Visibility = Visibility.Collapsed;
            la_T.Visibility = Visibility.Collapsed;
            la_T1.Visibility = Visibility.Collapsed;
            // Applied to all four output strips, including any that LoadFLow collapsed.
            OutV_1.setActiveMode();
            OutV_2.setActiveMode();
            OutV_3.setActiveMode();
            OutV_4.setActiveMode();
        }
        private void loadDeive_q()
        {
            // Flow q adjusts only input 1 and outputs 1 and 2. The gain SEN box and the V, current
            // and load/status headings are hidden, the clip headings are relabeled Limit,
            // setOnlyLimit is applied to both outputs, and a mute control is shown for input 1.
            if (!Uesr.IsFlow("q")) { return; }
            //--------------------Q-8路-----------------
            MVV_1.InName = "";
            MVV_1.hidenGainSEN();
            MVV_1.ctb_SEN.Visibility = Visibility.Collapsed;
            la_V.Visibility = Visibility.Collapsed;
            // Writes the displayed gain text directly instead of going through a binding.
            MVV_1.ctb_Gain.TB_Value.Text = "35";

            //隐藏V 桥接 z-p 功率 电池 
            la_brdige.Visibility = Visibility.Collapsed;
            la_hiZ.Visibility = Visibility.Collapsed;
            sp_powerT.Visibility = Visibility.Collapsed;
            la_T.Visibility = Visibility.Collapsed;
            la_T1.Visibility = Visibility.Collapsed;

            la_clip.Content = "Limit";
            la_inputClip.Content = "Limit";
            OutV_1.setActiveMode();
            OutV_2.setActiveMode();
            //输出 只显示A ，英文变Limit
            la_A.Visibility = Visibility.Collapsed;
            la_A1.Visibility = Visibility.Collapsed;
            OutV_1.la_A.Visibility = Visibility.Collapsed;
            OutV_2.la_A.Visibility = Visibility.Collapsed;
            OutV_1.setOnlyLimit();
            OutV_2.setOnlyLimit();
            //load 界面等待红色
            la_Fault.Visibility = Visibility.Collapsed;
            la_stateLoad.Visibility = Visibility.Collapsed;
            la_Open.Visibility = Visibility.Collapsed;
            la_Temp.Visibility = Visibility.Collapsed;
            la_standby.Visibility = Visibility.Collapsed;
            //只显示1个灯
            Binding paraBinding;
            // ISV1's mute is bound TwoWay to ch1.muteInput so the mute shown by showMuteView can
            // be toggled from this page. This binding exists only in flow q.
            paraBinding = new Binding("muteInput"); paraBinding.Source = quan.ch1;
            paraBinding.Mode = BindingMode.TwoWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignal_TY.isMuteProperty, paraBinding);
            ISV1.showMuteView();
            //把mute放界面上
            la_inputMute.Visibility = Visibility.Visible;
            // Shifts SP_2 to sit beside the input mute label made visible just above.
            SP_2.Margin = new Thickness(10, 0, 0, 0);
        }
        private void loadDeive_s()
        {
            // Flow s hides gain on strips 1 and 2 with the heading and unit, blanks MVV_1's input
            // name, hides the bridge, Hi-Z and temperature labels, and sets active mode on outputs
            // 1 and 2 only.
            if (!Uesr.IsFlow("s")) { return; }
            //--------------------S-4路-----------------
            MVV_1.InName = "";
            MVV_1.collapsedGain();
            MVV_2.collapsedGain();
            la_GainTitle.Visibility = Visibility.Collapsed;
            la_GainUnit.Visibility = Visibility.Collapsed;

            //隐藏V 桥接 z-p 功率 电池 
            la_brdige.Visibility = Visibility.Collapsed;
            la_hiZ.Visibility = Visibility.Collapsed;
            sp_powerT.Visibility = Visibility.Collapsed;
            la_T.Visibility = Visibility.Collapsed;
            la_T1.Visibility = Visibility.Collapsed;
            OutV_1.setActiveMode();
            OutV_2.setActiveMode();

        }

        //判断CV-318 218 显示择优
        private void setSR_CV318_218()
        {
            // Acts only on 1-in/1-out devices and only for the two model strings below; any other
            // Model value changes nothing.
            if (quan.Basic.InputTDNum == 1 && quan.Basic.OutTDNum == 1)
            {
                if (quan.Basic.Model == "CV-318")
                {
                    // With OutTDNum 1, LoadFLow has collapsed OutV_2 and OutV_3, so they are
                    // re-shown here.
                    OutV_3.Visibility = Visibility.Visible;
                    OutV_2.Visibility = Visibility.Visible;
                    // Hidden rather than Collapsed keeps the name boxes' layout space, so the
                    // strips stay aligned.
                    OutV_1.TB_Custom.Visibility = Visibility.Hidden;
                    OutV_2.TB_Custom.Visibility = Visibility.Hidden;
                    OutV_3.TB_Custom.Visibility = Visibility.Hidden;

                    Binding paraBinding;
                    paraBinding = new Binding("muteOut"); paraBinding.Source = quan.ch_out1;
                    paraBinding.Mode = BindingMode.TwoWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    // Both extra strips bind TwoWay to ch_out1.muteOut, so toggling mute on any of
                    // the three strips changes output 1 and all three follow.
                    OutV_2.SetBinding(OutSignalView_TY.isMuteProperty, paraBinding);
                    OutV_3.SetBinding(OutSignalView_TY.isMuteProperty, paraBinding);
                }
                else if (quan.Basic.Model == "CV-218")
                {
                    OutV_2.Visibility = Visibility.Visible;
                    OutV_1.TB_Custom.Visibility = Visibility.Hidden;
                    OutV_2.TB_Custom.Visibility = Visibility.Hidden;

                    Binding paraBinding;
                    paraBinding = new Binding("muteOut"); paraBinding.Source = quan.ch_out1;
                    paraBinding.Mode = BindingMode.TwoWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    // Same mirroring as above, applied to OutV_2 only.
                    OutV_2.SetBinding(OutSignalView_TY.isMuteProperty, paraBinding);
                }
            }
        }
        //--------------------F流程------------------
        //--------------------L-省内-旋钮------------------

        private void setXDCP_Button()
        {
            // Acts only when Uesr.geDevcieVN1() returns 1. For YW software with 1 input and 4
            // outputs it shows the xcdp_vol1 knob bound TwoWay to ch1.VolumeKnob.
            if (Uesr.geDevcieVN1() == 1)
            {
                //--------------------L-省内-终端------------------
                if (Uesr.IsYW_Software() && quan.Basic.InputTDNum == 1 && quan.Basic.OutTDNum == 4)
                {
                    xcdp_vol1.Visibility = Visibility.Visible;
                    Binding paraBinding;
                    paraBinding = new Binding("ch1.VolumeKnob"); paraBinding.Source = quan;
                    paraBinding.Mode = BindingMode.TwoWay; paraBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    xcdp_vol1.SetBinding(XDCP_Button.ValueProperty, paraBinding);
                }
                else
                {
                    // Otherwise volume is blocked on MVV_1 and MVV_2 and their Max is set to 0.
                    MVV_1.banSetVol();
                    MVV_2.banSetVol();
                    MVV_1.Max = 0;
                    MVV_2.Max = 0;
                    // The volume bar and scale labels switch to the 0 styles to match the zero
                    // maximum.
                    la_volbar.SetResourceReference(StyleProperty, "lable_Vol0_TY");
                    la_VolScale12.SetResourceReference(StyleProperty, "lable_VolScale0_TY");
                }
            }
        }

        private void loadDevice_K()
        {
            // Flow K hides the power/temperature column on the page and on every output strip, and
            // relabels the source heading. Because this runs after setRF_lable, its label wins.
            if (!Uesr.IsFlow("K")) { return; }
            //--------------------K------------------
            //功率输出温度 不需要显示
            sp_powerT.Visibility = Visibility.Collapsed;
            la_T.Visibility = Visibility.Collapsed;
            la_T1.Visibility = Visibility.Collapsed;
            OutV_1.la_T.Visibility = Visibility.Collapsed;
            OutV_2.la_T.Visibility = Visibility.Collapsed;
            OutV_3.la_T.Visibility = Visibility.Collapsed;
            OutV_4.la_T.Visibility = Visibility.Collapsed;
            la_soureName.SetResourceReference(ContentProperty, "Analog_Source");
        }
        private void loadDevice_r()
        {
            // Flow r strips the page down to a single volume strip: gain hidden, and volume
            // blocked with a zero maximum when geDevcieVN1() is 1.
            if (!Uesr.IsFlow("r")) { return; }

            //--------------------------------SR-CV18s17-------------------------
            if (quan.Basic.InputTDNum == 1)
            {
                MVV_1.InName = "";
            }
            if (Uesr.geDevcieVN1() == 1)
            {
                MVV_1.banSetVol();
                MVV_1.Max = 0;
                la_volbar.SetResourceReference(StyleProperty, "lable_Vol0_TY");
                la_VolScale12.SetResourceReference(StyleProperty, "lable_VolScale0_TY");
            }
            MVV_1.collapsedGain();
            la_GainTitle.Visibility = Visibility.Collapsed;
            la_GainUnit.Visibility = Visibility.Collapsed;

            //隐藏V 桥接 z-p 功率 电池 
            la_brdige.Visibility = Visibility.Collapsed;
            la_hiZ.Visibility = Visibility.Collapsed;
            sp_powerT.Visibility = Visibility.Collapsed;
            la_T.Visibility = Visibility.Collapsed;
            la_T1.Visibility = Visibility.Collapsed;
            // SP_2 is collapsed and sp_trck is shifted left to take its place.
            SP_2.Visibility = Visibility.Collapsed;
            sp_trck.Margin = new Thickness(10, 0, 0, 0);
            OutV_1.setActiveMode();
            OutV_2.setActiveMode();
            //输出 只显示A ，英文变Limit
            la_A.Visibility = Visibility.Collapsed;
            la_A1.Visibility = Visibility.Collapsed;
            OutV_1.la_A.Visibility = Visibility.Collapsed;
            OutV_2.la_A.Visibility = Visibility.Collapsed;

            //load 界面等待 fault 红色
            la_stateLoad.Opacity = 0.5;
            la_Open.Opacity = 0.5;
            la_clip.Opacity = 0.5;
        }
        private void loadDevice_P()
        {
            // Flow P hides the power/temperature and Hi-Z headings, sets active mode on all four
            // outputs and makes each output strip's bridge label visible.
            if (!Uesr.IsFlow("P")) { return; }

            //--------------------------------PR-F10S34路-------------------------
            //功率输出温度 不需要显示
            sp_powerT.Visibility = Visibility.Collapsed;
            la_T.Visibility = Visibility.Collapsed;
            la_T1.Visibility = Visibility.Collapsed;
            OutV_1.setActiveMode();
            OutV_2.setActiveMode();
            OutV_3.setActiveMode();
            OutV_4.setActiveMode();

            //隐藏V 
            la_hiZ.Visibility = Visibility.Collapsed;
            OutV_1.la_Bridge.Visibility = Visibility.Visible;
            OutV_2.la_Bridge.Visibility = Visibility.Visible;
            OutV_3.la_Bridge.Visibility = Visibility.Visible;
            OutV_4.la_Bridge.Visibility = Visibility.Visible;
        }
        private void loadDevice_J()
        {
            // Flow J collapses gain on all four MVV strips and the gain heading and unit, and
            // clears displayCpcrGain on each strip.
            if (!Uesr.IsFlow("J")) { return; }

            //--------------------------------JR-------------------------
            MVV_1.collapsedGain();
            MVV_2.collapsedGain();
            MVV_3.collapsedGain();
            MVV_4.collapsedGain();
            //新增加一个变量，不是load页面，就不显示CPCR值
            MVV_1.displayCpcrGain = false;
            MVV_2.displayCpcrGain = false;
            MVV_3.displayCpcrGain = false;
            MVV_4.displayCpcrGain = false;
            la_GainTitle.Visibility = Visibility.Collapsed;
            la_GainUnit.Visibility = Visibility.Collapsed;
        }
        private void loadDevice_R()
        {
            // Flow R hides gain, the SEN boxes and the V heading on all four MVV strips.
            if (!Uesr.IsFlow("R")) { return; }
            //--------------------------------RR-fsd40-------------------------
            MVV_1.collapsedGain();
            MVV_2.collapsedGain();
            MVV_3.collapsedGain();
            MVV_4.collapsedGain();
            MVV_1.ctb_SEN.Visibility = Visibility.Collapsed;
            MVV_2.ctb_SEN.Visibility = Visibility.Collapsed;
            MVV_3.ctb_SEN.Visibility = Visibility.Collapsed;
            MVV_4.ctb_SEN.Visibility = Visibility.Collapsed;
            la_V.Visibility = Visibility.Collapsed;

            la_GainTitle.Visibility = Visibility.Collapsed;
            la_GainUnit.Visibility = Visibility.Collapsed;
        }

        private void loadDevice_B()
        {
            // Runs for every flow. It acts only under the same IsSoureTrimGain condition in which
            // Binding_VolData skipped GainSet, and moves gain onto the input strips as Gain_Ana on
            // ch1–ch4.
            if (Uesr.IsSoureTrimGain())
            {
                //db传感器与模拟
                la_V.Visibility = Visibility.Collapsed;
                sp_powerT.Margin = new Thickness(0, 53, 0, 0);
                la_GainTitle.Visibility = Visibility.Collapsed;
                la_GainUnit.Visibility = Visibility.Collapsed;
                la_AnaGain.Visibility = Visibility.Visible;

                double maxGain = quan.Basic.MaxGain;
                // A MaxGain above 50 is lowered by 30: 60 gives 30 and 51 gives 21, while exactly
                // 50 stays 50. All four inputs share this maximum.
                if (maxGain > 50) { maxGain -= 30; }
                //这个方法和增益细调一样
                ISV1.setGainBinding("Gain_Ana", quan.ch1, maxGain);
                ISV2.setGainBinding("Gain_Ana", quan.ch2, maxGain);
                ISV3.setGainBinding("Gain_Ana", quan.ch3, maxGain);
                ISV4.setGainBinding("Gain_Ana", quan.ch4, maxGain);
            }
        }

        private void setSignalType(int ch)
        {
            // Acts only in flow K. It maps the 0-based ch to an input strip and its combined
            // SignalType, and enables the strip's signal only for 0 or 4. SignalType 3 with
            // SignalAutoType 1 converts to 4 and enables the signal; types 1 and 2 disable it. An
            // index outside 0–3 leaves ISV null, so nothing happens.
            if (!Uesr.IsFlow("K")) { return; }
            InSignal_TY ISV = null; int value = -1;
            switch (ch)
            {
                case 0: ISV = ISV1; value = SignalType1; break;
                case 1: ISV = ISV2; value = SignalType2; break;
                case 2: ISV = ISV3; value = SignalType3; break;
                case 3: ISV = ISV4; value = SignalType4; break;
                default: break;
            }
            if (ISV != null)
            {
                ISV.setSignalEnable(value == 0 || value == 4);
            }
        }
        /// <summary>
        /// The SignalTypeN properties are the targets of Binding_Signal's MultiBindings. They
        /// default to 0, and the callback fires only when the value changes, so a first bound value
        /// of 0 never calls setSignalType.
        /// </summary>
        public int SignalType1 { get { return (int)GetValue(SignalType1Property); } set { SetValue(SignalType1Property, value); } }
        public static readonly DependencyProperty SignalType1Property = DependencyProperty.Register("SignalType1", typeof(int), typeof(Main_GainView), new UIPropertyMetadata(0, SignalTypePropertyChanged));
        public int SignalType2 { get { return (int)GetValue(SignalType2Property); } set { SetValue(SignalType2Property, value); } }
        public static readonly DependencyProperty SignalType2Property = DependencyProperty.Register("SignalType2", typeof(int), typeof(Main_GainView), new UIPropertyMetadata(0, SignalTypePropertyChanged));
        public int SignalType3 { get { return (int)GetValue(SignalType3Property); } set { SetValue(SignalType3Property, value); } }
        public static readonly DependencyProperty SignalType3Property = DependencyProperty.Register("SignalType3", typeof(int), typeof(Main_GainView), new UIPropertyMetadata(0, SignalTypePropertyChanged));
        public int SignalType4 { get { return (int)GetValue(SignalType4Property); } set { SetValue(SignalType4Property, value); } }
        public static readonly DependencyProperty SignalType4Property = DependencyProperty.Register("SignalType4", typeof(int), typeof(Main_GainView), new UIPropertyMetadata(0, SignalTypePropertyChanged));
        private static void SignalTypePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Dispatches by registered property name to a 0-based channel index. The properties
            // are registered on Main_GainView, so obj is that type.
            Main_GainView UC = obj as Main_GainView;
            switch (e.Property.Name)
            {
                case "SignalType1": UC.setSignalType(0); break;
                case "SignalType2": UC.setSignalType(1); break;
                case "SignalType3": UC.setSignalType(2); break;
                case "SignalType4": UC.setSignalType(3); break;
                default: break;
            }

        }
        //SignalType
        private class MVC_SignalType : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {

                // Expects [SignalType, SignalAutoType]; a null array or a different count yields
                // 0.
                if (values == null || values.Length != 2) { return 0; }
                int SignalType = (int)values[0];
                int SignalAutoType = (int)values[1];
                // Types 0–2 pass through unchanged. Type 3 and above get SignalAutoType added, so
                // 3 with auto 1 yields 4.
                if (SignalType < 3) { return SignalType; }
                else
                {
                    return SignalType + SignalAutoType;
                }
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // The MultiBinding using this converter is OneWay, so WPF does not call back
                // through it.
                throw new NotSupportedException();
            }

        }

    }
}
