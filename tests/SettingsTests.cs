/*
 * Tests the settings, PIN and journal pages, the server-backed settings and that every registered
 * page opens. SettingsDriver gives the shared steps: opening the settings page, reaching general
 * settings through it, and reading the stored Settings6 row and phones. The SMS test classes
 * capture each outgoing message with Sent and answer it with Reply, then check that stored rows
 * change only on a confirming reply. The server classes change session.Unit under Server.Gate and
 * wait until session.Held or the stored rows show the result. Phone.Answers is filled before an
 * action that asks a question, so the queued answer is taken when the dialog appears.
 */
using System;
using System.Linq;
using System.Reflection;
using Core.Data;
using Core.Models;
using Core.Views;
using obsaTec;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.ViewModels;
using obsaTec.Views;
using obsaTec.Views.Components;
using Xam.Forms.Labs.Mvvm;
using Xamarin.Forms;
using Xunit;
using static Tests.AppDriver;
using static Tests.SmsDriver;
using static Tests.SettingsDriver;
using Phone = PhoneHost.Phone;

namespace Tests
{
    static class SettingsDriver
    {
        /// <summary>
        /// Opens the settings page by its route and returns its view model.
        /// </summary>
        public static SettingsViewModel Settings() => (SettingsViewModel)Open<SettingsPage>("settingsPage").BindingContext;

        public static GeneralSettingsViewModel GeneralSettings()
        {
            // General settings are reached only through the settings page's button, as a user
            // would. The page is awaited before its view model is taken.
            Settings().CommonParametersSettingsBtn.Execute(null);
            WaitForPage<GeneralSettingsPage>();
            return Vm<GeneralSettingsViewModel>();
        }

        /// <summary>
        /// Single fails if the current device has no Settings6 row or more than one.
        /// </summary>
        public static Settings6 StoredSettings() => DataManager<Settings6>.Instance.GetAllEntries().Single(s => s.DeviceId == Device().Id);

        /// <summary>
        /// Ordered by Position, so index 0 is position 1: Phones()[2] is the number at position 3.
        /// </summary>
        public static string[] Phones() => DataHelper.Instance.GetPhones(Device().Id).OrderBy(p => p.Position).Select(p => p.PhoneNumber).ToArray();
    }

    public class SmsSettingsTests : IClassFixture<Registered>
    {
        [Fact]
        public void Control24OfWiredAndWirelessInputs()
        {
            var vm = Settings();
            vm.OnInput2 = true;
            // Sent returns the SMS text the command produced, so the exact message for input 2 is
            // asserted.
            Assert.Equal("H0100", Sent(() => vm.Set24Command.Execute(null)));
            var mark = Mark();
            // A confirming reply journals the change for input 2 and stores its control flag.
            Reply("Контр 24 Установлен");
            Assert.Contains("Input Input 2: 24On", LogSince(mark));
            Assert.True(Input(2, true).IsControl24On);

            vm.OnUnwiredInput6 = true;
            Assert.Equal("HR000001", Sent(() => vm.SetUnwired24Command.Execute(null)));
            // A reply that is no confirmation stores nothing.
            mark = Mark();
            Reply("Ошибка");
            // The unconfirmed reply is logged as 24Error, and wireless input 6 stays uncontrolled.
            Assert.Contains("24Error", LogSince(mark));
            Assert.False(Input(6, false).IsControl24On);

            Open<MainPage>("mainPage");
            // On the main page the last journal entry is that error.
            Assert.Equal("24Error", LastEvent());
        }

        [Fact]
        public void AlertPhoneNumbers()
        {
            var vm = Settings();
            // Position 3 is chosen, so its number is Phones()[2].
            vm.SelectedPhone = vm.GetPhones.Single(p => p.Position == 3);
            vm.PhoneNumber = "+79005554433";
            Assert.Equal("W3N79005554433", Sent(() => vm.ChangePhomeNumberCommand.Execute(null)));
            // Only the confirmation stores the number.
            Reply("Ошибка");
            // After the non-confirming reply, position 3 is still empty.
            Assert.Equal("", Phones()[2]);
            Reply("Номер записан");
            // Only the confirmed position changes; the other four stay empty.
            Assert.Equal(new[] { "", "", "+79005554433", "", "" }, Phones());
            // A freshly opened settings page shows the stored number for position 3.
            vm = Settings();
            vm.SelectedPhone = vm.GetPhones.Single(p => p.Position == 3);
            Assert.Equal("+79005554433", vm.PhoneNumber);
        }

        [Fact]
        public void GeneralSettingsAskToSaveOnLeaving()
        {
            var vm = GeneralSettings();
            // The registration's settings: output 1 at arming, the outside indicator.
            Assert.Equal(("Exit 1", 1), (vm.SelectedExit, vm.SelectedLightType));
            // The sound switch is changed so that leaving asks whether to save. DontSave is queued
            // to answer that question.
            vm.SwitchSoundOnOff = true;
            Phone.Answers.Enqueue("DontSave");
            var mark = Mark();
            Back<SettingsPage>();
            // Declining sends no SMS and leaves the stored Sound flag unset.
            Assert.DoesNotContain(LogSince(mark), l => l.StartsWith("SMS to "));
            Assert.False(StoredSettings().Sound);

            vm = GeneralSettings();
            vm.SwitchSoundOnOff = true;
            // The exit choice "Rele 2" is stored below as output number 8, the same relay the
            // relay page labels "Rele №2".
            vm.SelectedExit = "Rele 2";
            Phone.Answers.Enqueue("Save");
            // With Save queued, GoBackCommand sends the settings SMS that Sent captures.
            Assert.Equal("X20011010021020", Sent(() => vm.GoBackCommand.Execute(null)));
            WaitForPage<SettingsPage>();
            var stored = StoredSettings();
            // The stored row takes the new sound and exit. Indicator 2 is the registration's
            // outside indicator, shown in the picker as 1.
            Assert.Equal((true, 8L, 2), (stored.Sound, stored.OutputArmNumber, stored.Indicator));
            Assert.StartsWith("Device Dacha: GeneralSettingsChanged", LastEvent());
            // The journal entry names both the changed exit and the kept light type.
            Assert.Contains("OnExitWhenGuardOn: OnRele2", LastEvent());
            Assert.Contains("LightTypeOutsideIndicator", LastEvent());
        }

        [Fact]
        public void ChooseTheSimThatSendsTheSms()
        {
            // A second SIM makes the page offer a SIM choice. finally removes it so later tests
            // see one SIM.
            Phone.Sims.Add(new SimInfo { Name = "SIM 2", PhoneNumber = "+79000000002", SubscriptionId = 2 });
            try
            {
                var vm = Settings();
                Assert.True(vm.IsAndroid);
                Assert.Equal(new[] { "SIM 1 +79000000001", "SIM 2 +79000000002" }, vm.SimInfo);
                vm.SelectedIndex = 1;
                // Picking index 1 stores SelectedSim 2 and sets App.SimNumber to 2, the second
                // SIM's SubscriptionId.
                Assert.Equal((2, 2), (DataHelper.Instance.GetAccountInformation().SelectedSim, App.SimNumber));
                var mark = Mark();
                vm.Set24Command.Execute(null);
                // The next SMS to the device's number goes through SIM 2.
                Assert.StartsWith("SMS to +79001112233 via SIM 2: H", WaitForLine(mark, "SMS to "));
                // The reply completes the pending command before the SIM is removed.
                Reply("Контр 24 Установлен");
                // The first SIM is selected again before the second is removed.
                vm.SelectedIndex = 0;
            }
            finally
            {
                Phone.Sims.RemoveAt(1);
            }
            // With one SIM left, the page no longer offers a SIM choice.
            Assert.False(Settings().IsAndroid);
        }
    }

    public class SmsPinTests : IClassFixture<Registered>
    {
        [Fact]
        public void SetAndClearTheAppsPin()
        {
            var vm = Settings();
            vm.IsUsePassword = false;
            vm.SwitchPassCommand.Execute(null);
            // Turning the PIN off stores an empty password and hides the device password screen.
            Assert.Equal(("", false), (DataHelper.Instance.GetAccountInformation().PhonePassword, App.IsDevicePasswordShow));
            // A blank PIN becomes "0000"; one of fewer than 4 or more than 6 characters is refused.
            vm.IsUsePassword = true;
            vm.SwitchPassCommand.Execute(null);
            Assert.Equal("0000", vm.ChangePasswordForApp);
            // Each PIN is paired with the alert key expected for it: 3 characters is too short, 7
            // too long, and 4 is accepted.
            foreach (var (pin, alert) in new[] { ("123", "LoginPasswordShort"), ("1234567", "LoginPasswordLong"), ("4321", "PassConfirmed") })
            {
                vm.ChangePasswordForApp = pin;
                var mark = Mark();
                vm.ChangePasswordForAppBtn.Execute(null);
                // The alert line holds its message key between " | " separators.
                Assert.Contains(" | " + alert + " | ", WaitForLine(mark, "Alert: "));
                // Only the accepted PIN is stored and marks the account as PIN-protected. The
                // refused ones leave it empty and unprotected.
                Assert.Equal(pin == "4321" ? ("4321", true) : ("", false), (DataHelper.Instance.GetAccountInformation().PhonePassword, DataHelper.Instance.GetAccountInformation().IsSecuredByPhonePassword));
            }

            // With a PIN set, a restart stops at the login page until the PIN is entered.
            Restart();
            WaitForPage<LoginPage>();
            Vm<LoginViewModel>().Password = "4321";
            Vm<LoginViewModel>().NextCommand.Execute(null);
            WaitForPage<MainPage>();

            vm = Settings();
            // The PIN is switched off again, so the next start goes straight to the main page.
            vm.IsUsePassword = false;
            vm.SwitchPassCommand.Execute(null);
            Restart();
            WaitForPage<MainPage>();
        }
    }

    public class JournalTests : IClassFixture<Registered>
    {
        [Fact]
        public void ListFilterShowAndClearTheJournal()
        {
            // Emptying the journal first means only this test's entries are listed.
            DataHelper.Instance.DeleteAllEvents();
            // Each entry is dated daysAgo days before now and belongs to the current device.
            void Event(int daysAgo, string text) => DataHelper.Instance.SaveNewEvent(Device().Id, new LogEvents { CreatedOn = DateTime.Now.AddDays(-daysAgo), EventText = text });
            Event(3, "Exit Rele 2: IsOn");
            Event(1, "Device Dacha: GeneralSettingsChanged");
            var page = Open<EventJournalPage>("historyPage");
            var vm = (EventJournalViewModel)page.BindingContext;
            var list = page.FindByName<ListView>("ItemsListView");
            string[] Shown() => list.ItemsSource.Cast<JournalEvent>().Select(e => e.EventText).ToArray();
            // The opening list holds both older entries, the one from 3 days ago first.
            Assert.Equal(new[] { "Exit Rele 2: IsOn", "Device Dacha: GeneralSettingsChanged" }, Shown());
            Event(0, "Input Input 2: 24On");
            vm.LoadEventsCommand.Execute(null);
            // An entry added after the page opened appears only after LoadEventsCommand.
            Assert.Equal(3, Shown().Length);
            // The end day picked away and back to today keeps a range of today alone.
            var end = Descendants(page).OfType<DatePicker>().Last();
            end.Date = DateTime.Today.AddDays(-1);
            end.Date = DateTime.Today;
            var mark = Mark();
            vm.ShowEventsCommand.Execute(null);
            // No alert is raised, and only today's entry is listed.
            Assert.DoesNotContain(LogSince(mark), l => l.StartsWith("Alert: "));
            Assert.Equal(new[] { "Input Input 2: 24On" }, Shown());

            // A start of one day ago brings in the entry from 1 day ago but not the one from 3
            // days ago.
            vm.StartDate = DateTime.Now.AddDays(-1);
            vm.ShowEventsCommand.Execute(null);
            Assert.Equal(new[] { "Device Dacha: GeneralSettingsChanged", "Input Input 2: 24On" }, Shown());
            // The sender list is indexed by device name. With "Dacha" picked, only the Dacha entry
            // is listed.
            vm.SelectedIndex = vm.SendersList.IndexOf("Dacha");
            vm.ShowEventsCommand.Execute(null);
            Assert.Equal(new[] { "Device Dacha: GeneralSettingsChanged" }, Shown());
            // A start after the end is refused.
            mark = Mark();
            vm.StartDate = DateTime.Now.AddDays(1);
            vm.ShowEventsCommand.Execute(null);
            // Showing with a start one day ahead raises LargerDate and puts the start back to
            // today.
            Assert.Contains("AlertError | LargerDate", WaitForLine(mark, "Alert: "));
            Assert.Equal(DateTime.Today, vm.StartDate.Date);

            // Single fails if the refused range changed the list from its one entry.
            var shown = list.ItemsSource.Cast<JournalEvent>().Single();
            mark = Mark();
            list.SelectedItem = shown;
            // Selecting an entry shows its time and text in an alert.
            Assert.Contains($"Alert: {shown.CreatedOn} | Device Dacha: GeneralSettingsChanged | ", WaitForLine(mark, "Alert: "));

            // AlertOK confirms the clear dialog, which empties both the list and the stored
            // journal.
            Phone.Answers.Enqueue("AlertOK");
            vm.ClearCommand.Execute(null);
            Assert.Empty(Shown());
            Assert.Empty(DataHelper.Instance.GetAllEvents());
        }
    }

    public class ServerSettingsTests : IClassFixture<LoggedIn>
    {
        readonly LoggedIn session;

        public ServerSettingsTests(LoggedIn session) => this.session = session;

        [Fact]
        public void Control24OfWiredAndWirelessInputs()
        {
            var vm = Settings();
            vm.OnInput2 = true;
            var mark = Mark();
            vm.Set24Command.Execute(null);
            // The command's effect is awaited through its journal line in the log.
            WaitForLine(mark, "Input Input 2: 24On");
            Assert.True(Input(2, true).IsControl24On);
            // The server takes a socket's requests in turn: once it holds the phone sent next, it took the inputs'.
            vm.SelectedPhone = vm.GetPhones.Single(p => p.Position == 5);
            vm.PhoneNumber = "+79001234567";
            vm.ChangePhomeNumberCommand.Execute(null);
            WaitUntil(() => session.Held(u => u.Phones[4]) == "+79001234567", "the phone sent next");
            // Of the four wired inputs on the server, only input 2 is under control.
            Assert.Equal(new[] { false, true, false, false }, session.Held(u => u.Inputs.Where(i => i.InputType).Select(i => i.IsControl24On).ToArray()));

            vm.OnUnwiredInput5 = true;
            vm.SetUnwired24Command.Execute(null);
            // The wireless input's control is awaited on the server's copy.
            WaitUntil(() => session.Held(u => u.Inputs.Single(i => !i.InputType && i.Number == 5).IsControl24On), "wireless input 5 under control");
            // Once it holds the phone sent next, it answered every input, so no reply reaches the next page.
            vm.PhoneNumber = "+79007654321";
            vm.ChangePhomeNumberCommand.Execute(null);
            WaitUntil(() => session.Held(u => u.Phones[4]) == "+79007654321", "the phone sent next");
            // One toast a press.
            Assert.Equal(2, LogSince(mark).Count(l => l.StartsWith("Toast: ")));
            Open<MainPage>("mainPage");
            // The stored wireless input 5 is under control after reopening the main page.
            Assert.True(Input(5, false).IsControl24On);
        }

        [Fact]
        public void AlertPhoneNumbers()
        {
            var vm = Settings();
            // Position 2 lands in the server's Phones[1] and in Phones()[1]: both are zero-based.
            vm.SelectedPhone = vm.GetPhones.Single(p => p.Position == 2);
            vm.PhoneNumber = "+79005554433";
            vm.ChangePhomeNumberCommand.Execute(null);
            WaitUntil(() => session.Held(u => u.Phones[1]) == "+79005554433", "the server's phone 2");
            Assert.Equal("+79005554433", Phones()[1]);
        }

        [Fact]
        public void GeneralSettingsComeFromAndGoToTheServer()
        {
            lock (Server.Gate)
            {
                session.Unit.Settings["ArmDelay"] = 30;
                // Server-side delay and exit are set before the page opens, so it has to fetch
                // them.
                session.Unit.Settings["OutputArmNumber"] = 7;
            }
            var vm = GeneralSettings();
            WaitUntil(() => vm.GuardOn == "30", "the server's settings shown");
            // Server output 7 appears as "Rele 1".
            Assert.Equal("Rele 1", vm.SelectedExit);
            // The fetched values are also stored locally.
            Assert.Equal((30L, 7L), (StoredSettings().ArmDelay, StoredSettings().OutputArmNumber));

            // The user's 15 becomes the stored DisarmDelay, and after saving it is sent to the
            // server.
            vm.GuardOff = "15";
            Phone.Answers.Enqueue("Save");
            Back<SettingsPage>();
            WaitUntil(() => StoredSettings().DisarmDelay == 15, "the settings saved");
            // The server keeps its own 30 and 7, takes the new 15, and holds Indicator 2.
            Assert.Equal((30, 15, 7, 2), session.Held(u => ((int)u.Settings["ArmDelay"], (int)u.Settings["DisarmDelay"], (int)u.Settings["OutputArmNumber"], (int)u.Settings["Indicator"])));
            Assert.Contains("OnExitWhenGuardOn: OnRele1", LastEvent());
        }

        [Fact]
        public void GeneralSettingsSavedBeforeTheServersArriveAreKept()
        {
            // The journal size before saving lets the wait below detect the confirmation's entry.
            var events = DataHelper.Instance.GetAllEvents().Count;
            // The server is slow: its settings come after the user saved.
            lock (Server.Gate)
            {
                // The server's 45 is set in the same lock hold as the user's edit and save.
                session.Unit.Settings["ArmDelay"] = 45;
                var vm = GeneralSettings();
                vm.GuardOn = "50";
                Phone.Answers.Enqueue("Save");
                Back<SettingsPage>();
            }
            // The confirmation's journal entry is written after the settings (its toast comes before).
            WaitUntil(() => DataHelper.Instance.GetAllEvents().Count > events, "the saved settings journaled");
            // The user's 50 wins over the server's 45, both on the server and in the stored row.
            Assert.Equal((50, 50L), (session.Held(u => (int)u.Settings["ArmDelay"]), StoredSettings().ArmDelay));
        }

        [Fact]
        public void AnInputsSettings()
        {
            // The user ticks the box beside SendAlarmOnServer and exit 1's alarm box, first under its caption, and leaves.
            void TickAndLeave()
            {
                // The offset 0 means the checkbox in the caption's own row, and 1 the row just
                // below it.
                foreach (var (caption, below) in new[] { ("SendAlarmOnServer", 0), ("Exit1", 1) })
                {
                    // A row is found by its first child being a Label whose text is the translated
                    // caption.
                    var row = Descendants(Phone.Shown).OfType<StackLayout>().First(r => (r.Children.FirstOrDefault() as Label)?.Text == Core.TranslateCommon.GetString(caption));
                    // The sibling rows of the parent layout let the code step to the row below.
                    var rows = ((StackLayout)row.Parent).Children;
                    ((IButtonController)Descendants(rows[rows.IndexOf(row) + below]).OfType<Core.Views.CheckBox>().First()).SendClicked();
                }
                // Leaving the details page sends the edited settings.
                Back<ControlZonePage>();
            }
            // What the server got and exit 1's alarm as stored.
            (bool, bool, bool) Kept(bool wired, int number)
            {
                // The server's Settings stays null until the app sends them, so the wait ends when
                // they arrive.
                WaitUntil(() => session.Held(u => u.Inputs.Single(i => i.InputType == wired && i.Number == number).Settings) != null, "the input's settings sent");
                var sent = session.Held(u => u.Inputs.Single(i => i.InputType == wired && i.Number == number).Settings);
                var input = DataManager<Inputs>.Instance.GetAllEntries().Single(i => i.DeviceId == Device().Id && i.InputType == wired && i.Number == number);
                // Returns the server's send-alarm and video flags and whether the first output
                // alarm is on.
                return ((bool)sent["IsSendAlarmToServer"], (bool)sent["IsRecordVideoToSd"], DataHelper.Instance.GetOutputAlarms(input.Id)[0].IsOutputAlarmOn);
            }
            var zone = Open<ControlZonePage>("controlZonePage");
            Tap(Tile(zone, "Grid", "WiredInput № 3"));
            WaitForPage<WiredInputDetailsPage>();
            var vm = Vm<WiredInputDetailsViewModel>();
            var mark = Mark();
            // Switching the input off answers with a toast for input 3 before the other edits.
            vm.ActivateInputOn = false;
            WaitForLine(mark, "Toast: 3Выключен");
            vm.Name = "Gate";
            vm.IsOutputAlarmOn2 = true;
            TickAndLeave();
            // The rename is awaited on the server before the other checks.
            WaitUntil(() => session.Held(u => u.Inputs.Single(i => i.InputType && i.Number == 3).Name) == "Gate", "the server's input renamed");
            Assert.Equal(0, session.Held(u => u.Inputs.Single(i => i.InputType && i.Number == 3).IsOn));
            var input = DataManager<Inputs>.Instance.GetAllEntries().Single(i => i.DeviceId == Device().Id && i.InputType && i.Number == 3);
            Assert.Equal("Gate", input.Name);
            // Alarm 2 was set directly and alarm 1 by its ticked box, so the first two of the four
            // are on.
            Assert.Equal(new[] { true, true, false, false }, DataHelper.Instance.GetOutputAlarms(input.Id).Select(a => a.IsOutputAlarmOn));
            // The server got send-alarm on and video off, and exit 1's alarm is stored on.
            Assert.Equal((true, false, true), Kept(true, 3));

            Tap(Tile(zone, "Grid", "UnwiredInput № 4"));
            WaitForPage<UnwiredInputDetailPage>();
            Vm<UnwiredInputDetailsViewModel>().ActivateInputOn = false;
            // Switching off wireless input 4 sets it to 0 on the server.
            WaitUntil(() => session.Held(u => u.Inputs.Single(i => !i.InputType && i.Number == 4).IsOn) == 0, "wireless input 4 off");
            // Wired input 4 keeps its server value of 1.
            Assert.Equal(1, session.Held(u => u.Inputs.Single(i => i.InputType && i.Number == 4).IsOn));
            TickAndLeave();
            Assert.Equal((true, false, true), Kept(false, 4));
        }

        [Fact]
        public void ThePhotoPageShowsThePicture()
        {
            var page = Open<PhotoPage>("photoPage");
            var vm = (PhotoViewModel)page.BindingContext;
            var image = Descendants(page).OfType<ExtendedImage>().Single();
            // The image stays hidden until a photo is requested.
            Assert.False(image.IsVisible);
            vm.GetPhotoCommand.Execute("1");
            Assert.True(image.IsVisible);
            // The requested photo shows as the xamarin_logo file image.
            Assert.Equal("xamarin_logo", ((FileImageSource)image.Source).File);
            // Back first hides the image and keeps PhotoPage shown.
            Phone.Back();
            Assert.False(image.IsVisible);
            Assert.IsType<PhotoPage>(Phone.Shown);
            ((IButtonController)Descendants(page.toolbar).OfType<Button>().Single(b => b.IsVisible && b.ImageSource is FileImageSource f && f.File == "menuBlack.png")).SendClicked();
            // The visible menu button opens the master menu.
            Assert.True(((MasterDetailPage)Phone.App.MainPage).IsPresented);
        }
    }

    /// <summary>A device registered after another was: its row is not the first.</summary>
    public class RegisteredAgain
    {
        public RegisteredAgain()
        {
            RegisterDeviceBySms();
            RegisterDeviceBySms();
        }
    }

    public class PagesTests : IClassFixture<RegisteredAgain>
    {
        /// <summary>The view model's own Init, internal ones too, with the arguments its callers give.</summary>
        static void Init(object vm, string method, params object[] args) =>
            vm.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(vm, args);

        [Fact]
        public async System.Threading.Tasks.Task EveryRegisteredPageOpensWithItsViewModel()
        {
            // Device() is the second device registered by the fixture, so its id is not the first
            // row's.
            var id = Device().Id;
            var state = DataHelper.Instance.GetDeviceState(id);
            // Each factory builds one page with the arguments its callers use. An Init that throws
            // fails the test.
            var opens = new Func<Page>[]
            {
                () => ViewFactory.CreatePage<AuthoriseViewModel>((v, p) => v.Init(DataHelper.Instance.GetAccountInformation(), false, true)),
                () => ViewFactory.CreatePage<RegistrationViewModel>(),
                () => ViewFactory.CreatePage<PrivacyViewModel>((v, p) => v.Init(new AccountInformation { UserName = "+79001234567", Password = "secret1" })),
                () => ViewFactory.CreatePage<ItemsViewModel>((v, p) => v.Init(id)),
                () => ViewFactory.CreatePage<MenuViewModel>(),
                () => ViewFactory.CreatePage<MainPageViewModel>((v, p) => v.Init(id)),
                () => ViewFactory.CreatePage<LoginViewModel>((v, p) => v.Init()),
                () => ViewFactory.CreatePage<DeviceRegisterViewModel>((v, p) => v.Init(true)),
                () => ViewFactory.CreatePage<AddOrEditDeviceViewModel>((v, p) => v.InitAdd()),
                () => ViewFactory.CreatePage<AddOrEditDeviceViewModel>((v, p) => v.InitEdit(id, false)),
                () => ViewFactory.CreatePage<PowerViewModel>(),
                () => ViewFactory.CreatePage<WiredInputViewModel>((v, p) => Init(v, "Init", state.InputsStates[0])),
                () => ViewFactory.CreatePage<ExitViewModel>((v, p) => v.SetDataForExit(state.OutputsStates[0])),
                () => ViewFactory.CreatePage<UnwiredInputViewModel>((v, p) => Init(v, "Init", state.InputsStates[4])),
                () => ViewFactory.CreatePage<TermoSensorViewModel>((v, p) => Init(v, "Init", state.SensorStates[0])),
                () => ViewFactory.CreatePage<CommandAreasViewModel>((v, p) => v.Init(id)),
                () => ViewFactory.CreatePage<SelectDeviceViewModel>((v, p) => v.Init(App.ErrorDictionary)),
                () => ViewFactory.CreatePage<TemperatureViewModule>((v, p) => v.Init(id)),
                () => ViewFactory.CreatePage<EventJournalViewModel>(),
                () => ViewFactory.CreatePage<ControlZoneViewModel>((v, p) => v.Init(id)),
                () => ViewFactory.CreatePage<SettingsViewModel>((v, p) => v.Init(id, DeviceType.ObsaTecSix)),
                () => ViewFactory.CreatePage<DeviceStateViewModel>((v, p) => v.Init(id)),
                () => ViewFactory.CreatePage<CommonParameterViewModel>(),
                () => ViewFactory.CreatePage<GeneralSettingsViewModel>((v, p) => v.Init(id)),
                () => ViewFactory.CreatePage<UnwiredInputsViewModel>((v, p) => Init(v, "SetDataForWiredInput", id)),
                () => ViewFactory.CreatePage<AtGuardOnSettingsViewModel>(),
                () => ViewFactory.CreatePage<AtGuardOffSettingsViewModel>(),
                () => ViewFactory.CreatePage<WiredInputsViewModel>((v, p) => Init(v, "SetDataForWiredInput", id)),
                () => ViewFactory.CreatePage<WiredInputDetailsViewModel>((v, p) => Init(v, "Init", state.InputsStates[0].Id)),
                () => ViewFactory.CreatePage<TermoSensorsViewModel>((v, p) => v.Init(id)),
                () => ViewFactory.CreatePage<TermoSensorDetailViewModel>((v, p) => v.Init(DataHelper.Instance.GetTempSensorSettings(id)[0])),
                () => ViewFactory.CreatePage<UnwiredInputDetailsViewModel>((v, p) => Init(v, "Init", state.InputsStates[4].Id)),
                () => ViewFactory.CreatePage<DailyTemperatureSheduleViewModel>(),
                () => ViewFactory.CreatePage<WorkBySheduleViewModel>(),
                () => ViewFactory.CreatePage<SheduleForExitViewModel>(),
                () => ViewFactory.CreatePage<EditTempSensorScheduleViewModel>(),
                () => ViewFactory.CreatePage<PhotoViewModel>(),
                () => ViewFactory.CreatePage<DailySheduleViewModel>(),
                () => ViewFactory.CreatePage<GuardTabViewModel>(),
                () => ViewFactory.CreatePage<ExitsTabViewModel>(),
                () => ViewFactory.CreatePage<TemperatureTabViewModel>(),
                () => ViewFactory.CreatePage<StateTabViewModel>(),
                () => ViewFactory.CreatePage<VideodomophoneTabViewModel>(),
                () => ViewFactory.CreatePage<MainPage9ViewModel>(),
            };
            // StartPage opens at every start.
            var main = Open<MainPage>("mainPage");
            // Each page is pushed, must become the shown page, and is popped back to the main
            // page.
            foreach (var open in opens)
            {
                var page = open();
                await main.Navigation.PushAsync(page);
                Assert.Same(page, Phone.Shown);
                await main.Navigation.PopToRootAsync();
                Assert.Same(main, Phone.Shown);
            }

            // A tile of the input lists opens that input's details.
            foreach (var list in new Func<Page>[]
            {
                () => ViewFactory.CreatePage<WiredInputsViewModel>((v, p) => Init(v, "SetDataForWiredInput", id)),
                () => ViewFactory.CreatePage<UnwiredInputsViewModel>((v, p) => Init(v, "SetDataForWiredInput", id)),
            })
            {
                // Each input list page is pushed from the main page, and its last tile is tapped.
                await main.Navigation.PushAsync(list());
                var tile = Descendants(Phone.Shown).OfType<TileView>().Last();
                Tap(tile);
                // The wired list opens wired details and the wireless list wireless details, so
                // either view model ends the wait.
                WaitUntil(() => Phone.Shown.BindingContext is WiredInputDetailsViewModel || Phone.Shown.BindingContext is UnwiredInputDetailsViewModel, "the input's details");
                // The details page's input number ends with " № " and the tapped tile's key.
                Assert.EndsWith(" № " + tile.Key, ((dynamic)Phone.Shown.BindingContext).InputNumber);
                await main.Navigation.PopToRootAsync();
            }
        }
    }
}
