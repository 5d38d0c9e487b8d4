/*
 * Lists the user's stored devices for choosing, editing, adding and deleting, and decides which
 * one is main. LoadDevices reads database Devices rows into the private devices list and mirrors
 * them into NotifiedDevice items in DevicesList, matched by Id; most methods change both lists and
 * then persist devices through DataHelper.EditAllDevices. Choosing a device updates App's static
 * device id and SIM numbers. Outside SMS-only mode it also re-authorizes the socket with the
 * chosen device's Number and Password. Init must run before OnAppearing for error marks to appear,
 * and OnAppearing must run before the other methods, since they read the lists it loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using Core;
using Core.Exceptions;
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
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace obsaTec.ViewModels
{
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public class SelectDeviceViewModel : CoreViewModel
    {
        NotifiedDevice selDevice;

        /// <summary>
        /// Item the user last tapped in SelectDevice; GetNewDeviceInfo reads it to know which
        /// device to make main.
        /// </summary>
        NotifiedDevice newSelectedDevice;

        bool smsReceived;

        IProgressDialog dialog;

        /// <summary>
        /// Back presses counted by HandleBackPressed; a 3-second timer clears it unless it has
        /// reached 2.
        /// </summary>
        int backPressedTimes;
        #region Commands

        public ICommand AddDeviceCommand
        {
            get
            {
                return GetCommand( () => AddDevice() );
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return GetCommand<NotifiedDevice>( ( device ) => Edit( device ) );
            }
        }
        public ICommand DeleteCommand
        {
            get
            {
                return GetCommand<NotifiedDevice>( ( device ) => Delete( device ) );
            }
        }

        #endregion

        #region Props


        public List<NotifiedDevice> DevicesList { get; set; }

        /// <summary>
        /// Database rows behind DevicesList, refilled by LoadDevices; they carry Password and
        /// balance codes, which the NotifiedDevice copies lack.
        /// </summary>
        private List<Devices> devices { get; set; }

        /// <summary>
        /// Device currently shown as selected; set by OnAppearing, SelectDevice and
        /// GetNewDeviceInfo.
        /// </summary>
        private NotifiedDevice selectedDevice { get; set; }

        /// <summary>
        /// Error text that Edit passes to the edit page and that Delete and CheckResultForSuccess
        /// show in alerts.
        /// </summary>
        private string msg { get; set; }

        /// <summary>
        /// True only while SelectDevice calls Edit for a device with no Number; Edit forwards it to
        /// InitEdit.
        /// </summary>
        private bool needToBeMain { get; set; }

        /// <summary>
        /// Keyed by device Number, with values that Edit parses as integer error codes; set by Init
        /// and may stay null.
        /// </summary>
        private Dictionary<string, string> errorDict { get; set; }
        #endregion
        #region Methods

        /// <summary>
        /// Makes the tapped device main. Outside SMS-only mode, a device without a Number brings up
        /// a prompt: editing opens the edit page and returns, and the other answer switches the app
        /// to SMS-only and makes the device main. In SMS-only mode the device is applied through
        /// GetNewDeviceInfo. With a Number online, all rows are re-flagged and the socket is
        /// re-authorized.
        /// </summary>
        public async void SelectDevice(NotifiedDevice dev)
        {
            // With a single device there is nothing to switch to.
            if (DevicesList.Count == 1) return;
            // List item for the tapped device, found by Id; GetNewDeviceInfo works from it.
            newSelectedDevice = DevicesList[( DevicesList.FindIndex( obj => obj.Id == dev.Id ) )];
            foreach ( var device in devices )
            {
                if ( device.Id == dev.Id )
                {
                    if ( string.IsNullOrEmpty( device.Number ) && !App.Instance.UseOnlySMS )
                    {
                        selectedDevice = newSelectedDevice;
                        bool answer = await DisplayAlertPrompt( "Attention!",
                            "This device has no IMEI code. To work online please fill IMEI code", "Edit device",
                            "Use only SMS" );
                        if ( answer )
                        {
                            needToBeMain = true;
                            // Copy built from the database row because only the row holds Password
                            // and balance codes; it has no Id, so Edit finds the row by Name.
                            var notifiedDevice = new NotifiedDevice
                            {
                                Name = device.Name,
                                Number = device.Number,
                                Password = device.Password,
                                MainSim = device.MainSim,
                                MainBalanceCode = device.MainBalanceCode,
                                IsMain = device.IsMain,
                                AdditionalSim = device.AdditionalSim,
                                AdditionalBalanceCode = device.AdditionalBalanceCode
                            };
                            Edit( notifiedDevice );
                            needToBeMain = false;
                            // Nothing is saved here: the edit's save makes this device the one main
                            // device, and backing out of it leaves the old main.
                            return;
                        }
                        else
                        {
                            // This answer switches the whole app to SMS-only mode, and the device
                            // becomes main with its main SIM and balance code stored in App.
                            App.Instance.UseOnlySMS = true;
                            DevicesList.ForEach( d => d.IsSelected = d.Id == dev.Id );
                            device.IsMain = true;
                            App._deviceId = device.Id;
                            App.DevicePhoneNumber = device.MainSim;
                            App.PhoneBalanceCodeNumber = device.MainBalanceCode;
                        }
                    }
                    else
                    {
                        // In SMS-only mode the device is switched even without a Number.
                        if ( App.Instance.UseOnlySMS )
                        {
                            App._deviceId = newSelectedDevice.Id;
                            App.DevicePhoneNumber = newSelectedDevice.MainSim;
                            App.PhoneBalanceCodeNumber = newSelectedDevice.MainBalanceCode;
                            DataHelper.Instance.GetDeviceState( App._deviceId );
                            GetNewDeviceInfo();
                        }
                        else if ( !string.IsNullOrEmpty( device.Number ) && !App.Instance.UseOnlySMS )
                        {
                            //Here we have main we are trying to change to
                            selectedDevice = newSelectedDevice;

                            DevicesList.ForEach( d => d.IsSelected = d.Id == dev.Id );
                            // Exactly one row ends with IsMain true, and all rows are saved before
                            // App.GetMainDeviceData is called.
                            devices.ForEach( d => d.IsMain = d.Id == dev.Id );
                            DataHelper.Instance.EditAllDevices( devices );
                            App.GetMainDeviceData();
                            // Authorizes the socket as the new main device, using its Number as
                            // the user name.
                            App.Instance.SocketHelper.Send( new AuthorizationModel
                            {
                                UserName = device.Number,
                                Password = device.Password
                            }, SocketMessageType.Authorization );
                        }
                    }
                }
                else
                {
                    // Clears IsMain on every other row; the save after the loop persists this.
                    device.IsMain = false;
                }
            }
            // Runs after the loop in every branch but the edit, including a cancelled prompt, so
            // the IsMain changes persist.
            DataHelper.Instance.EditAllDevices( devices );
        }

        /// <summary>
        /// Applies newSelectedDevice as the single main and selected device. It clears the flags on
        /// both lists, sets App's device id and SIM numbers from the database row, and saves. It
        /// then logs a main-device event and creates state, settings and phone records through
        /// DeviceRegisterViewModel.
        /// </summary>
        private void GetNewDeviceInfo()
        {
            // New DeviceState with default values; its armed and power flags are copied onto the
            // list item and stored as the device's state.
            var deviceState = new DeviceState();
            selectedDevice = newSelectedDevice;
            foreach ( var d in DevicesList )
            {
                d.IsSelected = false;
                d.IsMain = false;
            }
            foreach ( var d in devices )
            {
                d.IsMain = false;
            }
            selectedDevice.IsSelected = true;

            // Looked up by Id because the list item and the database row are separate objects.
            var dd = devices.FirstOrDefault( d => d.Id == selectedDevice.Id );
            dd.IsMain = true;
            App._deviceId = dd.Id;
            App.DevicePhoneNumber = dd.MainSim;
            App.PhoneBalanceCodeNumber = dd.MainBalanceCode;
            DataHelper.Instance.EditAllDevices( devices );
            var eventItem = new LogEvents
            {
                EventText = TranslateCommon.GetString( "Device" ) + $" {selectedDevice.Name} - " +
                TranslateCommon.GetString( "DeviceMain" )
            };
            DataHelper.Instance.SaveNewEvent( selectedDevice.Id, eventItem );
            selectedDevice.IsArmed = deviceState.IsArmed;
            selectedDevice.PowerStateOn = deviceState.PowerStateOn;
            DeviceRegisterViewModel.CreateDeviceState( selectedDevice.Id, deviceState );
            DeviceRegisterViewModel.CreateDeviceSettings( selectedDevice.Id );
            DeviceRegisterViewModel.CreatePhones( selectedDevice.Id, selectedDevice.MainSim );
        }

        /// <summary>
        /// Reloads both lists, marks items whose Number appears in errorDict, and checks the
        /// selected item. Outside SMS-only mode, a selected item with no Number is replaced as main
        /// by the first item that has one. That item is saved, authorized on the socket and
        /// reported in an alert.
        /// </summary>
        public void OnAppearing()
        {
            DevicesList = LoadDevices();
            // Error marks apply only online and only after Init has supplied a dictionary.
            if ( !App.Instance.UseOnlySMS && errorDict != null )
            {
                DevicesList.ForEach( obj =>
                {
                    if ( errorDict.ContainsKey( obj.Number ) )
                    {
                        obj.InErrorState = true;
                    }
                } );
            }
            // The selected item is the one whose row had IsMain, as set by LoadDevices.
            var index = DevicesList.FindIndex( o => o.IsSelected );
            selectedDevice = DevicesList[index];
            if ( string.IsNullOrEmpty( selectedDevice.Number ) && !App.Instance.UseOnlySMS )
            {
                selectedDevice.IsMain = false;
                selectedDevice.IsSelected = false;
                // First item in list order with a non-empty Number; e.g. with items A (no Number)
                // and B (Number set), B becomes main.
                var device = DevicesList[( DevicesList.FindIndex( e => !string.IsNullOrEmpty( e.Number ) ) )];
                device.IsMain = true;
                device.IsSelected = true;
                devices.ForEach( d => d.IsMain = d.Id == device.Id );
                DataHelper.Instance.EditAllDevices( devices );
                App.GetMainDeviceData();
                App.Instance.SocketHelper.Send( new AuthorizationModel
                {
                    UserName = device.Number,
                    Password = devices.First( d => d.Id == device.Id ).Password
                }, SocketMessageType.Authorization );
                DisplayAlert( "Attention!", $"{selectedDevice.Name} has no number and cannot be main. {device.Name} is main now.", "OK", false );
            }
            // Notifies the view because DevicesList was replaced.
            raisePropertyChanged( "DevicesList" );
        }

        /// <summary>
        /// Stores the error dictionary that OnAppearing and Edit read; call before OnAppearing.
        /// </summary>
        public void Init(Dictionary<string, string> errorDict)
        {
            this.errorDict = errorDict;
        }

        /// <summary>
        /// Reads rows into devices and returns one NotifiedDevice per row in the same order, with
        /// IsSelected taken from IsMain; Password and balance codes are not copied.
        /// </summary>
        List<NotifiedDevice> LoadDevices()
        {
            devices = DataHelper.Instance.GetDevicesThatNotDeleted();
            var notifiedDevices = new List<NotifiedDevice>();
            foreach ( var d in devices )
            {
                // HasAdditionalNumber is false only when AdditionalSim is exactly "+" or "+7"; any
                // other value, including null or empty, gives true.
                notifiedDevices.Add( new NotifiedDevice
                {
                    Name = d.Name,
                    MainSim = d.MainSim,
                    HasAdditionalNumber = d.AdditionalSim != "+" && d.AdditionalSim != "+7",
                    AdditionalSim = d.AdditionalSim,
                    IsSelected = d.IsMain,
                    Id = d.Id,
                    DeviceId = d.DeviceId,
                    Number = d.Number
                } );
            }
            return notifiedDevices;
        }

        /// <summary>
        /// Opens the edit page for the row whose Name matches, passing its Id, the error flag, an
        /// error text and needToBeMain. For an item in error, the text comes from the code stored
        /// under its Number: e.g. "3" parses to 3 for SyncErrorHelper.GetErrorText, and a missing
        /// or non-numeric value gives 0.
        /// </summary>
        public void Edit( NotifiedDevice device )
        {
            // Matched by Name, not Id, so the Id-less copy from SelectDevice still finds its row;
            // with duplicate names the first row wins.
            var deviceToEdit = devices[( devices.FindIndex( obj => obj.Name == device.Name ) )];
            if ( device.InErrorState )
            {
                errorDict.TryGetValue( device.Number, out string error );
                int.TryParse( error, out int errorInt );
                msg = SyncErrorHelper.GetErrorText( errorInt );
            }
            else
            {
                msg = "";
            }
            Navigation.PushAsync<AddOrEditDeviceViewModel>( ( vm, page ) =>
            {
                vm.InitEdit( deviceToEdit.Id, device.InErrorState, msg, needToBeMain );
            }, true );
        }

        /// <summary>
        /// Opens the same page in add mode.
        /// </summary>
        void AddDevice()
        {
            Navigation.PushAsync<AddOrEditDeviceViewModel>( ( vm, page ) =>
            {
                vm.InitAdd();
            }, true );
        }

        /// <summary>
        /// Deletes an item after confirmation and refuses the selected item. Online, the server
        /// deletes the device first, and the local row and list item go only on success. In
        /// SMS-only mode the row is flagged IsDeleted and saved, and the list is rebuilt.
        /// </summary>
        public async void Delete( NotifiedDevice device )
        {
            var answer = await DisplayAlertPrompt( "", $"{TranslateCommon.GetString( "SureDelete" )} {device.Name}?",
                TranslateCommon.GetString( "AlertDelete" ), TranslateCommon.GetString( "AlertCancel" ) );
            if ( answer )
            {
                // The selected item is the main device and is not deleted; an error alert is shown
                // instead.
                if ( device.IsSelected )
                {
                    await DisplayAlert( TranslateCommon.GetString( "AlertError" ), TranslateCommon.GetString( "DeleteMain" ), "OK", false );
                    return;
                }
                if ( !App.Instance.UseOnlySMS )
                {
                    try
                    {
                        ApiResponse<ResponceResult> result = null;

                        if ( device.IsSelected && DevicesList[0] != null )
                        {
                            DevicesList[0].IsMain = true;
                            DevicesList[0].IsSelected = true;
                        }
                        var deleteDeviceRequest = new DeleteDeviceReq { DeviceId = device.DeviceId };
                        // The loading dialog is disposed when the call finishes, before the result
                        // is checked.
                        using ( UserDialogs.Instance.Loading(
                "Please wait, we're deleting your device...", null, null, true,
                null ) )
                        {
                            result = await ObsaTecAPI.Instance.DeleteDevice( deleteDeviceRequest );
                        }
                        CheckNoNetworkError( result, null );
                        // Three outcomes follow. A transport failure has its content read as a
                        // JSON string. A server success removes the device locally. A server
                        // refusal has its message read from Data in the raw JSON.
                        if ( !result.Success )
                        {
                            var errorString = result.APIException.Content;
                            try
                            {
                                msg = JsonConvert.DeserializeObject<string>( errorString );
                            }
                            catch ( Exception e )
                            {
                                Logger.LogException( e );
                                msg = "Unknown error occured. Please try again later.";
                            }
                            finally
                            {
                                // The finally block shows the alert whether parsing succeeded or
                                // fell back to the generic text.
                                await DisplayAlert( TranslateCommon.GetString( "AlertError" ), msg, "OK", false );
                            }

                        }
                        else if ( result.Data.Success )
                        {
                            // Removed from the database and from the list only after the server
                            // confirmed.
                            DataHelper.Instance.DeleteDevice( device );
                            DevicesList.Remove( device );

                            var evt = new LogEvents
                            {
                                EventText = TranslateCommon.GetString( "Device" ) + $" {device.Name} " + TranslateCommon.GetString( "Deleted" )
                            };
                            DataHelper.Instance.SaveNewEvent( device.Id, evt );
                            raisePropertyChanged( "DevicesList" );
                        }
                        else
                        {
                            var jsonString = ( result ).RawResult;
                            var resultObject = JsonConvert.DeserializeObject<RawResultObject>( jsonString );
                            await DisplayAlert( TranslateCommon.GetString( "AlertError" ), resultObject.Data, "OK", false );
                        }
                    }
                    catch ( NoNetworkException e )
                    {
                        // No-network failures are only logged; nothing else changes.
                        Logger.LogException( e );
                    }
                }
                else
                {

                    // The row is kept, flagged IsDeleted and saved rather than removed.
                    var deviceToDelete = devices.Find( obj => obj.Id == device.Id );
                    deviceToDelete.IsDeleted = true;
                    DataHelper.Instance.EditDevice( deviceToDelete );
                    DataHelper.Instance.GetDeviceById( device.Id );
                    DevicesList.Remove( device );
                    // Rebuilds both lists from the database after the change.
                    DevicesList = LoadDevices();
                    raisePropertyChanged( "DevicesList" );
                    var evt = new LogEvents
                    {
                        EventText = TranslateCommon.GetString( "Device" ) + $" {device.Name} " + TranslateCommon.GetString( "Deleted" )
                    };
                    DataHelper.Instance.SaveNewEvent( device.Id, evt );
                }
            }
        }

        /// <summary>
        /// Each press toggles the menu. When the press leaves the menu hidden, the first press
        /// shows a toast and opens a 3-second window, and a second press in that window goes to the
        /// base handler. E.g. presses at 0 s and 1 s count 1 then 2, and the second returns base's
        /// result. With presses at 0 s and 4 s, the timer resets the count to 0 at 3 s, so the
        /// second press counts as 1 again.
        /// </summary>
        public override bool HandleBackPressed( Page page )
        {
            App.Instance.ToggleMenu();
            ++backPressedTimes;
            if ( !App.Instance.IsMenuShown )
            {
                if ( backPressedTimes == 1 )
                {
                    DependencyToastHelper.MakeAShortToast( TranslateCommon.GetString( "MenuToast" ), TranslateCommon.GetString( "BackToast" ) );
                    Device.StartTimer( new TimeSpan( 0, 0, 3 ), () =>
                    {
                        if ( backPressedTimes != 2 )
                        {
                            backPressedTimes = 0;
                        }
                        // Returning false stops the timer after a single run.
                        return false;
                    } );
                }
                else
                {
                    return base.HandleBackPressed( page );
                }
            }
            else
            {
                // A press while the menu is shown starts no window, so it is not counted.
                backPressedTimes = 0;
            }
            // Returns true for every press not passed to the base handler.
            return true;
        }

        /// <summary>
        /// Shows an error alert for a failed response, using the same rules as Delete. Transport
        /// failures show the deserialized error content or a generic text, and server refusals show
        /// Data from the raw JSON. A successful response shows nothing, and alerts are started
        /// without waiting for them to close.
        /// </summary>
        public void CheckResultForSuccess( ApiResponse<ResponceResult> result )
        {
            if ( !result.Success )
            {
                var errorString = result.APIException.Content;
                try
                {
                    msg = JsonConvert.DeserializeObject<string>( errorString );
                }
                catch ( Exception e )
                {
                    Logger.LogException( e );
                    msg = "Unknown error occured. Please try again later.";
                }
                finally
                {
                    DisplayAlert( TranslateCommon.GetString( "AlertError" ), msg, "OK", false );
                }

            }
            else if ( !result.Data.Success )
            {
                var jsonString = ( result ).RawResult;
                var resultObject = JsonConvert.DeserializeObject<RawResultObject>( jsonString );
                DisplayAlert( TranslateCommon.GetString( "AlertError" ), resultObject.Data, "OK", false );
            }
        }
        #endregion
    }
}
