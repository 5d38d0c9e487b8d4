/*
 * Splash start page that hides the navigation bar and toolbar, chooses its background image by
 * platform, and calls GetAcc on its StartViewModel when it appears.
 */
using System;
using obsaTec.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace obsaTec.Views
{
	public partial class StartPage : BasicObsaTecPage
	{
        public StartPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.IsToolbarVisible = false;
            this.IsStartPage = true;
            if (Device.RuntimePlatform == Device.Android)
            {
                this.BackgroundImage = "splash.xml";
            }
            else
            {
                this.BackgroundImage = "ExperimentBack_Splash";
            }
            
		}

        /// <summary>
        /// The constructor does not set BindingContext, so it must already be a StartViewModel.
        /// GetAcc runs about 100 ms after each appearance.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Task.Delay(100);
            await (this.BindingContext as StartViewModel).GetAcc();
        }
    }
}
