/*
 * A Xamarin.Forms sign-in page whose back-navigation behaviour follows an IsFromRegistration flag
 * read one way from the binding context, which hides or shows the back button whenever it changes.
 * Each time the page appears it hides the back button, and a hardware back press is swallowed only
 * while the flag is true.
 */
using obsaTec.Models;
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthorisePage : BasicObsaTecPage
    {
        /// <summary>
        /// Defaults to false; the change callback passes the new value straight to HideBackButton.
        /// </summary>
        public static readonly BindableProperty IsFromRegistrationProperty =
            BindableProperty.Create("IsFromRegistration", typeof(bool), typeof(AuthorisePage), false, BindingMode.OneWay, propertyChanged: (bindable, oldVal, newVal) => 
            {
                (bindable as AuthorisePage).HideBackButton((bool)newVal);
            });

        public bool IsFromRegistration
        {
            set => SetValue(IsFromRegistrationProperty, value);
            get => (bool)GetValue(IsFromRegistrationProperty);
        }

        public AuthorisePage()
        {
            InitializeComponent();
            // The source path resolves against whatever BindingContext is later assigned, so the
            // callback fires when that context supplies a value.
            SetBinding(IsFromRegistrationProperty, new Binding("IsFromRegistration", BindingMode.OneWay));
        }

        private void SetAccountInfo(AccountInformation newValue)
        {
            loginEntry.Text = newValue.UserName;
            passwordEntry.Text = newValue.Password;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Hides the back button on every appearance, whatever IsFromRegistration holds.
            HideBackButton(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, blocking back navigation; false lets the
            // default navigation proceed.
            return IsFromRegistration;
        }
    }
}
