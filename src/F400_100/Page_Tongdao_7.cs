namespace 上位机控制程序1.F400_100
{
    /// <summary>
    /// One input channel's 7-band EQ page (QuanJu.EQW_LND). It is the channel EQ page
    /// (Page_Input_Tongdao_one, its layout and code); the device's 7 bands fill the first 7 bands.
    /// </summary>
    public class Page_Tongdao_7 : Page.Page_Input_Tongdao_one
    {
    }
}
