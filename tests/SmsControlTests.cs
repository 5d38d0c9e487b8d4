/*
 * Drives the app in SMS mode through its pages and view models. Each test checks three things: the
 * command text a user step sends, how the device's reply SMS is read, and what ends up stored
 * through DataHelper and shown on screen. SmsDriver wraps the steps: Sent runs a step and returns
 * the single outgoing SMS body, Reply feeds a device SMS into the phone and returns any toast, and
 * small helpers open pages, find tiles and read stored rows. Every class except SmsReplyRulesTests
 * shares one Registered fixture, so its tests run against one registered device and whatever state
 * earlier tests left. SmsReplyRulesTests calls the incoming and outgoing text services directly,
 * with no UI.
 */
using System;
using System.Linq;
using Core.Data;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Services;
using obsaTec.Styles;
using obsaTec.ViewModels;
using obsaTec.Views;
using obsaTec.Views.Components;
using Xamarin.Forms;
using Xunit;
using static Tests.AppDriver;
using static Tests.SmsDriver;
using Phone = PhoneHost.Phone;

namespace Tests
{
    /// <summary>The user's steps in SMS mode, on a device registered by RegisterDeviceBySms.</summary>
    static class SmsDriver
    {
        /// <summary>Registers the device once for a test class.</summary>
        public class Registered
        {
            /// <summary>
            /// xUnit builds one instance per test class that declares
            /// IClassFixture&lt;Registered&gt;, so registration runs once, before that class's
            /// first test.
            /// </summary>
            public Registered() => RegisterDeviceBySms();
        }

        /// <summary>Does the user's step and returns the text of the one SMS it sends to the device.</summary>
        public static string Sent(Action step)
        {
            // The mark is taken before the step, so only log lines written during or after the
            // step are searched.
            var mark = Mark();
            step();
            var line = WaitForLine(mark, "SMS to ");
            // Checks both the destination number and the SIM slot before the body is trusted.
            Assert.StartsWith("SMS to +79001112233 via SIM 1: ", line);
            // Exactly one SMS may go out per step. A step that sends two messages, or resends,
            // fails here rather than passing on the first one.
            Assert.Single(LogSince(mark), l => l.StartsWith("SMS to "));
            // Strips the fixed prefix, so arming returns just "O1".
            return line.Substring("SMS to +79001112233 via SIM 1: ".Length);
        }

        /// <summary>The device's reply arrives; returns the toast it gives.</summary>
        public static string Reply(string sms)
        {
            var mark = Mark();
            Phone.ReceiveSms(sms);
            // The log is read straight after ReceiveSms returns, with no wait. Only the first
            // toast counts, and null means the reply produced none, which SimBalance relies on.
            return LogSince(mark).FirstOrDefault(l => l.StartsWith("Toast: "))?.Substring("Toast: ".Length);
        }

        /// <summary>Opens a side menu item's page, made anew.</summary>
        public static T Open<T>(string menuItem) where T : Page
        {
            // The shown page is captured first, so an already shown page of the same type cannot
            // satisfy the wait; a fresh instance must appear.
            var old = Phone.Shown;
            TapMenu(menuItem);
            // Also waits for the side menu to close. The type name is passed to WaitUntil as its
            // label.
            WaitUntil(() => Phone.Shown is T && Phone.Shown != old && !((MasterDetailPage)Phone.App.MainPage).IsPresented, typeof(T).Name);
            return (T)Phone.Shown;
        }

        /// <summary>
        /// Only direct children of the named grid that are TileView count; other views are skipped.
        /// </summary>
        public static TileView[] Tiles(Page page, string grid) => page.FindByName<Grid>(grid).Children.OfType<TileView>().ToArray();

        /// <summary>
        /// Single throws when no tile, or more than one, carries that type label.
        /// </summary>
        public static TileView Tile(Page page, string grid, string type) => Tiles(page, grid).Single(t => t.TypeLabelText == type);

        /// <summary>The user taps the tile.</summary>
        public static void Tap(TileView tile)
        {
            // A tap is simulated by firing the first TapGestureRecognizer on the tile's content
            // view. First throws if the content has none.
            var content = (View)tile.Content;
            content.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(content);
        }

        public static void Back<T>() where T : Page
        {
            // After Back, waits until a page of type T is shown.
            Phone.Back();
            WaitForPage<T>();
        }

        /// <summary>
        /// Tests compare this with the event a reply should have journaled, so it must be read
        /// after the reply has been handled.
        /// </summary>
        public static string LastEvent() => DataHelper.Instance.GetAllEvents().Last().EventText;

        public static Devices Device() => DataHelper.Instance.GetMainDevice();

        /// <summary>
        /// Outputs of the main device, picked by number. Single fails on a missing or duplicated
        /// number.
        /// </summary>
        public static OutputState Output(int number) => DataHelper.Instance.GetOutputsState(Device().Id).Single(o => o.Number == number);

        /// <summary>
        /// InputType true marks a wired input and false a wireless one, so the same number can
        /// exist once of each kind.
        /// </summary>
        public static InputState Input(int number, bool wired) => DataHelper.Instance.GetInputState((long)Device().Id).Single(i => i.Number == number && i.InputType == wired);

        public static SensorState Sensor(int number) => DataHelper.Instance.GetTempSensorsState(Device().Id).Single(s => s.Number == number);

        /// <summary>Opens the temperature sensor's page from the temperature page.</summary>
        public static TermoSensorViewModel OpenSensor(int number)
        {
            // The temperature page is opened anew, then the tile labelled with the sensor number
            // is tapped.
            Tap(Tile(Open<TemperaturePage>("temperaturePage"), "Grid", "TermoSensor № " + number));
            WaitForPage<TermoSensorPage>();
            return Vm<TermoSensorViewModel>();
        }

        /// <summary>The text in column 1 of the grid row whose column 0 reads name.</summary>
        public static string Cell(Grid grid, string name)
        {
            // A cell's text is a Label's Text or an ExtendedImageLabel's ImageLabelText; any other
            // view yields null.
            string Text(View v) => (v as Label)?.Text ?? (v as ExtendedImageLabel)?.ImageLabelText;
            // The row is taken from the first column-0 child whose text equals name, so a
            // duplicate name resolves to the upper row in child order.
            var row = Grid.GetRow(grid.Children.First(c => Grid.GetColumn(c) == 0 && Text(c) == name));
            // Views without text in column 1 are ignored, but exactly one text-bearing view must
            // remain in that row.
            return grid.Children.Where(c => Grid.GetRow(c) == row && Grid.GetColumn(c) == 1).Select(Text).Single(t => t != null);
        }
    }

    /// <summary>
    /// Main-page behaviour: back handling with the menu, arming, SIM balance and choosing which
    /// tiles the main page shows.
    /// </summary>
    public class SmsMainPageTests : IClassFixture<Registered>
    {
        [Fact]
        public void BackWithTheMenuShownLeavesTheNextBackToShowTheToast()
        {
            // The same check is repeated for every side-menu page.
            var shell = (MasterDetailPage)Phone.App.MainPage;
            foreach (var item in new[] { "mainPage", "temperaturePage", "settingsPage", "chooseDevicePage", "historyPage", "statePage" })
            {
                TapMenu(item);
                // The menu closes after a menu tap; the test waits for that before reopening it.
                WaitUntil(() => !shell.IsPresented, item);
                shell.IsPresented = true;
                // With the menu open, Back must be handled (true) by closing it.
                Assert.True(Phone.Back());
                shell.IsPresented = false;
                var mark = Mark();
                // That first Back must not use up the double-back sequence, so the next Back, with
                // the menu closed, still shows the back toast.
                Assert.True(Phone.Back(), item);
                Assert.Contains("Toast: MenuToast BackToast", LogSince(mark));
            }
        }

        [Fact]
        public void ArmAndDisarm()
        {
            var page = Open<MainPage>("mainPage");
            var vm = (MainPageViewModel)page.BindingContext;
            // The BoxView behind a mode button lives in the same parent Grid; its colour marks
            // which mode is active.
            BoxView Box(string button) => ((Grid)page.FindByName<View>(button).Parent).Children.OfType<BoxView>().Single();

            // Arming sends "O1". The button stays disabled until the reply arrives.
            Assert.Equal("O1", Sent(() => vm.SetGuardCommand.Execute("On")));
            Assert.False(vm.IsSetGuardEnabled);
            // Only the confirming reply changes the image, the colours, the stored IsArmed flag
            // and the journal.
            Reply("Охрана ВКЛ");
            Assert.Equal("Locked", vm.ImageSource);
            Assert.Equal(Colors.MainOrange, Box("guardButton").BackgroundColor);
            Assert.Equal(Color.Transparent, Box("unguardButton").BackgroundColor);
            Assert.True(vm.IsSetGuardEnabled);
            Assert.True(Device().IsArmed);
            Assert.Equal("GuardOnLogMessage", LastEvent());
            // Saving the state keeps each input's own settings.
            Assert.All(DataManager<Inputs>.Instance.GetAllEntries(), i => Assert.Equal((10, "00000000"), (i.PhotosAmountSd, i.PhonesVoiceCall)));

            // Disarming sends "O0" and mirrors the arming checks, with the colours swapped.
            Assert.Equal("O0", Sent(() => vm.SetGuardCommand.Execute("Off")));
            Reply("Охрана ВЫКЛ");
            Assert.Equal("Unlocked", vm.ImageSource);
            Assert.Equal(Color.Transparent, Box("guardButton").BackgroundColor);
            Assert.Equal(Colors.MainOrange, Box("unguardButton").BackgroundColor);
            Assert.False(Device().IsArmed);
            Assert.Equal("GuardOffLogMessage", LastEvent());
        }

        [Fact]
        public void ArmingWithNoSimInThePhoneAlertsAndLeavesTheButtonOn()
        {
            var vm = (MainPageViewModel)Open<MainPage>("mainPage").BindingContext;
            // The SIM list is copied before it is cleared, and the finally block restores it, so
            // later tests in the class still have a SIM even when an assert fails.
            var sims = Phone.Sims.ToList();
            Phone.Sims.Clear();
            try
            {
                var mark = Mark();
                vm.SetGuardCommand.Execute("On");
                Assert.Contains("Отсутствует SIM-карта", WaitForLine(mark, "Alert: "));
                // Nothing was sent, so the button is not left disabled waiting for a reply.
                Assert.True(vm.IsSetGuardEnabled);
            }
            finally
            {
                Phone.Sims.AddRange(sims);
            }
        }

        [Fact]
        public void AnArmReplyThatIsNoConfirmationIsJournaledAsAFailure()
        {
            var vm = (MainPageViewModel)Open<MainPage>("mainPage").BindingContext;
            // Reads the current arming first, because earlier tests in the class may have left the
            // device armed or not.
            var armed = Device().IsArmed;

            // Sends the opposite command and answers with the unchanged state. For example, when
            // armed the test sends "Off" and replies "Охрана ВКЛ", which journals
            // GuardOffErrorLogMessage and leaves the device armed.
            Sent(() => vm.SetGuardCommand.Execute(armed ? "Off" : "On"));
            Reply(armed ? "Охрана ВКЛ" : "Охрана ВЫКЛ");
            Assert.Equal(armed ? "GuardOffErrorLogMessage" : "GuardOnErrorLogMessage", LastEvent());
            Assert.Equal(armed, Device().IsArmed);
            Assert.True(vm.IsSetGuardEnabled);
            // The wait ended: a later confirmation changes nothing.
            Reply(armed ? "Охрана ВЫКЛ" : "Охрана ВКЛ");
            Assert.Equal(armed, Device().IsArmed);
        }

        [Fact]
        public void SimBalance()
        {
            var vm = (MainPageViewModel)Open<MainPage>("mainPage").BindingContext;

            // The balance request text is "B*100#". The reply becomes the toast and the stored
            // balance, prefixed with "Remains ".
            Assert.Equal("B*100#", Sent(() => vm.GetBalanceCommand.Execute(null)));
            Assert.Equal("Remains Баланс 150.20 р.", Reply("Баланс 150.20 р."));
            Assert.Equal("Remains Баланс 150.20 р.", Device().SimBalance);
            // Only the next SMS is the balance.
            Assert.Null(Reply("Баланс 99.00 р."));
            // The second balance SMS gave no toast and did not overwrite the stored value.
            Assert.Equal("Remains Баланс 150.20 р.", Device().SimBalance);
        }

        [Fact]
        public void ChooseWhatTheMainPageShows()
        {
            var main = Open<MainPage>("mainPage");
            // Exit 1 is on the main page at the start, as set up by registration.
            Assert.Contains(Tiles(main, "DeviceGrid"), t => t.TypeLabelText == "Exit 1");

            ((IButtonController)main.toolbar.Children.OfType<Button>().Single(b => b.Text == "Show")).SendClicked();
            // The toolbar's Show button opens the list of items that can be shown on the main
            // page.
            var items = WaitForPage<ItemsPage>();
            var vm = Vm<ItemsViewModel>();
            var exit1 = vm.Items.Single(i => i.Variant == "Exit №1");
            var list = items.FindByName<ListView>("ItemsListView");
            // Selecting a row flips its IsPresentOnMain flag. Exit 1 started on the main page, so
            // it is now off.
            list.SelectedItem = exit1;
            Assert.False(exit1.IsPresentOnMain);
            // The row shows the box ticked or not.
            string Boxes(string variant) => string.Join(" ", ((Grid)((ViewCell)list.TemplatedItems[vm.Items.FindIndex(i => i.Variant == variant)]).View)
                .Children.OfType<Image>().Where(b => b.IsVisible).Select(b => ((FileImageSource)b.Source).File));
            // Only the visible image of each row counts: Exit 1 shows an unticked box and Exit 2 a
            // ticked one.
            Assert.Equal(("CheckboxOFFBlack.png", "CheckboxONBlack.png"), (Boxes("Exit №1"), Boxes("Exit №2")));
            // The stored flag does not change while the list page is open.
            Assert.True(Output(1).IsMain);

            Back<MainPage>();
            // Leaving the page saves the choice, and the main grid drops the tile.
            Assert.False(Output(1).IsMain);
            Assert.DoesNotContain(Tiles(main, "DeviceGrid"), t => t.TypeLabelText == "Exit 1");

            // The tile still on the main page opens the exit page for output 2.
            Tap(Tiles(main, "DeviceGrid").Single(t => t.TypeLabelText == "Exit 2"));
            WaitForPage<ExitPage>();
            Assert.Equal(2, Vm<ExitViewModel>().State.Number);
            Back<MainPage>();
        }
    }

    public class SmsOutputTests : IClassFixture<Registered>
    {
        [Fact]
        public void SwitchARelay()
        {
            // Output control from the areas-of-control page: on, off, timed on, renaming, and the
            // command texts.
            var areas = Open<CommandAreasPage>("areasOfControlPage");
            Tap(Tile(areas, "ExitGrid", "Rele №2"));
            WaitForPage<ExitPage>();
            var vm = Vm<ExitViewModel>();

            // Rele №2 is sent as "V4". With device type 1 the relays map to 3 and 4, yet the state
            // is stored as output 8 below.
            Assert.Equal("V4=1", Sent(() => vm.ExitOnCommand.Execute(null)));
            // The reply "V4=1: OK" is turned into the toast and then journaled with the same text.
            Assert.Equal("Exit Rele 2: IsOn", Reply("V4=1: OK"));
            Assert.Equal(("IsOn", "Oval"), (vm.CurrentStatus, vm.ImageSource));
            Assert.Equal(SensorIsOn.On, Output(8).IsOn);
            Assert.Equal("Exit Rele 2: IsOn", LastEvent());

            Assert.Equal("V4=0", Sent(() => vm.ExitOffCommand.Execute(null)));
            Assert.Equal("Exit Rele 2: IsOff", Reply("V4=0: OK"));
            Assert.Equal(("IsOff", "OvalOff"), (vm.CurrentStatus, vm.ImageSource));
            Assert.Equal(SensorIsOn.Off, Output(8).IsOn);
            Assert.Equal("Exit Rele 2: IsOff", LastEvent());

            Back<CommandAreasPage>();
            // The tile on the areas page shows the state left by the last reply.
            Assert.Equal("IsOff", Tile(areas, "ExitGrid", "Rele №2").TileImageLabelText);
        }

        [Fact]
        public void SwitchAnOutputOnForATime()
        {
            var areas = Open<CommandAreasPage>("areasOfControlPage");
            Tap(Tile(areas, "ExitGrid", "Exit №1"));
            WaitForPage<ExitPage>();
            var vm = Vm<ExitViewModel>();

            // The span goes out in whole seconds: 90 seconds becomes "V1=T90".
            vm.ExitTime = TimeSpan.FromSeconds(90);
            Assert.Equal("V1=T90", Sent(() => vm.ExitOnTimeCommand.Execute(null)));
            Assert.Equal("Exit Exit 1: IsOn", Reply("V1=T90: OK"));
            Assert.Equal(SensorIsOn.On, Output(1).IsOn);
            Back<CommandAreasPage>();
        }

        [Fact]
        public void RenameAnOutputAndShowItOnTheMainPage()
        {
            var areas = Open<CommandAreasPage>("areasOfControlPage");
            Tap(Tile(areas, "ExitGrid", "Exit №2"));
            WaitForPage<ExitPage>();
            var vm = Vm<ExitViewModel>();
            // Name changes are made on the view model and are stored only when the test goes back.
            vm.Name = "Pump";
            vm.OnStateName = "Runs";
            vm.OffStateName = "";
            vm.IsShownOnMain = false;
            Back<CommandAreasPage>();

            var stored = Output(2);
            // The empty off-state name is stored as the default "IsOff", and switching off display
            // on the main page clears IsMain.
            Assert.Equal(("Pump", "Runs", "IsOff", false), (stored.Name, stored.OnStateName, stored.OffStateName, stored.IsMain));
            Assert.Equal("Pump", Tile(areas, "ExitGrid", "Exit №2").NameLabelText);
            // A freshly opened main page no longer has the Exit 2 tile.
            Assert.DoesNotContain(Tiles(Open<MainPage>("mainPage"), "DeviceGrid"), t => t.TypeLabelText == "Exit 2");

            Tap(Tile(Open<CommandAreasPage>("areasOfControlPage"), "ExitGrid", "Exit №2"));
            WaitForPage<ExitPage>();
            // Turning display on the main page back on brings the tile back, under the new name.
            Vm<ExitViewModel>().IsShownOnMain = true;
            Back<CommandAreasPage>();
            Assert.Equal("Pump", Tiles(Open<MainPage>("mainPage"), "DeviceGrid").Single(t => t.TypeLabelText == "Exit 2").NameLabelText);
        }

        [Fact]
        public void OutputCommandTexts()
        {
            var command = SMSTextService.Instance.Outcoming;
            // The time is used only when switching on, so off with 30 still gives "V1=0".
            Assert.Equal(("V1=1", "V1=T30", "V1=0"), (command.ExitAction(1, true), command.ExitAction(1, true, 30), command.ExitAction(1, false, 30)));
            // A device of type 1 takes the relays as outputs 3 and 4; others keep 7 and 8.
            Assert.Equal(("V3=1", "V4=0"), (command.ExitAction(7, true), command.ExitAction(8, false)));
            var device = Device();
            // The device type is changed in storage and restored in finally, because the
            // registered device is shared by the class's tests.
            device.DeviceType = 2;
            DataHelper.Instance.EditDevice(device);
            try
            {
                Assert.Equal(("V7=1", "V8=0"), (command.ExitAction(7, true), command.ExitAction(8, false)));
            }
            finally
            {
                device.DeviceType = 1;
                DataHelper.Instance.EditDevice(device);
            }
        }
    }

    public class SmsInputTests : IClassFixture<Registered>
    {
        [Fact]
        public void SwitchAWiredInput()
        {
            var zone = Open<ControlZonePage>("controlZonePage");
            Tap(Tile(zone, "Grid", "WiredInput № 2"));
            WaitForPage<WiredInputPage>();
            var vm = Vm<WiredInputViewModel>();

            // Wired inputs use E, then the input number, then 1 or 0: "E21" switches input 2 on.
            Assert.Equal("E21", Sent(() => vm.OnOffCommand.Execute("1")));
            Assert.Equal("Input Input 2: IsOn", Reply("E21: OK"));
            // An input that is on shows the NormState name and the Oval image.
            Assert.Equal(("NormState", "Oval"), (vm.CurrentStateName, ((FileImageSource)vm.ImageSource).File));
            Assert.Equal(SensorIsOn.On, Input(2, wired: true).IsOn);
            Assert.Equal("Input Input 2: IsOn", LastEvent());

            Assert.Equal("E20", Sent(() => vm.OnOffCommand.Execute("0")));
            Assert.Equal("Input Input 2: IsOff", Reply("E20: OK"));
            Assert.Equal(("IsOff", "OvalOff"), (vm.CurrentStateName, ((FileImageSource)vm.ImageSource).File));
            Assert.Equal(SensorIsOn.Off, Input(2, wired: true).IsOn);
            Assert.Equal("Input Input 2: IsOff", LastEvent());

            Back<ControlZonePage>();
            Assert.Equal("IsOff", Tile(zone, "Grid", "WiredInput № 2").TileImageLabelText);
        }

        [Fact]
        public void SwitchAWirelessInput()
        {
            var zone = Open<ControlZonePage>("controlZonePage");
            Tap(Tile(zone, "Grid", "UnwiredInput № 3"));
            WaitForPage<UnwiredInputPage>();
            var vm = Vm<UnwiredInputViewModel>();

            // Wireless inputs use the ER prefix: "ER31" switches wireless input 3 on.
            Assert.Equal("ER31", Sent(() => vm.OnOffCommand.Execute("1")));
            Assert.Equal("Input UnwiredInput 3: IsOn", Reply("ER31: OK"));
            Assert.Equal(("NormState", "Oval"), (vm.CurrentStateName, vm.ImageSource));
            Assert.Equal(SensorIsOn.On, Input(3, wired: false).IsOn);

            Assert.Equal("ER30", Sent(() => vm.OnOffCommand.Execute("0")));
            Assert.Equal("Input UnwiredInput 3: IsOff", Reply("ER30: OK"));
            Assert.Equal(SensorIsOn.Off, Input(3, wired: false).IsOn);
            // The wired input with the same number is untouched and stays in CheckState.
            Assert.Equal(SensorIsOn.CheckState, Input(3, wired: true).IsOn);
            Assert.Equal("Input UnwiredInput 3: IsOff", LastEvent());
            Back<ControlZonePage>();
        }
    }

    public class SmsTemperatureTests : IClassFixture<Registered>
    {
        [Fact]
        public void ReadTheTemperatures()
        {
            var vm = OpenSensor(1);

            // "T?" asks for every sensor. The reply holds one line per sensor, and sensor 2's ВЫКЛ
            // marks it off.
            Assert.Equal("T?", Sent(() => vm.GetTermCommand.Execute(null)));
            Reply("T1:21\nT2:ВЫКЛ");
            Assert.Equal("Now 21°", vm.CurrentTermo);
            Assert.Equal((SensorIsOn.On, 21.0), (Sensor(1).IsOn, Sensor(1).ActualDegree));
            Assert.Equal(SensorIsOn.Off, Sensor(2).IsOn);

            Back<TemperaturePage>();
            // After going back, the shown page is the temperature page, and its tile carries the
            // read degree.
            Assert.Equal("21°", Tile((Page)Phone.Shown, "Grid", "TermoSensor № 1").TileImageLabelText);
        }

        [Fact]
        public void SetASensorsTargetTemperature()
        {
            var vm = OpenSensor(2);

            // One step down and three steps up give the 25° target checked next.
            vm.ChangeTempCommand.Execute("-");
            foreach (var _ in Enumerable.Range(0, 3))
                vm.ChangeTempCommand.Execute("+");
            Assert.Equal("25°", vm.SetDegreeLbl);
            // A positive target is sent with an explicit plus sign: "T2=+25".
            Assert.Equal("T2=+25", Sent(() => vm.SetTempBtnCommand.Execute(null)));
            Assert.Equal("TermoSensor TermoSensor 2: SelectedNewTemperature: 25", Reply("T2=+25: OK"));
            Assert.Equal("TermoSensor TermoSensor 2: SelectedNewTemperature: 25", LastEvent());

            Back<TemperaturePage>();
            // The target is stored once the reply confirms it.
            Assert.Equal(25, Sensor(2).SetDegree);
        }

        [Fact]
        public void SwitchATemperatureSensor()
        {
            var vm = OpenSensor(1);

            // "P10" switches sensor 1 off; P is followed by the sensor number and then 1 or 0.
            Assert.Equal("P10", Sent(() => vm.TurnOnOffCommand.Execute("0")));
            Assert.Equal("TermoSensor TermoSensor 1: IsOff", Reply("Датчик 1 выкл"));
            Assert.Equal(("SensorOff", false), (vm.CurrentTermo, vm.IsOn));
            Assert.Equal(SensorIsOn.Off, Sensor(1).IsOn);
            Assert.Equal("TermoSensor TermoSensor 1: IsOff", LastEvent());

            Assert.Equal("P11", Sent(() => vm.TurnOnOffCommand.Execute("1")));
            Assert.Equal("TermoSensor TermoSensor 1: IsOn", Reply("Датчик 1 вкл"));
            Assert.Equal(SensorIsOn.On, Sensor(1).IsOn);

            // A sensor the device reports faulty is refused.
            Sent(() => vm.GetTermCommand.Execute(null));
            // "T1:?" marks sensor 1 as faulty, so the next switch-on is refused locally.
            Reply("T1:?\nT2:ВЫКЛ");
            var mark = Mark();
            vm.TurnOnOffCommand.Execute("1");
            Assert.Contains("Alert: AlertError | SensorCorrupted", WaitForLine(mark, "Alert: "));
            // The refusal comes with an alert, and no SMS goes out.
            Assert.DoesNotContain(LogSince(mark), l => l.StartsWith("SMS to "));
            Back<TemperaturePage>();
        }
    }

    public class SmsDeviceStateTests : IClassFixture<Registered>
    {
        [Fact]
        public void ReadTheDevicesState()
        {
            var page = Open<DeviceStatePage>("statePage");
            var vm = (DeviceStateViewModel)page.BindingContext;

            // "S" asks for the whole state. The multi-line reply updates arming, inputs, outputs,
            // sensors, power and signal at once.
            Assert.Equal("S", Sent(() => vm.GetInfoCommand.Execute(null)));
            Reply("Охрана ВКЛ\nВХ-10201-010001\nВых1: ВКЛ\nВых2: ВЫКЛ\nРеле1=ВКЛ\nРеле2=ВЫКЛ\nT1=22\nT2=OFF\nПит ОК\nGSM=85%");

            var device = Device();
            // "Пит ОК" gives power state 1 and "GSM=85%" gives signal level 85.
            Assert.Equal((true, 1, 85), (device.IsArmed, device.PowerStateOn, device.NetworkSignalLevel));
            var inputs = DataHelper.Instance.GetInputState((long)device.Id);
            // Ten inputs come from the reply: four wired, joined first, then six wireless.
            Assert.Equal(10, inputs.Count);
            Assert.Equal("On Off Alarm Off / Off On Off Off Off On", string.Join(" ", inputs.Where(i => i.InputType).Select(i => i.IsOn))
                + " / " + string.Join(" ", inputs.Where(i => !i.InputType).Select(i => i.IsOn)));
            // Outputs 1 and 2 come from the Вых lines and 7 and 8 from the Реле lines.
            Assert.Equal("On Off On Off", string.Join(" ", new[] { 1, 2, 7, 8 }.Select(n => Output(n).IsOn)));
            Assert.Equal((SensorIsOn.On, 22.0, SensorIsOn.Off), (Sensor(1).IsOn, Sensor(1).ActualDegree, Sensor(2).IsOn));

            // The state page shows the same values in a two-column grid, read back by row name.
            var grid = page.FindByName<Grid>("DeviceStateGrid");
            Assert.Equal("Защищен", Cell(grid, "Охрана"));
            Assert.Equal("Alarm", Cell(grid, "Input 3"));
            Assert.Equal("IsOn", Cell(grid, "Rele 1"));
            Assert.Equal("22°", Cell(grid, "TermoSensor 1"));
            Assert.Equal("Online", Cell(grid, "От сети"));
            Assert.Equal("85%", Cell(grid, "NetworkSignal"));
        }
    }

    /// <summary>The rules by which the device's replies are read, and command texts.</summary>
    public class SmsReplyRulesTests
    {
        /// <summary>
        /// Reads replies through the shared text service instance, with no device or UI involved.
        /// </summary>
        static IncomingMessageService Incoming => SMSTextService.Instance.Incoming;

        [Fact]
        public void StateReplyIsReadLineByLine()
        {
            // Lines may end in "\r\n" or "\n". "T3=?" marks sensor 3 corrupted, and "TR1=20" adds
            // no sensor entry, so exactly three sensors result.
            var state = Incoming.ParseObjectState("Охрана ВКЛ\r\nВХ-102-1\nВых3: ВКЛ\nВых4: ВЫКЛ\nРеле1=ON\nРеле2=OFF\nT1=-5\nT2=OFF\nT3=?\nTR1=20\nПит ВЫКЛ\nВскрытие\nGSM=40%");
            Assert.True(state.IsArmed);
            Assert.Equal(new[] { "1 True On", "2 True Off", "3 True Alarm", "1 False On" }, state.InputsStates.Select(i => $"{i.Number} {i.InputType} {i.IsOn}"));
            // Вых3 and Вых4 map to outputs 3 and 4, and Реле1 and Реле2 to outputs 7 and 8.
            Assert.Equal(new[] { "3 On", "4 Off", "7 On", "8 Off" }, state.OutputsStates.Select(o => $"{o.Number} {o.IsOn}"));
            Assert.Equal(new[] { "1 On -5 False", "2 Off 0 False", "3 Off 0 True" }, state.SensorStates.Select(s => $"{s.Number} {s.IsOn} {s.ActualDegree} {s.IsCorrupted}"));
            // "Пит ВЫКЛ" gives power state 2, and "GSM=40%" gives signal level 40.
            Assert.Equal((2, 40), (state.PowerStateOn, state.NetworkSignalLevel));

            // Arming is read from the first line only; power is ОК (mains), ВЫКЛ, or else battery.
            Assert.False(Incoming.ParseObjectState("GSM=40%\nОхрана ВКЛ").IsArmed);
            // "Пит ОК" gives 1, and any other power text, such as "Пит ПАДЕН.", gives 3.
            Assert.Equal((1, 3), (Incoming.ParseObjectState("Пит ОК").PowerStateOn, Incoming.ParseObjectState("Пит ПАДЕН.").PowerStateOn));
        }

        [Fact]
        public void SwitchRepliesAreReadBeforeTheColon()
        {
            // Only the part before the colon is read, and the timed form "T30" also counts as on.
            Assert.Equal(new[] { SensorIsOn.Off, SensorIsOn.On, SensorIsOn.On },
                new[] { "V1=0: OK", "V1=1: OK", "V1=T30: OK" }.Select(r => Incoming.ExitActionResult(r).IsOn));
            // A reply without the colon part is rejected with an ArgumentException or a subclass.
            Assert.ThrowsAny<ArgumentException>(() => Incoming.ExitActionResult("V1=1"));

            // Wired (E) and wireless (ER) replies give the number and state; the wireless ones
            // carry InputType false.
            Assert.Equal(new[] { "2 On", "2 Off", "3 On False", "3 Off False" },
                new[] { "E21: OK", "E20: OK", "ER31: OK", "ER30: OK" }.Select(r => Incoming.OnOffInput(r))
                    .Select(i => $"{i.Number} {i.IsOn}" + (i.Number == 3 ? $" {i.InputType}" : "")));
        }

        [Fact]
        public void TemperatureRepliesGiveEachSensor()
        {
            // Each "Tn:" line gives one sensor: a number means on, ВЫКЛ means off, and "?" means
            // corrupted, with degree 0 in both of the latter cases.
            Assert.Equal(new[] { "1 On 21 False", "2 Off 0 False", "3 Off 0 True" },
                Incoming.GetCurrentTemperature("T1:21\nT2:ВЫКЛ\nT3:?").Select(s => $"{s.Number} {s.IsOn} {s.ActualDegree} {s.IsCorrupted}"));
            // Reading stops at the first line that does not fit.
            Assert.Equal(new[] { 1 }, Incoming.GetCurrentTemperature("T1:21\nT2:warm\nT3:22").Select(s => s.Number));
            // A header line first means no sensor is read at all.
            Assert.Empty(Incoming.GetCurrentTemperature("Температура:\nT1:21"));

            // A target keeps its sign.
            Assert.Equal(new[] { "2 24", "1 -5" }, new[] { "T2=+24: OK", "T1=-5: OK" }.Select(r => Incoming.GetSensorState(r)).Select(s => $"{s.Number} {s.SetDegree}"));

            // Sensor on/off replies are read from the number and the word that follows it.
            Assert.Equal(new[] { "2 On", "2 Off" }, new[] { "Датчик 2 вкл", "Датчик 2 выкл" }.Select(r => Incoming.OnOffSensor(r)).Select(s => $"{s.Number} {s.IsOn}"));

            var command = SMSTextService.Instance.Outcoming;
            // Positive targets get a plus sign, negative ones keep their minus, and zero goes out
            // unsigned as "T1=0".
            Assert.Equal(("T1=+5", "T2=-5", "T1=0"), (command.TemperatureActions(1, 5), command.TemperatureActions(2, -5), command.TemperatureActions(1, 0)));
        }
    }
}
