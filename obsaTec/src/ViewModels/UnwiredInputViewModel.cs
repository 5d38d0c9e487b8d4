/*
 * Backs one input tile. Init takes an InputState and derives the icon name, colour and state text
 * from its IsOn value. The on/off command then switches the input either by SMS or by a socket
 * message. A reply, from ReceiveSms on Android or from the shared static MessagesReceived event,
 * updates IsOn and goes through UpdateStateOn, which refreshes the tile, shows a toast and stores
 * both the state and a log event. Leaving the page saves the state, with default names filled in.
 */
using obsaTec.Models;
using System.Windows.Input;
using obsaTec.Services;
using Core;
using obsaTec.Enums;
using obsaTec.Database.Models;
using obsaTec.Database;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using System.Collections.Generic;
using System;
using obsaTec.Helpers;
using obsaTec.Styles;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class UnwiredInputViewModel : CoreViewModel
    {
        private bool isSaved;
        private Color statusColor;
        private string imageSource;

        /// <summary>
        /// Set to UnwiredInput only after an SMS is sent on a non-Android platform. OnAppearing
        /// reads it, shows one notice and sets it back to Default.
        /// </summary>
        private SmsCommand Flag;
        private string currentStateName;

        /// <summary>
        /// Set by Init. Name, InputNumber, the state names and IsShowOnMain all dereference it.
        /// </summary>
        public InputState State { get; set; }

        public UnwiredInputViewModel()
        {
        }

        public Color StatusColor
        {
            get
            {
                return statusColor;
            }
            set
            {
                statusColor = value;
                raisePropertyChanged("StatusColor");
            }
        }

        public string ImageSource
        {
            get
            {
                return imageSource;
            }
            set
            {
                imageSource = value;
                raisePropertyChanged("ImageSource");
            }
        }

        public string CurrentStateName
        {
            get { return currentStateName; }
            set
            {
                currentStateName = value;
                raisePropertyChanged("CurrentStateName");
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

        public string InputNumber
        {
            get
            {
                return TranslateCommon.GetString("UnwiredInput") + " № " + State.Number;
            }
        }

        public string AlarmStateName
        {
            get
            {
                return State.AlarmStateName;
            }
            set
            {
                State.AlarmStateName = value;
            }
        }

        public string NormStateName
        {
            get
            {
                return State.NormStateName;
            }
            set
            {
                State.NormStateName = value;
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
                State.IsMain = value;
            }
        }

        internal void Init(InputState inputState)
        {
            State = inputState;
            // On gives "Oval", Alarm gives "AlertState", Off gives "OvalOff", and any other value
            // gives an empty image name. The backing fields are assigned directly rather than
            // through the setters.
            imageSource = State.IsOn == SensorIsOn.On ? "Oval" : State.IsOn == SensorIsOn.Alarm ? "AlertState" : State.IsOn == SensorIsOn.Off ? "OvalOff" : "";
            // Only Alarm is red; every other state uses the tile label colour.
            statusColor = State.IsOn == SensorIsOn.Alarm ? Color.Red : Colors.TileLabelTextColor;
            // Off and unrecognised states show translated texts instead of a stored name, e.g. an
            // unrecognised value shows the CheckState text.
            currentStateName = State.IsOn == SensorIsOn.On ? State.NormStateName : State.IsOn == SensorIsOn.Alarm ? State.AlarmStateName : State.IsOn == SensorIsOn.Off ? TranslateCommon.GetString("IsOff") : TranslateCommon.GetString("CheckState");
            raisePropertyChanged("StatusColor");
            raisePropertyChanged("CurrentStateName");
        }

        public bool DevicePlatform
        {
            get { return App.PlatformIsAndroid; }
        }

        private void SaveToDb()
        {
            // Empty names are replaced before saving, so the stored record always has a name, an
            // alarm text and a normal text. For example, input 4 with no name is stored as the
            // translated label followed by " 4".
            if (string.IsNullOrEmpty(State.Name))
            {
                State.Name = string.Format("{0} {1}", TranslateCommon.GetString("UnwiredInput"), State.Number);
            }
            if (string.IsNullOrEmpty(State.AlarmStateName))
            {
                State.AlarmStateName = TranslateCommon.GetString("Alarm");
            }
            if (string.IsNullOrEmpty(State.NormStateName))
            {
                State.NormStateName = TranslateCommon.GetString("NormState");
            }
            DataHelper.Instance.SaveInputStates(State.DeviceId, new List<InputState> { State });
        }

        /// <summary>
        /// Both this and HandleBackPressed save, so a back press can store the same values twice.
        /// </summary>
        public void OnDisappear()
        {
            SaveToDb();
        }

        public override bool HandleBackPressed(Xamarin.Forms.Page page)
        {
            SaveToDb();
            return base.HandleBackPressed(page);
        }

        public ICommand OnOffCommand
        {
            get { return GetCommand<string>(OnOff); }
        }

        /// <summary>
        /// A query of "0" means switch off, and any other text means switch on, in both the SMS
        /// branch and the socket branch.
        /// </summary>
        private async void OnOff(string query)
        {
            if (App.Instance.UseOnlySMS)
            {
                if (!SmsHelper.CheckSim())
                {
                    await DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"));
                    return;
                }
                if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.OnOffUnwiredInput(State.Number, query != "0")))
                {
                    await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                    return;
                }
                // On Android the reply arrives as an SMS. The handler is removed before it is
                // added, so repeated taps keep a single subscription.
                if (App.PlatformIsAndroid)
                {
                    SmsHelper.ReceiveSms -= ReceiveSms;
                    SmsHelper.ReceiveSms += ReceiveSms;
                }
                else
                {
                    // On other platforms no reply is read here; the flag only makes OnAppearing
                    // show a notice the next time the page appears.
                    Flag = SmsCommand.UnwiredInput;
                }
            }
            else
            {
                App.Instance.SocketHelper.Send(new InputOn
                {
                    DeviceId = App._deviceId,
                    Number = State.Number,
                    IsOn = query == "0" ? 0 : 1,
                    InputType = State.InputType
                }, SocketMessageType.InputOn);
                // Attached once while a reply is pending and removed on a reply, so repeated taps
                // before a reply do not stack up handlers.
                SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                SocketHelper.MessagesReceived += SocketHelper_MessagesReceived;
            }
        }

        internal void OnAppearing()
        {
            switch (Flag)
            {
                case SmsCommand.Default:
                    return;
                case SmsCommand.UnwiredInput:
                    // The alert is not awaited, and Flag is reset immediately so the notice is
                    // shown only once.
                    DisplayAlert(TranslateCommon.GetString("SmsValue"), TranslateCommon.GetString("OnOffUnwiredInputMessage"), TranslateCommon.GetString("AlertOK"));
                    Flag = SmsCommand.Default;
                    return;
            }
        }

        private void SocketHelper_MessagesReceived(object message)
        {
            // A reply for another input, switched from another screen, is left to that screen.
            if (message is SensorOnRes && ((SensorOnRes)message).Number == State.Number)
            {
                State.IsOn = ((SensorOnRes)message).IsOn;
                SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                UpdateStateOn();
            }
            else if (message is ResultWithError)
            {
                // An error reply carries no input number, so any error detaches this handler,
                // whichever input it concerns.
                SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                DependencyToastHelper.MakeAToast(((ResultWithError)message).ErrorText);
            }
        }

        private void ReceiveSms(string message)
        {
            try
            {
                // If parsing throws, the empty catch swallows the exception before the unsubscribe
                // runs, so the handler stays attached and tries the next incoming SMS.
                State.IsOn = SMSTextService.Instance.Incoming.OnOffInput(message).IsOn;
                SmsHelper.ReceiveSms -= ReceiveSms;
                UpdateStateOn();
            }
            catch { }
        }
        private void UpdateStateOn()
        {
            // Here any state other than On or Alarm shows "OvalOff", whereas Init shows no icon
            // for an unrecognised state.
            imageSource = State.IsOn == SensorIsOn.On ? "Oval" : State.IsOn == SensorIsOn.Alarm ? "AlertState" : "OvalOff";
            raisePropertyChanged("ImageSource");
            statusColor = State.IsOn == SensorIsOn.Alarm ? Color.Red : Colors.TileLabelTextColor;
            raisePropertyChanged("StatusColor");
            CurrentStateName = State.IsOn == SensorIsOn.On ? State.NormStateName : State.IsOn == SensorIsOn.Alarm ? State.AlarmStateName : State.IsOn == SensorIsOn.Off ? TranslateCommon.GetString("IsOff") : TranslateCommon.GetString("CheckState");
            raisePropertyChanged("CurrentStateName");

            // The same text is shown in a toast and written to the device's event log. The changed
            // state is saved before the event.
            LogEvents eventState = new LogEvents()
            {
                EventText = MakeEventMessage(State)
            };
            DependencyToastHelper.MakeAToast(eventState.EventText);
            DataHelper.Instance.SaveInputStates(State.DeviceId, new List<InputState> { State });
            DataHelper.Instance.SaveNewEvent(State.DeviceId, eventState);
        }

        private string MakeEventMessage(InputState state)
        {
            // Unnamed inputs use InputNumber; named ones get the translated Input label followed
            // by the name. Only On adds the IsOn suffix, while Alarm and every other state add the
            // IsOff suffix. For example, Name "Door" in Alarm gives the Input label, " Door", ": "
            // and the IsOff text.
            return (string.IsNullOrEmpty(state.Name) ? InputNumber : TranslateCommon.GetString("Input") + string.Format(" {0}", state.Name)) + (state.IsOn == SensorIsOn.On ? ": " + TranslateCommon.GetString("IsOn") : ": " + TranslateCommon.GetString("IsOff"));
        }
    }
}
