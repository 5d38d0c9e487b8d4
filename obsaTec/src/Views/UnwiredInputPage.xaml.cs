/*
 * Page code-behind that forwards the page's appearing and disappearing events to its bound
 * UnwiredInputViewModel, sending the appearing call only when the app is not running on Android.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnwiredInputPage : BasicObsaTecPage
    {
        public UnwiredInputPage()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (BindingContext as ViewModels.UnwiredInputViewModel).OnDisappear();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!App.PlatformIsAndroid)
            {
                (BindingContext as ViewModels.UnwiredInputViewModel).OnAppearing();
            }
        }
    }
}
