/*
 * Declares setting the main page to a given Xamarin.Forms Page.
 */
using Xamarin.Forms;

namespace Core
{
    public interface IPageService
    {
        void SetMainPage(Page page);
    }



}
