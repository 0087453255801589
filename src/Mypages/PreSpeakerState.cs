namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// Status codes of the preset speaker command (function code 98).
    /// </summary>
    public enum PreSpeakerState : byte
    {
        SaveData = 1,
        RecallData = 2,
        ClearAll = 3,
        ReadNames40 = 4,
        Save_Speaker_NamesX = 5
    }
}
