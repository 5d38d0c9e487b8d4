/*
 * Drives the sign-in screen: it holds the account being edited, exposes commands for the view, and
 * either logs in against the server or enters an SMS-only mode that works from local storage.
 * Login, Password and IsRemembered read and write straight through to AccountInf, so Init must set
 * an account before any of them is read. Proceed validates the input, logs in, saves the account,
 * sends local devices for sync, merges the server's list into storage, picks one main device and
 * authorises the socket with it. It then starts the app, opens the phone password screen or goes
 * to device registration. UseOnlySMS skips the server and routes on the SIM list, the saved
 * account and the local device count.
 */
using Acr.UserDialogs;
using Core;
using Core.Data;
using Core.Logging;
using Newtonsoft.Json;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Helpers;
using obsaTec.Models;
using obsaTec.Models.APIModels;
using obsaTec.Models.SocketModels;
using obsaTec.Services;
using obsaTec.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Xam.Forms.Labs.Mvvm;
using Xamarin.Forms;
using Device = obsaTec.Models.Device;

namespace obsaTec.ViewModels
{
    public class AuthoriseViewModel : CoreViewModel
    {
        /// <summary>
        /// Local device list read at the start of UseOnlySMS or Proceed. During the merge in
        /// Proceed, entries whose name matches a server device are removed from it, so afterwards
        /// it holds only devices the server did not return by name.
        /// </summary>
        private List<Devices> DevList { get; set; }
        /// <summary>
        /// Devices sent to the server by the last Proceed. It is cleared before each rebuild and
        /// kept afterwards, because sync errors are keyed by Number and are matched back to a
        /// device name through this list.
        /// </summary>
        private List<Device> SyncList = new List<Device>();

        /// <summary>
        /// Blocks a second Proceed while the first is awaiting the server. It is set just before
        /// the login call and the finally block of Proceed clears it on every exit.
        /// </summary>
        private bool isWorking;
        private AccountInformation accountInf;

        /// <summary>
        /// Sets the account and the back button, then decides whether the credential fields keep
        /// their values. With default arguments and an account that is not remembered, the fields
        /// are emptied; coming from registration or with IsRemembered set, they keep the account's
        /// values.
        /// </summary>
        public void Init(AccountInformation account, bool isFromRegistration = false, bool showBack = true)
        {
            AccountInf = account;
            ShowBackButton = showBack;
            if (!isFromRegistration && !IsRemembered)
            {
                // Login and Password write into AccountInf, so this empties the user name and
                // password on the passed account object itself, not only on the screen.
                Login = "";
                Password = "";
            }
            else
            {
                // This branch is reached only when one of the two flags is true, so the test holds
                // here. Assigning the account's own values back raises the change notifications,
                // and the bound fields show the stored credentials.
                if (isFromRegistration || IsRemembered)
                {
                    Login = AccountInf.UserName;
                    Password = AccountInf.Password;
                }
            }
        }

        public AccountInformation AccountInf
        {
            get => accountInf;
            set
            {
                accountInf = value;
                raisePropertyChanged("AccountInf");
            }
        }

        /// <summary>
        /// Reads and writes AccountInf directly, so it throws a NullReferenceException if no
        /// account has been set; Init assigns AccountInf before reading this.
        /// </summary>
        public bool IsRemembered
        {
            get => AccountInf.IsUserRemembered;
            set
            {
                AccountInf.IsUserRemembered = value;
                raisePropertyChanged("IsRemembered");
            }
        }

        public string Login
        {
            get => AccountInf.UserName;
            set
            {
                AccountInf.UserName = value;
                raisePropertyChanged("Login");
            }
        }

        public string Password
        {
            get => AccountInf.Password;
            set
            {
                AccountInf.Password = value;
                raisePropertyChanged("Password");
            }
        }

        public bool IsFromRegistration { get; set; }
        /// <summary>
        /// Hides an inherited member of the same name and holds the text for the error alerts in
        /// Proceed, whether it came from the server or fell back to UnknownError.
        /// </summary>
        private new string msg { get; set; }

        public ICommand ProceedCommand
        {
            get
            {
                return GetCommand(() => Proceed());
            }
        }

        public ICommand UseOnlySMSCommand
        {
            get
            {
                return GetCommand(() => UseOnlySMS());
            }
        }

        public ICommand ForgotPasswordCommand
        {
            get
            {
                return GetCommand(() => ForgotPassword());
            }
        }

        public ICommand RegisterCommand
        {
            get
            {
                return GetCommand(() => GoToRegister());
            }
        }

        private void GoToRegister()
        {
            Navigation.PushAsync<RegistrationViewModel>();
        }

        /// <summary>
        /// Enters SMS-only mode without contacting the server. The checks run in order: a missing
        /// SIM list stops with an alert, a missing saved account is replaced by the screen's
        /// account, no stored device leads to device registration, and phone password protection
        /// leads to LoginViewModel. Only when none of these apply are the main device data loaded
        /// and the app started.
        /// </summary>
        public void UseOnlySMS()
        {
            // The flag is set before the SIM check and stays set even when that check stops.
            // DeviceRegisterViewModel reads it to choose its SMS-only branch.
            App.Instance.UseOnlySMS = true;
            App.SimList = SmsHelper.GetSimInfoList();
            DevList = DataManager<Devices>.Instance.GetAllEntries();
            AccountInformation acc = DataHelper.Instance.GetAccountInformation();

            if (App.SimList == null)
            {
                DisplayAlert(TranslateCommon.GetString("AlertError"), TranslateCommon.GetString("NoSim"), "OK");
                return;
            }

            // On first SMS-only use the screen's account becomes the saved one. When Init emptied
            // the fields, its user name is empty, and that is how Proceed later recognises an
            // account saved by this mode.
            if (acc == null)
            {
                DataHelper.Instance.SaveAccountInformation(AccountInf);
                acc = AccountInf;
                App.Instance.acc = acc;
            }
            // Taken from the saved account, or from the screen's account when none was saved, so
            // the phone password setting follows whichever record is stored.
            App.IsDevicePasswordShow = acc.IsSecuredByPhonePassword;

            // With no stored device the user goes to device registration, and the phone password
            // is not asked on this path.
            if (DevList.Count == 0)
            {
                App.Instance.GoToDeviceRegister();
                return;
            }

            if (App.IsDevicePasswordShow)
            {
                Navigation.PushAsync<LoginViewModel>(null, true);
                return;
            }

            App.GetMainDeviceData();
            App.Instance.StartAppWithoutLoginProcess();
        }

        /// <summary>
        /// Logs in, then syncs every local device that has a Number with the server. The server
        /// list is merged into local storage, and exactly one device ends up marked as main. Every
        /// failure path resets isWorking before it shows its alert, and the login's end resets it.
        /// </summary>
        public async void Proceed()
        {
            // Cleared so that screens reached from here, such as device registration, take the
            // server path.
            App.Instance.UseOnlySMS = false;
            // Validation runs before the busy check, so invalid input shows its alert even while a
            // login is in progress.
            if (!ValidateData())
                return;
            if (isWorking)
                return;
            isWorking = true;
            try
            {
                ApiResponse<AuthorizationResponce> response = null;
                using (var dialog = UserDialogs.Instance.Loading(TranslateCommon.GetString("CheckingAccount")))
                {
                    response = await ObsaTecAPI.Instance.Login(accountInf.UserName, accountInf.Password);
                }
                CheckNoNetworkError(response);
                // A timed-out login shows a server-not-responding alert and ends without touching
                // local data.
                if (response.StatusCode == HttpStatusCode.RequestTimeout)
                {
                    isWorking = false;
                    await DisplayAlert(TranslateCommon.GetString("AlertError"), TranslateCommon.GetString("ServerNotResponding"));
                    return;
                }

                if (response.Success)
                {
                    // The socket is rebuilt with the new token; an open one of the last account closes.
                    await App.Instance.SocketHelper.RefreshChatsAndBulletinBoards(forceSocketUpdate: true);
                    var savedAccount = DataHelper.Instance.GetAccountInformation();
                    // A saved account with an empty user name was created by SMS-only mode, so it
                    // is simply replaced. If a different user signs in, the whole local database
                    // is wiped first so devices from one account never mix with another's. The
                    // same user's account is saved again, with its remember flag.
                    if (savedAccount != null && savedAccount.UserName == "")
                    {
                        DataHelper.Instance.SaveAccountInformation(AccountInf);
                    }
                    else if (savedAccount != null && savedAccount.UserName != Login)
                    {
                        DataHelper.Instance.DeleteAllEntriesFromDB();
                        DataHelper.Instance.SaveAccountInformation(AccountInf);
                    }
                    else
                    {
                        DataHelper.Instance.SaveAccountInformation(AccountInf);
                    }
                    // These values are copied into App statics only after the account is saved, so
                    // they always match the record now in storage.
                    App.IsDevicePasswordShow = AccountInf.IsSecuredByPhonePassword;
                    App.PhonePassword = AccountInf.PhonePassword;

                    // Devices are read after the possible wipe above. When a different user signs
                    // in, this list is empty and an empty sync list is sent.
                    DevList = DataHelper.Instance.GetDevices();
                    SyncList.Clear();
                    foreach (Devices currentDevice in DevList)
                    {
                        // Only devices with a Number are sent. A device without one stays local
                        // and survives the merge below unless a server device has the same name.
                        if (!string.IsNullOrEmpty(currentDevice.Number))
                        {
                            SyncList.Add(new Device()
                            {
                                DeviceId = currentDevice.DeviceId,
                                Name = currentDevice.Name,
                                Number = currentDevice.Number,
                                Password = currentDevice.Password,
                                MainSim = currentDevice.MainSim,
                                MainBalanceCode = currentDevice.MainBalanceCode,
                                AdditionalSim = currentDevice.AdditionalSim,
                                DeviceType = currentDevice.DeviceType,
                                IsMain = currentDevice.IsMain
                            });
                        }
                    }
                    try
                    {
                        ApiResponse<SyncResponse> updatedDeviceResponce = null;
                        using (var dialog = UserDialogs.Instance.Loading(TranslateCommon.GetString("WaitSyncronising")))
                        {
                            updatedDeviceResponce = await ObsaTecAPI.Instance.SyncWithServerAsync(SyncList);
                        }
                        CheckNoNetworkError(updatedDeviceResponce);
                        if (updatedDeviceResponce.StatusCode == HttpStatusCode.RequestTimeout)
                        {
                            isWorking = false;
                            await DisplayAlert(TranslateCommon.GetString("AlertError"),
                                TranslateCommon.GetString("ServerNotResponding"));
                            return;
                        }

                        if (updatedDeviceResponce.Success)
                        {
                            List<Devices> toDataBaseList = new List<Devices>();
                            // Response wrapper whose Data carries both the per-device error map
                            // and the server's device list.
                            var r = updatedDeviceResponce.Data;
                            // SyncList keeps the devices sent. Errors maps a device Number to an
                            // error code string.
                            Dictionary<string, string> errors = r.Data.Errors;
                            // Stored on App before any navigation, so later screens can see the
                            // sync errors even when the alert below is skipped.
                            App.ErrorDictionary = errors;
                            foreach (var i in r.Data.Devices)
                            {
                                toDataBaseList.Add(new Devices()
                                {
                                    Name = i.Name,
                                    Number = i.Number,
                                    MainSim = i.MainSim,
                                    AdditionalSim = i.AdditionalSim,
                                    MainBalanceCode = i.MainBalanceCode,
                                    DeviceType = i.DeviceType,
                                    DeviceId = (int)i.DeviceId,
                                    IsMain = i.IsMain,
                                    Password = i.Password
                                });
                            }

                            List<Devices> allDevices = new List<Devices>();

                            // Drops from the local list the first device matching each server
                            // device by name, so the server copy wins. Example: local A, B and
                            // server B, C leave DevList as A, and the result below is A, B from
                            // the server, and C.
                            toDataBaseList.ForEach(o =>
                            {
                                int index = DevList.FindIndex(device => device.Name == o.Name);
                                if (index >= 0)
                                    DevList.Remove(DevList[index]);
                            });

                            // With nothing local left, the server list is taken as is, names that
                            // repeat included. Otherwise server devices are added only when their
                            // name is not already present, so repeated server names collapse to
                            // the first one.
                            if (DevList.Count == 0)
                            {
                                allDevices.AddRange(toDataBaseList);
                            }
                            else
                            {
                                allDevices.AddRange(DevList);
                                toDataBaseList.ForEach(obj =>
                                {
                                    if (allDevices.Any(dev => dev.Name == obj.Name) == false)
                                    {
                                        allDevices.Add(obj);
                                    }
                                });
                            }

                            // An empty server list sends the user to device registration even if
                            // local-only devices remain, and nothing is saved. The finally block
                            // still clears isWorking.
                            if (allDevices.Count == 0 || toDataBaseList.Count == 0)
                            {
                                App.Instance.GoToDeviceRegister();
                                return;
                            }

                            // Picks the first device flagged as main, or the first device when
                            // none is flagged. Example: A false, B true, C true selects B, and C
                            // is cleared below.
                            int mainIndex = allDevices.FindIndex(obj => obj.IsMain) < 0 ? 0 : allDevices.FindIndex(obj => obj.IsMain);

                            Devices mainDevice = allDevices[mainIndex];
                            mainDevice.IsMain = true;

                            // Flags are cleared by name, so another device that shares the main
                            // device's name keeps its IsMain flag.
                            allDevices.ForEach(obj =>
                            {
                                if (obj.Name != mainDevice.Name)
                                    obj.IsMain = false;
                            });

                            // The list is saved before App.GetMainDeviceData runs, so the main
                            // device data is read from the merged list. The socket is then
                            // authorised with the main device's Number and Password.
                            DataHelper.Instance.SaveOrUpdateDeviceList(allDevices);
                            App.GetMainDeviceData();
                            App.Instance.SocketHelper.Send(new AuthorizationModel()
                            {
                                UserName = mainDevice.Number,
                                Password = mainDevice.Password
                            }, Models.Enums.SocketMessageType.Authorization);

                            // With phone password protection the user goes to LoginViewModel, and
                            // any sync errors are not shown here; they remain only in
                            // App.ErrorDictionary.
                            if (App.IsDevicePasswordShow)
                            {
                                await Navigation.PushAsync<LoginViewModel>(true);
                                return;
                            }

                            if (errors.Count > 0)
                            {
                                List<string> errStrings = new List<string>();

                                foreach (var item in errors)
                                {
                                    // Each error is keyed by the Number of a device sent, which
                                    // the merge may have dropped for a server device of the same
                                    // name. An error code that does not parse is reported as 0.
                                    int index = SyncList.FindIndex(obj => obj.Number == item.Key);
                                    int.TryParse(item.Value, out int errValue);
                                    errStrings.Add(TranslateCommon.GetString("Device") + $" {SyncList[index].Name}: " +
                                        SyncErrorHelper.GetErrorText(errValue));
                                }
                                // The alert lists one line per failed device. Fix now starts the
                                // app in its sync-error mode; Fix later starts it normally.
                                var answer = await DisplayAlertPrompt(TranslateCommon.GetString("AlertError"), string.Join(Environment.NewLine, errStrings),
                                    TranslateCommon.GetString("FixNow"), TranslateCommon.GetString("FixLater"));
                                if (answer)
                                {
                                    await App.Instance.StartAppIfSyncError();
                                    return;
                                }
                                await App.Instance.StartAppWithoutLoginProcess();
                                return;
                            }
                            await App.Instance.StartAppWithoutLoginProcess();
                        }
                        else
                        {
                            // A failed sync reads only the first error entry, expected as JSON
                            // with an error description. The alert is shown only when that entry
                            // is not null, and the finally block shows it even when parsing fails,
                            // then with UnknownError.
                            isWorking = false;
                            var errorMessage = updatedDeviceResponce.Errors[0];
                            if (errorMessage != null)
                            {
                                try
                                {
                                    AuthError serverError = JsonConvert.DeserializeObject<AuthError>(errorMessage);
                                    msg = serverError.Error_description;
                                }
                                catch (Exception ex)
                                {
                                    Logger.LogException(ex);
                                    msg = TranslateCommon.GetString("UnknownError");
                                }
                                finally
                                {
                                    await DisplayAlert(TranslateCommon.GetString("AlertError"), msg);
                                }
                            }
                        }
                    }
                    catch (Core.Exceptions.NoNetworkException e)
                    {
                        Logger.LogException(e);
                    }
                }
                else
                {
                    isWorking = false;
                    // A failed login takes the error body of the HTTP exception and follows the
                    // same parse, fallback and alert steps as a failed sync.
                    var errorMessage = response.APIException.Content;
                    if (errorMessage != null)
                    {
                        try
                        {
                            AuthError serverError = JsonConvert.DeserializeObject<AuthError>(errorMessage);
                            msg = serverError.Error_description;
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException(ex);
                            msg = TranslateCommon.GetString("UnknownError");
                        }
                        finally
                        {
                            await DisplayAlert(TranslateCommon.GetString("AlertError"), msg);
                        }
                    }
                }
            }
            catch (Core.Exceptions.NoNetworkException e)
            {
                Logger.LogException(e);
                isWorking = false;
            }
            finally
            {
                isWorking = false;
            }
        }

        public bool ShowBackButton { get; set; }

        /// <summary>
        /// Each helper returns an empty string for a valid value and a message otherwise. The
        /// messages are joined into one alert, one line each. The alert is not awaited, so the
        /// method returns at once and Proceed stops on false.
        /// </summary>
        private bool ValidateData()
        {
            List<string> errors = new List<string>();
            string loginError = ValidateHelper.ValidateUserLogin(Login);
            string passwordError = ValidateHelper.ValidateUserPassword(Password);

            if (loginError != "")
                errors.Add(TranslateCommon.GetString("RegisterErrorLogin") + ": " + loginError);
            if (passwordError != "")
                errors.Add(TranslateCommon.GetString("RegisterErrorPassword") + ": " + passwordError);
            if (errors.Count > 0)
            {
                DisplayAlert(TranslateCommon.GetString("AlertError"), string.Join(Environment.NewLine, errors));
            }
            return errors.Count == 0;
        }

        private void ForgotPassword()
        {
            return;
        }
    }
}
