/*
 * Relays page appearing and disappearing to the SettingsViewModel held in BindingContext, which
 * must be set before either event fires.
 */
using Xamarin.Forms.Xaml;
using obsaTec.ViewModels;
namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : BasicObsaTecPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ((SettingsViewModel)BindingContext).OnDisappearing();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // On Android the view model's OnAppearing is not called from this page, while
            // OnDisappearing is forwarded on every platform.
            if (!App.PlatformIsAndroid)
            {
                (BindingContext as SettingsViewModel).OnAppearing();
            }
        }
    }
}
