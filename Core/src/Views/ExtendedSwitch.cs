using Xamarin.Forms;

namespace Core.Views
{
    public class ExtendedSwitch : Switch
    {
        /// <summary>
        /// Bindable property for property ThumbImage
        /// </summary>
        public static readonly BindableProperty ThumbImageProperty =
            BindableProperty.Create(
                propertyName: nameof(ThumbImage),
                returnType: typeof(string),
                declaringType: typeof(ExtendedSwitch),
                defaultValue: default(string));

        /// <summary>
        /// Image for the thumb
        /// </summary>
        /// <value>The drawable image name.</value>
        public string ThumbImage
        {
            // Defaults to null rather than an empty string, so a check for an unset image has to
            // test for null.
            get { return (string)GetValue(ThumbImageProperty); }
            set { SetValue(ThumbImageProperty, value); }
        }
    }
}
