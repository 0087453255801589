/*
 * Declares a contract for selectable boxes with a settable Guid; getPoint returns nothing, so any
 * result stays inside the implementer.
 */
using System;
using System.Windows;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.GroupFolder
{
    public interface NGBoxSelected
    {
        bool IsSelected { get; set; }
        Guid GID { get; set; }
        void getPoint();
    }
}
