/*
 * Target temperature request that splits the value into an IsPositive flag and an int Degree, plus
 * the required sensor Number.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class SetTemperatureReq : SensorBaseReq
    {
        [JsonProperty(Required = Required.Default)]
        public bool IsPositive { get; set; }
        
        [JsonProperty(Required = Required.Default)]
        public int Degree { get; set; }
	}
}
