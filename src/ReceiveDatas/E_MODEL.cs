namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Device model numbers, compared with Basic1.ModeNumber as short.
    /// </summary>
    public enum E_MODEL : short
    {
        T1To1 = 0,
        TM800 = 1,
        T430 = 2,
        X44 = 3,
        T44 = 4
    }
}
