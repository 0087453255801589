/*
 * Serves as a reusable dialog shell that can host many different pages. Each show method builds
 * one page and stores it in disPlay_Page. It then sets the title label, frame margin, window size
 * and any page data, and finally opens the window. Most methods call ShowDialog; the universal
 * control page calls Show. Window_Loaded runs when the window is first shown, and only then is the
 * stored page placed into the Frames control. So a page must be stored before Show or ShowDialog
 * is called, or the frame stays empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// FrameWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FrameWindow : Window
    {
        /// <summary>
        /// Holds the page picked by the last show method. It is null until one of them runs, and
        /// Window_Loaded only displays it if it is set.
        /// </summary>
        System.Windows.Controls.Page disPlay_Page;
        
        public FrameWindow()
        {
            InitializeComponent();
        }
       
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // If no show method has stored a page, Loaded leaves the frame's content as it is.
            if (disPlay_Page != null)
            {
                Frames.Content = null;
                Frames.Content = disPlay_Page;
            }
        }

        /// <summary>
        /// 展示权限管理界面
        /// </summary>
        public void showRankpage()
        {          
            // Unlike the other show methods, this one never opens the window. The caller must call
            // Show or ShowDialog afterwards, or the stored page never reaches the frame.
            disPlay_Page = new Mypages.RankPage();
            // FindResource reads the localized text once and throws if the key is missing. A later
            // change to the resource does not update the label.
            la_title.Content = (string)this.FindResource("Permission_Manager");
        }
        /// <summary>
        /// 展示多段压限器
        /// </summary>
        public void ShowDEQ_IAG(int TD)
        {
            DEQPage page = new Mypages.DEQPage();
            page.TD = TD;//传数据
            disPlay_Page = page;
            // The resource object is assigned without a string cast, so any resource type is
            // accepted as the label content.
            la_title.Content = this.FindResource("Multiband_Compressor");
            Frames.Margin = new System.Windows.Thickness(0, 20, 0, 0);
            this.Height = 430;
            this.Width = 1050;
            border_bg.Opacity = 1;
            border_bg.CornerRadius = new CornerRadius(5);
            MainWindow.setOwner(this);
            // ShowDialog blocks the caller until the dialog is closed.
            ShowDialog();
        }
        /// <summary>
        /// MIDARA 输入通道的 DEQ (same multiband compressor page as ShowDEQ_IAG)
        /// </summary>
        public void ShowDEQ_MIDARA(int TD)
        {
            // Uses the same page, size and styling as ShowDEQ_IAG, passing the channel number
            // through unchanged.
            ShowDEQ_IAG(TD);
        }
        /// <summary>
        /// 展示应用设置界面
        /// </summary>
        public void showAppSetPage()
        {
            disPlay_Page = new Mypages.APPSetPage();
            la_title.Content = (string)this.FindResource("set");
            la_title.Margin = new System.Windows.Thickness(0, 5, 0, 0);
            Frames.Margin = new System.Windows.Thickness(0, 25, 0, 0);
            // The height comes from the page's own windowH, read after the page is constructed,
            // while the width stays fixed at 300.
            this.Height = (disPlay_Page as APPSetPage).windowH;
            this.Width = 300;
            ShowDialog();
        }
        /// <summary>
        /// 通用设置界面
        /// </summary>
        /// <param name="mtable"></param>
        public void showUniversalControlPage(Main_Table mtable)
        {
            UniversalControlPage page = new Mypages.UniversalControlPage();
            page.InitData(mtable);
            disPlay_Page = page;
            la_title.Content = "";
            la_title.Visibility = Visibility.Collapsed;
            Frames.Margin = new System.Windows.Thickness(0, 5, 0, 0);
            this.Height = 500;
            this.Width = 900;
            // Show does not block, so this method returns while the window is still open and the
            // caller continues at once.
            Show();
        }
        /// <summary>
        /// 显示通道来源
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="p"></param>
        public void showDD_SourePage(Channels ch, Point p)
        {
            DD_SourePage page = new Mypages.DD_SourePage();
            page.setCHdata(ch);
            disPlay_Page = page;
            la_title.FontSize = 15;
            la_title.Margin = new System.Windows.Thickness(0, 5, 0, 0);
            // SetResourceReference keeps the title bound to the "Source" resource, so it follows
            // later resource changes, unlike FindResource.
            la_title.SetResourceReference(ContentProperty, "Source");
            // Tag holds the channel's TDNums plus one; for example, TDNums 0 gives a Tag of 1.
            la_title.Tag = ch.TDNums + 1;
            Frames.Margin = new System.Windows.Thickness(0, 10, 0, 0);
            border_bg.Opacity = 0.5;
            this.Height = 70;
            this.Width = 270;
            // The window is placed at the given point's X and Y as they are.
            Left = p.X;
            Top = p.Y;
            // Manual startup location makes WPF use the Left and Top set above instead of
            // centering the window.
            WindowStartupLocation = WindowStartupLocation.Manual;
            ShowDialog();
        }
        /// <summary>
        /// 展示8300界面
        /// </summary>
        public void show8300Page()
        {
            Mypages.DA8300Page da1 = new Mypages.DA8300Page();
            disPlay_Page = da1;
            la_title.Content = "";
            la_title.Visibility = Visibility.Collapsed;
            Frames.Margin = new System.Windows.Thickness(0, 5, 0, 0);
            this.Height = 520;
            this.Width = 750;
            ShowDialog();
        }
        /// <summary>
        /// 输入关联通道设计界面
        /// </summary>
        public void showInputLinkPage()
        {
            Mypages.InputLinkPage page = new Mypages.InputLinkPage();
            disPlay_Page = page;
            la_title.Content = "";
            la_title.Visibility = Visibility.Collapsed;
            Frames.Margin = new System.Windows.Thickness(0, 5, 0, 0);
            this.Height = 200;
            this.Width = 300;
            ShowDialog();
        }
        /// <summary>
        /// 输出关联通道设计界面
        /// </summary>
        public void showOutputLinkPage()
        {
            Mypages.OutputLinkPage page = new Mypages.OutputLinkPage();
            disPlay_Page = page;
            la_title.Content = "";
            la_title.Visibility = Visibility.Collapsed;
            Frames.Margin = new System.Windows.Thickness(0, 5, 0, 0);
            this.Height = 200;
            this.Width = 300;
            ShowDialog();
        }
        /// <summary>
        /// 显示FIR EQ
        /// </summary>
        public void showFIREQPage()
        {
            Mypages.FIR_EQ_Page page = new Mypages.FIR_EQ_Page();
            disPlay_Page = page;
            la_title.Content = "EQ";
            Frames.Margin = new System.Windows.Thickness(0, 50, 0, 0);
            this.Height = 500;
            this.Width = 1000;
            ShowDialog();
        }
        /// <summary>
        /// 分频
        /// </summary>
        public void showXoverPage()
        {
            Mypages.XoverPage page = new Mypages.XoverPage();
            disPlay_Page = page;
            la_title.Content = "AC";
            Frames.Margin = new System.Windows.Thickness(0, 50, 0, 0);
            this.Height = 400;
            this.Width = 700;
            ShowDialog();
        }
        /// <summary>
        /// 展示复制扬声器数据界面
        /// </summary>
        /// <param name="flag">1 时显示复制与粘贴按钮</param>
        public void showSpeakerFlowPage(int flag)
        {
            Mypages.SpeakerFlowPage page = new Mypages.SpeakerFlowPage();
            disPlay_Page = page;
            la_title.Content = "Speaker Data";
            Frames.Margin = new System.Windows.Thickness(0, 30, 0, 0);
            // A flag of 1 widens the window to 850 and shows the copy and paste buttons. Any other
            // value keeps a width of 700 without those buttons.
            if (flag == 1)
            {
                this.Height = 250;
                this.Width = 850;
                page.displayCopyPast();
            }
            else
            {
                this.Height = 250;
                this.Width = 700;
            }
            ShowDialog();
        }
        /// <summary>
        /// 展示FIR界面
        /// </summary>
        /// <param name="index">通道索引</param>
        public void showFIRPage(int index)
        {
            Mypages.FIRPage page = new Mypages.FIRPage();
            // The channel index is set before the window is shown, so the page already has it when
            // it loads.
            page.CH_Index = index;
            disPlay_Page = page;
            la_title.Content = "FIR";
            la_title.Visibility = Visibility.Collapsed;
            Frames.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            this.Height = 680;
            this.Width = 1000;
            ShowDialog();
        }
        /// <summary>
        /// 展示手动添加设备窗口
        /// </summary>
        public void showAddDeciePage()
        {
            // The manual-search flag is raised before the dialog opens and stays set while it is
            // open.
            Udp.UDP_tool.IsManuallySearchDevice = true;//标志搜索
            Mypages.ManuallyAddDevicePage page = new Mypages.ManuallyAddDevicePage();
            disPlay_Page = page;
            la_title.Content = "Add Device";
            la_title.Visibility = Visibility.Collapsed;
            Frames.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            this.Height = 150;
            this.Width = 400;
            ShowDialog();
            // This runs only after ShowDialog returns, which clears the flag once the dialog
            // closes.
            Udp.UDP_tool.IsManuallySearchDevice = false;
        }
        /// <summary>
        /// 展示内置扬声器数据库
        /// </summary>
        public void showPreSpeakerPage()
        {
            Mypages.PreSpeakerPage page = new Mypages.PreSpeakerPage();
            disPlay_Page = page;
            la_title.Content = "内置扬声器数据库";
            // The title text is set but then collapsed, so it is never visible.
            la_title.Visibility = Visibility.Collapsed;
            Frames.Margin = new System.Windows.Thickness(10, 10, 10, 10);
            this.Height = 400;
            this.Width = 900;
            ShowDialog();
        }
        #region 窗口控制
        /// <summary>
        /// Closing the window ends any ShowDialog call that is waiting on it.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the user drag the window by holding the left mouse button anywhere on
            // it.
            DragMove();
        }
        #endregion
    }
}
