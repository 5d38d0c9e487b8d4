/*
 * Socket reply with the balance as text; an explicit null is rejected on read.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    internal class BalanceResult
    {
        [JsonProperty(Required = Required.DisallowNull)]
        public string Balance { get; set; }
    }
}
