/*
 * Backs the list of temperature sensors for one device, held as the TempSensorSettings that Init
 * loads. In SMS mode Init also asks the device for current temperatures. On Android, ReceiveTemp
 * merges that reply into the list; elsewhere Flag makes OnAppearing show a one-time notice. The
 * Get* helpers turn a sensor into the name, type and mode texts its tile shows, and TileTap opens
 * TermoSensorViewModel for the tapped sensor.
 */
using System;
using Xam.Forms.Labs.Mvvm;
using obsaTec.Models;
using obsaTec.Services;
using obsaTec.Database;
using Xamarin.Forms;
using Core;
using obsaTec.Views.Components;
using Xamarin.Forms.Internals;
using System.Collections.Generic;
using obsaTec.Models.SocketModels;
using obsaTec.Helpers;
using obsaTec;
using obsaTec.Models.Enums;

namespace obsaTec.ViewModels
{
    public class TermoSensorsViewModel : CoreViewModel
    {
        private int _deviceId;
        /// <summary>
        /// Init replaces the whole list, and ReceiveTemp updates it or appends to it.
        /// </summary>
        public List<TempSensorSettings> Sensors = new List<TempSensorSettings>();
        private Enums.SmsCommand Flag;

        public TermoSensorsViewModel()
        {
            //dummy
        }

        public void Init(int deviceId = 1)
        {
            _deviceId = deviceId;

            Sensors = DataHelper.Instance.GetTempSensorSettings(_deviceId);

            if (App.Instance.UseOnlySMS)
            {
                // The send result is not checked; the reply handler or Flag is set up either way.
                SmsHelper.SendSms(SMSTextService.Instance.Outcoming.GetTemperature());
                if (App.PlatformIsAndroid) 
                    SmsHelper.ReceiveSms += ReceiveTemp;
                else
                    Flag = Enums.SmsCommand.GetTemperatureAction;
            }

        }
        public bool DevicePlatform
        {
            get
            {
                return App.PlatformIsAndroid;
            }
        }

        internal void OnAppearing()
        {
            switch (Flag)
            {
                case Enums.SmsCommand.Default:
                   
                    break;
                
                // The notice is shown once, and Flag then goes back to Default.
                case Enums.SmsCommand.GetTemperatureAction:
                    DisplayAlert(TranslateCommon.GetString("SmsValue"), TranslateCommon.GetString("GetTempMessage"), TranslateCommon.GetString("AlertOK"));
                    Flag = Enums.SmsCommand.Default;
                    break;
            }
        }

        void ReceiveTemp(string message)
        {
            try
            {
                List<SensorState> temperatureStates = SMSTextService.Instance.Incoming.GetCurrentTemperature(message);

                // Parsing runs before the detach, so an SMS that fails to parse leaves the handler
                // attached and the list unchanged.
                SmsHelper.ReceiveSms -= ReceiveTemp;

                foreach (SensorState state in temperatureStates)
                {
                    // Received readings update the sensor with the same number; unknown numbers
                    // are appended.
                    var existing = Sensors.Find(obj => obj.Number == state.Number);
                    // Example: with sensors 1 and 2 stored and readings for 2 and 5, sensor 2 gets
                    // the new IsOn and ActualDegree. Sensor 5 is appended with only Number, IsOn
                    // and ActualDegree set.
                    if (existing != null)
                    {
                        existing.IsOn = state.IsOn;
                        existing.ActualDegree = state.ActualDegree;
                    }
                    else
                        Sensors.Add(new TempSensorSettings { IsOn = state.IsOn, ActualDegree = state.ActualDegree, Number = state.Number });
                };

                // The change is raised once, after the whole merge.
                raisePropertyChanged("Sensors");
            }
            catch { }
        }

        public string GetSensorName(TempSensorSettings thermoSensor)
        {
            // Only a null Name falls back to the label and number, for example "<label> №4" for
            // sensor 4; an empty Name is returned as it is.
            if (thermoSensor.Name == null)
                return TranslateCommon.GetString("TermoSensor") + string.Format(" №{0}", thermoSensor.Number);
            return thermoSensor.Name;
        }

        public string GetSensorType(TempSensorSettings thermoSensor)
        {
            return TranslateCommon.GetString("TermoSensor") + string.Format(" №{0}", thermoSensor.Number);
        }

        public string GetSensorMode(TempSensorSettings thermoSensor)
        {
            // A corrupted sensor and a switched-off sensor both show the undefined text.
            if (thermoSensor.IsCorrupted)
                return TranslateCommon.GetString("Undefined");

            switch (thermoSensor.IsOn)
            {
                case SensorIsOn.Off:
                    return TranslateCommon.GetString("Undefined");

                case SensorIsOn.On:
                    switch (thermoSensor.Mode)
                    {
                        case TempSensorMode.ManageBorder:
                            return TranslateCommon.GetString("Mode") + " " + TranslateCommon.GetString("ManageBorder");

                        case TempSensorMode.ManageSchedule:
                            return TranslateCommon.GetString("Mode") + " " + TranslateCommon.GetString("ManageSchedule");
                    }
                    break;
            }
            // Any other IsOn value, or an On sensor whose mode is neither of the two handled,
            // gives an empty string.
            return "";
        }

        public void TileTap(object sender, EventArgs e)
        {
            // The match is on Number, whereas TemperatureViewModule matches on Id.
            int numberOfSensor = Convert.ToInt32(((TileView)sender).Key);

            var sensor = Sensors.Find(obj => obj.Number == numberOfSensor);
            // The push is not awaited, so TileTap returns before navigation completes.
            Navigation.PushAsync<TermoSensorViewModel>((vm, page) => vm.Init(sensor));
        }
    }
}
