/*
 * Socket request to save a phone at a position under a setting id. None of its fields is required.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class SavePhoneReq : BaseSocketReq
    {
		public long SettingId { get; set; }
		[JsonProperty(Required = Required.Default)]
		public int Position { get; set; }
		[JsonProperty(Required = Required.Default)]
		public string Phone { get; set; }
	}
}
