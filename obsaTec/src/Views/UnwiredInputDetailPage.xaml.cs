/*
 * Page code-behind whose constructor only loads the companion XAML layout.
 */
using obsaTec.ViewModels;
using Xamarin.Forms;

namespace obsaTec.Views
{
    public partial class UnwiredInputDetailPage : BasicObsaTecPage
    {
        public UnwiredInputDetailPage()
        {
            InitializeComponent();
        }
    }
}
