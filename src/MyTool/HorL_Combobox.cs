/*
 * Same shape as Duan_Combobox: full name plus shorthand, no logic.
 */
namespace 上位机控制程序1.MyTool
{
    public class HorL_Combobox
    {

        public string fullname { get; set; }        

        public string shorthand { get; set; }

    }
}
