using System.Linq;
using Core;
using Core.Views;
using obsaTec.Database;
using obsaTec.Views;
using PhoneHost;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xunit;
using static Tests.AppDriver;

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void FirstStartSavesTheEmptyAccountAndOpensDeviceRegistration()
        {
            StartFresh();
            // The check runs right after the start, before any wait, while StartPage is still
            // shown and has not yet moved on to registration.
            Assert.IsType<StartPage>(Phone.Shown);
            var account = DataHelper.Instance.GetAccountInformation();
            Assert.Equal("0000", account.PhonePassword);
            Assert.False(account.IsSecuredByPhonePassword);

            WaitForPage<DeviceRegisterPage>();
        }

        [Fact]
        public void StartWithStoredDeviceAndPinOpensThePinPage()
        {
            RegisterDeviceBySms();
            var account = DataHelper.Instance.GetAccountInformation();
            // Only the stored flag changes, so it is the restart alone that must pick the PIN
            // page.
            account.IsSecuredByPhonePassword = true;
            DataHelper.Instance.SaveAccountInformation(account);

            Restart();
            WaitForPage<LoginPage>();
        }

        [Fact]
        public void StartWithStoredDeviceAndNoPinOpensTheMenuShellWithTheMainPage()
        {
            RegisterDeviceBySms();

            Restart();
            WaitForPage<MainPage>();
            var shell = Assert.IsType<ExtendedMasterDetailPage>(Phone.App.MainPage);
            Assert.IsType<MenuPage>(shell.Master);
            Assert.Equal("Dacha", DataHelper.Instance.GetMainDevice().Name);
        }

        [Fact]
        public void StartWithThePhonePermissionRefusedShowsNoPhoneAndStays()
        {
            // The mark is taken before starting, so the start's own log lines count.
            var mark = Mark();
            StartFresh(Permission.Phone);

            // With the phone permission refused, the start logs "NoPhone" and stays on StartPage.
            WaitForLine(mark, "NoPhone");
            Assert.IsType<StartPage>(Phone.Shown);
        }

        [Fact]
        public void EachSideMenuItemOpensItsPage()
        {
            RegisterDeviceBySms();
            var pages = new (string item, System.Type page)[]
            {
                ("chooseDevicePage", typeof(SelectDevicePage)), ("mainPage", typeof(MainPage)),
                ("temperaturePage", typeof(TemperaturePage)), ("controlZonePage", typeof(ControlZonePage)),
                ("areasOfControlPage", typeof(CommandAreasPage)), ("photoPage", typeof(PhotoPage)),
                ("statePage", typeof(DeviceStatePage)), ("historyPage", typeof(EventJournalPage)),
                ("settingsPage", typeof(SettingsPage)),
            };
            foreach (var (item, page) in pages)
            {
                // A new mark for each item, so "Menu closed" must come from this tap.
                var mark = Mark();
                TapMenu(item);
                Assert.True(((MasterDetailPage)Phone.App.MainPage).IsPresented);
                WaitUntil(() => page.IsInstanceOfType(Phone.Shown) && !((MasterDetailPage)Phone.App.MainPage).IsPresented, page.Name);
                Assert.Contains("Menu closed", LogSince(mark));
            }

            TapMenu("exit");
            WaitForPage<AuthorisePage>();
            Assert.IsNotType<MasterDetailPage>(Phone.App.MainPage);
        }

        [Fact]
        public void ResumeWithThePinOnPushesThePinPageOverTheCurrentPage()
        {
            RegisterDeviceBySms();
            AccountDriver.SetPin(true);

            Phone.Sleep();
            Phone.Resume();

            WaitForPage<LoginPage>();
            var stack = ((NavigationPage)((MasterDetailPage)Phone.App.MainPage).Detail).Navigation.NavigationStack;
            // For a stack of MainPage then LoginPage, Count is 2 and index 0 is MainPage, the page
            // under the PIN page.
            Assert.IsType<MainPage>(stack[stack.Count - 2]);
        }
    }
}
