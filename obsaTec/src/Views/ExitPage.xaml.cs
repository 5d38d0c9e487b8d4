using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaTec.Services;
using Core;
using obsaTec.Models;
using obsaTec.Styles;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExitPage : BasicObsaTecPage
    {
        public ExitPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards the page's disappearance to the view model on every platform, so the
        /// BindingContext must already be an ExitViewModel by then.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (BindingContext as ExitViewModel).OnDisappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Unlike OnDisappearing, the view model's OnAppearing is forwarded only when the
            // platform is not Android.
            if (!App.PlatformIsAndroid)
            {
                (BindingContext as ExitViewModel).OnAppearing();
            }
        }
    }
}
