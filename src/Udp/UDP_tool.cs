/*
 * Static helpers for talking to devices over UDP: packet checksums, byte-array joining and
 * cutting, struct marshalling, address and netmask checks, and the export and import of device
 * settings files. Export asks the device for its sync block with UDP.sendSync and polls
 * isReceiveSyn. It then pulls each channel's FIR block through Export_AllFIR and saves sync, FIR
 * blocks and a 16-byte length label as one file. Import reads such a file, splits it with
 * ParseFIR_lenth, checks its 32-byte header with CheckSynData and ParseSynName, then sends the
 * sync block and every FIR block, waiting on UDP.isSendSuccess after each send. Waits sleep in
 * short steps while polling shared static flags, so only one wait of each kind can be tracked at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using 上位机控制程序1.Variable;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using System.Net.Sockets;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Virtuals;
using System.Windows;


namespace 上位机控制程序1.Udp
{
    class UDP_tool
    {
         #region 基础转化
        /// <summary>
        /// 生成校验码；三个字节返回
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static byte[] getCheckCode(byte[] bytes)
        {
            // Builds the three trailer bytes of a command: the length high byte, the length low
            // byte, and a one-byte sum. The length counts the payload plus these three bytes.
            // Adding len and len>>8 to the byte sum, then masking, equals adding both length bytes
            // modulo 256. Example: payload {1,2,3} gives len 6 and sum 6+6+0=12, so the result is
            // {0,6,12}.
            byte[] code = new byte[3];//返回的校验码
            int len = bytes.Length + 3;//命令头部的长度+命令长度

            int sum = bytes.Sum(b => b);
            sum = sum + len + (len >> 8);

            code[0] = (byte)(len >> 8);//长度的高位字节
            code[1] = (byte)(len);//长度的低位字节
            code[2] = (byte)(sum & 0xFF);//校验的和

            return code;
        }
        /// <summary>
        /// Plain modulo-256 sum of all bytes, for example {200,100} gives 300 &amp; 0xFF = 44. A
        /// null array gives 0, and so does an empty one.
        /// </summary>
        public static byte getCheck_byte(byte[] bytes)
        {
            if (bytes == null)
            {
                return 0;
            }
            byte code = 0;
            int sum = bytes.Sum(b => b);
            code = (byte)(sum & 0xFF);//校验的和
            return code;
        }

        /// <summary>
        /// 将Byte转化为指定类型结构体
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object BytesToStuct(byte[] bytes, Type type)
        {
            // Only the first Marshal.SizeOf(type) bytes are read, so longer input is accepted and
            // its tail ignored. Input shorter than the struct yields null instead of reading past
            // the array. The bytes go through unmanaged memory that is freed before the boxed
            // struct is returned.
            int size = Marshal.SizeOf(type);
            if (size > bytes.Length)
            {
                return null;
            }
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            Marshal.Copy(bytes, 0, structPtr, size);
            object obj = Marshal.PtrToStructure(structPtr, type);
            Marshal.FreeHGlobal(structPtr);
            return obj;
        }
        /// <summary>
        /// 结构体转Byte
        /// </summary>
        /// <param name="structure"></param>
        /// <returns></returns>
        public static byte[] StructToBytes(object structure)
        {
            // A List`1 is cast to List<byte> and copied to an array. A byte[] is returned as the
            // same instance, not a copy. Any other object is marshalled through unmanaged memory
            // into a new array of Marshal.SizeOf bytes.
            if (structure == null)
            {
                return null;
            }
            if (structure.GetType().Name.Equals("List`1"))
            {
                return ((List<byte>)structure).ToArray();
            }
            if (structure.GetType().Name.Equals("Byte[]"))
            {
                return (byte[])structure;
            }
            int size = Marshal.SizeOf(structure);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            byte[] bytes = new byte[size];
            Marshal.StructureToPtr(structure, buffer, false);
            Marshal.Copy(buffer, bytes, 0, size);
            Marshal.FreeHGlobal(buffer);
            return bytes;
        }
        /// <summary>
        /// 获得本地IPv4地址
        /// </summary>
        /// <returns></returns>
        public static string Local_IP_Address = null;
        /// <summary>
        /// Set by getIPAddress once Local_IP_Address is found among the host's IPv4 addresses. No
        /// code here resets it to false.
        /// </summary>
        public static bool IsFixedIP = false;
        /// <summary>
        /// Walks the host's addresses, keeping only IPv4 ones. If the preset Local_IP_Address is
        /// among them, that address is returned at once. Otherwise the result is the last IPv4
        /// address listed, or an empty string when there is none.
        /// </summary>
        public static string getIPAddress()
        {
            string a=Dns.GetHostName();
            string hostname = string.Empty;
            IPAddress[] ips = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            foreach (IPAddress ip in ips) {
                if (ip.AddressFamily.ToString() == "InterNetwork")
                {
                    hostname = ip.ToString();
                    if (hostname == Local_IP_Address || hostname.Equals(Local_IP_Address)) {
                        IsFixedIP = true;
                        return Local_IP_Address;
                    }
                }
            }
            return hostname;
        }

        /// <summary>
        /// Collects every IPv4 address of this host in the order DNS lists them. When there are
        /// none the result is null rather than an empty array, so callers must check for null.
        /// </summary>
        public static string[] getIPs() {
            string a = Dns.GetHostName();
            List<string> ips = new List<string>();
            string hostname = string.Empty;
            IPAddress[] ipA = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            foreach (IPAddress ip in ipA)
            {
                if (ip.AddressFamily.ToString() == "InterNetwork")
                {
                    hostname = ip.ToString();
                    ips.Add(hostname);
                }
            }
            if (ips.Count > 0) {
                return ips.ToArray();
            }
            return null;
        }

        /// <summary>
        /// 设置超时
        /// </summary>
        /// <param name="ms">等待时间：秒</param>
        /// <returns></returns>
        public static bool isoutTime = false;
        /// <summary>
        /// Address whose reply outTime is waiting for; jugeOutTime(String) only sets isoutTime when
        /// its argument equals this.
        /// </summary>
        public static string ip = "0.0.0.0";
        /// <summary>
        /// Polls isoutTime in 10 ms steps for ms seconds, so 1.5 gives 150 checks, about 1.5 s. The
        /// result is true if jugeOutTime set the flag before the time ran out, false otherwise. The
        /// flag and ip are reset and stored first, so a signal meant for an earlier wait is
        /// dropped. When IsNoACK10 is on, it just sleeps 20 ms and reports true.
        /// </summary>
        public static bool outTime(double ms,string Ip)
        {
            if (MyTool.SoftwareTool.IsNoACK10) {
                Thread.Sleep(20);
                return true;
            }
            isoutTime = false;
            ip = Ip;
            for (int i = 1; i <= ms * 100; i++)
            {
                try
                {
                    if (isoutTime)
                    {
                        break;
                    }
                    Thread.Sleep(10);
                }
                catch (Exception)
                {
                    break;
                }
            }
            return isoutTime;
        }

        /// <summary>
        /// Ends the current outTime wait only when IP equals the address that wait recorded.
        /// </summary>
        public static void jugeOutTime(String IP)
        {
            if (ip.Equals(IP))
            {
                isoutTime = true;
            }
        }
        /// <summary>
        /// Ends the current outTime wait whatever address it is waiting for.
        /// </summary>
        public static void jugeOutTime()
        {
            isoutTime = true;
        }



        /// <summary>
        /// 组合byte[]
        /// </summary>
        /// <param name="bt1"></param>
        /// <param name="bt2"></param>
        /// <returns></returns>
        public static byte[] byteMerger(byte[] bt1, byte[] bt2)
        {
            // When one side is null, the other array itself is returned, not a copy. Only when
            // both are non-null is a new array allocated holding bt1 followed by bt2.
            if (bt1 == null && bt2 == null)
            {
                return null;
            }
            if (bt1 == null)
            {
                return bt2;
            }
            if (bt2 == null)
            {
                return bt1;
            }
            byte[] bt3 = new byte[bt1.Length + bt2.Length];
            Buffer.BlockCopy(bt1, 0, bt3, 0, bt1.Length);
            Buffer.BlockCopy(bt2, 0, bt3, bt1.Length, bt2.Length);
            return bt3;
        }

        /// <summary>
        ///  byte[]字节j添加拷贝。 合并字节与字节
        /// </summary>
        /// <param name="bt1"></param>
        /// <param name="bt2"></param>
        /// <returns></returns>
        public static byte[] byteMerger_byte(byte[] bt1, byte bt2)
        {
            // Wraps the single byte in a one-element array and appends it through byteMerger, so a
            // null bt1 yields just {bt2}.
            byte[] bt = new byte[]{ bt2 };
            return byteMerger(bt1, bt);
        }

        /// <summary>
        /// 截取byte[]二进制数组
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="index"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static byte[] byteCut(byte[] bytes, int index, int length)
        {
            // Returns a new copy of length bytes starting at index, or null when that range does
            // not fit. Because index must be below the array length, a zero-length cut at the very
            // end also returns null. Example: cutting 16 bytes at index 4 from a 20-byte array
            // works; at index 5 it gives null.
            if (bytes.Length >= (length + index) && index < bytes.Length)
            {
                byte[] bt = new byte[length];
                Buffer.BlockCopy(bytes, index, bt, 0, length);
                return bt;
            }
            return null;
        }

        /// <summary>
        /// 替换byte[]数组
        /// </summary>
        /// <param name="src"></param>
        /// <param name="bytes"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static byte[] byteReplace(byte[] src, byte[] bytes, int index)
        {
            // Writes bytes into src in place and returns src itself. A null on either side gives
            // null. A negative index is clamped to 0. If the patch would run past the end, src
            // comes back unchanged rather than partly written.
            if (src == null && bytes == null)
            {
                return null;
            }
            else if (src == null)
            {
                return src;
            }
            else if (bytes == null)
            {
                return bytes;
            }
            if (index < 0)
            {
                index = 0;
            }
            if ((bytes.Length + index) > src.Length)
            {
                return src;
            }
            for (int i = 0; i < bytes.Length; i++)
            {
                src[(i + index)] = bytes[i];
            }
            return src;
        }



        /// <summary>
        /// MAC地址的byte[]转换为string
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string MACbyteToHexStr(byte[] bytes)
        {
            // Formats each byte as two uppercase hex digits joined by colons, for example
            // {0x00,0x1A,0x2B} gives "00:1A:2B". A null array gives an empty string.
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length - 1; i++)
                {
                    returnStr = returnStr + bytes[i].ToString("X2") + ":";
                }
                returnStr += bytes[bytes.Length - 1].ToString("X2");
            }
            return returnStr;
        }

        /// <summary>
        /// MAC地址的字符串转换成byte[]
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        public static byte[] HexStrtoMac(string mac) {
            // Each colon-separated part is parsed as hex and only its low byte kept, so "1A:FF"
            // gives {0x1A,0xFF}. Any part that fails to parse makes the whole result null. The
            // number of bytes follows the number of parts, not a fixed MAC size.
            try
            {
                string[] macItem = mac.Split(':');
                byte[] tempmac = new byte[macItem.Length];
                for (int i = 0; i < tempmac.Length; i++)
                {
                    Int64 tempnum = Convert.ToInt64(macItem[i], 16);
                    tempmac[i] = (byte)(tempnum);
                }
                return tempmac;
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Link 0 means the header's own channel chx is the only target. Any other Link value takes
        /// the channel list from LinkFunction.getLinkTD.
        /// </summary>
        public static int[] getTDsforheader(Struct_test.structHeader header) {
            int selfTD = header.chx;
            int link = header.Link;
            int[] tds;
            if (link == 0)
            {
                tds = new int[] { selfTD };
            }
            else {
                tds = LinkFunction.getLinkTD(link);
            }
            return tds;
        }
        

        #endregion
        #region 调试信息
        /// <summary>
        /// Prints bytes in decimal after the label, each preceded by a comma, for example
        /// "rx:,1,2". A null array prints nothing.
        /// </summary>
        public static void ShowByteS(byte[] bytes,string s) {
            string tip = s + ":";
            if (bytes == null) {
                return;
            }
            foreach (byte b in bytes) {
                tip = tip + ","+ b.ToString();
            }
            Console.WriteLine(tip);
        }
        /// <summary>
        /// Same layout as ShowByteS but with lowercase hex without padding, for example
        /// "rx:,0x1,0xff".
        /// </summary>
        public static void ShowByteSHex(byte[] bytes, string s)
        {
            string tip = s + ":";
            if (bytes == null)
            {
                return;
            }
            foreach (byte b in bytes)
            {
                tip = tip + ",0x" + b.ToString("x");
            }
            Console.WriteLine(tip);
        }
        #endregion

        #region 导出导入二进制

        /// <param name="devi">型控机信息</param>
        public static bool isReceiveSyn = true;
        /// <summary>
        /// In test mode the demo exporter handles it. Otherwise isReceiveSyn is cleared before the
        /// sync request, so only a sync that arrives after this call ends the wait of up to 30 ×
        /// 100 ms. If the device has FIR data, all channels are appended. FlowNum "M" saves as .sp
        /// and every other device as .sd. The failure tip is shown only when the sync or the FIR
        /// fetch fails; if the save itself does not succeed, the method returns with no tip.
        /// </summary>
        public static void ExportSyn_FIR(Device_Info devi)
        {
            if (QuanJu.TestFalge) {
                DemoData.ExportData(devi);
                return;
            }
            #region 同步数据
            isReceiveSyn = false;

            UDP.setSendIP(devi.IP);
            UDP.sendSync();
            int testnum = 0;

            do
            {
                MainWindow.Sleep(100);
                testnum++;
            } while (!isReceiveSyn && testnum < 30);
            if (isReceiveSyn)
            {
                bool IsHasFir=Uesr.IsHasFIR(devi.FlowNum);
                byte[] bytes = QuanJu.BsTongbu.ToArray();
                byte[] firbt = null;
                if (IsHasFir)
                {
                    firbt = Export_AllFIR(devi.OutputTD);
                }
                if (firbt != null  || !IsHasFir)
                {
                    #region 导出2进制文件
                    if (IsHasFir)
                    {
                        bytes = byteMerger(bytes, firbt);
                    }
                    if (devi.FlowNum == "M")
                    {
                        if (Clipboard.Savedata_Stream(bytes, "sp", "(*.sp)|*.sp"))
                        {
                            showTip(TipIndex.tip, true);
                            return;
                        }
                    }
                    else
                    {
                        if (Clipboard.Savedata_Stream(bytes, "sd", "(*.sd)|*.sd"))
                        {
                            showTip(TipIndex.tip, true);
                        }
                    }
                    return;
                    #endregion
                }
            }
            #endregion
            showTip(TipIndex.tip, false);
        }

        /// <summary>
        /// Static slot holding a Device_Info; nothing in this class reads or writes it.
        /// </summary>
        public static Device_Info Copy_devi = null;
        /// <summary>
        /// For each channel in turn, QuanJu.Copy_FIR is cleared, a gainSt read is sent for that
        /// channel, and the method polls up to about 3 s for a reply. Any channel that stays silent
        /// makes the whole result null. The blocks are then followed by a 16-byte zero-padded
        /// "FIR==n" label, where n is the per-channel length. Example: 2 channels and 4096 bytes
        /// give "FIR==2048". For the specific device n becomes 2048/2−1000 plus getFIRLen_flag,
        /// which ParseFIR_lenth turns back into 2048.
        /// </summary>
        public static byte[] Export_AllFIR(int tdNum)
        {
            byte[] firbt = new byte[0];
            for (int i = 0; i < tdNum; i++)
            {
                QuanJu.Copy_FIR = null;
                UDP.SendStruct(Struct_test.Gongneng.gainSt, (Struct_test.Responsed)2, (byte)i, (Struct_test.in_out_flag)1, 0, null);
                int testnum = 0;
                do
                {
                    MainWindow.Sleep(100);
                    testnum++;
                } while (QuanJu.Copy_FIR == null && testnum < 30);
                if (QuanJu.Copy_FIR != null)
                {
                    firbt = byteMerger(firbt, QuanJu.Copy_FIR_bs);
                }
                else {
                    return null;
                }
            }
            int FIRLen = firbt.Length / tdNum;
            if (Uesr.IsSpecificDevice())
            {
                FIRLen = FIRLen / 2 - 1000;
                FIRLen += MyTool.SoftwareTool.getFIRLen_flag();
            }
            byte[] firlb = System.Text.Encoding.Default.GetBytes("FIR==" + FIRLen);
            firlb = byteMerger(firlb, new byte[16 - firlb.Length]);
            firbt = byteMerger(firbt, firlb);
            return firbt;
        }
        
        /// <summary>
        /// Checks a file's 32-byte header against the target device. Flow letters r and q match on
        /// header byte 5 alone. When only same-model data is allowed, header byte 31 equal to 18 or
        /// a MIDARA build with V_num above 118 also passes. Otherwise the first 32 bytes of the
        /// device name must equal the header, except that bytes 9 to 14 are skipped when name byte
        /// 5 is 66 and byte 11 of both name and header is 53 or 54. A mismatch shows the
        /// firmware-version tip and returns false.
        /// </summary>
        private static bool CheckSynData(byte[] synVN, Device_Info device) {
            if (device.FlowNum == "r" && synVN[5] =='r') {
                return true;
            }
            if (device.FlowNum == "q" && synVN[5] == 'q') {
                return true;
            }
            if (MyTool.SoftwareTool.IsOnlySameModelData())
            {
                if (synVN[31] > 0 && synVN[31] == 18) {
                    return true;
                }
                if (Uesr.IsMIDARA_Software() && device.V_num > 118) {
                    return true;
                }
                byte[] a = Clipboard.getBytes4Str(device.Name, 32);
                for (int i = 0; i < 32; i++)
                {
                    if(i==9&& a[5]==66)
                    {
                        if(a[11] == 53 || a[11] == 54 )
                        {
                            if (synVN[11] == 53 || synVN[11] == 54)
                            {
                                i = 15;
                            }
                        }
                    }
                    if (a[i] != synVN[i])
                    {
                        MyTool.TipTools.showFirmwareVersionTip();
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Splits a header name into its fields. If character 7 is not '-', the newer layout is
        /// used: Version is 6 characters from index 9 and V_Tag is hex characters 6–7. Otherwise
        /// Version is 7 characters from index 8 and its first two characters are V_Tag in hex.
        /// V_num is the last three characters of Version. A parse error gives V_Tag 112, an empty
        /// Version and V_num −1. Example, older layout with Version "0A12118": V_Tag 10, V_num 118,
        /// return value "0A12". Indexes 5 and 7 sit outside the try, so the name needs at least 15
        /// characters.
        /// </summary>
        public static string ParseSynName(string SynName, out string FlowNum, out int ModeNum, out int V_num, out int V_Tag, out string Version)
        {
            bool NewCommand = false;
            if (!SynName.Substring(7, 1).Equals("-"))
            {
                NewCommand = true;
            }
            int v_num = -1;

            try
            {
                if (NewCommand)
                {
                    Version = SynName.Substring(9, 6);
                    V_Tag = Convert.ToInt32(SynName.Substring(6, 2), 16);
                }
                else
                {
                    Version = SynName.Substring(8, 7);
                    V_Tag = Convert.ToInt32(Version.Substring(0, 2), 16);
                }
                int.TryParse(Version.Substring(Version.Length - 3, 3), out v_num);
            }
            catch (Exception)
            {
                V_Tag = 112;
                Version = "";
            }
            V_num = v_num;
            
            // A NUL flow character becomes '0', which selects the two-digit ModeNum layout below.
            FlowNum = SynName.Substring(5, 1);
            FlowNum = FlowNum.Replace('\0', '0');
            int num = 0;
            // Flow "0": ModeNum is characters 2–3 times 100 plus characters 5–6. Otherwise it is
            // character 2 times 100 plus character 4, so digits 1 and 2 give 102. Parts that are
            // not numbers add nothing.
            if (FlowNum.Equals("0"))
            {
                if (int.TryParse(SynName.Substring(2, 2), out v_num))
                {
                    num = v_num * 100;
                }
                if (int.TryParse(SynName.Substring(5, 2), out v_num))
                {
                    num += v_num;
                }
            }
            else
            {
                if (int.TryParse(SynName.Substring(2, 1), out v_num))
                {
                    num = v_num * 100;
                }
                if (int.TryParse(SynName.Substring(4, 1), out v_num))
                {
                    num += v_num;
                }
            }
            ModeNum = num;
            // The returned device version is Version without its last three characters, and empty
            // when Version is three characters or shorter.
            string v_dev = "";
            if (Version.Length > 3)
            {
                v_dev = Version.Substring(0, Version.Length - 3);
            }
            return v_dev;
        }

        /// <summary>
        /// Reads the trailing 16-byte label. A parsable "FIR==n" sets the block length, with a
        /// small encoded n mapped back as (n+1000−flag)×2, and anything else means 2048. Files up
        /// to 2048 bytes are treated as sync data only, giving 0 channels. Example: a 32-byte sync,
        /// two 2048-byte blocks and the label total 4144 bytes, with header byte 4 '2'. getSynLenth
        /// gives 4144−4096=48, minus the label that is 32, and TD=(4144−32)/2048=2.
        /// </summary>
        public static void ParseFIR_lenth(byte[] bs,out int TD,out int syn_lenth,out int fir_lenth) {
            byte[] label = byteCut(bs, bs.Length - 16, 16);
            string str = Encoding.Default.GetString(label);
            char[] cs = { '\0' };
            string str1 = str.TrimEnd(cs);//去除缀尾00000
            if (str1.StartsWith("FIR==") && str1.Length > 5)
            {
                int num;
                if (!int.TryParse(str1.Substring(5), out num))
                {
                    num = 2048;
                }
                if (num < 2048)
                {
                    bool yn = MyTool.SoftwareTool.VerifyDFlag(num / 100);
                    if (yn)
                    {
                        num = (num + 1000 - MyTool.SoftwareTool.getFIRLen_flag()) * 2;
                    }
                }
                fir_lenth = num;
            }
            else
            {
                fir_lenth = 2048;
            }
            syn_lenth = bs.Length;
            if (bs.Length > 2048)
            {
                getSynLenth(bs, fir_lenth, out syn_lenth);
                // A sync length above 4000 falls back to the remainder after whole FIR blocks. A
                // negative value, meaning getSynLenth found no channel digit, falls back to the
                // whole file.
                if (syn_lenth > 4000)
                {
                    syn_lenth = bs.Length % fir_lenth;
                }
                if (syn_lenth < 0)
                {
                    syn_lenth = bs.Length;
                }
                if (str1.StartsWith("FIR=="))
                {
                    syn_lenth = syn_lenth - 16;
                }
            }
            TD = (bs.Length - syn_lenth) / fir_lenth;
        }
        /// <summary>
        /// Header byte 5 must be a letter and byte 4 a digit from 1 to 8. Subtracting 48 turns that
        /// ASCII digit into a channel count, and that many FIR blocks are removed from the total:
        /// length 6200 with '3' and 2048 gives 56. In any other case the result is −1.
        /// </summary>
        public static void getSynLenth(byte[] bs, int FirLen,out int syn_lenth) {
            syn_lenth = -1;
            if ((bs[5] >= 'A' && bs[5] <= 'Z') || (bs[5] >= 'a' && bs[5] <= 'z'))
            {
                if (bs[4] > '0' && bs[4] < '9')
                {
                    syn_lenth = bs.Length - (bs[4] - 48) * FirLen;
                }
            }
        }
        /// <summary>
        /// In test mode the demo importer handles it. Otherwise the file filter depends on the
        /// device flow, and files under 32 bytes are ignored silently. A file whose channel count
        /// is non-zero and differs from the device's output channels is rejected.
        /// </summary>
        public static void ImportSyn_FIR(Device_Info BDevi)
        {
            if (QuanJu.TestFalge) {
                DemoData.Importdata(BDevi);
                return;
            }
            byte[] alllydata = null;
            if (BDevi.FlowNum == "M")
            {
                alllydata = Clipboard.Opendata_Stream("(*.sp)|*.sp");
            }
            else
            {
                alllydata = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
            }
            if (alllydata == null || alllydata.Length < 32)
            {
                return;
            }
            int fir_lenth;
            int FileTD;
            int syn_lenth;
            ParseFIR_lenth(alllydata,out FileTD,out syn_lenth, out fir_lenth);

            int v_td = BDevi.OutputTD;
            if (FileTD != 0 && FileTD != v_td)
            {
                MyTool.TipTools.showFirmwareVersionTip();
                return;
            }
            #region 解析tongbu数据包
            // The header is always the first 32 bytes, whatever the sync length. After trailing
            // NULs are trimmed it must keep at least 16 characters, which also covers
            // ParseSynName's index needs.
            byte[] tongbu = byteCut(alllydata, 0, 32);
            if (!CheckSynData(tongbu, BDevi))
            {
                return;
            }
            string str = System.Text.Encoding.Default.GetString(tongbu);
            char[] cs = { '\0' };
            string version = str.TrimEnd(cs);//去除缀尾00000
            if (version.Length < 16)
            {
                showTip(TipIndex.tip, false);
                return;
            }
            string flowNum = null;
            int Tindex;
            int ModeNUM;
            int v_num;
            string syn_version;
            // The out arguments are not in ParseSynName's order. Tindex receives ModeNum, ModeNUM
            // receives V_num, v_num receives V_Tag, and syn_version receives Version. The checks
            // below use them that way.
            string v_dev = ParseSynName(version, out flowNum, out Tindex, out ModeNUM, out v_num, out syn_version);
            #endregion

            #region 检查是否可导入
            bool yn = false;
            // Flow "0" files need a matching mode number, V_Tag and flow. When either side's
            // version number is 111, the full Version must match too. Other flows need the same
            // flow letter and the same device version, except flows I, M, o and q, which always
            // pass, and the listed n pairing.
            if (flowNum.Equals("0"))
            {
                if (BDevi.ModeNumber.Equals(Tindex))
                {
                    if (BDevi.V_Tag.Equals(v_num))
                    {
                        if (!BDevi.FlowNum.Equals(flowNum))
                        {
                            yn = false;
                        }
                        else if (BDevi.V_num == 111 || ModeNUM == 111)
                        {
                            if (BDevi.Version.Equals(syn_version))
                            {
                                yn = true;
                            }
                        }
                        else
                        {
                            yn = true;
                        }
                    }
                }
            }
            else if (!flowNum.Equals("0") && BDevi.FlowNum.Equals(flowNum))
            {
                if (v_dev.Equals(BDevi.V_devcie))
                {
                    yn = true;
                }
                if (BDevi.FlowNum=="I"|| BDevi.FlowNum == "M" || BDevi.FlowNum == "o" || BDevi.FlowNum == "q") {
                    yn = true;
                }
                if (flowNum == "n" && BDevi.V_devcie == "003" && v_dev == "002")
                {
                    yn = true;
                }
            }
            // For B devices an incompatible file may still be converted after the user agrees. The
            // conversion returns new data and a new sync length, and a non-positive length counts
            // as failure.
            if (BDevi.FlowNum == "B" && !yn)
            {
                if (!MyTool.TipTools.showFirmwareVersionTip_ask())
                {
                    return;
                }
                alllydata = VersionData.B_Device_Compatible(BDevi, syn_lenth,out syn_lenth, alllydata);
                yn = syn_lenth>0;
            }
            if (!yn)
            {
                MyTool.TipTools.showFirmwareVersionTip();
                return;
            }
            // Power-level and delay-range mismatches only warn: the import goes on if the user
            // confirms each prompt.
            if (!VirtualTool.IsSamePowerLevel(version, BDevi.Name)) {
                if (!MyTool.TipTools.showDifferentPowerLevelTip()) {
                    return;
                }
            }
            if (VirtualTool.IsExceedDelayRange(BDevi.Name, version, byteCut(alllydata, 0, syn_lenth)))
            {
                if (!MyTool.TipTools.showExceedsMaxDelayRangeTip()) {
                    return;
                }
            }
            #endregion

            bool isSuccess = false;
            if (yn) {
                LoadingWindow_Dot loadingWindow = new LoadingWindow_Dot();
                loadingWindow.showLoadTip_loading();
                // Links are cleared and refresh is paused before sending. isRefresh is restored at
                // the end, but only on this path; the earlier returns never changed it.
                LinkFunction.Clear_Link();
                UDP.isRefresh = false;
                MainWindow.Sleep(50);
                byte[] allbyte = byteCut(alllydata, 0, syn_lenth);
                allbyte = VersionData.SynDataVersioning(allbyte, BDevi, flowNum, ModeNUM, v_dev);
                // The flag is cleared before each send so that waitSendSuccess only sees an
                // acknowledgement for this send. The sync block gets up to 3 s, then a fixed 3 s
                // pause comes before the FIR blocks.
                UDP.isSendSuccess = false;
                UDP.SendStruct(Struct_test.Gongneng.setSync, 0, allbyte);
                waitSendSuccess(3);
                if (UDP.isSendSuccess)
                {
                    isSuccess = true;
                    MainWindow.Sleep(3000);
                    for(int td = 0;td < FileTD;td++)
                    {
                        MainWindow.Sleep(20);
                        byte[] firbt = byteCut(alllydata, syn_lenth + td * fir_lenth, fir_lenth);
                        // For devices with V_num 116 or higher, a 2048-byte block is sent with 32
                        // zero bytes in front. Each block gets up to 4 s, and the first one that
                        // is not acknowledged stops the loop with failure. With FileTD 0 only the
                        // sync block is sent, and that alone counts as success.
                        if (firbt.Length == 2048 && BDevi.V_num>=116) {
                           firbt= byteMerger(new byte[32], firbt);
                        }
                        UDP.isSendSuccess = false;
                        UDP.SendStruct(Struct_test.Gongneng.gainSt, (byte)td, (Struct_test.in_out_flag)1, 0, firbt);
                        waitSendSuccess(4);
                        isSuccess = true;
                        if (!UDP.isSendSuccess)
                        {
                            isSuccess = false;
                            break;
                        }
                    }
                }
                if (isSuccess)
                {
                    // Only after every send succeeded is the local copy updated with setSync,
                    // framed by switching off and back on.
                    LinkFunction.sendSwitch(false);
                    RD_All.setSync(allbyte,(short)BDevi.ModeNumber);
                    LinkFunction.sendSwitch(true);
                }
                loadingWindow.closeLoadTip();
            }
            showTip(TipIndex.tip, isSuccess);
            if (isSuccess)
            {
                UDP.sendSync();
            }
            UDP.isRefresh = true;
        }

        /// <summary>
        /// Success uses tip flag 2 and failure flag 1. Texts come from the first merged resource
        /// dictionary, except TipIndex.tip, which uses fixed English words. An index not listed
        /// shows an empty message.
        /// </summary>
        public static void showTip(int tipIndex, bool yn)
        {
            ResourceDictionary rd = Application.Current.Resources.MergedDictionaries[0];
            string showmssage = "";
            int tipflag = 1;
            if (yn)
            {
                tipflag = 2;
            }
            switch (tipIndex)
            {
                case TipIndex.copy: if (yn) { showmssage = (string)rd["Copy_successful"]; } else { showmssage = (string)rd["Copy_failure"]; } break;
                case TipIndex.paste: if (yn) { showmssage = (string)rd["paste_successful"]; } else { showmssage = (string)rd["paste_failure"]; } break;
                case TipIndex.import: if (yn) { showmssage = (string)rd["import_successful"]; } else { showmssage = (string)rd["import_failure"]; } break;
                case TipIndex.export: if (yn) { showmssage = (string)rd["export_successful"]; } else { showmssage = (string)rd["export_failure"]; } break;
                case TipIndex.tip: if (yn) { showmssage = "Successful"; } else { showmssage = "Failure"; } break;
            }
            MainWindow.TipMessage(tipflag, showmssage);
        }

        #region 操作命令，等待
        /// <summary>
        /// The argument is in seconds and is split into 20 ms steps, so 3 gives up to 150 sleeps.
        /// The do-while always sleeps at least once, and the loop stops early once
        /// UDP.isSendSuccess is true.
        /// </summary>
        public static void waitSendSuccess(int ms)
        {
            ms = (ms * 1000) / 20;
            int num = 0;
            do
            {
                MainWindow.Sleep(20);
                num++;
            } while (num < ms && !UDP.isSendSuccess);
        }
        /// <summary>
        /// Same timing as waitSendSuccess, but stops on UDP.IsResponse.
        /// </summary>
        public static void waitResponse(int ms)
        {
            ms = (ms * 1000) / 20;
            int num = 0;
            do
            {
                MainWindow.Sleep(20);
                num++;
            } while (num < ms && !UDP.IsResponse);
        }
        #endregion
        #endregion
        #region 时间戳
        public static void ShowTime(String str) {
            Console.WriteLine(str + ": " + DateTime.Now.TimeOfDay.ToString());
        }
        /// <summary>
        /// 转化为时间戳
        /// </summary>
        /// <returns></returns>
        public static int getTicks_S() {
            // 621355968000000000 is the tick count of 1970-01-01, and dividing by 10,000,000 turns
            // ticks into seconds. A further 28800 seconds (8 hours) is subtracted from the local
            // time, and the result is narrowed to int.
            long seconds = (DateTime.Now.Ticks - 621355968000000000) / 10000000 - 28800;
            return (int)seconds;
        }
        /// <summary>
        /// Same conversion as the overload above, applied to a given tick count instead of the
        /// current local time.
        /// </summary>
        public static int getTicks_S(long time) {
            long seconds = (time - 621355968000000000) / 10000000 - 28800;
            return (int)seconds;
        }
        #endregion
        #region ping
        /// <summary>
        /// Pings hosts 1 to 254 of a fixed subnet one after another, with a 60 ms timeout and a
        /// one-byte buffer, and logs each result. It blocks for the whole scan.
        /// </summary>
        public static void pingIP() {
            ShowTime("开始时间");
            Ping pingS = new Ping();
            for (int i = 1; i < 255; i++)
            {
                string IP = "192.168.0." + i.ToString();
                PingReply ps = pingS.Send(IP, 60, new byte[1]);
                if (ps.Status == IPStatus.Success)
                {
                    Console.WriteLine(ps.Address + " --- IP地址主机名" + i);

                }
                else
                {
                    Console.WriteLine(IP + " --- pin 不通");
                }
            }
            ShowTime("结束时间");
        }
        #endregion

        /// <summary>
        /// 获取RS485的网络号
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static byte getRS485IP(string ip) {
            // Only text containing "RS485-" is read: the three characters after the six-character
            // prefix are parsed as a byte, so "RS485-012" gives 12. Null, values over 255 and
            // non-numbers give 0.
            if (ip == null) {
                return 0;
            }
            byte net = 0;
            if (ip.Contains("RS485-"))
            {
                string str = ip.Substring(6, 3);
                Byte.TryParse(str, out net);
            }
            return net;
        }

        /// <summary>
        /// 检查子网掩码是否格式正确
        /// </summary>
        /// <param name="mask"></param>
        /// <returns></returns>
        public static bool IsNetmaskCheck(string mask) {
            byte[] masks= System.Net.IPAddress.Parse(mask).GetAddressBytes();
            bool isStart = true;
            for (int index = 0; index < 4; index++) {
                for (int j = 0; j < 8; j++) {
                    if ((masks[index] & (0x80 >> j)) != (0x80>>j))
                    {
                        isStart = false;
                    }
                    else if(!isStart){
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 检查IP与子掩码是匹配
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public static bool IsMatchIP_Netmask(string ip, string mask)
        {
            byte[] ips = System.Net.IPAddress.Parse(ip).GetAddressBytes();
            byte[] masks = System.Net.IPAddress.Parse(mask).GetAddressBytes();
            for (int i = 0; i < 4; i++)
            {
                if (masks[i] < 255)
                {
                    byte masknum = (byte)(~masks[i]);
                    int hostnum = ips[i] & masknum;
                    if (hostnum >= masknum)
                    {
                        if (i == 3)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 搜索在线设备
        /// </summary>
        public static List<string> SearchDeviceIPs = new List<string>();
        /// <summary>
        /// Static flag that no method in this class reads or writes.
        /// </summary>
        public static bool IsManuallySearchDevice = false;
        /// <summary>
        /// Sends the fixed search packet to every stored address on UDP.DevicePort, one send per
        /// entry in list order.
        /// </summary>
        public static void RequestDeviceInfo_Manually() {
            for (int i = 0; i < SearchDeviceIPs.Count; i++)
            {
                UDP.SendData4AnyIP(SearchDeviceCode, SearchDeviceIPs[i], UDP.DevicePort);
            }
        }
        public static byte[] SearchDeviceCode = { 0x03, 0xD9, 0x00, 0x00, 0x01, 0x0D, 0x00, 0x01, 0x00, 0x00, 0x55, 0x00, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x0d, 0x64 };

        public static bool IsSameNetworkSegment(string ip)
        {
            try
            {
                byte[] b_ip = System.Net.IPAddress.Parse(ip).GetAddressBytes();
                byte[] b_my = System.Net.IPAddress.Parse(UDP.getUDPIp()).GetAddressBytes();
                for (int i = 0; i < 3; i++) {
                    if (b_ip[i] != b_my[i]) {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception) {
            }
            return false;
        }
    }

    /// <summary>
    /// Selector values for showTip; each picks a success and a failure text.
    /// </summary>
    class TipIndex
    {
        public const int copy = 0;
        public const int paste = 1;
        public const int import = 2;
        public const int export = 3;
        public const int tip = 4;
    }

}
