/*
 * Lists a device's output states as tiles and opens the exit page for a tapped tile; Init must run
 * first, because Sensors is filled only there, from local storage. Each back press toggles the app
 * menu. When the menu ends up hidden, the first press only shows a toast, and a second press
 * within three seconds falls through to the default back handling.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using obsaTec.Database;
using obsaTec.Models;
using obsaTec.Services;
using obsaTec.Views.Components;
using Core;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace obsaTec.ViewModels
{
    public class CommandAreasViewModel : CoreViewModel
    {
        public ObservableCollection<OutputState> Sensors;

        private long _deviceId;
        int backPressedTimes = 0;
        public CommandAreasViewModel()
        {
        }

        /// <summary>
        /// Without an argument, device 1 is loaded.
        /// </summary>
        public void Init(int deviceId = 1)
        {
            _deviceId = deviceId;
            Sensors = new ObservableCollection<OutputState>(DataHelper.Instance.GetOutputsState(_deviceId));
        }

        public bool DevicePlatform => App.PlatformIsAndroid;

        /// <summary>
        /// Обработчик кликов по дочерним заголовкам
        /// </summary>
        /// <param name="sender">Дочерний заголовок</param>
        /// <param name="e">Аргументы события</param>
        public async void TileTapAsync(object sender, EventArgs e)
        {
            // The tile's Key holds the output Id as text. If no state has that Id, sensor is null
            // and is still passed to the exit page.
            var numberOfSensor = Convert.ToInt32(((TileView) sender).Key);
            var sensor = Sensors.FirstOrDefault(obj => obj.Id == numberOfSensor);
            var tapped = (TileView) sender;
            // The tile is disabled here and is not re-enabled in this method.
            tapped.IsEnabled = false;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the border is tinted first, and the 10 ms delay gives the UI a turn to
                // draw it before navigation starts.
                tapped.FrameBorderColor = Color.FromHex("#F49200");
                await System.Threading.Tasks.Task.Delay(10);
            }

            await Navigation.PushAsync<ExitViewModel>((ExitViewModel vm, Page page) =>
            {
                vm.SetDataForExit(sensor);
            }, true);
        }

        public override bool HandleBackPressed(Page page)
        {
            App.Instance.ToggleMenu();
            backPressedTimes += 1;

            if (!App.Instance.IsMenuShown)
            {
                // For example, the first press with the menu hidden sets the counter to 1, shows
                // the toast and consumes the press. A second press within 3 s makes it 2 and runs
                // the base handler; otherwise the timer resets the counter to 0.
                if (backPressedTimes == 1)
                {
                    DependencyToastHelper.MakeAShortToast(TranslateCommon.GetString("MenuToast"),
                        TranslateCommon.GetString("BackToast"));

                    Device.StartTimer(new TimeSpan(0, 0, 3), () =>
                    {
                        if (backPressedTimes != 2)
                        {
                            backPressedTimes = 0;
                        }

                        return false;
                    });

                    return true;
                }

                return base.HandleBackPressed(page);
            }

            // When the toggle leaves the menu shown, the counter restarts and the press is
            // consumed.
            backPressedTimes = 0;
            return true;
        }
    }
}
