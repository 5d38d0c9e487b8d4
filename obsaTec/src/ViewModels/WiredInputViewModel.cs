/*
 * Backs the view for one wired input. Init takes an InputState and derives the icon name and
 * status colour from its IsOn value, and the label properties read from the same object.
 * OnOffCommand switches the input by SMS in SMS-only mode, otherwise by a socket InputOn request.
 * The reply updates State, redraws the icon and colour, shows a toast, and saves both the state
 * and an event record. Going back or disappearing fills empty labels with translated defaults and
 * saves State. On platforms other than Android no SMS reply is read; instead Flag makes the next
 * OnAppearing show a notice.
 */
using System.Windows.Input;
using Core;
using Plugin.Permissions;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using obsaTec.Services;
using obsaTec.Styles;
using System.Collections.Generic;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class WiredInputViewModel: CoreViewModel
    {
        public InputState State { get; set; }
        private Color statusColor;
        
        private ImageSource imageSource;

        public WiredInputViewModel()
        {
            
        }

        internal void Init(InputState inputState)
        {
            State = inputState;
            // Icon by state: On is 'Oval', Alarm is 'AlertState', CheckState is empty, anything
            // else is 'OvalOff'. The field is set directly, so no ImageSource change is raised
            // here.
            imageSource = State.IsOn == SensorIsOn.On ? "Oval" : (State.IsOn == SensorIsOn.Alarm ? "AlertState" : (State.IsOn == SensorIsOn.CheckState? "":"OvalOff"));
            // Only Alarm turns red; every other state uses the tile label colour.
            statusColor= State.IsOn == SensorIsOn.Alarm ? Color.Red : Colors.TileLabelTextColor;
            raisePropertyChanged("StatusColor");
        }

        public bool DevicePlatform => App.PlatformIsAndroid;

        /// <summary>
        /// On and Alarm show the user's labels, CheckState and every other state show translated
        /// texts.
        /// </summary>
        public string CurrentStateName => State.IsOn == SensorIsOn.On
            ? State.NormStateName
            : (State.IsOn == SensorIsOn.Alarm ? State.AlarmStateName : (State.IsOn == SensorIsOn.CheckState? TranslateCommon.GetString("CheckState") : TranslateCommon.GetString("IsOff")));
        public string Name
        {
            get { return State.Name; }
            set
            {
                State.Name = value;
                raisePropertyChanged("Name");
            }
        }

        public Color StatusColor
        {
            get { return statusColor; }
            set { statusColor = value;
                raisePropertyChanged("StatusColor");
            }
        }

        public ImageSource ImageSource
        {
            get { return imageSource; }
            set
            {
                // Assigning the same source again raises no change.
                if (imageSource == value)
                    return;

                imageSource = value;
                raisePropertyChanged("ImageSource");
            }
        }

        

        public string InputNumber => TranslateCommon.GetString("WiredInput")+ " № " + State.Number;
        
        public string AlarmStateName
        {
            get { return State.AlarmStateName; }
            set { State.AlarmStateName = value; }
        }

        public string NormStateName
        {
            get { return State.NormStateName; }
            set { State.NormStateName = value; }
        }

        public bool IsShowOnMain
        {
            get { return State.IsMain; }
            set { State.IsMain = value; }
        }

        
        #region Сохраняем в БД
        /// <summary>
        /// Empty labels are replaced before saving, so the stored record has a name and both state
        /// labels.
        /// </summary>
        private void SaveToDb()
        {
            if (string.IsNullOrEmpty(State.Name))
            {
                State.Name = string.Format("{0} {1}", TranslateCommon.GetString("WiredInput"), State.Number);
            }
            if (string.IsNullOrEmpty(State.AlarmStateName))
            {
                State.AlarmStateName = TranslateCommon.GetString("Alarm");
            }
            if (string.IsNullOrEmpty(State.NormStateName))
            {
                State.NormStateName = TranslateCommon.GetString("NormState");
            }

            DataHelper.Instance.SaveInputStates(State.DeviceId, new List<InputState>() { State });
        }
        
        public override bool HandleBackPressed(Page page)
        {
            SaveToDb();
            return base.HandleBackPressed(page);
        }
        #endregion
        public ICommand OnOffCommand => GetCommand<string>(OnOff);

        /// <summary>
        /// A query of "0" means off; any other value means on.
        /// </summary>
        private async void OnOff(string query)
        {
            if (App.Instance.UseOnlySMS)
            {
                // Without a SIM the method stops with an alert and sends nothing.
                if (SmsHelper.CheckSim() == false)
                {

                    await DisplayAlert("",


                        "Отсутствует SIM-карта. Отправка смс невозможна",
                        TranslateCommon.GetString("AlertOK"),
                        false);
                    return;
                }
                
                // If SendSms returns false, the method stops with the NoSMS alert and attaches no
                // reply listener.
                if (SmsHelper.SendSms(SMSTextService.Instance.Outcoming.OnOffWiredInput(State.Number, query != "0")) == false)
                {
                    await DisplayAlert("",
                        TranslateCommon.GetString("NoSMS"),
                        TranslateCommon.GetString("AlertOK"), false);
                    return;
                }

                // Android reads the reply SMS; detaching before attaching keeps a single handler
                // even after repeated taps.
                if (App.PlatformIsAndroid)
                {
                    SmsHelper.ReceiveSms -= ReceiveSms;
                    SmsHelper.ReceiveSms += ReceiveSms;
                }
                else
                {
                    // No SMS reply is read here, so the only feedback is the notice shown when the
                    // page next appears.
                    Flag = true;
                }
            }
            else
            {
                var obj = new InputOn
                {
                    DeviceId = App._deviceId,
                    Number = State.Number,
                    IsOn = query == "0" ? 0 : 1,
                    InputType = State.InputType
                };
                App.Instance.SocketHelper.Send(obj, SocketMessageType.InputOn);
                // Subscribes once per pending request; the reply removes the handler.
                Services.SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                Services.SocketHelper.MessagesReceived += SocketHelper_MessagesReceived;
            }
        }

        /// <summary>
        /// Applies the reported state only for a matching input number, but any ResultWithError is
        /// taken as the answer and detaches the handler.
        /// </summary>
        private void SocketHelper_MessagesReceived(object message)
        {
            // A reply for another input, switched from another screen, is left to that screen.
            if (message is SensorOnRes && ((SensorOnRes) message).Number == State.Number)
            {
                var res = (SensorOnRes) message;
                State.IsOn = res.IsOn;
                Services.SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                UpdateStateOn();
            }
            else if (message is ResultWithError)
            {
                var res = (ResultWithError)message;
                Services.SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                DependencyToastHelper.MakeAToast( res.ErrorText );
            }
        }

        /// <summary>
        /// Set after an SMS is sent on a platform other than Android; cleared once OnAppearing has
        /// shown its notice.
        /// </summary>
        private bool Flag;
        
        /// <summary>
        /// Detaches first, so the next SMS received is treated as the reply, whatever it contains.
        /// If parsing throws, State stays unchanged and the exception is swallowed.
        /// </summary>
        private void ReceiveSms(string message)
        {
            try
            {
                SmsHelper.ReceiveSms -= ReceiveSms;
                var state = SMSTextService.Instance.Incoming.OnOffInput(message);
                State.IsOn = state.IsOn;
                UpdateStateOn();
            }
            catch
            {
                // ignored
            }
        }

        private void UpdateStateOn()
        {
            // Unlike Init, CheckState has no empty-icon case here and falls through to 'OvalOff'.
            imageSource = State.IsOn == SensorIsOn.On ? "Oval" : (State.IsOn == SensorIsOn.Alarm ? "AlertState" : "OvalOff");
            raisePropertyChanged("ImageSource");
            statusColor = State.IsOn == SensorIsOn.Alarm ? Color.Red : Colors.TileLabelTextColor;
            raisePropertyChanged("StatusColor");
            raisePropertyChanged("CurrentStateName");
            // The same text is shown as a toast and stored as an event for State.DeviceId, after
            // the state itself is saved.
            var eventLog = new LogEvents()
            {
                EventText = MakeEventMessage(State)
            };

            DependencyToastHelper.MakeAToast(eventLog.EventText);
            DataHelper.Instance.SaveInputStates(State.DeviceId, new List<InputState> {State});
            DataHelper.Instance.SaveNewEvent(State.DeviceId, eventLog);
        }

        private string MakeEventMessage(InputState state)
        {
            // Uses the Input text plus the name when a name is set, otherwise InputNumber. The
            // suffix is the IsOn text only for On and the IsOff text for every other state, Alarm
            // included.
            return (!string.IsNullOrEmpty(state.Name) ? TranslateCommon.GetString("Input") + string.Format(" {0}", state.Name) : InputNumber) +
                   (state.IsOn == SensorIsOn.On ? string.Format(": {0}", TranslateCommon.GetString("IsOn")) : string.Format(": {0}", TranslateCommon.GetString("IsOff")));
        }

        public void OnDissappear()
        {
            // Saves with the same defaults as the back-button path.
            SaveToDb();
        }

        public void OnAppearing()
        {
            if (!Flag)
            {
                return;
            }
            // The alert is not awaited and Flag is cleared right away, so the notice appears once
            // for each SMS sent.
            DisplayAlert(TranslateCommon.GetString("SmsValue"), TranslateCommon.GetString("OnOffInputMessage"), TranslateCommon.GetString("AlertOK"), false);
            Flag = false;
        }
    }
}
