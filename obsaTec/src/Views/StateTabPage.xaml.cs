/*
 * Page whose whole layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StateTabPage : BasicObsaTecPage
    {
        public StateTabPage()
		{
            // Creates the XAML-defined elements, so it must run before any of them are used.
            InitializeComponent();          
        }      
    }
}
