/*
 * Collects a new device's IMEI, SIM numbers, balance code, name and password on a Devices record
 * built by Init, then registers it. When App.Instance.UseOnlySMS is false, the device is checked
 * further, sent to the server, saved under the server's id and used to authorise the socket. When
 * it is true, the device is saved locally together with a default state, settings and phone slots
 * built by the static Create methods. The bound properties read and write straight into newDevice,
 * so Init must run before the view reads them. The static helpers take a stored device Id and
 * write their rows through DataHelper.
 */
using Acr.UserDialogs;
using Core;
using Core.Data;
using Core.Logging;
using Newtonsoft.Json;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Helpers;
using obsaTec.Models;
using obsaTec.Models.APIModels;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using obsaTec.Services;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Device = obsaTec.Models.Device;

namespace obsaTec.ViewModels
{
    public class DeviceRegisterViewModel : CoreViewModel
    {
        /// <summary>
        /// The device being entered. Init builds it, the bound properties edit it, and Proceed or
        /// GetDeviceInfo saves it; after SaveDevice, its Id is what the static helpers receive.
        /// </summary>
        Devices newDevice;
        /// <summary>
        /// Read only by GetDeviceInfo, where true starts the app and false opens the state screen
        /// of the new device.
        /// </summary>
        bool fromLogin;

        public ICommand ProceedCommand { get { return GetCommand(() => Proceed()); } }
        private new string msg { get; set; }

        /// <summary>
        /// Builds a fresh record each time, so a repeated call discards earlier input. The device
        /// starts as main, armed and SMS-capable, with empty Number and Password strings rather
        /// than null. The three power names are fixed literals, while the device name comes from
        /// TranslateCommon.
        /// </summary>
        public void Init(bool isFromLogin = true)
        {
            fromLogin = isFromLogin;
            newDevice = new Devices()
            {
                DeviceType = 1,
                Name = TranslateCommon.GetString("NewDeviceName"),
                Number = "",
                Password = "",
                IsMain = true,
                IsSms = true,
                IsArmed = true,
                PowerStateOn = 0,
                PowerOnName = "От сети",
                PowerAkbName = "Аккумулятор",
                PowerOffName = "Питание выключено",
                CreatedOn = DateTime.Now,
                IsPowerMain = false,
                NetworkType = 2,
                NetworkSignalLevel = 0
            };
        }

        /// <summary>
        /// Maps onto the device Number. After server registration the same value becomes the socket
        /// user name.
        /// </summary>
        public string IMEICode
        {
            get
            {
                return newDevice.Number;
            }
            set
            {
                newDevice.Number = value;
                raisePropertyChanged("IMEICode");
            }
        }

        /// <summary>
        /// Goes through IMEICode rather than the field, so the change notification fires and the
        /// view updates.
        /// </summary>
        public void GetIMEI(string _IMEICode)
        {
            IMEICode = _IMEICode;
        }

        public string MainSIM
        {
            get
            {
                return newDevice.MainSim;
            }
            set
            {
                newDevice.MainSim = value;
                raisePropertyChanged("MainSIM");
            }
        }

        public string AdditionalSIM
        {
            get
            {
                return newDevice.AdditionalSim;
            }
            set
            {
                newDevice.AdditionalSim = value;
                raisePropertyChanged("AdditionalSIM");
            }
        }

        public string MainBalanceCode
        {
            get
            {
                return newDevice.MainBalanceCode;
            }
            set
            {
                newDevice.MainBalanceCode = value;
                raisePropertyChanged("MainBalanceCode");
            }
        }

        public string DeviceName
        {
            get => newDevice.Name;
            set
            {
                newDevice.Name = value;
                raisePropertyChanged("DeviceName");
            }
        }

        public string DevicePassword
        {
            get => newDevice.Password;
            set
            {
                newDevice.Password = value;
                raisePropertyChanged("DevicePassword");
            }
        }

        public DeviceRegisterViewModel()
        {

        }

        private void EditPhones()
        {
            return;
        }

        /// <summary>
        /// Checks the fields shared by both registration paths: the main SIM, the additional SIM
        /// with false passed as the second argument, and the balance code. An empty string means
        /// the value passed; each message gets a translated field label. The alert is not awaited,
        /// so the result is returned at once.
        /// </summary>
        public bool ValidateData()
        {
            List<string> errors = new List<string>();
            errors.Clear();
            EditPhones();
            string mainSIMError = ValidateHelper.ValidatePhone(newDevice.MainSim);
            string additionalSIMError = ValidateHelper.ValidatePhone(newDevice.AdditionalSim, false);
            string mainBalanceCodeError = ValidateHelper.ValidateBalanceCode(MainBalanceCode);

            if (mainSIMError != "")
                errors.Add(TranslateCommon.GetString("MainSimError") + ": " + mainSIMError);
            if (additionalSIMError != "")
                errors.Add(TranslateCommon.GetString("AddSimError") + ": " + additionalSIMError);
            if (mainBalanceCodeError != "")
                errors.Add(TranslateCommon.GetString("MainBalanceCode") + ": " + mainBalanceCodeError);

            if (errors.Count > 0)
            {
                DisplayAlert(TranslateCommon.GetString("AlertError"), string.Join(Environment.NewLine, errors));
            }
            return errors.Count == 0;
        }

        /// <summary>
        /// Runs the shared validation first. The server path then adds IMEI and device password
        /// checks, while the SMS-only path only requires a device name.
        /// </summary>
        private async void Proceed()
        {
            if (!ValidateData())
                return;
            if (!App.Instance.UseOnlySMS)
            {
                string IMEIError = ValidateHelper.ValidateIMEI(newDevice.Number);
                string passwordError = ValidateHelper.ValidateDevicePassword(newDevice.Password);
                // Both strings are joined, so when only one check fails the other appears as an
                // empty line. Example: IMEI error "x" and password "" give "x" followed by an
                // empty line.
                List<string> errorList = new List<string> { IMEIError, passwordError };

                if (!string.IsNullOrEmpty(IMEIError) || !string.IsNullOrEmpty(passwordError))
                {
                    await DisplayAlert(TranslateCommon.GetString("AlertError"), string.Join(Environment.NewLine, errorList));
                    return;
                }

                // Transfer object built from the entered values. Its Number and Password are
                // reused below for the socket authorisation.
                Device deviceToRegister = new Device()
                {
                    Name = newDevice.Name,
                    Number = newDevice.Number,
                    MainSim = newDevice.MainSim,
                    AdditionalSim = newDevice.AdditionalSim,
                    MainBalanceCode = newDevice.MainBalanceCode,
                    DeviceType = newDevice.DeviceType,
                    Password = newDevice.Password,
                    IsMain = newDevice.IsMain
                };
                try
                {
                    ApiResponse<ResponceResult> deviceResponse = null;
                    using (var dialog = UserDialogs.Instance.Loading(TranslateCommon.GetString("RegisteringDevice")))
                    {
                        deviceResponse = await ObsaTecAPI.Instance.RegistrateDevice(deviceToRegister);
                    }
                    CheckNoNetworkError(deviceResponse);
                    // A transport or HTTP failure expects the error body to be a JSON string. If
                    // it does not parse, UnknownError is shown instead, and the finally block
                    // shows the alert in either case before the method returns.
                    if (!deviceResponse.Success)
                    {
                        var errorMessage = deviceResponse.APIException.Content;
                        try
                        {
                            msg = JsonConvert.DeserializeObject<string>(errorMessage);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException(ex);
                            msg = TranslateCommon.GetString("UnknownError");
                        }
                        finally
                        {
                            await DisplayAlert(TranslateCommon.GetString("AlertError"), msg);
                        }
                        return;
                    }

                    // The call can succeed while the body reports failure. In that case the raw
                    // result is parsed again as RawResultObject and its Data text is shown.
                    if (!deviceResponse.Data.Success)
                    {
                        RawResultObject serverError = JsonConvert.DeserializeObject<RawResultObject>(deviceResponse.RawResult);

                        await DisplayAlert(TranslateCommon.GetString("AlertError"), serverError.Data);
                        return;
                    }

                    // The device is stored locally only after the server accepts it, with the
                    // server's id, and before the app's device ids are read. No default state,
                    // settings or phones are created on this path.
                    newDevice.DeviceId = (int)JsonConvert.DeserializeObject<DeviceResponce>(deviceResponse.RawResult).Data.DeviceId;
                    DataHelper.Instance.SaveDevice(newDevice);
                    App.GetMainDeviceData();
                    App.Instance.SocketHelper.Send(new AuthorizationModel()
                    {
                        UserName = deviceToRegister.Number,
                        Password = deviceToRegister.Password
                    }, SocketMessageType.Authorization);
                    // Not awaited, so Proceed finishes while the app start continues.
                    App.Instance.StartAppWithoutLoginProcess();
                }
                catch (Core.Exceptions.NoNetworkException e)
                {
                    Logger.LogException(e);
                }
            }
            else
            {
                // The SMS-only path asks only for a name; the phone numbers and balance code are
                // copied into App statics for later use.
                if (string.IsNullOrEmpty(DeviceName))
                {
                    DisplayAlert(TranslateCommon.GetString("AlertError"), TranslateCommon.GetString("DeviceEmptyName"), TranslateCommon.GetString("AlertOK"));
                    return;
                }
                App.DevicePhoneNumber = MainSIM;
                App.AdditionalDevicePhoneNumber = AdditionalSIM;
                App.PhoneBalanceCodeNumber = MainBalanceCode;
                // Both tests repeat the UseOnlySMS check of the outer branch, so the choice rests
                // on the platform. The second path ignores fromLogin, builds the records inline
                // and does not call App.GetMainDeviceData.
                if (Xamarin.Forms.Device.OS == TargetPlatform.Android && App.Instance.UseOnlySMS)
                {
                    GetDeviceInfo();
                }
                else if (App.Instance.UseOnlySMS)
                {
                    DataHelper.Instance.SaveDevice(newDevice);
                    CreateDeviceState(newDevice.Id, new DeviceState());
                    CreateDeviceSettings(newDevice.Id);
                    CreatePhones(newDevice.Id, MainSIM);
                    await App.Instance.StartAppWithoutLoginProcess();
                }
            }
        }

        /// <summary>
        /// Android SMS-only registration. It copies a fresh DeviceState's default armed and power
        /// values into the device, saves it, then loads the main device data before creating the
        /// state, settings and phone rows. Any exception ends the method without a message.
        /// </summary>
        private void GetDeviceInfo()
        {
            try
            {
                DeviceState parsedState = new DeviceState();
                newDevice.MainSim = MainSIM;
                newDevice.MainBalanceCode = MainBalanceCode;
                newDevice.IsMain = true;
                newDevice.IsArmed = parsedState.IsArmed;
                newDevice.PowerStateOn = parsedState.PowerStateOn;
                DataHelper.Instance.SaveDevice(newDevice);
                App.GetMainDeviceData();
                CreateDeviceState(newDevice.Id, parsedState);
                CreateDeviceSettings(newDevice.Id);
                CreatePhones(newDevice.Id, MainSIM);
                // From the login flow the app starts directly. Otherwise the state screen opens
                // for the new device's Id.
                if (fromLogin)
                {
                    App.Instance.StartAppWithoutLoginProcess();
                }
                else
                {
                    Navigation.PushAsync<DeviceStateViewModel>((vm, page) =>
                    {
                        vm.Init(newDevice.Id);
                    }, true);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Stores one settings record with fixed defaults: low state level, no arm or disarm
        /// delays, alarm SMS on, alarm call off, the external indicator and arm output 1.
        /// </summary>
        public static void CreateDeviceSettings(int deviceId)
        {
            DeviceSettings settings = new DeviceSettings
            {
                StateLevel = DeviceStateLevel.LowLevel,
                ArmDelay = 0,
                DisarmDelay = 0,
                SendSmsArm = false,
                SendSmsDisarm = false,
                Sound = false,
                PowerControl = true,
                ExternalIbp = false,
                AddTimeToSms = true,
                TurnOnMicrophone = false,
                SendSmsState = false,
                AlarmSendSms = true,
                AlarmCall = false,
                SendSmsToAll = false,
                Indicator = Indicator.ExtIndicator,
                OutputArmNumber = 1
            };
            DataHelper.Instance.SaveDeviceSettings(deviceId, settings);
        }

        /// <summary>
        /// Creates five empty phone slots, positions 1 to 5, each with SettingId set to the device
        /// id, and saves them under that id.
        /// </summary>
        public static void CreatePhones(int deviceId, string mainSim)
        {
            List<Phone> phones = new List<Phone>()
            {
                new Phone{Position = 1, SettingId = deviceId, PhoneNumber = "" },
                new Phone{Position = 2, SettingId = deviceId, PhoneNumber = "" },
                new Phone{Position = 3, SettingId = deviceId, PhoneNumber = "" },
                new Phone{Position = 4, SettingId = deviceId, PhoneNumber = "" },
                new Phone{Position = 5, SettingId = deviceId, PhoneNumber = "" }
            };

            DataHelper.Instance.SavePhones(deviceId, phones);
        }

        /// <summary>
        /// Fills any missing list on the passed state with defaults: inputs 1 to 4, outputs 1, 2, 7
        /// and 8, and sensors 1 and 2. It then writes input settings, output states and sensor
        /// states under deviceId. Lists that are already present are used as they are.
        /// </summary>
        public static void CreateDeviceState(int deviceId, DeviceState state)
        {
            List<InputSettings> receivedInputs = new List<InputSettings>();

            if (state.InputsStates == null)
            {
                state.InputsStates = new List<InputState>() { new InputState { Number = 1 }, new InputState { Number = 2 },
                            new InputState { Number = 3 }, new InputState { Number = 4 } };
            }
            if (state.OutputsStates == null)
            {
                state.OutputsStates = new List<OutputState>() { new OutputState { Number = 1 }, new OutputState { Number = 2 },
                            new OutputState { Number = 7}, new OutputState { Number = 8 } };
            }

            if (state.SensorStates == null)
            {
                state.SensorStates = new List<SensorState>() { new SensorState { Number = 1 }, new SensorState { Number = 2 } };
            }

            // One wired input setting per input state, with InputType true. With the default state
            // this gives four rows.
            foreach (var item in state.InputsStates)
            {
                InputSettings insertSettings = new InputSettings();
                insertSettings.Number = item.Number;
                insertSettings.DeviceId = deviceId;
                insertSettings.IsOn = SensorIsOn.CheckState;
                insertSettings.NormStateName = TranslateCommon.GetString("NormState");
                insertSettings.AlarmStateName = TranslateCommon.GetString("Alarm");
                insertSettings.IsMain = true;
                insertSettings.Name = TranslateCommon.GetString("Input") + " " + item.Number;
                insertSettings.InputType = true;
                insertSettings.Type = InputExtendedType.NormalClosed;
                insertSettings.IsControl24On = false;
                insertSettings.ArmDelay = 0;
                insertSettings.DisarmDelay = 0;
                insertSettings.IsAutoArm = false;
                // Each of these lists holds eight false flags, one per position, so no alert
                // action is enabled by default.
                insertSettings.SendSmsDuringAlarmPhones = new List<bool>() { false, false, false, false, false, false, false, false };
                insertSettings.SendMmsDuringAlarmPhones = new List<bool>() { false, false, false, false, false, false, false, false };
                insertSettings.IsSendMmsToEmail = false;
                insertSettings.VoiceCallPhones = new List<bool>() { false, false, false, false, false, false, false, false };
                insertSettings.IsUseRecordDuringCall = false;
                insertSettings.IsOnRecordDuringAlarm = false;
                insertSettings.IsVideoCallOn = false;
                insertSettings.IsSendAlarmToServer = false;
                insertSettings.IsSendSmsIfServerUnavailable = false;
                insertSettings.SendSmsIfServerUnavailablePhones = new List<bool>() { false, false, false, false, false, false, false, false };
                insertSettings.IsRecordPhotoToSd = false;
                insertSettings.PhotosAmountSd = 10;
                insertSettings.IsRecordVideoToSd = false;
                insertSettings.VideoSd = 10;
                receivedInputs.Add(insertSettings);
            }
            // Adds six unwired inputs numbered 1 to 6 with InputType false, so their numbers
            // overlap with the wired ones. With the default state this makes ten input settings in
            // total.
            for (int i = 1; i < 7; i++)
            {
                InputSettings insertSettings = new InputSettings();
                insertSettings.Number = i;
                insertSettings.DeviceId = deviceId;
                insertSettings.IsOn = SensorIsOn.CheckState;
                insertSettings.NormStateName = TranslateCommon.GetString("NormState");
                insertSettings.AlarmStateName = TranslateCommon.GetString("Alarm");
                insertSettings.IsMain = true;
                insertSettings.Name = TranslateCommon.GetString("UnwiredInput") + " " + i;
                insertSettings.InputType = false;
                insertSettings.Type = InputExtendedType.NormalClosed;
                insertSettings.IsControl24On = false;
                insertSettings.ArmDelay = 0;
                insertSettings.DisarmDelay = 0;
                insertSettings.IsAutoArm = false;
                insertSettings.SendSmsDuringAlarmPhones = new List<bool>() { false, false, false, false, false, false, false, false };
                insertSettings.SendMmsDuringAlarmPhones = new List<bool>() { false, false, false, false, false, false, false, false };
                insertSettings.IsSendMmsToEmail = false;
                insertSettings.VoiceCallPhones = new List<bool>() { false, false, false, false, false, false, false, false };
                insertSettings.IsUseRecordDuringCall = false;
                insertSettings.IsOnRecordDuringAlarm = false;
                insertSettings.IsVideoCallOn = false;
                insertSettings.IsSendAlarmToServer = false;
                insertSettings.IsSendSmsIfServerUnavailable = false;
                insertSettings.SendSmsIfServerUnavailablePhones = new List<bool>() { false, false, false, false, false, false, false, false };
                insertSettings.IsRecordPhotoToSd = false;
                insertSettings.PhotosAmountSd = 10;
                insertSettings.IsRecordVideoToSd = false;
                insertSettings.VideoSd = 10;
                receivedInputs.Add(insertSettings);
            }
            DataHelper.Instance.SaveInputsSettings(deviceId, receivedInputs);
            // Changes the passed output objects in place, so the caller's state sees the device id
            // and names too. Numbers up to 6 are named as exits and higher ones as relays counted
            // from 7. Example: 1 becomes exit 1, 7 becomes relay 1 and 8 becomes relay 2.
            foreach (var state1 in state.OutputsStates)
            {
                state1.DeviceId = deviceId;
                state1.IsOn = SensorIsOn.CheckState;
                state1.OnStateName = TranslateCommon.GetString("IsOn");
                state1.OffStateName = TranslateCommon.GetString("IsOff");
                state1.IsMain = true;
                state1.Name = state1.Number <= 6 ? TranslateCommon.GetString("Exit") + " " + state1.Number :
                    TranslateCommon.GetString("Rele") + " " + (state1.Number - 6);
            }
            DataHelper.Instance.SaveOutputStates(deviceId, state.OutputsStates);
            // Each temperature sensor gets a set point of 23, is marked main and is named by its
            // number; like the outputs, it is changed in place before saving.
            foreach (var item in state.SensorStates)
            {
                item.DeviceId = deviceId;
                item.IsOn = SensorIsOn.CheckState;
                item.SetDegree = 23;
                item.IsMain = true;
                item.Name = TranslateCommon.GetString("TermoSensor") + " " + item.Number;
            }

            DataHelper.Instance.SaveSensorStates(deviceId, state.SensorStates);
        }
    }
}
