/*
 * A device page fills its IMEI entry either from the view model or from a camera barcode scan, and
 * the entry always shows at most 15 characters. The IMEICode bindable property is bound one-way to
 * the binding context, and every change is cut to size and written into IMEIEntry. A scan first
 * checks camera permission, then pushes a scanner page, and on a result pops it and passes the
 * text to the view model's GetIMEI.
 */
using System;
using ZXing;
using ZXing.Net.Mobile.Forms;
using obsaTec.ViewModels;

using Xamarin.Forms;
using System.IO;
using Xamarin.Forms.Xaml;
using Core.Views;
using Plugin.Permissions;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOrEditDevicePage : BasicObsaTecPage
    {
        /// <summary>
        /// BindableProperty описывающий IMEI.
        /// </summary>
        public static readonly BindableProperty IMEICodeProperty =
            BindableProperty.Create("IMEICode", typeof(string), typeof(AddOrEditDevicePage), "", propertyChanged: (bindable, oldVal, newVal) =>
            {
                var control = bindable as AddOrEditDevicePage;
                control.GetIMEIToField((string)newVal);
            });

        public string IMEICode
        {
            get => (string)GetValue(IMEICodeProperty);
            set => SetValue(IMEICodeProperty, value);
        }

        public AddOrEditDevicePage()
        {
            InitializeComponent();

            // The path resolves against the BindingContext, so the view model's IMEICode drives
            // this property; OneWay means values set here are not pushed back.
            SetBinding(IMEICodeProperty, new Binding(nameof(IMEICode), mode: BindingMode.OneWay));
        }

        void ScanButtonPressed(object sender, EventArgs e)
        {
            StartScanningAsync();

        }

        // сканирунием штрихкодов с помощью плагина
        public async void StartScanningAsync()
        {
            // Permission is requested only when it is not already granted; a refusal shows an
            // alert and returns before any scanner page is pushed.
            if (await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Camera });
                if (results[Plugin.Permissions.Abstractions.Permission.Camera] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    await DisplayAlert("", Core.TranslateCommon.GetString("NoCamera"), "OK");
                    return;
                }
            }

            var scanPage = new CustomScannerPage();

            scanPage.OnScanResult += (result) =>
            {
                // Navigation and the view-model call are moved onto the main thread before they
                // touch the UI.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The pop is not awaited, so GetIMEI runs without waiting for the scanner page
                    // to close.
                    Navigation.PopAsync();
                    (this.BindingContext as AddOrEditDeviceViewModel).GetIMEI(result.Text);
                });
            };

            await Navigation.PushAsync(scanPage);
        }

        public void GetIMEIToField(string text)
        {
            // Null or empty gives ""; for example, "12345678901234567" (17 characters) becomes
            // "123456789012345".
            var sbstr = string.IsNullOrEmpty(text) ? "" : text.Length > 15 ? text.Substring(0, 15) : text;
            IMEIEntry.Text = sbstr;
        }
    }
}
