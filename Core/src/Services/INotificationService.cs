/*
 * Declares push registration by device tags, events for received notifications and finished
 * registration, setup calls, a background flag, and two kinds of local notification.
 */
using Core.Services;
using System;

namespace Core.Services
{
    public interface INotificationService
    {
        void RegisterForAzurePush(string[] deviceTags);
        void UnregisterForAzurePush();

        event EventHandler<PushNotification> NotificationReceived;
        event EventHandler<string> RegistrationComplete;

        void Initialize(string appId);

        void RegisterConfigurationData(string url, string key);

        bool AppIsInBackground { get; set; }

        /// <summary>
        /// Badge number defaults to 1, data to null and isAlert to false.
        /// </summary>
        void CreateLocalTrippedFlagNotification(string title, string message, int badgeNumber = 1, object data = null, bool isAlert = false);
        void CreateLocalAlertNotification(string title, string message, DateTime whenUTC);
    }
}
