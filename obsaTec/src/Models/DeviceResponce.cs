/*
 * API reply wrapping one Device, as returned by ObsaTecAPI.GetDeviceById.
 */
namespace obsaTec.Models
{
    public class DeviceResponce : Core.BaseApiResponse
    {
        public Device Data { get; set; }
    }
}
