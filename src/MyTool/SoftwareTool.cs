/*
 * Holds the switches and rules that vary by software build and device, as static fields and
 * methods that other code queries. Most answers are constants here. The data-file flag checks come
 * from Uesr, and AmendBridge_VN120 writes the bridge state into the QuanJu output channel models.
 */
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// 按软件版本（Uesr的用户ID）和设备决定的功能开关与规则
    /// </summary>
    public static class SoftwareTool
    {
        /// <summary>
        /// 发送后不等设备应答
        /// </summary>
        public static bool IsNoACK10 = false;

        /// <summary>
        /// DEQ页是否显示RTA
        /// </summary>
        public static bool IsShowRTA = false;

        /// <summary>
        /// 本次运行中用密码解锁的子级别（0未解锁）
        /// </summary>
        public static int SubRank = 0;

        /// <summary>
        /// 软件模式：0可切换权限，1固定普通级，2固定工程级（本软件版本不固定）
        /// </summary>
        public static int getSoftwareMode()
        {
            // Always 0 here, so permission switching stays available.
            return 0;
        }

        /// <summary>
        /// 设备是否可用"查找"（让设备指示灯闪烁）：在线的网络设备
        /// </summary>
        public static bool IsHasFind(Device_Info di)
        {
            // Missing or offline devices cannot be found.
            if (di == null || !di.Online)
            {
                return false;
            }
            // Neither can a device with no IP, or one whose IP text contains "RS485-".
            if (di.IP == null || di.IP.IndexOf("RS485-") > -1)
            {
                return false;
            }
            // A MAC field containing "MAC" excludes the device, while a null MAC allows it.
            return di.MAC == null || !di.MAC.Contains("MAC");
        }

        /// <summary>
        /// 增益是否固定最低值（专用增益界面）
        /// </summary>
        public static bool IsFixedMinGain()
        {
            return false;
        }

        /// <summary>
        /// 固定最低增益(dB)
        /// </summary>
        public static double getMinGain()
        {
            return 20;
        }

        /// <summary>
        /// 本软件没有该流程号的控制界面时（设备固件比软件新）不能进入控制
        /// </summary>
        public static bool IsNo_DownIncompatible(string flowNum, int v_num)
        {
            // Null or "0" never blocks.
            if (flowNum == null || flowNum.Equals("0"))
            {
                return false;
            }
            // Otherwise only a one-character flow number found in the listed letters passes: "A"
            // passes, but "L" and any two-character value block.
            return flowNum.Length != 1 || "ABCDEFGHIJKMNPRabcdefghijklmnoqrs".IndexOf(flowNum[0]) < 0;
        }

        /// <summary>
        /// 镜像、整机数据只接受同型号（或本软件版本标记的）文件
        /// </summary>
        public static bool IsOnlySameModelData()
        {
            return Uesr.IsYF_Software() || Uesr.IsMIDARA_Software();
        }

        /// <summary>
        /// 本软件版本写入数据文件的标记
        /// </summary>
        public static int getDataFlag()
        {
            return Uesr.getSubUserID();
        }

        /// <summary>
        /// 数据文件中的标记是否本软件版本所写（只用于专用设备）
        /// </summary>
        public static bool VerifyDFlag(int flag)
        {
            // Always false unless Uesr.IsSpecificDevice() holds.
            return Uesr.IsSpecificDevice() && flag == getDataFlag();
        }

        /// <summary>
        /// 专用设备导出FIR时长度标签的附加值，导入时按VerifyDFlag(长度/100)识别
        /// </summary>
        public static int getFIRLen_flag()
        {
            // Example: a data flag of 7 gives 700, and 700 / 100 gives 7 back for VerifyDFlag.
            return getDataFlag() * 100;
        }

        /// <summary>
        /// 固件1.20起同步数据中的桥接标志为1表示桥接，按此修正模型（之前为0表示桥接）
        /// </summary>
        public static void AmendBridge_VN120(SynData_Fentetro118 sdt)
        {
            // Does nothing unless the device version is at least 120 and there are at least two
            // bridge entries.
            if (QuanJu.Basic1.BasicDevice == null || QuanJu.Basic1.BasicDevice.V_num < 120 || sdt.bridges == null || sdt.bridges.Length < 2)
            {
                return;
            }
            // YN is saved and cleared while bridgeOut is set, then restored, so the bridge changes
            // are made with YN false and YN ends as it was.
            bool yn1 = QuanJu.CH_out1.YN;
            bool yn3 = QuanJu.CH_out3.YN;
            QuanJu.CH_out1.YN = false;
            QuanJu.CH_out3.YN = false;
            // bridges[0] sets output 1 and bridges[1] sets output 3.
            QuanJu.CH_out1.bridgeOut = sdt.bridges[0].Bridge == 1;
            QuanJu.CH_out3.bridgeOut = sdt.bridges[1].Bridge == 1;
            QuanJu.CH_out1.YN = yn1;
            QuanJu.CH_out3.YN = yn3;
        }

        /// <summary>
        /// 勾选EQ联调前是否提示确认
        /// </summary>
        public static bool IsEQLinkTip()
        {
            return true;
        }

        /// <summary>
        /// 主页设备列表是否保持加入顺序（不按状态排序）
        /// </summary>
        public static bool IsFixedMainSort()
        {
            return false;
        }

        /// <summary>
        /// 是否没有通道联调功能
        /// </summary>
        public static bool IsNoLink()
        {
            return false;
        }
    }
}
