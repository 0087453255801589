using Struct_test;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Sync of the YW 2-in 3-out model.
    /// </summary>
    class RD_YW23
    {
        /// <summary>
        /// Syncdata_YW23 declares no fields (see Struct_test), so there is nothing to apply.
        /// </summary>
        public static void setSync(Syncdata_YW23 SB)
        {
        }

        /// <summary>
        /// YW_Syn23 declares no fields.
        /// </summary>
        public static void setSync_new(YW_Syn23 SB)
        {
        }
    }
}
