/*
 * Drives the app's main, state, relay, input and temperature pages against a server session and
 * checks every layer for each user action. A test may first change the device's server-side state
 * in session.Unit, always inside lock (Server.Gate). It then opens a page, runs a view-model
 * command and waits for a log line or a new journal entry. Last, it compares the view model, the
 * stored device row (Device(), Input(), Output(), Sensor()) and the server's copy, read through
 * session.Held. xUnit gives all tests of a class one LoggedIn, so a test that removes the device's
 * owner puts it back in finally.
 */
using System;
using System.Linq;
using obsaTec;
using obsaTec.Database;
using obsaTec.Models.Enums;
using obsaTec.Styles;
using obsaTec.ViewModels;
using obsaTec.Views;
using Xamarin.Forms;
using Xunit;
using static Tests.AppDriver;
using static Tests.SmsDriver;
using Phone = PhoneHost.Phone;

namespace Tests
{
    /// <summary>
    /// The LoggedIn fixture passed to the constructor is shared by every test here. Its Unit is the
    /// server-side device state that the tests set and read back.
    /// </summary>
    public class ServerMainPageTests : IClassFixture<LoggedIn>
    {
        readonly LoggedIn session;

        public ServerMainPageTests(LoggedIn session) => this.session = session;

        [Fact]
        public void ArmAndDisarm()
        {
            var page = Open<MainPage>("mainPage");
            var vm = (MainPageViewModel)page.BindingContext;
            // The journal size before the command is the baseline. The waits and the count check
            // below measure against it.
            var events = DataHelper.Instance.GetAllEvents().Count;

            vm.SetGuardCommand.Execute("On");
            // The answer has been handled once a new journal entry exists. Only then do the
            // server, the stored row and the page agree.
            WaitUntil(() => DataHelper.Instance.GetAllEvents().Count > events, "the answer");
            Assert.Equal("Locked", vm.ImageSource);
            // Held reads the server's copy. Device() is the app's stored row, so each assert
            // checks a different layer.
            Assert.True(session.Held(u => u.IsArmed));
            Assert.True(Device().IsArmed);
            Assert.Equal(Colors.MainOrange, vm.GuardedColor);
            Assert.Equal("GuardOnLogMessage", LastEvent());

            vm.SetGuardCommand.Execute("Off");
            // The disarm is awaited through the image, not the journal count. The count check at
            // the end covers the journal.
            WaitUntil(() => vm.ImageSource == "Unlocked", "the answer");
            Assert.False(session.Held(u => u.IsArmed));
            Assert.False(Device().IsArmed);
            Assert.Equal("GuardOffLogMessage", LastEvent());
            // The wait ended with each answer: a later message is no arm error.
            vm.GetBalanceCommand.Execute(null);
            // Mark is taken just before the balance request, so the waited toast can only be that
            // request's answer.
            WaitForLine(Mark(), "Toast: ");
            // One entry for arming and one for disarming, and none from the balance request.
            Assert.Equal(2, DataHelper.Instance.GetAllEvents().Count - events);
            // The guard button is usable again after both answers.
            Assert.True(vm.IsSetGuardEnabled);
        }

        [Fact]
        public void AnErrorAnswerIsToastedAndJournaled()
        {
            var vm = (MainPageViewModel)Open<MainPage>("mainPage").BindingContext;
            // The command sent is the opposite of the current state, so the test works whichever
            // state the shared fixture was left in.
            var armed = Device().IsArmed;
            // The owner is saved here so the finally block can restore it.
            var owner = session.Held(u => u.Owner);
            // With no owner, the server refuses the device's command and the app shows the error
            // toast checked below.
            lock (Server.Gate)
                session.Unit.Owner = null;
            try
            {
                var mark = Mark();
                vm.SetGuardCommand.Execute(armed ? "Off" : "On");
                // "02": not a device of this account.
                Assert.Equal("Toast: 02", WaitForLine(mark, "Toast: "));
                // The error journal key follows the direction asked: disarming logs
                // GuardOffErrorLogMessage, arming GuardOnErrorLogMessage.
                Assert.Equal(armed ? "GuardOffErrorLogMessage" : "GuardOnErrorLogMessage", LastEvent());
                // After an error, neither the stored armed flag nor the lock image has moved.
                Assert.Equal((armed, armed ? "Locked" : "Unlocked"), (Device().IsArmed, vm.ImageSource));
            }
            finally
            {
                // Restoring under the same lock leaves an owned device for the class's other
                // tests.
                lock (Server.Gate)
                    session.Unit.Owner = owner;
            }
        }

        [Fact]
        public void SimBalance()
        {
            var vm = (MainPageViewModel)Open<MainPage>("mainPage").BindingContext;
            lock (Server.Gate)
                session.Unit.Balance = "42.50 р.";

            var mark = Mark();
            vm.GetBalanceCommand.Execute(null);
            Assert.Equal("Toast: Remains 42.50 р.", WaitForLine(mark, "Toast: "));
            // The toasted text is also stored on the device row.
            Assert.Equal("Remains 42.50 р.", Device().SimBalance);
        }

        [Fact]
        public void ReadTheDevicesState()
        {
            lock (Server.Gate)
            {
                // All server changes happen in one hold of the lock, before the state page is
                // opened.
                session.Unit.IsArmed = true;
                // Number 3 with InputType true is the wired input 3, as Input(3, wired: true)
                // below shows. The server value 3 is read as Alarm.
                session.Unit.Inputs.Single(i => i.Number == 3 && i.InputType).IsOn = 3;
                // Server output 7 is labelled "Rele 1" on the page. Its value 1 shows as "IsOn"
                // and is stored as SensorIsOn.On.
                session.Unit.Outputs.Single(o => o.Number == 7).IsOn = 1;
                session.Unit.TempSensors.Single(t => t.Number == 1).ActualDegree = 22;
                session.Unit.NetworkSignalLevel = 60;
            }
            var page = Open<DeviceStatePage>("statePage");
            var grid = page.FindByName<Grid>("DeviceStateGrid");
            // The page is read only once the stored row holds the server's signal level of 60.
            WaitUntil(() => Device().NetworkSignalLevel == 60, "the state saved");

            Assert.Equal("Защищен", Cell(grid, "Охрана"));
            Assert.Equal("Alarm", Cell(grid, "Input 3"));
            Assert.Equal("IsOn", Cell(grid, "Rele 1"));
            Assert.Equal("22°", Cell(grid, "TermoSensor 1"));
            Assert.Equal("60%", Cell(grid, "NetworkSignal"));
            Assert.True(Device().IsArmed);
            // The same state is stored as the page shows it: 3 → Alarm, 1 → On, and 22 kept as
            // 22.0.
            Assert.Equal((SensorIsOn.Alarm, SensorIsOn.On, 22.0), (Input(3, wired: true).IsOn, Output(7).IsOn, Sensor(1).ActualDegree));
        }

        [Fact]
        public void ReceiveALiveAlarm()
        {
            var events = DataHelper.Instance.GetAllEvents().Count;
            // Posts a JSON alarm for the session's device to the server. SensorType 1 with Number
            // 2 names output 2, and the call blocks on Result.
            using (var http = new System.Net.Http.HttpClient())
                Assert.True(http.PostAsync(Server.Url + "/standin/alarm", new System.Net.Http.StringContent(
                    $"{{\"DeviceId\":{session.Unit.DeviceId},\"SensorType\":1,\"Number\":2,\"Message\":\"Pump\"}}")).Result.IsSuccessStatusCode);

            WaitUntil(() => DataHelper.Instance.GetAllEvents().Count > events, "the alarm's journal entry");
            var entry = DataHelper.Instance.GetAllEvents().Last();
            // The entry text joins "Output", the number and the message into "Output 2 Pump",
            // under the app's device id.
            Assert.Equal(("Output 2 Pump", Device().Id), (entry.EventText, entry.DeviceId));
            Assert.Equal(SensorIsOn.Alarm, Output(2).IsOn);
            // The alarm is stored on the device as Alarm and held by the server as 3, the same
            // pairing as in ReadTheDevicesState.
            Assert.Equal(3, session.Held(u => u.Outputs.Single(o => o.Number == 2).IsOn));
        }
    }

    public class ServerSensorTests : IClassFixture<LoggedIn>
    {
        readonly LoggedIn session;

        public ServerSensorTests(LoggedIn session) => this.session = session;

        /// <summary>Does the user's step and returns the toast the device's answer gives.</summary>
        static string Answered(Action step)
        {
            // Marking before the step keeps a toast logged earlier from ending the wait. The
            // "Toast: " prefix is then cut off.
            var mark = Mark();
            step();
            return WaitForLine(mark, "Toast: ").Substring("Toast: ".Length);
        }

        [Fact]
        public void SwitchARelay()
        {
            var areas = Open<CommandAreasPage>("areasOfControlPage");
            // The "Rele №2" tile in ExitGrid opens the page for server output 8, which Held reads.
            Tap(Tile(areas, "ExitGrid", "Rele №2"));
            WaitForPage<ExitPage>();
            var vm = Vm<ExitViewModel>();
            int Held() => session.Held(u => u.Outputs.Single(o => o.Number == 8).IsOn);

            Assert.Equal("Exit Rele 2: IsOn", Answered(() => vm.ExitOnCommand.Execute(null)));
            // Switching on sets the status text, the "Oval" image and the server value 1 together.
            Assert.Equal(("IsOn", "Oval", 1), (vm.CurrentStatus, vm.ImageSource, Held()));
            Assert.Equal(SensorIsOn.On, Output(8).IsOn);
            Assert.Equal("Exit Rele 2: IsOn", LastEvent());

            Assert.Equal("Exit Rele 2: IsOff", Answered(() => vm.ExitOffCommand.Execute(null)));
            // Switching off gives "IsOff", "OvalOff" and 0.
            Assert.Equal(("IsOff", "OvalOff", 0), (vm.CurrentStatus, vm.ImageSource, Held()));
            Assert.Equal(SensorIsOn.Off, Output(8).IsOn);

            Back<CommandAreasPage>();
            // The areas page's tile takes the new state once the user is back there.
            Assert.Equal("IsOff", Tile(areas, "ExitGrid", "Rele №2").TileImageLabelText);
        }

        [Fact]
        public void SwitchAWiredAndAWirelessInput()
        {
            int Held(int number, bool type) => session.Held(u => u.Inputs.Single(i => i.Number == number && i.InputType == type).IsOn);
            var main = Open<MainPage>("mainPage");
            Tap(Tile(main, "DeviceGrid", "WiredInput  2"));
            var page = WaitForPage<WiredInputPage>();
            var wired = Vm<WiredInputViewModel>();
            // The page's state label is the one Label styled with StatusLabelStyle. Single fails
            // if there are none or several.
            string StateShown() => Descendants(page).OfType<Label>().Single(l => l.Style == Styles.StatusLabelStyle).Text;

            // The argument "0" switches off and "1" switches on, matching the server values 0 and
            // 1 checked beside each answer.
            Assert.Equal("Input Input 2: IsOff", Answered(() => wired.OnOffCommand.Execute("0")));
            Assert.Equal(("IsOff", 0), (StateShown(), Held(2, true)));
            Assert.Equal(SensorIsOn.Off, Input(2, wired: true).IsOn);
            Assert.Equal("Input Input 2: IsOn", Answered(() => wired.OnOffCommand.Execute("1")));
            // The page shows "NormState" for an input that is on, while the toast says "IsOn".
            Assert.Equal(("NormState", 1), (StateShown(), Held(2, true)));
            Assert.Equal("Input Input 2: IsOn", LastEvent());
            // Input 2 switched off and input 1 on at once: each screen takes its own input's answer.
            var mark = Mark();
            // The off command is sent without waiting for its answer before the user leaves the
            // page.
            wired.OnOffCommand.Execute("0");
            Back<MainPage>();
            // After Back, Phone.Shown is the main page again, and its tile opens input 1.
            Tap(Tile((Page)Phone.Shown, "DeviceGrid", "WiredInput  1"));
            WaitForPage<WiredInputPage>();
            Vm<WiredInputViewModel>().OnOffCommand.Execute("1");
            // Two toasts mean both inputs' answers arrived; only then are the stored rows
            // compared.
            WaitUntil(() => LogSince(mark).Count(l => l.StartsWith("Toast: ")) == 2, "both answers");
            Assert.Equal((SensorIsOn.On, SensorIsOn.Off), (Input(1, wired: true).IsOn, Input(2, wired: true).IsOn));
            Back<MainPage>();

            Tap(Tile(Open<MainPage>("mainPage"), "DeviceGrid", "UnwiredInput 3"));
            WaitForPage<UnwiredInputPage>();
            var wireless = Vm<UnwiredInputViewModel>();
            // The wired input 3's stored state is kept here to show that the wireless answer
            // leaves it alone.
            var wired3 = Input(3, wired: true).IsOn;
            Assert.Equal("Input UnwiredInput 3: IsOff", Answered(() => wireless.OnOffCommand.Execute("0")));
            // The server's wireless input 3 is at 0 while its wired input 3 stays at 1.
            Assert.Equal(("IsOff", 0, 1), (wireless.CurrentStateName, Held(3, false), Held(3, true)));
            // Only the wireless input's row takes the answer.
            Assert.Equal((SensorIsOn.Off, wired3), (Input(3, wired: false).IsOn, Input(3, wired: true).IsOn));
            Back<MainPage>();
            // The main page's tile for the wireless input shows the new state after returning.
            Assert.Equal("IsOff", Tile((Page)Phone.Shown, "DeviceGrid", "UnwiredInput 3").TileImageLabelText);
        }

        [Fact]
        public void ReadATemperature()
        {
            lock (Server.Gate)
                session.Unit.TempSensors.Single(t => t.Number == 1).ActualDegree = 18.5;
            var vm = OpenSensor(1);
            // The reading shows on a sensor known to be on.
            Answered(() => vm.TurnOnOffCommand.Execute("1"));

            vm.GetTermCommand.Execute(null);
            // The reading is stored before the page shows it.
            WaitUntil(() => vm.CurrentTermo == "Now 18.5°", "the reading shown");
            // The stored reading is the server's 18.5.
            Assert.Equal(18.5, Sensor(1).ActualDegree);
            Back<TemperaturePage>();
            // The temperature list's tile shows the stored reading without the "Now" prefix.
            Assert.Equal("18.5°", Tile((Page)Phone.Shown, "Grid", "TermoSensor № 1").TileImageLabelText);
        }

        [Fact]
        public void SetATargetTemperature()
        {
            var vm = OpenSensor(2);

            // A negative target is accepted and sent unchanged.
            vm.SliderPosition = -3;
            Assert.Equal("TermoSensor TermoSensor 2: SelectedNewTemperature: -3", Answered(() => vm.SetTempBtnCommand.Execute(null)));
            // The server holds the target as -3, the slider's value.
            Assert.Equal(-3, session.Held(u => u.TempSensors.Single(t => t.Number == 2).SetDegree));
            Assert.Equal("TermoSensor TermoSensor 2: SelectedNewTemperature: -3", LastEvent());
            // The sensor's own row is marked approved, no other.
            Assert.Equal(new[] { 2 }, Core.Data.DataManager<obsaTec.Database.Models.TemperatureSensors>.Instance
                .GetEntries(t => t.IsAproved).Select(t => t.Number));

            Back<TemperaturePage>();
            // The stored row keeps -3 after the user leaves the sensor page.
            Assert.Equal(-3, Sensor(2).SetDegree);
        }

        [Fact]
        public void SwitchATemperatureSensor()
        {
            var vm = OpenSensor(1);

            Assert.Equal("TermoSensor TermoSensor 1: IsOff", Answered(() => vm.TurnOnOffCommand.Execute("0")));
            // Off replaces the reading with "SensorOff", clears IsOn and sets the server's value
            // to 0.
            Assert.Equal(("SensorOff", false, 0), (vm.CurrentTermo, vm.IsOn, session.Held(u => u.TempSensors.Single(t => t.Number == 1).IsOn)));
            Assert.Equal(SensorIsOn.Off, Sensor(1).IsOn);
            Assert.Equal("TermoSensor TermoSensor 1: IsOff", LastEvent());

            // Switching back on leaves sensor 1 on for the other tests that share the fixture.
            Assert.Equal("TermoSensor TermoSensor 1: IsOn", Answered(() => vm.TurnOnOffCommand.Execute("1")));
            Assert.Equal(SensorIsOn.On, Sensor(1).IsOn);
            Back<TemperaturePage>();
        }
    }
}
