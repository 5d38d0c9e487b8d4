/*
 * Socket reply holding the armed flag; an explicit JSON null is rejected.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    internal class ArmResult
    {
        [JsonProperty(Required = Required.DisallowNull)]
        public bool IsArmed { get; set; }
    }
}
