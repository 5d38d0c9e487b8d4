/*
 * Edit request that reuses every DeviceSettingsRes6 field and adds a long DeviceId, which the int
 * SetDeviceId assigns.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    internal class DeviceEditSettingsReq6 : DeviceSettingsRes6, IBaseSocketReq
    {
        [JsonProperty(Required = Required.DisallowNull)]
        public long DeviceId { get; set; }

        public void SetDeviceId(int deviceId)
        {
            this.DeviceId = deviceId;
        }
    }
}
