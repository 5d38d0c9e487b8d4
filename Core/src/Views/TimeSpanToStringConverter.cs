using System;
using System.Globalization;

namespace Core.Views
{
    /// <summary>
    /// The text a time picker shows for a time of day, "HH:mm", and back.
    /// </summary>
    public static class TimeSpanToStringConverter
    {
        const string Format = @"hh\:mm";

        public static string ConvertTimeSpanToString(TimeSpan time)
        {
            return time.ToString(Format, CultureInfo.InvariantCulture);
        }

        public static TimeSpan ConvertStringToTimeSpan(string text)
        {
            TimeSpan time;
            return TimeSpan.TryParseExact(text, Format, CultureInfo.InvariantCulture, out time) ? time : TimeSpan.Zero;
        }
    }
}
