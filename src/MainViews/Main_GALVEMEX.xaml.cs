/*
 * Drives a four-input, four-output panel whose controls all read from one QuanJu data object. When
 * the control loads, it creates every WPF binding in code, then hides channels above the device's
 * input and output counts. It also adjusts the layout for the RF, bridge and "J" variants.
 * Clicking a channel name opens a text dialog; the new name is cut to 16 bytes, sent over UDP
 * padded with zeros to exactly 16 bytes, and stored in the input or output name table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyControls2;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Main_GALVEMEX.xaml 的交互逻辑
    /// </summary>
    public partial class Main_GALVEMEX : UserControl
    {
        /// <summary>
        /// Source for every binding and for DataContext, except the bridge bindings, which read the
        /// static QuanJu.CH_out1 and QuanJu.CH_out3 instead.
        /// </summary>
        private QuanJu quan = new QuanJu();
        public Main_GALVEMEX()
        {
            InitializeComponent();

            // 将quan对象设置为UserControl的数据源  
            this.DataContext = quan;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again each time the control is re-attached to the visual tree, so
            // BindingData can run more than once; SetBinding replaces any earlier binding on the
            // same property.
            BindingData();
        }

        private void BindingData()
        {
            // Binding_VolData reads each MainVolGain's displayBridgeGain when it builds the gain
            // binding, so that flag must already hold its final value here.
            Binding_VolData();
            Binding_Input();
            setRF_lable();
            Binding_OutData(OutV_1, 1);
            Binding_OutData(OutV_2, 2);
            Binding_OutData(OutV_3, 3);
            Binding_OutData(OutV_4, 4);

            // setMaxV is a one-time call, not a binding, so later changes to RMS_max do not reach
            // the output views unless BindingData runs again.
            this.OutV_1.setMaxV(quan.ch_out1.RMS_max);
            this.OutV_2.setMaxV(quan.ch_out2.RMS_max);
            this.OutV_3.setMaxV(quan.ch_out3.RMS_max);
            this.OutV_4.setMaxV(quan.ch_out4.RMS_max);

            // When Uesr.IsWhole() is false no bridge binding is made, and BridgeProperty keeps the
            // control's own default.
            if (Uesr.IsWhole())
            {
                Binding_bridge();
            }

            Binding_IsEnabled();
            Binding_CustomName();


            // LoadFLow and loadDevice_J run after all bindings, so they only collapse or hide
            // controls; the bindings on hidden controls stay in place.
            LoadFLow();
            loadDevice_J();
        }

        public void setRF_lable()
        {
            // SetResourceReference makes the label follow the "input" resource, so a later change
            // to that resource updates the label without rebinding.
            if (!Uesr.IsRF_Software()) { return; }
            this.la_soureName.SetResourceReference(Label.ContentProperty, "input");
        }

        /// <summary>
        /// load 功能流程
        /// </summary>
        private void LoadFLow()
        {
            // The checks cascade rather than branch: with intputNum 2, both the "< 4" and "< 3"
            // tests pass, so channels 3 and 4 collapse and channel 2 stays. Channel 1 is never
            // hidden, even at 0, and nothing here makes a control visible again.
            int intputNum = quan.Basic.InputTDNum;
            int outputNum = quan.Basic.OutTDNum;

            if (intputNum < 4)
            {
                ISV4.Visibility = Visibility.Collapsed;
                MVV_4.Visibility = Visibility.Collapsed;
            }
            if (intputNum < 3)
            {
                ISV3.Visibility = Visibility.Collapsed;
                MVV_3.Visibility = Visibility.Collapsed;
            }
            if (intputNum < 2)
            {
                ISV2.Visibility = Visibility.Collapsed;
                MVV_2.Visibility = Visibility.Collapsed;
            }

            // Outputs follow the same cascade; with outputNum 3 only OutV_4 collapses.
            if (outputNum < 4)
            {
                OutV_4.Visibility = Visibility.Collapsed;
            }
            if (outputNum < 3)
            {
                OutV_3.Visibility = Visibility.Collapsed;
            }
            if (outputNum < 2)
            {
                OutV_2.Visibility = Visibility.Collapsed;
            }
        }

        #region 数据绑定
        private void Binding_Input()
        {
            // Each path is resolved against quan, so "ch1.SignalValue" reads SignalValue on
            // quan.ch1. Meter values and states flow one way, from the data to the view.
            Binding b1 = new Binding("ch1.SignalValue");
            b1.Source = quan;
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignal_TY.VProperty, b1);
            Binding b2 = new Binding("ch2.SignalValue");
            b2.Source = quan;
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignal_TY.VProperty, b2);
            Binding b3 = new Binding("ch3.SignalValue");
            b3.Source = quan;
            b3.Mode = BindingMode.OneWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignal_TY.VProperty, b3);
            Binding b4 = new Binding("ch4.SignalValue");
            b4.Source = quan;
            b4.Mode = BindingMode.OneWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignal_TY.VProperty, b4);


            Binding s1 = new Binding("ch1.SignalState");
            s1.Source = quan;
            s1.Mode = BindingMode.OneWay;
            s1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignal_TY.StateProperty, s1);
            Binding s2 = new Binding("ch2.SignalState");
            s2.Source = quan;
            s2.Mode = BindingMode.OneWay;
            s2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignal_TY.StateProperty, s2);
            Binding s3 = new Binding("ch3.SignalState");
            s3.Source = quan;
            s3.Mode = BindingMode.OneWay;
            s3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignal_TY.StateProperty, s3);
            Binding s4 = new Binding("ch4.SignalState");
            s4.Source = quan;
            s4.Mode = BindingMode.OneWay;
            s4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignal_TY.StateProperty, s4);
        }
        /// <summary>
        /// Paths are built from the channel number: CH 3 gives "ch3.VolumeInput" for the fader and
        /// "ch_out3.*" for the readouts. The fader reads the input channel while the meters read
        /// the matching output channel.
        /// </summary>
        private void Binding_OutData(OutSignalView_Power OutV, int CH)
        {
            string ch = $"ch{CH}";
            string ch_out = $"ch_out{CH}";
            Binding b1 = new Binding(ch + ".VolumeInput");
            b1.Source = quan;
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay 50 holds view-to-source pushes until the value has been still for 50 ms, which
            // limits writes while a fader is dragged. Binding_VolData binds MainVolGain to the
            // same VolumeInput, so moving either control updates the other through quan.
            b1.Delay = 50;
            OutV.SetBinding(OutSignalView_Power.ValueProperty, b1);

            Binding b2 = new Binding(ch_out + ".CPCR");
            b2.Source = quan;
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_Power.CPCRProperty, b2);

            Binding b3 = new Binding(ch_out + ".CHV");
            b3.Source = quan;
            b3.Mode = BindingMode.OneWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_Power.VProperty, b3);

            Binding b4 = new Binding(ch_out + ".CHA");
            b4.Source = quan;
            b4.Mode = BindingMode.OneWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_Power.AProperty, b4);
            Binding b5 = new Binding(ch_out + ".CHT");
            b5.Source = quan;
            b5.Mode = BindingMode.OneWay;
            b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_Power.TProperty, b5);


            Binding b6 = new Binding(ch_out + ".Clip");
            b6.Source = quan;
            b6.Mode = BindingMode.OneWay;
            b6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_Power.StateProperty, b6);

            // TwoWay, so toggling mute in the view writes straight back to quan.ch_outN.muteOut.
            Binding b7 = new Binding(ch_out + ".muteOut");
            b7.Source = quan;
            b7.Mode = BindingMode.TwoWay;
            b7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_Power.isMuteProperty, b7);

            Binding b8 = new Binding(ch_out + ".LoadData");
            b8.Source = quan;
            b8.Mode = BindingMode.OneWay;
            b8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_Power.LoadProperty, b8);

            Binding b9 = new Binding(ch_out + ".RMS_Value");
            b9.Source = quan;
            b9.Mode = BindingMode.OneWay;
            b9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV.SetBinding(OutSignalView_Power.RMS_ThresholdProperty, b9);
        }
        private void Binding_bridge()
        {
            // One Binding instance serves OutV_1, OutV_2 and MVV_2, so the bridge state of output
            // 1 drives both channels of the first pair.
            Binding b3 = new Binding("bridgeOut");
            b3.Source = QuanJu.CH_out1;
            b3.Mode = BindingMode.OneWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_1.SetBinding(OutSignalView_Power.BridgeProperty, b3);
            OutV_2.SetBinding(OutSignalView_Power.BridgeProperty, b3);

            MVV_2.SetBinding(MainVolGain.BridgeProperty, b3);

             // A Binding that is already in use is sealed and cannot be changed, so a fresh object
             // is needed to point at CH_out3 for the second pair (OutV_3, OutV_4, MVV_4).
             b3 = new Binding("bridgeOut");
            b3.Source = QuanJu.CH_out3;
            b3.Mode = BindingMode.OneWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_3.SetBinding(OutSignalView_Power.BridgeProperty, b3);
            OutV_4.SetBinding(OutSignalView_Power.BridgeProperty, b3);

            MVV_4.SetBinding(MainVolGain.BridgeProperty, b3);
        }
        private void Binding_IsEnabled()
        {
            // One permission flag turns the mute controls on or off for all four outputs together,
            // and input_Vol does the same for all four volume controls.
            Binding b1 = new Binding("myRankS.out_mute");
            b1.Source = quan;
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_1.SetBinding(OutSignalView_Power.MuteEnabledProperty, b1);
            OutV_2.SetBinding(OutSignalView_Power.MuteEnabledProperty, b1);
            OutV_3.SetBinding(OutSignalView_Power.MuteEnabledProperty, b1);
            OutV_4.SetBinding(OutSignalView_Power.MuteEnabledProperty, b1);

            Binding b2 = new Binding("myRankS.input_Vol");
            b2.Source = quan;
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV_1.SetBinding(MainVolGain.VolEnabledProperty, b2);
            MVV_2.SetBinding(MainVolGain.VolEnabledProperty, b2);
            MVV_3.SetBinding(MainVolGain.VolEnabledProperty, b2);
            MVV_4.SetBinding(MainVolGain.VolEnabledProperty, b2);

        }
        private void Binding_CustomName()
        {
            // Names are looked up by slot: Name1 through Name4 of sourceNames go to inputs 1 to 4,
            // and outNames to outputs 1 to 4.
            Binding b1 = new Binding("sourceNames.Name1");
            b1.Source = quan;
            b1.Mode = BindingMode.OneWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV1.SetBinding(InSignal_TY.CustomNameProperty, b1);

            Binding b2 = new Binding("sourceNames.Name2");
            b2.Source = quan;
            b2.Mode = BindingMode.OneWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV2.SetBinding(InSignal_TY.CustomNameProperty, b2);
            Binding b3 = new Binding("sourceNames.Name3");
            b3.Source = quan;
            b3.Mode = BindingMode.OneWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV3.SetBinding(InSignal_TY.CustomNameProperty, b3);

            Binding b4 = new Binding("sourceNames.Name4");
            b4.Source = quan;
            b4.Mode = BindingMode.OneWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISV4.SetBinding(InSignal_TY.CustomNameProperty, b4);

            Binding b5 = new Binding("outNames.Name1");
            b5.Source = quan;
            b5.Mode = BindingMode.OneWay;
            b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_1.SetBinding(OutSignalView_Power.CustomNameProperty, b5);

            Binding b6 = new Binding("outNames.Name2");
            b6.Source = quan;
            b6.Mode = BindingMode.OneWay;
            b6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_2.SetBinding(OutSignalView_Power.CustomNameProperty, b6);

            Binding b7 = new Binding("outNames.Name3");
            b7.Source = quan;
            b7.Mode = BindingMode.OneWay;
            b7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_3.SetBinding(OutSignalView_Power.CustomNameProperty, b7);

            Binding b8 = new Binding("outNames.Name4");
            b8.Source = quan;
            b8.Mode = BindingMode.OneWay;
            b8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OutV_4.SetBinding(OutSignalView_Power.CustomNameProperty, b8);

        }
        #region Vol数据绑定
        private void Binding_VolData()
        {
            Binding_VolData(MVV_1, 1);
            Binding_VolData(MVV_2, 2);
            Binding_VolData(MVV_3, 3);
            Binding_VolData(MVV_4, 4);
        }
        private void Binding_VolData(MainVolGain MVV, int CH)
        {
            string ch = $"ch{CH}";
            string ch_out = $"ch_out{CH}";
            // TwoWay with the same 50 ms delay as the output view's binding on this path, so both
            // controls edit one shared value.
            Binding b1 = new Binding(ch + ".VolumeInput");
            b1.Source = quan;
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b1.Delay = 50;
            MVV.SetBinding(MainVolGain.ValueProperty, b1);

            Binding b2 = new Binding(ch + ".GainSet");
            b2.Source = quan;
            b2.Mode = BindingMode.TwoWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b2.Delay = 50;
            // The converter is chosen only when the binding is built; changing displayBridgeGain
            // later keeps the old choice until this method runs again.
            if (MVV.displayBridgeGain)
            {
                b2.Converter = new convert_numAdd6();//桥接显示+6dB
            }
            MVV.SetBinding(MainVolGain.GainProperty, b2);

            Binding b3 = new Binding(ch_out + ".CPCR");
            b3.Source = quan;
            b3.Mode = BindingMode.OneWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolGain.CPCRProperty, b3);
        }
        #endregion 
        #endregion

        #region 改名字
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            var v = sender as MyControls1.InSignal_TY;

            MyWindows.Window_inputText win = new MyWindows.Window_inputText();
            // The dialog title joins the "Source" resource with the channel's InName, and the
            // current custom name is passed in. A null result or an unchanged name returns early,
            // so nothing is sent or saved.
            string text = win.showTextMessage_null((string)this.FindResource("Source") + v.InName, (string)this.FindResource("Enter_a_name"), v.CustomName);
            if (text == null || text == v.CustomName)
            {
                return;
            }

            int i = 0;
            // The slot index comes from the element's XAML name: ISV1 to ISV4 map to 0 to 3, and
            // any other name falls back to 0.
            switch (v.Name)
            {
                case "ISV1": { i = 0; } break;
                case "ISV2": { i = 1; } break;
                case "ISV3": { i = 2; } break;
                case "ISV4": { i = 3; } break;
                default: { i = 0; } break;
            }
            //发送udp 名字过长结束播报
            byte[] okByte = System.Text.Encoding.Default.GetBytes(text);
            // The byte limit uses the default encoding, so one character can cost more than one
            // byte. For example, nine characters of two bytes each give 18 bytes; one character is
            // removed, leaving 16, and the loop stops. The text itself is cut, so the stored name
            // matches what was sent.
            if (okByte.Length > 16)
            {
                do
                {
                    text = text.Remove(text.Length - 1);
                    okByte = System.Text.Encoding.Default.GetBytes(text);
                }
                while (okByte.Length > 16);
            }
            // Padding always makes the payload exactly 16 bytes: a 10-byte name is followed by 6
            // zero bytes. The input variant sends no in/out flag.
            UDP.SendStruct(Struct_test.Gongneng.Device_Name, (byte)i, UDP_tool.byteMerger(okByte, new byte[16 - okByte.Length]));

            //更新界面配置文件
            quan.sourceNames.setSourceName(i, text);
        }
        private void CHV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {

            // Output counterpart of the input rename: same dialog, trimming and padding, plus an
            // output flag in the packet and a save step afterward.
            var v = sender as MyControls2.OutSignalView_Power;

            MyWindows.Window_inputText win = new MyWindows.Window_inputText();
            string text = win.showTextMessage_null((string)this.FindResource("output") + v.OutName, (string)this.FindResource("Enter_a_name"), v.CustomName);
            // 如果文本未更改，则结束命令
            if (text == null || text == v.CustomName)
            {
                return;
            }

            //设置index
            int i = 0;
            // OutV_1 to OutV_4 map to slots 0 to 3; an unrecognized name falls back to slot 0.
            switch (v.Name)
            {
                case "OutV_1": { i = 0; } break;
                case "OutV_2": { i = 1; } break;
                case "OutV_3": { i = 2; } break;
                case "OutV_4": { i = 3; } break;
                default: { i = 0; } break;
            }
            //发送udp 名字过长结束播报
            byte[] okByte = System.Text.Encoding.Default.GetBytes(text);
            if (okByte.Length > 16)
            {
                do
                {
                    text = text.Remove(text.Length - 1);
                    okByte = System.Text.Encoding.Default.GetBytes(text);
                }
                while (okByte.Length > 16);
            }
            // The extra out_flag argument marks this packet as an output name, which keeps it
            // apart from the input rename that uses the same Device_Name function code.
            UDP.SendStruct(Struct_test.Gongneng.Device_Name, (byte)i, Struct_test.in_out_flag.out_flag, UDP_tool.byteMerger(okByte, new byte[16 - okByte.Length]));

            //更新界面配置文件
            quan.outNames.setOutName(i, text);

            //保存播报名字
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }

        private void CH_bridgeChange(object sender, RoutedEventArgs e)
        {
        }
        #endregion


        #region Load device J
        private void loadDevice_J()
        {
            // Applies only when the "J" flow is active. It hides the gain part of all four volume
            // controls, clears their CPCR-gain display flag, and removes the gain unit label.
            if (false == Uesr.IsFlow("J")) { return; }
            MVV_1.collapsedGain();
            MVV_2.collapsedGain();
            MVV_3.collapsedGain();
            MVV_4.collapsedGain();
            MVV_1.displayCpcrGain = false;
            MVV_2.displayCpcrGain = false;
            MVV_3.displayCpcrGain = false;
            MVV_4.displayCpcrGain = false;
            la_GainUnit.Visibility = Visibility.Collapsed;

            // Devices with MaxGain below 50 also lose the power readouts and the load, power and
            // mode headings; for example, 40 hides them and 50 keeps them.
            if (quan.Basic.MaxGain < 50)
            {
                OutV_1.HidenPower();
                OutV_2.HidenPower();
                OutV_3.HidenPower();
                OutV_4.HidenPower();

                la_load.Visibility = Visibility.Collapsed;
                la_power.Visibility = Visibility.Collapsed;
                la_mode.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
