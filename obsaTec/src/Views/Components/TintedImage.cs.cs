/*
 * An Image with two extra bindable properties, a nullable TintColor and a NeedDelay flag, both
 * binding two-way by default; this class only stores them.
 */
using Xamarin.Forms;

namespace obsaTec.Views.Components
{
    public class TintedImage : Image
    {
        /// <summary>
        /// The default, default(Color?), is null, so an image with no tint set reports null rather
        /// than a color.
        /// </summary>
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(
                propertyName: "TintColor",
                returnType: typeof(Color?),
                declaringType: typeof(TintedImage),
                defaultValue: default(Color?),
                defaultBindingMode: BindingMode.TwoWay);

        public Color? TintColor
        {
            get => (Color?)GetValue(TintedImage.TintColorProperty);
            set => SetValue(TintedImage.TintColorProperty, value);
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly BindableProperty NeedDelayProperty =
            BindableProperty.Create(
                "NeedDelay",
                typeof(bool),
                typeof(TintedImage),
                false,
                defaultBindingMode: BindingMode.TwoWay);

        public bool NeedDelay
        {
            get => (bool)GetValue(TintedImage.NeedDelayProperty);
            set => SetValue(TintedImage.NeedDelayProperty, value);
        }
    }
}
