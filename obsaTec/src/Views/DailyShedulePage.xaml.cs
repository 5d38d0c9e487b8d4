/*
 * Code-behind for a XAML page deriving from BasicObsaTecPage; its constructor builds the
 * markup-defined layout.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace obsaTec.Views
{
    public partial class DailyShedulePage : BasicObsaTecPage
    {
        public DailyShedulePage()
        {
            InitializeComponent();
        }
    }
}
