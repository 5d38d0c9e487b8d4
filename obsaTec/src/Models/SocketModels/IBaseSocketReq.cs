/*
 * Lets callers stamp any socket request with an int device id.
 */
namespace obsaTec.Models.SocketModels
{
    public interface IBaseSocketReq
    {
        void SetDeviceId(int deviceId);
    }
}
