// Compile-only declaration of a type still to be written (see shared/PLAN.md: src/Skeleton).
using System;
using System.Windows;

namespace 上位机控制程序1
{
    public static class ClipboardExtension
    {
        public static byte[] getBytes4Str(this string p0, int p1) { throw new NotImplementedException(); }
        public static T GetParentObject<T>(this FrameworkElement p0) where T : FrameworkElement { throw new NotImplementedException(); }
    }
}
