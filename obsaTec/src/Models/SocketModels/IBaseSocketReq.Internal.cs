/*
 * Internal contract for requests that accept a device id through SetDeviceId.
 */
namespace obsaTec.Models.SocketModels
{
    internal interface IBaseSocketReq
    {
        void SetDeviceId(int deviceId);
    }
}
