/*
 * Shows prompts whose text is read from string resources in the application's first merged
 * resource dictionary and passed to MainWindow helpers. The two bool methods return the
 * Show_isokWindow result; the void ones only display the text through TipMessage.
 */
namespace 上位机控制程序1.MyTool
{
    partial class TipTools
    {
        public static void showFirmwareVersionTip()
        {
            // Index 0 must exist and hold these keys; with no merged dictionaries, this indexer
            // throws before any prompt is shown.
            System.Windows.ResourceDictionary r1 = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str = (string)r1["FirmwareV_tip"];
            MainWindow.TipMessage(1, str);
        }
        public static bool showFirmwareVersionTip_ask()
        {
            System.Windows.ResourceDictionary r1 = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str = (string)r1["FirmwareV_ask_tip"];
            return MainWindow.Show_isokWindow(str);
        }
        public static void showLinkHintTip()
        {
            System.Windows.ResourceDictionary r1 = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str = (string)r1["LinkHintPopup_tip"];
            MainWindow.TipMessage(255, str);
        }
        public static bool showDifferentPowerLevelTip()
        {
            System.Windows.ResourceDictionary r1 = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str = (string)r1["Tip_DifferentPowerLevels"];
            return MainWindow.Show_isokWindow(str);
        }
    }
}
