/*
 * Extends the Xamarin.Forms date picker with bindable properties for the edit field's background
 * colour, text alignment, a done button's font and colours, an extra button's text and command,
 * and a done command. Each CLR property is a thin wrapper over GetValue and SetValue on its static
 * BindableProperty, so a value set by binding, by style or by the setter lands in the same store.
 * The class holds no logic of its own and only declares and stores these values.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public class ExtendedDatePicker : DatePicker
    {
        #region attributes
        /// <summary>
        /// The generic Create overload takes the property from the lambda. The default is white and
        /// the binding mode is one-way, and the two null arguments leave out a validation callback
        /// and a change callback.
        /// </summary>
        public static readonly BindableProperty EditFieldBackgroundColorProperty = BindableProperty.Create<ExtendedDatePicker, Color> (p => p.EditFieldBackgroundColor, Color.White, BindingMode.OneWay, null, null);
        public Color EditFieldBackgroundColor {
            get { return (Color)GetValue (EditFieldBackgroundColorProperty); }
            set { SetValue (EditFieldBackgroundColorProperty, value);}
        }

        /// <summary>
        /// Text alignment defaults to Start, and bindings to this property run one-way unless a
        /// binding says otherwise.
        /// </summary>
        public static readonly BindableProperty XAlignProperty = BindableProperty.Create("XAlign", typeof(TextAlignment), typeof(ExtendedEntry), TextAlignment.Start, BindingMode.OneWay);
        public TextAlignment XAlign {
            get { return (TextAlignment)GetValue(XAlignProperty); }
            set { SetValue(XAlignProperty, value); }
        }

        /// <summary>
        /// The default is a newly constructed Font value, so nothing about the done button's font
        /// is set until a caller assigns one.
        /// </summary>
        public static readonly BindableProperty DoneButtonFontProperty = BindableProperty.Create<ExtendedDatePicker, Font>(p => p.DoneButtonFont, new Font());
        public Font DoneButtonFont {
            get { return (Font)GetValue(DoneButtonFontProperty); }
            set { SetValue(DoneButtonFontProperty, value); }
        }

        public static readonly BindableProperty DoneButtonTextColorProperty = BindableProperty.Create<ExtendedDatePicker, Color>(p => p.DoneButtonTextColor, Color.Black);
        public Color DoneButtonTextColor {
            get { return (Color)GetValue(DoneButtonTextColorProperty); }
            set { SetValue(DoneButtonTextColorProperty, value); }
        }

        public static readonly BindableProperty DoneButtonBackgroundColorProperty = BindableProperty.Create<ExtendedDatePicker, Color>(p => p.DoneButtonBackgroundColor, Color.White);
        public Color DoneButtonBackgroundColor {
            get { return (Color)GetValue(DoneButtonBackgroundColorProperty); }
            set { SetValue(DoneButtonBackgroundColorProperty, value); }
        }

        /// <summary>
        /// The empty-string default means the getter returns "" rather than null while nothing has
        /// been set.
        /// </summary>
        public static readonly BindableProperty ExtraButtonTextProperty = BindableProperty.Create("ExtraButtonText", typeof(string), typeof(ExtendedDatePicker), "");
        public string ExtraButtonText {
            get { return (string)GetValue(ExtraButtonTextProperty); }
            set { SetValue(ExtraButtonTextProperty, (string)value); }
        }

        /// <summary>
        /// No default is given, so this reads as null until a command is bound or assigned.
        /// </summary>
        public static readonly BindableProperty ExtraButtonCommandProperty = BindableProperty.Create("ExtraButtonCommand", typeof(System.Windows.Input.ICommand), typeof(ExtendedDatePicker));
        public System.Windows.Input.ICommand ExtraButtonCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(ExtraButtonCommandProperty); }
            set { SetValue(ExtraButtonCommandProperty, value); }
        }

        /// <summary>
        /// Like the extra-button command, this has no default and reads as null until it is set.
        /// </summary>
        public static readonly BindableProperty DoneCommandProperty = BindableProperty.Create("DoneCommand", typeof(System.Windows.Input.ICommand), typeof(ExtendedDatePicker));
        public System.Windows.Input.ICommand DoneCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(DoneCommandProperty); }
            set { SetValue(DoneCommandProperty, value); }
        }
        #endregion
    }
}
