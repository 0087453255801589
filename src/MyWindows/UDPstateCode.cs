namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Header status codes: 1 writes a value, 2 asks the device for one.
    /// </summary>
    public enum UDPstateCode : byte
    {
        WRITE = 1,
        REOUEST = 2
    }
}
