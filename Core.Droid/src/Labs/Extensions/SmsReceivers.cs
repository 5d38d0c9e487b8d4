/*
 * Two broadcast receivers report the result of one outgoing SMS. The sent receiver shows a short
 * toast for each failure code it knows and shows nothing on success. The delivered receiver shows
 * a toast only when the result is Canceled. Each receiver unregisters itself after handling its
 * first broadcast.
 */
using Android.App;
using Android.Content;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using System;

namespace Core.Droid.Labs.Extensions
{
    [BroadcastReceiverAttribute]
    public class SmsSentReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // ResultCode holds the code the SMS sender set for this broadcast. Any code that is
            // not listed falls through with no message.
            switch ((int)ResultCode)
            {
                case (int)Result.Ok:
                    break;
                case (int)SmsResultError.GenericFailure:
                    Toast.MakeText(context, Resource.String.sms_generic_error_text, ToastLength.Short).Show();
                    break;
                case (int)SmsResultError.RadioOff:
                    Toast.MakeText(context, Resource.String.sms_radio_error_text, ToastLength.Short).Show();
                    break;
                case (int)SmsResultError.NullPdu:
                    Toast.MakeText(context, Resource.String.sms_nullpdu_error_text, ToastLength.Short).Show();
                    break;
                case (int)SmsResultError.NoService:
                    Toast.MakeText(context, Resource.String.sms_service_error_text, ToastLength.Short).Show();
                    break;
            }

            // Any exception from unregistering is ignored, such as when the receiver is no longer
            // registered, so handling a result never throws.
            try
            {
                context.UnregisterReceiver(this);
            }
            catch (Exception)
            {
            }
        }
    }

    [BroadcastReceiverAttribute]
    public class SmsDeliveredReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            switch ((int)ResultCode)
            {
                case (int)Result.Canceled:
                    Toast.MakeText(context, Resource.String.sms_radio_error_text, ToastLength.Short).Show();
                    break;
            }

            try
            {
                context.UnregisterReceiver(this);
            }
            catch (Exception)
            {
            }
        }
    }
}
