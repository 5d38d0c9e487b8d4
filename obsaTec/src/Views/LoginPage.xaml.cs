using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    /// <summary>
    /// The app's PIN page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BasicObsaTecPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }
    }
}
