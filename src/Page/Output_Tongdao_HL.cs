namespace 上位机控制程序1.Page
{
    /// <summary>
    /// The high and low sides of a two-way output's EQ (QuanJu.Output_tongdao), each an output
    /// channel EQ page; MainWindow.init12EQ puts their HP, EQ1..EQ5 and LP bands into
    /// QuanJu.EqMath_H and EqMath_L and fills their filter types.
    /// </summary>
    public class Output_Tongdao_HL
    {
        public Page_Output_Tongdao_one H = new Page_Output_Tongdao_one();
        public Page_Output_Tongdao_one L = new Page_Output_Tongdao_one();
    }
}
