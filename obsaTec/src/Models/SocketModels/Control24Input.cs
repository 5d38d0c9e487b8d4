/*
 * One input entry for Control24OnReq: a long id plus a SensorIsOn state. Neither may be an
 * explicit JSON null.
 */
using Newtonsoft.Json;
using obsaTec.Models.Enums;

namespace obsaTec.Models.SocketModels
{
    public class Control24Input : BaseSocketReq
    {
        [JsonProperty(Required = Required.DisallowNull)]
        public long Id { get; set; }
		
        [JsonProperty(Required = Required.DisallowNull)]
        public SensorIsOn IsOn { get; set; }
    }
}
