namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// Function codes of the transfer commands: 0x1C/0x1D (update name and length), 52 (channel
    /// EQ), 0x44 (mirror image) and 89 (web page code) are the codes the devices take; the others
    /// only differ from every other code.
    /// </summary>
    public enum UDP_CommunitionId
    {
        UpdateBin = 0x1A,
        UpdateName = 0x1C,
        UpdateLength = 0x1D,
        EQData = 52,
        Mirror = 0x44,
        WEBCODE = 89,
        WifiCODE_Name = 90,
        WifiCODE_Length = 91,
        WifiCODE_Bin = 92
    }

    /// <summary>
    /// Function code of the state query (heartbeat); 6 as VALLALOR_Server asks for the channel
    /// state.
    /// </summary>
    public enum ProtocolFramework_
    {
        Request_ = 6
    }

    /// <summary>
    /// Status code of the state query: 2, a request.
    /// </summary>
    public enum ProtocolSortDefinition_
    {
        System_Status = 2
    }
}
