namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Heartbeat and sync of the M_One model.
    /// </summary>
    class RD_HS
    {
        /// <summary>
        /// Heart_Inf_M_One declares no fields (see AMP_Structs), so there is nothing to apply.
        /// </summary>
        public static void setBasc_T_V(Heart_Inf_M_One SB)
        {
        }

        /// <summary>
        /// Syncdata_M_One declares no fields.
        /// </summary>
        public static void setSync_M_One(Syncdata_M_One SB)
        {
        }
    }
}
