namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Sync of the DK and ADK models.
    /// </summary>
    class RD_DK
    {
        /// <summary>
        /// SynData_DK declares no fields (see AMP_Structs), so there is nothing to apply.
        /// </summary>
        public static void setSync(SynData_DK SB)
        {
        }

        /// <summary>
        /// SynData_ADK declares no fields.
        /// </summary>
        public static void setADKSynData(SynData_ADK SB)
        {
        }
    }
}
