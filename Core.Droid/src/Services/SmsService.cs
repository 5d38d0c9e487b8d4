/*
 * Android SMS service that sends text messages, lists active SIM subscriptions and, as a broadcast
 * receiver, collects incoming messages. Sending sets up two pending broadcasts, SMS_SENT and
 * SMS_DELIVERED. Send registers one-shot receivers for them, while SendWithCB does not. SendWithCB
 * also chooses the SIM from the app-wide SimNumber, asks the user when several SIMs exist and none
 * is chosen, and stores the choice for later sends. Incoming broadcasts keep only message parts
 * from the app's two configured device numbers and pass their joined text to the shared SMS
 * helper.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Core.Droid.Labs.Extensions;
using Core.Models;
using Xamarin.Forms;

namespace Core.Droid.Services
{
    public class SmsService : BroadcastReceiver, ISmsService
    {
        static string action = "android.provider.Telephony.SMS_RECEIVED";

        public event SMSEventHandler ReceiveSms;

        /// <summary>
        /// On API 22 (LollipopMr1) and above, returns one SimInfo per active subscription, or null
        /// when the system reports no list. On older versions it returns an empty list.
        /// </summary>
        public List<SimInfo> GetSimInfo()
        {
            var list = new List<SimInfo>();

            if (Build.VERSION.SdkInt >= BuildVersionCodes.LollipopMr1)
            {
                var subscriptionManager = SubscriptionManager.From(Application.Context);
                var subscriptionInfoList = subscriptionManager.ActiveSubscriptionInfoList;
                if (subscriptionInfoList == null)
                {
                    return null;
                }
                foreach (var subscriptionInfo in subscriptionInfoList)
                {
                    list.Add(new SimInfo
                    {
                        Name = subscriptionInfo.DisplayName,
                        PhoneNumber = subscriptionInfo.Number, 
                        SubscriptionId = subscriptionInfo.SubscriptionId
                    });
                }
            }

            return list;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // The action match ignores case, and any other broadcast is ignored.
            if (intent == null || intent.Action == null || action.ToLower().CompareTo(intent.Action.ToLower()) != 0)
                return;

            // A long message arrives as several PDUs. Decoding each one and joining the matching
            // bodies in order rebuilds the full text.
            var pdus = (Java.Lang.Object[])intent.Extras.Get("pdus");

            var sender = "";
            for (var i = 0; i < pdus.Length; i++)
            {
                var smsMessage = SmsMessage.CreateFromPdu((byte[])pdus[i]);

                // Parts from any other sender are skipped, so the helper receives an empty string
                // when nothing matches.
                if (smsMessage.OriginatingAddress == obsaTec.App.DevicePhoneNumber ||
                    smsMessage.OriginatingAddress == obsaTec.App.AdditionalDevicePhoneNumber)
                {
                    sender += smsMessage.MessageBody;
                }
            }

            obsaTec.Services.SmsHelper.Receive(sender);
        }

        public bool Send(string phoneNumber, string msg)
        {
            try
            {
                var context = Application.Context;

                var smsManager = SmsManager.Default;

                var SENT = "SMS_SENT";
                var DELIVERED = "SMS_DELIVERED";
                // Both pending intents use request code 0 but have different actions, so they
                // remain separate broadcasts.
                var sentPI = PendingIntent.GetBroadcast(context, 0,
                   new Intent(SENT), 0);
                var deliveredPI = PendingIntent.GetBroadcast(context, 0,
                    new Intent(DELIVERED), 0);

                // New receivers are created on each call, and each removes itself after its first
                // result.
                context.RegisterReceiver(new SmsSentReceiver(), new IntentFilter(SENT));
                context.RegisterReceiver(new SmsDeliveredReceiver(), new IntentFilter(DELIVERED));

                smsManager.SendTextMessage(phoneNumber, null, msg, sentPI,
                    deliveredPI);

                // True only means the message was handed to SmsManager. The outcome arrives later
                // through the receivers.
                return true;
            }
            catch (Java.Lang.Exception)
            {
                return false;
            }
        }

        public bool SendWithCB(string phoneNumber, string msg, Action<bool> callback)
        {
            try
            {
                var context = Application.Context;

                var SENT = "SMS_SENT";
                var DELIVERED = "SMS_DELIVERED";
                var sentPI = PendingIntent.GetBroadcast(context, 0,
                    new Intent(SENT), 0);
                var deliveredPI = PendingIntent.GetBroadcast(context, 0,
                    new Intent(DELIVERED), 0);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.LollipopMr1)
                {
                    var subscriptionManager = SubscriptionManager.From(context);
                    var subsInfoList = subscriptionManager.ActiveSubscriptionInfoList ?? new List<SubscriptionInfo>();

                    // A SimNumber of zero or less means no SIM has been chosen yet.
                    if (obsaTec.App.SimNumber <= 0)
                    {
                        if (subsInfoList.Count > 1)
                        {
                            // Choosing needs UI, so the prompt and the send run on the main
                            // thread. This call returns true before the message is actually sent.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Exactly three SIMs get a three-option sheet; any other count
                                // above one offers only the first two. Each option is DisplayName
                                // plus Number, and the picked text is matched back to its
                                // subscription. If nothing matches, SimNumber keeps its old value.
                                if (subsInfoList.Count == 3)
                                {
                                    var result = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(
                                            TranslateCommon.GetString("ChooseSim"), null, null,
                                            $"{subsInfoList[0].DisplayName} {subsInfoList[0].Number}",
                                            $"{subsInfoList[1].DisplayName} {subsInfoList[1].Number}",
                                            $"{subsInfoList[2].DisplayName} {subsInfoList[2].Number}");

                                    if (result == $"{subsInfoList[0].DisplayName} {subsInfoList[0].Number}")
                                    {
                                        obsaTec.App.SimNumber = subsInfoList[0].SubscriptionId;
                                    }
                                    else if (result == $"{subsInfoList[1].DisplayName} {subsInfoList[1].Number}")
                                    {
                                        obsaTec.App.SimNumber = subsInfoList[1].SubscriptionId;
                                    }
                                    else if (result == $"{subsInfoList[2].DisplayName} {subsInfoList[2].Number}")
                                    {
                                        obsaTec.App.SimNumber = subsInfoList[2].SubscriptionId;
                                    }
                                }
                                else
                                {
                                    var result = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(
                                        TranslateCommon.GetString("ChooseSim"), null, null,
                                        $"{subsInfoList[0].DisplayName} {subsInfoList[0].Number}",
                                        $"{subsInfoList[1].DisplayName} {subsInfoList[1].Number}");

                                    if (result == $"{subsInfoList[0].DisplayName} {subsInfoList[0].Number}")
                                    {
                                        obsaTec.App.SimNumber = subsInfoList[0].SubscriptionId;
                                    }
                                    else if (result == $"{subsInfoList[1].DisplayName} {subsInfoList[1].Number}")
                                    {
                                        obsaTec.App.SimNumber = subsInfoList[1].SubscriptionId;
                                    }
                                }
                                var smsManager = SmsManager.GetSmsManagerForSubscriptionId(obsaTec.App.SimNumber);

                                smsManager.SendTextMessage(phoneNumber, null, msg, sentPI,
                                    deliveredPI);
                            });

                            return true;
                        }

                        // With a single SIM, that SIM becomes the stored choice without a prompt,
                        // and the app is told about the change.
                        if (subsInfoList.Count > 0)
                        {
                            obsaTec.App.SimNumber = subsInfoList[0].SubscriptionId;
                            obsaTec.App.Instance.ChangeSIM(subsInfoList[0].SubscriptionId);
                        }
                    }

                    // With several SIMs, the message goes through the stored subscription;
                    // otherwise the default manager is used.
                    if (subsInfoList.Count > 1)
                    {
                        var smsManager = SmsManager.GetSmsManagerForSubscriptionId(obsaTec.App.SimNumber);

                        smsManager.SendTextMessage(phoneNumber, null, msg, sentPI,
                            deliveredPI);
                        return true;
                    }

                    var smsManager1 = SmsManager.Default;

                    smsManager1.SendTextMessage(phoneNumber, null, msg, sentPI,
                        deliveredPI);
                    return true;
                }

                var smsManager2 = SmsManager.Default;

                smsManager2.SendTextMessage(phoneNumber, null, msg, sentPI,
                    deliveredPI);
                return true;
            }
            catch (Java.Lang.Exception)
            {
                // Java exceptions raised while preparing or starting the send return false.
                // Exceptions inside the main-thread prompt are not caught here.
                return false;
            }
        }
    }
}
