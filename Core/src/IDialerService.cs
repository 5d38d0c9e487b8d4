/*
 * Declares a call request on a number string that returns a bool result.
 */
namespace Core
{
    public interface IDialerService
    {
        bool MakeCall(string number);
    }
}
