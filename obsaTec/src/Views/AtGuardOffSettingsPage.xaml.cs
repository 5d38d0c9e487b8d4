/*
 * Declares a XAML-compiled Xamarin.Forms page, derived from BasicObsaTecPage, whose constructor
 * loads its markup.
 */
using Core.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AtGuardOffSettingsPage : BasicObsaTecPage
	{
		public AtGuardOffSettingsPage()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent();
        }
    }
}
