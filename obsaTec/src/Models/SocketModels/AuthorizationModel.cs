/*
 * Socket login request. UserName and Password may be left out, but an explicit null for either
 * fails deserialization.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class AuthorizationModel : BaseSocketReq
    {
        [JsonProperty(Required = Required.DisallowNull)]
        public string UserName { get; set; }
        
        [JsonProperty(Required = Required.DisallowNull)]
        public string Password { get; set; }
    }
}
