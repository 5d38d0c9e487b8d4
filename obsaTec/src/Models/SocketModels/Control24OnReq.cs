/*
 * Implements IBaseSocketReq directly instead of deriving from BaseSocketReq, and holds a long
 * DeviceId. SetDeviceId widens its int argument, so every int value fits.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class Control24OnReq : IBaseSocketReq
    {
		[JsonProperty(Required = Required.DisallowNull)]
		public long DeviceId { get; set; }
		[JsonProperty(Required = Required.DisallowNull)]
		public List<Control24Input> Inputs { get; set; }

		public void SetDeviceId(int deviceId) => DeviceId = deviceId;
	}
}
