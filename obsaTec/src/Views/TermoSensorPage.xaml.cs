/*
 * Code-behind page that sets tempSlider's range for the current platform when built, and passes
 * page lifecycle events on to its TermoSensorViewModel binding context.
 */
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermoSensorPage : BasicObsaTecPage
    {
        public TermoSensorPage()
        {
            InitializeComponent();
            // iOS gets one range; every other platform, Android included, falls to the else
            // branch.
            if (Device.RuntimePlatform == Device.iOS)
            {
                tempSlider.Minimum = -55;
                tempSlider.Maximum = 125;
            }
            else
            {
                tempSlider.Minimum = -67;
                tempSlider.Maximum = 136;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The `as` cast gives null if BindingContext is not a TermoSensorViewModel, and the
            // call below would then throw.
            var model = BindingContext as TermoSensorViewModel;
            model.OnDisappear();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model's OnAppearing runs from here only off Android, while OnDisappear runs
            // on every platform.
            if (!App.PlatformIsAndroid)
            {
                var model = BindingContext as TermoSensorViewModel;
                model.OnAppearing();
            }
        }
    }
}
