/*
 * Backs a list of temperature sensor states for one device. Init loads the list through
 * DataHelper. A tile tap finds the tapped sensor by Id and opens TermoSensorViewModel for it. The
 * back button works as a two-press sequence with a three-second window, and backPressedTimes is
 * the only state that HandleBackPressed shares with the timer it starts.
 */
using System;
using System.Collections.Generic;
using Xam.Forms.Labs.Mvvm;
using obsaTec.Services;
using Core;
using obsaTec.Models;
using Xamarin.Forms;
using obsaTec.Database;
using obsaTec.Views.Components;
using System.Threading.Tasks;
using Device = Xamarin.Forms.Device;

namespace obsaTec.ViewModels
{
    public class TemperatureViewModule: CoreViewModel
    {
        private int _deviceId { get; set; }

        private List<SensorState> items;

        private int backPressedTimes;

        public List<SensorState> Sensors
        {
            get { return items; }
            set
            {
                items = value;
                raisePropertyChanged("Sensors");
            }
        }

        public TemperatureViewModule ()
        {
            
        }

        public void Init(int deviceId = 1)
        {
            // Init writes the field rather than Sensors, so loading raises no "Sensors" change.
            _deviceId = deviceId;              
            items = DataHelper.Instance.GetTempSensorsState(_deviceId);
        }

        public async void TileTapAsync(object sender, EventArgs e)
        {
            var tileClicked = (TileView)sender;
            // The tile is disabled before any await, so it stays off while navigation is pending.
            tileClicked.IsEnabled = false;

            if (Device.RuntimePlatform == Device.iOS)
            {
                tileClicked.FrameBorderColor = Color.FromHex("#F49200");
                await Task.Delay(10);
            }

            // Key is converted to an int and matched against SensorState.Id.
            int numberOfSensor = Convert.ToInt32(((TileView)sender).Key);

            var sensor = Sensors.Find(obj => obj.Id == numberOfSensor);
            if (sensor == null)
            {
                return;
            }
            await Navigation.PushAsync<TermoSensorViewModel>((vm, page) => vm.Init(sensor));
        }

        public override bool HandleBackPressed(Page page)
        {
            // The menu is toggled first, and IsMenuShown is read after the toggle.
            App.Instance.ToggleMenu();
            backPressedTimes++;

            if (!App.Instance.IsMenuShown)
            {
                // Example: a first press with the menu hidden sets the count to 1, shows the toast
                // and starts the 3 s timer. A second press within those 3 s sets it to 2 and goes
                // to the base handler. If no second press comes, the timer sets the count back to
                // 0.
                if (backPressedTimes == 1)
                {
                    DependencyToastHelper.MakeAShortToast(TranslateCommon.GetString("MenuToast"), TranslateCommon.GetString("BackToast"));

                    Device.StartTimer(new TimeSpan(0, 0, 3), () =>

                        {
                            if (backPressedTimes != 2)
                            {
                                this.backPressedTimes = 0;
                            };
                            // Returning false makes Device.StartTimer run the callback only once.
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
                // A press while the menu is shown starts no window, so it is not counted.
                backPressedTimes = 0;
            }

            // True reports the press as handled here.
            return true;
        }
    }
}
