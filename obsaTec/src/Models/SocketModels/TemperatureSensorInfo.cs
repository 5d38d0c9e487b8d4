/*
 * Socket reading of one temperature sensor: its number and a double degree value, both optional in
 * the JSON.
 */
using Newtonsoft.Json;
using obsaTec.Models.Enums;

namespace obsaTec.Models.SocketModels
{
    internal class TemperatureSensorInfo
    {
        [JsonProperty(Required = Required.Default)]
        public int Number { get; set; }
        
        [JsonProperty(Required = Required.Default)]
        public double Degree { get; set; }
    }
}
