/*
 * Drives the device dashboard. It loads the stored device state and turns each sensor marked
 * IsMain into a NotifiedItem for display. It also sends balance and arm/disarm requests, either
 * over the socket or by SMS. Init must run first, since it sets deviceId and calls SetItems, which
 * assigns the state that Balance, the arm handlers and the log helpers all read. Replies arrive
 * through event handlers that subscribe when a request is sent and unsubscribe themselves on a
 * result. On non-Android SMS paths no reply is awaited; Flag instead makes OnAppearing show a
 * notice.
 */
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Enums;
using obsaTec.Helpers;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using obsaTec.Services;
using obsaTec.Styles;
using obsaTec.Views;
using Acr.UserDialogs;
using Core;
using Core.Logging;
using System.Collections.Generic;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace obsaTec.ViewModels
{
    public class MainPageViewModel : CoreViewModel
    {
        /// <summary>
        /// Rebuilt by SetItems(); holds only items whose sensor is marked IsMain, in input, output,
        /// sensor order.
        /// </summary>
        List<NotifiedItem> items;

        /// <summary>
        /// All input, output and sensor states of the loaded device, main or not; exposed through
        /// Sensors, which raises no change notice.
        /// </summary>
        List<BaseSensorState> sensorStates;
        public MainPageViewModel()
        {
            Title = "Bulletin Board";
        }

        #region Fields
        /// <summary>
        /// Set by Init and used for navigation, arm requests and event logging, while the state
        /// itself is read and saved under index 0.
        /// </summary>
        int deviceId;

        string imageSource;
        Color guardedColor;
        Color unGuardedColor;

        /// <summary>
        /// Null until SetItems() runs; Balance, the arm handlers and ErrorArmEvent all dereference
        /// it.
        /// </summary>
        DeviceState state;

        string balance;

        /// <summary>
        /// Counts back presses for the 3-second window opened in HandleBackPressed.
        /// </summary>
        int backPressedTimes;

        /// <summary>
        /// Cleared while an arm or disarm request is pending, so the bound button cannot send a
        /// second one.
        /// </summary>
        bool isSetGuardEnabled;

        /// <summary>
        /// Records which SMS request was sent on a platform that does not listen for the reply;
        /// OnAppearing shows the matching notice once and resets it to Default.
        /// </summary>
        SmsCommand Flag = SmsCommand.Default;
        #endregion

        /// <summary>
        /// Re-enables the arm button and rebuilds the items and state from storage.
        /// </summary>
        public void Init(int deviceId)
        {
            this.deviceId = deviceId;
            IsSetGuardEnabled = true;
            SetItems();
        }

        #region Properties

        public string ImageSource
        {
            get
            {
                return imageSource;
            }
            set
            {
                imageSource = value;
                raisePropertyChanged(nameof(ImageSource));
            }
        }

        public List<BaseSensorState> Sensors
        {
            get
            {
                return sensorStates;
            }
        }

        public List<NotifiedItem> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
                raisePropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Replaces only the shown list; sensorStates and state stay as SetItems() last left them.
        /// </summary>
        public void SetItems(List<NotifiedItem> notifiedItems)
        {
            Items = notifiedItems;
        }

        public Color GuardedColor
        {
            get
            {
                return guardedColor;
            }
            set
            {
                guardedColor = value;
                raisePropertyChanged(nameof(GuardedColor));
            }
        }

        public Color UnGuardedColor
        {
            get
            {
                return unGuardedColor;
            }
            set
            {
                unGuardedColor = value;
                raisePropertyChanged(nameof(UnGuardedColor));
            }
        }

        /// <summary>
        /// Reads state slot 0 and copies its SimBalance through Balance; the value is equal, so
        /// nothing is saved. It then builds one NotifiedItem per main sensor.
        /// </summary>
        public void SetItems()
        {
            items = new List<NotifiedItem>();
            sensorStates = new List<BaseSensorState>();
            state = DataHelper.Instance.GetDeviceState(0);
            Balance = state.SimBalance;
            sensorStates.AddRange(state.InputsStates);
            sensorStates.AddRange(state.OutputsStates);
            sensorStates.AddRange(state.SensorStates);
            foreach (var item in sensorStates)
            {
                if (item.IsMain)
                {
                    // An empty Name falls back to a label picked by type. ImageSource is Oval.png,
                    // OvalOff.png or AlertState.png for On, Off and Alarm, and empty for any other
                    // value.
                    var notified = new NotifiedItem
                    {
                        ItemId = item.Id,
                        Name = !string.IsNullOrEmpty(item.Name) ? item.Name : item is OutputState ? TranslateCommon.GetString("Exit") : item is InputState ? "Вход" : "TermSensor",
                        IsPresentOnMain = item.IsMain,
                        ImageSource = item.IsOn == SensorIsOn.On ? "Oval.png" : item.IsOn == SensorIsOn.Off ? "OvalOff.png" : item.IsOn == SensorIsOn.Alarm ? "AlertState.png" : ""
                    };
                    if (item is OutputState)
                    {
                        notified.Type = ItemType.Exit;
                        // Outputs show their own on or off state names; Alarm and any other value
                        // use translated texts.
                        notified.Status = (item as OutputState).IsOn == SensorIsOn.On ? (item as OutputState).OnStateName : (item as OutputState).IsOn == SensorIsOn.Off ? (item as OutputState).OffStateName : (item as OutputState).IsOn == SensorIsOn.Alarm ? TranslateCommon.GetString("Alarm") : TranslateCommon.GetString("CheckState");
                        // Numbers above 6 count as relays from 1, so Number 8 gives the Rele text
                        // plus 2, while Number 3 keeps the Exit text plus 3.
                        if (item.Number > 6)
                            notified.Variant = TranslateCommon.GetString("Rele") + " " + (item.Number - 6);
                        else
                            notified.Variant = TranslateCommon.GetString("Exit") + " " + item.Number;
                        items.Add(notified);
                    }

                    else if (item is InputState)
                    {
                        // InputType true marks a wired input; the wired Variant puts two spaces
                        // before the number.
                        notified.Type = (item as InputState).InputType ? ItemType.WiredInput : ItemType.UnwiredInput;
                        // For inputs On means the normal state, so NormStateName shows, and Alarm
                        // shows AlarmStateName.
                        notified.Status = (item as InputState).IsOn == SensorIsOn.On ? (item as InputState).NormStateName : (item as InputState).IsOn == SensorIsOn.Alarm ? (item as InputState).AlarmStateName : (item as InputState).IsOn == SensorIsOn.Off ? TranslateCommon.GetString("IsOff") : TranslateCommon.GetString("CheckState");
                        notified.Variant = (item as InputState).InputType ?
                            TranslateCommon.GetString("WiredInput") + "  " + item.Number :
                            TranslateCommon.GetString("UnwiredInput") + " " + item.Number;
                        items.Add(notified);
                    }

                    else if (item is SensorState)
                    {
                        notified.Type = ItemType.TermoSensor;
                        // Only an On sensor shows its reading, e.g. ActualDegree 21 gives 21°; Off
                        // and every other value show translated texts.
                        notified.Status = (item as SensorState).IsOn == SensorIsOn.On ? (item as SensorState).ActualDegree + "°" : (item as SensorState).IsOn == SensorIsOn.Off ? TranslateCommon.GetString("NotAllowed") : TranslateCommon.GetString("CheckState");
                        notified.Variant = TranslateCommon.GetString("TermoSensor") + " " + item.Number;
                        items.Add(notified);
                    }
                }
            }
            // The list was filled in place through the field; assigning it through the property
            // raises the Items notice.
            Items = items;

            // These fields are set without change notices. The orange highlight applies only on
            // Android; elsewhere both colors stay transparent.
            imageSource = state.IsArmed ? "Locked" : "Unlocked";
            guardedColor = App.PlatformIsAndroid && state.IsArmed ? Colors.MainOrange : Color.Transparent;
            unGuardedColor = App.PlatformIsAndroid && !state.IsArmed ? Colors.MainOrange : Color.Transparent;
        }

        public bool DevicePlatform
        {
            get
            {
                return App.PlatformIsAndroid;
            }
        }

        /// <summary>
        /// A pending Flag is reported here once and then reset. Default and GetDeviceState show
        /// nothing and leave the flag as it is.
        /// </summary>
        internal void OnAppearing()
        {
            switch (Flag)
            {
                case SmsCommand.Default:
                    break;
                case SmsCommand.Balance:
                    DisplayAlert(TranslateCommon.GetString("SmsValue"), TranslateCommon.GetString("BalanceMessage"), TranslateCommon.GetString("AlertOK"));
                    Flag = SmsCommand.Default;
                    break;
                case SmsCommand.TurnGuardOn:
                    DisplayAlert(TranslateCommon.GetString("SmsValue"), TranslateCommon.GetString("TurnGuardOnMessage"), TranslateCommon.GetString("AlertOK"));
                    Flag = SmsCommand.Default;
                    break;
                case SmsCommand.TurnGuardOff:
                    DisplayAlert(TranslateCommon.GetString("SmsValue"), TranslateCommon.GetString("TurnGuardOffMessage"), TranslateCommon.GetString("AlertOK"));
                    Flag = SmsCommand.Default;
                    break;
                case SmsCommand.GetDeviceState:
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new Command.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return new Command(AddNew);
            }
        }

        public ICommand GetBalanceCommand
        {
            get
            {
                return new Command(GetBalance);
            }
        }

        #endregion

        /// <summary>
        /// Opens the items page and passes it deviceId before it shows.
        /// </summary>
        void AddNew()
        {
            Navigation.PushAsync<ItemsViewModel>((vm, page) =>
            {
                vm.Init(deviceId);
            });
        }

        /// <summary>
        /// In server mode the request is keyed by App._deviceId, not deviceId. In SMS-only mode it
        /// checks the SIM and sends the SMS, then listens for the reply on Android or sets Flag
        /// elsewhere.
        /// </summary>
        public async void GetBalance()
        {
            if (!App.Instance.UseOnlySMS)
            {
                App.Instance.SocketHelper.Send(new BalanceRequest { DeviceId = App._deviceId, Command = App.PhoneBalanceCodeNumber }, SocketMessageType.GetSimBalance);
                // Subscribed once per call; the handler removes itself only on a string or
                // ResultWithError message.
                SocketHelper.MessagesReceived += SocketHelper_MessageBalanceReceived;
            }
            else
            {
                if (!SmsHelper.CheckSim())
                {
                    DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"));
                    return;
                }
                if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.GetBalance()))
                {
                    await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                    return;
                }
                if (App.PlatformIsAndroid)
                {
                    // Binds the string overload, which detaches on the first SMS received and
                    // takes its whole text as the balance.
                    SmsHelper.ReceiveSms += GetBalance;
                }
                else
                {
                    Flag = SmsCommand.Balance;
                }
            }
        }

        /// <summary>
        /// A string reply becomes the balance and an error reply is shown as a toast; both
        /// unsubscribe, and other messages are ignored.
        /// </summary>
        void SocketHelper_MessageBalanceReceived(object message)
        {
            if (message is string)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessageBalanceReceived;
                UpdateBalance(message as string);
                return;
            }

            if (message is ResultWithError)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessageBalanceReceived;
                DependencyToastHelper.MakeAToast((message as ResultWithError).ErrorText);
                return;
            }
        }

        /// <summary>
        /// Exceptions from the update are swallowed, so none reaches the code that raised
        /// ReceiveSms.
        /// </summary>
        void GetBalance(string message)
        {
            try
            {
                SmsHelper.ReceiveSms -= GetBalance;
                UpdateBalance(message);
            }
            catch { }
        }

        /// <summary>
        /// Goes through the Balance setter, which may prefix and save the text, then toasts the
        /// stored result.
        /// </summary>
        void UpdateBalance(string message)
        {
            Balance = message;
            raisePropertyChanged(nameof(Balance));
            DependencyToastHelper.MakeAToast(Balance);
        }

        /// <summary>
        /// Kept in state rather than in a field, so SetItems() must run first. The setter compares
        /// the raw value before normalising it. Empty becomes 0.00 р., and text not starting with
        /// the translated Remains word gets it plus a space, e.g. 15 is saved as Remains 15. A
        /// changed value is saved to slot 0; the setter raises no notice itself.
        /// </summary>
        public string Balance
        {
            get
            {
                return state.SimBalance;
            }
            set
            {
                if (state.SimBalance != value)
                {
                    if (string.IsNullOrEmpty(value))
                        value = "0.00 р.";
                    if (!value.StartsWith(TranslateCommon.GetString("Remains")))
                        state.SimBalance = TranslateCommon.GetString("Remains") + " " + value;
                    else
                        state.SimBalance = value;
                    DataHelper.Instance.SaveDeviceState(state, 0);
                }
            }
        }

        /// <summary>
        /// IsMenuShown is read after ToggleMenu, so the counting depends on the menu state the
        /// toggle leaves. With the menu closed, a press at count 1 shows a toast and opens the
        /// window, and a press at count 2 or more goes to the base handler. Every other path
        /// consumes the press.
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
                    Device.StartTimer(new System.TimeSpan(0, 0, 3), () =>
                        {
                            // The timer runs once because it returns false, and it resets the
                            // counter unless a second press arrived with the menu closed.
                            if (backPressedTimes != 2 || App.Instance.IsMenuShown)
                                backPressedTimes = 0;
                            return false;
                        });
                }
                else
                    return base.HandleBackPressed(page);
            }
            else
            {
                // A press while the menu is shown starts no window, so it is not counted.
                backPressedTimes = 0;
            }
            return true;
        }

        /// <summary>
        /// The parameter On requests arming; any other string requests disarming.
        /// </summary>
        public ICommand SetGuardCommand
        {
            get
            {
                return new Command<string>(SetGuard);
            }
        }

        public bool IsSetGuardEnabled
        {
            get { return isSetGuardEnabled; }
            set
			{
				isSetGuardEnabled = value;
				raisePropertyChanged(nameof(IsSetGuardEnabled));
			}
        }

        /// <summary>
        /// The socket request carries deviceId and IsArm true only for the exact string On.
        /// </summary>
        public async void SetGuard(string status)
        {
            // The button is turned back on by the SMS handlers on Android, by an arm result over
            // the socket and after a SIM or send failure. The non-Android SMS path leaves it off.
            IsSetGuardEnabled = false;
            if (!App.Instance.UseOnlySMS)
            {
                App.Instance.SocketHelper.Send(new Arm { DeviceId = deviceId, IsArm = status == "On" }, SocketMessageType.Arm);
                // Stays attached until an ArmResult or ResultWithError arrives.
                SocketHelper.MessagesReceived += SocketHelper_MessageArmReceived;
            }
            else
            {
                // The SIM is checked once, before either direction is chosen.
                if (!SmsHelper.CheckSim())
                {
                    IsSetGuardEnabled = true;
                    await DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"));
                    return;
                }
                if (status == "On")
                {
                    if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.TurnGuardOn()))
                    {
                        IsSetGuardEnabled = true;
                        await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                        return;
                    }
                    if (App.PlatformIsAndroid)
                    {
                        // SetGuarded detaches after the first SMS, whether or not that message
                        // confirms arming.
                        SmsHelper.ReceiveSms += SetGuarded;
                    }
                    else
                    {
                        Flag = SmsCommand.TurnGuardOn;
                    }
                }
                else
                {
                    if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.TurnGuardOff()))
                    {
                        IsSetGuardEnabled = true;
                        await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                        return;
                    }
                    if (App.PlatformIsAndroid)
                    {
                        SmsHelper.ReceiveSms += SetUnGuarded;
                    }
                    else
                    {
                        Flag = SmsCommand.TurnGuardOff;
                    }
                }
            }
        }

        /// <summary>
        /// An ArmResult stores the reported state, refreshes the view and is the only branch that
        /// re-enables the button. An error toasts its text and logs a failure. Any other message
        /// also logs a failure but keeps the handler attached.
        /// </summary>
        void SocketHelper_MessageArmReceived(object message)
        {
            if (message is ArmResult)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessageArmReceived;
                state.IsArmed = (message as ArmResult).IsArmed;
                UpdateArmState();
                IsSetGuardEnabled = true;
                return;
            }

            if (message is ResultWithError)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessageArmReceived;
                DependencyToastHelper.MakeAToast((message as ResultWithError).ErrorText);
                ErrorArmEvent();
                return;
            }
            ErrorArmEvent();
        }

        /// <summary>
        /// Infers the failed direction from the current state: while unarmed the guard-on error
        /// text is logged, while armed the guard-off one. The state is left unchanged.
        /// </summary>
        private void ErrorArmEvent()
        {
            var logEvent = new LogEvents
            {
                EventText = !state.IsArmed ? TranslateCommon.GetString("GuardOnErrorLogMessage") : TranslateCommon.GetString("GuardOffErrorLogMessage")
            };
            DataHelper.Instance.SaveNewEvent(deviceId, logEvent);
        }

        /// <summary>
        /// Handles the first SMS after a disarm request. A parsed confirmation updates and saves
        /// the state; anything else logs a failure. Either way the button is re-enabled and the
        /// handler detaches.
        /// </summary>
        public void SetUnGuarded(string message)
        {
            try
            {
                if (SMSTextService.Instance.Incoming.ParseTurnOffGuard(message))
                {
                    state.IsArmed = false;
                    UpdateArmState();
                }
                else
                {
                    var logEvent = new LogEvents
                    {
                        EventText = TranslateCommon.GetString("GuardOffErrorLogMessage")
                    };
                    DataHelper.Instance.SaveNewEvent(deviceId, logEvent);
                }
                IsSetGuardEnabled = true;
                SmsHelper.ReceiveSms -= SetUnGuarded;
            }
            catch { }
        }

        /// <summary>
        /// Same flow as SetUnGuarded, for arming, using ParseTurnOnGuard and the guard-on texts.
        /// </summary>
        public void SetGuarded(string message)
        {
            try
            {
                if (SMSTextService.Instance.Incoming.ParseTurnOnGuard(message))
                {
                    state.IsArmed = true;
                    UpdateArmState();
                }
                else
                {
                    var logEvent = new LogEvents
                    {
                        EventText = TranslateCommon.GetString("GuardOnErrorLogMessage")
                    };
                    DataHelper.Instance.SaveNewEvent(deviceId, logEvent);
                }
                IsSetGuardEnabled = true;
                SmsHelper.ReceiveSms -= SetGuarded;
            }
            catch { }
        }

        /// <summary>
        /// Saves the state to slot 0 and logs an armed or disarmed event for deviceId. It then sets
        /// the image and colors through fields and raises their notices afterwards. Unlike in
        /// SetItems(), the orange highlight here does not depend on the platform.
        /// </summary>
        private void UpdateArmState()
        {
            var logEvent = new LogEvents
            {
                EventText = state.IsArmed ? TranslateCommon.GetString("GuardOnLogMessage") : TranslateCommon.GetString("GuardOffLogMessage")
            };
            guardedColor = state.IsArmed ? Colors.MainOrange : Color.Transparent;
            unGuardedColor = !state.IsArmed ? Colors.MainOrange : Color.Transparent;
            DataHelper.Instance.SaveDeviceState(state, 0);
            DataHelper.Instance.SaveNewEvent(deviceId, logEvent);
            imageSource = state.IsArmed ? "Locked" : "Unlocked";
            raisePropertyChanged(nameof(ImageSource));
            raisePropertyChanged("SetArmedText");
            raisePropertyChanged(nameof(GuardedColor));
            raisePropertyChanged(nameof(UnGuardedColor));
        }
    }

}
