/*
 * Backs the account creation form. Most fields write straight into one AccountInformation
 * instance, created with IsAgree set to true and an empty PhoneNumber. The confirmation password
 * is kept in its own field. CreateAccountCommand validates the input and pushes the privacy page
 * with that same instance only when validation passes. Validation runs in two stages: login,
 * password, confirmation and region first; names, email and the password match only after the
 * first stage has no errors. All errors found are joined into a single alert.
 */
using System;
using Core;
using obsaTec.Models;
using System.Collections.Generic;
using obsaTec.Helpers;
using System.Threading.Tasks;

namespace obsaTec.ViewModels
{
    public class RegistrationViewModel : CoreViewModel
    {
        private bool isWorking;

        /// <summary>
        /// The same instance is handed to PrivacyViewModel, so everything entered here travels on
        /// with it.
        /// </summary>
        readonly AccountInformation acctInfo;
        private string passwordCheck;

        public RegistrationViewModel()
        {
            acctInfo = new AccountInformation() { IsAgree = true, PhoneNumber = "" };
            Title = TranslateCommon.GetString("CreateAccount");
        }

        public System.Windows.Input.ICommand CreateAccountCommand => GetCommand(CreateAccountAsync);

        private async void CreateAccountAsync()
        {
            if (await VerifyInformation() == false)
            {
                return;
            }

            await Navigation.PushAsync<PrivacyViewModel>((vm, page) => vm.Init(acctInfo));
        }

        /// <summary>
        /// Returns true only when no errors were collected and either the email is filled in or the
        /// empty-email prompt returns false. Each validator's result counts as an error message
        /// unless it equals the empty string.
        /// </summary>
        private async Task<bool> VerifyInformation()
        {
            var errors = new List<string>();
            errors.Clear();

            // The login is taken from UserName and validated as a phone number.
            string phoneValidRslt = ValidateHelper.ValidatePhone(acctInfo.UserName, true);
            string xstrPasswordValidRslt = ValidateHelper.ValidatePassword(acctInfo.Password, true);
            string xstrEmailValidRslt = ValidateHelper.ValidateEmail(acctInfo.Email, false);
            string xstrRegionValidRslt = ValidateHelper.ValidateRegion(acctInfo.Region);
            string xstrPasswordConfirmValidRslt = ValidateHelper.ValidateConfirmPassword(PasswordCheck, true);

            var xstrFirstNameValidRslt = ValidateHelper.IsAlpha(acctInfo.FirstName);
            var xstrLastNameValidRslt = ValidateHelper.IsAlpha(acctInfo.LastName);
            
            if (phoneValidRslt != "")
            {
                errors.Add(TranslateCommon.GetString("RegisterErrorLogin") + ": " + phoneValidRslt);
            }

            if (xstrPasswordValidRslt != "")
            {
                errors.Add(TranslateCommon.GetString("RegisterErrorPassword") + ": " + xstrPasswordValidRslt);
            }

            if (xstrPasswordConfirmValidRslt != "")
            {
                errors.Add(TranslateCommon.GetString("RegisterErrorConfirm") + ": " + xstrPasswordConfirmValidRslt);
            }

            if (xstrRegionValidRslt != "")
            {
                errors.Add(TranslateCommon.GetString("RegisterErrorRegion") + ": " + xstrRegionValidRslt);
            }
            
            // The second stage runs only when the first stage passed. For example, a bad region
            // together with a bad email reports only the region error.
            if (errors.Count == 0)
            {
                if (xstrFirstNameValidRslt != "")
                {
                    errors.Add(TranslateCommon.GetString("RegisterFirstName") + ": " + xstrFirstNameValidRslt);
                }

                if (xstrLastNameValidRslt != "")
                {
                    errors.Add(TranslateCommon.GetString("RegisterLastName") + ": " + xstrLastNameValidRslt);
                }

                if (xstrEmailValidRslt != "")
                {
                    errors.Add(TranslateCommon.GetString("RegisterEmail") + ": " + xstrEmailValidRslt);
                }

                // Leading and trailing spaces are ignored, so "abc " matches "abc".
                if (Password.Trim() != PasswordCheck.Trim())
                {
                    errors.Add(TranslateCommon.GetString("RegisterPasswordValidate"));
                }
            }

            // After the alert, the method falls through and returns false, since errors is not
            // empty.
            if (errors.Count > 0)
            {
                await DisplayAlert(TranslateCommon.GetString("AlertError"),
                                    String.Join(Environment.NewLine, errors),
                                    "OK", false);
            }
            else if (string.IsNullOrEmpty(acctInfo.Email))
            {
                // The prompt result is negated, so the form goes on only when the prompt returns
                // false. errors.Count is already 0 in this branch.
                return !await DisplayAlertPrompt(TranslateCommon.GetString("Attention"),
                                                  TranslateCommon.GetString("EmptyEmailWarning"),
                                                  TranslateCommon.GetString("ReturnAndEnter"),
                                                  TranslateCommon.GetString("ProceedWithoutEntering")) &&
                                     errors.Count == 0;
            }

            return errors.Count == 0;
        }

        public IList<string> RegionsList => obsaTec.Helpers.RegionsList.Regions;

        /// <summary>
        /// The getter gives -1 when the current region is not in the list. The setter indexes the
        /// list directly, so the value must be a valid index, and no change notification is raised.
        /// </summary>
        public int RegionsIndex
        {
            get
            {
                return RegionsList.IndexOf(acctInfo.Region);
            }

            set
            {
                acctInfo.Region = RegionsList[value];
            }
        }

        public string RegionSelected
        {
            get
            {
                return acctInfo.Region;
            }

            set
            {
                acctInfo.Region = value;
                raisePropertyChanged(nameof(RegionSelected));
            }
        }

        public string UserName
        {
            get
            {
                return acctInfo.UserName;
            }

            set
            {
                acctInfo.UserName = value;
                raisePropertyChanged(nameof(UserName));
            }
        }

        public string Password
        {
            get
            {
                return acctInfo.Password;
            }

            set
            {
                acctInfo.Password = value;
                raisePropertyChanged(nameof(Password));
            }
        }

        public string PasswordCheck
        {
            get
            {
                return passwordCheck;
            }

            set
            {
                passwordCheck = value;
                raisePropertyChanged(nameof(PasswordCheck));
            }
        }

        public string Email
        {
            get
            {
                return acctInfo.Email;
            }

            set
            {
                // A null email is stored as an empty string. This keeps the empty-email check and
                // the later steps working with a non-null value.
                acctInfo.Email = value ?? "";
                raisePropertyChanged(nameof(Email));
            }
        }

        public string MobileNbr
        {
            get
            {
                return acctInfo.PhoneNumber;
            }

            set
            {
                acctInfo.PhoneNumber = value;
                raisePropertyChanged(nameof(MobileNbr));
            }
        }

        public string FirstName
        {
            get
            {
                return acctInfo.FirstName;
            }

            set
            {
                acctInfo.FirstName = value;
                raisePropertyChanged(nameof(FirstName));
            }
        }

        public string LastName
        {
            get
            {
                return acctInfo.LastName;
            }

            set
            {
                acctInfo.LastName = value;
                raisePropertyChanged(nameof(LastName));
            }
        }
    }
}
