/*
 * Token reply read by ObsaTecAPI.Login, which stores access_token as AuthToken.
 */
namespace obsaTec.Models.APIModels
{
	public class AuthorizationResponce
	{
		public string access_token { get; set; }
		public int expires_in { get; set; }
		public string refresh_token { get; set; }
    }
}
