namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Device model numbers, compared with Basic1.ModeNumber as short: inputs × 100 + outputs
    /// (Device_Info), so each member is the channel pair of the devices its cases decode.
    /// </summary>
    public enum E_MODEL : short
    {
        T1To1 = 101,
        TM800 = 102,
        T430 = 103,
        X44 = 202,
        T44 = 203
    }
}
