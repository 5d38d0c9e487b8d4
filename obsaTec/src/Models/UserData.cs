/*
 * Local user credentials: a phone password, a password, and whether password protection is on.
 */
namespace obsaTec.Models
{
    public class UserData
    {
        public string PhonePassword { get; set; }
        
        public string Password { get; set; }
        
        public bool IsSecuredByPassword { get; set; }
    }
}
