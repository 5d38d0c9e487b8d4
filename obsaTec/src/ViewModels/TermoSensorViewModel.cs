/*
 * Drives the page for one temperature sensor, the SensorState passed to Init. Three actions each
 * go out as an SMS when App.Instance.UseOnlySMS is set, or as a socket request otherwise: setting
 * the target degree, reading the current degree, and switching the sensor on or off. Replies come
 * back through event handlers that each action subscribes; a handler detaches itself when a
 * matching reply or an error arrives. On iOS in SMS mode no handler is attached, and Flag instead
 * makes OnAppearing show a one-time notice. Replies update State and raise the dependent display
 * properties, and set and switch replies are also logged as events. State is saved once, on back
 * press or when the page disappears, guarded by isSaved.
 */
using System;
using Xam.Forms.Labs.Mvvm;
using Xamarin.Forms;
using obsaTec.Services;
using obsaTec.Database;
using System.Windows.Input;
using Xam.Forms.Labs;
using Core;
using obsaTec.Database.Models;
using obsaTec.Models;
using obsaTec.Models.SocketModels;
using obsaTec.Models.Enums;
using System.Collections.Generic;
using obsaTec.Enums;
using Core.Data;

namespace obsaTec.ViewModels
{
    public class TermoSensorViewModel : CoreViewModel
    {
        /// <summary>
        /// GetTerm loads this in SMS mode and ReceiveTemp merges readings into it; until then it is
        /// an empty DeviceState.
        /// </summary>
        private DeviceState deviceState = new DeviceState();      
        public SensorState State;
        /// <summary>
        /// Once set it stays true, so only the first of HandleBackPressed and OnDisappear writes
        /// State.
        /// </summary>
        private bool isSaved = false;
        /// <summary>
        /// Records the SMS command last sent on non-Android platforms. OnAppearing shows the
        /// matching notice and resets it.
        /// </summary>
        private Enums.SmsCommand Flag;

        public TermoSensorViewModel()
        {
            //dummy
        }

        public ICommand SetTempBtnCommand
        {
            get
            {
                // A new Command is built on each read of the property.
                return new Command(() => SetTemp());
            }
        }

        public ICommand GetTermCommand
        {
            get
            {
                return new Command(() => GetTerm());
            }
        }

        public ICommand TurnOnOffCommand
        {
            get
            {
                // The command parameter is the on/off query: "0" means off, and any other value
                // means on.
                return GetCommand<string>(TurnOnOff);
            }
        }

        public ICommand ChangeTempCommand
        {
            get
            {
                // The parameter "-" lowers the set point by one degree; any other string raises
                // it.
                return GetCommand<string>(ChangeTemp);
            }
        }

        internal void Init(SensorState sensor)
        {
            // The display properties below all dereference State, so Init has to run before the
            // page binds.
            State = sensor;
        }

        public override bool HandleBackPressed(Page page)
        {
            // State is saved before the base handler runs.
            SaveToDb();

            return base.HandleBackPressed(page);
        }

        public void OnDisappear()
        {
           SaveToDb();
        }

        void SaveToDb()
        {
            if (!isSaved)
            {
                // A sensor with no name is saved under the translated sensor label plus its
                // number; number 3, for example, gives "<label> 3".
                if (string.IsNullOrEmpty(State.Name))
                {
                    State.Name = string.Format("{0} {1}", TranslateCommon.GetString("TermoSensor"), State.Number);
                }
                DataHelper.Instance.SaveSensorStates(State.DeviceId, new List<SensorState> { State });
            }

            isSaved = true;
        }

        public string CurrentTermo
        {
            get
            {
                // Example: On with ActualDegree 21.5 gives the "Now" text plus " 21.5°". Off gives
                // the off text, and any other IsOn value gives the check-state text.
                if (State.IsOn == SensorIsOn.On)
                {
                    return TranslateCommon.GetString("Now") + string.Format(" {0}", State.ActualDegree) + "°";
                }

                return State.IsOn == SensorIsOn.Off ? TranslateCommon.GetString("SensorOff") : TranslateCommon.GetString("CheckState");
            }
        }

        public string SensorNumber
        {
            get
            {
                return TranslateCommon.GetString("TermoSensor") + " № " + State.Number;
            }
        }

        public string Name
        {
            get
            {
                return State.Name;
            }
            set
            {
                State.Name = value;
                raisePropertyChanged("Name");
            }
        }

        public bool IsShowOnMain
        {
            get
            {
                return State.IsMain;
            }
            set
            {
                // No change is raised here; the value is stored later by SaveToDb.
                State.IsMain = value;
            }
        }

        public bool IsOn
        {
            get
            {
                return State.IsOn == SensorIsOn.On;
            }
        }

        public string SetDegreeLbl
        {
            get
            {
                return State.SetDegree.ToString() + "°";
            }
        }

        public double SliderPosition
        {
            get
            {
                return State.SetDegree;
            }
            set
            {
                // Values are clamped to -55..125, and values inside the range are rounded. So 130
                // gives 125, -60 gives -55 and 20.6 gives 21. 20.5 gives 20, because Math.Round
                // rounds halves to even.
                State.SetDegree = value < -55 ? -55f : value > 125 ? 125f : (float)System.Math.Round(value);
                OnPropertyChanged("SliderPosition");
                raisePropertyChanged("SetDegreeLbl");
            }
        }

        void ChangeTemp(string op)
        {
            // This goes through the setter, so the clamp applies: at 125, "+" leaves the value at
            // 125.
            SliderPosition = op == "-" ? SliderPosition - 1 : SliderPosition + 1;

            OnPropertyChanged("SliderPosition");
        }

        public Color ColorSlider
        {
            get
            {
                return State.IsOn == SensorIsOn.On ? Color.Transparent : Color.Transparent;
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
            // Each non-default case shows the notice for the pending SMS command once and then
            // clears Flag.
            switch (Flag)
            {
                case Enums.SmsCommand.Default:
                    break;
                case Enums.SmsCommand.SetTemperatureAction:
                    DisplayAlert(TranslateCommon.GetString("SmsValue"), TranslateCommon.GetString("SensorMessage"), TranslateCommon.GetString("AlertOK"));
                    Flag = Enums.SmsCommand.Default;
                    break;

                case Enums.SmsCommand.GetTemperatureAction:
                    DisplayAlert(TranslateCommon.GetString("SmsValue"), TranslateCommon.GetString("GetTempMessage"), TranslateCommon.GetString("AlertOK"));
                    Flag = Enums.SmsCommand.Default;
                    break;

                case Enums.SmsCommand.TurnSensor:
                    DisplayAlert(TranslateCommon.GetString("SmsValue"), TranslateCommon.GetString("OnOffSensorMessage"), TranslateCommon.GetString("AlertOK"));
                    Flag = Enums.SmsCommand.Default;
                    break;
            }
        }

        async void SetTemp()
        {
            if (App.Instance.UseOnlySMS)
            {
                // In SMS mode a missing SIM ends the action before anything is sent.
                if (SmsHelper.CheckSim() != true)
                {
                    await CoreViewModel.DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"));
                    return;
                }
                // The degree is cast to an int for the SMS; the slider setter has already rounded
                // it.
                if (SmsHelper.SendSms(SMSTextService.Instance.Outcoming.TemperatureActions(State.Number, (int)SliderPosition)) != true)
                {
                    await CoreViewModel.DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                }
                else
                {
                    // On Android the SetTemp(string) overload handles the reply; elsewhere only
                    // Flag is set.
                    if (App.PlatformIsAndroid)
                        SmsHelper.ReceiveSms += SetTemp;
                    else
                        Flag = Enums.SmsCommand.SetTemperatureAction;
                }
            }
            else
            {
                // The degree is sent as a magnitude plus a sign flag. -12 goes as Degree 12 with
                // IsPositive false, and 0 as Degree 0 with IsPositive true.
                App.Instance.SocketHelper.Send(new SetTemperatureReq
                    {
                        DeviceId = App._deviceId,
                        Number = State.Number,
                        Degree = (int)Math.Abs(SliderPosition),
                        IsPositive = SliderPosition >= 0 
                    }, SocketMessageType.SetTemperature);

                // The handler is attached after Send returns. It detaches on the first
                // ResponceResult or ResultWithError; other message types leave it attached.
                SocketHelper.MessagesReceived += SocketHelper_MessageSetTermReceived;
            }
        }

        void SocketHelper_MessageSetTermReceived(object message)
        {
            if (message is ResponceResult)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessageSetTermReceived;
                // The reply carries no degree: State keeps the one sent. Only a success marks the
                // sensor's row approved.
                if ((message as ResponceResult).Success)
                    DataManager<TemperatureSensors>.Instance.UpdateEntryWithParams(nameof(TemperatureSensors), State.DeviceId, "IsAproved", true, "DeviceId", "Number", State.Number.ToString());

                // The set event is logged and toasted whether or not the reply reported success.
                SetTermSensor();
            }
            else if (message is ResultWithError)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessageSetTermReceived;
                DependencyToastHelper.MakeAToast((message as ResultWithError).ErrorText);
            }
        }

        public void SetTemp(string message)
        {
            try
            {
                // The handler detaches first, so a reply that fails to parse still removes it.
                // Parse errors are swallowed, and State keeps its current set point.
                SmsHelper.ReceiveSms -= SetTemp;

                // The degree parsed from the reply replaces the local one before the event is
                // logged.
                this.State.SetDegree = SMSTextService.Instance.Incoming.GetSensorState(message).SetDegree;

                SetTermSensor();
            }
            catch { }
        }

        void SetTermSensor()
        {
            // MakeSetTempMessage reads State.SetDegree, so both callers set or keep it before this
            // point.
            LogEvents logEvent = new LogEvents { EventText = MakeSetTempMessage(State) };

            DependencyToastHelper.MakeAToast(logEvent.EventText);

            // The event is stored under the sensor's own DeviceId.
            DataHelper.Instance.SaveNewEvent(State.DeviceId, logEvent);
        }

        private async void GetTerm()
        {
            if (App.Instance.UseOnlySMS)
            {
                if (SmsHelper.CheckSim() != true)
                {
                    await CoreViewModel.DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"));
                    return;
                }
                if (SmsHelper.SendSms(SMSTextService.Instance.Outcoming.GetTemperature()) != true)
                {
                    await CoreViewModel.DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                    // A failed send returns before deviceState is loaded, so no merge target is
                    // prepared.
                    return;
                }
                else
                {
                    if (App.PlatformIsAndroid)
                        SmsHelper.ReceiveSms += ReceiveTemp;
                    else
                        Flag = Enums.SmsCommand.GetTemperatureAction;
                }

                // The stored state of the current device is loaded here so that ReceiveTemp has
                // its sensor list to merge readings into.
                deviceState = DataHelper.Instance.GetDeviceState(App._deviceId);
            }
            else
            {
                App.Instance.SocketHelper.Send(new GetTemperature
                {
                    DeviceId = App._deviceId,
                    Number = State.Number
                }, SocketMessageType.GetTemperature);

                // As with SetTemp, this handler stays attached until a TemperatureSensorInfo or a
                // ResultWithError arrives.
                SocketHelper.MessagesReceived += SocketHelper_MessageGetTermReceived;
            }
        }

        void SocketHelper_MessageGetTermReceived(object message)
        {
            if (message is TemperatureSensorInfo)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessageGetTermReceived;
                // The reading is applied without checking which sensor number it came from.
                this.State.ActualDegree = (message as TemperatureSensorInfo).Degree; 
                 raisePropertyChanged("CurrentTermo");
            }
            else if (message is ResultWithError)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessageGetTermReceived;
                DependencyToastHelper.MakeAToast((message as ResultWithError).ErrorText);
            }
        }

        public void ReceiveTemp(string message)
        {
            try
            {
                SmsHelper.ReceiveSms -= ReceiveTemp;
                List<SensorState> sensorStatesForCurrentDevice = SMSTextService.Instance.Incoming.GetCurrentTemperature(message);

                // Each stored sensor is looked up by Number in the parsed list. If a number is
                // missing there, Find returns null and the access throws; the empty catch then
                // ends the loop and deviceState is not saved.
                foreach (SensorState item in deviceState.SensorStates)
                {
                    SensorState currentState = sensorStatesForCurrentDevice.Find(obj => obj.Number == item.Number);
                    item.ActualDegree = currentState.ActualDegree;
                    item.IsOn = currentState.IsOn;
                    item.IsCorrupted = currentState.IsCorrupted;

                    // Only the sensor shown on this page is copied into State and redisplayed.
                    if (item.Number == State.Number)
                    {
                        State.IsCorrupted = item.IsCorrupted;
                        this.State.IsOn = item.IsOn;
                        this.State.ActualDegree = item.ActualDegree;
                        raisePropertyChanged("CurrentTermo");
                    }
                }

                DataHelper.Instance.SaveDeviceState(deviceState, App._deviceId);
            }
            catch { }
        }

        private async void TurnOnOff(string query)
        {
            // A sensor marked corrupted is not switched; an alert is shown instead.
            if (!this.State.IsCorrupted)
            {
                if (App.Instance.UseOnlySMS)
                {
                    if (SmsHelper.CheckSim() != true)
                    {
                        await CoreViewModel.DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"));
                        return;
                    }
                    // A query of "0" sends an off command, and any other value sends on.
                    if (SmsHelper.SendSms(SMSTextService.Instance.Outcoming.OnOffTemperatureSensor(State.Number, query != "0")) != true)
                    {
                        await CoreViewModel.DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                    }
                    else
                    {
                        if (App.PlatformIsAndroid)
                            SmsHelper.ReceiveSms += TurnOnOffResponce;
                        else
                            Flag = Enums.SmsCommand.TurnSensor;
                    }
                }
                else
                {
                    App.Instance.SocketHelper.Send(new TemperatureSensorOn
                    {
                        DeviceId = App._deviceId,
                        Number = State.Number,
                        IsOn = query == "0" ? SensorIsOn.Off : SensorIsOn.On
                    }, SocketMessageType.TempSensorOn);

                    // This handler is detached either by a SensorOnRes for this sensor or by any
                    // ResultWithError.
                    SocketHelper.MessagesReceived += SocketHelper_MessagesReceived;
                }
            }
            else
            {
                DisplayAlert(TranslateCommon.GetString("AlertError"), TranslateCommon.GetString("SensorCorrupted"), "OK");
            }
        }

        void SocketHelper_MessagesReceived(object message)
        {
            // The state comes from the device's answer, not from the request, so the page shows
            // what the controller reports.
            // A reply for another sensor, switched from another screen, is left to that screen.
            if (message is SensorOnRes && (message as SensorOnRes).Number == State.Number)
            {
                State.IsOn = (message as SensorOnRes).IsOn;
                SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                UpdateStateOn();
            }
            // This check is independent of the one above: an error reply detaches the handler
            // whatever sensor it concerns.
            if (message is ResultWithError)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                DependencyToastHelper.MakeAToast((message as ResultWithError).ErrorText);
            }
        }

        void TurnOnOffResponce(string message)
        {
            try
            {
                // Parsing runs before the detach, so an SMS that fails to parse leaves this
                // handler attached for the next incoming message.
                State.IsOn = SMSTextService.Instance.Incoming.OnOffSensor(message).IsOn;
                SmsHelper.ReceiveSms -= TurnOnOffResponce;
                UpdateStateOn();
            }
            catch { }
        }

        void UpdateStateOn()
        {
            // All three properties derive from State.IsOn.
            raisePropertyChanged("IsOn");
            raisePropertyChanged("ColorSlider");
            raisePropertyChanged("CurrentTermo");			
			
            LogEvents logEvent = new LogEvents { EventText = MakeOnOffEventMessage(State) };

            DependencyToastHelper.MakeAToast(logEvent.EventText);

            // State is saved here as well as in SaveToDb, so the switch is stored even after
            // isSaved has blocked further saves.
            DataHelper.Instance.SaveSensorStates(State.DeviceId, new List<SensorState> { State });

            // The event is written after the state, under the same DeviceId.
            DataHelper.Instance.SaveNewEvent(State.DeviceId, logEvent);
        }

        string MakeOnOffEventMessage(SensorState state)
        {
            // Example: name "Kitchen" and On gives "<sensor label> Kitchen: <on text>". An empty
            // name falls back to SensorNumber, which reads this page's State rather than the
            // argument.
            return (!String.IsNullOrEmpty(state.Name) ?
                   TranslateCommon.GetString("TermoSensor") + string.Format(" {0}", state.Name) : SensorNumber) +
                    (state.IsOn == SensorIsOn.On ? ": " + TranslateCommon.GetString("IsOn") : ": " + TranslateCommon.GetString("IsOff"));
        }

        string MakeSetTempMessage(SensorState state)
        {
            var eventMessage = !String.IsNullOrEmpty(state.Name) ?
                   TranslateCommon.GetString("TermoSensor") + string.Format(" {0}", state.Name) : SensorNumber;

            // The set point is appended after the new-temperature text; for example, SetDegree 21
            // ends the message with ": 21".
            eventMessage += ": " + TranslateCommon.GetString("SelectedNewTemperature") + ": " + state.SetDegree;

            return eventMessage;
        }
    }
}
