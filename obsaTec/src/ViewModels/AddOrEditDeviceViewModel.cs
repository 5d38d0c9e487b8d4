/*
 * Backs the page that creates a new device or edits a stored one, and binds every field straight
 * onto one Devices record. InitAdd or InitEdit picks the mode. InitEdit loads the record and
 * snapshots its original values; these later drive the change-event log and the removal of
 * App.ErrorDictionary entries keyed by the old number. Saving first validates the phone and
 * balance fields. It then either registers or updates the device on the server and mirrors the
 * result into local storage, or, when App.Instance.UseOnlySMS is set, checks only the name against
 * local records. Editing a device that has no server id is routed through the add path with
 * IsFromEdit set, and a successful save pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Models;
using obsaTec.Models.APIModels;
using Acr.UserDialogs;
using Core;
using Core.Exceptions;
using Core.Logging;
using Newtonsoft.Json;
using obsaTec.Helpers;
using Xam.Forms.Labs.Mvvm;
using obsaTec.Enums;

namespace obsaTec.ViewModels
{
    /// <summary>
    /// The device field must not be null, because every bound property reads or writes through it;
    /// the constructor, InitAdd and InitEdit each assign it.
    /// </summary>
    public class AddOrEditDeviceViewModel : CoreViewModel
    {
        /// <summary>
        /// These values are set only by LoadDevice. GetEventsList compares them with the edited
        /// record, and oldIMEI is the key looked up in App.ErrorDictionary.
        /// </summary>
        string oldDeviceName;
        string oldMainSim;
        string oldAdditionalSim;
        string oldMainBalanceCode;
        string oldIMEI;
        string oldPassword;
        /// <summary>
        /// Holds the change events that GetEventsList builds for the latest save; each call
        /// replaces the list.
        /// </summary>
        List<LogEvents> editEvents;

        /// <summary>
        /// This is the single mode flag; IsEditing is its negation, so the page is always in
        /// exactly one of the two modes.
        /// </summary>
        bool isAdding;
        bool inErrorState;
        Devices device;

        public ICommand AddDeviceCommand
        {
            get { return GetCommand(AddDevice); }
        }

        public ICommand EditDeviceCommand
        {
            get { return GetCommand(EditDevice); }
        }

        string _IMEICode;

        /// <summary>
        /// Holds the error text of the latest save attempt and is shared by the server-error and
        /// SMS-only paths; an empty string means the SMS-only name checks passed.
        /// </summary>
        string msg { get; set; }

        /// <summary>
        /// Local list of stored devices, reloaded from DataHelper just before each use.
        /// </summary>
        List<Devices> devices { get; set; }

        /// <summary>
        /// Reads and writes device.Number directly with no separate copy, so edits land in the
        /// record that is later saved.
        /// </summary>
        public string IMEICode
        {
            get { return device.Number; }
            set
            {
                device.Number = value;
                raisePropertyChanged("IMEICode");
            }
        }

        /// <summary>
        /// This is a plain auto-property that raises nothing by itself, so the DeviceName setter
        /// raises "Title" after rewriting it.
        /// </summary>
        public string Title { get; set; }

        public string DeviceName
        {
            get { return device.Name; }
            set
            {
                device.Name = value;

                // For example, typing "Car" while adding gives "Car - Добавление", and while
                // editing gives "Car - Редактирование". Only one branch applies, since IsEditing
                // is !isAdding.
                if (isAdding)
                {
                    Title = $"{value} - Добавление";
                }
                if (IsEditing)
                {
                    Title = $"{value} - Редактирование";
                }

                raisePropertyChanged("Title");
                raisePropertyChanged("DeviceName");
            }
        }

        public string MainSIM
        {
            get { return device.MainSim; }
            set
            {
                device.MainSim = value;
                raisePropertyChanged("MainSIM");
            }
        }

        public string AdditionalSIM
        {
            get { return device.AdditionalSim; }
            set
            {
                device.AdditionalSim = value;
                raisePropertyChanged("AdditionalSIM");
            }
        }

        public string MainBalanceCode
        {
            get { return device.MainBalanceCode; }
            set
            {
                device.MainBalanceCode = value;
                raisePropertyChanged("MainBalanceCode");
            }
        }

        public string DevicePassword
        {
            get { return device.Password; }
            set
            {
                device.Password = value;
                raisePropertyChanged("DevicePassword");
            }
        }

        #region States

        /// <summary>
        /// The setter raises no notification; InitAdd and InitEdit raise IsAdding and IsEditing
        /// themselves after changing the field.
        /// </summary>
        public bool IsAdding
        {
            get { return isAdding; }
            set { isAdding = value; }
        }

        public bool IsEditing
        {
            get { return !isAdding; }
        }

        public bool InErrorState
        {
            get { return inErrorState; }
            set
            {
                inErrorState = value;
                raisePropertyChanged("InErrorState");
            }
        }

        /// <summary>
        /// EditDevice sets this before handing an unregistered device to AddDevice, which tells
        /// AddDevice to update the stored record instead of saving a new one. EditDevice resets it
        /// to false when it takes the update path.
        /// </summary>
        public bool IsFromEdit { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Set by InitEdit. When true, AddDevice clears IsMain on the other stored devices and logs
        /// in over the socket with this device's credentials.
        /// </summary>
        public bool WillBeMain { get; set; }

        #endregion

        /// <summary>
        /// Starts in add mode with a fresh record, so the bound properties have a device before
        /// InitAdd or InitEdit runs.
        /// </summary>
        public AddOrEditDeviceViewModel()
        {
            isAdding = true;
            NewDevice();
        }

        void NewDevice()
        {
            // Builds an unsaved record with the translated default name. Number and Password start
            // as empty strings rather than null, so the later validators and comparisons work on
            // strings.
            device = new Devices()
            {
                DeviceType = 1,
                Name = TranslateCommon.GetString("NewDeviceName"),
                Number = "",
                Password = "",
                IsMain = false,
                IsSms = true,
                IsArmed = false,
                PowerStateOn = 0,
                IsPowerMain = false,
                NetworkType = 2,
                NetworkSignalLevel = 0,
                PowerOnName = "От сети",
                PowerAkbName = "Аккумулятор",
                PowerOffName = "Питание выключено"
            };
        }

        /// <summary>
        /// Replaces the bound record with the stored one and snapshots the fields that
        /// GetEventsList compares and that key App.ErrorDictionary; saves in edit mode rely on this
        /// snapshot.
        /// </summary>
        void LoadDevice(int deviceId)
        {
            device = DataHelper.Instance.GetDeviceById(deviceId);
            oldDeviceName = device.Name;
            oldMainSim = device.MainSim;
            oldAdditionalSim = device.AdditionalSim;
            oldMainBalanceCode = device.MainBalanceCode;
            oldIMEI = device.Number;
            oldPassword = device.Password;
        }

        /// <summary>
        /// Goes through IMEICode so that the change is raised to the view.
        /// </summary>
        public void GetIMEI(string _IMEICode)
        {
            IMEICode = _IMEICode;
        }

        /// <summary>
        /// Registers the device with the server, or stores it locally only when
        /// App.Instance.UseOnlySMS is set, and closes the page on success. Failures found by
        /// validation or reported by the server show an alert and leave the page open.
        /// </summary>
        async void AddDevice()
        {
            EditPhones();

            if (!ValidateData())
            {
                return;
            }
            if (!App.Instance.UseOnlySMS)
            {
                // Each validator returns an empty string when the value passes and an error text
                // otherwise.
                var imei = ValidateHelper.ValidateIMEI(device.Number);
                var password = ValidateHelper.ValidateDevicePassword(device.Password);

                // Both results are joined, so an empty one adds a blank line; for example, if only
                // the password is rejected, the alert starts with an empty line.
                var _msgs = new List<string>
                {
                    imei,
                    password
                };

                if (!string.IsNullOrEmpty(imei) || !string.IsNullOrEmpty(password))
                {
                    await DisplayAlert(TranslateCommon.GetString("AlertError"), string.Join(Environment.NewLine, _msgs));
                    return;
                }

                // Copies the record into the API model without a server id, because registration
                // assigns one, which is read back below.
                var dev = new Device
                {
                    Number = device.Number,
                    Name = device.Name,
                    MainSim = device.MainSim,
                    AdditionalSim = device.AdditionalSim,
                    MainBalanceCode = device.MainBalanceCode,
                    DeviceType = device.DeviceType,
                    Password = device.Password,
                    IsMain = device.IsMain
                };

                try
                {
                    ApiResponse<ResponceResult> result = null;

                    // Disposing the loading dialog closes it once the call returns, before the
                    // response is inspected.
                    using (UserDialogs.Instance.Loading("Please wait, we're adding your device..."))
                    {
                        result = await ObsaTecAPI.Instance.RegistrateDevice(dev);
                    }

                    CheckNoNetworkError(result);

                    // On a transport-level failure the error body is parsed as a JSON string. If
                    // parsing fails a generic message is used instead, and the finally block shows
                    // whichever message was set.
                    if (!result.Success)
                    {
                        var content = result.APIException.Content;
                        try
                        {
                            msg = JsonConvert.DeserializeObject<string>(content);
                        }
                        catch (Exception deserializeObjectExc)
                        {
                            Logger.LogException(deserializeObjectExc);
                            msg = $"Unknown error occured. Please try again later.";
                        }
                        finally
                        {
                            DisplayAlert(TranslateCommon.GetString("AlertError"), msg);
                        }
                        
                        return;
                    }

                    // The call reached the server but the request was refused; the Data field of
                    // the raw body carries the reason shown to the user.
                    if (!result.Data.Success)
                    {
                        var responceResult =
                            JsonConvert.DeserializeObject<RawResultObject>(result.RawResult);

                        DisplayAlert(TranslateCommon.GetString("AlertError"), responceResult.Data);
                        return;
                    }

                    // The raw body is parsed again, this time as a DeviceResponce, and the
                    // server-assigned id is stored on the local record.
                    device.DeviceId = (int)JsonConvert.DeserializeObject<DeviceResponce>(result.RawResult).Data.DeviceId;
                    // This branch is reached when EditDevice handed over a device with no server
                    // id; the record already exists locally, so it is updated rather than saved
                    // again.
                    if (IsFromEdit)
                    {
                        devices = DataHelper.Instance.GetDevices();

                        #region ErrorDictionary Resolving

                        // Looks up the entry under the number the device had when loaded and
                        // removes it once the edited data no longer shows the recorded problem;
                        // each case keeps the entry while that problem remains.
                        if (App.ErrorDictionary.ContainsKey(oldIMEI))
                        {
                            App.ErrorDictionary.TryGetValue(oldIMEI, out var errorType);

                            // TryParse leaves 0 when the stored value is not a number.
                            Int32.TryParse(errorType, out var errorTypeInt);

                            switch (errorTypeInt)
                            {
                                case (int) ErrorCode.EmptyImei:

                                    if (string.IsNullOrEmpty(device.Number))
                                    {
                                        break;
                                    }
                                    App.ErrorDictionary.Remove(oldIMEI);

                                    break;

                                case (int) ErrorCode.ImeiNotFull:

                                    // For example, a 14-character number keeps the entry, while 15
                                    // or more characters remove it.
                                    if (device.Number.Count() < 15)
                                    {
                                        break;
                                    }
                                    App.ErrorDictionary.Remove(oldIMEI);

                                    break;

                                case (int) ErrorCode.ImeiRepeat:

                                    // devices is loaded just before this region.
                                    if (devices.Any(d => d.Number == device.Number))
                                    {
                                        break;
                                    }
                                    App.ErrorDictionary.Remove(oldIMEI);

                                    break;

                                case (int) ErrorCode.DeviceNameRepeat:

                                    // This check does not filter on IsDeleted, so a stored device
                                    // of any state with the same name keeps the entry.
                                    if (devices.Any(d => d.Name == device.Name))
                                    {
                                        break;
                                    }
                                    App.ErrorDictionary.Remove(oldIMEI);

                                    break;

                                case (int) ErrorCode.EmptyPassword:

                                    if (string.IsNullOrEmpty(device.Password))
                                    {
                                        break;
                                    }
                                    App.ErrorDictionary.Remove(oldIMEI);

                                    break;
                            }
                        }

                        #endregion

                        // Made main from the list's "Edit device" prompt: no other device stays main.
                        if (WillBeMain)
                        {
                            devices.ForEach(d => d.IsMain = false);
                            DataHelper.Instance.EditAllDevices(devices);
                        }
                        // Written after the bulk clear, so this device's stored IsMain ends up
                        // true even if the clear touched its record.
                        DataHelper.Instance.EditDevice(device);

                        // Fills editEvents by comparing against the LoadDevice snapshot;
                        // SaveNewEvents then stores them under the local Id.
                        GetEventsList(device);

                        DataHelper.Instance.SaveNewEvents(device.Id, editEvents);

                        // Made main from the list's "Edit device" prompt: the app takes it up as
                        // a pick from the list does.
                        if (WillBeMain)
                        {
                            App.GetMainDeviceData();
                            // The device's number and password serve as the socket login
                            // credentials.
                            App.Instance.SocketHelper.Send(new Models.SocketModels.AuthorizationModel
                            {
                                UserName = device.Number,
                                Password = device.Password
                            }, Models.Enums.SocketMessageType.Authorization);
                        }
                    }
                    else
                    {
                        // SaveDevice runs first, and the "added" event is then stored under
                        // device.Id.
                        DataHelper.Instance.SaveDevice(device);
                        LogEvents newDeviceEvent = new LogEvents()
                        {
                            EventText = TranslateCommon.GetString("DeviceAdded") + $"{device.Name}"
                        };
                        DataHelper.Instance.SaveNewEvent(device.Id, newDeviceEvent);
                    }

                    await Navigation.PopAsync(true);
                }
                catch (NoNetworkException noNetworkException)
                {
                    Logger.LogException(noNetworkException);
                }
            }
            else
            {
                // In SMS-only mode there is no server call; only the name is checked against local
                // records.
                devices = DataHelper.Instance.GetDevices();

                if (!string.IsNullOrEmpty(device.Name))
                {
                    // For example, if a non-deleted device with another Id is already named "Car",
                    // saving "Car" fails with DeviceSameName; a deleted device of that name does
                    // not block it.
                    if (devices.Any(arg => (arg.Name == device.Name && arg.Id != device.Id && !arg.IsDeleted)))
                    {
                        msg = TranslateCommon.GetString("DeviceSameName");
                    }
                    else
                    {
                        msg = "";
                    }
                }
                else
                {
                    msg = TranslateCommon.GetString("DeviceEmptyName");
                }

                // An empty msg means both name checks passed.
                if (String.IsNullOrEmpty(msg))
                {
                    DataHelper.Instance.SaveDevice(device);
                    LogEvents newDeviceEvent = new LogEvents()
                    {
                        EventText = TranslateCommon.GetString("DeviceAdded") + $"{device.Name}"
                    };
                    DataHelper.Instance.SaveNewEvent(device.Id, newDeviceEvent);

                    await Navigation.PopAsync(true);
                }
                else
                {
                    await DisplayAlert(TranslateCommon.GetString("AlertError"), msg);
                }
            }
        }

        /// <summary>
        /// Saves edits to a loaded device. It runs the same validation as AddDevice, then either
        /// updates on the server and locally, or in SMS-only mode checks the name locally and
        /// updates.
        /// </summary>
        async void EditDevice()
        {
            EditPhones();

            if (!ValidateEditedData())
            {
                return;
            }
            if (!App.Instance.UseOnlySMS)
            {
                var imei = ValidateHelper.ValidateIMEI(device.Number);
                var password = ValidateHelper.ValidateDevicePassword(device.Password);

                var _msgs = new List<string>
                {
                    imei,
                    password
                };

                if (!string.IsNullOrEmpty(imei) || !string.IsNullOrEmpty(password))
                {
                    await DisplayAlert(TranslateCommon.GetString("AlertError"), string.Join(Environment.NewLine, _msgs));
                    return;
                }

                var dev = new Device {
                    DeviceId = device.DeviceId,
                    IsMain = device.IsMain,
                    Number = device.Number,
                    Name = device.Name,
                    MainSim = device.MainSim,
                    AdditionalSim = device.AdditionalSim,
                    MainBalanceCode = device.MainBalanceCode,
                    DeviceType = device.DeviceType,
                    Password = device.Password
                };

                // DeviceId 0 means the server never registered this device, so it cannot be
                // updated there and goes through AddDevice instead. IsMain is set first when
                // WillBeMain is true, so the registration carries it.
                if (dev.DeviceId == 0)
                {
                    if (WillBeMain)
                    {
                        device.IsMain = true;
                    }
                    IsFromEdit = true;

                    AddDevice();
                    return;
                }

                // Clears any flag left by an earlier hand-off, so a later AddDevice on this
                // instance does not take the edit branch.
                IsFromEdit = false;

                try
                {
                    ApiResponse<ResponceResult> result = null;
                    
                    using (UserDialogs.Instance.Loading("Please wait, we're editing your device..."))
                    {
                        result = await ObsaTecAPI.Instance.UpdateDevice(dev);
                    }

                    CheckNoNetworkError(result);

                    if (!result.Success)
                    {
                        var content = result.APIException.Content;
                        try
                        {
                            msg = JsonConvert.DeserializeObject<string>(content);
                        }
                        catch (Exception deserializeObjectExc)
                        {
                            Logger.LogException(deserializeObjectExc);
                            msg = $"Unknown error occured. Please try again later.";
                        }
                        finally
                        {
                            await DisplayAlert(TranslateCommon.GetString("AlertError"), msg);
                        }
                        
                        return;
                    }

                    if (!result.Data.Success)
                    {
                        var responceResult =
                            JsonConvert.DeserializeObject<RawResultObject>(result.RawResult);

                        await DisplayAlert(TranslateCommon.GetString("AlertError"), responceResult.Data);
                        return;
                    }

                    // Loaded for the repeat-number and repeat-name checks below.
                    devices = DataHelper.Instance.GetDevices();

                    #region ErrorDictionary Resolving

                    // Resolves the entry the same way as in AddDevice: the entry under the
                    // original number is removed once its recorded problem is gone.
                    if (App.ErrorDictionary.ContainsKey(oldIMEI))
                    {
                        App.ErrorDictionary.TryGetValue(oldIMEI, out var errorType);

                        Int32.TryParse(errorType, out var errorTypeInt);

                        switch (errorTypeInt)
                        {
                            case (int) ErrorCode.EmptyImei:

                                if (string.IsNullOrEmpty(device.Number))
                                {
                                    break;
                                }
                                App.ErrorDictionary.Remove(oldIMEI);

                                break;

                            case (int) ErrorCode.ImeiNotFull:

                                if (device.Number.Count() < 15)
                                {
                                    break;
                                }
                                App.ErrorDictionary.Remove(oldIMEI);

                                break;

                            case (int) ErrorCode.ImeiRepeat:

                                if (devices.Any(d => d.Number == device.Number))
                                {
                                    break;
                                }
                                App.ErrorDictionary.Remove(oldIMEI);

                                break;

                            case (int) ErrorCode.DeviceNameRepeat:

                                if (devices.Any(d => d.Name == device.Name))
                                {
                                    break;
                                }
                                App.ErrorDictionary.Remove(oldIMEI);

                                break;

                            case (int) ErrorCode.EmptyPassword:

                                if (string.IsNullOrEmpty(device.Password))
                                {
                                    break;
                                }
                                App.ErrorDictionary.Remove(oldIMEI);

                                break;
                        }
                    }

                    #endregion

                    // The local record is changed only after the server has accepted the update.
                    DataHelper.Instance.EditDevice(device);
                    App.GetMainDeviceData();

                    GetEventsList(device);

                    DataHelper.Instance.SaveNewEvents(device.Id, editEvents);

                    await Navigation.PopAsync(true);
                }
                catch (NoNetworkException noNetworkException)
                {
                    Logger.LogException(noNetworkException);
                }
            }
            else
            {
                devices = DataHelper.Instance.GetDevices();

                if (!string.IsNullOrEmpty(device.Name))
                {
                    if (devices.Any(arg => (arg.Name == device.Name && arg.Id != device.Id && !arg.IsDeleted)))
                    {
                        msg = TranslateCommon.GetString("DeviceSameName");
                    }
                    else
                    {
                        msg = "";
                    }
                }
                else
                {
                    msg = TranslateCommon.GetString("DeviceEmptyName");
                }

                if (String.IsNullOrEmpty(msg))
                {
                    DataHelper.Instance.EditDevice(device);
                    App.GetMainDeviceData();

                    GetEventsList(device);

                    DataHelper.Instance.SaveNewEvents(device.Id, editEvents);

                    await Navigation.PopAsync(true);
                }
                else
                {
                    await DisplayAlert(TranslateCommon.GetString("AlertError"), msg);
                }
            }
        }

        /// <summary>
        /// Builds one event per field that differs from the LoadDevice snapshot. The rename event
        /// uses the old name, the others use the current name, and the password event omits the
        /// value. For example, renaming "A" to "B" and changing the main SIM gives one event naming
        /// A and B, and one naming B with the new SIM.
        /// </summary>
        void GetEventsList(Devices device)
        {
            editEvents = new List<LogEvents>();
            
            if (oldDeviceName != device.Name)
            {
                editEvents.Add(new LogEvents()
                {
                    EventText = TranslateCommon.GetString("Device") + $" {oldDeviceName}: " +
                                TranslateCommon.GetString("DeviceNameChanged") + device.Name
                });
            }
            if (oldMainSim != device.MainSim)
            {
                editEvents.Add(new LogEvents()
                {
                    EventText = TranslateCommon.GetString("Device") + $" {device.Name}: " +
                                TranslateCommon.GetString("DeviceMainSIMChanged") + device.MainSim
                });
            }
            if (oldAdditionalSim != device.AdditionalSim) 
            {
                editEvents.Add(new LogEvents()
                {
                    EventText = TranslateCommon.GetString("Device") + $" {device.Name}: " +
                                TranslateCommon.GetString("DeviceAddSIMChanged") + device.AdditionalSim
                });
            }
            if (oldMainBalanceCode != device.MainBalanceCode)
            {
                editEvents.Add(new LogEvents()
                {
                    EventText = TranslateCommon.GetString("Device") + $" {device.Name}: " +
                                TranslateCommon.GetString("DeviceMainBalanceChanged") + device.MainBalanceCode
                });
            }
            if (oldIMEI != device.Number)
            {
                editEvents.Add(new LogEvents()
                {
                    EventText = TranslateCommon.GetString("Device") + $" {device.Name}: " +
                                TranslateCommon.GetString("IMEIChanged") + device.Number
                });
            }
            if (oldPassword != device.Password)
            {
                editEvents.Add(new LogEvents()
                {
                    EventText = TranslateCommon.GetString("Device") + $" {device.Name}: " +
                                TranslateCommon.GetString("PasswordChanged")
                });
            }
        }

        /// <summary>
        /// Switches to edit mode and raises the mode and error-message notifications
        /// (InErrorState's setter raises its own), then loads the record.
        /// </summary>
        public void InitEdit(int id, bool inErrorState, string msg = "", bool willBeMain = false)
        {
            isAdding = false;
            InErrorState = inErrorState;
            ErrorMessage = msg;
            WillBeMain = willBeMain;
            raisePropertyChanged("IsAdding");
            raisePropertyChanged("IsEditing");
            raisePropertyChanged("ErrorMessage");

            LoadDevice(id);
        }

        /// <summary>
        /// Switches back to add mode, raises both mode notifications and replaces the bound record
        /// with a fresh one.
        /// </summary>
        public void InitAdd()
        {
            isAdding = true;
            raisePropertyChanged("IsAdding");
            raisePropertyChanged("IsEditing");

            NewDevice();
        }

        #region Функции для проверки и добавления данных

        /// <summary>
        /// Collects one message per failing field, in the order balance code, main SIM, additional
        /// SIM. It shows them together in one alert and returns true only when none failed.
        /// </summary>
        bool ValidateData()
        {
            List<string> msgs = new List<string>();

            msgs.Clear();

            var validateMainSim = ValidateHelper.ValidatePhone(device.MainSim, true);
            var validateAddSim = ValidateHelper.ValidatePhone(device.AdditionalSim, false);
            var validateBalanceCode = ValidateHelper.ValidateBalanceCode(MainBalanceCode);

            if (validateBalanceCode != "")
            {
                msgs.Add(TranslateCommon.GetString("MainBalanceCode") + ": " + validateBalanceCode);
            }
            if (validateMainSim != "")
            {
                msgs.Add(TranslateCommon.GetString("MainSimError") + ": " + validateMainSim);
            }
            if (validateAddSim != "")
            {
                msgs.Add(TranslateCommon.GetString("AddSimError") + ": " + validateAddSim);
            }
            if (msgs.Count > 0)
            {
                DisplayAlert(TranslateCommon.GetString("AlertError"), string.Join(Environment.NewLine, msgs));
            }

            return msgs.Count == 0;
        }

        /// <summary>
        /// Applies the same three checks and the same alert as ValidateData.
        /// </summary>
        bool ValidateEditedData()
        {
            List<string> msgs = new List<string>();

            msgs.Clear();

            var validateMainSim = ValidateHelper.ValidatePhone(device.MainSim, true);
            var validateAddSim = ValidateHelper.ValidatePhone(device.AdditionalSim, false);
            var validateBalanceCode = ValidateHelper.ValidateBalanceCode(MainBalanceCode);

            if (validateBalanceCode != "")
            {
                msgs.Add(TranslateCommon.GetString("MainBalanceCode") + ": " + validateBalanceCode);
            }
            if (validateMainSim != "")
            {
                msgs.Add(TranslateCommon.GetString("MainSimError") + ": " + validateMainSim);
            }
            if (validateAddSim != "")
            {
                msgs.Add(TranslateCommon.GetString("AddSimError") + ": " + validateAddSim);
            }
            if (msgs.Count > 0)
            {
                DisplayAlert(TranslateCommon.GetString("AlertError"), string.Join(Environment.NewLine, msgs));
            }

            return msgs.Count == 0;
        }

        void EditPhones()
        {
        }

        /// <summary>
        /// Shows the same alerts as the inline server-error handling in AddDevice and EditDevice;
        /// it returns nothing, so callers learn the outcome only through the alert.
        /// </summary>
        public void CheckResultForSuccess(ApiResponse<ResponceResult> result)
        {
            if (!result.Success)
            {
                var content = result.APIException.Content;
                try
                {
                    msg = JsonConvert.DeserializeObject<string>(content);
                }
                catch (Exception deserializeObjectExc)
                {
                    Logger.LogException(deserializeObjectExc);
                    msg = $"Unknown error occured. Please try again later.";
                }
                finally
                {
                    DisplayAlert(TranslateCommon.GetString("AlertError"), msg);
                }
                
                return;
            }

            if (!result.Data.Success)
            {
                var responceResult =
                    JsonConvert.DeserializeObject<RawResultObject>(result.RawResult);

                DisplayAlert(TranslateCommon.GetString("AlertError"), responceResult.Data);
            }
        }

        #endregion
    }
}
