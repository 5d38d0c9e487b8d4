/*
 * Code-behind that builds the page from its compiled XAML and leaves disappearing handling to the
 * base page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralSettingsPage : BasicObsaTecPage
    {
        public GeneralSettingsPage()
        {
            // Creates the controls declared in the XAML, so named elements are unset until this
            // returns.
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
