/*
 * Serializable record grouping a list of Xaml_EQDot points with enabled, volume, delay, mute,
 * phase and input bypass values.
 */
using System;
using System.Collections.Generic;

namespace 上位机控制程序1.XamlData {
    [Serializable]
    public class Xaml_EQInfo {
        /// <summary>
        /// Starts null, since no constructor creates the list.
        /// </summary>
        public List<Xaml_EQDot> dotList { get; set; }
        public bool IsEnabled { get; set; }
        public float vol { get; set; }
        public float delay { get; set; }
        public bool mute { get; set; }
        public bool phase { get; set; }
        public bool chbypass_in { get; set; }
    }
}
