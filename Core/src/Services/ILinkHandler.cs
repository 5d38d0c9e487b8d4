/*
 * Declares handling of an automatic login from a login and a passcode.
 */
namespace Core.Services
{
    public interface ILinkHandler
    {
        void HandleAutoLogin(string login, string passcode);
    }

}
