/*
 * A small prompt that shows a title and an initial value in a text box. On OK or Enter, it parses
 * the text according to which setData overload was called and passes the result to the stored
 * callback. dataType records the overload: 0 for string, 1 for int, 2 for float and 3 for double.
 * When parsing fails, the original boxed value is passed back instead, so numeric callbacks
 * receive the same type they supplied. setData has to be called before the control loads so the
 * text box is pre-filled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// NGetValueView.xaml 的交互逻辑
    /// </summary>
    public partial class NGetValueView : UserControl
    {
        /// <summary>
        /// Callback supplied by setData; while it is null, confirming does nothing.
        /// </summary>
        Action<object> mAction;
        /// <summary>
        /// 数据类型
        /// 0. string
        /// 1.int
        /// 2.float,
        /// 3.double
        /// </summary>
        int dataType;

        /// <summary>
        /// Initial value boxed in the overload's type. It is returned when parsing fails, so a cast
        /// to that type in the callback still succeeds.
        /// </summary>
        object oldData;
        public NGetValueView()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // oldData is null when setData was not called before Loaded, and the text box then
            // keeps its XAML content.
            if (oldData != null)
            {
                tb_text.Text = oldData.ToString();
            }
        }
        /// <summary>
        /// 设置内容
        /// </summary>
        public void setData(string title, string data, Action<object> maction)
        {
            la_title.Content = title;
            oldData = data;
            mAction = maction;
            dataType = 0;
            // Only the string overload enables the input method on tb_text, so composed text such
            // as Chinese names can be typed; numeric overloads leave the setting unchanged.
            System.Windows.Input.InputMethod.SetIsInputMethodEnabled(tb_text, true);
        }
        /// <summary>
        /// 设置内容
        /// </summary>
        public void setData(string title, int  data, Action<object> maction)
        {
            la_title.Content = title;
            oldData = data;
            mAction = maction;
            dataType = 1;
        }
        /// <summary>
        /// 设置内容
        /// </summary>
        public void setData(string title, float data, Action<object> maction)
        {
            la_title.Content = title;
            oldData = data;
            mAction = maction;
            dataType = 2;
        }
        /// <summary>
        /// 设置内容
        /// </summary>
        public void setData(string title, double data, Action<object> maction)
        {
            la_title.Content = title;
            oldData = data;
            mAction = maction;
            dataType = 3;
        }
        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            string str = this.tb_text.Text;
            if (mAction != null)
            {
                switch (dataType)
                {
                    case 0:
                        mAction(str);
                        break;
                    case 1:
                        int n;
                        // TryParse without a format provider uses the current culture. Text such
                        // as "abc" fails, and the unchanged original value is returned.
                        if (int.TryParse(str, out n))
                            mAction(n);
                        else
                        {
                            mAction(oldData);
                        }
                        break;
                    case 2:
                        float n1;
                        if (float.TryParse(str, out n1))
                            mAction(n1);
                        else
                        {
                            mAction(oldData);
                        }
                        break;
                    case 3:
                        double n2;
                        if (double.TryParse(str, out n2))
                            mAction(n2);
                        else
                        {
                            mAction(oldData);
                        }
                        break;
                    default:
                        mAction(oldData);
                        break;
                    
                }
      
               
                
            }
        }
        private void tb_text_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Enter in the text box acts like the OK button; btOK_Click ignores its sender and
                // event arguments, so passing null is harmless.
                btOK_Click(null, null);
            }
        }
    }
}
