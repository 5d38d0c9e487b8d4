/*
 * Device creation payload: BaseDevice fields plus a password and a long DeviceId.
 */
namespace obsaTec.Models
{
    public class CreateDeviceModel : BaseDevice
    {
        public string Password { get; set; }
        public long DeviceId { get; set; }
    }
}
