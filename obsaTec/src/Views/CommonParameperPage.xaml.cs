/*
 * XAML-compiled page whose code-behind only builds its markup-defined content in the constructor.
 */
using Core.Models;
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonParameterPage : BasicObsaTecPage
    {
        public CommonParameterPage()
        {
            // Builds the elements declared in the page's XAML.
            InitializeComponent();
        }
    }
}
