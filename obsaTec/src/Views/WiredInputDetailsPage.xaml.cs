/*
 * Code-behind for a BasicObsaTecPage subclass whose layout comes from its XAML.
 */
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    public partial class WiredInputDetailsPage : BasicObsaTecPage
    {
        public WiredInputDetailsPage()
        {
            // Must run before any element named in the XAML is used.
            InitializeComponent();
        }
    }
}
