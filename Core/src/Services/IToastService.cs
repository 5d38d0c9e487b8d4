/*
 * Declares short and long toast alerts, plus a short one with two messages.
 */
namespace Core.Services
{
    public interface IToastService
    {
        void ShortAlert(string message);
        void LongAlert(string message);

        void ShortAlertWithImage(string message1, string message2 = "");
    }
}
