/*
 * Mutable pair of float X and Y coordinates with no other behaviour.
 */
namespace 上位机控制程序1.MyTool
{
    class MyPoint
    {
        public float X { get; set; }
        public float Y { get; set; }
    }
}
