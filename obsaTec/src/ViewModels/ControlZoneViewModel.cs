/*
 * Shows the input sensors of one device as tiles and opens a page for the tapped sensor. Init
 * loads the device's input states from DataHelper into Sensors. A tap uses the tile's Key to find
 * the sensor, then picks one of four pages by two tests: SMS-only mode or not, and wired or
 * unwired input. The back button toggles the menu, and a counter with a three-second timer decides
 * whether a press goes to the base handler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core;
using obsaTec.Database;
using obsaTec.Models;
using obsaTec.Services;
using obsaTec.Views.Components;
using Xam.Forms.Labs.Mvvm;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace obsaTec.ViewModels
{
    public class ControlZoneViewModel : CoreViewModel
    {
        /// <summary>
        /// Defaults to 1 until Init replaces it.
        /// </summary>
        private int _deviceId = 1;
        private List<InputState> inputs;
        /// <summary>
        /// Counts back presses within the current three-second window; HandleBackPressed and its
        /// timer callback both change it.
        /// </summary>
        private int backPressedTimes;

        public List<InputState> Sensors
        {
            get { return inputs; }
            set
            {
                inputs = value;
                raisePropertyChanged("Sensors"); 
            }
        }

        public ControlZoneViewModel()
        {

        }

        public void Init(int deviceId = 1)
        {
            _deviceId = deviceId;
            // Assigning through the property raises "Sensors", so the bound tiles rebuild from the
            // loaded list.
            Sensors = DataHelper.Instance.GetInputState(deviceId);
        }

        public async void TileTapAsync(object sender, EventArgs e)
        {
            // The tile's Key must parse as an integer that matches an InputState Id in Sensors.
            var numberOfSensor = Convert.ToInt32(((TileView) sender).Key);
            var sensor = Sensors.Find(obj => obj.Id == numberOfSensor);

            var tile = (TileView)sender;
            // Disabling the tile keeps repeated taps from pushing the page again while navigation
            // is running; this handler does not enable it again.
            tile.IsEnabled = false;

            // On iOS, the tile border changes colour first, and the short delay yields before
            // navigation starts.
            if (Device.RuntimePlatform == Device.iOS)
            {
                tile.FrameBorderColor = Color.FromHex("#F49200");
                await Task.Delay(10);
            }

            // In SMS-only mode, the page gets the whole sensor object. Otherwise the details page
            // gets only sensor.Id. InputType true selects the wired page in both branches.
            if (App.Instance.UseOnlySMS)
            {
                if (sensor.InputType)
                {
                    //Go WiredInputPage
                    await Navigation.PushAsync<WiredInputViewModel>((vm, page) => { vm.Init(sensor); });
                }
                else
                {
                    await Navigation.PushAsync<UnwiredInputViewModel>((vm, page) => { vm.Init(sensor); });
                }
            }
            else
            {
                if (sensor.InputType)
                {
                    //Go WiredInputDetailsPage
                    await Navigation.PushAsync<WiredInputDetailsViewModel>((vm, page) => { vm.Init(sensor.Id); });
                }
                else
                {
                    await Navigation.PushAsync<UnwiredInputDetailsViewModel>((vm, page) => { vm.Init(sensor.Id); });
                }
            }
        }        

        /// <summary>
        /// ToggleMenu runs on every press, and IsMenuShown is read afterwards. If the menu still
        /// shows, the count resets. Otherwise the first press shows a toast and starts a window,
        /// and a second press inside it goes to the base handler. Every other path returns true,
        /// which means the press was handled here.
        /// </summary>
        public override bool HandleBackPressed(Page page)
        {
            App.Instance.ToggleMenu();

            backPressedTimes++;

            if (!App.Instance.IsMenuShown)
            {

                if (backPressedTimes == 1)
                {
                    DependencyToastHelper.MakeAShortToast(TranslateCommon.GetString("MenuToast"), TranslateCommon.GetString("BackToast"));
                    // The callback returns false, so it runs only once, three seconds after the
                    // first press; at that point it resets the count unless the count is exactly
                    // 2.
                    Device.StartTimer(new TimeSpan(0, 0, 3), () =>
                    {
                        if (backPressedTimes != 2)
                        {
                            backPressedTimes = 0;
                        }
                        return false;
                    });
                }
                else
                {
                    return base.HandleBackPressed(page);
                }

            }
            else
            {
                backPressedTimes = 0;
            }


            return true;
        }
    }
}
