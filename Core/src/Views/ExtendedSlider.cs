using Xamarin.Forms;

namespace Core.Views
{
    public class ExtendedSlider : Slider
    {
        /// <summary>
        /// Bindable property for property FillColor
        /// </summary>
        public static readonly BindableProperty FillColorProperty =
            BindableProperty.Create(
                propertyName: nameof(FillColor),
                returnType: typeof(Color),
                declaringType: typeof(ExtendedView),
                defaultValue: Color.Transparent);

        /// <summary>
        /// Color for the thumb and line fill
        /// </summary>
        /// <value>The color of the fill.</value>
        public Color FillColor
        {
            // Defaults to Transparent. The class only stores the color; drawing the thumb and fill
            // is left to whatever renders the slider.
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }
    }
}
