/*
 * Page whose XAML-built UI, on each appearance, attaches a handler to its PhotoViewModel's
 * PropertyChanged event.
 */
using Core;
using Core.Views;
using obsaTec.ViewModels;
using Xamarin.Forms;

namespace obsaTec.Views
{
    public partial class PhotoPage : BasicObsaTecPage
    {
        public PhotoPage()
        {
            InitializeComponent();
        }

        void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// BindingContext must already be a PhotoViewModel here, because the as-cast result is used
        /// without a null check.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as PhotoViewModel).PropertyChanged += Handle_PropertyChanged;
        }
    }
}
