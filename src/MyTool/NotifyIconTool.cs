/*
 * Hides a WPF window behind a system-tray icon and brings it back on click. InitNotifyIcon must
 * run first, because it stores the window and builds the icon that the other two methods use. The
 * icon stays hidden until showNotifyIcon makes it visible and hides the window, and a click on the
 * icon reverses both steps.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace 上位机控制程序1.MyTool
{
    internal class NotifyIconTool
    {
        private static NotifyIcon notifyIcon;
        private static Window displayWidow;

        public static void InitNotifyIcon(Window wdow)
        {
            // The tooltip text comes from the APPName key of the first merged resource dictionary,
            // so at least one dictionary must be merged.
            ResourceDictionary r = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string appName = (string)r["APPName"];

            displayWidow = wdow;
            notifyIcon = new NotifyIcon();
            notifyIcon.Text = appName; //鼠标指向显示的文本
            // Uses the icon embedded in the running executable.
            notifyIcon.Icon = Icon.ExtractAssociatedIcon(Process.GetCurrentProcess().MainModule.FileName);
            notifyIcon.Click += NotifyIconClick;  //通知栏单击事件
        }

        private static void NotifyIconClick(object sender, EventArgs e)
        {
            // Acts only while the icon is shown, so click events after the window has been
            // restored do nothing.
            if (notifyIcon.Visible)
            {
                notifyIcon.Visible = false;  //定义通知区域是否可见
                displayWidow.ShowInTaskbar = true;  //定义在windows任务栏显示窗口
                displayWidow.Show(); //显示窗口
                displayWidow.WindowState = System.Windows.WindowState.Normal;  //定义窗口大小
            }
        }

        public static void showNotifyIcon()
        {
            notifyIcon.Visible = true; //定义通知区域是否可见

            //关掉任务栏的程序,那么程序会直接退到最后台，而不会在任务栏显示
            displayWidow.ShowInTaskbar = false; //定义在windows任务栏是否显示窗口  
            // The window is minimized and removed from the taskbar before it is hidden;
            // NotifyIconClick sets it back to Normal after showing it.
            displayWidow.WindowState = WindowState.Minimized;
            displayWidow.Hide();//隐藏主窗体
        }
    }   
}
