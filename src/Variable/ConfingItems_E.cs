using System;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// One saved device entry of the configuration; Device_Info(ConfingItems_E) rebuilds the
    /// device row from it.
    /// </summary>
    [Serializable]
    public class ConfingItems_E
    {
        public string C_name;
        public string C_version;
        public string C_mode;
        public string C_chNum;
        public string C_mac;
        public string C_IP;
        public string C_V;
        public DateTime C_Time;
        public int C_Input;
        public int C_Output;
        public int C_V_Tag;
        public int C_V_num;
        public int C_Maxgain;
        public string C_flowNum;
    }
}
