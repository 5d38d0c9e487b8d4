/*
 * Lets a page report whether its status bar style is light or dark.
 */
using Xamarin.Forms;

namespace Core.Helpers
{
    public interface IStatusBarPage
    {
        StatusBarStyle StatusBarStyle { get; }

    }

    public enum StatusBarStyle {
        Light,
        Dark

    }
   

}
