/*
 * Page code-behind whose constructor only builds the layout from its compiled XAML.
 */
using Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DailyTemperatureShedulePage : BasicObsaTecPage
	{
		public DailyTemperatureShedulePage ()
		{
			// Fields for named XAML elements stay null until this call runs.
			InitializeComponent ();

		}
			

	}
}
