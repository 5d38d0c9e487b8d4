/*
 * Socket request carrying a command string for a balance query.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class BalanceRequest : BaseSocketReq
    {
        [JsonProperty(Required = Required.DisallowNull)]
        public string Command { get; set; }
    }
}
