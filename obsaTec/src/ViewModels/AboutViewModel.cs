/*
 * Gives the About page its title and a command that opens a fixed web page through Xamarin.Forms'
 * Device.OpenUri.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About";
            OpenWebCommand = new Command(() => Device.OpenUri(new Uri("https://xamarin.com/platform")));
        }

        public ICommand OpenWebCommand { get; }
    }
}
