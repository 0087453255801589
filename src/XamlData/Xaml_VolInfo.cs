/*
 * Serializable volume level paired with a mute flag.
 */
using System;

namespace 上位机控制程序1.XamlData {
    [Serializable]
    public class Xaml_VolInfo {
        public float vol { get; set; }
        public bool mute { get; set; }

        /// <summary>
        /// Leaves vol at 0 and mute false.
        /// </summary>
        public Xaml_VolInfo() { 
        }

        public Xaml_VolInfo(float Vol, bool Mute) { 
            vol = Vol;
            mute = Mute;
        }
    }
}
