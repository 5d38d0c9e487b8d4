using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    /// <summary>
    /// The device's power: its state and the names of its sources.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PowerPage : BasicObsaTecPage
    {
        public PowerPage()
        {
            InitializeComponent();
        }
    }
}
