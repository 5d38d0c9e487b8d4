/*
 * Backs the settings page of one input: Init loads that input's InputSettings and its list of
 * output alarms from the local database, and almost every public property then reads or writes one
 * field of those two objects directly. Edits only change the objects in memory; nothing is stored
 * until the back button runs SaveToDb, which writes both locally and sends the settings to the
 * device. ActivateInputOn is the one exception: it sends its own InputOn message at once and
 * listens on the shared static MessagesReceived event for the reply. Init must run before the page
 * binds, since every property dereferences Settings or OutputAlarms.
 */
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using obsaTec.Services;
using Core;
using System.Collections.Generic;
using System.Linq;
using obsaTec.Helpers;
using obsaTec.Database;
using obsaTec.Database.Models;
using System.Windows.Input;
using obsaTec.Enums;
using obsaTec.Views.Components;
using System;
using obsaTec.Styles;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class UnwiredInputDetailsViewModel : CoreViewModel
    {
        /// <summary>
        /// Null until Init runs. Every property below reads or changes this one instance, so edits
        /// build up here until SaveToDb writes them out.
        /// </summary>
        private InputSettings Settings { get; set; }
        /// <summary>
        /// Looked up by Settings.Id, so Settings has to be loaded first. The output properties
        /// index entries 0 to 3, so the list needs at least four items or the first read throws.
        /// </summary>
        private List<OutputAlarm> OutputAlarms { get; set; }

        public UnwiredInputDetailsViewModel()
        {
        }

        /// <summary>
        /// The order of the two lookups matters: output alarms are found by the Id of the settings
        /// just loaded, not by inputSensorId, so swapping the lines would dereference a null
        /// Settings.
        /// </summary>
        internal void Init(int inputSensorId)
        {
            Settings = DataHelper.Instance.GetInputSettings(inputSensorId);
            OutputAlarms = DataHelper.Instance.GetOutputAlarms(Settings.Id);
        }

        /// <summary>
        /// The local copy is written first, then the device gets the settings over the socket (the
        /// send stamps the server's device id on Settings). Output alarms are only stored locally
        /// and are not sent in this method.
        /// </summary>
        private void SaveToDb()
        {
            DataHelper.Instance.SaveInputSettings(Settings.DeviceId, Settings);
            DataHelper.Instance.SaveOutputAlarms(OutputAlarms);
            App.Instance.SocketHelper.Send(Settings, SocketMessageType.SetInputSettings);
        }

        /// <summary>
        /// Back navigation is the only place in this class that stores edits. The base handler runs
        /// only after the local writes and the socket send have been issued.
        /// </summary>
        public override bool HandleBackPressed(Xamarin.Forms.Page page)
        {
            SaveToDb();
            return base.HandleBackPressed(page);
        }

        public string CurrentStateName
        {
            get
            {
                // Only On shows the normal-state name; Alarm, Off and any other value all show the
                // alarm-state name.
                if (Settings.IsOn == SensorIsOn.On)
                    return Settings.NormStateName;
                return Settings.AlarmStateName;
            }
        }

        public string InputNumber
        {
            get
            {
                // Formats as the translated label, the numero sign and the number, e.g. the label
                // followed by "№ 3" for input 3.
                return string.Format("{0} № {1}", TranslateCommon.GetString("WiredInput"), Settings.Number);
            }
        }

        public bool ActivateInputOn
        {
            get
            {
                // Alarm counts as switched on here; only Off gives false.
                return Settings.IsOn != SensorIsOn.Off;
            }
            set
            {
                // The switch's binding sets the value it reads when the page opens: nothing to send.
                if (value == ActivateInputOn)
                    return;
                // false maps to Off. true maps to On, unless IsOn is already Alarm, in which case
                // Alarm is kept.
                Settings.IsOn = !value ? SensorIsOn.Off : Settings.IsOn == SensorIsOn.Alarm ? SensorIsOn.Alarm : SensorIsOn.On;
                if (!App.Instance.UseOnlySMS)
                {
                    // Skipped when the app works by SMS only. The message always carries false as
                    // the input type and 1 for on or 0 for off. The changed Settings.IsOn is
                    // stored only later, by SaveToDb.
                    App.Instance.SocketHelper.Send(new InputOn { DeviceId = App._deviceId, Number = Settings.Number, InputType = false, IsOn = value ? 1 : 0 }, SocketMessageType.InputOn);
                }
                // Subscribes to the static event shared across view models. The handler removes
                // itself when the first matching reply arrives.
                SocketHelper.MessagesReceived += SocketHelper_MessageInputOnReceived;
            }
        }

        /// <summary>
        /// Acts on the first SensorOnRes or ResultWithError seen on the shared event without
        /// checking which input the reply is for, then detaches. IsOn was already changed by the
        /// setter, so a success reply changes nothing locally.
        /// </summary>
        private void SocketHelper_MessageInputOnReceived(object message)
        {
            // A SensorOnRes counts as success and only removes the subscription.
            if (message is SensorOnRes)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessageInputOnReceived;
            }
            else if (message is ResultWithError)
            {
                SocketHelper.MessagesReceived -= SocketHelper_MessageInputOnReceived;
                // Only the error path tells the user anything, through a toast that shows the
                // error text from the reply.
                ToastHelper.MakeAToast(((ResultWithError)message).ErrorText);
            }
        }

        public string Name
        {
            get
            {
                // A null or empty name is shown as the translated label plus the number, e.g. the
                // label followed by " 5". The fallback is only displayed; it is never written into
                // Settings here.
                if (string.IsNullOrEmpty(Settings.Name))
                    return string.Format("{0} {1}", TranslateCommon.GetString("WiredInput"), Settings.Number);
                return Settings.Name;
            }
            set
            {
                Settings.Name = value;
                // Name is the only setter in this class that raises a change notice.
                raisePropertyChanged("Name");
            }
        }

        public string AlarmStateName
        {
            get
            {
                return Settings.AlarmStateName;
            }
            set
            {
                // CurrentStateName reads this field, but no notice is raised for it, so a bound
                // label keeps the old text.
                Settings.AlarmStateName = value;
            }
        }

        public string NormStateName
        {
            get
            {
                return Settings.NormStateName;
            }
            set
            {
                // Same as AlarmStateName: CurrentStateName shows this text when the input is On,
                // but no notice is raised.
                Settings.NormStateName = value;
            }
        }

        public string StartDelay
        {
            get
            {
                return Settings.ArmDelay.ToString();
            }
            set
            {
                // int.TryParse leaves c at 0 when parsing fails, so "", "abc" or an out-of-range
                // "3000000000" all store 0, while "15" stores 15.
                int c;
                int.TryParse(value, out c);
                Settings.ArmDelay = c;
            }
        }

        public string StopDelay
        {
            get
            {
                return Settings.DisarmDelay.ToString();
            }
            set
            {
                // Same parsing rule as StartDelay: any text that fails int.TryParse becomes a
                // DisarmDelay of 0.
                int c;
                int.TryParse(value, out c);
                Settings.DisarmDelay = c;
            }
        }

        public int CurrentType
        {
            get
            {
                // Exposes the type as its integer so it can be matched against the integers in
                // Types.
                return (int)Settings.Type;
            }
        }

        public List<int> Types
        {
            get
            {
                // Builds a new list on every read. It holds every InputExtendedType value as an
                // int, sorted by underlying value as Enum.GetValues returns them. Cast<int> relies
                // on the enum's underlying type being int.
                return Enum.GetValues(typeof(InputExtendedType)).Cast<int>().ToList();
            }
        }

        public bool ControlInput24
        {
            get
            {
                return Settings.IsControl24On;
            }
            set
            {
                Settings.IsControl24On = value;
            }
        }

        public bool Autotake
        {
            get
            {
                return Settings.IsAutoArm;
            }
            set
            {
                Settings.IsAutoArm = value;
            }
        }

        /// <summary>
        /// The eight SendSMSOnNumber properties map number N to index N−1 of
        /// SendSmsDuringAlarmPhones, e.g. number 8 is index 7. That collection therefore needs at
        /// least eight entries.
        /// </summary>
        public bool SendSMSOnNumber1
        {
            get
            {
                return Settings.SendSmsDuringAlarmPhones[0];
            }
            set
            {
                Settings.SendSmsDuringAlarmPhones[0] = value;
            }
        }

        public bool SendSMSOnNumber2
        {
            get
            {
                return Settings.SendSmsDuringAlarmPhones[1];
            }
            set
            {
                Settings.SendSmsDuringAlarmPhones[1] = value;
            }
        }

        public bool SendSMSOnNumber3
        {
            get
            {
                return Settings.SendSmsDuringAlarmPhones[2];
            }
            set
            {
                Settings.SendSmsDuringAlarmPhones[2] = value;
            }
        }

        public bool SendSMSOnNumber4
        {
            get
            {
                return Settings.SendSmsDuringAlarmPhones[3];
            }
            set
            {
                Settings.SendSmsDuringAlarmPhones[3] = value;
            }
        }

        public bool SendSMSOnNumber5
        {
            get
            {
                return Settings.SendSmsDuringAlarmPhones[4];
            }
            set
            {
                Settings.SendSmsDuringAlarmPhones[4] = value;
            }
        }

        public bool SendSMSOnNumber6
        {
            get
            {
                return Settings.SendSmsDuringAlarmPhones[5];
            }
            set
            {
                Settings.SendSmsDuringAlarmPhones[5] = value;
            }
        }

        public bool SendSMSOnNumber7
        {
            get
            {
                return Settings.SendSmsDuringAlarmPhones[6];
            }
            set
            {
                Settings.SendSmsDuringAlarmPhones[6] = value;
            }
        }

        public bool SendSMSOnNumber8
        {
            get
            {
                return Settings.SendSmsDuringAlarmPhones[7];
            }
            set
            {
                Settings.SendSmsDuringAlarmPhones[7] = value;
            }
        }

        /// <summary>
        /// The eight SendMMSOnNumber properties map number N to index N−1 of
        /// SendMmsDuringAlarmPhones in the same way, and also need eight entries.
        /// </summary>
        public bool SendMMSOnNumber1
        {
            get
            {
                return Settings.SendMmsDuringAlarmPhones[0];
            }
            set
            {
                Settings.SendMmsDuringAlarmPhones[0] = value;
            }
        }

        public bool SendMMSOnNumber2
        {
            get
            {
                return Settings.SendMmsDuringAlarmPhones[1];
            }
            set
            {
                Settings.SendMmsDuringAlarmPhones[1] = value;
            }
        }

        public bool SendMMSOnNumber3
        {
            get
            {
                return Settings.SendMmsDuringAlarmPhones[2];
            }
            set
            {
                Settings.SendMmsDuringAlarmPhones[2] = value;
            }
        }

        public bool SendMMSOnNumber4
        {
            get
            {
                return Settings.SendMmsDuringAlarmPhones[3];
            }
            set
            {
                Settings.SendMmsDuringAlarmPhones[3] = value;
            }
        }

        public bool SendMMSOnNumber5
        {
            get
            {
                return Settings.SendMmsDuringAlarmPhones[4];
            }
            set
            {
                Settings.SendMmsDuringAlarmPhones[4] = value;
            }
        }

        public bool SendMMSOnNumber6
        {
            get
            {
                return Settings.SendMmsDuringAlarmPhones[5];
            }
            set
            {
                Settings.SendMmsDuringAlarmPhones[5] = value;
            }
        }

        public bool SendMMSOnNumber7
        {
            get
            {
                return Settings.SendMmsDuringAlarmPhones[6];
            }
            set
            {
                Settings.SendMmsDuringAlarmPhones[6] = value;
            }
        }

        public bool SendMMSOnNumber8
        {
            get
            {
                return Settings.SendMmsDuringAlarmPhones[7];
            }
            set
            {
                Settings.SendMmsDuringAlarmPhones[7] = value;
            }
        }

        public bool SendMMSOnEmail
        {
            get
            {
                return Settings.IsSendMmsToEmail;
            }
            set
            {
                Settings.IsSendMmsToEmail = value;
            }
        }

        /// <summary>
        /// The eight VoiceCallOnNumber properties map number N to index N−1 of VoiceCallPhones,
        /// e.g. VoiceCallOnNumber1 is index 0.
        /// </summary>
        public bool VoiceCallOnNumber1
        {
            get
            {
                return Settings.VoiceCallPhones[0];
            }
            set
            {
                Settings.VoiceCallPhones[0] = value;
            }
        }

        public bool VoiceCallOnNumber2
        {
            get
            {
                return Settings.VoiceCallPhones[1];
            }
            set
            {
                Settings.VoiceCallPhones[1] = value;
            }
        }

        public bool VoiceCallOnNumber3
        {
            get
            {
                return Settings.VoiceCallPhones[2];
            }
            set
            {
                Settings.VoiceCallPhones[2] = value;
            }
        }

        public bool VoiceCallOnNumber4
        {
            get
            {
                return Settings.VoiceCallPhones[3];
            }
            set
            {
                Settings.VoiceCallPhones[3] = value;
            }
        }

        public bool VoiceCallOnNumber5
        {
            get
            {
                return Settings.VoiceCallPhones[4];
            }
            set
            {
                Settings.VoiceCallPhones[4] = value;
            }
        }

        public bool VoiceCallOnNumber6
        {
            get
            {
                return Settings.VoiceCallPhones[5];
            }
            set
            {
                Settings.VoiceCallPhones[5] = value;
            }
        }

        public bool VoiceCallOnNumber7
        {
            get
            {
                return Settings.VoiceCallPhones[6];
            }
            set
            {
                Settings.VoiceCallPhones[6] = value;
            }
        }

        public bool VoiceCallOnNumber8
        {
            get
            {
                return Settings.VoiceCallPhones[7];
            }
            set
            {
                Settings.VoiceCallPhones[7] = value;
            }
        }

        public bool UseRecordInCall
        {
            get
            {
                return Settings.IsUseRecordDuringCall;
            }
            set
            {
                Settings.IsUseRecordDuringCall = value;
            }
        }

        public bool UseRecordAlarm
        {
            get
            {
                return Settings.IsOnRecordDuringAlarm;
            }
            set
            {
                Settings.IsOnRecordDuringAlarm = value;
            }
        }

        public bool VideoCall
        {
            get
            {
                return Settings.IsVideoCallOn;
            }
            set
            {
                Settings.IsVideoCallOn = value;
            }
        }

        public bool SendAlarmOnServer
        {
            get
            {
                return Settings.IsSendAlarmToServer;
            }
            set
            {
                Settings.IsSendAlarmToServer = value;
            }
        }

        public bool SendSMSIfServerUnavailable
        {
            get
            {
                return Settings.IsSendSmsIfServerUnavailable;
            }
            set
            {
                Settings.IsSendSmsIfServerUnavailable = value;
            }
        }

        /// <summary>
        /// The eight phone flags map phone N to index N−1 of SendSmsIfServerUnavailablePhones. They
        /// are stored separately from the SendSMSIfServerUnavailable switch above, and setting one
        /// does not change the other.
        /// </summary>
        public bool SendSmsIfServerUnavailablePhone1
        {
            get
            {
                return Settings.SendSmsIfServerUnavailablePhones[0];
            }
            set
            {
                Settings.SendSmsIfServerUnavailablePhones[0] = value;
            }
        }

        public bool SendSmsIfServerUnavailablePhone2
        {
            get
            {
                return Settings.SendSmsIfServerUnavailablePhones[1];
            }
            set
            {
                Settings.SendSmsIfServerUnavailablePhones[1] = value;
            }
        }

        public bool SendSmsIfServerUnavailablePhone3
        {
            get
            {
                return Settings.SendSmsIfServerUnavailablePhones[2];
            }
            set
            {
                Settings.SendSmsIfServerUnavailablePhones[2] = value;
            }
        }

        public bool SendSmsIfServerUnavailablePhone4
        {
            get
            {
                return Settings.SendSmsIfServerUnavailablePhones[3];
            }
            set
            {
                Settings.SendSmsIfServerUnavailablePhones[3] = value;
            }
        }

        public bool SendSmsIfServerUnavailablePhone5
        {
            get
            {
                return Settings.SendSmsIfServerUnavailablePhones[4];
            }
            set
            {
                Settings.SendSmsIfServerUnavailablePhones[4] = value;
            }
        }

        public bool SendSmsIfServerUnavailablePhone6
        {
            get
            {
                return Settings.SendSmsIfServerUnavailablePhones[5];
            }
            set
            {
                Settings.SendSmsIfServerUnavailablePhones[5] = value;
            }
        }

        public bool SendSmsIfServerUnavailablePhone7
        {
            get
            {
                return Settings.SendSmsIfServerUnavailablePhones[6];
            }
            set
            {
                Settings.SendSmsIfServerUnavailablePhones[6] = value;
            }
        }

        public bool SendSmsIfServerUnavailablePhone8
        {
            get
            {
                return Settings.SendSmsIfServerUnavailablePhones[7];
            }
            set
            {
                Settings.SendSmsIfServerUnavailablePhones[7] = value;
            }
        }

        public bool PhotoSaveToSD
        {
            get
            {
                return Settings.IsRecordPhotoToSd;
            }
            set
            {
                Settings.IsRecordPhotoToSd = value;
            }
        }

        public string PhotoQuantity
        {
            get
            {
                return Settings.PhotosAmountSd.ToString();
            }
            set
            {
                int c;
                // Same parsing rule as the delays: empty or non-numeric text stores 0 photos.
                int.TryParse(value, out c);
                Settings.PhotosAmountSd = c;
            }
        }

        public bool VideoSaveToSD
        {
            get
            {
                return Settings.IsRecordVideoToSd;
            }
            set
            {
                Settings.IsRecordVideoToSd = value;
            }
        }

        /// <summary>
        /// Each group of four properties with suffix 1 to 4 edits OutputAlarms entry 0 to 3. For
        /// example, Time3 reads and writes OutputAlarms[2].DuringTime.
        /// </summary>
        public bool IsOutputAlarmOn1
        {
            get
            {
                return OutputAlarms[0].IsOutputAlarmOn;
            }
            set
            {
                OutputAlarms[0].IsOutputAlarmOn = value;
            }
        }

        public TimeSpan Time1
        {
            get
            {
                return OutputAlarms[0].DuringTime;
            }
            set
            {
                OutputAlarms[0].DuringTime = value;
            }
        }

        public bool IsOutputAlarmOnWithoutDelay1
        {
            get
            {
                return OutputAlarms[0].IsOutputAlarmOnWithoutDelay;
            }
            set
            {
                OutputAlarms[0].IsOutputAlarmOnWithoutDelay = value;
            }
        }

        public bool IsOutputOnAlways1
        {
            get
            {
                return OutputAlarms[0].IsOutputOnAlways;
            }
            set
            {
                OutputAlarms[0].IsOutputOnAlways = value;
            }
        }

        public bool IsOutputAlarmOn2
        {
            get
            {
                return OutputAlarms[1].IsOutputAlarmOn;
            }
            set
            {
                OutputAlarms[1].IsOutputAlarmOn = value;
            }
        }

        public TimeSpan Time2
        {
            get
            {
                return OutputAlarms[1].DuringTime;
            }
            set
            {
                OutputAlarms[1].DuringTime = value;
            }
        }

        public bool IsOutputAlarmOnWithoutDelay2
        {
            get
            {
                return OutputAlarms[1].IsOutputAlarmOnWithoutDelay;
            }
            set
            {
                OutputAlarms[1].IsOutputAlarmOnWithoutDelay = value;
            }
        }

        public bool IsOutputOnAlways2
        {
            get
            {
                return OutputAlarms[1].IsOutputOnAlways;
            }
            set
            {
                OutputAlarms[1].IsOutputOnAlways = value;
            }
        }

        public bool IsOutputAlarmOn3
        {
            get
            {
                return OutputAlarms[2].IsOutputAlarmOn;
            }
            set
            {
                OutputAlarms[2].IsOutputAlarmOn = value;
            }
        }

        public TimeSpan Time3
        {
            get
            {
                return OutputAlarms[2].DuringTime;
            }
            set
            {
                OutputAlarms[2].DuringTime = value;
            }
        }

        public bool IsOutputAlarmOnWithoutDelay3
        {
            get
            {
                return OutputAlarms[2].IsOutputAlarmOnWithoutDelay;
            }
            set
            {
                OutputAlarms[2].IsOutputAlarmOnWithoutDelay = value;
            }
        }

        public bool IsOutputOnAlways3
        {
            get
            {
                return OutputAlarms[2].IsOutputOnAlways;
            }
            set
            {
                OutputAlarms[2].IsOutputOnAlways = value;
            }
        }

        /// <summary>
        /// The fourth and last group, at index 3. A list with fewer than four entries throws here
        /// the first time the page reads it.
        /// </summary>
        public bool IsOutputAlarmOn4
        {
            get
            {
                return OutputAlarms[3].IsOutputAlarmOn;
            }
            set
            {
                OutputAlarms[3].IsOutputAlarmOn = value;
            }
        }

        public TimeSpan Time4
        {
            get
            {
                return OutputAlarms[3].DuringTime;
            }
            set
            {
                OutputAlarms[3].DuringTime = value;
            }
        }

        public bool IsOutputAlarmOnWithoutDelay4
        {
            get
            {
                return OutputAlarms[3].IsOutputAlarmOnWithoutDelay;
            }
            set
            {
                OutputAlarms[3].IsOutputAlarmOnWithoutDelay = value;
            }
        }

        public bool IsOutputOnAlways4
        {
            get
            {
                return OutputAlarms[3].IsOutputOnAlways;
            }
            set
            {
                OutputAlarms[3].IsOutputOnAlways = value;
            }
        }
    }
}
