using System;
using System.Globalization;
using Xamarin.Forms;

namespace obsaTec.Helpers
{
	/// <summary>
	/// Binds to the opposite of a bool, for the views that show one thing when a flag is off.
	/// </summary>
	public class InverseBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;
	}
}
