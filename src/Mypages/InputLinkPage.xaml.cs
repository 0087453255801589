/*
 * Binds up to four input-channel panels and an enable panel to the link data looked up for the
 * current basic device, hiding channel panels the device lacks.
 */
using 上位机控制程序1.Variable;
using static 上位机控制程序1.QuanJu;
using System.Windows.Controls;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// InputLinkPage.xaml 的交互逻辑
    /// </summary>
    public partial class InputLinkPage : System.Windows.Controls.Page
    {
        DeviceLinkData dlinkData;
        public InputLinkPage()
        {
            InitializeComponent();
            initLinkdata();
        }
        public void initLinkdata()
        {
            dlinkData = DeviceLinkTable.mDeviceLinkTable.getLinkData(Basic1.BasicDevice);
            // InTD acts as the input channel count: with InTD of 2, channels 1 and 2 bind to list
            // items 0 and 1, while channels 3 and 4 are hidden.
            if (dlinkData.InTD > 0)
            {
                sp_ch1.DataContext = dlinkData.InLinkLs[0];
            }
            else
            {

                // Hidden, not Collapsed, so the panel keeps its layout space.
                sp_ch1.Visibility=System.Windows.Visibility.Hidden;
            }
            if (dlinkData.InTD > 1)
            {
                sp_ch2.DataContext = dlinkData.InLinkLs[1];
            }
            else
            {
                sp_ch2.Visibility = System.Windows.Visibility.Hidden;
            }
            if (dlinkData.InTD > 2)
            {
                sp_ch3.DataContext = dlinkData.InLinkLs[2];
            }
            else
            {
                sp_ch3.Visibility = System.Windows.Visibility.Hidden;
            }
            if (dlinkData.InTD > 3)
            {
                sp_ch4.DataContext = dlinkData.InLinkLs[3];
            }
            else
            {

                sp_ch4.Visibility = System.Windows.Visibility.Hidden;
            }
            // The enable panel is bound whatever the channel count.
            sp_enable.DataContext = dlinkData.InLinkEnables;
        }
    }
}
