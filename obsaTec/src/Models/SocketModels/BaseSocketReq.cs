/*
 * Base for socket requests: an int DeviceId that IBaseSocketReq.SetDeviceId sets.
 */
namespace obsaTec.Models.SocketModels
{
    public class BaseSocketReq : IBaseSocketReq
    {
        public int DeviceId { get; set; }
        
        public void SetDeviceId(int deviceId)
        {
            this.DeviceId = deviceId;
        }
    }
}
