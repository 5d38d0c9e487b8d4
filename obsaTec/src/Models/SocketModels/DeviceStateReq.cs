/*
 * Device state request that holds only the inherited DeviceId and has an empty constructor.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class DeviceStateReq : BaseSocketReq
    {
        public DeviceStateReq()
        {
        }
    }
}
