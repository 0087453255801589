/*
 * Keeps per-rank permission switches and the rank passwords, loaded from and saved to
 * "PermissionConfig" through Clipboard helpers. InitData deserializes the stored RankConfigDatas,
 * or builds defaults, hands the decrypted passwords to Uesr and applies the current rank's
 * switches to MyRankS. SaveData re-encrypts the passwords Uesr currently holds before it writes.
 * RankConfig_Info is one rank's set of switches, and RankConfigDatas bundles those for ranks 0 and
 * 1 with the encrypted passwords.
 */
using System;
using System.Windows.Controls;


namespace 上位机控制程序1.FileTools
{
    class RankConfig
    {
        const string FileName = "PermissionConfig";

        public static RankConfigDatas RCDatas;
        /// <summary>
        /// Exceptions are swallowed, so RCDatas can stay null or passwords and ranks can go
        /// unapplied; setRanks returns early on null.
        /// </summary>
        public static void InitData() {
            try {
                byte[] data = Clipboard.ReadData_DefaultPath(FileName);
                RCDatas = null;
                if (data != null)
                    RCDatas = Clipboard.DeserializeWithByte<RankConfigDatas>(data);
                if (RCDatas == null)
                    RCDatas = new RankConfigDatas();
                data = null;
                RCDatas.SetRankPwd();//解密
                setRanks();
            } catch (Exception) {

            }
        }
        public static void SaveData() {
            if (RCDatas != null) {
                // The passwords are rebuilt from Uesr's current values, so changes made through
                // Uesr since loading are what gets saved.
                RCDatas.InitRankPwd();//加密
                Clipboard.WriteData_DefaultPath(FileName, RCDatas);
            }
        }
        public static void setRanks() {
            if (RCDatas == null) return;
            // Ranks 0 and 1 use their stored switches, rank 2 enables everything, and any other
            // rank leaves MyRankS unchanged.
            switch (Uesr.getRank()) {
                case 0:
                    MyRankS.InitData(RCDatas.RC_info0);
                    break;
                case 1:
                    MyRankS.InitData(RCDatas.RC_info1);
                    break;
                case 2:
                    MyRankS.Allset(true);
                    break;
            }
        }


    }

    [Serializable]
    public class RankConfig_Info
    {
        public bool basic_Lock { set; get; }
        public bool basic_Standby { set; get; }

        public bool input_Gain { set; get; }
        public bool input_Delay { set; get; }
        public bool input_source { set; get; }
        public bool input_Vol { set; get; }
        public bool input_EQ { set; get; }
        public bool input_Mute { set; get; }
        public bool input_Mixing { set; get; }
        public bool input_DEQ { set; get; }

        public bool out_FIR { set; get; }
        public bool out_Vol { set; get; }
        public bool out_Delay { set; get; }
        public bool out_OEQ { set; get; }
        public bool out_Phase { set; get; }
        public bool out_limiter { set; get; }
        public bool out_CPCR { set; get; }
        public bool out_Noise { set; get; }
        public bool out_mute { set; get; }
        public bool out_filter { set; get; }
        public bool out_bridge { set; get; }


        public bool pre_Preset { set; get; }
        public bool pre_Reset { set; get; }
        public bool pre_Clear { set; get; }
        public bool pre_Speaker { set; get; }
        public bool pre_Mirror { set; get; }

        public int rank_num { set; get; }


        /// <summary>
        /// Baseline for every rank: lock, standby, input volume, input mute and output mute are on,
        /// plus four preset switches when Uesr.IsFentetro_Software() is true; all other switches
        /// stay false.
        /// </summary>
        public RankConfig_Info(int rankNum) {
            rank_num = rankNum;
            this.basic_Lock = true;
            this.basic_Standby = true;

            this.input_Vol = true;
            this.input_Mute = true;
            this.out_mute = true;

            if (Uesr.IsFentetro_Software()) {
                this.pre_Preset = true;
                this.pre_Reset = true;
                this.pre_Clear = true;
                this.pre_Speaker = true;
            }
        }
    }

    [Serializable]
    public class RankConfigDatas
    {
        public RankConfigDatas() {
            // Defaults encrypt the passwords Uesr holds at construction, so a fresh object saved
            // later carries those values.
            this.InitRankPwd();

            this.RC_info0 = new RankConfig_Info(0);

            this.InitRC_info1();

        }
        public string rank_pwd1 { set; get; }
        public string rank_pwd2 { set; get; }

        public RankConfig_Info RC_info0 { set; get; }
        public RankConfig_Info RC_info1 { set; get; }
        /// <summary>
        /// Returns null for any other number, including rank 2, which setRanks handles without
        /// stored switches.
        /// </summary>
        public RankConfig_Info getRankInfo(int num) {
            switch (num) {
                case 0:
                    return RC_info0;
                case 1:
                    return RC_info1;
                default: return null;
            }
        }



        public void InitRankPwd() {
            rank_pwd1 = Uesr.encryption_PWD(Uesr.getRankPwd(1));
            rank_pwd2 = Uesr.encryption_PWD(Uesr.getRankPwd(2));
        }

        /// <summary>
        /// Rank 1 starts from the baseline and also gets the remaining input and preset switches,
        /// plus output bridge under the same IsFentetro_Software condition.
        /// </summary>
        private void InitRC_info1() {
            RC_info1 = new RankConfig_Info(1);
            this.RC_info1.input_Gain = true;
            this.RC_info1.input_Delay = true;
            this.RC_info1.input_source = true;
            this.RC_info1.input_EQ = true;
            this.RC_info1.input_Mixing = true;
            this.RC_info1.input_DEQ = true;

            this.RC_info1.pre_Preset = true;
            this.RC_info1.pre_Reset = true;
            this.RC_info1.pre_Clear = true;
            this.RC_info1.pre_Speaker = true;
            this.RC_info1.pre_Mirror = true;
            if (Uesr.IsFentetro_Software()) {
                this.RC_info1.out_bridge = true;
            }
        }

        /// <summary>
        /// Decrypts the two stored strings with Uesr.cracking_PWD and gives them to Uesr for ranks
        /// 1 and 2, reversing InitRankPwd.
        /// </summary>
        public void SetRankPwd() {
            Uesr.setRankPwd(1, Uesr.cracking_PWD(rank_pwd1));
            Uesr.setRankPwd(2, Uesr.cracking_PWD(rank_pwd2));
        }
    }
}
