namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// 限幅器窗口: 即 MyWindows2.RmsPeakWindow (showLimiter(n) 打开第 n 个通道)
    /// </summary>
    public class LimiterWindow : MyWindows2.RmsPeakWindow { }
}
