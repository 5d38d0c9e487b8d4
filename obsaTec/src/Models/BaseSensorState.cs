/*
 * Common state of an input, output or sensor. It inherits DeviceId, so it can also be sent as a
 * socket request. Number may be absent from JSON but may never be an explicit null.
 */
using Newtonsoft.Json;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;

namespace obsaTec.Models
{
    public class BaseSensorState : BaseSocketReq
    {
        [JsonProperty(Required = Required.DisallowNull)]
        public int Number { get; set; }
        
        public string Name { get; set; }

        public SensorIsOn IsOn { get; set; }
        
        public bool IsMain { get; set; }

        public int Id { get; set; }
    }
}
