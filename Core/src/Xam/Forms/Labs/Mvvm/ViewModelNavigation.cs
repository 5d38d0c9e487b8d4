using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xam.Forms.Labs.Mvvm
{
    /// <summary>
    /// Navigation by view model type, on the navigation of the page that the view model is bound to.
    /// </summary>
    public class ViewModelNavigation
    {
        readonly Page page;

        /// <summary>
        /// True while a push is under way; cleared when it ends or a page leaves a stack.
        /// </summary>
        public static bool IsWorking { get; set; }

        public ViewModelNavigation(Page page)
        {
            this.page = page;
        }

        public Task PushAsync<TViewModel>(bool animated = true) where TViewModel : ViewModel
        {
            return PushAsync<TViewModel>(null, animated);
        }

        public async Task PushAsync<TViewModel>(Action<TViewModel, Page> init, bool animated = true) where TViewModel : ViewModel
        {
            IsWorking = true;
            try
            {
                await page.Navigation.PushAsync(ViewFactory.CreatePage(init), animated);
            }
            finally
            {
                IsWorking = false;
            }
        }

        public Task PushModalAsync<TViewModel>(Action<TViewModel, Page> init, bool animated = true) where TViewModel : ViewModel
        {
            return page.Navigation.PushModalAsync(ViewFactory.CreatePage(init), animated);
        }

        public Task<Page> PopAsync(bool animated = true)
        {
            return page.Navigation.PopAsync(animated);
        }

        public Task<Page> PopModalAsync(bool animated = true)
        {
            return page.Navigation.PopModalAsync(animated);
        }

        /// <summary>
        /// The page on top of the navigation stack.
        /// </summary>
        public Page CurrentPage()
        {
            return page.Navigation.NavigationStack.LastOrDefault();
        }

        public void RemovePage(Page toRemove)
        {
            page.Navigation.RemovePage(toRemove);
        }
    }
}
