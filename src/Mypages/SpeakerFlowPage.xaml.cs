/*
 * A WPF page for up to four speaker output channels: it binds channel names, hides channels the
 * device does not have, renames channels, saves channel data to .sl files and loads it back, and
 * copies data between channels. Reads go through waitRequestData, which clears
 * QuanJu.ChOut_Copydata and waits for it to be filled; save and copy then read that shared field.
 * Writes go out as a setChOutput UDP send with a channel bit flag, or into demo data when
 * QuanJu.TestFalge is set. Paste uses QuanJu.SpeakerFlowCopydata, which only a successful copy
 * fills.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.FileTools;

using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Udp;
using 上位机控制程序1.ReceiveDatas;

namespace 上位机控制程序1.Mypages
{
    ///<summary> 扬声器通道设置界面 </summary>
    public partial class SpeakerFlowPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// The expected channel data length in bytes, reset in Page_Loaded from the version check;
        /// fetched and loaded buffers of any other length are rejected.
        /// </summary>
        int SpeakerSize = QuanJu.Speakerlenth_Fentetro;

        public SpeakerFlowPage()
        {
            InitializeComponent();
 
            // Setting the page as its own DataContext lets XAML bindings reach IsPastEnable.
            DataContext = this;
        }


        ///<summary> 界面初使化 </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //名称绑定
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("Name1");
            // The four labels are bound one-way to Name1 to Name4 of the shared QuanJu.OutNames
            // object, so their text comes from that object and is not set here.
            binding.Source = QuanJu.OutNames; 
            binding.Mode = System.Windows.Data.BindingMode.OneWay;
            tbA.SetBinding(TextBlock.TextProperty, binding);

            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding("Name2");
            binding2.Source = QuanJu.OutNames;
            binding2.Mode = System.Windows.Data.BindingMode.OneWay;
            tbB.SetBinding(TextBlock.TextProperty, binding2);

            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding("Name3");
            binding3.Source = QuanJu.OutNames;
            binding3.Mode = System.Windows.Data.BindingMode.OneWay;
            tbC.SetBinding(TextBlock.TextProperty, binding3);

            System.Windows.Data.Binding binding4 = new System.Windows.Data.Binding("Name4");
            binding4.Source = QuanJu.OutNames;
            binding4.Mode = System.Windows.Data.BindingMode.OneWay;
            tbD.SetBinding(TextBlock.TextProperty, binding4);

            // This picks the data length by the version check on 118, so the same page validates
            // either device layout.
            if (Uesr.ISVN(118))     SpeakerSize = QuanJu.Speakerlenth_Fentetro;
            else                    SpeakerSize = QuanJu.Speakerlenth_117;

            //是否禁用几个通道
            sp_ch2.Visibility = QuanJu.Basic1.OutTDNum > 1 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // A channel row shows only while OutTDNum is above its zero-based index; with OutTDNum
            // 2, channel 2 shows and channels 3 and 4 collapse. Channel 1 is never toggled here.
            sp_ch3.Visibility = QuanJu.Basic1.OutTDNum > 2 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            sp_ch4.Visibility = QuanJu.Basic1.OutTDNum > 3 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }


        #region 本地读写配置文件
        private void btSave_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;
            int index = 0;
            // The button name maps to a zero-based channel; a name not listed leaves index at 0.
            switch (_Button.Name)
            {
                case "btSave1": index = 0; break;
                case "btSave2": index = 1; break;
                case "btSave3": index = 2; break;
                case "btSave4": index = 3; break;
            }
            saveSpeakerData(index);
        }

        private void btLoad_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;
            int index = 0;
            switch (_Button.Name)
            {
                case "btLoad1": index = 0; break;
                case "btLoad2": index = 1; break;
                case "btLoad3": index = 2; break;
                case "btLoad4": index = 3; break;
            }

            loadSpeakerData(index);
        }
        #endregion


        #region 修改扬声器通道名
        private void btName_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;
            byte index = 0;
            switch (_Button.Name)
            {
                case "btName1": index = 0; break;
                case "btName2": index = 1; break;
                case "btName3": index = 2; break;
                case "btName4": index = 3; break;
            }

            string curValue = QuanJu.OutNames.getOutName(index);
            Clipboard.getCHOutput(index);
            MyWindows.Window_inputText _Window_inputText = new MyWindows.Window_inputText();
            string backValue = _Window_inputText.showTextMessage_null("", (string)this.FindResource("Enter_a_name"), curValue);

            // A null result or an unchanged name ends the method before anything is sent or saved.
            if (backValue == null || backValue == curValue) return;

            byte[] newvalue = System.Text.Encoding.Default.GetBytes(backValue);
            // The name is cut by one character at a time and re-encoded, because the limit is 16
            // encoded bytes, not 16 characters.
            if (newvalue.Length > 16)
            {
                do {
                    backValue = backValue.Remove(backValue.Length - 1);
                    newvalue = System.Text.Encoding.Default.GetBytes(backValue);
                }while (newvalue.Length > 16);
            }

            // The name is padded with zero bytes to exactly 16 bytes; a 10-byte name gets 6 zero
            // bytes.
            Udp.UDP.SendStruct(Struct_test.Gongneng.WriteDeviceName, (byte)index, Struct_test.in_out_flag.Output, UDP_tool.byteMerger(newvalue, new byte[16 - newvalue.Length]));

            // The local name changes only after the send, and SaveDeviceFNames then stores the
            // names.
            QuanJu.OutNames.setOutName(index, backValue);




            FalseSpeaker.SaveDeviceFNames();
        }
        #endregion

        #region 扬声器通道数据导出与导入

        /// <summary>
        /// 保存扬声器数据值
        /// </summary>
        private void saveSpeakerData(int index)
        {

            waitRequestData(index);
            // A null buffer means the fetch timed out; a wrong length means it does not match the
            // current layout. Either way nothing is saved.
            if (QuanJu.ChOut_Copydata == null || QuanJu.ChOut_Copydata.Length != SpeakerSize) return;


            //拷贝小封面
            byte[] buffer = UDP_tool.StructToBytes (new Speaker_data() { Brand = new byte[40], Family = new byte[40], Model = new byte[40], Ways = Clipboard.getBytes4Str(QuanJu.OutNames.getOutName(index), 50), Notes = new byte[80], TDNum = 1 });
            //拷贝主数据
            byte[] buffer_zhu = QuanJu.ChOut_Copydata;
            // The file layout is a Speaker_data header with the channel name in Ways, then the raw
            // channel data; loadSpeakerData expects that header to take 254 bytes.
            buffer = UDP_tool.byteMerger(buffer, buffer_zhu);

            Clipboard.Savedata_Stream(buffer, "sl", "(*.sl)|*.sl");
        }

        /// <summary>
        /// 读取扬声器数据值
        /// </summary>
        private void loadSpeakerData(int index)
        {
            byte[] buffer_full = Clipboard.Opendata_Stream("(*.sl)|*.sl");
            if (buffer_full == null || buffer_full.Length < SpeakerSize) return;

            // The file must be exactly 254 header bytes plus SpeakerSize, so the check on the line
            // above adds no extra cases.
            if (buffer_full.Length - 254 != SpeakerSize) return; //长度判断

            byte[] buffer = UDP_tool.byteCut(buffer_full, 254, SpeakerSize);

            if (!QuanJu.TestFalge)
            {
                // The flag is a one-bit channel mask: index 0 gives 1 and index 3 gives 8.
                int flag = (int)Math.Pow(2, index);
                Udp.UDP.SendStruct(Struct_test.Gongneng.setChOutput, Struct_test.Responsed.Default, 0, Struct_test.in_out_flag.Output, flag, buffer);
            }
            else{
                // In test mode the data goes into the demo store instead of the device.
                ReceiveDatas.RD_All.setDemoSpeakerData(buffer, index);
                FalseSpeaker.SaveDeviceFNames();
            }
        }
        #endregion
        #region 直接拷贝扬声器数据
        public bool IsPastEnable {
            get { return (bool)GetValue(IsPastEnableProperty); }
            set { SetValue(IsPastEnableProperty, value); }
        }

        /// <summary>
        /// A dependency property, so bindings see changes; it starts false, so pasting is off until
        /// a copy succeeds.
        /// </summary>
        public static readonly DependencyProperty IsPastEnableProperty = DependencyProperty.Register("IsPastEnable", typeof(bool), typeof(SpeakerFlowPage), new PropertyMetadata(false));
        #endregion

        /// <summary>
        /// 拷贝修改按钮
        /// </summary>       
        public void displayCopyPast()
        {
          btCopy1.Visibility= Visibility.Visible;
          btPast1.Visibility = Visibility.Visible;

          // Paste is enabled only if an earlier copy left data in the shared buffer.
          IsPastEnable = QuanJu.SpeakerFlowCopydata != null;
        }

        private void btCopy_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;
            byte index = 0;
            switch (_Button.Name)
            {
                case "btCopy1": index = 0; break;
                case "btCopy2": index = 1; break;
                case "btCopy3": index = 2; break;
                case "btCopy4": index = 3; break;
            }
            // The old buffer is cleared first, so a failed fetch leaves nothing to paste.
            QuanJu.SpeakerFlowCopydata = null;
            waitRequestData(index);
            IsPastEnable = QuanJu.ChOut_Copydata != null;
            if (IsPastEnable)
            {
                // The fetched bytes go into a separate array, so the paste buffer does not share
                // the array that the next fetch replaces.
                QuanJu.SpeakerFlowCopydata = new byte[QuanJu.ChOut_Copydata.Length];
                QuanJu.ChOut_Copydata.CopyTo(QuanJu.SpeakerFlowCopydata, 0);
                Udp.UDP_tool.showTip(Udp.TipIndex.copy, true);
            }
            else
            {
                Udp.UDP_tool.showTip(Udp.TipIndex.copy, false);
            }
        }

        private void btPast_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            // The page stays disabled until the end of the method, so no second click can start
            // while this one waits and sleeps.
            this.IsEnabled = false;

            int index = 0;
            switch (_Button.Name)
            {
                case "btPast1": index = 0; break;
                case "btPast2": index = 1; break;
                case "btPast3": index = 2; break;
                case "btPast4": index = 3; break;
            }
            bool isSucceed = true;
            if (!QuanJu.TestFalge)
            {
                int flag = (int)Math.Pow(2, index);
                // The success flag is reset before sending; isSucceed is whatever the flag holds
                // once waitSendSuccess(4) returns.
                Udp.UDP.isSendSuccess = false;
                Udp.UDP.SendStruct(Struct_test.Gongneng.setChOutput, Struct_test.Responsed.Default, 0, Struct_test.in_out_flag.Output, flag, QuanJu.SpeakerFlowCopydata);
                Udp.UDP_tool.waitSendSuccess(4);
                isSucceed = Udp.UDP.isSendSuccess;
            }
            else
            {
                ReceiveDatas.RD_All.setDemoSpeakerData(QuanJu.SpeakerFlowCopydata, index);
                FalseSpeaker.SaveDeviceFNames();
            }
            // The pauses before and after the tip keep the page disabled for about two seconds in
            // all.
            MainWindow.Sleep(1000);

            Udp.UDP_tool.showTip(Udp.TipIndex.paste, isSucceed);

            MainWindow.Sleep(1000);
            this.IsEnabled = true;
        }

        private void waitRequestData(int index)
        {
            // The page is disabled while waiting, so no other button can start a request.
            this.IsEnabled = false;
            QuanJu.ChOut_Copydata = null;
            if (!QuanJu.TestFalge)
            {
                // This asks the device for the full data of one channel (Responsed.Chout_all); the
                // reply is expected to fill ChOut_Copydata.
                Udp.UDP.SendStruct(Struct_test.Gongneng.setChOutput, Struct_test.Responsed.Chout_all, (byte)index, Struct_test.in_out_flag.Output, 0, null);
                int i = 0;
                // The loop checks every 20 ms, up to 200 times, which is about 4 seconds, and
                // stops early once ChOut_Copydata is non-null. On timeout the field stays null,
                // and callers treat that as failure.
                do
                {
                    MainWindow.Sleep(20);

                    ++i;
                    if (QuanJu.ChOut_Copydata != null)   break;

                } while (i<200);
            } else {
                // Test mode reads the demo data directly, so no wait is needed.
                QuanJu.ChOut_Copydata=DemoData.getAllChOut_bs(index);

            }
            this.IsEnabled = true;
        }

    }
}
