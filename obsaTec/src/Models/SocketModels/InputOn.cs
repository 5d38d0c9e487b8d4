/*
 * Input switch request. IsOn is an int here, unlike the SensorIsOn used elsewhere.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class InputOn : SensorBaseReq
    {
        [JsonProperty(Required = Required.Default)]
        public bool InputType { get; set; }
		[JsonProperty(Required = Required.Default)]
		public int IsOn { get; set; }
	}
}
