/*
 * Backs a page that edits one device's general settings: alarm and notification switches, arm and
 * disarm delays, state level, the output used when armed, and the light type. Init loads the
 * settings and state from DataHelper. In server mode it also requests fresh settings over
 * SocketHelper. Every bound property reads and writes straight into the one deviceSettings object.
 * GoBack, also reached from HandleBackPressed, asks whether to save. It then either sends the
 * values by SMS and saves at once, or sends them to the server and saves only when the server
 * answers true, storing the settings and a readable event text in the local database.
 */
using Core;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using obsaTec.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class GeneralSettingsViewModel : CoreViewModel
    {
        /// <summary>
        /// Id used for every local database read and write; the socket messages carry App._deviceId
        /// instead.
        /// </summary>
        private int _deviceId;
        /// <summary>
        /// Supplies the device's outputs to SelectedExit and GetOutputs; it is loaded once in Init
        /// and never refreshed from the server.
        /// </summary>
        private DeviceState deviceState;
        /// <summary>
        /// The single settings object behind all Switch, delay, level, exit and light properties;
        /// it is replaced wholesale when the server's settings arrive.
        /// </summary>
        private DeviceSettings deviceSettings;
        /// <summary>
        /// Output code for the SMS and the event text, set in GoBack from OutputArmNumber: outputs
        /// 7 and 8 give 1 and 2, outputs 1 and 2 give 3 and 4.
        /// </summary>
        private int exit;
        /// <summary>
        /// Picker items ordered so that an item's index equals the DeviceStateLevel value minus
        /// one.
        /// </summary>
        private List<string> levelState;
        private string selectedItem;
        public List<string> LightType { get; set; }

        public System.Windows.Input.ICommand GoBackCommand
        {
            get { return GetCommand(GoBack, "GoBackCommand"); }
        }

        public bool IsNotSmsOnly
        {
            get { return !App.Instance.UseOnlySMS; }
        }

        /// <summary>
        /// One event object for the whole page; its text is rewritten before each save and stored
        /// through SaveNewEvent.
        /// </summary>
        private LogEvents eventGeneral = new LogEvents();
        public GeneralSettingsViewModel()
        {
            // Indexes 0 and 1 line up with SelectedLightType, which is the Indicator value minus
            // one.
            LightType = new List<string> { TranslateCommon.GetString("Diode"), TranslateCommon.GetString("OutsideIndicator") };
            raisePropertyChanged("LightType");
        }

        /// <summary>
        /// Precondition: deviceSettings.StateLevel must be 1 to 3, since its value minus one
        /// indexes the three-item levelState; a value of 2, for example, picks index 1. The handler
        /// is subscribed before Send so it is already in place when the reply arrives.
        /// </summary>
        public void Init(int deviceId = 1)
        {
            // In server mode this asks for fresh settings while the local copy below is loaded;
            // the reply, stored by SocketHelper, replaces it on the page unless the user saved first.
            if (!App.Instance.UseOnlySMS)
            {
                SocketHelper.MessagesReceived += SocketHelper_SettingsReceived;
                App.Instance.SocketHelper.Send(new DeviceStateReq() { DeviceId = App._deviceId }, SocketMessageType.GetSettings6);
            }

            _deviceId = deviceId;
            deviceSettings = DataHelper.Instance.GetDeviceSettings(deviceId);
            deviceState = DataHelper.Instance.GetDeviceState(deviceId);

            levelState = new List<string>
            {TranslateCommon.GetString("HighLevel"),TranslateCommon.GetString("LowLevel"),TranslateCommon.GetString("TouchMemory")};
            // The SelectedItem getter reads StateLevel directly, so the string assigned here only
            // lands in the selectedItem field.
            SelectedItem = levelState[(int)deviceSettings.StateLevel - 1].ToString();
            raisePropertyChanged("SelectedItem");
        }

        /// <summary>
        /// Async void, so callers such as HandleBackPressed continue without waiting for the prompt
        /// or for the sending.
        /// </summary>
        private async void GoBack()
        {
            // Declining skips all sending and saving but still pops the page; edits already
            // written into deviceSettings never reach the database.
            if (await CoreViewModel.DisplayAlertPrompt("Attention", "SaveYourChanges", "Save", "DontSave"))
            {
                if (App.Instance.UseOnlySMS)
                {
                    // Outputs other than 1, 2, 7 and 8 leave exit at 0, which the event text shows
                    // as NotOnExit. Example: OutputArmNumber 8 gives 8 - 6 = 2.
                    this.exit = 0;

                    if (this.deviceSettings.OutputArmNumber == 7 ||
                        this.deviceSettings.OutputArmNumber == 8)
                    {
                        this.exit = this.deviceSettings.OutputArmNumber - 6;
                    }
                    else if (this.deviceSettings.OutputArmNumber == 1 ||
                             this.deviceSettings.OutputArmNumber == 2)
                    {
                        this.exit = this.deviceSettings.OutputArmNumber + 2;
                    }

                    // Both failures here return before PopAsync, so the page stays open with the
                    // edits still in place.
                    if (!SmsHelper.CheckSim())
                    {
                        await CoreViewModel.DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"), false);
                        return;
                    }

                    // The SMS carries the mapped exit code rather than OutputArmNumber, and
                    // SelectedLightType + 1, which equals the Indicator value.
                    if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.SetBaseParameters(
                        deviceSettings.StateLevel, SwitchOnGuardOn, SwitchOnGuardOff, SwitchSoundOnOff, SwitchPowerVoltageControl,
                        SwitchExternalSource, SwitchSMSTiming, SwitchMicOn, SwitchSendSMS, exit, SwitchSMSSend, SwitchMakeCall, SelectedLightType+1,
                        SwitchAllNumbersSMSSend)))
                    {
                        await CoreViewModel.DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"), false);
                        return;
                    }

                    // SMS mode has no reply to wait for, so a successful SendSms alone leads to
                    // the local save.
                    CreateEventAndSaveToDb();
                }
                else
                {
                    // exit is computed here only for the event text built after the server
                    // confirms; outputs outside 1, 2, 7 and 8 leave it at its previous value.
                    if (this.deviceSettings.OutputArmNumber == 7 ||
                        this.deviceSettings.OutputArmNumber == 8)
                    {
                        this.exit = this.deviceSettings.OutputArmNumber - 6;
                    }
                    else if (this.deviceSettings.OutputArmNumber == 1 ||
                             this.deviceSettings.OutputArmNumber == 2)
                    {
                        this.exit = this.deviceSettings.OutputArmNumber + 2;
                    }

                    // Dropping the settings handler first keeps a late GetSettings6 reply from
                    // overwriting the values being saved.
                    SocketHelper.MessagesReceived -= SocketHelper_SettingsReceived;
                    // Unlike the SMS, the server gets OutputArmNumber and Indicator as stored,
                    // plus both delays.
                    App.Instance.SocketHelper.Send(new DeviceEditSettingsReq6()
                    {
                        DeviceId = App._deviceId,
                        StateLevel = deviceSettings.StateLevel,
                        ArmDelay = deviceSettings.ArmDelay,
                        DisarmDelay = deviceSettings.DisarmDelay,
                        SendSmsArm = SwitchOnGuardOn,
                        SendSmsDisarm = SwitchOnGuardOff,
                        Sound = SwitchSoundOnOff,
                        PowerControl = SwitchPowerVoltageControl,
                        ExternalIbp = SwitchExternalSource,
                        AddTimeToSms = SwitchSMSTiming,
                        TurnOnMicrophone = SwitchMicOn,
                        SendSmsState = SwitchSendSMS,
                        OutputArmNumber = deviceSettings.OutputArmNumber,
                        AlarmCall = SwitchMakeCall,
                        AlarmSendSms = SwitchSMSSend,
                        Indicator = deviceSettings.Indicator,
                        SendSmsToAll = SwitchAllNumbersSMSSend,
                    }, SocketMessageType.SetSettings6);
                    // The local save happens in this handler when the reply comes, which can be
                    // after the page has already been popped below.
                    SocketHelper.MessagesReceived += SocketHelper_MessagesReceived;
                }
            }
            // Reached on every path except the two SMS failures.
            await Navigation.PopAsync(true);
        }

        /// <summary>
        /// Only the first DeviceSettings message is taken; afterwards the handler is gone. The new
        /// values go to the page but are stored locally only if the user later saves.
        /// </summary>
        private void SocketHelper_SettingsReceived(object message)
        {
            if (!(message is DeviceSettings))
                return;
            SocketHelper.MessagesReceived -= SocketHelper_SettingsReceived;
            deviceSettings = (DeviceSettings)message;
            // Each bound value by name: a change of every property would reset the pickers' lists.
            foreach (var name in new[] { nameof(SelectedLevel), nameof(GuardOn), nameof(GuardOff), nameof(SwitchOnGuardOn), nameof(SwitchOnGuardOff),
                nameof(SwitchSoundOnOff), nameof(SwitchPowerVoltageControl), nameof(SwitchExternalSource), nameof(SwitchSMSTiming), nameof(SwitchMicOn),
                nameof(SwitchSendSMS), nameof(SelectedExit), nameof(SwitchMakeCall), nameof(SwitchSMSSend), nameof(SelectedLightType), nameof(SwitchAllNumbersSMSSend) })
                raisePropertyChanged(name);
        }

        /// <summary>
        /// Only true or a ResultWithError ends the wait; false or any other message leaves the
        /// handler subscribed.
        /// </summary>
        private void SocketHelper_MessagesReceived(object message)
        {
            if (message is bool && (bool)message)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                CreateEventAndSaveToDb();
            }
            else if (message is ResultWithError)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
                // On an error nothing is saved locally; the server's text is only shown as a
                // toast.
                DependencyToastHelper.MakeAToast(((ResultWithError)message).ErrorText);
            }
        }

        /// <summary>
        /// Uses the current switch values and exit, so it must run after GoBack has set exit; the
        /// toast shows the same text that is stored with the event.
        /// </summary>
        private void CreateEventAndSaveToDb()
        {
            eventGeneral.EventText = ConstructEventText(this.exit);
            DependencyToastHelper.MakeAToast(eventGeneral.EventText);
            SaveToDb();
        }

        /// <summary>
        /// Each line is a translated label plus Yes or No or a value. They are joined with
        /// Environment.NewLine in this order: header with device name, level, the eight switches s1
        /// to s8, the exit line, alarm SMS, alarm call, light type and send-to-all.
        /// </summary>
        private string ConstructEventText(int exit)
        {
            var device = DataHelper.Instance.GetDeviceById(_deviceId);
            string s1 = SwitchOnGuardOn ? TranslateCommon.GetString("GuardOnSms") + ": " + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("GuardOnSms") + ": " + TranslateCommon.GetString("No");
            string s2 = SwitchOnGuardOff ? TranslateCommon.GetString("GuardOffSms") + ": " + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("GuardOffSms") + ": " + TranslateCommon.GetString("No");
            string s3 = SwitchSoundOnOff ? TranslateCommon.GetString("SoundSignal") + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("SoundSignal") + TranslateCommon.GetString("No");
            string s4 = SwitchPowerVoltageControl ? TranslateCommon.GetString("PowerVoltageControl") + ": " + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("PowerVoltageControl") + ": " + TranslateCommon.GetString("No");
            string s5 = SwitchExternalSource ? TranslateCommon.GetString("ExternalSource") + ": " + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("ExternalSource") + ": " + TranslateCommon.GetString("No");
            string s6 = SwitchSMSTiming ? TranslateCommon.GetString("SMSTiming") + ": " + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("SMSTiming") + ": " + TranslateCommon.GetString("No");
            string s7 = SwitchMicOn ? TranslateCommon.GetString("MicOnCall") + ": " + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("MicOnCall") + ": " + TranslateCommon.GetString("No");
            string s8 = SwitchSendSMS ? TranslateCommon.GetString("SendSmsOnCall") + ": " + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("SendSmsOnCall") + ": " + TranslateCommon.GetString("No");

            string s9;
            string s10 = TranslateCommon.GetString("OnExitWhenGuardOn") + ": ";
            // Codes 1 to 4 come from GoBack's mapping (7 to 1, 8 to 2, 1 to 3, 2 to 4); 0 and any
            // other value give NotOnExit.
            switch (exit)
            {
                case 1:
                    s10 += TranslateCommon.GetString("OnRele1");
                    break;
                case 2:
                    s10 += TranslateCommon.GetString("OnRele2");
                    break;
                case 3:
                    s10 += TranslateCommon.GetString("OnExit1");
                    break;
                case 4:
                    s10 += TranslateCommon.GetString("OnExit2");
                    break;
                default:
                    s10 += TranslateCommon.GetString("NotOnExit");
                    break;
            }
            s9 = SwitchSMSSend ? TranslateCommon.GetString("SendSMSOnAlarm") + ": " + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("SendSMSOnAlarm") + ": " + TranslateCommon.GetString("No");
            string s11 = SwitchMakeCall ? TranslateCommon.GetString("CallOnAlarm") + ": " + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("CallOnAlarm") + ": " + TranslateCommon.GetString("No");
            // Any Indicator other than Led is shown as OutsideIndicator.
            string s12 = deviceSettings.Indicator == Indicator.Led ? TranslateCommon.GetString("LightType") + TranslateCommon.GetString("Diode") : TranslateCommon.GetString("LightType") + TranslateCommon.GetString("OutsideIndicator");
            string s13 = SwitchAllNumbersSMSSend ? TranslateCommon.GetString("SendSmsOnAllNumbers") + ": " + TranslateCommon.GetString("Yes") : TranslateCommon.GetString("SendSmsOnAllNumbers") + ": " + TranslateCommon.GetString("No");

            // The level line shows the name of the StateLevel enum value, not the translated
            // picker item.
            var parameters = new List<string>
            {
                TranslateCommon.GetString("Device") + string.Format(" {0}: ", device.Name) + TranslateCommon.GetString("GeneralSettingsChanged"),
                TranslateCommon.GetString("Level") + deviceSettings.StateLevel,
                s1,
                s2,
                s3,
                s4,
                s5,
                s6,
                s7,
                s8,
                s10,
                s9,
                s11,
                s12,
                s13
            };
            return string.Join(Environment.NewLine, parameters);
        }

        /// <summary>
        /// Each Switch property passes straight through to one deviceSettings field and raises no
        /// change notice itself. The view refreshes them only when SocketHelper_SettingsReceived
        /// raises them by name.
        /// </summary>
        public bool SwitchOnGuardOn
        {
            get { return deviceSettings.SendSmsArm; }
            set { deviceSettings.SendSmsArm = value; }
        }

        public bool SwitchOnGuardOff
        {
            get { return deviceSettings.SendSmsDisarm; }
            set { deviceSettings.SendSmsDisarm = value; }
        }

        public bool SwitchSoundOnOff
        {
            get { return deviceSettings.Sound; }
            set { deviceSettings.Sound = value; }
        }

        public bool SwitchPowerVoltageControl
        {
            get { return deviceSettings.PowerControl; }
            set { deviceSettings.PowerControl = value; }
        }

        public bool SwitchExternalSource
        {
            get { return deviceSettings.ExternalIbp; }
            set { deviceSettings.ExternalIbp = value; }
        }

        public bool SwitchSMSTiming
        {
            get { return deviceSettings.AddTimeToSms; }
            set { deviceSettings.AddTimeToSms = value; }
        }

        public bool SwitchMicOn
        {
            get { return deviceSettings.TurnOnMicrophone; }
            set { deviceSettings.TurnOnMicrophone = value; }
        }

        public bool SwitchSendSMS
        {
            get { return deviceSettings.SendSmsState; }
            set { deviceSettings.SendSmsState = value; }
        }

        public bool SwitchMakeCall
        {
            get { return deviceSettings.AlarmCall; }
            set { deviceSettings.AlarmCall = value; }
        }

        public bool SwitchSMSSend
        {
            get { return deviceSettings.AlarmSendSms; }
            set { deviceSettings.AlarmSendSms = value; }
        }

        public bool SwitchAllNumbersSMSSend
        {
            get { return deviceSettings.SendSmsToAll; }
            set { deviceSettings.SendSmsToAll = value; }
        }

        /// <summary>
        /// The picker index is zero-based and DeviceStateLevel one-based: index 0 stores 1, and a
        /// StateLevel of 3 reads as 2.
        /// </summary>
        public int SelectedLevel
        {
            get { return (int)deviceSettings.StateLevel - 1; }
            set { deviceSettings.StateLevel = (DeviceStateLevel)(value + 1); }
        }

        public List<string> LevelState
        {
            get { return levelState; }
        }

        public string SelectedItem
        {
            get { return deviceSettings.StateLevel.ToString(); }
            set { selectedItem = value; }
        }

        /// <summary>
        /// Text that long.TryParse rejects, such as an empty entry or "5s", stores 0, because
        /// TryParse sets number to 0 on failure.
        /// </summary>
        public string GuardOn
        {
            get { return deviceSettings.ArmDelay.ToString(); }
            set
            {
                long number;
                long.TryParse(value, out number);
                deviceSettings.ArmDelay = number;
            }
        }

        /// <summary>
        /// Parsed the same way as GuardOn: unparsable text gives a delay of 0.
        /// </summary>
        public string GuardOff
        {
            get { return deviceSettings.DisarmDelay.ToString(); }
            set
            {
                long number;
                long.TryParse(value, out number);
                deviceSettings.DisarmDelay = number;
            }
        }

        /// <summary>
        /// Matches outputs by Number when reading and by Name when writing; with duplicate names
        /// the first match wins. Any name not found, including the NoExits entry from GetOutputs,
        /// stores 0.
        /// </summary>
        public string SelectedExit
        {
            get {
                // When no output carries the stored number, the NoExits text is shown, matching
                // the first entry of GetOutputs.
                if (deviceState.OutputsStates.FirstOrDefault(o => o.Number == deviceSettings.OutputArmNumber) == null)
                {
                    return TranslateCommon.GetString("NoExits");
                }
                return deviceState.OutputsStates.FirstOrDefault(o => o.Number == deviceSettings.OutputArmNumber).Name;
            }
            set {
                var res = deviceState.OutputsStates.FirstOrDefault(o => o.Name == value);
                if (res != null)
                    deviceSettings.OutputArmNumber = res.Number;
                else
                    deviceSettings.OutputArmNumber = 0;
            }
        }

        /// <summary>
        /// Example: an Indicator value of 2 reads as index 1, the OutsideIndicator entry of
        /// LightType.
        /// </summary>
        public int SelectedLightType
        {
            // The picker's index is zero-based and Indicator one-based, as in SelectedLevel.
            get { return (int)deviceSettings.Indicator - 1; }
            set { deviceSettings.Indicator = (Indicator)(value + 1); }
        }

        /// <summary>
        /// Item list for the exit picker: NoExits first, then output names in OutputsStates order.
        /// Picking the first entry therefore sets OutputArmNumber to 0 through SelectedExit.
        /// </summary>
        public List<string> GetOutputs
        {
            get { var outputList = new List<string>();
                outputList.Add(TranslateCommon.GetString("NoExits"));
                outputList.AddRange(deviceState.OutputsStates.Select(s => s.Name).AsEnumerable());
                return outputList;
            }
        }

        /// <summary>
        /// Writes the whole deviceSettings object, then the event. eventGeneral is created with the
        /// view model and never reset here, so the event is stored on every save.
        /// </summary>
        private void SaveToDb()
        {
            DataHelper.Instance.SaveDeviceSettings(_deviceId, deviceSettings);
            if (eventGeneral != null)
            {
                DataHelper.Instance.SaveNewEvent(_deviceId, eventGeneral);
            }
        }


        /// <summary>
        /// Returns true at once; GoBack is not awaited, so the prompt, any sending and the PopAsync
        /// carry on afterwards.
        /// </summary>
        public override bool HandleBackPressed(Page page)
        {
            GoBack();
            return true;
        }
    }
}
