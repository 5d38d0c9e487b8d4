/*
 * A Button subclass that adds bindable styling settings: text orientation, a textual style, a
 * two-colour gradient background, a pressed colour, a text template and text underlining. Each
 * property only reads and writes its BindableProperty, so XAML, styles or bindings can set it.
 * Nothing in this class reads these values or changes how the button looks.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public class ExtendedButton : Button
    {
        public ExtendedButton() : base()
        {

        }

        #region BindableProperties to expose

        /// <summary>
        /// Defaults to ButtonTextOrientation.None, and TextualButtonStyle below defaults to
        /// TextualButtonStyleEnum.None. Both are stored only and have no effect in this class.
        /// </summary>
        public static readonly BindableProperty ButtonTextOrientationProperty = BindableProperty.Create(
            nameof(ButtonTextOrientation), typeof(ButtonTextOrientation), typeof(ExtendedButton),
            defaultValue: ButtonTextOrientation.None);

        public static readonly BindableProperty TextualButtonStyleProperty = BindableProperty.Create(
            nameof(TextualButtonStyle), typeof(TextualButtonStyleEnum), typeof(ExtendedButton),
            defaultValue: TextualButtonStyleEnum.None);

        /// <summary>
        /// A false/true switch for a gradient background. Its two colours are separate properties,
        /// each defaulting to Color.Transparent.
        /// </summary>
        public static readonly BindableProperty IsGradientBackgroundProperty = BindableProperty.Create(
            nameof(IsGradientBackground), typeof(bool), typeof(ExtendedButton), defaultValue: false);

        /// <summary>
        /// The owner type passed here is ExtendedView, not ExtendedButton. The same holds for
        /// BottomGradientColorProperty and PressedColorProperty.
        /// </summary>
        public static readonly BindableProperty TopGradientColorProperty =
            BindableProperty.Create(nameof(TopGradientColor), typeof(Color), typeof(ExtendedView), Color.Transparent);

        public static readonly BindableProperty BottomGradientColorProperty =
            BindableProperty.Create(nameof(BottomGradientColor), typeof(Color), typeof(ExtendedView),
                Color.Transparent);

        /// <summary>
        /// Defaults to Color.Default, which in Xamarin.Forms means the platform's own colour is
        /// used.
        /// </summary>
        public static readonly BindableProperty PressedColorProperty =
            BindableProperty.Create(nameof(PressedColor), typeof(Color), typeof(ExtendedView), Color.Default);

        /// <summary>
        /// Registered with ExtendedLabel as its owner type and defaults to TextTemplateEnum.None.
        /// </summary>
        public static readonly BindableProperty TemplateProperty = BindableProperty.Create(
            nameof(Template), typeof(TextTemplateEnum), typeof(ExtendedLabel), defaultValue: TextTemplateEnum.None);

        /// <summary>
        /// Off by default. Setting it to true only stores the flag.
        /// </summary>
        public static readonly BindableProperty UnderlineTextProperty = BindableProperty.Create(
            nameof(UnderlineText), typeof(bool), typeof(ExtendedButton), defaultValue: false);

        #endregion


        public ButtonTextOrientation ButtonTextOrientation
        {
            get => (ButtonTextOrientation) GetValue(ButtonTextOrientationProperty);
            set => SetValue(ButtonTextOrientationProperty, value);
        }

        public TextualButtonStyleEnum TextualButtonStyle
        {
            get => (TextualButtonStyleEnum) GetValue(TextualButtonStyleProperty);
            set => SetValue(TextualButtonStyleProperty, value);
        }

        public bool IsGradientBackground
        {
            get => (bool) GetValue(IsGradientBackgroundProperty);
            set => SetValue(IsGradientBackgroundProperty, value);
        }

        public Color TopGradientColor
        {
            get => (Color) GetValue(TopGradientColorProperty);
            set => SetValue(TopGradientColorProperty, value);
        }

        public Color BottomGradientColor
        {
            get => (Color) GetValue(BottomGradientColorProperty);
            set => SetValue(BottomGradientColorProperty, value);
        }

        public Color PressedColor
        {
            get => (Color) GetValue(PressedColorProperty);
            set => SetValue(PressedColorProperty, value);
        }

        public TextTemplateEnum Template
        {
            get => (TextTemplateEnum) GetValue(TemplateProperty);
            set => SetValue(TemplateProperty, value);
        }

        public bool UnderlineText
        {
            get => (bool) GetValue(UnderlineTextProperty);
            set => SetValue(UnderlineTextProperty, value);
        }
    }
}
