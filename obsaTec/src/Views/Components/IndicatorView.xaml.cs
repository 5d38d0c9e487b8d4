/*
 * Code-behind for a view that shows one string in its indicatorValue child, copying the bound
 * IndicatorValue onto that child's Text each time it changes.
 */
using Core.Views;
using obsaTec.Styles;
using Application = Xamarin.Forms.Application;

namespace obsaTec.Views.Components {
	public partial class IndicatorView {
		/// <summary>
		/// A null new value sets Text to null.
		/// </summary>
		public static readonly Xamarin.Forms.BindableProperty IndicatorValueProperty =
			Xamarin.Forms.BindableProperty.Create (nameof (IndicatorValue), typeof (string), typeof (IndicatorView), default, Xamarin.Forms.BindingMode.OneWay,
				propertyChanged : (bindable, oldValue, newValue) => { ((bindable as IndicatorView)?.indicatorValue).Text = newValue?.ToString (); });

		public string IndicatorValue {
			get => (string)GetValue (IndicatorValueProperty);
			set => SetValue (IndicatorValueProperty, value);
		}

		public IndicatorView () {
			InitializeComponent ();
		}
	}
}
