/*
 * Declares selection and grouping contracts: a selected flag, a read-only ID, a settable parent ID
 * and a group flag.
 */
using System;
using System.Windows;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
    public interface IGroupable
    {
        /// <summary>
        /// ID has only a getter, so callers can reassign ParentID but never an item's own ID.
        /// </summary>
        Guid ID { get; }
        Guid ParentID { get; set; }
        bool IsGroup { get; set; }
        
    }

}
