using Struct_test;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Sync of the hs13 model.
    /// </summary>
    class RD_13
    {
        /// <summary>
        /// Synchronous_data_hs13 declares no fields (see Struct_test), so there is nothing to apply.
        /// </summary>
        public static void setSync(Synchronous_data_hs13 SB)
        {
        }
    }
}
