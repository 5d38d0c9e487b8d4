/*
 * Holds a single string device UID and nothing else.
 */
namespace obsaTec.Models
{
	public class DeviceInformation
	{
		public string DeviceUid { get; set; }
	}
}
