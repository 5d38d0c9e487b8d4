/*
 * Backs the detail screen for one wired input. Init loads the input's settings record and its
 * output-alarm rows from the local database, and nearly every bound property reads or writes
 * straight through to those two objects, so edits stay in memory until the page is left. On back
 * navigation the settings and output rows are saved, and the settings are then sent over the
 * socket. The on/off switch is handled differently: changing it sends an InputOn request at once,
 * unless the app is in SMS-only mode, and shows the reply as a toast. Init must run before
 * binding, since most getters dereference Settings or OutputAlarms.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Core;
using obsaTec.Database;
using obsaTec.Helpers;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using obsaTec.Services;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    /// <summary>
    /// Holds no state of its own beyond Settings and OutputAlarms, so a new instance has nothing to
    /// show until Init has run.
    /// </summary>
    public class WiredInputDetailsViewModel : CoreViewModel
    {
        
        public WiredInputDetailsViewModel()
        {
            
        }

        #region Init
        /// <summary>
        /// Settings record loaded by Init; the settings-page properties read it and change it in
        /// place rather than keeping copies.
        /// </summary>
        private InputSettings Settings { get; set; }
        
        /// <summary>
        /// Output-alarm rows for this input; the output properties index rows 0 to 3, so the list
        /// must hold at least four rows or those getters throw ArgumentOutOfRangeException.
        /// </summary>
        private List<OutputAlarm> OutputAlarms { get; set; }

        /// <summary>
        /// Takes the sensor id of the input, not the settings' own Id.
        /// </summary>
        internal void Init(int inputSensorId)
        {
            Settings = DataHelper.Instance.GetInputSettings(inputSensorId);
            // The outputs query is keyed by Settings.Id, so it can only run after the settings
            // have been loaded.
            OutputAlarms = DataHelper.Instance.GetOutputAlarms(Settings.Id);
        }
        #endregion
        #region Создаем параметры входа
        /// <summary>
        /// Order is save settings, then save output alarms, then send to the controller (the send
        /// stamps the server's device id on Settings); the local save happens whether or not the
        /// send succeeds.
        /// </summary>
        private void SaveToDb()
        {
            DataHelper.Instance.SaveInputSettings(Settings.DeviceId,Settings);
            DataHelper.Instance.SaveOutputAlarms(OutputAlarms);
           App.Instance.SocketHelper.Send(Settings, SocketMessageType.SetInputSettings);
        }
        
        /// <summary>
        /// Apart from the on/off switch, this is the only place where edits reach the database and
        /// the controller; the save runs before the base handler decides the navigation.
        /// </summary>
        public override bool HandleBackPressed(Page page)
        {
            SaveToDb();
            return base.HandleBackPressed(page);
        }

        /// <summary>
        /// Three-way pick: On shows the user's normal-state label, Off the translated SensorOff
        /// text, and every other state, Alarm included, the alarm-state label.
        /// </summary>
        public string CurrentStateName => Settings.IsOn == SensorIsOn.On?Settings.NormStateName: Settings.IsOn == SensorIsOn.Off ?TranslateCommon.GetString("SensorOff"): Settings.AlarmStateName;
        /// <summary>
        /// Heading made of the text for the WiredInput key, ' № ' and the number; for input 3 it
        /// reads '&lt;text&gt; № 3'.
        /// </summary>
        public string InputNumber => TranslateCommon.GetString("WiredInput")+ " № " + Settings.Number;

        /// <summary>
        /// The switch is true for On, Alarm and any other non-Off state, and false only for Off.
        /// </summary>
        public bool ActivateInputOn
        {
            get
            {
                return Settings.IsOn != SensorIsOn.Off;
            }
            set
            {
                // The switch's binding sets the value it reads when the page opens: nothing to send.
                if (value == ActivateInputOn)
                    return;
                // After the guard above, true can only arrive while the input is Off, so it yields
                // On; false always yields Off.
                Settings.IsOn = value ? Settings.IsOn == SensorIsOn.Alarm ? SensorIsOn.Alarm : SensorIsOn.On : SensorIsOn.Off;
                // In SMS-only mode the change is only recorded in Settings and goes out with the
                // settings send when the page is left.
                if (App.Instance.UseOnlySMS == false)
                {
                    // IsOn goes out as 1 for on and 0 for off; InputType is fixed to true, the
                    // flag the inputs list filters on.
                    var obj = new InputOn
                    {
                        DeviceId = App._deviceId,
                        Number = Settings.Number,
                        InputType = true,
                        IsOn = value ? 1 : 0
                    };
                    App.Instance.SocketHelper.Send(obj, SocketMessageType.InputOn);
                    // The handler is attached after the send and removes itself when the first
                    // matching reply arrives.
                    Services.SocketHelper.MessagesReceived += SocketHelper_MessageInputOnReceived;
                }
            }

        }
        

        /// <summary>
        /// Handles the first SensorOnRes or ResultWithError after a switch change and detaches
        /// itself in either case; other message types leave it subscribed. On success the toast is
        /// the input number followed by a fixed word for on or off; on error it shows the error
        /// text.
        /// </summary>
        private void SocketHelper_MessageInputOnReceived(object message)
        {
            if (message is SensorOnRes)
            {
                Services.SocketHelper.MessagesReceived -= SocketHelper_MessageInputOnReceived;
                var stateMessage = (SensorOnRes)message;
                ToastHelper.MakeAToast(stateMessage.Number.ToString() + (((SensorOnRes)message).IsOn == SensorIsOn.On ? "Включен" : "Выключен"));
            }
            else if (message is ResultWithError)
            {
                Services.SocketHelper.MessagesReceived -= SocketHelper_MessageInputOnReceived;
                var stateMessage = (ResultWithError)message;
                ToastHelper.MakeAToast(stateMessage.ErrorText);
            }
        }

        public string Name
        {
            // An empty name falls back to the WiredInput text plus the number, such as '<text> 5'
            // for input 5. The fallback is only displayed and is never written into Settings.
            get { return string.IsNullOrEmpty(Settings.Name) ? string.Format("{0} {1}", TranslateCommon.GetString("WiredInput"), Settings.Number) : Settings.Name; }
            set { Settings.Name = value;
                // Only Name raises a change notification; the other settings properties write
                // silently because nothing else on the page is derived from them.
                raisePropertyChanged("Name");
            }
        }

        public string AlarmStateName
        {
            get { return Settings.AlarmStateName; }
            set { Settings.AlarmStateName = value; }
        }

        public string NormStateName
        {
            get { return Settings.NormStateName; }
            set { Settings.NormStateName = value; }
        }

        /// <summary>
        /// The delays are edited as text. Text that does not parse as an int, such as '' or '5s',
        /// is stored as 0, so clearing the field sets the delay to zero.
        /// </summary>
        public string StartDelay
        {
            get { return Settings.ArmDelay.ToString(); }
            set { Settings.ArmDelay = int.TryParse(value, out int res) ? res : 0; }
        }
        public string StopDelay
        {
            get { return Settings.DisarmDelay.ToString(); }
            // Same parse rule as StartDelay: text that does not parse is stored as 0.
            set { Settings.DisarmDelay = int.TryParse(value, out int res) ? res : 0; }
        }

        /// <summary>
        /// Enum value as an int, so it can be matched against the entries of Types.
        /// </summary>
        public int CurrentType => (int)Settings.Type;

        /// <summary>
        /// Every InputExtendedType value cast to int, in the order Enum.GetValues returns them; a
        /// new list is built on each read.
        /// </summary>
        public List<int> Types => new List<int>(((InputExtendedType[])InputExtendedType.GetValues(typeof(InputExtendedType))).Cast<int>());

        public bool ControlInput24
        {
            get { return Settings.IsControl24On; }
            // Plain pass-through to Settings; the value reaches the database and controller only
            // through SaveToDb.
            set { Settings.IsControl24On = value; }
        }

        public bool Autotake
        {
            get { return Settings.IsAutoArm; }
            set { Settings.IsAutoArm = value; }
        }
        #endregion
        #region Смс-оповещения
        // PHONE 1
        public bool SendSMSOnNumber1
        {
            // Each SendSMSOnNumberN maps to slot N-1 of SendSmsDuringAlarmPhones, so the array
            // must have at least eight entries.
            get { return Settings.SendSmsDuringAlarmPhones[0]; }
            set { Settings.SendSmsDuringAlarmPhones[0] = value; }
        }
        // PHONE 2
        public bool SendSMSOnNumber2
        {
            get { return Settings.SendSmsDuringAlarmPhones[1]; }
            set { Settings.SendSmsDuringAlarmPhones[1] = value; }
        }
        // PHONE 3
        public bool SendSMSOnNumber3
        {
            get { return Settings.SendSmsDuringAlarmPhones[2]; }
            set { Settings.SendSmsDuringAlarmPhones[2] = value; }
        }
        // PHONE 4
        public bool SendSMSOnNumber4
        {
            get { return Settings.SendSmsDuringAlarmPhones[3]; }
            set { Settings.SendSmsDuringAlarmPhones[3] = value; }
        }
        // PHONE 5
        public bool SendSMSOnNumber5
        {
            get { return Settings.SendSmsDuringAlarmPhones[4]; }
            set { Settings.SendSmsDuringAlarmPhones[4] = value; }
        }
        // PHONE 6
        public bool SendSMSOnNumber6
        {
            get { return Settings.SendSmsDuringAlarmPhones[5]; }
            set { Settings.SendSmsDuringAlarmPhones[5] = value; }
        }
        // PHONE 7
        public bool SendSMSOnNumber7
        {
            get { return Settings.SendSmsDuringAlarmPhones[6]; }
            set { Settings.SendSmsDuringAlarmPhones[6] = value; }
        }
        // PHONE 8
        public bool SendSMSOnNumber8
        {
            get { return Settings.SendSmsDuringAlarmPhones[7]; }
            set { Settings.SendSmsDuringAlarmPhones[7] = value; }
        }

        #endregion
        #region Сообщения MMS
        // PHONE 1
        public bool SendMMSOnNumber1
        {
            // Same layout as the SMS flags: SendMMSOnNumberN is slot N-1 of
            // SendMmsDuringAlarmPhones.
            get { return Settings.SendMmsDuringAlarmPhones[0]; }
            set { Settings.SendMmsDuringAlarmPhones[0] = value; }
        }
        // PHONE 2
        public bool SendMMSOnNumber2
        {
            get { return Settings.SendMmsDuringAlarmPhones[1]; }
            set { Settings.SendMmsDuringAlarmPhones[1] = value; }
        }
        // PHONE 3
        public bool SendMMSOnNumber3
        {
            get { return Settings.SendMmsDuringAlarmPhones[2]; }
            set { Settings.SendMmsDuringAlarmPhones[2] = value; }
        }
        // PHONE 4
        public bool SendMMSOnNumber4
        {
            get { return Settings.SendMmsDuringAlarmPhones[3]; }
            set { Settings.SendMmsDuringAlarmPhones[3] = value; }
        }
        // PHONE 5
        public bool SendMMSOnNumber5
        {
            get { return Settings.SendMmsDuringAlarmPhones[4]; }
            set { Settings.SendMmsDuringAlarmPhones[4] = value; }
        }
        // PHONE 6
        public bool SendMMSOnNumber6
        {
            get { return Settings.SendMmsDuringAlarmPhones[5]; }
            set { Settings.SendMmsDuringAlarmPhones[5] = value; }
        }
        // PHONE 7
        public bool SendMMSOnNumber7
        {
            get { return Settings.SendMmsDuringAlarmPhones[6]; }
            set { Settings.SendMmsDuringAlarmPhones[6] = value; }
        }
        // PHONE 8
        public bool SendMMSOnNumber8
        {
            get { return Settings.SendMmsDuringAlarmPhones[7]; }
            set { Settings.SendMmsDuringAlarmPhones[7] = value; }
        }
        // EMAIL
        public bool SendMMSOnEmail
        {
            // Email delivery is a single flag, separate from the eight per-phone slots.
            get { return Settings.IsSendMmsToEmail; }
            set { Settings.IsSendMmsToEmail = value; }
        }

        #endregion
        #region Интерактивные голосовые оповещения
        // PHONE 1
        public bool VoiceCallOnNumber1
        {
            // VoiceCallOnNumberN is slot N-1 of VoiceCallPhones, which needs at least eight
            // entries.
            get { return Settings.VoiceCallPhones[0]; }
            set { Settings.VoiceCallPhones[0] = value; }
        }
        // PHONE 2
        public bool VoiceCallOnNumber2
        {
            get { return Settings.VoiceCallPhones[1]; }
            set { Settings.VoiceCallPhones[1] = value; }
        }
        // PHONE 3
        public bool VoiceCallOnNumber3
        {
            get { return Settings.VoiceCallPhones[2]; }
            set { Settings.VoiceCallPhones[2] = value; }
        }
        // PHONE 4
        public bool VoiceCallOnNumber4
        {
            get { return Settings.VoiceCallPhones[3]; }
            set { Settings.VoiceCallPhones[3] = value; }
        }
        // PHONE 5
        public bool VoiceCallOnNumber5
        {
            get { return Settings.VoiceCallPhones[4]; }
            set { Settings.VoiceCallPhones[4] = value; }
        }
        // PHONE 6
        public bool VoiceCallOnNumber6
        {
            get { return Settings.VoiceCallPhones[5]; }
            set { Settings.VoiceCallPhones[5] = value; }
        }
        // PHONE 7
        public bool VoiceCallOnNumber7
        {
            get { return Settings.VoiceCallPhones[6]; }
            set { Settings.VoiceCallPhones[6] = value; }
        }
        // PHONE 8
        public bool VoiceCallOnNumber8
        {
            get { return Settings.VoiceCallPhones[7]; }
            set { Settings.VoiceCallPhones[7] = value; }
        }
        // Подтверждать интерактивными сообшениями
        public bool UseRecordInCall
        {
            // Boolean flags straight on Settings; none of them depends on the per-phone voice
            // slots above.
            get { return Settings.IsUseRecordDuringCall; }
            set { Settings.IsUseRecordDuringCall = value; }
        }
        // проигрывать непрерывно запись при Тревоге
        public bool UseRecordAlarm
        {
            get { return Settings.IsOnRecordDuringAlarm; }
            set { Settings.IsOnRecordDuringAlarm = value; }
        }
        // VideoCall
        public bool VideoCall
        {
            get { return Settings.IsVideoCallOn; }
            set { Settings.IsVideoCallOn = value; }
        }

        #endregion
        #region Передавать события на сервер
        public bool SendAlarmOnServer
        {
            // Server forwarding has one flag, and the SMS fallback has its own master flag plus
            // eight per-phone slots.
            get { return Settings.IsSendAlarmToServer; }
            set { Settings.IsSendAlarmToServer = value; }
        }

        public bool SendSMSIfServerUnavailable
        {
            get { return Settings.IsSendSmsIfServerUnavailable; }
            set { Settings.IsSendSmsIfServerUnavailable = value; }
        }

        public bool SendSmsIfServerUnavailablePhone1
        {
            // SendSmsIfServerUnavailablePhoneN maps to slot N-1 of
            // SendSmsIfServerUnavailablePhones, like the other phone arrays.
            get { return Settings.SendSmsIfServerUnavailablePhones[0]; }
            set { Settings.SendSmsIfServerUnavailablePhones[0] = value; }
        }

        public bool SendSmsIfServerUnavailablePhone2
        {
            get { return Settings.SendSmsIfServerUnavailablePhones[1]; }
            set { Settings.SendSmsIfServerUnavailablePhones[1] = value; }
        }

        public bool SendSmsIfServerUnavailablePhone3
        {
            get { return Settings.SendSmsIfServerUnavailablePhones[2]; }
            set { Settings.SendSmsIfServerUnavailablePhones[2] = value; }
        }

        public bool SendSmsIfServerUnavailablePhone4
        {
            get { return Settings.SendSmsIfServerUnavailablePhones[3]; }
            set { Settings.SendSmsIfServerUnavailablePhones[3] = value; }
        }


        public bool SendSmsIfServerUnavailablePhone5
        {
            get { return Settings.SendSmsIfServerUnavailablePhones[4]; }
            set { Settings.SendSmsIfServerUnavailablePhones[4] = value; }
        }


        public bool SendSmsIfServerUnavailablePhone6
        {
            get { return Settings.SendSmsIfServerUnavailablePhones[5]; }
            set { Settings.SendSmsIfServerUnavailablePhones[5] = value; }
        }


        public bool SendSmsIfServerUnavailablePhone7
        {
            get { return Settings.SendSmsIfServerUnavailablePhones[6]; }
            set { Settings.SendSmsIfServerUnavailablePhones[6] = value; }
        }


        public bool SendSmsIfServerUnavailablePhone8
        {
            get { return Settings.SendSmsIfServerUnavailablePhones[7]; }
            set { Settings.SendSmsIfServerUnavailablePhones[7] = value; }
        }

        #endregion
        #region Фото/видеокамера
        public bool PhotoSaveToSD
        {
            get { return Settings.IsRecordPhotoToSd; }
            set { Settings.IsRecordPhotoToSd = value; }
        }

        public string PhotoQuantity
        {
            get { return Settings.PhotosAmountSd.ToString(); }
            // Same parse rule as the delays: text that is not an int is stored as 0.
            set { Settings.PhotosAmountSd=int.TryParse(value, out int res)? res : 0; }
        }

        public bool VideoSaveToSD
        {
            get { return Settings.IsRecordVideoToSd; }
            set { Settings.IsRecordVideoToSd = value; }
        }

        #endregion
        #region Выходы


        /// <summary>
        /// Outputs 1 to 4 are rows 0 to 3 of OutputAlarms, in the order GetOutputAlarms returned
        /// them; each output has four bound fields.
        /// </summary>
        public bool IsOutputAlarmOn1
        {
            get { return OutputAlarms[0].IsOutputAlarmOn; }
            set { OutputAlarms[0].IsOutputAlarmOn = value; }
        }
        public System.TimeSpan Time1
        {
            // DuringTime is bound as a TimeSpan and is stored with the output row when
            // SaveOutputAlarms runs on back navigation.
            get { return OutputAlarms[0].DuringTime; }
            set
            {
                OutputAlarms[0].DuringTime = value;

            }
        }
        public bool IsOutputAlarmOnWithoutDelay1
        {
            get { return OutputAlarms[0].IsOutputAlarmOnWithoutDelay; }
            set { OutputAlarms[0].IsOutputAlarmOnWithoutDelay = value; }
        }
        public bool IsOutputOnAlways1
        {
            get { return OutputAlarms[0].IsOutputOnAlways; }
            set { OutputAlarms[0].IsOutputOnAlways = value; }
        }


        public bool IsOutputAlarmOn2
        {
            get { return OutputAlarms[1].IsOutputAlarmOn; }
            set { OutputAlarms[1].IsOutputAlarmOn = value; }
        }
        public System.TimeSpan Time2
        {
            get { return OutputAlarms[1].DuringTime; }
            set { OutputAlarms[1].DuringTime = value; }
        }
        public bool IsOutputAlarmOnWithoutDelay2
        {
            get { return OutputAlarms[1].IsOutputAlarmOnWithoutDelay; }
            set { OutputAlarms[1].IsOutputAlarmOnWithoutDelay = value; }
        }
        public bool IsOutputOnAlways2
        {
            get { return OutputAlarms[1].IsOutputOnAlways; }
            set { OutputAlarms[1].IsOutputOnAlways = value; }
        }


        public bool IsOutputAlarmOn3
        {
            get { return OutputAlarms[2].IsOutputAlarmOn; }
            set { OutputAlarms[2].IsOutputAlarmOn = value; }
        }
        public System.TimeSpan Time3
        {
            get { return OutputAlarms[2].DuringTime; }
            set { OutputAlarms[2].DuringTime = value; }
        }
        public bool IsOutputAlarmOnWithoutDelay3
        {
            get { return OutputAlarms[2].IsOutputAlarmOnWithoutDelay; }
            set { OutputAlarms[2].IsOutputAlarmOnWithoutDelay = value; }
        }
        public bool IsOutputOnAlways3
        {
            get { return OutputAlarms[2].IsOutputOnAlways; }
            set { OutputAlarms[2].IsOutputOnAlways = value; }
        }


        public bool IsOutputAlarmOn4
        {
            get { return OutputAlarms[3].IsOutputAlarmOn; }
            set { OutputAlarms[3].IsOutputAlarmOn = value; }
        }
        public System.TimeSpan Time4
        {
            get { return OutputAlarms[3].DuringTime; }
            set { OutputAlarms[3].DuringTime = value; }
        }
        public bool IsOutputAlarmOnWithoutDelay4
        {
            get { return OutputAlarms[3].IsOutputAlarmOnWithoutDelay; }
            set { OutputAlarms[3].IsOutputAlarmOnWithoutDelay = value; }
        }
        public bool IsOutputOnAlways4
        {
            get { return OutputAlarms[3].IsOutputOnAlways; }
            set { OutputAlarms[3].IsOutputOnAlways = value; }
        }
        #endregion
    }
}
