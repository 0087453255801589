/*
 * Reads the Tip_ExceedsMaxDelayRange text from the first merged resource dictionary and returns
 * what MainWindow.Show_isokWindow returns for it.
 */
namespace 上位机控制程序1.MyTool
{
    // The shared prompts stand in TipTools.cs.
    partial class TipTools
    {
        public static bool showExceedsMaxDelayRangeTip()
        {
            System.Windows.ResourceDictionary resDic = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str = (string)resDic["Tip_ExceedsMaxDelayRange"];
            return MainWindow.Show_isokWindow(str);
        }

    }
}
