/*
 * Shapes of a parsed reply. SmaartJsonReceiveClass wraps one SmaartJsonResponsesClass under the
 * key response, plus an optional sequenceNumber. The response object lists every field a reply may
 * carry, from measurement settings to stream endpoints and data rows. Newtonsoft.Json fills
 * whichever keys are present, and the JsonProperty names keep the exact JSON keys, including ones
 * with spaces and parentheses that cannot be C# identifiers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

using 上位机控制程序1.Variable;
using System.Numerics;
using System.Windows.Interop;
using System.Windows;

namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// 4.1.2 Responses
    /// </summary>
    public class SmaartJsonReceiveClass
    {
        /// <summary>
        /// This property has no null-handling option, so a JSON null sets it to null.
        /// </summary>
        [JsonProperty("response")]
        public SmaartJsonResponsesClass response { get; set; }

        /// <summary>
        /// Nullable, so a reply without a sequence number reads as null instead of 0; it uses the
        /// same key and type as the request's sequenceNumber.
        /// </summary>
        [JsonProperty("sequenceNumber", NullValueHandling = NullValueHandling.Ignore)]
        public int? sequenceNumber { get; set; }
    }

    public class SmaartJsonResponsesClass
    {
        [JsonProperty("measurementName", NullValueHandling = NullValueHandling.Ignore)]
        public string measurementName { get; set; }

        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string type { get; set; }

        [JsonProperty("measurementDevice", NullValueHandling = NullValueHandling.Ignore)]
        public string measurementDevice { get; set; }

        [JsonProperty("measurementChannel", NullValueHandling = NullValueHandling.Ignore)]
        public string measurementChannel { get; set; }

        /// <summary>
        /// The channel indexes, gain, calibrationOffset, sampleRate and bitDepth are int?, so a
        /// missing key stays null.
        /// </summary>
        [JsonProperty("measurementChannelIndex", NullValueHandling = NullValueHandling.Ignore)]
        public int? measurementChannelIndex { get; set; }

        /// <summary>
        /// active, inverted, requiresSignalGenerator and trackingDelay are plain bools, so a
        /// missing key reads as false. Ignore also makes a JSON null skip the property instead of
        /// failing to assign null to a bool.
        /// </summary>
        [JsonProperty("active", NullValueHandling = NullValueHandling.Ignore)]
        public bool active { get; set; }

        [JsonProperty("gain", NullValueHandling = NullValueHandling.Ignore)]
        public int? gain { get; set; }

        [JsonProperty("averagingDepth", NullValueHandling = NullValueHandling.Ignore)]
        public string averagingDepth { get; set; }

        [JsonProperty("calibrationOffset", NullValueHandling = NullValueHandling.Ignore)]
        public int? calibrationOffset { get; set; }

        /// <summary>
        /// Maps each key to an int; a value that is not an integer makes deserialization fail.
        /// </summary>
        [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, int> color { get; set; }

        [JsonProperty("dataWindow", NullValueHandling = NullValueHandling.Ignore)]
        public string dataWindow { get; set; }

        /// <summary>
        /// delay, magnitudeThreshold and the three dB FS peak fields are plain floats, so a missing
        /// key reads as 0.
        /// </summary>
        [JsonProperty("delay", NullValueHandling = NullValueHandling.Ignore)]
        public float delay { get; set; }

        [JsonProperty("fft", NullValueHandling = NullValueHandling.Ignore)]
        public string fft { get; set; }

        [JsonProperty("inverted", NullValueHandling = NullValueHandling.Ignore)]
        public bool inverted { get; set; }

        [JsonProperty("lifftStreamEndpoint", NullValueHandling = NullValueHandling.Ignore)]
        public string lifftStreamEndpoint { get; set; }

        [JsonProperty("lirStreamEndpoint", NullValueHandling = NullValueHandling.Ignore)]
        public string lirStreamEndpoint { get; set; }

        [JsonProperty("magnitudeAveragingType", NullValueHandling = NullValueHandling.Ignore)]
        public string magnitudeAveragingType { get; set; }

        [JsonProperty("magnitudeThreshold", NullValueHandling = NullValueHandling.Ignore)]
        public float magnitudeThreshold { get; set; }

        [JsonProperty("measurementUuid", NullValueHandling = NullValueHandling.Ignore)]
        public string measurementUuid { get; set; }

        [JsonProperty("referenceChannel", NullValueHandling = NullValueHandling.Ignore)]
        public string referenceChannel { get; set; }

        [JsonProperty("referenceChannelIndex", NullValueHandling = NullValueHandling.Ignore)]
        public int? referenceChannelIndex { get; set; }

        [JsonProperty("referenceDevice", NullValueHandling = NullValueHandling.Ignore)]
        public string referenceDevice { get; set; }

        [JsonProperty("requiresSignalGenerator", NullValueHandling = NullValueHandling.Ignore)]
        public bool requiresSignalGenerator { get; set; }

        [JsonProperty("sampleRate", NullValueHandling = NullValueHandling.Ignore)]
        public int? sampleRate { get; set; }

        [JsonProperty("bitDepth", NullValueHandling = NullValueHandling.Ignore)]
        public int? bitDepth { get; set; }

        [JsonProperty("streamEndpoint", NullValueHandling = NullValueHandling.Ignore)]
        public string streamEndpoint { get; set; }

        [JsonProperty("trackingDelay", NullValueHandling = NullValueHandling.Ignore)]
        public bool trackingDelay { get; set; }

        /// <summary>
        /// Each entry is a dictionary from string keys to objects. Nested objects and arrays come
        /// back as Newtonsoft JToken values and scalars as plain CLR values, so readers must cast
        /// or convert them.
        /// </summary>
        [JsonProperty("spectrumMeasurements", NullValueHandling = NullValueHandling.Ignore)]
        public List<Dictionary<string, object>> spectrumMeasurements { get; set; }

        [JsonProperty("transferFunctionMeasurements", NullValueHandling = NullValueHandling.Ignore)]
        public List<Dictionary<string, object>> transferFunctionMeasurements { get; set; }

        [JsonProperty("timestamp", NullValueHandling = NullValueHandling.Ignore)]
        public string timestamp { get; set; }

        [JsonProperty("magnitudeSmoothing", NullValueHandling = NullValueHandling.Ignore)]
        public string magnitudeSmoothing { get; set; }

        [JsonProperty("phaseSmoothing", NullValueHandling = NullValueHandling.Ignore)]
        public string phaseSmoothing { get; set; }

        [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
        public string description { get; set; }

        /// <summary>
        /// These keys contain spaces and parentheses, so JsonProperty maps them to dBFSPeak,
        /// dBFSPeakMeasurement and dBFSPeakReference.
        /// </summary>
        [JsonProperty("dB FS Peak", NullValueHandling = NullValueHandling.Ignore)]
        public float dBFSPeak { get; set; }

        [JsonProperty("dB FS Peak (Measurement)", NullValueHandling = NullValueHandling.Ignore)]
        public float dBFSPeakMeasurement { get; set; }

        [JsonProperty("dB FS Peak (Reference)", NullValueHandling = NullValueHandling.Ignore)]
        public float dBFSPeakReference { get; set; }

        /// <summary>
        /// A list of float rows; this type does not fix the row length or the number of rows.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<List<float>> data { get; set; }
    }
}
