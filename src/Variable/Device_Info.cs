/*
 * Holds one device's identity and status as a bindable object. It is filled from a
 * Basic_information structure, from saved configuration or group records, or by copying another
 * instance. Setters skip work when the value is unchanged, and most displayed properties raise
 * PropertyChanged so bound views refresh. Several setters derive other state: a long Name is
 * parsed by fixed character positions into Model, Version, FlowNum and Line_mode; Version yields
 * V_devcie and V_devcieNum; channel counts yield ModeNumber and TDString; State_num yields State.
 * Because of this chaining, the order of assignments in the constructors and copy methods decides
 * which values survive.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    public class Device_Info : INotifyPropertyChanged
    {
        private int id;                            /////数组下标
        private string name = "";                      /////名称
        private string autoName;                   /////全局名称
        private string model;                      ///// 机器型号
        private string flowNum;                      ///// 产品标识
        private int maxGain;                        /////最大增益
        private int inputTD;                         ///// 输入通道
        private int outputTD;                      ///// 输出通道
        private string tdString;          ///// 通道字符
        /// <summary>
        /// -1 marks "not yet set"; parsing a long Name overwrites it.
        /// </summary>
        private int line_mode=-1;                    ///// 线路模拟终端数量
        /// <summary>
        /// Starts at -1, so the State_num setter, which ignores equal values, leaves State null
        /// until a different number is assigned.
        /// </summary>
        private int state_num=-1;                    ///// 正常 还是故障
        private string state;                     /////设备状态
        private bool online;                       /////是都在线
        private string mac;                          ///// mac地址
        private string ip;                           ///// IP地址
        public int IpMode;                            ///// IP模式
        public int IpSetMode;                        ///// IP设置方式
        public int AdministratorCode;                ///// 管理员权限
        public bool deviceLock;                       ///// 是否已经锁定
        public bool isLockUp;                        ///// 是否已经锁定
        private bool location;                     ///// 指示灯是否被点亮
        private string version;                    ///// 软件版本
        public int V_devcieNum;                        ///// 设备型号版本

        public Device_Info()
        {
            this.FindTime = DateTime.Now;
        }

        /// <summary>
        /// Builds from saved group entries. Identity comes from the first entry, and the output
        /// channel count equals the number of entries, e.g. 8 entries give OutputTD 8. An empty or
        /// null list leaves every member at its default, including FindTime.
        /// </summary>
        public Device_Info(List<SaveGroup_Info> sgi_ls)
        {
            if (sgi_ls != null && sgi_ls.Count > 0)
            {
                this.FindTime = DateTime.Now;
                this.AutoName = sgi_ls[0].Name;
                this.MAC = sgi_ls[0].MAC;
                this.Model = sgi_ls[0].Model;
                this.IP = sgi_ls[0].IP;
                this.OutputTD = sgi_ls.Count;
            }
        }

        /// <summary>
        /// Takes identity and output channel count from the group's SGInfo; a null group leaves the
        /// object at its defaults.
        /// </summary>
        public Device_Info(Group_Info groupInfo)
        {
            if (groupInfo != null)
            {
                this.FindTime = DateTime.Now;
                this.AutoName = groupInfo.SGInfo.Name;
                this.MAC = groupInfo.SGInfo.MAC;
                this.Model = groupInfo.SGInfo.Model;
                this.IP = groupInfo.SGInfo.IP;
                this.OutputTD = groupInfo.SGInfo.OutTD;
            }
        }


        /// <summary>
        /// Name is assigned first, so whatever its parser derives (Model, Version, V_Tag, V_num,
        /// FlowNum) is then overwritten by the stored values. TDString is also replaced by the
        /// generated text whenever InputTD or OutputTD differs from its current value.
        /// </summary>
        public Device_Info(ConfingItems_E ce)
        {
            this.AutoName = ce.C_name;
            this.Name = ce.C_version;
            this.Model = ce.C_mode;
            this.TDString = ce.C_chNum;
            this.MAC = ce.C_mac;
            this.IP = ce.C_IP;
            this.Version = ce.C_V;
            this.FindTime = ce.C_Time;
            this.InputTD = ce.C_Input;
            this.OutputTD = ce.C_Output;
            this.V_Tag = ce.C_V_Tag;
            this.V_num = ce.C_V_num;
            this.MaxGain = ce.C_Maxgain;
            this.FlowNum = ce.C_flowNum;
        }

        /// <summary>
        /// MAC is set only here, from the raw address bytes; setDevice_Info refreshes the remaining
        /// fields and can be called again later without touching MAC.
        /// </summary>
        public Device_Info(Struct_test.Basic_information basic, string ip)
        {
            this.FindTime = DateTime.Now;
            this.MAC = UDP_tool.MACbyteToHexStr(basic.Local_mac_address);
            this.setDevice_Info(basic,ip);
        }

        public void setDevice_Info(Struct_test.Basic_information basic, string ip)
        {            
            // Fixed-size byte buffers are decoded with the system default encoding, and trailing
            // NUL padding is trimmed; assigning Name may trigger its positional parsing.
            this.Name = System.Text.Encoding.Default.GetString(basic.Machine_name).TrimEnd('\0');
            this.AutoName = System.Text.Encoding.Default.GetString(basic.Auto_name).TrimEnd('\0');
            this.MaxGain = basic.Gain_max;
            this.InputTD = basic.Analog_signal_Input_chx;
            this.OutputTD = basic.Output_chx;
            // Remaps raw state codes before storing them: 3 becomes 0, 4 becomes 3, and any other
            // value passes through, e.g. 2 stays 2.
            if (basic.Machine_state == 3)
            {
                this.State_num = 0;
            }
            else
            {
                this.State_num = basic.Machine_state == 4 ? 3 : basic.Machine_state;
            }
            this.IP = ip;
            this.Online = true;
        }

        /// <summary>
        /// Copies identity, channel and version data but not ID, Name, state, or the lock and
        /// location flags. Online is copied last, so copying an offline device also clears Location
        /// on this instance.
        /// </summary>
        public void initDevice_Info(Device_Info dev)
        {
            this.AutoName = dev.AutoName;
            this.Model = dev.Model;
            this.TDString = dev.TDString;
            this.MAC = dev.MAC;
            this.IP = dev.IP;
            this.Version = dev.Version;
            this.FindTime = dev.FindTime;
            this.InputTD = dev.InputTD;
            this.OutputTD = dev.OutputTD;
            this.V_Tag = dev.V_Tag;
            this.V_num = dev.V_num;
            this.MaxGain = dev.MaxGain;
            this.FlowNum = dev.FlowNum;
            this.Online = dev.Online;
        }







        public int ID
        {
            get { return this.id; }
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    OnPropertyChanged("ID");
                }
            }
        }
        /// <summary>
        /// Names longer than 16 characters are split by fixed positions. Model takes everything
        /// from index 16, and FlowNum is the character at index 5. Line_mode is the digit at index
        /// 4 when FlowNum is "0" and at index 3 otherwise, and becomes 0 if that character is not a
        /// digit. For a 20-character name, Model is its last 4 characters. Shorter names are stored
        /// without parsing, and no notification is raised for Name itself.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    if (name.Length > 16)
                    {
                        this.Model = name.Substring(16, name.Length - 16);
                        // setVersion reads positions up to index 14, which the length check above
                        // guarantees exist.
                        this.setVersion(this.name);
                        this.FlowNum = name.Substring(5, 1);

                        int m_outMode;
                        if (this.FlowNum.Equals("0"))
                        {
                            Int32.TryParse(name.Substring(4, 1), out m_outMode);
                        }
                        else
                        {
                            Int32.TryParse(name.Substring(3, 1), out m_outMode);
                        }
                        this.Line_mode = m_outMode;
                    }
                }
            }
        }
        public string AutoName
        {
            get { return this.autoName; }
            set
            {
                if (this.autoName != value)
                {
                    this.autoName = value;
                    OnPropertyChanged("AutoName");
                }
            }
        }
        public string Model
        {
            get { return this.model; }
            set
            {
                if (this.model != value)
                {
                    this.model = value;
                    OnPropertyChanged("Model");
                }
            }
        }
        public string FlowNum
        {
            get { return this.flowNum; }
            set
            {
                if (this.flowNum != value)
                {
                    this.flowNum = value;
                }
            }
        }
        public int MaxGain
        {
            get { return this.maxGain; }
            set
            {
                if (this.maxGain != value)
                {
                    this.maxGain = value;
                }
            }
        }
        public int InputTD
        {
            get { return this.inputTD; }
            set
            {
                if (this.inputTD != value)
                {
                    this.inputTD = value;
                    // Packs both counts into one number, e.g. 4 inputs and 8 outputs give 408 and
                    // "4IN-8OUT". InputTD and OutputTD each recompute it using the other count's
                    // current value.
                    this.ModeNumber = inputTD * 100 + outputTD;
                    this.TDString = inputTD + "IN-" + outputTD + "OUT";
                }
            }
        }
        public int OutputTD
        {
            get { return this.outputTD; }
            set
            {
                if (this.outputTD != value)
                {
                    this.outputTD = value;
                    this.ModeNumber = inputTD * 100 + outputTD;
                    this.TDString = inputTD + "IN-" + outputTD + "OUT";
                }
            }
        }
        /// <summary>
        /// Written only by the channel setters; it stays 0 until a channel count changes from its
        /// current value.
        /// </summary>
        public int ModeNumber { get; set; }
        public string TDString
        {
            get { return this.tdString; }
            set
            {
                if (this.tdString != value)
                {
                    this.tdString = value;
                    OnPropertyChanged("TDString");
                }
            }
        }
        public int Line_mode
        {
            get { return this.line_mode; }
            set
            {
                if (this.line_mode != value)
                {
                    this.line_mode = value;
                }
            }
        }
        public int State_num
        {
            get { return this.state_num; }
            set
            {
                if (this.state_num != value)
                {
                    this.state_num = value;
                    // -1 displays as a single space. Any other value shows the Jiqizhuangtai
                    // member name, or the number as text if the enum defines no such member.
                    if (state_num == -1)
                    {
                        this.State = " ";
                    }
                    else
                    {
                        this.State = ((Struct_test.Jiqizhuangtai)state_num).ToString();
                    }
                    OnPropertyChanged("State_num");
                }
            }
        }
        public string State
        {
            get { return this.state; }
            set
            {
                if (this.state != value)
                {
                    this.state = value;

                    OnPropertyChanged("State");
                }
            }
        }
        public bool Online
        {
            get { return this.online; }
            set
            {
                if (this.online != value)
                {
                    this.online = value;
                    OnPropertyChanged("Online");
                    // Going offline also switches Location off.
                    if (value == false)
                    {
                        this.Location = false;
                    }
                }
            }
        }
        public string MAC
        {
            get { return this.mac; }
            set
            {
                if (this.mac != value)
                {
                    this.mac = value;
                    OnPropertyChanged("MAC");
                }
            }
        }
        public string IP
        {
            get { return this.ip; }
            set
            {
                if (this.ip != value)
                {
                    this.ip = value;
                    OnPropertyChanged("IP");
                }
            }
        }
        public bool DeviceLock
        {
            get { return this.deviceLock; }
            set
            {
                if (this.deviceLock != value)
                {
                    this.deviceLock = value;
                    OnPropertyChanged("DeviceLock");
                }
            }
        }
        public bool IsLockUp
        {
            get { return this.isLockUp; }
            set
            {
                if (this.isLockUp != value)
                {
                    this.isLockUp = value;
                    OnPropertyChanged("IsLockUp");
                }
            }
        }
        public bool Location
        {
            get { return this.location; }
            set
            {
                if (this.location != value)
                {
                    this.location = value;
                    OnPropertyChanged("Location");
                }
            }
        }
        public string Version
        {
            get { return this.version; }
            set
            {
                if (this.version != value)
                {
                    this.version = value;
                    // Everything but the last three characters becomes V_devcie, e.g. "1234567"
                    // gives "1234" and V_devcieNum 1234. If that prefix is not an integer,
                    // V_devcieNum becomes 0. Versions of three characters or fewer leave both
                    // unchanged.
                    if (version.Length > 3)
                    {
                        this.V_devcie = version.Substring(0, version.Length - 3);
                        Int32.TryParse(V_devcie, out this.V_devcieNum);
                    }
                    OnPropertyChanged("Version");
                }
            }
        }
        public string V_devcie { get; set; }
        public int V_num { get; set; }
        public int V_Tag { get; set; }
        public DateTime FindTime { get; set; }



        /// <summary>
        /// The character at index 7 picks the layout. If it is not '-', Version is the 6 characters
        /// from index 9, and V_Tag is characters 6–7 read as hex. Otherwise Version is the 7
        /// characters from index 8, and V_Tag is its first two characters read as hex, e.g. "1A"
        /// gives 26. V_num is the last three characters of Version as an integer, or 0 if they are
        /// not numeric.
        /// </summary>
        private void setVersion(string name)
        {
            bool v_flag = false;
            if (!name.Substring(7, 1).Equals("-"))
            {
                v_flag = true;
            }
            // A non-hex V_Tag field makes Convert.ToInt32 throw, and the exception is swallowed
            // here, leaving Version already updated but V_Tag and V_num unchanged.
            try
            {
                if (v_flag == true)
                {
                    this.Version = name.Substring(9, 6);                               ///// 提取版本号
                    this.V_Tag = Convert.ToInt32(name.Substring(6, 2), 16);          ////// 提取得出V1  16进制
                }
                else
                {
                    this.Version = name.Substring(8, 7);                               ///// 提取版本号
                    this.V_Tag = Convert.ToInt32(Version.Substring(0, 2), 16);            ////// 提取得出V1
                }
                int v_num;
                Int32.TryParse(Version.Substring(Version.Length - 3, 3), out v_num);
                this.V_num = v_num;

            }
            catch (Exception) { }
        }



        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event synchronously on the caller's thread; bound views only see properties
        /// whose setters call this.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
