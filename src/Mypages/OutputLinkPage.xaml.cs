/*
 * Binds up to four output-channel panels and an enable panel to the link data of the current basic
 * device, and hides the panels for channels the data does not cover.
 */
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// OutputLinkPage.xaml 的交互逻辑
    /// </summary>
    public partial class OutputLinkPage : System.Windows.Controls.Page
    {
        DeviceLinkData dlinkData;
        public OutputLinkPage()
        {
            InitializeComponent();
            initLinkdata();//功能标志dlinkData自动获取
        }

        public void initLinkdata() //通道连动设置
        {
            dlinkData = DeviceLinkTable.mDeviceLinkTable.getLinkData(QuanJu.Basic1.BasicDevice);
            // Panel n is bound to OutLinkLs[n-1] only when OutTD exceeds n-1; with OutTD 2, sp_ch1
            // and sp_ch2 show and sp_ch3 and sp_ch4 collapse.
            if (dlinkData.OutTD > 0)
            {
                sp_ch1.DataContext = dlinkData.OutLinkLs[0];
            }
            else
            {
                sp_ch1.Visibility = Visibility.Collapsed;
            }
            if (dlinkData.OutTD > 1)
            {
                sp_ch2.DataContext = dlinkData.OutLinkLs[1];
            }
            else
            {
                sp_ch2.Visibility = Visibility.Collapsed;
            }
            if (dlinkData.OutTD > 2)
            {
                sp_ch3.DataContext = dlinkData.OutLinkLs[2];
            }
            else
            {
                sp_ch3.Visibility = Visibility.Collapsed;
            }
            if (dlinkData.OutTD > 3)
            {
                sp_ch4.DataContext = dlinkData.OutLinkLs[3];
            }
            else
            {
                sp_ch4.Visibility = Visibility.Collapsed;
            }
            // Bound whatever OutTD is.
            sp_enable.DataContext = dlinkData.OutLinkEnables; //动态引用数组数据后的指定数据
        }
    }
}
