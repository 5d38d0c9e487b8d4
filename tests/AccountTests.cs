using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using Core.Data;
using Core.Views;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using obsaTec;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.ViewModels;
using obsaTec.Views;
using obsaTec.Views.Components;
using Xamarin.Forms;
using Xunit;
using static Tests.AppDriver;
using static Tests.AccountDriver;
using Phone = PhoneHost.Phone;

namespace Tests
{
    /// <summary>Accounts on the server's stand-in, and the user's steps on the account pages.</summary>
    static class AccountDriver
    {
        static readonly HttpClient http = new HttpClient { BaseAddress = new Uri(Server.Url) };
        /// <summary>
        /// NewImei and NewLogin share this one counter, and Interlocked keeps values distinct
        /// across parallel test classes. With count at 41, the next call gets 42: NewImei gives
        /// "35" + "0000000000042" (15 digits), and NewLogin would give "+79330000042".
        /// </summary>
        static int count;

        /// <summary>A new 15-digit IMEI.</summary>
        public static string NewImei() => "35" + Interlocked.Increment(ref count).ToString("D13");

        /// <summary>A login no account holds yet; the login field puts "+" before the digits.</summary>
        public static string NewLogin() => "+7933" + Interlocked.Increment(ref count).ToString("D7");

        /// <summary>A new account on the server, with the password "secret1".</summary>
        public static string NewAccount()
        {
            // A login never handed out before, so the server's register cannot refuse it as taken.
            var login = NewLogin();
            Send(HttpMethod.Post, "/api/register", new { UserName = login, Password = "secret1" });
            return login;
        }

        /// <summary>The account's other phone registers a device with the server.</summary>
        public static void ServerHolds(string login, string name, string imei)
        {
            // This is a password grant with "secret1", so it only signs in accounts made by
            // NewAccount.
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["grant_type"] = "password", ["username"] = login, ["password"] = "secret1" });
            // Blocks on the token call. If the answer has no access_token, token is null and Send
            // posts without an Authorization header.
            var token = (string)JObject.Parse(http.PostAsync("/auth/token", form).Result.Content.ReadAsStringAsync().Result)["access_token"];
            // Only the name and the IMEI vary per call; the device password, main SIM and balance
            // code are the same for every held device.
            Send(HttpMethod.Post, "/api/device", new { Name = name, Number = imei, Password = "1234", MainSim = "+79005556677", MainBalanceCode = "*100#" }, token);
        }

        /// <summary>
        /// Serialises the body with Newtonsoft and blocks on the answer. There is no status check:
        /// only the body's text is tested.
        /// </summary>
        static void Send(HttpMethod method, string url, object body, string token = null)
        {
            var request = new HttpRequestMessage(method, url) { Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json") };
            // The register call needs no token; device calls carry the bearer token.
            if (token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // This is a plain substring check, so it depends on the JSON having no space after the
            // colon.
            Assert.Contains("\"Success\":true", http.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>The server's device of the IMEI; null when it holds none.</summary>
        public static ServerStandIn.Unit ServerDevice(string imei)
        {
            lock (Server.Gate)
                return Server.Devices.SingleOrDefault(d => d.Number == imei);
        }

        /// <summary>The device registered by SMS gets its IMEI and password, as its settings would give it.</summary>
        public static string GiveImei(string imei = null)
        {
            // Writes straight to the phone's database instead of going through the settings page;
            // a null imei takes a fresh one.
            var device = DataHelper.Instance.GetMainDevice();
            device.Number = imei ?? NewImei();
            device.Password = "1234";
            DataManager<Devices>.Instance.UpdateEntry(device);
            return device.Number;
        }

        /// <summary>The user logs out (side menu 9) unless the sign-in page is already shown.</summary>
        public static AuthoriseViewModel SignInPage()
        {
            // Only taps "exit" when a menu page is shown, so calling this while already on the
            // sign-in page does not log out again.
            if (!(Phone.Shown is AuthorisePage))
            {
                TapMenu("exit");
                WaitForPage<AuthorisePage>();
            }
            return Vm<AuthoriseViewModel>();
        }

        public static void LogIn(string login, string password = "secret1")
        {
            // Passes through SignInPage, so a logged-in user is logged out first. The command
            // starts the login and returns; callers wait for the page themselves.
            var vm = SignInPage();
            vm.Login = login;
            vm.Password = password;
            vm.ProceedCommand.Execute(null);
        }

        /// <summary>
        /// Sets both the saved account's flag and the app's static flag, so the change holds both
        /// for the running app and for whatever reads the saved account.
        /// </summary>
        public static void SetPin(bool on)
        {
            var account = DataHelper.Instance.GetAccountInformation();
            account.IsSecuredByPhonePassword = on;
            DataHelper.Instance.SaveAccountInformation(account);
            App.IsDevicePasswordShow = on;
        }
    }

    /// <summary>
    /// The device registered by SMS, with an IMEI, and an account on the server that holds a
    /// device registered from another phone.
    /// </summary>
    public class PhoneAndAccount
    {
        /// <summary>
        /// The field initialiser runs before the constructor body, so Login exists when ServerHolds
        /// uses it.
        /// </summary>
        public readonly string Login = NewAccount();
        public readonly string Imei;

        public PhoneAndAccount()
        {
            // The account gets a device of its own before the phone logs in, so the login has
            // something to sync down as well as up.
            ServerHolds(Login, "Garage", NewImei());
            // Registration comes first because GiveImei reads the main device it creates.
            RegisterDeviceBySms();
            Imei = GiveImei();
        }
    }

    /// <summary>
    /// PhoneAndAccount, the user logged in (the phone's device synced to the server) and the
    /// socket open. The server's id for the device is not the phone's row id of it.
    /// </summary>
    public class LoggedIn : PhoneAndAccount
    {
        /// <summary>The server's device, as the server holds it.</summary>
        public ServerStandIn.Unit Unit { get; }

        /// <summary>
        /// Makes sure the server's id for the phone's device differs from its local row id, so
        /// tests catch code that mixes the two.
        /// </summary>
        public LoggedIn()
        {
            // The device synced next takes the id after the server's last one: where that is the
            // phone's row id, the account holds one more device first.
            long last;
            // Worked case: the server's last id is 6 and the phone's row id is 7; 6 + 1 == 7, so
            // "Shed" takes 7 and the phone's device gets 8.
            lock (Server.Gate)
                last = Server.Devices.Max(d => d.DeviceId);
            if (last + 1 == DataHelper.Instance.GetMainDevice().Id)
                ServerHolds(Login, "Shed", NewImei());
            // The log length before login, so the wait below only accepts a "connection opened"
            // written after it.
            var logs = Core.Logging.Logger.Logs.Count;
            LogIn(Login);
            WaitForPage<MainPage>();
            Unit = ServerDevice(Imei);
            // Guards the invariant the constructor set up; every test using LoggedIn relies on it.
            Assert.NotEqual((long)DataHelper.Instance.GetMainDevice().Id, Unit.DeviceId);

            // ToArray takes a snapshot while the socket loop may still append; l?.Contains skips
            // null entries. Both the log line and the server's view are required.
            WaitUntil(() => Core.Logging.Logger.Logs.ToArray().Skip(logs).Any(l => l?.Contains("connection opened") == true)
                && Server.Connected.Contains(Unit.Owner), "the socket connected");
        }

        /// <summary>Reads the server's state of the device.</summary>
        public T Held<T>(Func<ServerStandIn.Unit, T> read)
        {
            lock (Server.Gate)
                return read(Unit);
        }
    }

    public class PinTests : IClassFixture<SmsDriver.Registered>
    {
        [Fact]
        public void ThePinOpensTheMainPageAndOnResumeUncoversThePageBelow()
        {
            // The PIN is turned on before Restart, so the new App starts with the PIN page.
            SetPin(true);
            Restart();
            WaitForPage<LoginPage>();
            // Left blank, the entry counts as "0000", the first account's PIN.
            Vm<LoginViewModel>().NextCommand.Execute(null);
            // Kept so the test can check that, after the PIN, this same page instance is shown
            // again and not a rebuilt one.
            var main = WaitForPage<MainPage>();

            // Sleep then Resume is what brings the PIN page back over the main page.
            Phone.Sleep();
            Phone.Resume();
            WaitForPage<LoginPage>();
            Vm<LoginViewModel>().Password = "0000";
            Vm<LoginViewModel>().NextCommand.Execute(null);
            // Reference equality: the PIN page must be removed to uncover the old main page.
            WaitUntil(() => Phone.Shown == main, "the main page uncovered");
        }

        [Fact]
        public void AWrongPinShowsWrongPasswordAndKeepsThePinPage()
        {
            // No restart here; Sleep and Resume alone reach the PIN page.
            SetPin(true);
            Phone.Sleep();
            Phone.Resume();
            WaitForPage<LoginPage>();
            // The mark is taken before the step, so the alert matched is the one this step caused.
            var mark = Mark();
            Vm<LoginViewModel>().Password = "1111";
            Vm<LoginViewModel>().NextCommand.Execute(null);

            // Phone prints alerts as "Alert: title | message | [accept] [cancel] -> answer", so
            // this matches the message field.
            Assert.Contains(" | WrongPassword | ", WaitForLine(mark, "Alert: "));
            Assert.IsType<LoginPage>(Phone.Shown);
        }
    }

    public class LoginTests : IClassFixture<PhoneAndAccount>
    {
        /// <summary>
        /// One PhoneAndAccount serves the whole class; it is not logged in, so each test logs in
        /// itself.
        /// </summary>
        readonly PhoneAndAccount phone;

        public LoginTests(PhoneAndAccount phone) => this.phone = phone;

        [Fact]
        public void LoginSyncsTheDevicesAndTheSocketConnectsWithTheToken()
        {
            LogIn(phone.Login);

            WaitForPage<MainPage>();
            var held = ServerDevice(phone.Imei);
            // The phone's device was only on the phone (its IMEI came from GiveImei), so finding
            // it on the server shows that login synced it up with its name, SIM and code.
            Assert.Equal(("Dacha", "+79001112233", "*100#", phone.Login), (held.Name, held.MainSim, held.MainBalanceCode, held.Owner.UserName));
            List<ServerStandIn.Unit> account;
            lock (Server.Gate)
                account = Server.Devices.Where(d => d.Owner == held.Owner).ToList();
            // Both sides are sorted by name because their order may differ. Only "Dacha" may be
            // main, and the ids must match the server's.
            Assert.Equal(account.Select(d => (d.Name, d.DeviceId, d.Number, d.Name == "Dacha")).OrderBy(d => d.Name),
                DataHelper.Instance.GetDevices().Select(d => (d.Name, (long)d.DeviceId, d.Number, d.IsMain)).OrderBy(d => d.Name));
            Assert.Equal(phone.Login, DataHelper.Instance.GetAccountInformation().UserName);

            // Sleep must close the socket and Resume must open it again for the same account.
            Phone.Sleep();
            WaitUntil(() => !Server.Connected.Contains(held.Owner), "the socket closed");
            Phone.Resume();
            WaitUntil(() => Server.Connected.Contains(held.Owner), "the socket connected");
        }

        [Fact]
        public void AWrongPasswordShowsTheServersError()
        {
            var mark = Mark();
            LogIn(phone.Login, "wrong1");

            // The server's error text reaches the user in the AlertError alert unchanged.
            Assert.Contains("AlertError | The user name or password is incorrect.", WaitForLine(mark, "Alert: "));
            Assert.IsType<AuthorisePage>(Phone.Shown);
        }

        [Fact]
        public void LogOutShowsTheSignInPageAndTheNextLoginBuildsAFreshMenu()
        {
            LogIn(phone.Login);
            WaitForPage<MainPage>();
            // Kept to check that the next login builds a new shell instead of reusing this one.
            var shell = Phone.App.MainPage;

            TapMenu("exit");
            WaitForPage<AuthorisePage>();
            Assert.IsNotType<ExtendedMasterDetailPage>(Phone.App.MainPage);
            // The first login was not remembered, so the field falls back to "+7".
            Assert.Equal("+7", Vm<AuthoriseViewModel>().Login);

            // Asked to be remembered, and proceed tapped twice: one login runs.
            var vm = Vm<AuthoriseViewModel>();
            vm.IsRemembered = true;
            vm.Login = phone.Login;
            vm.Password = "secret1";
            var mark = Mark();
            vm.ProceedCommand.Execute(null);
            // The second tap lands while the first login runs; LogSince must hold exactly one
            // "Loading: CheckingAccount".
            vm.ProceedCommand.Execute(null);
            WaitForPage<MainPage>();
            Assert.Single(LogSince(mark), l => l == "Loading: CheckingAccount");
            var fresh = Assert.IsType<ExtendedMasterDetailPage>(Phone.App.MainPage);
            Assert.NotSame(shell, fresh);
            // The side menu is new too, not carried over from the old shell.
            Assert.NotSame(((MasterDetailPage)shell).Master, fresh.Master);

            TapMenu("exit");
            WaitForPage<AuthorisePage>();
            // This login was remembered, so it stays in the field after logout.
            Assert.Equal(phone.Login, Vm<AuthoriseViewModel>().Login);
        }
    }

    /// <summary>
    /// No fixture: the test builds two accounts of its own.
    /// </summary>
    public class AccountSwitchTests
    {
        [Fact]
        public void AfterLogOutTheSocketMovesToTheNextAccount()
        {
            string first = NewAccount(), second = NewAccount(), imei = NewImei();
            ServerHolds(first, "Garage", NewImei());
            // The second account holds a device whose IMEI is used below to find that account's
            // owner.
            ServerHolds(second, "Banya", imei);
            RegisterDeviceBySms();
            LogIn(first);
            WaitForPage<MainPage>();
            WaitUntil(() => Server.Connected.Any(a => a.UserName == first), "the first account's socket");

            // LogIn logs the first account out through the menu before signing in as the second.
            LogIn(second);
            WaitForPage<MainPage>();
            // Both conditions are needed: the second account connected and the first gone, so
            // exactly one socket stays.
            WaitUntil(() => Server.Connected.Contains(ServerDevice(imei).Owner) && !Server.Connected.Any(a => a.UserName == first), "the second account's socket alone");
        }
    }

    public class SyncErrorTests
    {
        [Theory]
        [InlineData(false, "Device with such IMEI code already exists.")]
        [InlineData(true, "Device with such name already exists.")]
        public void ASyncErrorPromptsAndFixNowOpensTheDeviceChoice(bool sameName, string error)
        {
            RegisterDeviceBySms();
            // The phone's "Dacha" gets a fresh IMEI, which either conflicts with another account's
            // device or sits beside a second "Dacha".
            var imei = GiveImei();
            var login = NewAccount();
            // Another account holds the phone's IMEI, or this account holds another "Dacha".
            if (sameName)
                ServerHolds(login, "Dacha", NewImei());
            else
            {
                ServerHolds(NewAccount(), "Banya", imei);
                ServerHolds(login, "Garage", NewImei());
            }
            var mark = Mark();
            LogIn(login);

            // With nothing queued in Answers, Phone answers with the accept button, so [FixNow] is
            // taken, and that must open the device choice.
            Assert.Contains("AlertError | Device Dacha: " + error + " | [FixNow] [FixLater] -> FixNow", WaitForLine(mark, "Alert: "));
            WaitForPage<SelectDevicePage>();
        }
    }

    public class MainWithoutImeiTests
    {
        [Fact]
        public void OnlineTheDeviceListMovesMainToADeviceWithImeiAndTheAppTakesItUp()
        {
            // No GiveImei here, so the phone's main device has no IMEI.
            RegisterDeviceBySms();
            var login = NewAccount();
            ServerHolds(login, "Garage", NewImei());
            LogIn(login);
            WaitForPage<MainPage>();
            var mark = Mark();
            DeviceDriver.DeviceList();
            Assert.Contains("Dacha has no number and cannot be main. Garage is main now.", WaitForLine(mark, "Alert: "));
            var garage = DeviceDriver.Stored("Garage");
            Assert.Equal(new[] { "Garage" }, DataHelper.Instance.GetDevices().Where(d => d.IsMain).Select(d => d.Name));
            // Garage's local row id and main SIM must become the app's current device and number.
            Assert.Equal((garage.Id, garage.MainSim), (App._deviceId, App.DevicePhoneNumber));
            long userId;
            // The account's id is read under the lock, then compared with what the socket learned.
            lock (Server.Gate)
                userId = Server.Accounts.Single(a => a.UserName == login).UserId;
            WaitUntil(() => App.Instance.SocketHelper.UserId == userId, "the socket's Authorization answer");
        }
    }

    public class SmsOnlyTests : IClassFixture<SmsDriver.Registered>
    {
        [Fact]
        public void UseOnlySmsWithNoSimInThePhoneShowsNoSim()
        {
            // Phone.Sims is static and shared by every test, so a copy is kept and restored in
            // finally even when an assert fails.
            var sims = Phone.Sims.ToList();
            // With no SIMs, SmsRadio.GetSimInfo answers null.
            Phone.Sims.Clear();
            try
            {
                var mark = Mark();
                SignInPage().UseOnlySMSCommand.Execute(null);
                Assert.Contains("AlertError | NoSim", WaitForLine(mark, "Alert: "));
                Assert.IsType<AuthorisePage>(Phone.Shown);
            }
            finally
            {
                Phone.Sims.AddRange(sims);
            }
        }

        [Fact]
        public void UseOnlySmsOpensTheMainPageThePinPageOrDeviceRegistration()
        {
            // Three branches in turn: no PIN gives the main page, a PIN gives the PIN page, and no
            // devices gives device registration.
            SetPin(false);
            SignInPage().UseOnlySMSCommand.Execute(null);
            WaitForPage<MainPage>();
            Assert.True(App.Instance.UseOnlySMS);

            SetPin(true);
            SignInPage().UseOnlySMSCommand.Execute(null);
            WaitForPage<LoginPage>();
            Vm<LoginViewModel>().NextCommand.Execute(null);
            WaitForPage<MainPage>();

            // Deletes every device row in the phone's database, which reaches the registration
            // branch.
            DataManager<Devices>.Instance.DeleteAllEntries();
            SignInPage().UseOnlySMSCommand.Execute(null);
            WaitForPage<DeviceRegisterPage>();
        }
    }

    public class RegistrationTests : IClassFixture<PhoneAndAccount>
    {
        readonly PhoneAndAccount phone;

        public RegistrationTests(PhoneAndAccount phone) => this.phone = phone;

        /// <summary>
        /// Reuses the registration page when a refused validation left it shown; otherwise it opens
        /// it from the sign-in page.
        /// </summary>
        static RegistrationViewModel RegistrationPage()
        {
            if (!(Phone.Shown is RegistrationPage))
            {
                SignInPage().RegisterCommand.Execute(null);
                WaitForPage<RegistrationPage>();
            }
            return Vm<RegistrationViewModel>();
        }

        /// <summary>
        /// The defaults form a set the validation accepts, so a caller changes only the field under
        /// test.
        /// </summary>
        static void Fill(RegistrationViewModel vm, string login, string password = "secret1", string confirm = "secret1",
            string email = "ivan@mail.ru", string firstName = "Ivan", string region = "Москва")
        {
            (vm.UserName, vm.Password, vm.PasswordCheck, vm.Email, vm.FirstName, vm.RegionSelected) = (login, password, confirm, email, firstName, region);
        }

        [Fact]
        public void RegisterAnAccountAndLogInWithIt()
        {
            var vm = RegistrationPage();
            var login = NewLogin();
            // The region starts empty so that the test fills it through the picker.
            Fill(vm, login, region: "");
            // The region field suggests from the regions list; the user picks one.
            var region = Phone.Shown.FindByName<AutoCompleteView>("RegionPicker");
            region.SearchEntry.Text = "моск";
            // Reaches the suggestion list as the second child of the view's StackLayout, so the
            // test depends on that layout.
            var suggestions = (ListView)((StackLayout)region.Content).Children[1];
            Assert.Equal(new[] { "Москва", "Московская область" }, suggestions.ItemsSource.Cast<string>());
            // Selecting the suggestion sets the region; the server's "Region" is checked below.
            suggestions.SelectedItem = "Москва";
            vm.CreateAccountCommand.Execute(null);
            WaitForPage<PrivacyPage>();
            Vm<PrivacyViewModel>().IsAccepted = true;
            Vm<PrivacyViewModel>().HandleSolution.Execute(null);

            WaitForPage<AuthorisePage>();
            // After registering, the sign-in page comes up already filled with the new login and
            // password.
            Assert.Equal((login, "secret1"), (Vm<AuthoriseViewModel>().Login, Vm<AuthoriseViewModel>().Password));
            lock (Server.Gate)
                Assert.Equal("Москва", (string)Server.Accounts.Single(a => a.UserName == login).Information["Region"]);

            Vm<AuthoriseViewModel>().ProceedCommand.Execute(null);
            WaitForPage<MainPage>();
            Assert.Equal(login, DataHelper.Instance.GetAccountInformation().UserName);
        }

        [Fact]
        public void ANameTheServerHoldsShowsTheServersError()
        {
            var vm = RegistrationPage();
            // The login is valid locally but already taken on the server, so the privacy page is
            // reached and the refusal comes from the server.
            Fill(vm, phone.Login);
            vm.CreateAccountCommand.Execute(null);
            WaitForPage<PrivacyPage>();
            var mark = Mark();
            Vm<PrivacyViewModel>().IsAccepted = true;
            Vm<PrivacyViewModel>().HandleSolution.Execute(null);

            Assert.Contains($"AlertError | The user name {phone.Login} is already taken.", WaitForLine(mark, "Alert: "));
            // After the server's error the registration page returns.
            WaitForPage<RegistrationPage>();
        }

        /// <summary>
        /// Each row breaks exactly one field and gives the fragment of the alert expected. An empty
        /// email is only a warning with a [ReturnAndEnter] button.
        /// </summary>
        [Theory]
        [InlineData("", "secret1", "secret1", "ivan@mail.ru", "Ivan", "Москва", "RegisterErrorLogin: EmptyField")]
        [InlineData("+7900-12a", "secret1", "secret1", "ivan@mail.ru", "Ivan", "Москва", "RegisterErrorLogin: RegisterDigitsError")]
        [InlineData("+7900", "secret1", "secret1", "ivan@mail.ru", "Ivan", "Москва", "RegisterErrorLogin: ShortPhoneError")]
        [InlineData("+79001234567", " 12345 ", "12345", "ivan@mail.ru", "Ivan", "Москва", "RegisterErrorPassword: RegisterPasswordLength")]
        [InlineData("+79001234567", "secret1", "", "ivan@mail.ru", "Ivan", "Москва", "RegisterErrorConfirm: EmptyField")]
        [InlineData("+79001234567", "secret1", "secret1", "ivan@mail.ru", "Ivan", "", "RegisterErrorRegion: EmptyField")]
        [InlineData("+79001234567", "secret1", "secret1", "ivan@mail.ru", "Ivan2", "Москва", "RegisterFirstName: RegisterLettersError")]
        [InlineData("+79001234567", "secret1", "secret1", "ivan@mail", "Ivan", "Москва", "RegisterEmail: RegisterErrorEmail")]
        [InlineData("+79001234567", "secret1", "secret2", "ivan@mail.ru", "Ivan", "Москва", "RegisterPasswordValidate")]
        [InlineData("+79001234567", "secret1", "secret1", "", "Ivan", "Москва", "Attention | EmptyEmailWarning | [ReturnAndEnter]")]
        public void AFieldTheValidationRefusesShowsItsMessage(string login, string password, string confirm, string email, string firstName, string region, string message)
        {
            // Rows run in turn on the same page, since a refusal keeps it shown.
            var vm = RegistrationPage();
            Fill(vm, login, password, confirm, email, firstName, region);
            var mark = Mark();
            vm.CreateAccountCommand.Execute(null);

            Assert.Contains(message, WaitForLine(mark, "Alert: "));
            Assert.IsType<RegistrationPage>(Phone.Shown);
        }
    }
}
