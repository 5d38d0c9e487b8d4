/*
 * Backs the device settings screen. Init loads the device state, account, phones and, on Android,
 * the SIM list; the bound properties and commands then read and edit these in memory. Changes
 * reach the device by SMS when App.Instance.UseOnlySMS is set, and through the socket helper
 * otherwise. A reply is confirmed by an SMS handler on Android, by Flag and OnAppearing on other
 * platforms, and by MessagesReceived in socket mode. UpdateStateOn collects the 24-hour control
 * results in events24, and SaveToDb writes them with the device state when the page disappears.
 * Init must run before most properties are read, because they use deviceState or
 * accountInformation.
 */
using Core;
using Core.Models;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Enums;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using obsaTec.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace obsaTec.ViewModels
{
    public class SettingsViewModel : CoreViewModel
    {
        /// <summary>
        /// Starts empty so that IsAndroid and SimInfo work before Init. Init fills it only on
        /// Android, and uses an empty list when the helper returns null.
        /// </summary>
        private List<SimInfo> simInfoList = new List<SimInfo>();
        private int _deviceId;
        private bool isSaved;
        private DeviceState deviceState;
        private AccountInformation accountInformation;
        private List<Phone> phones;
        /// <summary>
        /// Null until the first 24-hour control result. A success replaces the list, a failure
        /// appends to it, and SaveToDb writes whatever it holds.
        /// </summary>
        private List<LogEvents> events24 { get; set; }
        private int selectedIndex;
        private string phoneNumber;
        private Phone selectedPhone;
        private string selectedWiredInputNumber;
        private InputState selectedWiredInput;
        private InputState selectedUnwiredInput;
        /// <summary>
        /// Counts back presses within the three-second window that HandleBackPressed opens. The
        /// timer or a press while the menu is shown resets it to 0.
        /// </summary>
        private int backPressedTimes = 0;
        /// <summary>
        /// Holds a pending SMS confirmation for platforms other than Android. It is set after a
        /// send and cleared by OnAppearing once its alert is shown.
        /// </summary>
        private SmsCommand Flag = SmsCommand.Default;
        /// <summary>
        /// Each read of these command properties builds a new Command around its handler.
        /// </summary>
        public ICommand CommonParametersSettingsBtn
        {
            get { return new Xamarin.Forms.Command(NavigateToCommonParametersSettings); }
        }

        public ICommand TuneSensorBtn
        {
            get { return new Xamarin.Forms.Command<string>(NavigateToSensorAsync); }
        }

        public ICommand ChangePasswordForAppBtn
        {
            get { return new Xamarin.Forms.Command(PasswordChanged); }
        }

        public ICommand Set24Command
        {
            get { return new Xamarin.Forms.Command(Set24); }
        }

        public ICommand SetUnwired24Command
        {
            get { return new Xamarin.Forms.Command(SetUnwired24); }
        }

        public ICommand ChangePhomeNumberCommand
        {
            get { return new Xamarin.Forms.Command(ChangePhomeNumber); }
        }

        /// <summary>
        /// SwitchPass only calls PasswordChanged, so this command and ChangePasswordForAppBtn run
        /// the same logic.
        /// </summary>
        public new ICommand SwitchPassCommand
            => GetCommand(SwitchPass);

        /// <summary>
        /// In SMS mode the four wired flags go out in one message. In socket mode each wired input
        /// is sent separately (a request names its input by number only).
        /// </summary>
        private async void Set24()
        {
            // The SIM check and a failed send both return before any reply handler or Flag is set,
            // so nothing is left pending.
            if (App.Instance.UseOnlySMS)
            {
                if (!SmsHelper.CheckSim())
                {
                    await DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"));
                    return;
                }
                // Flags go in wired order, OnInput1 to OnInput4, which are InputsStates indexes 0
                // to 3.
                if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.Set24(new bool[] { OnInput1, OnInput2, OnInput3, OnInput4 })))
                {
                    await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                    return;
                }
                // On Android the reply SMS goes to Sms24Receive. Elsewhere Flag makes OnAppearing
                // show a message the next time the page appears.
                if (App.PlatformIsAndroid)
                    SmsHelper.ReceiveSms += Sms24Receive;
                else
                    Flag = SmsCommand.Control24;
            }
            else
                GetWiredInputs.ToList().ForEach(SocketSendControl24);
        }

        /// <summary>
        /// Same flow as Set24, but the SMS carries the six unwired flags. In socket mode each
        /// unwired input is sent, as in Set24.
        /// </summary>
        private async void SetUnwired24()
        {
            if (App.Instance.UseOnlySMS)
            {
                if (!SmsHelper.CheckSim())
                {
                    await DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"));
                    return;
                }
                // These six flags come from InputsStates indexes 4 to 9.
                if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.SetUnwired24(new bool[]
                { OnUnwiredInput1, OnUnwiredInput2, OnUnwiredInput3, OnUnwiredInput4, OnUnwiredInput5, OnUnwiredInput6 })))
                {
                    await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                    return;
                }
                // Sms24Receive updates from all ten flags, not only the six sent here.
                if (App.PlatformIsAndroid)
                    SmsHelper.ReceiveSms += Sms24Receive;
                else
                    Flag = SmsCommand.UnwiredControl24;
            }
            else
                GetUnwiredInputs.ToList().ForEach(SocketSendControl24);
        }

        /// <summary>
        /// Exposes App.PlatformIsAndroid for binding.
        /// </summary>
        public bool DevicePlatform
        {
            get
            { return App.PlatformIsAndroid; }
        }

        internal void OnAppearing()
        {
            // Flag is reset after its alert, so each pending confirmation shows once. DisplayAlert
            // is not awaited, so the method returns before the alert closes.
            switch (Flag)
            {
                case SmsCommand.Default:
                    return;
                case SmsCommand.Control24:
                    DisplayAlert(TranslateCommon.GetString("SmsValue"),
                        TranslateCommon.GetString("Control24Message"), TranslateCommon.GetString("AlertOK"));
                    Flag = SmsCommand.Default;
                    return;
                // Both 24-hour cases show the same Control24Message text.
                case SmsCommand.UnwiredControl24:
                    DisplayAlert(TranslateCommon.GetString("SmsValue"),
                        TranslateCommon.GetString("Control24Message"), TranslateCommon.GetString("AlertOK"));
                    Flag = SmsCommand.Default;
                    return;
                case SmsCommand.ChangePhone:
                    DisplayAlert(TranslateCommon.GetString("SmsValue"),
                        TranslateCommon.GetString("ChangePhoneMessage"), TranslateCommon.GetString("AlertOK"));
                    Flag = SmsCommand.Default;
                    return;
            }
        }


        /// <summary>
        /// Sends one socket request per input, and keeps one handler subscribed; it removes itself
        /// when a reply or an error arrives.
        /// </summary>
        private void SocketSendControl24(InputState inputState)
        {
            // Each request carries one Control24Input. Its Id is the input's Number, and
            // IsControl24On becomes 1 or 0 cast to SensorIsOn.
            App.Instance.SocketHelper.Send(new Control24OnReq { Inputs = new List<Control24Input> { new Control24Input()
            {
                Id = inputState.Number,
                IsOn = (SensorIsOn)(inputState.IsControl24On ? 1 : 0)
            } } }, SocketMessageType.Control24On);
            // Removing before adding keeps a single subscription. After Set24 sends four wired
            // inputs, the handler is attached once, so the first SensorOnRes ends handling for the
            // whole batch.
            SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
            SocketHelper.MessagesReceived += SocketHelper_MessagesReceived;
        }

        /// <summary>
        /// The first reply confirms the flags as the SMS reply does. An error reply shows its text
        /// as a toast and unsubscribes without touching any input state.
        /// </summary>
        private void SocketHelper_MessagesReceived(object message)
        {
            // Messages of any other type are ignored, and the handler stays subscribed.
            if (message is SensorOnRes)
                SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
            else if (message is ResultWithError)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                DependencyToastHelper.MakeAToast(((ResultWithError)message).ErrorText);
                return;
            }
            else
                return;
            // All ten flags go in InputsStates order, so that UpdateStateOn can pair element i
            // with InputsStates[i].
            UpdateStateOn(true, new[] { OnInput1, OnInput2, OnInput3, OnInput4, OnUnwiredInput1, OnUnwiredInput2, OnUnwiredInput3,
                OnUnwiredInput4, OnUnwiredInput5, OnUnwiredInput6 });
        }

        private void Sms24Receive(string message)
        {
            try
            {
                // Order matters: UpdateStateOn pairs element i of this array with
                // deviceState.InputsStates[i].
                var inputStates = new[]
                { OnInput1, OnInput2, OnInput3, OnInput4, OnUnwiredInput1, OnUnwiredInput2, OnUnwiredInput3,
                    OnUnwiredInput4, OnUnwiredInput5, OnUnwiredInput6};
                // A false result from IsControl24Set still goes through UpdateStateOn, which adds
                // an error entry, and the handler then unsubscribes. An exception is swallowed by
                // the empty catch. If it is thrown before the unsubscribe, the handler stays
                // attached for the next SMS.
                UpdateStateOn(SMSTextService.Instance.Incoming.IsControl24Set(message), inputStates);
                SmsHelper.ReceiveSms -= Sms24Receive;
            }
            catch { }
        }

        /// <summary>
        /// Follows the same steps as Sms24Receive, but with only the six unwired flags.
        /// </summary>
        private void Sms24UnwiredReceive(string message)
        {
            try
            {
                var inputStates = new[]
                { OnUnwiredInput1, OnUnwiredInput2, OnUnwiredInput3, OnUnwiredInput4, OnUnwiredInput5, OnUnwiredInput6};
                UpdateStateOn(SMSTextService.Instance.Incoming.IsControl24Set(message), inputStates);
                SmsHelper.ReceiveSms -= Sms24Receive;
            }
            catch { }
        }

        /// <summary>
        /// Turns a 24-hour control result into event log entries and one toast. The flag values
        /// already sit in deviceState, because the OnInput properties write through to it.
        /// </summary>
        private void UpdateStateOn(bool control24Success, bool[] inputs24)
        {
            List<string> evTexts = new List<string>();
            if (control24Success)
            {
                // A success starts a fresh list: it saves the input states, then adds one entry
                // per flag with its DeviceId. inputs24 must not be longer than InputsStates.
                events24 = new List<LogEvents>();
                DataHelper.Instance.SaveInputStates(_deviceId, deviceState.InputsStates);
                for (int i = 0; i < inputs24.Length; i++)
                {
                    events24.Add(new LogEvents
                    {
                        EventText = GetEventText(deviceState.InputsStates[i], inputs24[i]),
                        DeviceId = _deviceId
                    });
                    evTexts.Add(events24[i].EventText);
                }
            }
            else
            {
                // A failure appends an error entry, with no DeviceId, to whatever events24 already
                // holds, and the toast repeats every entry so far. Example: a success with ten
                // flags, then a failure, gives a toast of eleven lines.
                if (events24 == null)
                    events24 = new List<LogEvents>();
                events24.Add(new LogEvents
                {
                    EventText = TranslateCommon.GetString("24Error")
                });
                foreach (var item in events24)
                    evTexts.Add(item.EventText);
            }
            // All texts go out in one toast, one per line.
            DependencyToastHelper.MakeAToast(string.Join(Environment.NewLine, evTexts));
        }

        /// <summary>
        /// Example: a named input "Door" that is on gives the Input text, then " Door: ", then the
        /// 24On text. An unnamed wired input 2 gives Input, WiredInput and " №2: " before the
        /// on/off text. An unnamed unwired input 5 ends in " №5", followed directly by the on/off
        /// text. InputType true means wired.
        /// </summary>
        private string GetEventText(InputState inputState, bool isOn)
        {
            string evText;

            if (!string.IsNullOrEmpty(inputState.Name))
                evText = TranslateCommon.GetString("Input") + string.Format(" {0}: ", inputState.Name);
            else
            {
                evText = TranslateCommon.GetString("Input") + " ";
                if (!inputState.InputType)
                    evText += TranslateCommon.GetString("UnwiredInput") +
                        string.Format(" №{0}", inputState.Number.ToString());
                else
                    evText += TranslateCommon.GetString("WiredInput") +
                        string.Format(" №{0}: ", inputState.Number.ToString());
            }

            evText += isOn ? TranslateCommon.GetString("24On") : TranslateCommon.GetString("24Off");
            return evText;
        }
        private async void NavigateToSensorAsync(string Sensor)
        {

            // Any value other than the two input keys, null included, opens the
            // TermoSensorViewModel page for SelectedSensor.
            switch (Sensor)
            {
                case "UnWiredInput":
                   await Navigation.PushAsync<UnwiredInputViewModel>((vm, page) =>
                    {
                        vm.Init(SelectedUnwiredInput);
                    });
                    break;
                case "WiredInput":
                    await Navigation.PushAsync<WiredInputViewModel>((vm, page) =>
                    {
                        vm.Init(SelectedWiredInput);
                    });
                    break;
                default:
                    await Navigation.PushAsync<TermoSensorViewModel>((vm, page) =>
                   {
                       vm.Init(SelectedSensor);
                   });
                    break;

            }
        }

        #region Commands

        /// <summary> Navigation to Common Parameters View </summary>
        public void NavigateToCommonParametersSettings()
        {
            // The push is not awaited, so the method returns before navigation completes.
            Navigation.PushAsync<GeneralSettingsViewModel>((vm, page) =>
            {
                vm.Init(_deviceId);
            });

        }
        #endregion Commands

        #region Public Methods
        public async Task Init(int deviceId = 1, DeviceType deviceType = DeviceType.ObsaTecSix)
        {
            // deviceState must be loaded before the selections below, because GetUnwiredInputs,
            // GetWiredInputs and GetTermoSensors read it.
            _deviceId = deviceId;
            deviceState = DataHelper.Instance.GetDeviceState(_deviceId);
            accountInformation = DataHelper.Instance.GetAccountInformation();
            phones = DataHelper.Instance.GetPhones(_deviceId);
            if (Device.RuntimePlatform == Device.Android)
                simInfoList = SmsHelper.GetSimInfoList() == null ? new List<SimInfo>() : SmsHelper.GetSimInfoList();
            // Each of these lists needs at least one entry, or indexing [0] throws.
            SelectedUnwiredInput = GetUnwiredInputs[0];
            SelectedWiredInput =  GetWiredInputs[0];
            SelectedSensor = GetTermoSensors[0];
            // Null when no phone has Position 1. ChangePhomeNumber then does nothing.
            SelectedPhone = phones.FirstOrDefault(p => p.Position == 1);
            // A SimNumber of -1 leaves selectedIndex unchanged, and FindIndex also gives -1 when
            // the stored id is not in the list. The backing field is set directly, so the
            // SelectedIndex setter does not save again.
            if (App.SimNumber != -1)
                selectedIndex = simInfoList.FindIndex(obj => obj.SubscriptionId == App.SimNumber);
        }

        /// <summary>
        /// Builds a fixed account, a device record and an empty DeviceState for _deviceId, and
        /// saves the account and the device. It also fills phones in memory with positions 1 to 5
        /// without saving them.
        /// </summary>
        private void hardCode()
        {
            accountInformation = new AccountInformation()
            {
                Email = "",
                FirstName = "1st",
                LastName = "2nd",
                Password = "pass",
                UserName = "name",
                PhonePassword = "0000",
                IsSecuredByPhonePassword = true,
                Region = "Uganda",
                IsAgree = true
            };
            DataHelper.Instance.SaveAccountInformation(accountInformation);
            DataHelper.Instance.SaveDevice(new Devices()
            {
                DeviceType = 1,
                Name = TranslateCommon.GetString("NewDeviceName"),
                IsMain = true,
                IsSms = true,
                IsArmed = true,
                PowerStateOn = 2,
                PowerOnName = "От сети",
                PowerAkbName = "Аккумулятор",
                PowerOffName = "Питание выключено",
                CreatedOn = DateTime.Now,
                Number = "231243546587000",
                IsPowerMain = false,
                NetworkType = 1,
                NetworkSignalLevel = 45,
                Password = "qwertyuiop"
            });
            DeviceRegisterViewModel.CreateDeviceState(_deviceId, new DeviceState());
            phones = new List<Phone>()
            {
                new Phone() {  Position = 1 , SettingId = _deviceId , PhoneNumber = "+7 910 1234567"},
                new Phone() {  Position = 2 , SettingId = _deviceId , PhoneNumber = "22"},
                new Phone() {  Position = 3 , SettingId = _deviceId , PhoneNumber = "33"},
                new Phone() {  Position = 4 , SettingId = _deviceId , PhoneNumber = "44"},
                new Phone() {  Position = 5 , SettingId = _deviceId , PhoneNumber = "55"}
            };
        }
        #endregion Public Methods
        #region Public Properties
        public bool IsAndroid
        {
            get
            {
                // True only on Android with more than one SIM: two SIMs give true, one gives
                // false.
                return (Device.OS == TargetPlatform.Android && simInfoList.Count > 1);
            }
        }
        public List<string>SimInfo
        {
            get
            {
                var sims = new List<string>();
                var platform = Device.RuntimePlatform;
                switch (platform)
                {
                    case Device.Android:
                        // Each entry is the SIM's name, a space, then its number. Example: name
                        // "A" and number "123" give "A 123".
                        foreach (var sim in simInfoList)
                        {
                            sims.Add(sim.Name + " "+ sim.PhoneNumber);

                        }
                        return sims;
                    default:
                        return sims;
                }
                
            }
        }
        /// <summary>
        /// The setter needs a valid index into simInfoList. It stores that SIM's SubscriptionId and
        /// persists it, and SaveAccToDb also copies it to App.SimNumber.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                selectedIndex = value;
				accountInformation.SelectedSim = simInfoList[value].SubscriptionId;
				SaveAccToDb();
			}
        }
        /// <summary>
        /// The password is changed in memory only. PasswordChanged checks it and saves it.
        /// </summary>
        public string ChangePasswordForApp
        {
            get
            {
                return accountInformation.PhonePassword;
            }
            set
            {
                accountInformation.PhonePassword = value;
                raisePropertyChanged("ChangePasswordForApp");
            }
        }

        /// <summary>
        /// The flag is changed in memory only. PasswordChanged acts on it and saves it.
        /// </summary>
        public bool IsUsePassword
        {
            get
            {
                return accountInformation.IsSecuredByPhonePassword;
            }
            set
            {
                accountInformation.IsSecuredByPhonePassword = value;
                raisePropertyChanged("IsUsePassword");
            }
        }

        private void SwitchPass()
        {
            PasswordChanged();
        }

        /// <summary>
        /// These ten properties read and write deviceState.InputsStates by fixed index, so
        /// InputsStates needs at least ten entries. Nothing is sent or saved until Set24,
        /// SetUnwired24 or SaveToDb runs.
        /// </summary>
        public bool OnInput1
        {
            get { return deviceState.InputsStates[0].IsControl24On; }
            set
            {
                deviceState.InputsStates[0].IsControl24On = value;
            }
        }
        public bool OnInput2
        {
            get { return deviceState.InputsStates[1].IsControl24On; }
            set
            {
                deviceState.InputsStates[1].IsControl24On = value;
            }
        }
        public bool OnInput3
        {
            get { return deviceState.InputsStates[2].IsControl24On; }
            set
            {
                deviceState.InputsStates[2].IsControl24On = value;
            }
        }
        public bool OnInput4
        {
            get { return deviceState.InputsStates[3].IsControl24On; }
            set
            {
                deviceState.InputsStates[3].IsControl24On = value;
            }
        }
        public bool OnUnwiredInput1
        {
            get { return deviceState.InputsStates[4].IsControl24On; }
            set
            {
                deviceState.InputsStates[4].IsControl24On = value;
            }
        }
        public bool OnUnwiredInput2
        {
            get { return deviceState.InputsStates[5].IsControl24On; }
            set
            {
                deviceState.InputsStates[5].IsControl24On = value;
            }
        }
        public bool OnUnwiredInput3
        {
            get { return deviceState.InputsStates[6].IsControl24On; }
            set
            {
                deviceState.InputsStates[6].IsControl24On = value;
            }
        }
        public bool OnUnwiredInput4
        {
            get { return deviceState.InputsStates[7].IsControl24On; }
            set
            {
                deviceState.InputsStates[7].IsControl24On = value;
            }
        }
        public bool OnUnwiredInput5
        {
            get { return deviceState.InputsStates[8].IsControl24On; }
            set
            {
                deviceState.InputsStates[8].IsControl24On = value;
            }
        }
        public bool OnUnwiredInput6
        {
            get { return deviceState.InputsStates[9].IsControl24On; }
            set
            {
                deviceState.InputsStates[9].IsControl24On = value;
            }
        }

        /// <summary>
        /// The getter shows the selected phone's stored number. The setter keeps the typed value
        /// apart in phoneNumber, which ChangePhomeNumber sends.
        /// </summary>
        public string PhoneNumber
        {
            get
            {

                return selectedPhone?.PhoneNumber;
            }
            set
            {
                if (phoneNumber != value)
                {
                    phoneNumber = value;
                }
            }
        }

        private async void ChangePhomeNumber()
        {
            // A device with no stored phones has none to change.
            if (SelectedPhone == null)
                return;
            if (App.Instance.UseOnlySMS)
            {
                if (!SmsHelper.CheckSim())
                {
                    await DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"));
                    return;
                }
                // Sends the pending phoneNumber for the selected phone's Position.
                if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.AddPhone(SelectedPhone.Position, phoneNumber)))
                {
                    await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"));
                    return;
                }
                // In SMS mode the local phone record changes only when the Android handler sees
                // IsPhoneAdded. On other platforms it is not updated here.
                if (App.PlatformIsAndroid)
                    SmsHelper.ReceiveSms += SmsHelper_ReceiveSmsPhone;
                else
                    Flag = SmsCommand.ChangePhone;
                return;
            }

            // In socket mode the local record is updated right after sending, without waiting for
            // a reply.
            App.Instance.SocketHelper.Send(new SavePhoneReq()
            {
                DeviceId = App._deviceId,
                Phone = phoneNumber,
                Position = SelectedPhone.Position
            }, SocketMessageType.UpdatePhoneNumber);
            selectedPhone.PhoneNumber = phoneNumber;
            DataHelper.Instance.SavePhone(_deviceId, selectedPhone);
        }

        private void SmsHelper_ReceiveSmsPhone(string message)
        {
            try
            {
                // Any other SMS leaves the handler subscribed, so it keeps listening until a
                // confirmation arrives.
                if (SMSTextService.Instance.Incoming.IsPhoneAdded(message))
                {
                    selectedPhone.PhoneNumber = phoneNumber;
                    DataHelper.Instance.SavePhone(_deviceId, selectedPhone);
                    SmsHelper.ReceiveSms -= SmsHelper_ReceiveSmsPhone;
                }
            }
            catch { }
        }
        /// <summary>
        /// Returns the list loaded by Init.
        /// </summary>
        public IList<Phone> GetPhones
        {
            get { return phones;}
        }

        /// <summary>
        /// A new selection only raises PhoneNumber, so the field shows the stored number of the
        /// newly selected phone. The pending phoneNumber is not touched.
        /// </summary>
        public Phone SelectedPhone
        {
            get { return selectedPhone; }
            set
            {
                if (selectedPhone != value)
                {
                    selectedPhone = value;
                    raisePropertyChanged("PhoneNumber");
                }
            }
        }

        /// <summary>
        /// InputType true marks a wired input. The list keeps InputsStates order and is rebuilt on
        /// each read.
        /// </summary>
        public IList<InputState> GetWiredInputs
        {
            get { return deviceState.InputsStates.Where(s => s.InputType).ToList(); }
        }

        public string SelectedWiredInputNumber
        {
            get
            { 
                return selectedWiredInputNumber;
            }
            set
            {
                selectedWiredInputNumber = value;
            }
        }

        /// <summary>
        /// The value must not be null, because its Number is read to fill SelectedWiredInputNumber.
        /// </summary>
        public InputState SelectedWiredInput
        {
            get { return selectedWiredInput; }
            set
            {
                if (selectedWiredInput != value)
                {
                    selectedWiredInput = value;
                    SelectedWiredInputNumber = selectedWiredInput.Number.ToString();
                    OnPropertyChanged("SelectedWiredInput");
                }
            }
        }

        public IList<InputState> GetUnwiredInputs
        {
            get { return deviceState.InputsStates.Where(s => !s.InputType).ToList(); }
        }

        /// <summary>
        /// No change notification is raised here.
        /// </summary>
        public InputState SelectedUnwiredInput
        {
            get { return selectedUnwiredInput; }
            set
            {
                if (selectedUnwiredInput != value)
                {
                    selectedUnwiredInput = value;
                }
            }
        }

        /// <summary>
        /// Returns a new list on each read, in SensorStates order.
        /// </summary>
        public IList<SensorState> GetTermoSensors
        {
            get { return deviceState.SensorStates.ToList(); }
        }

        public SensorState SelectedSensor { get; set; }
        #endregion Public Properties

        /// <summary>
        /// Checks the password settings and applies them.
        /// </summary>
        private async void PasswordChanged()
        {
            if (IsUsePassword)
            {
                // An empty password is replaced by "0000" and shown. The method then returns
                // without an alert or a save.
                if (string.IsNullOrEmpty(accountInformation.PhonePassword))
                {
                    accountInformation.PhonePassword = "0000";
                    raisePropertyChanged("ChangePasswordForApp");
                    return;
                }
                // Accepted lengths are 4 to 6. "123" shows the short error, "1234567" shows the
                // long error, and "12345" passes. Both error paths return without saving.
                if (!string.IsNullOrEmpty(accountInformation.PhonePassword) && accountInformation.PhonePassword.Length < 4)
                {
                    await DisplayAlert(TranslateCommon.GetString("AlertError"), TranslateCommon.GetString("LoginPasswordShort"), "OK");
                    return;
                }
                if (!string.IsNullOrEmpty(accountInformation.PhonePassword) && accountInformation.PhonePassword.Length > 6)
                {
                    await DisplayAlert(TranslateCommon.GetString("AlertError"), TranslateCommon.GetString("LoginPasswordLong"), "OK");
                    return;
                }
                await DisplayAlert(TranslateCommon.GetString("AlertSuccess"), TranslateCommon.GetString("PassConfirmed"), TranslateCommon.GetString("AlertOK"));
            }
            else
            {
                // Only the default "0000" is cleared. A password the user typed is kept when
                // protection is turned off.
                if (accountInformation.PhonePassword == "0000")
                {
                    accountInformation.PhonePassword = "";
                    raisePropertyChanged("ChangePasswordForApp");
                }
                accountInformation.IsSecuredByPhonePassword = false;
                await DisplayAlert(TranslateCommon.GetString("AlertSuccess"), TranslateCommon.GetString("PassUnset"), TranslateCommon.GetString("AlertOK"));
            }

            // Reached only after a success alert. It copies the result to App, then persists it.
            App.PhonePassword = accountInformation.PhonePassword;
            App.IsDevicePasswordShow = accountInformation.IsSecuredByPhonePassword;
            SaveAccToDb();
        }
        /// <summary>
        /// Copies the selected SIM to App.SimNumber, then saves the whole account record.
        /// </summary>
        private void SaveAccToDb()
        {
            App.SimNumber = accountInformation.SelectedSim;
            DataHelper.Instance.SaveAccountInformation(accountInformation);
        }

        public override bool HandleBackPressed(Page page)
        {
            // The menu is toggled on every press. The counting below depends on IsMenuShown after
            // that toggle.
            App.Instance.ToggleMenu();
            backPressedTimes += 1;
            if (!App.Instance.IsMenuShown)
            {
                if (backPressedTimes == 1)
                {
                    // The first press shows a toast and opens a three-second window, and a press
                    // that finds the counter above 1 goes to the base handler. Example: press once
                    // and wait three seconds, and the timer resets the counter to 0.
                    DependencyToastHelper.MakeAShortToast(TranslateCommon.GetString("MenuToast"), TranslateCommon.GetString("BackToast"));

                    Device.StartTimer(new TimeSpan(0, 0, 3), () =>
                    {
                        if (backPressedTimes != 2)
                        {
                            backPressedTimes = 0;
                        }
                        return false; // runs again, or false to stop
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
            // True marks the press as handled, so the page is kept.
            return true;
        }
        public void OnDisappearing()
        {
            SaveToDb();
        }
        /// <summary>
        /// Only the first call writes anything. isSaved is set even when nothing was saved, so
        /// later disappearances of the same view model do nothing.
        /// </summary>
        private void SaveToDb()
        {
            if (!isSaved)
            {
                DataHelper.Instance.SaveDeviceState(deviceState);
                if (events24 != null)
                    DataHelper.Instance.SaveNewEvents(_deviceId, events24);
            }
            isSaved = true;
        }
    }

    /// <summary>
    /// Declares no members of its own and only inherits CoreViewModel.
    /// </summary>
    public class SheduleForExitViewModel : CoreViewModel
    {
    }
}
