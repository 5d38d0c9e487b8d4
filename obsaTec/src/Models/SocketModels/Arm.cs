/*
 * Socket request to arm or disarm the device given by DeviceId.
 */
namespace obsaTec.Models.SocketModels
{
    public class Arm : BaseSocketReq
    {
        public bool IsArm { get; set; }
    }
}
