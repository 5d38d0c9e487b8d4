/*
 * Decides the first screen at start-up. It reads the account information, sets SMS-only mode,
 * waits five seconds and checks phone permission. Without permission it shows an alert. With no
 * stored devices it goes to device registration. For an account secured by a phone password it
 * pushes the login page. Otherwise it loads the main device data and starts the app.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Core;

using obsaTec.Database.Models;
using obsaTec.Models;
using Xamarin.Forms;
using obsaTec.Services;
using obsaTec.Database;

namespace obsaTec.ViewModels
{
    public class StartViewModel : CoreViewModel
    { 		
		public bool SuccessCheck;

        public async Task GetAcc()
        {
            var user = DataHelper.Instance.GetAccountInformation();

            App.Instance.UseOnlySMS = true;
            // A fixed wait of 5000 ms, that is five seconds, before the permission check.
            await Task.Delay(5000);

            await SmsHelper.CheckPhonePermissions();

            if (SmsHelper.IsHasPhonePermission)
            {
                if (DataHelper.Instance.GetDevices().Count == 0)
                {
                    App.Instance.GoToDeviceRegister();
                }
                else
                {
                    // user comes from GetAccountInformation above. This branch is reached only
                    // when at least one device is stored.
                    if (user.IsSecuredByPhonePassword)
                    {
                        Navigation.PushAsync<LoginViewModel>(true);
                    }
                    else
                    {
                        App.GetMainDeviceData();
                        await App.Instance.StartAppWithoutLoginProcess();
                    }                   
                }
            }
            else
            {
                await DisplayAlert(TranslateCommon.GetString("Attention!"), TranslateCommon.GetString("NoPhone"), TranslateCommon.GetString("AlertOK"), false);
            }
        }
    }
}
