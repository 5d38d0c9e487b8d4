/*
 * Output switch request with an int IsOn, an IsOnTime flag and a TimeSpan Time. IsOnTime and Time
 * reject an explicit JSON null.
 */
using System;
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class OutputOn : SensorBaseReq
    {
        [JsonProperty(Required = Required.Default)]
        public int IsOn { get; set; }
        
        [JsonProperty(Required = Required.DisallowNull)]
        public bool IsOnTime { get; set; }
        
        [JsonProperty(Required = Required.DisallowNull)]
        public TimeSpan Time { get; set; }
	}
}
