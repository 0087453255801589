/*
 * Shows a yes/no question and reports the answer through a callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// NTipIsOkView.xaml 的交互逻辑: 浮动视图里的是/否提问
    /// </summary>
    public partial class NTipIsOkView : UserControl
    {
        Action<bool> mAction;
        public NTipIsOkView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 设置提问内容, 回答 (OK = true) 交给 maction
        /// </summary>
        public void setMessage(string message, Action<bool> maction)
        {
            tb_message.Text = message;
            // Replaces any earlier callback; when none is set, both buttons do nothing.
            mAction = maction;
        }
        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            // Nothing here hides the view, so each further click calls the callback again.
            mAction?.Invoke(true);
        }
        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            mAction?.Invoke(false);
        }
    }
}
