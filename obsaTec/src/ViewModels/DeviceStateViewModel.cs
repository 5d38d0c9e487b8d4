/*
 * Shows one device's state: inputs, outputs, sensors, power, arming and signal level, all read
 * through a DeviceState that Init loads from DataHelper. A refresh is asked for over the socket,
 * or by SMS in SMS-only mode, and UpdateDeviceState merges either reply into the loaded state,
 * raises "State" and saves it. Socket replies arrive through the static
 * SocketHelper.MessagesReceived event. The handler removes itself after a DeviceStateRes or a
 * ResultWithError. An SMS reply is parsed by ReceiveSms on Android; on other platforms, Flag makes
 * OnAppearing show a legend once. Init must run before any property is read, because every
 * property dereferences deviceState.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Core;
using obsaTec.Database;
using obsaTec.Helpers;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using obsaTec.Services;
using Xam.Forms.Labs.Mvvm;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace obsaTec.ViewModels
{
    public class DeviceStateViewModel : CoreViewModel
    {
        /// <summary>
        /// Set by LoadMockModel; it stays null until Init runs.
        /// </summary>
        private DeviceState deviceState;
        /// <summary>
        /// The device whose stored state is loaded and saved.
        /// </summary>
        private int _deviceId;
        private int backPressedTimes;
        private bool Flag; //Для того чтобы разрешить показывать 1 раз всплывающее окно при получении СМС

        /// <summary>
        /// These return deviceState's own lists, so the in-place edits made by UpdateDeviceState
        /// show through them.
        /// </summary>
        public List<InputState> InputStates => deviceState.InputsStates;

        public List<OutputState> OutputStates => deviceState.OutputsStates;

        public List<SensorState> SensorStates => deviceState.SensorStates;

        /// <summary>
        /// Maps the power code to a translated label: 1 gives "Online", 2 gives "AKB", 3 gives
        /// "Offline", and any other value, such as 0, gives "CheckState".
        /// </summary>
        public string PowerType
        {
            get
            {
                switch (deviceState.PowerStateOn)
                {
                    case 2:
                        return TranslateCommon.GetString("AKB");
                    case 3:
                        return TranslateCommon.GetString("Offline");
                    case 1:
                        return TranslateCommon.GetString("Online");
                    default:
                        return TranslateCommon.GetString("CheckState");
                }
            }
        }

        public bool IsArmed => deviceState.IsArmed;

        /// <summary>
        /// Uses the same codes as PowerType but returns the device-supplied name for each. Codes
        /// outside 1 to 3 fall back to the translated "Power".
        /// </summary>
        public string PowerName
        {
            get
            {
                switch (deviceState.PowerStateOn)
                {
                    case 2:
                        return deviceState.PowerAkbName;
                    case 3:
                        return deviceState.PowerOffName;
                    case 1:
                        return deviceState.PowerOnName;
                    default:
                        return TranslateCommon.GetString("Power");
                }
            }
        }

        public string NetworkSignal => deviceState.NetworkSignalLevel.ToString();

        /// <summary>
        /// The id is stored before LoadMockModel runs, because that method loads state by
        /// _deviceId.
        /// </summary>
        public void Init(int deviceId = 1)
        {
            _deviceId = deviceId;
            LoadMockModel();
        }

        /// <summary>
        /// Uses the same counting as the control zone page: after ToggleMenu, a first press with
        /// the menu hidden shows a toast and starts a three-second window, and a second press goes
        /// to the base handler.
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
                    // Runs once; a count other than 2 is reset to 0 when the window ends.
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
                // A press while the menu is shown starts no window, so it is not counted.
                backPressedTimes = 0;
            }


            return true;
        }

        /// <summary>
        /// State comes from local storage; in socket mode a fresh one is asked for as well, and its
        /// reply is merged in.
        /// </summary>
        private void LoadMockModel()
        {
            deviceState = DataHelper.Instance.GetDeviceState(_deviceId);
            if (!App.Instance.UseOnlySMS)
            {
                // The request names the device by App._deviceId; the reply is handled by
                // SocketHelper_MessagesReceived.
                App.Instance.SocketHelper.Send(new DeviceStateReq(){ DeviceId = App._deviceId }, SocketMessageType.GetDeviceState);
                // The handler is subscribed after Send, and it unsubscribes itself when a state or
                // error reply comes in.
                SocketHelper.MessagesReceived += SocketHelper_MessagesReceived;
            }
        }

        /// <summary>
        /// Returns Name when it is set. Otherwise outputs 7 and 8 become relays №1 and №2, other
        /// outputs become "Exit №n", and inputs get a wired or unwired label with their number. The
        /// else-if belongs to the inner if, so any other subtype with an empty name returns that
        /// empty Name.
        /// </summary>
        public string GetSensorName(BaseSensorState sensor)
        {
            if (String.IsNullOrEmpty(sensor.Name))
                if (sensor is OutputState)
                {
                    if (sensor.Number == 7) return TranslateCommon.GetString("Rele") + " №1";
                    if (sensor.Number == 8) return TranslateCommon.GetString("Rele") + " №2";
                    return TranslateCommon.GetString("Exit") + string.Format(" №{0}", sensor.Number);
                }
                else if (sensor is InputState)
                {
                    bool isWired = (sensor as InputState).InputType;
                    if (!isWired) return TranslateCommon.GetString("UnwiredInput") + string.Format(" №{0}", sensor.Number.ToString()); 
                    if (isWired) return TranslateCommon.GetString("WiredInput") + string.Format(" №{0}", sensor.Number.ToString());
                    return "";
                }

            return sensor.Name;
        }

        /// <summary>
        /// Ignores Name and always labels by type: an unwired input with Number 3 gives
        /// "&lt;UnwiredInput&gt; №3".
        /// </summary>
        public string GetInputName(InputState input)
        {
            bool isWired = input.InputType;
            if (!isWired) return TranslateCommon.GetString("UnwiredInput") + string.Format(" №{0}", input.Number.ToString());
            if (isWired) return TranslateCommon.GetString("WiredInput") + string.Format(" №{0}", input.Number.ToString());
            return "";
        }

        /// <summary>
        /// Ignores Name: Number 8 gives "&lt;Rele&gt; №2", and Number 5 gives "&lt;Exit&gt; №5".
        /// </summary>
        public string GetOutputName(OutputState output)
        {
            if (output.Number == 7) return TranslateCommon.GetString("Rele") + " №1";
            if (output.Number == 8) return TranslateCommon.GetString("Rele") + " №2";
            return TranslateCommon.GetString("Exit") + string.Format(" №{0}", output.Number);
        }

        #region Commands

        /// <summary>
        /// A new Command is built each time the property is read.
        /// </summary>
        public ICommand GetInfoCommand => new Command(GetInfo);

        /// <summary>
        /// In SMS-only mode, this checks for a SIM, sends the outgoing object-state text, and shows
        /// an alert if either step fails. After a successful send, Android listens for the reply
        /// through ReceiveSms, and other platforms set Flag so that OnAppearing can show a legend
        /// instead. In socket mode, it sends the same request as LoadMockModel.
        /// </summary>
        public async void GetInfo()
        {
            if (App.Instance.UseOnlySMS)
            {
                if (!SmsHelper.CheckSim())
                {
                    await DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"));
                }
                else
                {
                    if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.GetObjectState()))
                    {
                        await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                    }
                    else
                    {
                        // The ReceiveSms subscription is added only after the SMS was sent
                        // successfully.
                        if (App.PlatformIsAndroid)
                            SmsHelper.ReceiveSms += ReceiveSms;
                        else
                            Flag = true;
                    }
                }
            }
            else
            {
                App.Instance.SocketHelper.Send(new DeviceStateReq(){ DeviceId = App._deviceId }, SocketMessageType.GetDeviceState);
                SocketHelper.MessagesReceived += SocketHelper_MessagesReceived;
            }
        }

        /// <summary>
        /// True on Android, where the SMS reply is read inside the app.
        /// </summary>
        public bool DevicePlatform => App.PlatformIsAndroid;

        public void OnAppearing()
        {
            // Flag is cleared right after the alert call, so the legend appears once per
            // successful non-Android send.
            if (Flag)
            {
                DisplayAlert(TranslateCommon.GetString("SmsValue"),
                    TranslateCommon.GetString("DeviceStateLegend"), TranslateCommon.GetString("AlertOK"));
                Flag = false;
            }
        }

        private void SocketHelper_MessagesReceived(object message)
        {
            // Message types other than the two handled here are ignored, and the subscription
            // stays in place for the next message.
            switch (message)
            {
                case DeviceStateRes deviceStateRes:
                    SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                    UpdateDeviceState(deviceStateRes);
                    break;
                case ResultWithError resultWithError:
                    SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                    ToastHelper.MakeAToast(resultWithError.ErrorText);
                    break;
            }
        }

        /// <summary>
        /// Parses an incoming SMS as object state and merges it in. Any exception is swallowed
        /// before the unsubscribe line, so a text that fails to parse leaves the handler
        /// subscribed, and the next SMS is tried too.
        /// </summary>
        private void ReceiveSms(string message)
        {
            try
            {
                var result = SMSTextService.Instance.Incoming.ParseObjectState(message);

                UpdateDeviceState(result);
                SmsHelper.ReceiveSms -= ReceiveSms;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Merges the reply into the loaded state by matching entries. Inputs match on Number and
        /// InputType, and outputs and sensors match on Number. Reply entries with no local match
        /// are dropped, and local entries missing from the reply keep their values. For example, a
        /// reply with wired input 2 in Alarm updates only the local wired input 2, not unwired
        /// input 2.
        /// </summary>
        private void UpdateDeviceState(DeviceStateRes deviceStateRes)
        {
            foreach (var inS in deviceStateRes.InputsStates)
            {
                var index = deviceState.InputsStates.FindIndex(x => x.Number == inS.Number && x.InputType == inS.InputType);
                if (index != -1)
                    deviceState.InputsStates[index].IsOn = inS.IsOn;
            }

            // Only IsOn is copied for outputs, as for inputs.
            foreach (var inS in deviceStateRes.OutputsStates)
            {
                var index = deviceState.OutputsStates.FindIndex(x => x.Number == inS.Number);
                if (index != -1)
                    deviceState.OutputsStates[index].IsOn = inS.IsOn;
            }

            foreach (var inS in deviceStateRes.SensorStates)
            {
                var index = deviceState.SensorStates.FindIndex(x => x.Number == inS.Number);
                if (index == -1)
                    continue;
                // Sensors copy three values: on state, temperature reading and corruption flag.
                deviceState.SensorStates[index].IsOn = inS.IsOn;
                deviceState.SensorStates[index].ActualDegree = inS.ActualDegree;
                deviceState.SensorStates[index].IsCorrupted = inS.IsCorrupted;
            }

            // Power code, arming and signal level are overwritten outright, unlike the list
            // entries.
            deviceState.PowerStateOn = deviceStateRes.PowerStateOn;
            deviceState.IsArmed = deviceStateRes.IsArmed;
            deviceState.NetworkSignalLevel = deviceStateRes.NetworkSignalLevel;

            // Raises "State", on which the page rebuilds its grid; the state is saved under this
            // page's device.
            raisePropertyChanged("State");

            DataHelper.Instance.SaveDeviceState(deviceState, _deviceId);
        }


        /// <summary>
        /// Replaces deviceState with a fixed sample built in code and raises no notification, so
        /// bound views see it only when they next read a property.
        /// </summary>
        private void HardDeviceState()
        {
            deviceState = new DeviceState
            {
                InputsStates = new List<InputState>
                {
                    #region Входы/выходы

                    new InputState() {Number = 0, IsOn = SensorIsOn.Off},
                    new InputState() {Number = 1, IsOn = SensorIsOn.On, NormStateName = "All Right"},
                    new InputState() {Number = 2, IsOn = SensorIsOn.Alarm, AlarmStateName = "ALARM!!!!"},
                    new InputState() {Name = "Door", IsOn = SensorIsOn.On, NormStateName = "All Right"},

                    #endregion
                },

                OutputsStates = new List<OutputState>
                {
                    new OutputState() {Number = 1, IsOn = SensorIsOn.On},
                    new OutputState() {Number = 5, IsOn = SensorIsOn.Off},
                    new OutputState() {Number = 8, IsOn = SensorIsOn.On},
                    new OutputState() {Name = "Gallery", IsOn = SensorIsOn.On}
                },

                SensorStates = new List<SensorState>
                {
                    #region Входы/выходы

                    new SensorState() {Number = 1, IsOn = SensorIsOn.On, IsCorrupted = false},
                    new SensorState() {Name = "Bathroom", IsOn = SensorIsOn.Off, IsCorrupted = false},
                    new SensorState() {Number = 2, IsCorrupted = true}

                    #endregion
                },

                PowerOnName = "AKB",
                PowerAkbName = "Аккумулятор"
            };
        }
        #endregion
    }
}
