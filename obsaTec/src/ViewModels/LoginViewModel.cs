/*
 * Checks the entered password against the PhonePassword of the first stored AspNetUsers entry.
 * After Init has been called, a match removes the current page. Without Init, a match starts the
 * app. A mismatch shows the translated "WrongPassword" alert.
 */
using obsaTec.Database.Models;
using Core;
using Core.Data;
using Xamarin.Forms;
using System.Windows.Input;
using obsaTec.Services;
using obsaTec.Views;

namespace obsaTec.ViewModels
{
    public class LoginViewModel : CoreViewModel
    {
        private bool fromBackground = false;

        public LoginViewModel()
        {
        }

        public void Init()
        {
            fromBackground = true;
        }

        public string Password { get; set; }

        public ICommand NextCommand => new Command(Enter);

        private void Enter()
        {
            // A null or empty entry is treated as "0000" and then compared like any other
            // password.
            if (Password == null || Password == "")
            {
                Password = "0000";
            }

            // Requires at least one stored user entry. Only the entry at index 0 is checked.
            var user = DataManager<AspNetUsers>.Instance.GetAllEntries()[0];

            if (Password == user.PhonePassword)
            {
                if (fromBackground)
                {
                    Navigation.RemovePage(Navigation.CurrentPage());
                }
                else
                {
                    App.Instance.StartAppWithoutLoginProcess();
                }
            }
            else
            {
                DisplayAlert("", TranslateCommon.GetString("WrongPassword"));
            }
        }

        /// <summary>
        /// Returns true for any page.
        /// </summary>
        public override bool HandleBackPressed(Page page)
        {
            return true;
        }
    }
}
