/*
 * Device as stored and synced: BaseDevice fields plus id, main flag and password.
 */
namespace obsaTec.Models
{
    public class Device : BaseDevice
    {
        public long DeviceId { get; set; }
        
        public bool IsMain { get; set; }
        
        public string Password { get; set; }
	}
}
