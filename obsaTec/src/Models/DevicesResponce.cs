/*
 * API reply holding the device list returned by ObsaTecAPI.GetDevices.
 */
using System.Collections.Generic;

namespace obsaTec.Models
{
    public class DevicesResponce : Core.BaseApiResponse
    {
        public List<Device> Data { get; set; }
    }
}
