/*
 * Lets getBytes4Str and GetParentObject be called as extension methods on string and
 * FrameworkElement. Each one only forwards to the Clipboard static method of the same name.
 */
using System.Windows;

namespace 上位机控制程序1
{
    /// <summary>
    /// Clipboard工具的扩展方法写法（Clipboard可实例化，不能放扩展方法）
    /// </summary>
    public static class ClipboardExtension
    {
        public static byte[] getBytes4Str(this string str, int length)
        {
            return Clipboard.getBytes4Str(str, length);
        }

        public static T GetParentObject<T>(this FrameworkElement element) where T : FrameworkElement
        {
            return Clipboard.GetParentObject<T>(element);
        }
    }
}
