/*
 * Holds process-wide static state for the current user level and the feature switches that depend
 * on the connected device. The level passwords and the level itself live in static fields.
 * read_PWD loads them from Configs through cracking_PWD, and Write_PWD stores them back through
 * encryption_PWD, so the two codecs must stay exact inverses. The feature checks all read the
 * shared QuanJu.Basic1 device record (FlowNum, ModeNumber, version fields) or the constant UesrID.
 * Many checks call each other, so editing one flow list can change several answers. Nothing here
 * is synchronised; callers read and write the statics directly.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1
{
    class Uesr
    {
        /// <summary>
        /// Fallback level passwords that read_PWD uses when the config has no rank1 or rank2 entry.
        /// </summary>
        public const string Default1_pwd = "000000";
        public const string Default2_pwd = "111111";
        public const string PWD_ranks = "adminhy";
        /// <summary>
        /// Build identity fixed at compile time. Every Is..._Software check compares against it, so
        /// with 18 only IsYF_Software returns true.
        /// </summary>
        public const byte UesrID = 18;
        /// <summary>
        /// Returned as is by getSubUserID.
        /// </summary>
        const byte SubUserID = 0;
        public const bool isOldRank = false;
        public const bool isCustomRank = false;
        const bool isEasyGroup = false;
        public const bool IsIIR2FIR = false;
        //权限级别，1工程级，2普通级
        public static int Rank = 2;
        /// <summary>
        /// Current level passwords in clear text. read_PWD overwrites them at load time, and
        /// Write_PWD stores them encoded.
        /// </summary>
        public static string PWD_rank1 = "000000";
        public static string PWD_rank2 = "111111";
        /// <summary>
        /// There is no default constant for this level, so when the config lacks rank3 this initial
        /// value is kept.
        /// </summary>
        public static string PWD_rank3 = "222222";
        public static int delayType = 0;

        #region  权限级别密码设置
        //解密权限级别密码
        public static string cracking_PWD(string pwd_code)
        {
            // Reverses encryption_PWD. Input shorter than two characters gives an empty string,
            // which is also what encryption_PWD produces for a password it rejects.
            if (pwd_code == null || pwd_code.Length < 2)
            {
                return "";
            }
            string _pwd = "";
            System.Collections.Generic.List<byte> pwd = new System.Collections.Generic.List<byte>();

            // The text is read in 5-hex-digit chunks; each chunk holds two bytes written as one
            // six-digit decimal number. A shorter tail holds a single byte multiplied by 123.
            // Example: "0BBB0" is 48048, which splits by 1000 into bytes 48 and 48.
            for (int i = 0; i < pwd_code.Length; i += 5)
            {
                string ss = "";
                if (i + 4 < pwd_code.Length)
                {
                    ss = pwd_code.Substring(i, 5);
                    long p = Convert.ToInt64(ss, 16);
                    long p1 = p / 1000;
                    long p2 = p % 1000;
                    pwd.Add((byte)p1);
                    pwd.Add((byte)p2);
                }
                else
                {
                    ss = pwd_code.Substring(i, pwd_code.Length - i);
                    // A lone byte encodes to at most 255 * 123 = 31365 = 0x7A85, which is four hex
                    // digits, so a tail under five digits is always this form. Example: "1806" is
                    // 6150, and 6150 / 123 = 50.
                    long p = Convert.ToInt64(ss, 16) / 123;
                    pwd.Add((byte)p);
                }
            }
            byte[] code = pwd.ToArray();
            // Bytes are turned back into text with the system default encoding, the same one
            // encryption_PWD uses, and trailing NUL characters are dropped.
            _pwd = Encoding.Default.GetString(code).TrimEnd(new char[] { '\0' });
            return _pwd;
        }
        //加密权限级别密码
        public static string encryption_PWD(string pwd)
        {
            // Only passwords of 1 to 16 characters are encoded; null, empty or longer input gives
            // an empty string.
            if (pwd == null || pwd.Length < 1 || pwd.Length > 16)
            {
                return "";
            }
            string _pwd = "";
            byte[] pwd_Array = Encoding.Default.GetBytes(pwd);

            // Bytes are taken in pairs. Each pair is written as two three-digit decimals, joined
            // into one number and converted to hex. Example: "00" gives bytes 48 and 48, then
            // "048048", then 48048, then hex BBB0.
            for (int i = 0; i < pwd_Array.Length; i += 2)
            {
                string ss;
                if (i + 1 < pwd_Array.Length)
                {
                    string s1 = pwd_Array[i].ToString("D3");
                    string s2 = pwd_Array[i + 1].ToString("D3");
                    ss = s1 + s2;
                    ss = Convert.ToInt64(ss).ToString("X");
                    // The decoder reads fixed 5-digit chunks, so a 4-digit result gets one leading
                    // zero: BBB0 becomes 0BBB0. A pair of 255s gives 0x3E517, which already has
                    // five digits.
                    if (ss.Length < 5)
                    {
                        ss = "0" + ss;
                    }
                }
                else
                {
                    // An odd final byte is multiplied by 123 and written as hex, so '2' (50)
                    // becomes 6150 = "1806". Rank values such as 1 and 2 are single characters and
                    // always take this path.
                    ss = (pwd_Array[i] * 123).ToString("X");
                }
                _pwd += ss;
            }
            return _pwd;
        }

        //读取权限级别密码
        public static void read_PWD()
        {
            // A null from GetConfig is treated as a missing entry. rank1 and rank2 then fall back
            // to the default constants, while rank3 keeps its current value.
            Configs c = new Configs();
            //读取工程密码文件
            string pwd1 = c.GetConfig("rank1");
            if (pwd1 == null)
            {
                //没有找到密码文件,将密码设置为默认工程密码
                PWD_rank1 = Default1_pwd;
            }
            else
            {
                //找到密码文件,解密密码
                PWD_rank1 = cracking_PWD(pwd1);
            }

            //读取用户密码文件
            string pwd2 = c.GetConfig("rank2");
            if (pwd2 == null)
            {
                //没有找到密码文件,将密码设置为默认用户密码
                PWD_rank2 = Default2_pwd;
            }
            else
            {
                //找到密码文件,解密密码
                PWD_rank2 = cracking_PWD(pwd2);
            }

            string pwd3 = c.GetConfig("rank3");
            if (pwd3 != null)
            {
                //找到密码文件,解密密码
                PWD_rank3 = cracking_PWD(pwd3);
            }

            string s_rank = c.GetConfig("rank");
            if (s_rank == null)
            {
                //没有找到密码文件,将级别设为普通级
                Rank = 2;
            }
            else
            {
                // Rank is stored encoded like a password. If the decoded text is not a number,
                // TryParse leaves 0 and Rank becomes 0.
                int rank = 0;
                s_rank = cracking_PWD(s_rank);
                int.TryParse(s_rank, out rank);
                Rank = rank;
            }

            // The software mode overrides whatever level was stored: mode 1 forces level 2, mode 2
            // forces level 1, and any other mode keeps the loaded level. This step runs last, so
            // it always wins.
            switch (SoftwareTool.getSoftwareMode())
            {
                case 1:
                    Rank = 2;
                    break;
                case 2:
                    Rank = 1;
                    break;
            }
        }

        //写入权限级别密码
        public static void Write_PWD()
        {
            // Each value is encoded with encryption_PWD and stored under the key read_PWD reads,
            // so writing and then reading restores the fields. An empty password is stored as an
            // empty string and reads back empty.
            Configs c = new Configs();
            string rank_s = encryption_PWD(Rank.ToString());
            c.UpdateConfig("rank", rank_s);

            //更新密码文件
            {
                string pwd1 = encryption_PWD(PWD_rank1);
                c.UpdateConfig("rank1", pwd1);
            }
            {
                string pwd2 = encryption_PWD(PWD_rank2);
                c.UpdateConfig("rank2", pwd2);
            }
            {
                string pwd3 = encryption_PWD(PWD_rank3);
                c.UpdateConfig("rank3", pwd3);
            }
        }

        //获取密码根据级别
        public static string getRankPwd(int rank)
        {
            // Only levels 1 and 2 are served; level 3 and any other value give null, even though
            // setRankPwd and judgeRankPwd accept level 3.
            switch (rank)
            {
                case 1:
                    return PWD_rank1;
                case 2:
                    return PWD_rank2;
                default:
                    return null;
            }
        }

        //更新密码根据级别
        public static void setRankPwd(int rank, string pwd)
        {
            switch (rank)
            {
                case 1:
                    PWD_rank1 = pwd;
                    break;
                case 2:
                    PWD_rank2 = pwd;
                    break;
                case 3:
                    PWD_rank3 = pwd;
                    break;
            }
        }

        //根据级别判断密码是否正确
        public static bool judgeRankPwd(int rank, string pwd)
        {
            // Ordinal string comparison against the stored clear-text password. A null pwd
            // compares unequal, and unknown levels give false.
            switch (rank)
            {
                case 1:
                    return PWD_rank1.Equals(pwd);
                case 2:
                    return PWD_rank2.Equals(pwd);
                case 3:
                    return PWD_rank3.Equals(pwd);
                default:
                    return false;
            }
        }
        #endregion

        //是否YW-2to3软件
        public static bool IsYW2to3()
        {
            // A device without a flow number qualifies by model prefix "YW-" plus ModeNumber 203.
            // A device with a flow number qualifies only by flow "d".
            if (!IsHasFlow())
            {
                if (QuanJu.Basic1.Model.StartsWith("YW-") && QuanJu.Basic1.ModeNumber == 203)
                {
                    return true;
                }
            }
            else if (QuanJu.Basic1.FlowNum.Equals("d"))
            {
                return true;
            }
            return false;
        }

        //是否HS-1to3系列软件
        public static bool IsHS1to3()
        {
            // Requires ModeNumber 103 and flow a, b or e.
            if (QuanJu.Basic1.ModeNumber == 103)
            {
                if (IsFlow("a") || IsFlow("b") || IsFlow("e"))
                {
                    return true;
                }
            }
            return false;
        }

        //是否Q1-2D系列软件
        public static bool IsQ12D()
        {
            // Only HS1to3 devices qualify. Among them, flow "a" decides when a flow number is
            // present; otherwise the DVN number must be 0.
            if (IsHS1to3())
            {
                if (!IsHasFlow())
                {
                    return isDVN_Number(0);
                }
                else
                {
                    return Uesr.IsFlow("a");
                }
            }
            return false;
        }

        //是否Old1-2系列软件
        public static bool IsOld1to2()
        {
            if (Uesr.IsFlow("0") && QuanJu.Basic1.ModeNumber == 102)
            {
                return true;
            }
            return false;
        }

        //是否-24dB软件
        public static bool IsEQ24dB()
        {
            // Flow codes are case-sensitive here: "C" and "K" match, but "c" does not.
            if (IsQ12D())
            {
                return true;
            }
            else
            {
                switch (QuanJu.Basic1.FlowNum)
                {
                    case "C":
                    case "K":
                    case "f":
                    case "i":
                    case "j":
                    case "k":
                    case "l":
                    case "m":
                    case "r":
                    case "A":
                        return true;
                    default:
                        return false;
                }
            }
        }

        //对比接机器
        public static bool isDVN_Number(int dvn_n)
        {
            // Exact match against the device's DVN_Number.
            return QuanJu.Basic1.DVN_Number == dvn_n;
        }

        //大于当前设备版本
        public static bool ISVN(int vn)
        {
            // True when the device version is equal to or above vn; for example, ISVN(119) is true
            // for version 119.
            if (QuanJu.Basic1.Device_VN >= vn)
            {
                return true;
            }
            return false;
        }

        //是否全局化
        public static bool IsWhole()
        {
            // Without a flow number, ModeNumber 404 or 202 qualifies. With one, the first
            // character's code point must be 65-90, an upper-case A-Z. Example: "C" is 67 and
            // passes; "d" is 100 and fails.
            if (!IsHasFlow())
            {
                if (QuanJu.Basic1.ModeNumber.Equals(404) || QuanJu.Basic1.ModeNumber.Equals(202))
                {
                    return true;
                }
            }
            else
            {
                int asNumber = char.ConvertToUtf32(QuanJu.Basic1.FlowNum, 0);
                if (asNumber >= 65 && asNumber <= 90)
                {
                    return true;
                }
            }
            return false;
        }

        //流程号对比
        public static bool IsFlow(string flow)
        {
            // Case-sensitive exact comparison with the current flow number.
            return QuanJu.Basic1.FlowNum.Equals(flow);
        }

        //是否RS485双工机型
        public static bool IsRS485Duplex()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "i":
                case "f":
                case "j":
                case "o":
                    return true;
                default:
                    return false;
            }
        }

        //是否具有流程号
        public static bool IsHasFlow()
        {
            // Flow number "0" marks a device without a flow; every other value counts as having
            // one.
            return !QuanJu.Basic1.FlowNum.Equals("0");
        }

        //是否具有FIR流程号
        public static bool IsHasFIR(string flow)
        {
            // Takes the flow as a parameter instead of reading the current device. The listed
            // flows have no FIR, and every other value, including "0", returns true.
            switch (flow)
            {
                case "C":
                case "A":
                case "I":
                case "K":
                case "a":
                case "f":
                case "g":
                case "i":
                case "j":
                case "k":
                case "l":
                case "o":
                    return false;
                default:
                    return true;
            }
        }

        //是否具有场景模式
        public static bool IsHasScenarioMode()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "C":
                case "d":
                    return true;
                default:
                    return false;
            }
        }

        //是否带有speaker
        public static bool isHasSpeaker()
        {
            // RF builds never report a speaker, whatever the flow.
            if (Uesr.IsRF_Software())
            {
                return false;
            }
            switch (QuanJu.Basic1.FlowNum)
            {
                case "B":
                case "D":
                case "E":
                case "G":
                case "H":
                case "J":
                case "R":
                case "b":
                case "e":
                case "h":
                case "n":
                case "q":
                case "M":
                case "P":
                    return true;
                // Flow "s" depends on the level: engineering level 1 gets false, and level 2 or
                // higher gets true.
                case "s":
                    return getRank() > 1;//开放给普通级别时展示 
                default:
                    return false;
            }
        }

        public static int getDebugNum()
        {
            return debugNum;
        }

        public static void setDebugNum(int num)
        {
            debugNum = num;
        }

        /// <summary>
        /// Debug override read by isHasMirror; the value 1 forces the mirror feature on.
        /// </summary>
        private static int debugNum = 0;

        //是否存在镜像功能
        public static bool isHasMirror()
        {
            // The debug value is checked first, so 1 overrides every build check below. With
            // UesrID fixed at 18, IsYF_Software is true, so without the override the result is
            // false.
            if (getDebugNum() == 1)
            {
                return true;
            }
            if (Uesr.IsRF_Software())
            {
                return false;
            }
            else if (Uesr.IsIAG_Software())
            {
                return false;
            }
            else if (Uesr.IsYF_Software())
            {
                return false;
            }
            else if (Uesr.IsVirtualDevice())
            {
                return false;
            }
            return true;
        }

        //是否存在为虚拟设备
        public static bool IsVirtualDevice()
        {
            if (QuanJu.Basic1.BasicDevice == null)
            {
                return false;
            }
            // A device counts as virtual when its MAC text contains the substring "MAC". When
            // there is no device at all, it is not virtual.
            return QuanJu.Basic1.BasicDevice.MAC.Contains("MAC");
        }

        //是否不显示CH4
        public static bool IsNoDispalyCh4()
        {
            return false;
        }

        //是否为EQ7不带高低切
        public static bool IsEQ7_NoHL()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "k":
                    return true;
            }
            return false;
        }

        //是否为EQ1-6带高低切
        public static bool IsEQ1_6_HL()
        {
            return false;
        }

        //是否为预设40机器
        public static bool IsPreset40()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "A":
                case "G":
                case "I":
                case "J":
                case "K":
                case "H":
                case "P":
                case "i":
                case "n":
                case "q":
                case "r":
                case "M":
                case "R":
                    return true;
            }
            return false;
        }

        //是否n、q、r机器
        public static bool IsPresetVis33_40()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "n":
                case "q":
                case "r":
                    return true;
            }
            return false;
        }

        //预设是否q机器
        public static bool IsPreserFixed8()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "q":
                    return true;
            }
            return false;
        }

        //设备VN第一位
        public static int geDevcieVN1()
        {
            #region
            // Returns the first character of V_devcie as a digit, so "115" gives 1. No device, an
            // empty version or a non-digit first character gives 0.
            if (QuanJu.Basic1.BasicDevice == null)
            {
                return 0;
            }
            int xian_n = 0;
            if (QuanJu.Basic1.BasicDevice.V_devcie != null && QuanJu.Basic1.BasicDevice.V_devcie.Length > 0)
            {
                int.TryParse(QuanJu.Basic1.BasicDevice.V_devcie.Substring(0, 1), out xian_n);
            }
            return xian_n;
            #endregion
        }
        //是否带锁机
        public static bool IsHasLock()
        {
            // Lock support depends only on the leading version digit being 2, 3 or 4.
            switch (geDevcieVN1())
            {
                case 2:
                case 3:
                case 4:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 自动匹配IP设备名
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        public static bool IsAutoMatchIP(string deviceName)
        {
            #region
            // Returns true for any non-null name longer than 15 characters; null or shorter names
            // give false.
            if (deviceName == null)
            {
                return false;
            }
            if (deviceName.Length <= 15)
            {
                return false;
            }
            string str = deviceName.Substring(5, 1);
            string num1 = deviceName.Substring(9, 6);
            return true;
            #endregion
        }

        //是否带有噪声门功能
        public static bool IsHasNoiseGate()
        {
            // Flow "J" always has a noise gate. Flow "B" needs device version 119 or above and a
            // non-IAG build.
            switch (QuanJu.Basic1.FlowNum)
            {
                case "J":
                    return true;
                case "B":
                    if (Uesr.ISVN(119) && !Uesr.IsIAG_Software())
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        //是否具有调音台增益功能
        public static bool IsSoureTrimGain()
        {
            return false;
        }

        //是否带有圆形触发待机功能
        public static bool IsHasTriggerStandby()
        {
            // Needs flow "B" and a V_devcie string of exactly "115".
            if (Uesr.IsFlow("B") && Uesr.IsV_device("115"))
            {
                return true;
            }
            return false;
        }

        //是否进入写频模式
        public static bool IsIntoCW()
        {
            // Reports whether MainWindow.cw is currently visible.
            if (MainWindow.cw.IsVisible)
                return true;
            return false;
        }

        /// <summary>
        /// 判断设备型号
        /// </summary>
        public static bool IsV_device(string vd)
        {
            if (QuanJu.Basic1.BasicDevice == null)
            {
                return false;
            }
            // Exact string equality with the device's V_devcie; without a device the answer is
            // false.
            return vd.Equals(QuanJu.Basic1.BasicDevice.V_devcie);
        }

        //获取用户操作等级
        public static int getRank()
        {
            return Rank;
        }

        public static bool IsSpecificDevice()
        {
            return false;
        }

        //获取子用户ID
        public static int getSubUserID()
        {
            return SubUserID;
        }

        //判断是否YW的用户ID
        public static bool IsYW_Software()
        {
            // UesrID is a constant, so each identity check in this group has a fixed answer for a
            // given build.
            if (UesrID == 4)
                return true;
            return false;
        }

        //判断是否ORR的用户ID
        public static bool IsORR_Software()
        {
            if (UesrID == 5)
                return true;
            return false;
        }

        //判断是否RF的用户ID
        public static bool IsRF_Software()
        {
            if (UesrID == 6)
                return true;
            return false;
        }

        //判断是否SR的用户ID
        public static bool IsSR_Software()
        {
            if (UesrID == 7)
                return true;
            return false;
        }

        //判断是否LF的用户ID
        public static bool IsLF_Software()
        {
            if (UesrID == 8)
                return true;
            return false;
        }

        //判断是否IAG的用户ID
        public static bool IsIAG_Software()
        {
            // Two IDs, 9 and 34, both count as IAG.
            if (UesrID == 9 || UesrID == 34)
                return true;
            return false;
        }

        //判断是否MIDARA的用户ID
        public static bool IsMIDARA_Software()
        {
            if (UesrID == 35)
                return true;
            return false;
        }

        //判断是否DRALAVIO的用户ID
        public static bool IsDRALAVIO_Software()
        {
            if (UesrID == 36)
                return true;
            return false;
        }

        public static bool IsFentetro_Software()
        {
            if (UesrID == 10)
                return true;
            return false;
        }

        public static bool IsElephant_Software()
        {
            if (UesrID == 11)
                return true;
            return false;
        }

        public static bool IsENNE_Software()
        {
            if (UesrID == 12)
                return true;
            return false;
        }

        public static bool IsIxratra_Software()
        {
            if (UesrID == 13)
                return true;
            return false;
        }

        public static bool IsBRIRELIO_Software()
        {
            if (UesrID == 14)
                return true;
            return false;
        }

        public static bool IsEVNETIX_Software()
        {
            if (UesrID == 15)
                return true;
            return false;
        }

        //判断是否YCST的用户ID
        public static bool IsGALVEMEX_Software()
        {
            if (UesrID == 17)
                return true;
            return false;
        }

        //判断是否HZ的用户ID
        public static bool IsHZ_Software()
        {
            if (UesrID == 16)
                return true;
            return false;
        }

        public static bool IsVALLALOR_Software()
        {
            if (UesrID == 20)
                return true;
            return false;
        }

        public static bool IsALLELOR_Software()
        {
            if (UesrID == 21)
                return true;
            return false;
        }

        public static bool IsIxderio_Software()
        {
            if (UesrID == 22)
                return true;
            return false;
        }

        public static bool IsFDB_Software()
        {
            if (UesrID == 23)
                return true;
            return false;
        }

        //判断是否YF的用户ID
        public static bool IsYF_Software()
        {
            if (UesrID == 18)
                return true;
            return false;
        }

        public static bool IsYK_Software()
        {
            if (UesrID == 24)
                return true;
            return false;
        }

        public static bool IsDAP_Software()
        {
            if (UesrID == 25)
                return true;
            return false;
        }

        public static bool IsFL_Software()
        {
            if (UesrID == 26)
                return true;
            return false;
        }

        public static bool IsYC_Software()
        {
            if (UesrID == 28)
                return true;
            return false;
        }

        public static bool IsWELLATRA_Software()
        {
            if (UesrID == 29)
                return true;
            return false;
        }

        public static bool IsWelviza_Software()
        {
            if (UesrID == 32)
                return true;
            return false;
        }

        public static bool IsOmega_Software()
        {
            if (UesrID == 33)
                return true;
            return false;
        }

        public static bool IsWS_QT_Software()
        {
            if (UesrID == 30)
                return true;
            return false;
        }

        public static bool IsAWM_Software()
        {
            if (UesrID == 37)
                return true;
            return false;
        }

        public static bool IsDALTEREX_Software()
        {
            if (UesrID == 38)
                return true;
            return false;
        }

        public static bool IsDalralor_Software()
        {
            if (UesrID == 40)
                return true;
            return false;
        }

        public static bool IsZALRALIO_Software()
        {
            if (UesrID == 39)
                return true;
            return false;
        }

        public static bool IsTY_Software()
        {
            if (UesrID == 41)
                return true;
            return false;
        }

        //判断是否是SR/OMEGA的版本
        public static bool IsSRorOmega_Software()
        {
            // True when either the Omega or the SR identity check passes.
            if (IsOmega_Software() || IsSR_Software())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否为简单模式
        /// </summary>
        /// <returns></returns>
        public static bool IsEasyGroup()
        {
            return false;
        }
    }
}
