/*
 * Declares two interfaces: one for items that show a group and carry that group's Guid, and one
 * for devices that hold observable volume and EQ group collections.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Collections.ObjectModel;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer
{
    public interface IsDisplayable
    {
        Boolean isDisplayGroup { get; set; }
        Guid group_Guid { get; set; }
    }

    public interface DeviceItem_Group
    {
        bool isDisplayBack { get; set; }
        ObservableCollection<BasicGroup_Info> Vol_Groups { get; set; }
        ObservableCollection<EQGroup_Info> EQ_Groups { get; set; }
    }
}
