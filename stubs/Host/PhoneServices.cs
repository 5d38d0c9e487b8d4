// Stand-ins for the phone's own services that the app gets through DependencyService: the SMS
// radio and the toast. Each shows what it does on standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Models;
using Core.Services;

namespace PhoneHost
{
    /// <summary>The phone's SMS radio: prints each SMS sent, through the chosen SIM.</summary>
    class SmsRadio : ISmsService
    {
        public event SMSEventHandler ReceiveSms;

        /// <summary>Null when the phone has no SIM, as Android's service answers with no active subscription.</summary>
        public List<SimInfo> GetSimInfo() => Phone.Sims.Count == 0 ? null : Phone.Sims.ToList();

        public bool Send(string phoneNumber, string msg)
        {
            Phone.Print($"SMS to {phoneNumber}: {msg}");
            return true;
        }

        /// <summary>Sends through the SIM that the app chose (App.SimNumber), else the first.</summary>
        public bool SendWithCB(string phoneNumber, string msg, Action<bool> callback)
        {
            var sim = Phone.Sims.FirstOrDefault(s => s.SubscriptionId == obsaTec.App.SimNumber) ?? Phone.Sims.FirstOrDefault();
            Phone.Print($"SMS to {phoneNumber} via {sim?.Name}: {msg}");
            callback?.Invoke(true);
            return true;
        }
    }

    /// <summary>The phone's toast.</summary>
    class Toasts : IToastService
    {
        public void ShortAlert(string message) => Phone.Print("Toast: " + message);

        public void LongAlert(string message) => Phone.Print("Toast: " + message);

        public void ShortAlertWithImage(string message1, string message2 = "") => Phone.Print($"Toast: {message1} {message2}".TrimEnd());
    }
}
