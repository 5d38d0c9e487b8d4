/*
 * Code-behind for a build-time compiled XAML page whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditTempSensorSchedulePage : BasicObsaTecPage
    {
        public EditTempSensorSchedulePage()
        {
            // Builds the XAML-declared controls; fields for named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
