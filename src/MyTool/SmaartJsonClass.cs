/*
 * Two models of the same settings message. SmaartJsonClass gives each field a concrete type (int,
 * long, float, string or string list) and has no serializer attributes, so Newtonsoft.Json maps it
 * by property name and writes every property, nulls and zeros included. SmaartJsonAllStringClass
 * keeps the same keys as strings, plus Colour, and puts NullValueHandling.Ignore on each one. As a
 * result, only the fields that were assigned are written, and a JSON null never overwrites a value
 * that is already set.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using 上位机控制程序1.Variable;
using System.Numerics;
using System.Windows.Interop;
using System.Windows;

//SmaartJsonClass
namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// 4.1.4 LiveResponse (RTA) & Ir
    /// </summary>
    class SmaartJsonClass
    {
        public string Version { get; set; }
        /// <summary>
        /// State, Auto and the other int fields default to 0 when a message omits them, so a
        /// missing key cannot be told apart from an explicit 0.
        /// </summary>
        public int State { get; set; }
        public int Auto { get; set; }
        /// <summary>
        /// Timestamp is a long, so values beyond the int range still fit.
        /// </summary>
        public long Timestamp { get; set; }
        public string Group { get; set; }
        public string Meas { get; set; }
        public int Type { get; set; }
        public int Data { get; set; }
        public int FFT { get; set; }
        /// <summary>
        /// Window is text here, while FFT next to it is an int.
        /// </summary>
        public string Window { get; set; }
        public int SR { get; set; }
        public int BD { get; set; }
        public int Avg { get; set; }
        public int AvgForm { get; set; }
        public int CohWeight { get; set; }
        /// <summary>
        /// MagThresh, Delay, Invalid, CalOffset and Gain are the only float fields; every other
        /// number in this class is an integer.
        /// </summary>
        public float MagThresh { get; set; }
        public float Delay { get; set; }
        public int Track { get; set; }
        public int SmoothMag { get; set; }
        public int SmoothPhs { get; set; }
        public int Band { get; set; }
        /// <summary>
        /// Members and Running stay null when absent and are written out as JSON null, because this
        /// class sets no null handling.
        /// </summary>
        public List<string> Members { get; set; }
        public int Num { get; set; }
        public List<string> Running { get; set; }
        public string DevMea { get; set; }
        public string ChMea { get; set; }
        public string DevRef { get; set; }
        public string ChRef { get; set; }
        public float Invalid { get; set; }
        public int Resolution { get; set; }
        public float CalOffset { get; set; }
        public int Inst { get; set; }
        public int Display { get; set; }
        public float Gain { get; set; }
        public string DevOut { get; set; }
        public string ChOut1 { get; set; }
        public string ChOut2 { get; set; }
        public string Noise { get; set; }
        public string Capture { get; set; }
    }

    /// <summary>
    /// 4.1.4 LiveResponse (RTA) & Ir
    /// </summary>
    public class SmaartJsonAllStringClass
    {
        /// <summary>
        /// With Ignore on every property, an unset property is left out of the output entirely
        /// instead of being written as null, so a message carries only the fields that were
        /// assigned.
        /// </summary>
        [JsonProperty("Version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }

        /// <summary>
        /// The numeric settings of the typed class are plain text here, so any parsing is left to
        /// the code that reads them.
        /// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        public string State { get; set; }

        [JsonProperty("Auto", NullValueHandling = NullValueHandling.Ignore)]
        public string Auto { get; set; }

        [JsonProperty("Timestamp", NullValueHandling = NullValueHandling.Ignore)]
        public string Timestamp { get; set; }

        [JsonProperty("Group", NullValueHandling = NullValueHandling.Ignore)]
        public string Group { get; set; }

        [JsonProperty("Meas", NullValueHandling = NullValueHandling.Ignore)]
        public string Meas { get; set; }

        [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        /// <summary>
        /// Colour exists only in this class and has no counterpart in SmaartJsonClass.
        /// </summary>
        [JsonProperty("Colour", NullValueHandling = NullValueHandling.Ignore)]
        public string Colour { get; set; }

        [JsonProperty("Data", NullValueHandling = NullValueHandling.Ignore)]
        public string Data { get; set; }

        [JsonProperty("FFT", NullValueHandling = NullValueHandling.Ignore)]
        public string FFT { get; set; }

        [JsonProperty("Window", NullValueHandling = NullValueHandling.Ignore)]
        public string Window { get; set; }

        [JsonProperty("SR", NullValueHandling = NullValueHandling.Ignore)]
        public string SR { get; set; }

        [JsonProperty("BD", NullValueHandling = NullValueHandling.Ignore)]
        public string BD { get; set; }

        [JsonProperty("Avg", NullValueHandling = NullValueHandling.Ignore)]
        public string Avg { get; set; }

        [JsonProperty("AvgForm", NullValueHandling = NullValueHandling.Ignore)]
        public string AvgForm { get; set; }

        [JsonProperty("CohWeight", NullValueHandling = NullValueHandling.Ignore)]
        public string CohWeight { get; set; }

        [JsonProperty("MagThresh", NullValueHandling = NullValueHandling.Ignore)]
        public string MagThresh { get; set; }

        [JsonProperty("Delay", NullValueHandling = NullValueHandling.Ignore)]
        public string Delay { get; set; }

        [JsonProperty("Track", NullValueHandling = NullValueHandling.Ignore)]
        public string Track { get; set; }

        [JsonProperty("SmoothMag", NullValueHandling = NullValueHandling.Ignore)]
        public string SmoothMag { get; set; }

        [JsonProperty("SmoothPhs", NullValueHandling = NullValueHandling.Ignore)]
        public string SmoothPhs { get; set; }

        [JsonProperty("Band", NullValueHandling = NullValueHandling.Ignore)]
        public string Band { get; set; }

        /// <summary>
        /// Members and Running are still lists in this class; an absent list stays null and is not
        /// written.
        /// </summary>
        [JsonProperty("Members", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Members { get; set; }

        [JsonProperty("Num", NullValueHandling = NullValueHandling.Ignore)]
        public string Num { get; set; }

        [JsonProperty("Running", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Running { get; set; }

        [JsonProperty("DevMea", NullValueHandling = NullValueHandling.Ignore)]
        public string DevMea { get; set; }

        [JsonProperty("ChMea", NullValueHandling = NullValueHandling.Ignore)]
        public string ChMea { get; set; }

        [JsonProperty("DevRef", NullValueHandling = NullValueHandling.Ignore)]
        public string DevRef { get; set; }

        [JsonProperty("ChRef", NullValueHandling = NullValueHandling.Ignore)]
        public string ChRef { get; set; }

        [JsonProperty("Invalid", NullValueHandling = NullValueHandling.Ignore)]
        public string Invalid { get; set; }

        [JsonProperty("Resolution", NullValueHandling = NullValueHandling.Ignore)]
        public string Resolution { get; set; }

        [JsonProperty("CalOffset", NullValueHandling = NullValueHandling.Ignore)]
        public string CalOffset { get; set; }

        [JsonProperty("Inst", NullValueHandling = NullValueHandling.Ignore)]
        public string Inst { get; set; }

        [JsonProperty("Display", NullValueHandling = NullValueHandling.Ignore)]
        public string Display { get; set; }

        [JsonProperty("Gain", NullValueHandling = NullValueHandling.Ignore)]
        public string Gain { get; set; }

        [JsonProperty("DevOut", NullValueHandling = NullValueHandling.Ignore)]
        public string DevOut { get; set; }

        [JsonProperty("ChOut1", NullValueHandling = NullValueHandling.Ignore)]
        public string ChOut1 { get; set; }

        [JsonProperty("ChOut2", NullValueHandling = NullValueHandling.Ignore)]
        public string ChOut2 { get; set; }

        [JsonProperty("Noise", NullValueHandling = NullValueHandling.Ignore)]
        public string Noise { get; set; }

        [JsonProperty("Capture", NullValueHandling = NullValueHandling.Ignore)]
        public string Capture { get; set; }
    }
} 
