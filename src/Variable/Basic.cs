/*
 * Keeps the state of one DSP device and of the user interface as WPF dependency properties, so
 * controls can bind to it. Change callbacks turn some property changes into actions: they send a
 * packet to the device over UDP or through a Clipboard instance, swap resource dictionaries, reset
 * the connection window, or set related properties. A private isSend flag, cleared by the set…
 * helper methods and by the RunNum callback, lets code update a value without sending a packet.
 * Plain fields hold device facts such as channel counts and version numbers, and the class does
 * not read or change them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using 上位机控制程序1.Udp;
using static 上位机控制程序1.LinkFunction;
using static 上位机控制程序1.MainWindow;
using static 上位机控制程序1.QuanJu;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Because it derives from DependencyObject, an instance belongs to the thread that created it,
    /// so its properties must be read and written on that dispatcher's thread. WPF runs the static
    /// change callbacks below only when a value really changes, so setting a property to its
    /// current value sends nothing. Each callback picks its action by e.Property.Name, so a renamed
    /// registration string would silently skip its case.
    /// </summary>
    class Basic : DependencyObject
    {

        /// <summary>
        /// 波道延时 (边界状态)
        /// </summary>
        public const int BD_delaty = 50;

        /// <summary>
        /// 设备版本号
        /// </summary>
        public static string version = "1.1.8" + "." + "362231" + ((byte)18).ToString("X2");

        /// <summary>
        /// 产品型号
        /// </summary>
        public int Device_VN;

        /// <summary>
        /// 设备版本号
        /// </summary>
        public int DVN_Number;

        /// <summary>
        /// 界面支持的 VN 号
        /// </summary>
        public const int PC_VN = 118;

        /// <summary>
        /// 输出通道数量
        /// </summary>
        public int OutTDNum;

        /// <summary>
        /// 工作模式的数量
        /// </summary>
        public int ModeNumber;

        /// <summary>
        /// 输入通道数量
        /// </summary>
        public int InputTDNum;

        /// <summary>
        /// 当前设备信息
        /// </summary>
        public Device_Info BasicDevice;

        /// <summary>
        /// 流号
        /// </summary>
        public string FlowNum = "0";

        /// <summary>
        /// 组锁状态
        /// </summary>
        public bool IsGroupLock = true;

        #region 依赖属性

        /// <summary>
        /// 模式 0 单声道 1 立体声
        /// </summary>
        public static readonly DependencyProperty LineModeProperty =
               DependencyProperty.Register("LineMode", typeof(int), typeof(Basic), new PropertyMetadata(1));

        /// <summary>
        /// Default is 1. No change callback is registered, so changing it sends nothing to the
        /// device.
        /// </summary>
        public int LineMode
        {
            get => (int)GetValue(LineModeProperty);
            set => SetValue(LineModeProperty, value);
        }

        /// <summary>
        /// 通道
        /// </summary>
        public static readonly DependencyProperty TongDaoStringProperty =
               DependencyProperty.Register("TongDaoString", typeof(string), typeof(Basic), new PropertyMetadata(""));

        public string TongDaoString
        {
            get => (string)GetValue(TongDaoStringProperty);
            set => SetValue(TongDaoStringProperty, value);
        }

        /// <summary>
        /// 增益范围
        /// </summary>
        public static readonly DependencyProperty MaxGainProperty =
               DependencyProperty.Register("MaxGain", typeof(double), typeof(Basic), new PropertyMetadata(34.0));

        /// <summary>
        /// Defaults to 34.0 while MinGain defaults to 16.0. Nothing in this class keeps MinGain
        /// below MaxGain.
        /// </summary>
        public double MaxGain
        {
            get => (double)GetValue(MaxGainProperty);
            set => SetValue(MaxGainProperty, value);
        }

        /// <summary>
        /// 增益范围
        /// </summary>
        public static readonly DependencyProperty MinGainProperty =
               DependencyProperty.Register("MinGain", typeof(double), typeof(Basic), new PropertyMetadata(16.0));

        public double MinGain
        {
            get => (double)GetValue(MinGainProperty);
            set => SetValue(MinGainProperty, value);
        }

        /// <summary>
        /// A plain bound value with a default of 10.0 and no change callback, as are PowrState,
        /// MAX_T and FanPercent.
        /// </summary>
        public static readonly DependencyProperty PowrTProperty =
               DependencyProperty.Register("PowrT", typeof(double), typeof(Basic), new PropertyMetadata(10.0));

        public double PowrT
        {
            get => (double)GetValue(PowrTProperty);
            set => SetValue(PowrTProperty, value);
        }

        public static readonly DependencyProperty PowrStateProperty =
               DependencyProperty.Register("PowrState", typeof(double), typeof(Basic), new PropertyMetadata(0.0));

        public double PowrState
        {
            get => (double)GetValue(PowrStateProperty);
            set => SetValue(PowrStateProperty, value);
        }

        /// <summary>
        /// 最大温度
        /// </summary>
        public static readonly DependencyProperty MAX_TProperty =
               DependencyProperty.Register("MAX_T", typeof(double), typeof(Basic), new PropertyMetadata(10.0));

        public double MAX_T
        {
            get => (double)GetValue(MAX_TProperty);
            set => SetValue(MAX_TProperty, value);
        }

        /// <summary>
        /// 风扇速度
        /// </summary>
        public static readonly DependencyProperty FanPercentProperty =
               DependencyProperty.Register("FanPercent", typeof(double), typeof(Basic), new PropertyMetadata(10.0));

        public double FanPercent
        {
            get => (double)GetValue(FanPercentProperty);
            set => SetValue(FanPercentProperty, value);
        }

        /// <summary>
        /// 设备名
        /// </summary>
        public static readonly DependencyProperty DeviceNameProperty =
               DependencyProperty.Register("DeviceName", typeof(string), typeof(Basic), new PropertyMetadata("DSP", StringPropertyChanged));

        public string DeviceName
        {
            get => (string)GetValue(DeviceNameProperty);
            set => SetValue(DeviceNameProperty, value);
        }

        /// <summary>
        /// 设备型号
        /// </summary>
        public static readonly DependencyProperty ModelProperty =
               DependencyProperty.Register("Model", typeof(string), typeof(Basic), new PropertyMetadata("TDSP_LiteA_LM", StringPropertyChanged));

        public string Model
        {
            get => (string)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        /// <summary>
        /// IP
        /// </summary>
        public static readonly DependencyProperty IPStringProperty =
               DependencyProperty.Register("IPString", typeof(string), typeof(Basic), new PropertyMetadata("", StringPropertyChanged));

        public string IPString
        {
            get => (string)GetValue(IPStringProperty);
            set => SetValue(IPStringProperty, value);
        }

        /// <summary>
        /// 设备连接状态
        /// </summary>
        public static readonly DependencyProperty ConnectionStateProperty =
               DependencyProperty.Register("ConnectionState", typeof(bool), typeof(Basic), new PropertyMetadata(true, BoolPropertyChanged));

        /// <summary>
        /// The default is true, so the callback first acts when the value turns false. Setting it
        /// back to true runs the callback but does nothing.
        /// </summary>
        public bool ConnectionState
        {
            get => (bool)GetValue(ConnectionStateProperty);
            set => SetValue(ConnectionStateProperty, value);
        }

        /// <summary>
        /// 系统状态
        /// </summary>
        public static readonly DependencyProperty RunStateProperty =
               DependencyProperty.Register("RunState", typeof(bool), typeof(Basic), new PropertyMetadata(false, BoolPropertyChanged));

        /// <summary>
        /// Besides direct sets, the RunNum callback writes this with isSend cleared, so a state
        /// taken from RunNum is not sent back as a standby packet.
        /// </summary>
        public bool RunState
        {
            get => (bool)GetValue(RunStateProperty);
            set => SetValue(RunStateProperty, value);
        }

        public static readonly DependencyProperty IsBanRunStateProperty =
               DependencyProperty.Register("IsBanRunState", typeof(bool), typeof(Basic), new PropertyMetadata(false));

        /// <summary>
        /// The RunNum callback sets this to true exactly when RunNum is 2. No callback is
        /// registered for it.
        /// </summary>
        public bool IsBanRunState
        {
            get => (bool)GetValue(IsBanRunStateProperty);
            set => SetValue(IsBanRunStateProperty, value);
        }

        /// <summary>
        /// 运行状态
        /// </summary>
        public static readonly DependencyProperty RunNumProperty =
               DependencyProperty.Register("RunNum", typeof(int), typeof(Basic), new PropertyMetadata(0, intPropertyChanged));

        /// <summary>
        /// Raw run value. Its callback derives RunState and IsBanRunState from it.
        /// </summary>
        public int RunNum
        {
            get => (int)GetValue(RunNumProperty);
            set => SetValue(RunNumProperty, value);
        }

        /// <summary>
        /// 自动待机
        /// </summary>
        public static readonly DependencyProperty AutoStandbyProperty =
               DependencyProperty.Register("AutoStandby", typeof(bool), typeof(Basic), new PropertyMetadata(false, BoolPropertyChanged));

        public bool AutoStandby
        {
            get => (bool)GetValue(AutoStandbyProperty);
            set => SetValue(AutoStandbyProperty, value);
        }

        /// <summary>
        /// 自动待机
        /// </summary>
        public static readonly DependencyProperty AutoStandbyTimeProperty =
               DependencyProperty.Register("AutoStandbyTime", typeof(int), typeof(Basic), new PropertyMetadata(0, intPropertyChanged));

        public int AutoStandbyTime
        {
            get => (int)GetValue(AutoStandbyTimeProperty);
            set => SetValue(AutoStandbyTimeProperty, value);
        }

        /// <summary>
        /// 自动待机
        /// </summary>
        public static readonly DependencyProperty AutoStandbyGateProperty =
               DependencyProperty.Register("AutoStandbyGate", typeof(int), typeof(Basic), new PropertyMetadata(-80, intPropertyChanged));

        /// <summary>
        /// Default is -80. Because the callback casts the int to byte, a negative threshold is sent
        /// as its low byte.
        /// </summary>
        public int AutoStandbyGate
        {
            get => (int)GetValue(AutoStandbyGateProperty);
            set => SetValue(AutoStandbyGateProperty, value);
        }

        /// <summary>
        /// 旋转锁
        /// </summary>
        public static readonly DependencyProperty RotaryLockProperty =
               DependencyProperty.Register("RotaryLock", typeof(bool), typeof(Basic), new PropertyMetadata(false, BoolPropertyChanged));

        public bool RotaryLock
        {
            get => (bool)GetValue(RotaryLockProperty);
            set => SetValue(RotaryLockProperty, value);
        }

        /// <summary>
        /// 上电待机
        /// </summary>
        public static readonly DependencyProperty StartupStandbyProperty =
               DependencyProperty.Register("StartupStandby", typeof(bool), typeof(Basic), new PropertyMetadata(false, BoolPropertyChanged));

        public bool StartupStandby
        {
            get => (bool)GetValue(StartupStandbyProperty);
            set => SetValue(StartupStandbyProperty, value);
        }

        /// <summary>
        /// 触点待机
        /// </summary>
        public static readonly DependencyProperty TriggerStandbyProperty =
               DependencyProperty.Register("TriggerStandby", typeof(int), typeof(Basic), new PropertyMetadata(0, intPropertyChanged));

        public int TriggerStandby
        {
            get => (int)GetValue(TriggerStandbyProperty);
            set => SetValue(TriggerStandbyProperty, value);
        }

        /// <summary>
        /// 是否刷新中
        /// </summary>
        public static readonly DependencyProperty IsRefreshProperty =
               DependencyProperty.Register("IsRefresh", typeof(bool), typeof(Basic), new PropertyMetadata(false));

        /// <summary>
        /// No callback is registered for this flag or for isTestModle. They only carry state for
        /// bindings.
        /// </summary>
        public bool IsRefresh
        {
            get => (bool)GetValue(IsRefreshProperty);
            set => SetValue(IsRefreshProperty, value);
        }

        public static readonly DependencyProperty isTestModleProperty =
               DependencyProperty.Register("isTestModle", typeof(bool), typeof(Basic), new PropertyMetadata(false));

        public bool isTestModle
        {
            get => (bool)GetValue(isTestModleProperty);
            set => SetValue(isTestModleProperty, value);
        }

        /// <summary>
        /// 用户界面 工作语言
        /// </summary>
        public static readonly DependencyProperty LanguageProperty =
               DependencyProperty.Register("Language", typeof(int), typeof(Basic), new PropertyMetadata(0, intPropertyChanged));

        /// <summary>
        /// The integer picks the resource file name. See the Language case in intPropertyChanged.
        /// </summary>
        public int Language
        {
            get => (int)GetValue(LanguageProperty);
            set => SetValue(LanguageProperty, value);
        }

        /// <summary>
        /// 用户界面 工作主题
        /// </summary>
        public static readonly DependencyProperty ThemeProperty =
               DependencyProperty.Register("Theme", typeof(int), typeof(Basic), new PropertyMetadata(0, intPropertyChanged));

        public int Theme
        {
            get => (int)GetValue(ThemeProperty);
            set => SetValue(ThemeProperty, value);
        }

        /// <summary>
        /// 用户界面 主页Q类型
        /// </summary>
        public static readonly DependencyProperty QTypeProperty =
               DependencyProperty.Register("QType", typeof(int), typeof(Basic), new PropertyMetadata(0, intPropertyChanged));

        public int QType
        {
            get => (int)GetValue(QTypeProperty);
            set => SetValue(QTypeProperty, value);
        }

        /// <summary>
        /// 场景模式名称
        /// </summary>
        public static readonly DependencyProperty ScenarioModeNameProperty =
               DependencyProperty.Register("ScenarioModeName", typeof(string), typeof(Basic), new PropertyMetadata("---", StringPropertyChanged));

        public string ScenarioModeName
        {
            get => (string)GetValue(ScenarioModeNameProperty);
            set => SetValue(ScenarioModeNameProperty, value);
        }

        /// <summary>
        /// 混音模式
        /// </summary>
        public enum Ch1To2Nums : byte
        {
            /// <summary>
            /// Implicit byte values: input = 0, out_H = 1, out_L = 2.
            /// </summary>
            input,
            out_H,
            out_L,
        }

        /// <summary>
        /// 混音模式
        /// </summary>
        public enum Ch1To3Nums : byte
        {
            /// <summary>
            /// Implicit byte values: input = 0, out_H = 1, out_A = 2, out_L = 3.
            /// </summary>
            input,
            out_H,
            out_A,
            out_L,
        }

        /// <summary>
        /// 背景音乐模式
        /// </summary>
        public static readonly DependencyProperty MonoModeProperty =
               DependencyProperty.Register("MonoMode", typeof(byte), typeof(Basic), new PropertyMetadata((byte)0, BytePropertyChanged));

        public byte MonoMode
        {
            get => (byte)GetValue(MonoModeProperty);
            set => SetValue(MonoModeProperty, value);
        }

        /// <summary>
        /// 灵敏度
        /// </summary>
        public static readonly DependencyProperty SEN_TYPEProperty =
                DependencyProperty.Register("SEN_TYPE", typeof(int), typeof(Basic), new PropertyMetadata(0));

        public int SEN_TYPE
        {
            get => (int)GetValue(SEN_TYPEProperty);
            set => SetValue(SEN_TYPEProperty, value);
        }

        /// <summary>
        /// 设置自动待机的值
        /// </summary>
        /// <param name="b"></param>
        public void setAutoStandby(bool b)
        {
            // While isSend is false, the AutoStandby case of BoolPropertyChanged does not send.
            // The property still changes, so bindings update without a packet going out.
            isSend = false;
            AutoStandby = b;
            // Restored at once, so later changes from the UI send again. If the value was
            // unchanged, no callback ran at all.
            isSend = true;
        }

        /// <summary>
        /// Shared by all the set… helpers and by the RunNum callback. Callbacks for RunState,
        /// AutoStandby, StartupStandby, AutoStandbyTime, AutoStandbyGate, TriggerStandby and FM_Hz
        /// check it before sending. The RotaryLock and MonoMode cases do not check it.
        /// </summary>
        private bool isSend = true;

        /// <summary>
        /// 设置自动待机时间的值
        /// </summary>
        /// <param name="b"></param>
        public void setAutoStandbyTime(byte b)
        {
            isSend = false;
            AutoStandbyTime = b;
            isSend = true;
        }

        /// <summary>
        /// 设置自动待机阈值的值
        /// </summary>
        /// <param name="b"></param>
        public void setAutoStandbyGate(sbyte b)
        {
            isSend = false;
            // The sbyte widens to int with its sign kept. For example, -80 stays -80 here and
            // becomes 176 only when the callback casts it to byte.
            AutoStandbyGate = b;
            isSend = true;
        }

        /// <summary>
        /// 设置触点待机的值
        /// </summary>
        /// <param name="b"></param>
        public void setTriggerStandby(byte b)
        {
            isSend = false;
            TriggerStandby = b;
            isSend = true;
        }

        /// <summary>
        /// FM频率
        /// </summary>
        public static readonly DependencyProperty FM_HzProperty =
                DependencyProperty.Register("FM_Hz", typeof(double), typeof(Basic), new PropertyMetadata(87.0, FM_HzPropertyChanged));

        public double FM_Hz
        {
            get => (double)GetValue(FM_HzProperty);
            set => SetValue(FM_HzProperty, value);
        }

        /// <summary>
        /// 依赖值发生变化
        /// </summary>
        /// <param name="obj">调用对象</param>
        /// <param name="e">事件调用参数</param>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A new Clipboard object is made on every call, even though only the RunState and
            // RotaryLock cases use it.
            Clipboard clipboard = new Clipboard();

            bool isTrue = (bool)e.NewValue;

            // Maps the new bool to the byte the packets carry: true becomes 1 and false becomes 0.
            // AutoStandby does not use this mapping.
            byte sendValue = 0;
            if (isTrue) sendValue = 1;

            switch (e.Property.Name)
            {
                case "RunState":
                    // Skips sending when RunNum or another caller changed RunState with isSend
                    // cleared.
                    if (!(obj as Basic).isSend) break;
                    Struct_test.Standby_data standby_Data = new Struct_test.Standby_data();
                    standby_Data.Standby = sendValue;
                    // Sent through the Clipboard object with the Response flag, carrying 1 for
                    // true and 0 for false.
                    clipboard.SendStruct(Struct_test.Gongneng.STANDBY, Struct_test.Responsed.Response, 0, 0, standby_Data);
                    break;
                case "ConnectionState":
                    // Acts only when the connection was lost while TestFalge is false and the
                    // window held in cw exists and is visible. Otherwise a lost connection changes
                    // only the property.
                    if (isTrue == false && TestFalge == false && cw != null && cw.IsVisible)
                    {
                        // BeginInvoke queues the work on the UI thread and returns at once. The
                        // window reset therefore runs after this callback ends, in the order
                        // written.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            UDP.isRefresh = false;
                            UDP.refrash(); // 接受广播包
                            TipMessage(1, "connection failed");
                            Clear_Link();
                            cw.tabcontrol.SelectedIndex = 0;
                            // The short pause comes after the first tab is selected and before the
                            // window is closed.
                            Sleep(20);
                            cw.Close();
                        }));
                    }

                    break;
                case "RotaryLock":

                    Struct_test.Rotary_encoder_to_lock rotary_Encoder_To_Lock = new Struct_test.Rotary_encoder_to_lock();
                    rotary_Encoder_To_Lock.Rotary_lock = sendValue;
                    // Not gated by isSend, so every change of RotaryLock, from any caller, sends a
                    // packet with the NOT_Response flag.
                    clipboard.SendStruct(Struct_test.Gongneng.ROTARY_LOCK, Struct_test.Responsed.NOT_Response, 0, 0, rotary_Encoder_To_Lock);

                    break;
                case "AutoStandby":
                    if (!(obj as Basic).isSend) break;
                    // Sends the opposite of the other bool cases. True goes out as 0 and false as
                    // 1.
                    UDP.SendStruct(Struct_test.Gongneng.AUTO_STANDBY_Q, 0, isTrue ? (byte)0 : (byte)1);
                    break;
                case "StartupStandby":
                    if (!(obj as Basic).isSend) break;
                    // Unlike AutoStandby, this maps true to 1 and false to 0.
                    UDP.SendStruct(Struct_test.Gongneng.BOOT_STANDBY, 0, isTrue ? (byte)1: (byte)0);
                    break;

            }
        }

        /// <summary>
        ///  美化项值
        /// </summary>
        /// <param name="obj">调用对象</param>
        /// <param name="e">事件调用参数</param>
        private static void StringPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            string value = (string)e.NewValue;

            switch (e.Property.Name)
            {
                // These names reach the switch but have no action, so changes are only stored.
                case "DeviceName":
                case "Model":


                    break;
                case "ScenarioModeName":

                    // Catches null, the literal text "Null" or "null", and the empty string.
                    if (value == null || value.Equals("Null") || value.Equals("null") || value.Equals(""))
                    {
                        // SetCurrentValue runs this callback again with "---". That value matches
                        // no test, so the second pass does nothing. It also keeps any binding on
                        // the property.
                        obj.SetCurrentValue(ScenarioModeNameProperty, "---");
                    }
                    break;
            }
        }

        /// <summary>
        /// 依赖值发生变化
        /// </summary>
        /// <param name="obj">调用对象</param>
        /// <param name="e">事件调用参数</param>
        private static void intPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            int intData = (int)e.NewValue;

            // A new dictionary is built on every call, but only the Language and Theme cases use
            // it.
            ResourceDictionary resourceDictionary = new ResourceDictionary();

            switch (e.Property.Name)
            {
#region 工作主题与语言

                case "Language": // 工作语言

                    // For example, Language = 1 loads "Resources/Dictionary_font1.xaml" relative
                    // to the application. A value with no matching file raises an error when
                    // Source is set.
                    resourceDictionary.Source = new Uri("Resources/Dictionary_font" + intData + ".xaml", UriKind.Relative);
                    // Replaces the entry at index 0, so the application must already hold at least
                    // one merged dictionary. Theme replaces index 1 in the same way, so it needs
                    // two.
                    Application.Current.Resources.MergedDictionaries[0] = resourceDictionary;
                    break;
                case "Theme": // 工作主题

                    resourceDictionary.Source = new Uri("Resources/Dictionary_color" + intData + ".xaml", UriKind.Relative);
                    Application.Current.Resources.MergedDictionaries[1] = resourceDictionary;
                    break;   
                            
#endregion

                case "RunNum":
                    // Clears isSend so the RunState change below sends no standby packet.
                    Basic basic = obj as Basic;
                    basic.isSend = false;

                    // Worked values: 0 gives false, 1 and 2 give true, and 3 or more gives false.
                    // Negative values give true because they are neither above 2 nor 0.
                    if (intData > 2) basic.RunState = false;
                    else basic.RunState = intData != 0;

                    // True only for 2, so RunNum 2 shows as running and banned at the same time.
                    basic.IsBanRunState = intData == 2;
                    basic.isSend = true;
                    break;
                case "AutoStandbyTime":
                    if (!(obj as Basic).isSend) break;
                    // The int is cut to its low byte, so a time above 255 wraps. For example, 300
                    // is sent as 44.
                    UDP.SendStruct(Struct_test.Gongneng.AUTO_STANDBY_T, 0, (byte)intData);

                    break;
                case "AutoStandbyGate":
                    if (!(obj as Basic).isSend) break;
                    // Negative thresholds wrap in the byte cast: -80 is sent as 176 and -1 as 255.
                    UDP.SendStruct(Struct_test.Gongneng.AUTO_STANDBY_G, 0, (byte)intData);

                    break;
                case "TriggerStandby":
                    if (!(obj as Basic).isSend) break;
                    // Takes an extra argument of 4 before the value, unlike the other standby
                    // packets.
                    UDP.SendStruct(Struct_test.Gongneng.TRIGGE_ISTANDBY, 0, 4, (byte)intData);

                    break;

            }
        }

        /// <summary>
        /// 依赖值发生变化
        /// </summary>
        /// <param name="obj">调用对象</param>
        /// <param name="e">事件调用参数</param>
        private static void BytePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            byte value = (byte)e.NewValue;

            switch (e.Property.Name)
            {
                case "MonoMode":
                    // Sends every MonoMode change with the READ flag. It does not check isSend,
                    // and the class has no helper that sets MonoMode quietly.
                    UDP.SendStruct(Struct_test.Gongneng.MONO_MAIN, 0, Struct_test.in_out_flag.READ, 0, value);
                    break;

            }
        }

        /// <summary>
        /// 设置FM频率
        /// </summary>
        /// <param name="hz"></param>
        public void setFM_Hz(float hz)
        {
            // The float widens to double when stored, so a value like 98.1f is stored as a nearby
            // double. The callback rounds it when it sends.
            isSend = false;
            FM_Hz = hz;
            isSend = true;
        }

        /// <summary>
        /// FM频率
        /// </summary>
        /// <param name="obj">调用对象</param>
        /// <param name="e">事件调用参数</param>
        private static void FM_HzPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Returns early for changes made through setFM_Hz.
            if (!(obj as Basic).isSend) return;

            // Rounds to one decimal place before narrowing to float. For example, 98.37 is sent as
            // 98.4. Math.Round's default rounds exact halves to even, so 98.25 becomes 98.2.
            float value = (float)Math.Round((double)e.NewValue,1);

            // Sent with the READ flag, like MonoMode.
            UDP.SendStruct(Struct_test.Gongneng.FM_HZ, 0, Struct_test.in_out_flag.READ, 0, value);
        }

        #endregion

    }
}
