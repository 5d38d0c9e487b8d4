// The start: plays the phone's part for obsaTec.App, as Android's activity and renderers would.
// It sets up Xamarin.Forms without a screen, registers the phone's services, points the app at the
// server named by OBSATEC_SERVER, starts the app, and then shows pages, alerts, action sheets,
// toasts and SMS as text. Alerts are answered with their accept button and action sheets with
// their cancel button, unless an answer was queued in Answers first.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Core;
using Core.Models;
using Core.Services;
using obsaTec;
using ObsaTecAPI = obsaTec.Models.ObsaTecAPI;
using SmsHelper = obsaTec.Services.SmsHelper;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public static class Phone
    {
        static readonly object gate = new object();
        static readonly HashSet<object> watched = new HashSet<object>();
        static LineLog log;
        static Page shown;
        static bool menuShown;

        /// <summary>Every line shown on standard output since the first start.</summary>
        public static IReadOnlyList<string> Log => log?.Lines ?? new List<string>();

        /// <summary>The user's next answers to alerts (the button's text) and action sheets.</summary>
        public static ConcurrentQueue<string> Answers { get; } = new ConcurrentQueue<string>();

        /// <summary>The phone's SIM cards.</summary>
        public static List<SimInfo> Sims { get; } = new List<SimInfo> { new SimInfo { Name = "SIM 1", PhoneNumber = "+79000000001", SubscriptionId = 1 } };

        public static App App { get; private set; }

        /// <summary>The page on the screen.</summary>
        public static Page Shown => shown;

        public static void Print(string line) => Console.WriteLine(line);

        /// <summary>Starts obsaTec.App as the phone's activity does, and shows its first page.</summary>
        public static App Start()
        {
            if (log == null)
            {
                log = new LineLog(Console.Out);
                Console.SetOut(log);
                var platform = new HeadlessPlatform();
                Device.PlatformServices = platform;
                Device.Info = new HeadlessDeviceInfo();
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
                DependencyService.RegisterSingleton<ISQLite>(new Core.Droid.SqlLite_droid());
                DependencyService.RegisterSingleton<ISmsService>(new SmsRadio());
                DependencyService.RegisterSingleton<IToastService>(new Toasts());
                MessagingCenter.Subscribe<Page, AlertArguments>(gate, Page.AlertSignalName, (page, args) => Answer(args));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(gate, Page.ActionSheetSignalName, (page, args) => Answer(args));
            }

            var server = Environment.GetEnvironmentVariable("OBSATEC_SERVER")?.TrimEnd('/');
            if (!string.IsNullOrEmpty(server))
            {
                // ObsaTecAPI keeps the address it is made with, and the app's socket loop makes it
                // as soon as the app starts: make it here, pointed at the server.
                BaseConfig.Instance = new BaseConfig { BaseUrl = server };
                _ = ObsaTecAPI.Instance;
                Config.WebSocketConn = "ws" + server.Substring(server.IndexOf(':')) + "/SocketHandler.ashx?token={0}";
            }

            lock (gate)
            {
                shown = null;
                watched.Clear();
                // The activity hands the app the screen's size.
                App.ScreenWidth = Device.Info.ScaledScreenSize.Width;
                App.ScreenHeight = Device.Info.ScaledScreenSize.Height;
                App = new App();
                if (!string.IsNullOrEmpty(server))
                    BaseConfig.Instance.BaseUrl = server;
                App.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(Application.MainPage)) Refresh(); };
                App.SendStart();
                Refresh();
            }
            return App;
        }

        /// <summary>An SMS from the device arrives.</summary>
        public static void ReceiveSms(string text)
        {
            Print("SMS from device: " + text);
            SmsHelper.Receive(text);
        }

        /// <summary>The phone's Back button; false when the app would close.</summary>
        public static bool Back()
        {
            var handled = App.MainPage.SendBackButtonPressed();
            if (!handled)
                Print("Back: the app closes");
            Refresh();
            return handled;
        }

        public static void Sleep()
        {
            Print("Sleep");
            App.SendSleep();
        }

        public static void Resume()
        {
            Print("Resume");
            App.SendResume();
            Refresh();
        }

        /// <summary>Stops what the app left running (its socket loop).</summary>
        public static void Stop()
        {
            App?.SocketHelper?.Close();
            while (Answers.TryDequeue(out _)) { }
        }

        static void Answer(AlertArguments args)
        {
            var answer = Answers.TryDequeue(out var queued) ? queued : args.Accept ?? args.Cancel;
            Print($"Alert: {args.Title} | {args.Message} | [{args.Accept}] [{args.Cancel}] -> {answer}");
            args.SetResult(answer != null && answer == args.Accept);
        }

        static void Answer(ActionSheetArguments args)
        {
            var answer = Answers.TryDequeue(out var queued) ? queued : args.Cancel;
            Print($"Action sheet: {args.Title} | {string.Join(", ", args.Buttons)} | [{args.Destruction}] [{args.Cancel}] -> {answer}");
            args.SetResult(answer);
        }

        /// <summary>
        /// Finds the page on the screen after any navigation, and sends Disappearing and Appearing
        /// as a renderer does.
        /// </summary>
        static void Refresh()
        {
            lock (gate)
            {
                var visible = Visible(App?.MainPage);
                if (visible == shown)
                    return;

                var old = shown;
                shown = visible;
                old?.SendDisappearing();
                if (visible == null)
                    return;
                Print($"Page: {visible.GetType().Name}" + (string.IsNullOrEmpty(visible.Title) ? "" : $" \"{visible.Title}\""));
                visible.SendAppearing();
            }
        }

        static Page Visible(Page page)
        {
            while (page != null)
            {
                page.IsPlatformEnabled = true;
                Watch(page);
                switch (page)
                {
                    case MasterDetailPage master:
                        master.Master.IsPlatformEnabled = true;
                        page = master.Detail;
                        break;
                    case NavigationPage navigation:
                        page = navigation.CurrentPage;
                        break;
                    default:
                        return page;
                }
            }
            return null;
        }

        static void Watch(Page page)
        {
            if (!watched.Add(page))
                return;
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) => Refresh();
                navigation.Popped += (sender, e) => Refresh();
                navigation.PoppedToRoot += (sender, e) => Refresh();
                navigation.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(NavigationPage.CurrentPage)) Refresh(); };
            }
            else if (page is MasterDetailPage master)
            {
                master.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(MasterDetailPage.Detail))
                        Refresh();
                    else if (e.PropertyName == nameof(MasterDetailPage.IsPresented) && master.IsPresented != menuShown)
                    {
                        menuShown = master.IsPresented;
                        Print(menuShown ? "Menu opened" : "Menu closed");
                    }
                };
            }
        }

        /// <summary>Standard output that also keeps each line it shows.</summary>
        class LineLog : TextWriter
        {
            readonly TextWriter inner;
            readonly StringBuilder line = new StringBuilder();
            readonly List<string> lines = new List<string>();

            public LineLog(TextWriter inner) => this.inner = inner;

            public override Encoding Encoding => inner.Encoding;

            public IReadOnlyList<string> Lines
            {
                get { lock (lines) return lines.ToList(); }
            }

            public override void Write(char value)
            {
                lock (lines)
                {
                    inner.Write(value);
                    if (value == '\n')
                    {
                        lines.Add(line.ToString().TrimEnd('\r'));
                        line.Clear();
                    }
                    else
                        line.Append(value);
                }
            }

            public override void Flush() => inner.Flush();
        }

        class HeadlessDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }
    }
}
