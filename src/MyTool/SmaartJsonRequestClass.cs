/*
 * Outgoing request body with an action, an optional sequenceNumber, a target of any runtime type
 * and a list of property dictionaries. Ignore on each field leaves unset fields out of the JSON,
 * and Properties is written under the lowercase key properties.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using 上位机控制程序1.Variable;
using System.Numerics;
using System.Windows.Interop;
using System.Windows;

namespace 上位机控制程序1.MyTool
{
    public class SmaartJsonRequestClass
    {
        [JsonProperty("action", NullValueHandling = NullValueHandling.Ignore)]
        public string action { get; set; }

        [JsonProperty("sequenceNumber", NullValueHandling = NullValueHandling.Ignore)]
        public int? sequenceNumber { get; set; }

        [JsonProperty("target", NullValueHandling = NullValueHandling.Ignore)]
        public object target { get; set; }

        [JsonProperty("properties", NullValueHandling = NullValueHandling.Ignore)]
        public List<Dictionary<string, object>> Properties { get; set; }
    }
}
