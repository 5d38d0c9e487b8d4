/*
 * Page code-behind that loads its compiled XAML markup and otherwise keeps the base page's
 * appearing behaviour.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Core;
using obsaTec.Styles;


namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPage : BasicObsaTecPage
    {
        public PrivacyPage()
        {
            // Must run first, since elements named in the XAML stay null until this returns.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
