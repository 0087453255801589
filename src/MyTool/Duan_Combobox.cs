/*
 * Pairs a full name string with its shorthand; both default to null.
 */
namespace 上位机控制程序1.MyTool
{
    public class Duan_Combobox
    {

        public string fullname { get; set; }

        public string shorthand { get; set; }
    }
}
