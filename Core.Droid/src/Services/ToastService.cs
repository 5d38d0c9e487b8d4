/*
 * Shows Android toasts: plain long and short ones, and a short one whose default text view is
 * replaced by the CustomToast layout. In that layout, textView1 shows message1 followed by a menu
 * icon and a translated hint, and textView2 shows message2.
 */
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Core.Helpers;
using Core.Services;

namespace Core.Droid.Services
{
    public class ToastService : IToastService
    {
        public void LongAlert(string message)
        {
            var context = Application.Context;

            var toast = Toast.MakeText(context, message, ToastLength.Long);
            toast.Show();
        }

        public void ShortAlert(string message)
        {
            var context = Application.Context;

            var toast = Toast.MakeText(context, message, ToastLength.Short);
            toast.Show();
        }

        public void ShortAlertWithImage(string message1, string message2 = "")
        {
            TextView v = null;

            var toast = Toast.MakeText(Application.Context, message1, ToastLength.Short);

            var view = toast.View;

            var layout = view as LinearLayout;
            if (layout != null)
            {
                v = layout.GetChildAt(0) as TextView;
            }

            // If the toast's default view is not a LinearLayout whose first child is a TextView,
            // the plain toast is shown instead.
            if (layout == null || v == null)
            {
                toast.Show();
                return;
            }

            layout.RemoveView(v);

            var view1 = LayoutInflater.FromContext(Application.Context).Inflate(Resource.Layout.CustomToast, layout);

            var textView1 = view1.FindViewById<TextView>(Resource.Id.textView1);
            var textView2 = view1.FindViewById<TextView>(Resource.Id.textView2);

            var imageSpan = new ImageSpan(Application.Context, Resource.Drawable.menu);
            var sb = new SpannableString(message1 + "     " + TranslateCommon.GetString("LeftUpToast"));
            // The span covers the third of the five spaces after message1. The menu icon therefore
            // sits between message1 and the LeftUpToast text, with two spaces on each side.
            sb.SetSpan(imageSpan, message1.Length + 2, message1.Length + 3, 0);
            textView1.TextFormatted = sb;
            textView2.Text = message2;

            toast.Show();
        }
    }
}
