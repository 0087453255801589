// The Speaker tab of PresetPage; it hosts PreSpeakerPage, the device's speaker presets.
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// PresetPage 的 Speaker 子页: 内置扬声器数据库 (PreSpeakerPage)
    /// </summary>
    public partial class SpeakerPage : UserControl
    {
        /// <summary>
        /// True once the presets have been read in this visit of PresetPage; PresetPage clears it
        /// when it unloads, so the next visit reads them again.
        /// </summary>
        public bool firstShow = false;

        public SpeakerPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The tab is loaded each time it is selected; the page (which reads the names from the
        /// device when it loads) is made only on the first showing.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (firstShow)
            {
                return;
            }
            firstShow = true;
            Frames.Content = new PreSpeakerPage();
        }

        /// <summary>
        /// 默认声道名: 0 -> "Out A", 1 -> "Out B" (同 PreSpeakerPage 的通道列表)
        /// </summary>
        public static string getChString(int ch)
        {
            return "Out " + ((char)(ch + 65)).ToString();
        }
    }
}
