using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using obsaTec;
using obsaTec.ViewModels;
using obsaTec.Views;
using obsaTec.Views.Components;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the app through the start (PhoneHost.Phone) and acts as the user.
    /// </summary>
    static class AppDriver
    {
        /// <summary>The phone's app folder, where the app keeps its database.</summary>
        static readonly string folder = Directory.CreateTempSubdirectory("obsatec").FullName;

        /// <summary>
        /// The server's stand-in, on a free loopback port; the app's first start (and so
        /// ObsaTecAPI, which keeps its first address) already points at it.
        /// </summary>
        public static ServerStandIn.StandIn Server { get; } = ServerStandIn.StandIn.Start("http://127.0.0.1:0");

        static AppDriver()
        {
            Directory.SetCurrentDirectory(folder);
            Environment.SetEnvironmentVariable("OBSATEC_SERVER", Server.Url);
        }

        /// <summary>A fresh install: an empty database; the user refuses only the given permissions.</summary>
        public static App StartFresh(params Plugin.Permissions.Abstractions.Permission[] refused)
        {
            Phone.Stop();
            if (File.Exists("applicationDb.db3"))
            {
                using (var db = new SQLite.SQLiteConnection(Path.Combine(folder, "applicationDb.db3")))
                    foreach (var table in db.QueryScalars<string>("select name from sqlite_master where type = 'table' and name not like 'sqlite_%'"))
                        db.Execute($"delete from \"{table}\"");
            }
            Plugin.Permissions.CrossPermissions.Current.Refused.Clear();
            Plugin.Permissions.CrossPermissions.Current.Refused.UnionWith(refused);
            if (Phone.App != null)
                obsaTec.Models.ObsaTecAPI.Instance.AuthToken = null;
            App.IsDevicePasswordShow = false;
            return Restart();
        }

        /// <summary>The app is closed and started again, its data kept.</summary>
        public static App Restart()
        {
            Phone.Stop();
            return Phone.Start();
        }

        public static int Mark() => Phone.Log.Count;

        public static string[] LogSince(int mark) => Phone.Log.Skip(mark).ToArray();

        public static void WaitUntil(Func<bool> condition, string what, int seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Waited for " + what + "; the log ends with:\n" + string.Join("\n", Phone.Log.TakeLast(15)));
                Thread.Sleep(50);
            }
        }

        /// <summary>Waits until a page of type T is on the screen.</summary>
        public static T WaitForPage<T>(int seconds = 20) where T : Page
        {
            WaitUntil(() => Phone.Shown is T, typeof(T).Name, seconds);
            return (T)Phone.Shown;
        }

        /// <summary>The view model of the page on the screen.</summary>
        public static T Vm<T>() => (T)Phone.Shown.BindingContext;

        /// <summary>Waits for a line of the log, after mark, that contains the text.</summary>
        public static string WaitForLine(int mark, string text, int seconds = 20)
        {
            WaitUntil(() => LogSince(mark).Any(l => l.Contains(text)), "\"" + text + "\"", seconds);
            return LogSince(mark).First(l => l.Contains(text));
        }

        /// <summary>The element and all its logical descendants.</summary>
        public static IEnumerable<Element> Descendants(Element root) =>
            new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(Descendants));

        /// <summary>Taps an item of the side menu.</summary>
        public static void TapMenu(string itemName)
        {
            var menu = (MenuPage)((MasterDetailPage)Phone.App.MainPage).Master;
            App.Instance.OpenMenu();
            menu.FindByName<MenuSelectionView>(itemName).MenuItemTapped(null, EventArgs.Empty);
        }

        /// <summary>
        /// The first start, up to a device registered in SMS mode; the main page is shown.
        /// </summary>
        public static void RegisterDeviceBySms(string sim = "+79001112233", string balanceCode = "*100#")
        {
            StartFresh();
            WaitForPage<DeviceRegisterPage>();
            var vm = Vm<DeviceRegisterViewModel>();
            vm.DeviceName = "Dacha";
            vm.MainSIM = sim;
            vm.MainBalanceCode = balanceCode;
            vm.ProceedCommand.Execute(null);
            WaitForPage<MainPage>();
        }
    }
}
