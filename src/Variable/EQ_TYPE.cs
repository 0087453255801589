namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Filter kinds of an EQ dot: 1 high pass and 2 low pass, the kinds that index
    /// EQ_dot.FilterStr_HL.
    /// </summary>
    public static class EQ_TYPE
    {
        public const int HP = 1;
        public const int LP = 2;
    }
}
