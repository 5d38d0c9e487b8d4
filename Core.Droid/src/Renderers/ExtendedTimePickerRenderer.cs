/*
 * Turns a Forms Picker into a time field. Each element change applies TimePickerStyle, dp-based
 * padding, a background and a trailing clock icon, and sets a text size that cancels the system
 * font scale. A tap opens a TimePickerDialogFragment seeded with the control text parsed as a
 * TimeSpan. On OK, the chosen value goes to both the control text and the ExtendedTimePicker's
 * SelectedTime. The click handler is added on the first attach and removed in Dispose.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Core.Droid;
using Core.Droid.Helpers;
using Core.Views;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TextView = Android.Widget.TextView;
using obsaTec.Styles;
using Android.Views;

namespace Core.Droid.Renderers
{
    public class ExtendedTimePickerRenderer : PickerRenderer
    {
        public ExtendedTimePickerRenderer(Context context) : base(context)
        {
        }

        public override bool ShowContextMenu()
        {
            return base.ShowContextMenu();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            // These styling steps run on every element change; only the click subscription below
            // is limited to the first attach.
            Element.Style = Styles.TimePickerStyle;

            // ConvertToPixels depends on DisplayHelper.Initialize having run, or the density stays
            // 1; at density 3, 71 dp becomes 213 px.
            Control.SetPadding(DisplayHelper.ConvertToPixels(71), DisplayHelper.ConvertToPixels(15), DisplayHelper.ConvertToPixels(51), DisplayHelper.ConvertToPixels(15));
            Control.Background = Resources.GetDrawable(Resource.Drawable.timePickerBackground);
            Control.Gravity = GravityFlags.Center;
            Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, Resources.GetDrawable(Resource.Drawable.clock), null);
            ((TextView)Control).TextSize = (float)Element.FontSize / Context.Resources.Configuration.FontScale;

            // Subscribing only on a first attach keeps one Click handler per renderer, matching
            // the single removal in Dispose.
            if (e.NewElement == null || e.OldElement != null)
            {
                return;
            }

            Control.Click += Control_Click;
        }

        protected override void Dispose(bool disposing)
        {
            Control.Click -= Control_Click;
            base.Dispose(disposing);
        }

        private void Control_Click(object sender, EventArgs e)
        {
           // A new fragment is created on each tap, seeded from the current text.
           var fragment = new TimePickerDialogFragment(Context, TimeSpanToStringConverter.ConvertStringToTimeSpan(Control.Text), "");
           (fragment as TimePickerDialogFragment).OkPressed += (sender1, e1) =>
            {
                // The text and SelectedTime are both set from the same fragment Value, so the
                // display and the element stay in step.
                Control.Text = TimeSpanToStringConverter.ConvertTimeSpanToString((fragment as TimePickerDialogFragment).Value);
                (Element as ExtendedTimePicker).SelectedTime = (fragment as TimePickerDialogFragment).Value;
            };
            // The control's Context must be an Activity, because the dialog is shown through its
            // FragmentManager.
            fragment.Show((Control.Context as Android.App.Activity).FragmentManager, "");
        }
    }
}
