/*
 * Code-behind for a XAML content view that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StateTabView : ContentView
    {
        public StateTabView()
        {
            // Builds the XAML-declared elements, which stay unset until this call runs.
            InitializeComponent();
        }
    }
}
