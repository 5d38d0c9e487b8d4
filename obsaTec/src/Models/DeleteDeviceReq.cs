/*
 * Carries only the DeviceId that ObsaTecAPI.DeleteDevice passes with its "?DeviceId={0}" path.
 */
namespace obsaTec.Models
{
	public class DeleteDeviceReq
	{
		public long DeviceId { get; set; }
	}
}
