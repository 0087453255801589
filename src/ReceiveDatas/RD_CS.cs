namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Probes for the DA8300 heartbeat and sync. No DA8300 layout is declared, so no body is
    /// recognised and the callers go on to their other layouts.
    /// </summary>
    class RD_CS
    {
        public static bool setHeart_InfDA8300(byte[] body)
        {
            return false;
        }

        public static bool setSynData_DA8300(byte[] body)
        {
            return false;
        }
    }
}
