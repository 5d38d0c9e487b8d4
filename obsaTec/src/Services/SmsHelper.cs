/*
 * Static wrapper over the platform ISmsService and the permissions plugin. It sends command texts
 * to App.DevicePhoneNumber and reads SIM information. It also raises ReceiveSms when platform code
 * passes in an incoming message through Receive. CheckPhonePermissions should run before CheckSim
 * or GetSimInfoList, because until it sets IsHasPhonePermission to true, those methods get an
 * empty SIM list.
 */
using Core;
using Core.Models;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace obsaTec.Services
{
    public static class SmsHelper
    {
        /// <summary>
        /// Set only by CheckSmsPermissionsAsync and read by SendSms. It stays false until a check
        /// finds the SMS permission granted.
        /// </summary>
        private static bool isHasSmsPermission;
        public static bool IsHasPhonePermission;
        public static event SMSEventHandler ReceiveSms;

        /// <summary>
        /// Проверка есть ли сим-карты.
        /// </summary>
        /// <returns>Получен ли список сим-карт.</returns>
        public static bool CheckSim()
        {
            // Without phone permission GetSimInfoList returns an empty list, not null, so the
            // result is true in that case as well.
            App.SimList = GetSimInfoList();
            return App.SimList != null;
        }

        /// <summary>
        /// Отправить смс
        /// </summary>
        public static bool SendSms(string smsText)
        {
            CheckPermissionAsync();
            if (isHasSmsPermission)
            {
                // Returns the service's send result, or false while the SMS permission flag is
                // false.
                return DependencyService.Get<ISmsService>().SendWithCB(App.DevicePhoneNumber, smsText, (result) => { ShowMessage(result); });
            }
            return isHasSmsPermission;
        }

        private static async Task CheckPermissionAsync()
        {
            await CheckSmsPermissionsAsync();
        }

        /// <summary>
        /// Checks the SMS permission, asks once if it is not granted, then checks again. The flag
        /// becomes true only when one of the two checks finds it granted. CheckPhonePermissions
        /// follows the same steps for the phone permission.
        /// </summary>
        private static async Task CheckSmsPermissionsAsync()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Sms);
            if (status != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.RequestPermissionsAsync(Permission.Sms);
                var status2 = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Sms);

                if (status2 != PermissionStatus.Granted)
                {
                    isHasSmsPermission = false;
                    return;
                }
            }
            isHasSmsPermission = true;
        }

        public static async Task CheckPhonePermissions()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Phone);
            if (status != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.RequestPermissionsAsync(Permission.Phone);
                var status2 = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Phone);

                if (status2 != PermissionStatus.Granted)
                {
                    IsHasPhonePermission = false;
                }
                else
                {
                    IsHasPhonePermission = true;
                }
            }
            else
            {
                IsHasPhonePermission = true;
            }
        }

        /// <summary>
        /// Получение информации о сим-картах.
        /// </summary>
        /// <returns>Информация о сим-картах.</returns>
        public static List<SimInfo> GetSimInfoList()
        {
            // Without phone permission, an empty list is returned instead of calling the platform
            // service.
            if (IsHasPhonePermission)
            {
                return DependencyService.Get<ISmsService>().GetSimInfo();
            }
            return new List<SimInfo>();
        }

        public static void Receive(string message)
        {
            // Forwards the text to every subscriber. With no subscribers the call does nothing.
            ReceiveSms?.Invoke(message);
        }

        private static void ShowMessage(bool result)
        {
        }
    }
}
