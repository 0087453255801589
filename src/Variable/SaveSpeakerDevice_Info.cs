using System;
using System.Collections.Generic;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The speakers of one device (by MAC), saved in FalseSpeaker.sfs.
    /// </summary>
    [Serializable]
    public class SaveSpeakerDevice_Info
    {
        public string MAC { get; set; } = "";
        public List<SaveSpeakerCH_Info> Speaker_ls { get; set; } = new List<SaveSpeakerCH_Info>();
    }
}
