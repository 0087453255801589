using System;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The speaker chosen for one output channel, saved in FalseSpeaker.sfs.
    /// </summary>
    [Serializable]
    public class SaveSpeakerCH_Info
    {
        public string Brand { get; set; }
        public string Family { get; set; }
        public string Model { get; set; }
        public string Ways { get; set; }
        public string Notes { get; set; }
    }
}
