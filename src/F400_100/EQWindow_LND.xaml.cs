using System.Windows;

namespace 上位机控制程序1.F400_100
{
    /// <summary>
    /// 7 段输入 EQ 窗口 (QuanJu.EQW_LND): 四个输入通道各一页, RD_Active.setCH_EQLND 更新它们
    /// </summary>
    public partial class EQWindow_LND : Window
    {
        public EQWindow_LND()
        {
            InitializeComponent();
        }
    }
}
