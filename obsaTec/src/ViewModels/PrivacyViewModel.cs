/*
 * Receives account information through Init. When the HandleSolution command runs and IsAccepted
 * is set, it creates the account on the server and moves on to authorisation. When IsAccepted is
 * not set, it pops the page. Init must run before the command, because accInfo is set only there.
 */
using System;

using Core;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Net;
using Acr.UserDialogs;
using obsaTec.Database.Models;
using obsaTec.Models;
using Core.Exceptions;
using Core.Logging;

namespace obsaTec.ViewModels
{
    public class PrivacyViewModel : CoreViewModel
    {
        private AccountInformation accInfo;
        private bool isAccepted;

        public void Init(AccountInformation  account)
        {
            accInfo = account;
        }

        public ICommand HandleSolution => GetCommand(HandleSolutionAsync);

        private async void HandleSolutionAsync()
        {
            var list = new List<int>() { 0, 1, 2, 3 };
            var evenNumbers = list.Where(i => i % 2 == 0);
            Console.WriteLine(evenNumbers.Last()); 
            list.ForEach(i => i *= 2);
            //added 88 after filtering in the evenNumbers
            list.Add(88);
            // evenNumbers is a deferred LINQ query, so this Last() re-reads the list. It now
            // prints 88, while the first call printed 2.
            Console.WriteLine(evenNumbers.Last());


            if (IsAccepted)
            {
                try
                {
                    ApiResponse<AccountInformationResponse> accInfoResp = null;
                    // The loading dialog is disposed when the using block ends, so it closes
                    // before the response is handled.
                    using (UserDialogs.Instance.Loading(TranslateCommon.GetString("CreatingAccount")))
                    {
                        accInfoResp = await ObsaTecAPI.Instance.CreateUserAccount(accInfo);
                    }

                    CheckNoNetworkError(accInfoResp);

                    // The timeout alert does not stop the flow; the Success check below still
                    // runs.
                    if (accInfoResp.StatusCode == HttpStatusCode.RequestTimeout)
                    {
                        DisplayAlert(TranslateCommon.GetString("AlertError"), TranslateCommon.GetString("ServerNotResponding"));
                    }

                    if (accInfoResp.Success)
                    {
                        // On success, the phone password and its flag are stored on App before
                        // pushing AuthoriseViewModel with the same account and true.
                        App.PhonePassword = accInfo.PhonePassword;
                        App.IsDevicePasswordShow = accInfo.IsSecuredByPhonePassword;

                        await Navigation.PushAsync<AuthoriseViewModel>((vm, page) => vm.Init(accInfo, true));
                    }
                    else
                    {
                        // A failed response with null Errors pops the page without any alert.
                        if (accInfoResp.Errors != null)
                        {
                            DisplayAlert(TranslateCommon.GetString("AlertError"),
                                         String.Join(Environment.NewLine, accInfoResp.Errors));
                        }

                        await Navigation.PopAsync();
                    }
                }
                catch (NoNetworkException ex)
                {
                    // A NoNetworkException raised in the try block is logged, and the page is
                    // popped.
                    Logger.LogException(ex);
                    await Navigation.PopAsync();
                }
            }
            else
            {
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Raises a change notification, so the bound accept control and this flag stay in step.
        /// </summary>
        public bool IsAccepted
        {
            get
            {
                return isAccepted;
            }

            set
            {
                isAccepted = value;
                raisePropertyChanged(nameof(IsAccepted));
            }
        }
    }
}
