namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 输入关联窗口: 即 FrameWindow (showInputLinkPage 显示 InputLinkPage)
    /// </summary>
    public class LinkWindows : MyWindows1.FrameWindow { }
}
