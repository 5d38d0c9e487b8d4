using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Xam.Forms.Labs.Mvvm
{
    /// <summary>
    /// Makes the page registered for a view model type, bound to its view model.
    /// </summary>
    public static class ViewFactory
    {
        static readonly Dictionary<Type, Type> pages = new Dictionary<Type, Type>();

        public static void Register<TView, TViewModel>() where TView : Page where TViewModel : ViewModel
        {
            pages[typeof(TViewModel)] = typeof(TView);
        }

        /// <summary>
        /// Makes the page with a new view model; init runs on both before the page is bound.
        /// </summary>
        public static Page CreatePage<TViewModel>(Action<TViewModel, Page> init = null) where TViewModel : ViewModel
        {
            return CreatePage((TViewModel)Activator.CreateInstance(typeof(TViewModel)), init);
        }

        public static Page CreatePage<TViewModel>(TViewModel vm) where TViewModel : ViewModel
        {
            return CreatePage(vm, null);
        }

        static Page CreatePage<TViewModel>(TViewModel vm, Action<TViewModel, Page> init) where TViewModel : ViewModel
        {
            if (!pages.TryGetValue(vm.GetType(), out var pageType))
                throw new InvalidOperationException("No page is registered for " + vm.GetType().Name);

            var page = (Page)Activator.CreateInstance(pageType);
            vm.Navigation = new ViewModelNavigation(page);
            init?.Invoke(vm, page);
            page.BindingContext = vm;
            return page;
        }
    }
}
