/*
 * Shows a time as a picker that keeps a single entry at index 0, holding the text of the current
 * SelectedTime. Both constructors add that entry, select it, then set SelectedTime. After that,
 * every change to SelectedTime, whether from code or from the two-way binding, goes through the
 * change callback, which overwrites the entry's text and selects index 0 again.
 */
using System;
using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// Implementation of cross-platform Time view.
    /// </summary>
    /// See:
    /// https://forums.xamarin.com/discussion/22368/xamarin-forms-android-timepicker-64-bit-change-background-color-monotouch-util-3-5-extendedview-is-on-android
    /// https://forums.xamarin.com/discussion/34834/property-bound-to-nullable-datetime-returns-null-android-xamarin
    /// https://forums.xamarin.com/discussion/45558/xamarin-forms-timepicker-faces-date-issue-on-android
    public class ExtendedTimePicker : Picker
    {
        #region Constructor

        public ExtendedTimePicker()
        {
            // The entry must exist before SelectedIndex is set and before any SelectedTime change,
            // because the callback writes Items[0].
            Items.Add(TimeSpanToStringConverter.ConvertTimeSpanToString(new TimeSpan(00, 00, 00)));

            SelectedIndex = 0;
            SelectedTime = TimeSpan.Zero;
        }

        /// <summary>
        /// With a non-zero timeSpan, setting SelectedTime fires the callback, which rewrites
        /// Items[0] with the same text that was just added.
        /// </summary>
        public ExtendedTimePicker(TimeSpan timeSpan)
        {
            Items.Add(TimeSpanToStringConverter.ConvertTimeSpanToString(timeSpan));

            SelectedIndex = 0;
            SelectedTime = timeSpan;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Two-way by default, so a time changed here is pushed back to the bound source.
        /// </summary>
        public static readonly BindableProperty SelectedTimeProperty =
            BindableProperty.Create(
                propertyName: nameof(SelectedTime),
                returnType: typeof(TimeSpan),
                declaringType: typeof(ExtendedTimePicker),
                defaultValue: TimeSpan.Zero,
                propertyChanged: OnSelectedTimePropertyPropertyChanged,
                defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the selected time.
        /// </summary>
        /// <value>The selected time.</value>
        public TimeSpan SelectedTime
        {
            get { return (TimeSpan)GetValue(SelectedTimeProperty); }
            set { SetValue(SelectedTimeProperty, value); }
        }

        #endregion

        #region Public Methods

        private static void OnSelectedTimePropertyPropertyChanged(BindableObject bindable, object value, object newValue)
        {
            ExtendedTimePicker view = (ExtendedTimePicker)bindable;
            // The text comes from the converter, so a time of 1 h 30 min shows whatever that
            // converter returns for 01:30:00.
            view.Items[0] = TimeSpanToStringConverter.ConvertTimeSpanToString((TimeSpan)newValue);

            // Sets index 0 again so the replaced entry stays the selected one.
            view.SelectedIndex = 0;
        }

        #endregion
    }
}
