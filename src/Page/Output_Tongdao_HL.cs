namespace 上位机控制程序1.Page
{
    /// <summary>
    /// The high (H) and low (L) sides of a two-way output's EQ (QuanJu.Output_tongdao): each side
    /// has a high-pass, five EQ bands and a low-pass. MainWindow.init12EQ puts the bands into
    /// QuanJu.EqMath_H and EqMath_L and fills their filter types.
    /// </summary>
    public class Output_Tongdao_HL
    {
        public Side H = new Side();
        public Side L = new Side();

        public class Side
        {
            public My_EQ HP = new My_EQ();
            public My_EQ EQ1 = new My_EQ();
            public My_EQ EQ2 = new My_EQ();
            public My_EQ EQ3 = new My_EQ();
            public My_EQ EQ4 = new My_EQ();
            public My_EQ EQ5 = new My_EQ();
            public My_EQ LP = new My_EQ();
        }
    }
}
