using System;
using System.Linq;
using obsaTec;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Helpers;
using obsaTec.ViewModels;
using obsaTec.Views;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;
using static Tests.AppDriver;
using static Tests.DeviceDriver;
using static Tests.AccountDriver;
using Phone = PhoneHost.Phone;

namespace Tests
{
    /// <summary>The user's steps on the device pages.</summary>
    static class DeviceDriver
    {
        /// <summary>The user taps the page's button that shows this text.</summary>
        public static void Press(Page page, string text) =>
            ((IButtonController)Descendants(page).OfType<Button>().First(b => b.Text == text)).SendClicked();

        /// <summary>The user holds the camera over a barcode of the text.</summary>
        public static void ShowBarcode(CustomScannerPage scanner, string text)
        {
            // The last ZXingScannerView in the grid named ScanGrid is taken as the live camera,
            // and a synthetic frame is fed to it in place of a real picture.
            var camera = scanner.FindByName<Grid>("ScanGrid").Children.OfType<ZXingScannerView>().Last();
            // Encodes the text as a CODE_128 barcode into a 400 by 120 matrix, whose true cells
            // are the bars.
            var matrix = new ZXing.MultiFormatWriter().encode(text, ZXing.BarcodeFormat.CODE_128, 400, 120);
            // One RGB frame with three bytes per pixel, stored row by row; 400 by 120 gives 144000
            // bytes.
            var rgb = new byte[matrix.Width * matrix.Height * 3];
            // Byte i belongs to pixel i / 3, whose column is that pixel modulo Width and whose row
            // is that pixel divided by Width. For example, i = 1205 gives pixel 401, which is
            // column 1 of row 1. Bar cells become 0 (black) and the rest 255 (white).
            for (int i = 0; i < rgb.Length; i++)
                rgb[i] = matrix[i / 3 % matrix.Width, i / 3 / matrix.Width] ? (byte)0 : (byte)255;
            // A null result from HandleFrame fails the test here, before any later page wait times
            // out.
            Assert.NotNull(camera.HandleFrame(rgb, matrix.Width, matrix.Height));
        }

        /// <summary>
        /// The user logs in to a new account on the server; the login ends on device registration,
        /// as the server holds no device of it. Returns the login.
        /// </summary>
        public static string LogInToNewAccount()
        {
            // The account is new, so the server holds no device of it and the login has to end on
            // DeviceRegisterPage.
            var login = NewAccount();
            LogIn(login);
            WaitForPage<DeviceRegisterPage>();
            return login;
        }

        /// <summary>
        /// Fills the device's fields on the registration page or the add/edit page; a null IMEI or
        /// password leaves that field untouched.
        /// </summary>
        public static void Fill(dynamic vm, string name, string imei, string password = "1234", string sim = "+79005554433", string balanceCode = "*102#")
        {
            // vm is dynamic, so one helper serves both DeviceRegisterViewModel and
            // AddOrEditDeviceViewModel; the properties are resolved by name at run time.
            vm.DeviceName = name;
            vm.MainSIM = sim;
            vm.MainBalanceCode = balanceCode;
            // Only null skips a field. An empty string is still written, and the tests use that to
            // trigger the blank-field alerts.
            if (imei != null)
                vm.IMEICode = imei;
            if (password != null)
                vm.DevicePassword = password;
        }

        /// <summary>Opens the side menu's device list.</summary>
        public static SelectDeviceViewModel DeviceList()
        {
            // Navigates through SmsDriver only when the list is not already shown, so repeated
            // calls stay on the same page.
            if (!(Phone.Shown is SelectDevicePage))
            {
                SmsDriver.Open<SelectDevicePage>("chooseDevicePage");
            }
            return Vm<SelectDeviceViewModel>();
        }

        /// <summary>
        /// Single throws when no device, or more than one, has that name, so the tests keep device
        /// names unique.
        /// </summary>
        public static NotifiedDevice Listed(string name) => DeviceList().DevicesList.Single(d => d.Name == name);

        /// <summary>Adds a device through the device list; returns the alerts it gave.</summary>
        public static string[] Add(string name, string imei = null, string password = null)
        {
            // From here Save waits either for the list to come back or for an alert.
            DeviceList().AddDeviceCommand.Execute(null);
            WaitForPage<AddOrEditDevicePage>();
            Fill(Vm<AddOrEditDeviceViewModel>(), name, imei, password);
            // The action fetches the view model of the page shown at that moment, which is the add
            // page opened above.
            return Save(() => Vm<AddOrEditDeviceViewModel>().AddDeviceCommand.Execute(null));
        }

        /// <summary>The user saves on the add/edit page; returns the alerts, none when it closed.</summary>
        public static string[] Save(Action save)
        {
            // The mark limits the search to log lines the save itself produces.
            var mark = Mark();
            save();
            // Either outcome ends the wait: the device list coming back means the save closed the
            // page, and an "Alert: " line means it stayed open.
            WaitUntil(() => Phone.Shown is SelectDevicePage || LogSince(mark).Any(l => l.StartsWith("Alert: ")), "the page to close or alert");
            // After an alert, this returns every line from the first alert onward, including any
            // lines that follow it. When the list is shown it returns nothing, even if alerts were
            // logged.
            return Phone.Shown is SelectDevicePage ? new string[0] : LogSince(mark).SkipWhile(l => !l.StartsWith("Alert: ")).ToArray();
        }

        /// <summary>The user taps the device's Edit in the list, changes fields and saves; returns the alerts.</summary>
        public static string[] Edit(NotifiedDevice device, Action<AddOrEditDeviceViewModel> change)
        {
            // EditCommand takes the listed device as its parameter and opens the edit page for it.
            DeviceList().EditCommand.Execute(device);
            // The view model is captured once, so the change and the save act on the same
            // instance.
            var vm = (AddOrEditDeviceViewModel)WaitForPage<AddOrEditDevicePage>().BindingContext;
            change(vm);
            return Save(() => vm.EditDeviceCommand.Execute(null));
        }

        /// <summary>
        /// The main device is the list entry marked as selected; Single fails when none, or
        /// several, are marked.
        /// </summary>
        public static NotifiedDevice Main() => DeviceList().DevicesList.Single(d => d.IsSelected);

        /// <summary>Taps the device in the list.</summary>
        public static void Tap(string name)
        {
            // Setting SelectedItem on the page's ListView stands in for the user's tap and starts
            // the page's own selection handling.
            var device = Listed(name);
            ((SelectDevicePage)Phone.Shown).FindByName<ListView>("list").SelectedItem = device;
        }

        /// <summary>Which of the ticked and unticked boxes the device's row in the list shows.</summary>
        public static (bool ticked, bool unticked) Boxes(string name)
        {
            // A fresh cell is built from the list's item template and bound to the device, so the
            // checkbox bindings are evaluated without touching the on-screen list.
            var cell = (ViewCell)((SelectDevicePage)Phone.Shown).FindByName<ListView>("list").ItemTemplate.CreateContent();
            cell.BindingContext = Listed(name);
            // Finds the one Image whose file source has the given name and reports whether it is
            // visible; Single fails if the template holds none or several.
            bool Shows(string box) => Descendants(cell.View).OfType<Image>().Single(i => ((FileImageSource)i.Source).File == box).IsVisible;
            return (Shows("CheckboxONBlack"), Shows("CheckboxOFFBlack"));
        }

        /// <summary>
        /// Reads the database directly, not the list, so a device flagged as deleted can still be
        /// found here.
        /// </summary>
        public static Devices Stored(string name) => DataHelper.Instance.GetDevices().Single(d => d.Name == name);

        /// <summary>
        /// Only the text of each journal entry is kept, and tests match it with Contains.
        /// </summary>
        public static string[] Journal() => DataHelper.Instance.GetAllEvents().Select(e => e.EventText).ToArray();
    }

    /// <summary>The first device, registered on the page that the first start opens.</summary>
    public class DeviceRegistrationTests
    {
        /// <summary>
        /// With the camera refused, scanning must alert and stay on the page. With the refusal
        /// cleared, a generated barcode must fill the IMEI.
        /// </summary>
        [Fact]
        public void FirstDeviceBySmsTakesAScannedImeiAndIsSavedWithItsDefaults()
        {
            StartFresh(Permission.Camera);
            var page = WaitForPage<DeviceRegisterPage>();
            var mark = Mark();
            Press(page, "btnScanIMEI");
            WaitForLine(mark, "Alert:  | NoCamera");
            Assert.Same(page, Phone.Shown);

            // Clearing the refused set grants the camera on the next attempt, with no restart
            // needed.
            CrossPermissions.Current.Refused.Clear();
            Press(page, "btnScanIMEI");
            var imei = NewImei();
            ShowBarcode(WaitForPage<CustomScannerPage>(), imei);
            WaitForPage<DeviceRegisterPage>();
            var vm = Vm<DeviceRegisterViewModel>();
            Assert.Equal(imei, vm.IMEICode);
            // Checking the Entry as well as the view model shows the scanned value reached the
            // bound field on screen.
            Assert.Equal(imei, page.FindByName<Entry>("IMEIEntry").Text);

            vm.DeviceName = "Garage";
            vm.MainSIM = "+79005554433";
            vm.MainBalanceCode = "*102#";
            vm.ProceedCommand.Execute(null);
            WaitForPage<MainPage>();
            var device = DataHelper.Instance.GetMainDevice();
            Assert.Equal(("Garage", imei, "+79005554433", "*102#"), (device.Name, device.Number, device.MainSim, device.MainBalanceCode));
            Assert.Equal((device.Id, "+79005554433"), (App._deviceId, App.DevicePhoneNumber));
            // Registering by SMS also seeds default rows for the new device; these counts are the
            // number it creates.
            Assert.Equal(10, DataHelper.Instance.GetInputState(device.Id).Count);
            Assert.Equal(4, DataHelper.Instance.GetOutputStates(device.Id).Count);
            Assert.Equal(2, DataHelper.Instance.GetSensorStates(device.Id).Count);
            Assert.Equal(5, DataHelper.Instance.GetPhones(device.Id).Count);
            Assert.NotNull(Core.Data.DataManager<Settings6>.Instance.FindEntry(s => s.DeviceId == device.Id));
        }

        /// <summary>
        /// Online, registration opens when the server holds none of the account's devices; here a
        /// second account logs in on the phone, which clears the first one's data.
        /// </summary>
        [Fact]
        public void FirstDeviceOnlineIsRegisteredOnTheServerThenSavedAndMadeTheAppsDevice()
        {
            RegisterDeviceBySms();
            LogInToNewAccount();
            var taken = NewImei();
            Fill(Vm<DeviceRegisterViewModel>(), "Home", taken);
            Vm<DeviceRegisterViewModel>().ProceedCommand.Execute(null);
            WaitForPage<MainPage>();
            LogInToNewAccount();
            Assert.Empty(DataHelper.Instance.GetDevices());

            var vm = Vm<DeviceRegisterViewModel>();
            // Each case must raise its alert and leave the registration page open. The last case
            // fails only on the server side, because the IMEI is held by the other account.
            foreach (var (imei, password, alert) in new[]
            {
                ("", "", "BalanceIMEIError"), ("35123", "1234", "ShortIMEIError"), (NewImei(), "", "BlancDevicePasswordError"),
                (taken, "1234", "A device with this IMEI already exists."),
            })
            {
                var mark = Mark();
                // The same view model is reused, so every field is overwritten before each
                // attempt.
                Fill(vm, "Flat", imei, password);
                vm.ProceedCommand.Execute(null);
                WaitForLine(mark, alert);
                Assert.IsType<DeviceRegisterPage>(Phone.Shown);
            }
            var ownImei = NewImei();
            Fill(vm, "Flat", ownImei);
            vm.ProceedCommand.Execute(null);
            WaitForPage<MainPage>();
            var onServer = ServerDevice(ownImei);
            Assert.Equal(("Flat", "+79005554433", "1234"), (onServer.Name, onServer.MainSim, onServer.Password));
            var device = Stored("Flat");
            // Both ids are cast to long so the tuple elements have matching types for Equal.
            Assert.Equal((ownImei, (long)onServer.DeviceId, true), (device.Number, (long)device.DeviceId, device.IsMain));
            Assert.Equal((device.Id, device.DeviceId, "+79005554433"), (App._deviceId, App._deviceServerId, App.DevicePhoneNumber));
        }
    }

    /// <summary>The device list in SMS mode, on a device registered by RegisterDeviceBySms.</summary>
    public class DeviceSmsTests : IClassFixture<SmsDriver.Registered>
    {
        [Fact]
        public void AddingChecksTheNameAndSavesTheDeviceWithAJournalEntry()
        {
            // "Dacha" already exists from the fixture's registration. A null IMEI and password
            // leave those fields untouched, so in SMS mode the name is the only check under test.
            Assert.Contains("AlertError | DeviceSameName", Add("Dacha").Single());
            var added = Add("Cottage");
            Assert.Empty(added);
            var device = Stored("Cottage");
            // The SIM and balance code are Fill's defaults. A device added from the list is
            // neither main nor deleted.
            Assert.Equal(("+79005554433", "*102#", false, false), (device.MainSim, device.MainBalanceCode, device.IsMain, device.IsDeleted));
            Assert.Contains("DeviceAddedCottage", Journal());
            Assert.Contains(DeviceList().DevicesList, d => d.Name == "Cottage" && !d.IsSelected);
        }

        [Fact]
        public void TappingADeviceMakesItTheMainDeviceOfTheApp()
        {
            Assert.Empty(Add("Summer house"));
            Tap("Summer house");
            var device = Stored("Summer house");
            Assert.True(device.IsMain);
            Assert.Single(DataHelper.Instance.GetDevices(), d => d.IsMain);
            // Picking a device also copies its SIM and balance code into the app-wide values used
            // when sending SMS.
            Assert.Equal((device.Id, "+79005554433", "*102#"), (App._deviceId, App.DevicePhoneNumber, App.PhoneBalanceCodeNumber));
            Assert.Single(DeviceList().DevicesList, d => d.IsSelected);
            // Exactly one of the two images shows in each row: ticked for the main device,
            // unticked for the others.
            Assert.Equal((true, false), Boxes("Summer house"));
            Assert.Equal((false, true), Boxes("Dacha"));
            Assert.Contains("Device Summer house - DeviceMain", Journal());
            Assert.Equal(10, DataHelper.Instance.GetInputState(device.Id).Count);
            Assert.Equal(4, DataHelper.Instance.GetOutputStates(device.Id).Count);
            Assert.Equal(5, DataHelper.Instance.GetPhones(device.Id).Count);
        }

        [Fact]
        public void EditingTheMainDevicesSimAndBalanceCodeSendsTheNextSmsThere()
        {
            // The main device is looked up at run time because an earlier test in this class may
            // have changed it.
            Assert.Empty(Edit(Main(), vm => { vm.MainSIM = "+79001114455"; vm.MainBalanceCode = "*105#"; }));
            var mark = Mark();
            ((MainPageViewModel)SmsDriver.Open<MainPage>("mainPage").BindingContext).GetBalanceCommand.Execute(null);
            // The SMS goes to the edited SIM and carries the edited balance code.
            Assert.Equal("SMS to +79001114455 via SIM 1: B*105#", WaitForLine(mark, "SMS to "));
            SmsDriver.Reply("Баланс 1 р.");
        }

        [Fact]
        public void DeletingRefusesTheMainDeviceAndMarksAnotherDeleted()
        {
            Assert.Empty(Add("Shed"));
            var main = Main();
            var mark = Mark();
            // Deletion is called on the list's view model directly; for the main device it must
            // only raise an error alert.
            DeviceList().Delete(main);
            WaitForLine(mark, "AlertError | DeleteMain");
            Assert.False(Stored(main.Name).IsDeleted);

            DeviceList().Delete(Listed("Shed"));
            // Deletion sets a flag rather than removing the row, and it happens asynchronously,
            // hence the wait.
            WaitUntil(() => Stored("Shed").IsDeleted, "Shed deleted");
            Assert.DoesNotContain(DeviceList().DevicesList, d => d.Name == "Shed");
            Assert.Contains("Device Shed Deleted", Journal());
        }
    }

    /// <summary>
    /// The device list online: a device registered by SMS ("Dacha") and two added ("Shed", "Cellar"),
    /// all with no IMEI, then the user logs in and registers "Home" on the server.
    /// </summary>
    public class DeviceOnlineTests : IClassFixture<DeviceOnlineTests.Online>
    {
        /// <summary>
        /// xUnit builds this once for the class. "Shed" and "Cellar" are added in SMS mode without
        /// an IMEI, and the login to a new account then lands on registration, where "Home" is
        /// registered with HomeImei.
        /// </summary>
        public class Online
        {
            public string User { get; }
            public string HomeImei { get; } = NewImei();

            public Online()
            {
                RegisterDeviceBySms();
                Assert.Empty(Add("Shed"));
                Assert.Empty(Add("Cellar"));
                User = LogInToNewAccount();
                Fill(Vm<DeviceRegisterViewModel>(), "Home", HomeImei);
                Vm<DeviceRegisterViewModel>().ProceedCommand.Execute(null);
                WaitForPage<MainPage>();
            }
        }

        readonly Online online;

        public DeviceOnlineTests(Online online) => this.online = online;

        [Fact]
        public void TappingADeviceWithImeiMakesItMainAndAuthorisesTheSocketOneWithoutAsksForIt()
        {
            // The login opened the socket.
            WaitUntil(() => Server.Connected.Any(a => a.UserName == online.User), "the socket");
            Tap("Home");
            var home = Stored("Home");
            Assert.Equal((true, false), (home.IsMain, Stored("Dacha").IsMain));
            Assert.Equal((home.Id, home.DeviceId, home.MainSim), (App._deviceId, App._deviceServerId, App.DevicePhoneNumber));
            long userId;
            lock (Server.Gate)
                userId = Server.Accounts.Single(a => a.UserName == online.User).UserId;
            // The socket's user id is set only after the server answers, so the check waits for
            // it.
            WaitUntil(() => App.Instance.SocketHelper.UserId == userId, "the socket's Authorization answer");

            // The queued answer is the button chosen on the next alert; "Edit device" opens the
            // edit page for the device without an IMEI.
            Phone.Answers.Enqueue("Edit device");
            var mark = Mark();
            Tap("Dacha");
            // The log line lists the alert's buttons, then the answer taken after the arrow.
            Assert.Contains("Attention! | This device has no IMEI code. To work online please fill IMEI code | [Edit device] [Use only SMS] -> Edit device", WaitForLine(mark, "Alert: "));
            WaitForPage<AddOrEditDevicePage>();
            var vm = Vm<AddOrEditDeviceViewModel>();
            var imei = NewImei();
            vm.IMEICode = imei;
            vm.DevicePassword = "4321";
            Assert.Empty(Save(() => vm.EditDeviceCommand.Execute(null)));
            var dacha = Stored("Dacha");
            Assert.Equal((imei, (long)ServerDevice(imei).DeviceId, true), (dacha.Number, (long)dacha.DeviceId, dacha.IsMain));
            Assert.False(App.Instance.UseOnlySMS);
            // That edit made Dacha the app's one main device, as a pick does; a later edit doesn't.
            Assert.Equal((dacha.Id, dacha.DeviceId, dacha.MainSim), (App._deviceId, App._deviceServerId, App.DevicePhoneNumber));
            // Editing a device that is not main leaves the main flag where it was.
            Assert.Empty(Edit(Listed("Shed"), vm => { vm.IMEICode = NewImei(); vm.DevicePassword = "1234"; }));
            Assert.Equal("Dacha", DataHelper.Instance.GetDevices().Single(d => d.IsMain).Name);

            // Picking "Home" moves the tick back, which also restores the state later tests in
            // this class expect.
            Tap("Home");
            Assert.Equal((true, false), Boxes("Home"));
            Assert.Equal((false, true), Boxes("Dacha"));
        }

        [Fact]
        public void BackingOutOfTheEditThatTheNoImeiPromptOpensKeepsTheMainDevice()
        {
            // Backing out of the edit page without saving must leave the earlier main device as
            // the only one flagged main.
            var main = Main().Name;
            Phone.Answers.Enqueue("Edit device");
            Tap("Cellar");
            WaitForPage<AddOrEditDevicePage>();
            SmsDriver.Back<SelectDevicePage>();
            Assert.Equal(main, Main().Name);
            Assert.Equal(new[] { main }, DataHelper.Instance.GetDevices().Where(d => d.IsMain).Select(d => d.Name));
        }

        [Fact]
        public void AnsweringUseOnlySmsForADeviceWithoutImeiTicksItAlone()
        {
            // Opened before the answer is queued: the list's own "no number" alert would take it.
            DeviceList();
            // Choosing "Use only SMS" makes "Cellar" the only ticked device while SMS-only mode is
            // on.
            Phone.Answers.Enqueue("Use only SMS");
            Tap("Cellar");
            // The finally block turns SMS-only mode off and re-picks "Home", so the tests that
            // follow share the same starting state.
            try
            {
                Assert.True(App.Instance.UseOnlySMS);
                Assert.Equal(new[] { "Cellar" }, DeviceList().DevicesList.Where(d => d.IsSelected).Select(d => d.Name));
            }
            finally
            {
                App.Instance.UseOnlySMS = false;
                Tap("Home");
            }
        }

        [Fact]
        public void AddingChecksTheDeviceThenRegistersItOnTheServerAndSavesIt()
        {
            var imei = NewImei();
            foreach (var (name, imeiTyped, password, alert) in new[]
            {
                ("Barn", "", "", "BalanceIMEIError"), ("Barn", "3512345", "1234", "ShortIMEIError"),
                ("Barn", online.HomeImei, "1234", "A device with this IMEI already exists."),
                ("Home", imei, "1234", "A device with this name already exists."), ("Barn", imei, "", "BlancDevicePasswordError"),
            })
            {
                var alerts = Add(name, imeiTyped, password);
                Assert.Contains(alert, string.Join("\n", alerts));
            }
            Assert.Null(ServerDevice(imei));
            // A device added online is stored with the server's id but does not become main.
            Assert.Empty(Add("Barn", imei, "1234"));
            var device = Stored("Barn");
            Assert.Equal((imei, (long)ServerDevice(imei).DeviceId, false), (device.Number, (long)device.DeviceId, device.IsMain));
            Assert.Contains("DeviceAddedBarn", Journal());
        }

        [Fact]
        public void EditingSendsTheChangesToTheServerAndSavesThem()
        {
            var oldImei = NewImei();
            Assert.Empty(Add("Workshop", oldImei, "1234"));
            var imei = NewImei();
            // Every field changes at once, including the IMEI, so the server must drop the old
            // record.
            Assert.Empty(Edit(Listed("Workshop"), vm => Fill(vm, "Workshop 2", imei, "5678", "+79007778899", "*105#")));
            Assert.Null(ServerDevice(oldImei));
            var onServer = ServerDevice(imei);
            Assert.Equal(("Workshop 2", "+79007778899", "*105#", "5678"), (onServer.Name, onServer.MainSim, onServer.MainBalanceCode, onServer.Password));
            var device = Stored("Workshop 2");
            Assert.Equal((imei, "+79007778899", "*105#", "5678"), (device.Number, device.MainSim, device.MainBalanceCode, device.Password));
            // The name change is logged under the old name, and the password change under the new
            // one.
            Assert.Contains("Device Workshop: DeviceNameChangedWorkshop 2", Journal());
            Assert.Contains("Device Workshop 2: PasswordChanged", Journal());
        }

        [Fact]
        public void EditingTheMainDeviceKeepsItMain()
        {
            var main = Main();
            // Picked, so it is the one stored main device (registering it left Dacha's flag).
            Tap(main.Name);
            // Only the balance code changes, so the device must stay main both on the server side
            // and locally.
            Assert.Empty(Edit(main, vm => vm.MainBalanceCode = "*106#"));
            Assert.Equal("*106#", ServerDevice(main.Number).MainBalanceCode);
            Assert.True(Stored(main.Name).IsMain);
            Assert.Equal(main.Name, Main().Name);
            // What the main page's balance request sends as its Command.
            Assert.Equal("*106#", App.PhoneBalanceCodeNumber);
        }

        [Fact]
        public void DeletingRefusesTheMainDeviceAndDeletesAnotherOnTheServer()
        {
            var imei = NewImei();
            Assert.Empty(Add("Spare", imei, "1234"));
            var main = Main();
            var mark = Mark();
            DeviceList().Delete(main);
            WaitForLine(mark, "AlertError | DeleteMain");

            DeviceList().Delete(Listed("Spare"));
            WaitUntil(() => ServerDevice(imei) == null, "the server to delete Spare");
            WaitUntil(() => !DataHelper.Instance.GetDevices().Any(d => d.Name == "Spare"), "Spare deleted on the phone");
            Assert.DoesNotContain(DeviceList().DevicesList, d => d.Name == "Spare");
            Assert.Contains("Device Spare Deleted", Journal());
        }
    }
}
