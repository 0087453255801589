/*
 * Decides whether the program runs with administrator rights, using an "Admin Key" file in the
 * working directory or a "DSP CDkey" file on a removable drive that must match that drive's volume
 * serial number. Both files hold text in the reversible hex form made by encryption_PWD and read
 * back by cracking_PWD, and both carry the marker "12" and a getTicks_S time stamp.
 * ReadIsAdministrator sets the shared IsAdministrator flag after advancing a StartTime value kept
 * through Configs. Device admin bytes and a management code are also derived here.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.Text;
using 上位机控制程序1.Udp;
using System.Management; 
using System.Windows.Input;

namespace 上位机控制程序1.FileTools
{
    class PasswordTool
    {
        /** 是否拥有管理员权限**/
        public static bool IsAdministrator;

        /// <summary>
        /// Reads StartTime from Configs (0 when missing or unparsable). Only when the current
        /// getTicks_S value is larger does it store that value and return true; an equal or smaller
        /// value writes nothing and returns false.
        /// </summary>
        public static bool UpdateSatrtTime() {
            Configs config = new Configs();
            int sysTime = 0;
            string sysTimeStr = config.GetConfig("StartTime");
            if (sysTimeStr != null) {
                int.TryParse(sysTimeStr, out sysTime);
            }
            int nowTicks = UDP_tool.getTicks_S();
            if (nowTicks > sysTime) {
                config.UpdateConfig("StartTime", "" + nowTicks);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts the file only if its decrypted first line, minus its first and last characters,
        /// has at least 22 characters: a 10-digit upper bound, the marker "12", then a 10-digit
        /// lower bound. The current getTicks_S value must lie strictly between the bounds, and the
        /// last write time may be at most 30 seconds after the creation time. A missing file, a
        /// short or non-numeric key, or any exception gives false.
        /// </summary>
        public static bool IsAdminKeyFile() {
            string path = System.Environment.CurrentDirectory + "/Admin Key";
            if (!File.Exists(path)) {
                return false;
            }
            StreamReader sr;
            string CDkey;
            try {
                sr = new StreamReader(path, Encoding.Default);
                CDkey = sr.ReadLine();
                sr.Close();
                CDkey = cracking_PWD(CDkey);
                CDkey = CDkey.Substring(1, CDkey.Length - 2);            // 去首尾无用字符串
                if (CDkey.Length >= 22) {
                    int nowTime = int.Parse(CDkey.Substring(0, 10));
                    string code = CDkey.Substring(10, 2);
                    int createTime = int.Parse(CDkey.Substring(12, 10));
                    int UDP_Ticks = UDP_tool.getTicks_S();
                    DateTime t1 = File.GetLastWriteTime(path);
                    int lastTime = UDP_tool.getTicks_S(t1.Ticks);
                    int SysTime = UDP_tool.getTicks_S(File.GetCreationTime(path).Ticks);
                    if (code == ((byte)0x12).ToString("X2") && lastTime <= (SysTime + 30) && UDP_Ticks > createTime && UDP_Ticks < nowTime) {
                        return true;
                    }
                }
            } catch {
            }
            return false;
        }
        /// <summary>
        /// 读取管理员权限
        /// </summary>
        public static void ReadIsAdministrator() {
            // The key file is checked again only when UpdateSatrtTime advanced the stored time;
            // otherwise IsAdministrator keeps its previous value.
            if (UpdateSatrtTime()) {
                IsAdministrator = IsAdminKeyFile();
            }
            // Whenever the flag ends up false, the Admin Key file is deleted.
            if (!IsAdministrator) {
                string path = System.Environment.CurrentDirectory + "/Admin Key";
                if (File.Exists(path)) {
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// 判断是否插入U盘并且U盘里存在指定的文件。
        /// </summary>
        public static bool IsAdministratorDriveCDkey() {
            // The break below ends the loop at the first matching drive, so a later drive cannot
            // reset the result.
            bool IsF = false;
            DriveInfo[] s = DriveInfo.GetDrives();
            foreach (DriveInfo drive in s) {
                if (drive.DriveType == DriveType.Removable && drive.IsReady) {
                    string sss = getVolumeSerialNumber(drive.Name);            // 获取u盘序列号          
                    string path = drive.RootDirectory.FullName + "/DSP CDkey";
                    string CDkey = getFileCDkey(path);                         // 获取u盘CDkey
                    // The decrypted key is laid out as serial + "12" + 10-digit time, as
                    // setFileCDkey writes it. Example: a 20-character key gives its last 10
                    // characters as the time, the 2 before them as the marker and the first 8 as
                    // the serial.
                    if (CDkey.Length > 12) {
                        string sysTime = CDkey.Substring(CDkey.Length - 10, 10);
                        string b = CDkey.Substring(CDkey.Length - 12, 2);
                        CDkey = CDkey.Substring(0, CDkey.Length - 12);
                        int t2 = 0;
                        int.TryParse(sysTime, out t2);
                        DateTime t1 = File.GetLastWriteTime(path);
                        int t3 = UDP_tool.getTicks_S(t1.Ticks);
                        Console.WriteLine(t2 + " 时间对比 " + t3 + " " + b);
                        // The file's last write time may be at most 30 seconds after the time
                        // stored inside it.
                        if (b == ((byte)0x12).ToString("X2") && t3 <= (t2 + 30)) {
                            IsF = sss == CDkey;
                            Console.WriteLine(IsF + " 查找U盘 " + sss + "  " + drive.Name + " " + CDkey);                             // 查看匹配参数
                            if (IsF) {
                                break;                                                 // 匹配成功则跳出循环
                            }
                        }
                    }
                }
            }
            return IsF;
        }

        //根据盘符获取其序列号
        public static string getVolumeSerialNumber(string Name) {
            string sInfo = "";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk");
            foreach (ManagementObject disk in searcher.Get()) {
                if (Name.StartsWith(disk["Name"].ToString())) {
                    sInfo = (string)disk["VolumeSerialNumber"];
                    break;
                }
            }
            return sInfo;
        }

        /// <summary>
        /// Any failure, including a file that cannot be opened for read-write access, yields an
        /// empty string, which the caller rejects by its length.
        /// </summary>
        private static string getFileCDkey(string path) {
            string key = "";
            try {
                FileStream fs_R = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
                List<byte> data = new List<byte>();
                fs_R.Position = 0;
                for (int i = 0; i < fs_R.Length; i++) {
                    data.Add((byte)fs_R.ReadByte());
                }
                fs_R.Close();
                key = cracking_PWD(Clipboard.BytestoString(data.ToArray()));
            } catch {                                                                                 //加入通用异常处理
            }
            return key;
        }
        /// <summary>
        /// 特定的目录创建使用 将CDkey输出到指定路径
        /// </summary>
        /// <param name="path"></param>
        /// <param name="key"></param>
        public static void setFileCDkey(string path, string key) {
            // Appends "12" and the current getTicks_S value before encrypting, giving the layout
            // that IsAdministratorDriveCDkey splits from the end.
            try {
                key += ((byte)0x12).ToString("X2") + UDP_tool.getTicks_S();
                key = encryption_PWD(key);
                FileStream fs_R = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                fs_R.SetLength(0);
                byte[] write_data = Encoding.Default.GetBytes(key);
                fs_R.Write(write_data, 0, write_data.Length);
                fs_R.Close();
            } catch {
            }
            return;
        }

        
        /// <summary>
        /// 将CDkey输出到指定路径
        /// </summary>
        /// <param name="key"></param>
        public static void setFileCDkey(string key) {
            // Same layout and encoding as the path overload; nothing is written if the save dialog
            // is cancelled, and errors are swallowed.
            try {
                var willSaveFile = new Microsoft.Win32.SaveFileDialog();
                willSaveFile.Title = "Save File";
                willSaveFile.FileName = "DSP CDkey";
                willSaveFile.RestoreDirectory = true;
                if (willSaveFile.ShowDialog() == true) {
                    using (System.IO.FileStream fs = new System.IO.FileStream(willSaveFile.FileName, FileMode.OpenOrCreate)) {
                        fs.SetLength(0);
                        key += ((byte)0x12).ToString("X2") + UDP_tool.getTicks_S();
                        key = encryption_PWD(key);
                        byte[] data = Encoding.Default.GetBytes(key);
                        fs.Write(data, 0, data.Length);
                        fs.Close();
                    }
                }

            } catch {
            }
        }

        /// <summary>
        /// 破解口令，还原密码
        /// </summary>
        /// <param name="pwd_code"></param>
        /// <returns></returns>
        public static string cracking_PWD(string pwd_code) {
            if (pwd_code == null || pwd_code.Length < 2) {
                return "";
            }
            string PWD = "";
            List<byte> bytes = new List<byte>();
            // Each full group of 5 hex digits is a decimal number aaabbb: the quotient by 1000 is
            // the first byte and the remainder the second. Example: "0FE2A" = 65066 gives bytes 65
            // and 66. A shorter tail group is one byte times 123, so it is divided by 123. Null or
            // fewer than 2 characters gives an empty string.
            for (int i = 0; i < pwd_code.Length; i += 5) {
                string code = "";
                if (i + 4 < pwd_code.Length) {
                    code = pwd_code.Substring(i, 5);
                    long code2 = Convert.ToInt64(code, 16);//本质为16进制，接收时转为16进制
                    long code3 = code2 / 1000;
                    long code4 = code2 % 1000;
                    bytes.Add((byte)code3);
                    bytes.Add((byte)code4);
                } else {
                    code = pwd_code.Substring(i, (pwd_code.Length - i));//不满5位时的解密情况
                    long code2 = Convert.ToInt64(code, 16) / 123;//本质为16进制，接收时转为16进制
                    bytes.Add((byte)code2);
                }
            }
            // Uses the default code page and strips trailing NUL characters.
            PWD = Encoding.Default.GetString(bytes.ToArray()).TrimEnd(new char[] { '\0' });
            return PWD;
        }
        
        /// <summary>
        /// 口令加密
        /// </summary>
        /// <param name="pwd"></param>
        public static string encryption_PWD(string pwd) {
            if (pwd == null || pwd.Length < 1) {
                return "";
            }
            string pwd_code = "";
            byte[] PWD = Encoding.Default.GetBytes(pwd);
            // Each pair of bytes is written as two three-digit decimals, and the six-digit result
            // is written in hex. Example: 65 and 66 give "065066" = 65066 = FE2A, padded to
            // "0FE2A". The largest pair, 255 and 255, gives 3E517, which is 5 digits.
            for (int i = 0; i < PWD.Length; i += 2) {
                string code = "";
                if (i + 1 < PWD.Length) //正常情况
                {
                    code = PWD[i].ToString("D3") + PWD[i + 1].ToString("D3");
                    code = Convert.ToInt64(code).ToString("X");
                    if (code.Length < 5) {
                        code = "0" + code;
                    }
                } else //pwd有奇数位时，最后一位单独乘123
                {
                    // A lone final byte is multiplied by 123: 255 * 123 = 31365 = 7A85, at most 4
                    // digits, so cracking_PWD reads it as a short tail.
                    code = (PWD[i] * 123).ToString("X");
                }
                pwd_code += code;
            }
            return pwd_code;
        }

        ///<summary>
        /// ByDSP 密码算法
        /// </summary>
        /// <param name="di"></param>
        public static byte[] getAdminPwd(Variable.Device_Info di) {
            // Each MAC byte is multiplied by AdministratorCode and only the low 8 bits are kept,
            // so 26 times 3 gives 78. If the MAC does not parse to exactly 6 bytes, the new array
            // is returned unfilled.
            byte[] data = UDP_tool.HexStrtoMac(di.MAC);
            byte[] Admin = new byte[6];
            if (data != null && data.Length == 6) {
                for (int i = 0; i < 6; i++) {
                    Admin[i] = (byte)(data[i] * di.AdministratorCode & 0xff);
                }
                return Admin;
            }
            return Admin;
        }

        ///<summary>
        /// 当前目录是否有DSPCDKEY文件
        /// </summary>
        public static bool IsAdministratorFile() {
            string path = System.Environment.CurrentDirectory + "/DSP CDkey";
            return File.Exists(path);
        }


        /// <summary>
        /// 给密钥 随机加密生成管理码
        /// </summary>
        public static int getRandomPwd(int num) {
            // v1 reverses num's digits, and v2 = 3 + v1 % 4 is how many leading digits of
            // reverse(num * v2 + v1) are returned. Example: 1234 gives v1 = 4321, v2 = 4, 4936 +
            // 4321 = 9257, reversed 7529. Substring throws if fewer than v2 digits remain.
            int v1 = ReverseInt(num);
            int v2 = 3 + v1 % 4;
            num = num * v2 + v1;
            int v3 = int.Parse(ReverseInt(num).ToString().Substring(0, v2));
            return v3;
        }

        /// <summary>
        /// Zeros that become leading are dropped, so 1200 gives 21; because % keeps the sign, -12
        /// gives -21.
        /// </summary>
        public static int ReverseInt(int number) {
            int result = 0;
            while (number != 0) {
                int reminder = number % 10;
                result = result * 10 + reminder;
                number = number / 10;
            }
            return result;
        }

    }
}
