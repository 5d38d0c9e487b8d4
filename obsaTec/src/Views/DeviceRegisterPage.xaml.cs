/*
 * Shows an IMEI entry field that is filled from the view model and can also be filled by scanning
 * a code with the camera. The page's IMEICode property is bound to the view model's IMEICode, and
 * each change is copied, cut to 15 characters, into IMEIEntry. The scan button checks camera
 * permission, asks for it if needed, and then opens a scanner page. The first scan result closes
 * that page and passes the scanned text to the view model's GetIMEI. Both the navigation back
 * button and the hardware back button are disabled.
 */
using Core;
using obsaTec.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceRegisterPage : BasicObsaTecPage
    {
        /// <summary>
        /// Starts as an empty string, and the change callback sends each new value to
        /// GetIMEIToField.
        /// </summary>
        public static readonly BindableProperty IMEICodeProperty =
            BindableProperty.Create("IMEICode", typeof(string), typeof(DeviceRegisterPage), "", BindingMode.OneWay, propertyChanged: (bindable, oldVal, newVal) => (bindable as DeviceRegisterPage).GetIMEIToField((string)newVal));

        public string IMEICode
        {
            get { return (string)GetValue(IMEICodeProperty); }
            set { SetValue(IMEICodeProperty, value); }
        }

        public DeviceRegisterPage()
        {
            InitializeComponent();

            var i = sroll;
            // The one-way binding lets view-model changes reach this property without writing
            // anything back.
            this.SetBinding(IMEICodeProperty, new Binding("IMEICode", BindingMode.OneWay));

            HideBackButton(true);
        }

        void ScanButtonPressed(object sender, EventArgs e)
        {
            StartScanningAsync();
        }

        public async void StartScanningAsync()
        {
            var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (permissionStatus != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                // Checks the status again after the request; if it is still not granted, shows an
                // alert and never opens the scanner.
                permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (permissionStatus != PermissionStatus.Granted)
                {
                    await DisplayAlert("", TranslateCommon.GetString("NoCamera"), "OK");
                    return;
                }
            }

            CustomScannerPage customScannerPage = new CustomScannerPage();
            // Makes sure only the first result, handled on the main thread, closes the scanner and
            // reaches the view model; any later results return early.
            bool scanHandled = false;

            customScannerPage.OnScanResult += (result) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    if (scanHandled)
                        return;
                    scanHandled = true;

                    Navigation.PopAsync();

                    (BindingContext as DeviceRegisterViewModel).GetIMEI(result.Text);
                });
            };

            await Navigation.PushAsync(customScannerPage, true);
        }

        public void GetIMEIToField(string text)
        {
            // A 17-character input keeps its first 15 characters; null or empty input gives an
            // empty string.
            string SN = string.IsNullOrEmpty(text) ? "" : (text.Length > 15) ? text.Substring(0, 15) : text;
            IMEIEntry.Text = SN;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returns true to consume the hardware back press, so the user cannot leave the page
            // that way.
            return true;
        }
    }
}
