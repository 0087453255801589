/*
 * Shared helpers for the host program: Ctrl+Alt shortcut commands for ControlWindow, settings and
 * device-list persistence at startup and exit, file and byte conversions, and lookups from a
 * 0-based channel number to global channel data and EQ pages. There is also a converter from
 * Chinese characters to pinyin initials. ReadConfig copies values from Configs into global state
 * and rebuilds the device table from the DeviceList file. WriteConfig writes that table back
 * through WriteData_DefaultPath, so both directions go through ObjectToBytes and
 * DeserializeWithByte with the same List<ConfingItems_E> type. Most helpers swallow exceptions and
 * return null, false or a default value, so callers check the result instead of catching.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// 公共工具：设置读写、文件与字节转换、通道查找、控制窗口快捷命令
    /// </summary>
    public class Clipboard
    {
        #region 控制窗口快捷命令

        /// <summary>
        /// 命令放在内部类中，只有控制窗口用到时才创建（不用界面的代码不会加载它们）
        /// </summary>
        private static class Commands
        {
            /// <summary>
            /// Static readonly initializers run together, in this order, before the first read of
            /// any command property below, so that one access registers all six Ctrl+Alt bindings
            /// at once.
            /// </summary>
            public static readonly RoutedCommand UserCommands = Create("UserCommands", Key.T, "test");
            public static readonly RoutedCommand tabItemCommands = Create("tabItemCommands", Key.S, "switch");
            public static readonly RoutedCommand Tab_preset = Create("Tab_preset", Key.D, "preset");
            public static readonly RoutedCommand OpenController = Create("OpenController", Key.B, "BMP");
            public static readonly RoutedCommand updateModel = Create("updateModel", Key.M, "updateMode");
            public static readonly RoutedCommand Remote_down = Create("Remote_down", Key.R, "Remote_down");

            /// <summary>
            /// Ctrl+Alt+键；参数是ControlWindow.CommandBinding_Executed分辨命令用的字符串
            /// </summary>
            private static RoutedCommand Create(string name, Key key, string parameter)
            {
                // The owner type is Clipboard, but the binding is registered on the ControlWindow
                // class, so the shortcut is active in any ControlWindow instance without each
                // window adding its own KeyBinding.
                RoutedCommand command = new RoutedCommand(name, typeof(Clipboard));
                KeyBinding binding = new KeyBinding(command, key, ModifierKeys.Control | ModifierKeys.Alt);
                // ControlWindow.CommandBinding_Executed matches this parameter, not the command.
                // For example, Ctrl+Alt+M delivers "updateMode", which is not the command name
                // updateModel.
                binding.CommandParameter = parameter;
                CommandManager.RegisterClassInputBinding(typeof(ControlWindow), binding);
                return command;
            }
        }

        /// <summary>
        /// Reading any one of these accessors first causes every command in Commands to be created
        /// and bound.
        /// </summary>
        public static RoutedCommand UserCommands { get { return Commands.UserCommands; } }
        public static RoutedCommand tabItemCommands { get { return Commands.tabItemCommands; } }
        public static RoutedCommand Tab_preset { get { return Commands.Tab_preset; } }
        public static RoutedCommand OpenController { get { return Commands.OpenController; } }
        public static RoutedCommand updateModel { get { return Commands.updateModel; } }
        public static RoutedCommand Remote_down { get { return Commands.Remote_down; } }

        #endregion

        #region 设置读写

        /// <summary>
        /// 设备列表的数据文件（程序目录下）
        /// </summary>
        const string DeviceListFile = "DeviceList";

        /// <summary>
        /// 启动时读取设置（主题、语言、延时单位、灵敏度类型、Q类型、远程控制服务器），
        /// 并把上次保存的设备列表经Main_Table.addDeives读回
        /// </summary>
        public void ReadConfig()
        {
            Configs configs = new Configs();
            // A missing key makes GetConfig return null, which falls to the default of 1, as does
            // any unknown value. "Balck" maps to 2 and "GL" to 3.
            switch (configs.GetConfig("Theme"))
            {
                case "Balck":
                    QuanJu.Basic1.Theme = 2;
                    break;
                case "GL":
                    QuanJu.Basic1.Theme = 3;
                    break;
                default:
                    QuanJu.Basic1.Theme = 1;
                    break;
            }
            // Any value other than exactly "English", including a missing key, gives Language 1.
            QuanJu.Basic1.Language = "English".Equals(configs.GetConfig("Language")) ? 2 : 1;
            int n;
            // Each numeric setting keeps its current value when its key is missing or is not an
            // integer. The variable n is reused for every parse.
            if (int.TryParse(configs.GetConfig("delayType"), out n))
            {
                Uesr.delayType = n;
            }
            if (int.TryParse(configs.GetConfig("SenType"), out n))
            {
                QuanJu.Basic1.SEN_TYPE = n;
            }
            if (int.TryParse(configs.GetConfig("QType"), out n))
            {
                QuanJu.Basic1.QType = n;
            }
            // The already loaded Configs instance is passed on, so the server settings come from
            // the same file read.
            VALLALOR_TCPclient.ReadConfig(configs);
            // A missing DeviceList file, an unreadable one, or one holding another type all become
            // null here, so startup goes on with an empty device table.
            List<ConfingItems_E> items = DeserializeWithByte<List<ConfingItems_E>>(ReadData_DefaultPath(DeviceListFile));
            if (items != null)
            {
                foreach (ConfingItems_E ce in items)
                {
                    // Devices are added in saved order, which is the table order that WriteConfig
                    // wrote.
                    MainWindow.main_Table.addDeives(ce);
                }
            }
        }

        /// <summary>
        /// 退出时按列表顺序保存设备列表（设置已由MainWindow.OnClosing写入）：手动添加的IP前加"M"，
        /// RS485设备的IP本身以"RS485-"开头；演示设备不保存
        /// </summary>
        public void WriteConfig()
        {
            // The list is built fresh and written whole, so the file mirrors the current table. A
            // table holding only skipped devices still writes an empty list.
            List<ConfingItems_E> items = new List<ConfingItems_E>();
            foreach (Device_Info di in MainWindow.main_Table.Main_DeivesData)
            {
                // Devices whose MAC contains the lowercase text "mac" are not saved. The check is
                // case-sensitive.
                if (di.MAC.Contains("mac"))
                {
                    continue;
                }
                // C_IP gets an "M" prefix only when the IP is in UDP_tool.SearchDeviceIPs. For
                // example, an IP text x is saved as "Mx"; any other IP is saved as it is.
                items.Add(new ConfingItems_E
                {
                    C_name = di.AutoName,
                    C_version = di.Name,
                    C_mode = di.Model,
                    C_chNum = di.TDString,
                    C_mac = di.MAC,
                    C_IP = UDP_tool.SearchDeviceIPs.Contains(di.IP) ? "M" + di.IP : di.IP,
                    C_V = di.Version,
                    C_Time = di.FindTime,
                    C_Input = di.InputTD,
                    C_Output = di.OutputTD,
                    C_V_Tag = di.V_Tag,
                    C_V_num = di.V_num,
                    C_Maxgain = di.MaxGain,
                    C_flowNum = di.FlowNum
                });
            }
            // Serialization and write failures are swallowed inside WriteData_DefaultPath, so
            // saving never throws at exit.
            WriteData_DefaultPath(DeviceListFile, items);
        }

        #endregion

        /// <summary>
        /// 发送结构体数据到当前设备
        /// </summary>
        public void SendStruct(Struct_test.Gongneng gongneng, Struct_test.Responsed responsed, int chx, int link, object data)
        {
            // The fourth argument is always 0; in that slot getCH_RMS_Auto passes
            // in_out_flag.Output. The values of chx and link pass through unchanged.
            UDP.SendStruct(gongneng, responsed, chx, 0, link, data);
        }

        #region 文件

        /// <summary>
        /// 选择文件并读出全部字节，取消时返回null
        /// </summary>
        public static byte[] Opendata_Stream(string filter)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = filter;
            // ShowDialog returns bool?, and both false (cancel) and null count as no file chosen.
            if (dialog.ShowDialog() != true)
            {
                return null;
            }
            try
            {
                // Read errors such as a locked file also become null, so a caller cannot tell them
                // apart from a cancel.
                return File.ReadAllBytes(dialog.FileName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 选择保存位置并写入字节，保存成功返回true
        /// </summary>
        public static bool Savedata_Stream(byte[] data, string ext, string filter)
        {
            // This check comes before the dialog, so a null buffer never prompts the user.
            if (data == null)
            {
                return false;
            }
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.DefaultExt = ext;
            dialog.Filter = filter;
            // With AddExtension set, a name typed without an extension gets DefaultExt appended.
            dialog.AddExtension = true;
            if (dialog.ShowDialog() != true)
            {
                return false;
            }
            try
            {
                File.WriteAllBytes(dialog.FileName, data);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 读取程序目录下的数据文件，不存在时返回null
        /// </summary>
        public static byte[] ReadData_DefaultPath(string name)
        {
            // The path is built from the process working directory, not from the executable's
            // folder that Configs.FilePath uses. The two differ when the program is started from
            // another directory.
            string path = Path.Combine(Environment.CurrentDirectory, name);
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                return File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 把对象序列化后写到程序目录下的数据文件（用DeserializeWithByte读回）
        /// </summary>
        public static void WriteData_DefaultPath(string name, object data)
        {
            // Null data, or a graph the formatter cannot serialize, gives null bytes. In that case
            // nothing is written and any older file stays as it was.
            byte[] bytes = ObjectToBytes(data);
            if (bytes == null)
            {
                return;
            }
            try
            {
                File.WriteAllBytes(Path.Combine(Environment.CurrentDirectory, name), bytes);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 字节与对象

        /// <summary>
        /// 对象二进制序列化（类需标记[Serializable]），失败返回null
        /// </summary>
        public static byte[] ObjectToBytes(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // The whole object graph reachable from obj is serialized. Every type in it
                    // must be marked [Serializable], or the exception turns into a null result.
                    new BinaryFormatter().Serialize(ms, obj);
                    return ms.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 二进制反序列化，失败或类型不符时返回默认值
        /// </summary>
        public static T DeserializeWithByte<T>(byte[] data)
        {
            // Null or empty input returns default(T) without using the formatter. That is null for
            // reference types such as List and zero or false for value types.
            if (data == null || data.Length == 0)
            {
                return default(T);
            }
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    object obj = new BinaryFormatter().Deserialize(ms);
                    // The type test makes a file holding some other type yield default(T) instead
                    // of throwing an invalid cast.
                    if (obj is T)
                    {
                        return (T)obj;
                    }
                }
            }
            catch (Exception)
            {
            }
            return default(T);
        }

        /// <summary>
        /// 从XAML字符串还原对象（保存时用XamlServices.Save），失败返回null
        /// </summary>
        public static object getObject_XmlString(string xaml)
        {
            if (string.IsNullOrEmpty(xaml))
            {
                return null;
            }
            try
            {
                // The XAML text is parsed through an XmlReader. Malformed markup or unknown types
                // throw, which gives null.
                return System.Windows.Markup.XamlReader.Load(System.Xml.XmlReader.Create(new StringReader(xaml)));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 设备名称等字节转字符串，遇到第一个0结束
        /// </summary>
        public static string BytestoString(byte[] bytes)
        {
            if (bytes == null)
            {
                return "";
            }
            // Decoding stops at the first zero byte. For example, a 16-byte name field holding 5
            // bytes and then zeros decodes only those 5 bytes. With no zero at all, the whole
            // array is used.
            int len = Array.IndexOf(bytes, (byte)0);
            if (len < 0)
            {
                len = bytes.Length;
            }
            // Encoding.Default is the same encoding getBytes4Str writes with, so text that fits
            // survives a round trip.
            return Encoding.Default.GetString(bytes, 0, len);
        }

        /// <summary>
        /// 字符串转定长字节，不足补0，超出截断
        /// </summary>
        public static byte[] getBytes4Str(string str, int length)
        {
            // The result is always exactly length bytes and starts zero-filled, so a null string
            // gives all zeros.
            byte[] result = new byte[length];
            if (str != null)
            {
                byte[] bytes = Encoding.Default.GetBytes(str);
                // Truncation counts bytes, not characters. For example, 10 bytes of text with
                // length 8 keeps the first 8 bytes, and with a multibyte encoding the last
                // character may be split.
                Array.Copy(bytes, result, Math.Min(bytes.Length, length));
            }
            return result;
        }

        /// <summary>
        /// 两个字节数组内容相同返回true
        /// </summary>
        public static bool compare_byteArr(byte[] a, byte[] b)
        {
            // Two nulls compare equal, while one null and one array do not.
            if (a == null || b == null)
            {
                return a == b;
            }
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 通道

        /// <summary>
        /// 输入通道数据，通道号从0开始
        /// </summary>
        public static Channels getCHInput(int ch)
        {
            // Numbers outside 0..7 return null; getCH_RMS_Auto checks for this.
            switch (ch)
            {
                case 0: return QuanJu.CH1;
                case 1: return QuanJu.CH2;
                case 2: return QuanJu.CH3;
                case 3: return QuanJu.CH4;
                case 4: return QuanJu.CH5;
                case 5: return QuanJu.CH6;
                case 6: return QuanJu.CH7;
                case 7: return QuanJu.CH8;
                default: return null;
            }
        }

        /// <summary>
        /// 输出通道数据，通道号从0开始
        /// </summary>
        public static Channels_out getCHOutput(int ch)
        {
            switch (ch)
            {
                case 0: return QuanJu.CH_out1;
                case 1: return QuanJu.CH_out2;
                case 2: return QuanJu.CH_out3;
                case 3: return QuanJu.CH_out4;
                case 4: return QuanJu.CH_out5;
                case 5: return QuanJu.CH_out6;
                case 6: return QuanJu.CH_out7;
                case 7: return QuanJu.CH_out8;
                default: return null;
            }
        }

        /// <summary>
        /// EQ窗口中通道的EQ页（in_out_flag为0的EQ数据）
        /// </summary>
        public static Page.Page_Input_Tongdao_one getCHOutput_EQ(byte ch)
        {
            // The window is only dereferenced in a matching case, so a ch outside 0..7 returns
            // null even while no window exists.
            EQWindow44 window = QuanJu.inputWindow;
            switch (ch)
            {
                case 0: return window.input_tongdao1;
                case 1: return window.input_tongdao2;
                case 2: return window.input_tongdao3;
                case 3: return window.input_tongdao4;
                case 4: return window.input_tongdao5;
                case 5: return window.input_tongdao6;
                case 6: return window.input_tongdao7;
                case 7: return window.input_tongdao8;
                default: return null;
            }
        }

        /// <summary>
        /// 10段输出EQ窗口中通道的EQ页（in_out_flag为1的EQ数据）
        /// </summary>
        public static Page.Page_Output_Tongdao_one_10 getXC44CHOutput_EQ(byte ch)
        {
            // As in getCHOutput_EQ, out-of-range numbers return null without touching the window.
            OutEQ10Window window = QuanJu.outputWindow10;
            switch (ch)
            {
                case 0: return window.out_tongdao1;
                case 1: return window.out_tongdao2;
                case 2: return window.out_tongdao3;
                case 3: return window.out_tongdao4;
                case 4: return window.out_tongdao5;
                case 5: return window.out_tongdao6;
                case 6: return window.out_tongdao7;
                case 7: return window.out_tongdao8;
                default: return null;
            }
        }

        /// <summary>
        /// EQ段数据改变后：按EQ_duan_list移动节点并重画曲线
        /// </summary>
        public static void EQinvalidate(Page.Page_Input_Tongdao_one page, int segment)
        {
            MyTool.EQ_Math math = page.eq_math;
            System.Windows.Controls.Primitives.Thumb thumb = page.thumbs[segment];
            // These lines centre the thumb on the segment's point. Left is EQduan_Hz minus half
            // the thumb width. Top is the boost, plus half the canvas height, minus half the thumb
            // height: for example, boost 0 on a 200-high canvas with a 10-high thumb gives top 95.
            math.My_EQs[segment].thumbleft = math.EQ_duan_list[segment].EQduan_Hz - thumb.Width / 2;
            math.My_EQs[segment].thumbtop = math.EQ_duan_list[segment].EQduan_Boost - thumb.Height / 2 + math.canvas_ActualHeight / 2;
            // This segment's line is redrawn first and then the combined line, in that order.
            math.setPloyLine_one(segment);
            math.setPloyLine(10);
        }

        /// <summary>
        /// 10段输出EQ页的EQinvalidate
        /// </summary>
        public static void EQinvalidate_XC44Output(Page.Page_Output_Tongdao_one_10 page, int segment)
        {
            // Placement and redraw work as in EQinvalidate, but use the page's EqMath_H and
            // thumbs_H.
            var math = page.EqMath_H;
            var thumb = page.thumbs_H[segment];
            math.My_EQs[segment].thumbleft = math.EQ_duan_list[segment].EQduan_Hz - thumb.Width / 2;
            math.My_EQs[segment].thumbtop = math.EQ_duan_list[segment].EQduan_Boost - thumb.Height / 2 + math.canvas_ActualHeight / 2;
            math.setPloyLine_one(segment);
            math.setPloyLine(10);
        }

        /// <summary>
        /// 自动有效值限幅开启时，向设备询问该通道重新计算后的限幅门限
        /// </summary>
        public static void getCH_RMS_Auto(int ch)
        {
            Channels_out channels_Out = getCHOutput(ch);
            // Nothing is sent in test mode (QuanJu.TestFalge), for a ch outside 0..7, or when the
            // channel's automatic RMS limit is off.
            if (QuanJu.TestFalge || channels_Out == null || !channels_Out.RMS_Auto)
            {
                return;
            }
            // Only a query with null data is sent, for this output channel.
            UDP.SendStruct(Struct_test.Gongneng.有效值限幅门限, Struct_test.Responsed.询问, (byte)ch, Struct_test.in_out_flag.Output, 0, null);
        }

        /// <summary>
        /// 以当前值重新触发依赖属性的改变回调（如重新发送数据）
        /// </summary>
        public static void refrashDependencyProperty(DependencyObject obj, DependencyProperty property)
        {
            if (obj == null)
            {
                return;
            }
            // GetMetadata(obj) returns the metadata for obj's actual type, so a callback from an
            // overridden registration is the one called.
            PropertyChangedCallback callback = property.GetMetadata(obj).PropertyChangedCallback;
            if (callback != null)
            {
                object value = obj.GetValue(property);
                // The old and new values are the same object, so a callback that compares them
                // sees no change. Only callbacks that act on NewValue alone do anything.
                callback(obj, new DependencyPropertyChangedEventArgs(property, value, value));
            }
        }

        #endregion

        #region 界面

        /// <summary>
        /// 沿可视树向上找指定类型的父元素，没有时返回null
        /// </summary>
        public static T GetParentObject<T>(FrameworkElement element) where T : FrameworkElement
        {
            // The walk starts at the element itself, so an element that already is a T is returned
            // as it is.
            DependencyObject parent = element;
            while (parent != null)
            {
                if (parent is T)
                {
                    return (T)parent;
                }
                // VisualTreeHelper.GetParent accepts only Visual or Visual3D. Other objects, such
                // as content elements, go up the logical tree instead.
                parent = (parent is Visual || parent is System.Windows.Media.Media3D.Visual3D) ? VisualTreeHelper.GetParent(parent) : LogicalTreeHelper.GetParent(parent);
            }
            return null;
        }

        /// <summary>
        /// 无边框窗口最大化时留出任务栏的边距
        /// </summary>
        public static Thickness getTaskbarThickness()
        {
            // WorkArea is the primary screen minus the taskbar, and each margin is the gap on its
            // side. For example, a 40-high taskbar at the bottom of a 1080-high screen gives a
            // bottom margin of 40.
            Rect work = SystemParameters.WorkArea;
            return new Thickness(work.Left, work.Top,
                SystemParameters.PrimaryScreenWidth - work.Right,
                SystemParameters.PrimaryScreenHeight - work.Bottom);
        }

        #endregion

        #region 拼音

        // GB2312一级汉字按拼音排序，各声母首字的区位码（高字节*256+低字节）
        private static readonly int[] pyCodes = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        /// <summary>
        /// There are 23 letters for 24 codes. Letter i covers codes from pyCodes[i] up to
        /// pyCodes[i+1], so reading pyCodes[i + 1] in the loop never runs past the array.
        /// </summary>
        private const string pyLetters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// 汉字转拼音首字母（用于名称搜索），其它字符不变
        /// </summary>
        public static string GetPYString(string str)
        {
            if (str == null)
            {
                return "";
            }
            // Code page 936 gives each Chinese character its two-byte GB code.
            Encoding gb2312 = Encoding.GetEncoding(936);
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                // ASCII characters are copied unchanged.
                if (c < 0x80)
                {
                    sb.Append(c);
                    continue;
                }
                byte[] b = gb2312.GetBytes(c.ToString());
                char letter = c;
                // A character that does not encode to two bytes, or whose code lies outside the
                // table's first and last entries, is appended unchanged.
                if (b.Length == 2)
                {
                    // The code is the high byte times 256 plus the low byte, the same form used
                    // for pyCodes.
                    int code = b[0] * 256 + b[1];
                    for (int i = 0; i < pyLetters.Length; i++)
                    {
                        if (code >= pyCodes[i] && code < pyCodes[i + 1])
                        {
                            letter = pyLetters[i];
                            break;
                        }
                    }
                }
                sb.Append(letter);
            }
            return sb.ToString();
        }

        #endregion
    }
}
