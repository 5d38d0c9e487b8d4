/*
 * Navigation page that ties page removal and the back button to view models. When a page leaves
 * the stack, it clears the shared navigation busy flag and notifies the removed page's view model
 * and page. It then asks the view model of the page now on top to refresh. Back presses go first
 * to the current page's CoreViewModel, which can consume them.
 */
using System.Linq;
using Core.Views;
using Xam.Forms.Labs.Mvvm;
using Xamarin.Forms;

namespace Core
{
    public class ExtendedNavigationPage : NavigationPage
    {
        public bool IgnoreBackButton { get; set; }

        public ExtendedNavigationPage(Page root) : base(root)
        {
        }

        public ExtendedNavigationPage ()
        {
        }

        protected override void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            base.OnChildRemoved(child, oldLogicalIndex);
            var p = child as Page;

            // The shared flag is cleared on every removal, before any view model hook runs.
            ViewModelNavigation.IsWorking = false;

            if (p != null && p.BindingContext != null && p.BindingContext is ViewModel)
            {
                (p.BindingContext as ViewModel).HandleClose();
                // IsClosing is reached only when the page's BindingContext is a ViewModel, so an
                // ExtendedContentPage with another context is not told.
                if (p is ExtendedContentPage)
                {
                    (p as ExtendedContentPage).IsClosing ();
                }
            }

            // Refresh the parent if there is one
            if (this.Navigation.NavigationStack.Count > 0)
            {
                // It's the current last page on the stack, so it's the displayed one
                var displayedPage = this.Navigation.NavigationStack.Last();
                if (displayedPage.BindingContext != null && displayedPage.BindingContext is CoreViewModel)
                {
                    (displayedPage.BindingContext as CoreViewModel).Refresh();
                }
            }
        }

        /// <summary>
        /// The first entry of the navigation stack, or null when the stack is empty.
        /// </summary>
        public Page RootPage
        {
            get
            {
                if (this.Navigation.NavigationStack.Count > 0)
                {
                    return this.Navigation.NavigationStack.FirstOrDefault();
                }
                else
                {
                    return null;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
			// A binding context that is not a CoreViewModel makes the null-conditional call yield
			// null, which is not true, so the default back handling runs. Returning true skips the
			// base handling, so the current page stays on the stack.
			if (this.CurrentPage != null && this.CurrentPage.BindingContext != null && (this.CurrentPage.BindingContext as CoreViewModel)?.HandleBackPressed (this.CurrentPage) == true)
			{
				return true;
			}

			return base.OnBackButtonPressed ();
        }
    }
}
