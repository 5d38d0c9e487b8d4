/*
 * Page whose constructor only loads its XAML; the layout, tabs and view model fields stay
 * unassigned here.
 */
using Core;
using obsaTec.ViewModels;
using Xamarin.Forms;

namespace obsaTec.Views
{
    public partial class MainPage9 : BasicObsaTecPage
    {
        private RelativeLayout relativeLayout;
        private View tabs;
        private MainPage9ViewModel viewModel;
        public MainPage9()
        {
            InitializeComponent();
        }
    }
}
