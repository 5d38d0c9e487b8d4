/*
 * Static shortcuts that look up the platform IToastService through DependencyService on every call
 * and pass it a message for a short alert, with or without an image.
 */
using Core.Services;

using Xamarin.Forms;

namespace obsaTec.Services
{
    public class DependencyToastHelper
    {
        public static void MakeAShortToast(string message1, string message2 = "")
        {
            DependencyService.Get<IToastService>().ShortAlertWithImage(message1, message2);
        }

        public static void MakeAToast(string message)
        {
            DependencyService.Get<IToastService>().ShortAlert(message);
        }
    }
}
