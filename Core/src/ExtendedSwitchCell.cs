/*
 * Extends the switch cell with a bindable text color.
 */
using Xamarin.Forms;

namespace Core
{
    public class ExtendedSwitchCell : SwitchCell
    {
        /// <summary>
        /// Defaults to black when no color is set.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create<ExtendedSwitchCell, Color>(p => p.TextColor, Color.Black);
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }
    }
}
