/*
 * Request to switch a temperature sensor; IsOn may not be an explicit null.
 */
using Newtonsoft.Json;
using obsaTec.Models.Enums;

namespace obsaTec.Models.SocketModels
{
    public class TemperatureSensorOn : SensorBaseReq
    {
        [JsonProperty(Required = Required.DisallowNull)]
        public SensorIsOn IsOn { get; set; }
    }
}
