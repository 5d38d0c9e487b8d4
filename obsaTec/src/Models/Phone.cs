/*
 * Phone number at a numbered position under a setting id; it matches the fields of SavePhoneReq.
 */
namespace obsaTec.Models
{
	public class Phone
	{
		public int Position { get; set; }
		
		public string PhoneNumber { get; set; }
		
		public long SettingId { get; set; }
	}
}
