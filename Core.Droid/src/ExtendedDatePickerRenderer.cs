/*
 * Android renderer for ExtendedDatePicker. When the Forms element changes, it moves its
 * DateSelected and Focused handlers from the old element to the new one. It also gives the native
 * control a rounded-corner background and a gravity taken from XAlign. The element's DoneCommand
 * then runs whenever a date is picked or focus is lost.
 */
using Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ADatePickerStyle = Android.Resource.Style;
using ADatePicker = Android.App.DatePickerDialog;
using Android.Support.V7.View;
using Android.Content.Res;

[assembly: ExportRenderer(typeof(ExtendedDatePicker), typeof(ExtendedDatePickerRenderer))]
namespace Core.Droid
{
    public class ExtendedDatePickerRenderer : DatePickerRenderer, Android.Views.View.IOnFocusChangeListener
    {
        public ExtendedDatePickerRenderer(Android.Content.Context cont) : base(cont)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            // The cast assumes the element is an ExtendedDatePicker, as registered above; picker
            // is null when NewElement is null.
            var picker = (ExtendedDatePicker)e.NewElement;

            // Unhooking the old element stops it from calling into this renderer after it is
            // swapped out, and stops it from firing DoneCommand twice.
            if (e.OldElement != null)
            {
                var oldPicker = (ExtendedDatePicker)e.OldElement;
                oldPicker.DateSelected -= DateSelected;
                oldPicker.Focused -= OnFocusChanged;
            }

            if (e.NewElement != null)
            {
                // Styling is skipped when no native control exists yet, but the event handlers are
                // still attached.
                if (Control != null)
                {
                    Control.SetBackgroundResource(Resource.Drawable.RoundedCornerEntry);
                    SetTextAlignment(picker);
                }

                picker.DateSelected += DateSelected;
                picker.Focused += OnFocusChanged;
            }
        }

        void DateSelected(object sender, DateChangedEventArgs args)
        {
            // Reads the renderer's current Element rather than the sender, so the command belongs
            // to whichever picker is attached now.
            var picker = (ExtendedDatePicker)Element;

            if (picker != null && picker.DoneCommand != null)
            {
                picker.DoneCommand.Execute(null);
            }
        }


        /// <summary>
        /// Only losing focus triggers the command; gaining focus does nothing.
        /// </summary>
        void OnFocusChanged(object sender, FocusEventArgs args)
        {
            if (!args.IsFocused)
            {
                var picker = (ExtendedDatePicker)Element;

                if (picker != null && picker.DoneCommand != null)
                {
                    picker.DoneCommand.Execute(null);
                }
            }
        }

        void SetTextAlignment(ExtendedDatePicker picker)
        {
            // Alignment values other than these three leave the native gravity unchanged.
            switch (picker.XAlign)
            {
                case TextAlignment.Start:
                    // Start and End are paired with CenterVertical so the text stays vertically
                    // centred; Center covers both axes.
                    Control.Gravity = Android.Views.GravityFlags.Start | Android.Views.GravityFlags.CenterVertical;
                    break;
                case TextAlignment.Center:
                    Control.Gravity = Android.Views.GravityFlags.Center;
                    break;
                case TextAlignment.End:
                    Control.Gravity = Android.Views.GravityFlags.End | Android.Views.GravityFlags.CenterVertical;
                    break;
            }
        }

        /// <summary>
        /// Android's native focus callback; on losing focus it runs DoneCommand in the same way as
        /// OnFocusChanged.
        /// </summary>
        public void OnFocusChange(View v, bool hasFocus)
        {
            if (hasFocus == false)
            {
                var picker = (ExtendedDatePicker)Element;

                if (picker != null && picker.DoneCommand != null)
                {
                    picker.DoneCommand.Execute(null);
                }
            }
        }
    }
}
