/*
 * Singleton HTTP client for the account and device REST endpoints, built on Core.ApiClient. Each
 * endpoint method builds a path, awaits a typed base helper (POST, form POST, GET, PUT or DELETE),
 * passes the result through CheckResponse and returns it. Login is the only method that writes
 * AuthToken. CheckResponse is the shared post-processing step: it latches DontOpenStartPage on a
 * 401 and copies server error text into response.Errors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using Core;
using Newtonsoft.Json;
using obsaTec.Enums;
using obsaTec.Helpers;
using obsaTec.Models.APIModels;
using Xamarin.Forms;
using AuthorizationResponce = obsaTec.Models.APIModels.AuthorizationResponce;

namespace obsaTec.Models
{
    public class ObsaTecAPI : Core.ApiClient
    {
        /// <summary>
        /// Created on the first read of Instance. The private constructor stops other code from
        /// making more instances.
        /// </summary>
        private static ObsaTecAPI instance;

        /// <summary>
        /// CheckResponse sets this to true on any 401. Nothing in this class resets it to false.
        /// </summary>
        public bool DontOpenStartPage { get; set; }

        private ObsaTecAPI() { }
        
        public static ObsaTecAPI Instance => instance ?? (instance = new ObsaTecAPI());

        private static string InvariantFormat(IFormattable formattable)
        {
            return formattable.ToString(null, CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Device.OnPlatform picks "ios", "android" or "winphone" for the running platform. The
        /// channel header is always "user".
        /// </summary>
        public override Dictionary<string, string> GetDefaultHeaders()
        {
            return new Dictionary<string, string>
            {
                { "X-APP-PLATFORM", Xamarin.Forms.Device.OnPlatform("ios", "android", "winphone") },
                { "X-CHANNEL", "user" }
            };
        }

        public async Task<ApiResponse<AccountInformationResponse>> CreateUserAccount(AccountInformation accountInfo)
        {
            var url = "/api/register";

            var response = await this.PostAsync<AccountInformationResponse>(url, accountInfo);
            
            this.CheckResponse(response);
            
            return response;
        }

        public async Task<ApiResponse<AuthorizationResponce>> Login(string userName, string password)
        {
            // Form-encoded password grant made of three fields: grant_type, username and password.
            var formData = new List<KeyValuePair<string, string>>();
            formData.Add(new KeyValuePair<string, string>("grant_type", "password"));
            formData.Add(new KeyValuePair<string, string>("username", userName));
            formData.Add(new KeyValuePair<string, string>("password", password));

            // ToFileTime turns the current time into a count of 100-nanosecond intervals, so each
            // login request gets a different query value.
            var dataQuery = "?dc=" + DateTime.Now.ToFileTime();
            
            var response = await PostFormAsync<AuthorizationResponce>("/auth/token" + dataQuery, formData,true, 60);
            
            this.CheckResponse(response);
            
            // A reply with no body counts as a failure even when the HTTP call succeeded. This
            // also means Data is non-null inside the block below.
            response.Success = response.Success && response.Data != null;
            
            if (response.Success)
            {
                // Only a successful login replaces AuthToken; a failed login leaves the previous
                // token in place.
                this.AuthToken = response.Data.access_token;
            }
            
            return response;
        }

        public async Task<ApiResponse<ResponceResult>> RegistrateDevice(Device device)
        {
            string url = "/api/device";

            var response = await PostAsync<ResponceResult>(url, device);
            
            this.CheckResponse(response);
            
            return response;
        }

        public async Task<ApiResponse<DeviceResponce>> GetDeviceById(long deviceId)
        {
            string url = "/api/device";

            var response = await GetAsync<DeviceResponce>(url, deviceId);
            
            this.CheckResponse(response);
            
            return response;
        }

        public async Task<ApiResponse<DevicesResponce>> GetDevices()
        {
            string url = "/api/devices";

            var response = await GetAsync<DevicesResponce>(url);
            
            this.CheckResponse(response);
            
            return response;
       }

        /// <summary>
        /// Uses the same path as GetDevices but POSTs the whole local list. The reply is a
        /// SyncResponse carrying the added and updated counts, the devices and any errors.
        /// </summary>
        public async Task<ApiResponse<SyncResponse>> SyncWithServerAsync(List<Device> devices)
        {
            string url = "/api/devices";

            var response = await PostAsync<SyncResponse>(url, devices);
            
            this.CheckResponse(response);
            
            return response;
        }

        public async Task<ApiResponse<ResponceResult>> UpdateDevice(Device device)
        {
            string url = "/api/device";
            var response = await PutAsync<ResponceResult>(url, device);
            
            this.CheckResponse(response);
            
            return response;
        }

        public async Task<ApiResponse<ResponceResult>> DeleteDevice(DeleteDeviceReq device)
        {
            string url = "/api/device";
            // The "{0}" placeholder stays in the path and DeviceId is passed alongside it; filling
            // the placeholder is left to DeleteAsync.
            var response = await DeleteAsync<ResponceResult>(url + "?DeviceId={0}", device.DeviceId);
            
            this.CheckResponse(response);
            
            return response;
        }

        /// <summary>
        /// Runs after every endpoint call in this class. It first checks the status code, then
        /// turns the error body into response.Errors.
        /// </summary>
        public void CheckResponse(Core.ApiResponse response)
        {
            // The flag check only matters on the first 401; later ones find the flag already true.
            if (response.StatusCode == HttpStatusCode.Unauthorized && !DontOpenStartPage)
            {
                DontOpenStartPage = true;
            }

            var errorResult = response.CheckResult<ErrorResponse>();

            // When there is no error data, Errors is left as the base client set it.
            if (errorResult != null && errorResult.Data != null)
            {
                // A string list is used as it is. Anything else becomes a single entry: Data "bad
                // password" gives Errors ["bad password"].
                if (errorResult.Data is List<string>)
                {
                    response.Errors = errorResult.Data as List<string>;
                }
                else
                {
                    response.Errors = new List<string> { errorResult.Data.ToString() };
                }
            }
        }
    }
}
