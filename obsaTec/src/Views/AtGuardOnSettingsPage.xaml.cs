/*
 * Page with no logic of its own; its constructor only loads the XAML layout.
 */
using Core;
using Core.Models;
using Core.Views;
using obsaTec.Styles;
using Xamarin.Forms;

namespace obsaTec.Views
{
    public partial class AtGuardOnSettingsPage : BasicObsaTecPage
    {

        public AtGuardOnSettingsPage()
        {
            // Without this call, the controls declared in the XAML are never created.
            InitializeComponent();
        }


    }
}
