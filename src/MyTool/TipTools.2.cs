namespace 上位机控制程序1.MyTool
{
    class TipTools
    {
        /// <summary>
        /// Reads the prompt text from the first merged resource dictionary, so the active language
        /// dictionary must stay at index 0; a missing key makes the cast yield null.
        /// </summary>
        public static void showFirmwareVersionTip() {
            System.Windows.ResourceDictionary resDic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string tip = (string)resDic["FirmwareV_tip"];
            // The number passed to TipMessage selects the message kind; this tip uses 1, the link
            // hint uses 255.
            MainWindow.TipMessage(1, tip);
        }

        /// <summary>
        /// Returns the user's answer from the confirmation window; callers proceed only on true.
        /// </summary>
        public static bool showFirmwareVersionTip_ask()
        {
            System.Windows.ResourceDictionary resDic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string tip = (string)resDic["FirmwareV_ask_tip"];
            return MainWindow.Show_isokWindow(tip);
        }

        public static void showLinkHintTip() {
            System.Windows.ResourceDictionary resDic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string tip = (string)resDic["LinkHintPopup_tip"];
            MainWindow.TipMessage(255, tip);
        }

        public static bool showDifferentPowerLevelTip()
        {
            System.Windows.ResourceDictionary resDic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str = (string)resDic["Tip_DifferentPowerLevels"];
            return MainWindow.Show_isokWindow(str);
        }
        /// <summary>
        /// Same ask pattern as the power level prompt, with a different resource key.
        /// </summary>
        public static bool showExceedsMaxDelayRangeTip()
        {
            System.Windows.ResourceDictionary resDic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str = (string)resDic["Tip_ExceedsMaxDelayRange"];
            return MainWindow.Show_isokWindow(str);
        }

    }
}
