/*
 * A page that forwards its appear and disappear events to the WiredInputViewModel set as its
 * binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaTec.ViewModels;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WiredInputPage : BasicObsaTecPage
    {
        #region Constructor

        public WiredInputPage()
        {
            InitializeComponent();
        }

        #endregion

        #region OverridedMethods

        protected override void OnDisappearing()
        {
            // BindingContext must already be a WiredInputViewModel, because the cast yields null
            // otherwise.
            base.OnDisappearing();
            (this.BindingContext as WiredInputViewModel).OnDissappear();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The view model's OnAppearing runs only when PlatformIsAndroid isn't true, but
            // OnDissappear runs on every platform.
            if (App.PlatformIsAndroid != true)
            {
                (this.BindingContext as WiredInputViewModel).OnAppearing();
            }
        }

        #endregion
    }
}
