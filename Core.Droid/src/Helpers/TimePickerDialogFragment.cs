/*
 * Shows a dialog with three number pickers for hours, minutes and seconds, seeded from the
 * TimeSpan given to the constructor. OnCreateDialog builds the dialog and fills the picker and
 * button fields that the click handlers and OnDestroy later use. OK writes the picked time back
 * into Value, raises OkPressed and dismisses, while Cancel only dismisses and leaves Value as it
 * was.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Core.Droid.Helpers
{
    public class TimePickerDialogFragment : DialogFragment
    {
        private readonly Context _context;
        private readonly string _numPickerTitle;
        /// <summary>
        /// Holds the starting time until OK is pressed, then the picked time, so OkPressed
        /// subscribers can read it from the sender.
        /// </summary>
        public TimeSpan Value;
        private Dialog dialog;
        private NumberPicker hourPicker;
        private NumberPicker minutePicker;
        private NumberPicker secondPicker;
        private Button okButton;
        private Button cancelButton;

        public TimePickerDialogFragment(Context context, TimeSpan current, string numPickerTitle)
        {
            _context = context;
            Value = current;
            _numPickerTitle = numPickerTitle;
        }

        public event EventHandler OkPressed;
        public event EventHandler CancelPressed;

        public override Dialog OnCreateDialog(Bundle savedState)
        {
            dialog = new Dialog(_context);
            dialog.SetContentView(Resource.Layout.time_picker);
            // hours
            hourPicker = dialog.FindViewById<NumberPicker>(Resource.Id.hourPicker);
            hourPicker.MaxValue = 14;
            hourPicker.MinValue = 0;
            // Whole hours are taken from the total, so 1 h 30 min gives TotalHours 1.5, truncated
            // to 1.
            hourPicker.Value = (int)Math.Truncate(Value.TotalHours);

            // minutes
            minutePicker = dialog.FindViewById<NumberPicker>(Resource.Id.minutePicker);
            minutePicker.MaxValue = 59;
            minutePicker.MinValue = 0;
            // Minutes and Seconds are components in 0–59, matching the picker ranges below.
            minutePicker.Value = Value.Minutes;

            // seconds
            secondPicker = dialog.FindViewById<NumberPicker>(Resource.Id.secondPicker);
            secondPicker.MaxValue = 59;
            secondPicker.MinValue = 0;
            secondPicker.Value = Value.Seconds;

            // buttons
            int buttonZoneWidth = dialog.FindViewById<LinearLayout>(Resource.Id.buttonZone).Width;
            Window window = dialog.Window;
            okButton = dialog.FindViewById<Button>(Resource.Id.buttonOK);
            okButton.Click += OkButton_Click;
            cancelButton = dialog.FindViewById<Button>(Resource.Id.buttonCancel);
            cancelButton.Text = TranslateCommon.GetString("AlertCancel");
            cancelButton.Click += CancelButton_Clicked;

            // Replaces the default window background with a transparent one so only the layout's
            // own drawing shows.
            dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
            return dialog;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Rebuilds the time from the three pickers, so 2, 5 and 30 give 02:05:30.
            Value = new TimeSpan(hourPicker.Value, minutePicker.Value, secondPicker.Value);

            OkPressed?.Invoke(this, new EventArgs());
            dialog.Dismiss();
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            dialog.Dismiss();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Detaches the handlers attached in OnCreateDialog.
            okButton.Click -= OkButton_Click;
            cancelButton.Click -= CancelButton_Clicked;
        }
    }
}
