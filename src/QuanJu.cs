/*
 * Holds the program's shared state as statics: the open device, eight input and eight output
 * channel models, link masks, name tables, EQ windows with their filter lists, copy buffers, sync
 * snapshots and flags. LinkArray, the name tables, the filter lists and the TCP server stay null
 * until InitData runs, and the EQ windows stay null until InitEQData runs. setBasicDevice loads a
 * device row into Basic1 when a device opens, and RD_44_IAG refills the channel models and filter
 * lists from each sync. A QuanJu instance exposes the same objects as properties for XAML
 * bindings.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// The state of the device that is open and the windows that edit it. Basic1 and the channel
    /// models are made when the class is first used, InitData (program start) makes the other data
    /// and InitEQData (project load, UI thread) the EQ windows; each is made once, so the instance
    /// members that views bind to always give the same objects as the statics.
    /// </summary>
    class QuanJu
    {
        #region 设备与通道
        /// <summary>
        /// 当前设备
        /// </summary>
        public static Basic Basic1 = new Basic();

        /// <summary>
        /// The input models are built with 1 to 8, while LinkArray, the EQ_Math arrays and the
        /// channel loops count from 0, so CH1 pairs with index 0.
        /// </summary>
        public static Channels CH1 = new Channels(1);
        public static Channels CH2 = new Channels(2);
        public static Channels CH3 = new Channels(3);
        public static Channels CH4 = new Channels(4);
        public static Channels CH5 = new Channels(5);
        public static Channels CH6 = new Channels(6);
        public static Channels CH7 = new Channels(7);
        public static Channels CH8 = new Channels(8);

        /// <summary>
        /// The output models follow the same numbering, so CH_out1 pairs with index 0.
        /// </summary>
        public static Channels_out CH_out1 = new Channels_out(1);
        public static Channels_out CH_out2 = new Channels_out(2);
        public static Channels_out CH_out3 = new Channels_out(3);
        public static Channels_out CH_out4 = new Channels_out(4);
        public static Channels_out CH_out5 = new Channels_out(5);
        public static Channels_out CH_out6 = new Channels_out(6);
        public static Channels_out CH_out7 = new Channels_out(7);
        public static Channels_out CH_out8 = new Channels_out(8);

        /// <summary>
        /// There is one DEQ_CH per channel, created when the class is first used, like the channel
        /// models.
        /// </summary>
        public static DEQ_CH CH1_DEQ = new DEQ_CH();
        public static DEQ_CH CH2_DEQ = new DEQ_CH();
        public static DEQ_CH CH3_DEQ = new DEQ_CH();
        public static DEQ_CH CH4_DEQ = new DEQ_CH();
        public static DEQ_CH CH5_DEQ = new DEQ_CH();
        public static DEQ_CH CH6_DEQ = new DEQ_CH();
        public static DEQ_CH CH7_DEQ = new DEQ_CH();
        public static DEQ_CH CH8_DEQ = new DEQ_CH();

        /// <summary>
        /// 旧1分2机型的单一通道数据
        /// </summary>
        public static Channels_1To2 CH1To2s;

        /// <summary>
        /// T430 机型的数据
        /// </summary>
        public static Channels_400_100 CH400_100s;

        public static SourceNames SourceNames;
        public static OutNames OutNames;
        public static SaveNames SaveNames;

        /// <summary>
        /// 通道联动，下标为通道
        /// </summary>
        public static Lingks[] LinkArray;

        public static SerialNumber_Table SNumber_table;
        public static RTA_Data rtaData;
        public static receive_Info ReInfo;

        /// <summary>
        /// 按权限的界面开关，绑定源（由 FileTools.MyRankS 填写）
        /// </summary>
        public static object MyRankS;

        /// <summary>
        /// 有 TCP 客户端连接时，部分命令要求设备回复
        /// </summary>
        public static VALLALOR_TCPserver VALLALOR_tcpSever;
        /// <summary>
        /// dic_clients reads through VALLALOR_tcpSever, so it throws NullReferenceException until
        /// InitData has created the server.
        /// </summary>
        public static Dictionary<string, TcpClient> dic_clients
        {
            get { return VALLALOR_tcpSever.dic_clients; }
        }
        #endregion

        #region EQ 窗口与数据
        public static EQWindow44 inputWindow;
        public static EQWindow44 outputWindow_YW;
        public static CH_OEQWindow outputWindow;
        public static OutEQ10Window outputWindow10;
        public static F400_100.EQWindow_LND EQW_LND;
        public static Page.Page_Input_Tongdao_one allInput_tongdao_one;
        public static Page.Output_Tongdao_HL Output_tongdao;
        public static EQ_Math EqMath_H;
        public static EQ_Math EqMath_L;
        public static EQ_Math[] All_eq_math_input;
        public static EQ_Math[] All_eq_math_output;

        /// <summary>
        /// Each four-channel sync clears these lists and refills them in channel order, so entry i
        /// holds channel i's filters.
        /// </summary>
        public static List<Struct_test.input_filter_data> input_Data;
        public static List<Struct_test.out_filter_data> output_Data;
        public static List<Struct_test.input_filter_data> output10_Data;
        #endregion

        #region 复制粘贴
        /// <summary>
        /// Each copy buffer holds a single value of its kind, so copying the same kind again
        /// replaces the earlier value.
        /// </summary>
        public static Struct_test.input_filter_data inEQ_Copydata;
        public static Struct_test.out_filter_data outEQ_Copydata;
        public static Struct_test.Dynamics_Processors_filter_compressor DEQ_Copydata;
        public static Struct_test.peak_Limiter_data Peak_Copydata;
        public static Struct_test.RMS_Limiter_data RMS_Copydata;
        public static Struct_test.Syncdata_ch synch_Copydata;
        public static byte[] synch_Copydata_bs;
        public static byte[] ChOut_Copydata;
        public static byte[] SpeakerFlowCopydata;
        public static byte[] Limiter_ConpyData;
        public static int Mute_CopyData;
        public static int Vol_CopyData;
        public static float[] Copy_FIR;
        public static string Copy_FIRName;
        public static byte[] Copy_FIR_bs;
        #endregion

        #region 同步数据
        /// <summary>
        /// 打开设备后收到的第一份同步数据；关闭时用来还原设备
        /// </summary>
        public static byte[] Initial_Sync;

        /// <summary>
        /// 关闭时重新读取的同步数据
        /// </summary>
        public static byte[] Last_Sync;

        public static List<byte> BsTongbu;
        public static byte[] IOS_Data;
        public static int IOS_Step;
        public static double IOS_MaxStep;
        #endregion

        #region 标志
        /// <summary>
        /// 演示模式（无设备）
        /// </summary>
        public static bool TestFalge = false;
        public static bool IsRD_SynData;
        public static bool is_LoadedData;
        public static bool is_OnReset;
        public static int onlyone_flag;
        public static int onlyone_flag2;
        public static int Boost_flag;
        public static int Q_flag;
        public static int This_TONGDAO;
        public static int This_DUAN;
        public static int TongDaoNum;
        #endregion

        #region 扬声器数据长度
        /// <summary>
        /// Marshal.SizeOf returns the unmanaged size of the struct layout, which is the byte length
        /// of the marshalled record, and it is recomputed on every get.
        /// </summary>
        public static int Speakerlenth_117
        {
            get { return Marshal.SizeOf(typeof(SpeakerData_117)); }
        }

        public static int Speakerlenth_116
        {
            get { return Marshal.SizeOf(typeof(SpeakerData_116)); }
        }

        /// <summary>
        /// 115 的记录比 116 少 32 字节名称和 4 字节负载门限
        /// </summary>
        public static int Speakerlenth_115
        {
            // This length is derived from Speakerlenth_116, so any change to SpeakerData_116 moves
            // it as well.
            get { return Speakerlenth_116 - 36; }
        }

        /// <summary>
        /// 117 的记录后接 105 字节 DEQ 数据
        /// </summary>
        public static int Speakerlenth_Fentetro
        {
            get { return Speakerlenth_117 + 105; }
        }

        public static int Speakerlenth_Ixratra
        {
            get { return Marshal.SizeOf(typeof(Synch_Ixratra117)); }
        }

        public static int Speakerlenth_GALVEMEX
        {
            get { return Marshal.SizeOf(typeof(Synch_GALVEMEX)); }
        }
        #endregion

        #region 绑定用实例成员
        /// <summary>
        /// Each getter reads its static on every call, so a binding gets whatever object the static
        /// holds when the binding evaluates.
        /// </summary>
        public Basic Basic { get { return Basic1; } }
        public Channels ch1 { get { return CH1; } }
        public Channels ch2 { get { return CH2; } }
        public Channels ch3 { get { return CH3; } }
        public Channels ch4 { get { return CH4; } }
        public Channels_out ch_out1 { get { return CH_out1; } }
        public Channels_out ch_out2 { get { return CH_out2; } }
        public Channels_out ch_out3 { get { return CH_out3; } }
        public Channels_out ch_out4 { get { return CH_out4; } }
        /// <summary>
        /// link1 to link8 map to LinkArray[0] to [7], and they throw until InitData has filled the
        /// array.
        /// </summary>
        public Lingks link1 { get { return LinkArray[0]; } }
        public Lingks link2 { get { return LinkArray[1]; } }
        public Lingks link3 { get { return LinkArray[2]; } }
        public Lingks link4 { get { return LinkArray[3]; } }
        public Lingks link5 { get { return LinkArray[4]; } }
        public Lingks link6 { get { return LinkArray[5]; } }
        public Lingks link7 { get { return LinkArray[6]; } }
        public Lingks link8 { get { return LinkArray[7]; } }
        public SourceNames sourceNames { get { return SourceNames; } }
        public OutNames outNames { get { return OutNames; } }
        public SaveNames saveNames { get { return SaveNames; } }
        public object myRankS { get { return MyRankS; } }
        #endregion

        #region 方法
        /// <summary>
        /// 程序启动时建立其余的全局数据：名称表、通道联动、同步与 EQ 数据表等。
        /// Basic1 和各通道在类加载时已建立，因为控制窗口和配置读取在此之前就用到它们。
        /// </summary>
        public static void InitData()
        {
            CH1To2s = new Channels_1To2();
            CH400_100s = new Channels_400_100();
            SourceNames = new SourceNames();
            OutNames = new OutNames();
            SaveNames = new SaveNames();
            // Every index from 0 to 7 gets its own Lingks instance, so none of the link getters
            // returns null once this has run.
            LinkArray = new Lingks[8];
            for (int i = 0; i < LinkArray.Length; i++)
            {
                LinkArray[i] = new Lingks();
            }
            SNumber_table = new SerialNumber_Table();
            rtaData = new RTA_Data();
            ReInfo = new receive_Info();
            VALLALOR_tcpSever = new VALLALOR_TCPserver();

            input_Data = new List<Struct_test.input_filter_data>();
            output_Data = new List<Struct_test.out_filter_data>();
            output10_Data = new List<Struct_test.input_filter_data>();
            BsTongbu = new List<byte>();
        }

        /// <summary>
        /// 项目加载时在界面线程上建立 EQ 窗口和 EQ 数据
        /// </summary>
        public static void InitEQData()
        {
            inputWindow = new EQWindow44();
            outputWindow_YW = new EQWindow44();
            // Both of these windows are EQWindow44; the second one is given isInput false, and the
            // first keeps its default.
            outputWindow_YW.isInput = false;
            outputWindow = new CH_OEQWindow();
            outputWindow10 = new OutEQ10Window();
            EQW_LND = new F400_100.EQWindow_LND();
            allInput_tongdao_one = new Page.Page_Input_Tongdao_one();
            Output_tongdao = new Page.Output_Tongdao_HL();
            EqMath_H = new EQ_Math(7);
            EqMath_L = new EQ_Math(7);
            // There is one EQ_Math per channel index 0 to 7 for inputs and one for outputs, each
            // built with 10. The separate H and L instances are built with 7.
            All_eq_math_input = new EQ_Math[8];
            All_eq_math_output = new EQ_Math[8];
            for (int i = 0; i < 8; i++)
            {
                All_eq_math_input[i] = new EQ_Math(10);
                All_eq_math_output[i] = new EQ_Math(10);
            }
        }

        /// <summary>
        /// 打开设备：把设备列表的一行写入 Basic1，并清空上次的同步数据
        /// </summary>
        public static void setBasicDevice(Device_Info di)
        {
            // Basic1 itself is never replaced; only its fields are overwritten, so bindings that
            // hold Basic1 keep pointing at the current device.
            Basic1.BasicDevice = di;
            Basic1.FlowNum = di.FlowNum;
            Basic1.Model = di.Model;
            Basic1.DeviceName = di.AutoName;
            Basic1.IPString = di.IP;
            Basic1.InputTDNum = di.InputTD;
            Basic1.OutTDNum = di.OutputTD;
            Basic1.ModeNumber = di.ModeNumber;
            Basic1.TongDaoString = di.TDString;
            Basic1.LineMode = di.Line_mode;
            Basic1.MaxGain = di.MaxGain;
            Basic1.Device_VN = di.V_num;
            Basic1.DVN_Number = di.V_Tag;
            // 虚拟设备没有硬件，和在线设备一样打开
            Basic1.ConnectionState = di.Online || Uesr.IsVirtualDevice();
            // The sync snapshots are reset so that no sync data from the previously opened device
            // stays attached to the new one.
            Initial_Sync = null;
            Last_Sync = null;
        }

        /// <summary>
        /// 输入电平与信号状态回到默认值
        /// </summary>
        public static void ResetInputState()
        {
            foreach (Channels ch in new Channels[] { CH1, CH2, CH3, CH4, CH5, CH6, CH7, CH8 })
            {
                // ClearValue removes the local value, so each property falls back to its
                // registered default, or to a style value, rather than to a number chosen here.
                ch.ClearValue(Channels.SignalValueProperty);
                ch.ClearValue(Channels.SignalStateProperty);
            }
        }

        /// <summary>
        /// 输入编组音量清零
        /// </summary>
        public static void ResetInputGroupVol()
        {
            foreach (Channels ch in new Channels[] { CH1, CH2, CH3, CH4, CH5, CH6, CH7, CH8 })
            {
                // All eight models are reset, whatever InputTDNum the open device has.
                ch.VolumeGroup = 0;
            }
        }
        #endregion
    }
}
