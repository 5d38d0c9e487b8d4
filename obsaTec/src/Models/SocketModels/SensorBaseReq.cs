/*
 * Socket request base whose sensor Number must be present and non-null in the JSON.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class SensorBaseReq : BaseSocketReq
    {
        [JsonProperty(Required = Required.Always)]
        public long Number { get; set; }
	}
}
