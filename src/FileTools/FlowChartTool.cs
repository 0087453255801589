/*
 * Switches MainWindow.cw's tabcontrol to tab 1, 3 or 4, and does nothing when that window is null
 * or not visible; OutputClick returns early depending on the Uesr checks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Variable;
using 上位机控制程序1;

namespace 上位机控制程序1.FileTools
{
	public class FlowChartTool
	{
		public static void InputClick()//进入输入界面
		{
			if (MainWindow.cw != null && MainWindow.cw.IsVisible)
			{
				MainWindow.cw.tabcontrol.SelectedIndex = 1;

			}
		}

		public static void OutputClick()//进入输出界面
		{
			if (Uesr.IsWELLATRA_Software() && Uesr.IsFlow("r"))
			{
				return;
			}
			if (!Uesr.IsWhole() && Uesr.getRank()< 1)
			{
				return;
			}
			if (MainWindow.cw != null && MainWindow.cw.IsVisible)
			{

				MainWindow.cw.tabcontrol.SelectedIndex = 3;

			}
		}

		public static void TabItem5Click()
		{
			// The count check keeps index 4 within the existing tabs.
			if (MainWindow.cw != null && MainWindow.cw.IsVisible && MainWindow.cw.tabcontrol.Items.Count > 4)
			{
				MainWindow.cw.tabcontrol.SelectedIndex = 4;


			}
		}
	}
}
