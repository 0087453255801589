/*
 * Declares enums for the side a connector faces and the symbol at a line's end. None is 0 in each,
 * so it is the default value.
 */
using System.Windows;

namespace 上位机控制程序1.Designer
{
    public enum ConnectorOrientation
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }
    public enum ArrowSymbol
    {
        None,
        Arrow,
        Diamond,
        Round
    }

}
