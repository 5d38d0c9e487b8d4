using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// Extended picker with some options.
    /// </summary>
    public class ExtendedPicker : Picker
    {
        #region Constructor

        public ExtendedPicker()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Bindable property for property HasBorder
        /// </summary>
        public static readonly BindableProperty HasBorderProperty =
            BindableProperty.Create(
                propertyName: nameof(HasBorder),
                returnType: typeof(bool),
                declaringType: typeof(ExtendedPicker),
                defaultValue: true);

        /// <summary>
        /// Should show border
        /// </summary>
        /// <value><c>true</c> if has border; otherwise, <c>false</c>.</value>
        public bool HasBorder
        {
            // HasBorder, BorderColor and BorderWidth are stored independently; this class never
            // derives one from another. So turning the border off here does not change the stored
            // color or width.
            get { return (bool)GetValue(HasBorderProperty); }
            set { SetValue(HasBorderProperty, value); }
        }

        /// <summary>
        /// Bindable property for property BorderColor
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(
                propertyName: nameof(BorderColor),
                returnType: typeof(Color),
                declaringType: typeof(ExtendedPicker),
                defaultValue: Color.White);

        /// <summary>
        /// Color for the border. If you want to set the entry without border
        /// then you can set this to Color.Transparent value.
        /// </summary>
        /// <value>The color of the border.</value>
        public Color BorderColor
        {
            // Defaults to White, so on a white background the border is present but does not show.
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        /// <summary>
        /// Bindable property for property BorderWidth
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(
                propertyName: nameof(BorderWidth),
                returnType: typeof(int),
                declaringType: typeof(ExtendedPicker),
                defaultValue: 2);

        /// <summary>
        /// Gets or sets the border width of the picker.
        /// </summary>
        /// <value>The width of the border.</value>
        public int BorderWidth
        {
            // Defaults to 2. Zero or negative widths are stored as given, since there is no
            // validation.
            get { return (int)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        /// <summary>
        /// Bindable property for property XAlign
        /// </summary>
        public static readonly BindableProperty XAlignProperty =
            BindableProperty.Create(
                propertyName: nameof(XAlign),
                returnType: typeof(TextAlignment),
                declaringType: typeof(ExtendedPicker),
                defaultValue: TextAlignment.Center);

        /// <summary>
        /// X axis align for the item on the picker.
        /// </summary>
        /// <value>The x alignment.</value>
        public TextAlignment XAlign
        {
            // Defaults to Center, not to the start alignment that text usually gets.
            get { return (TextAlignment)GetValue(XAlignProperty); }
            set { SetValue(XAlignProperty, value); }
        }

        /// <summary>
        /// Bindable property for property Image
        /// </summary>
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(
                propertyName: nameof(Image),
                returnType: typeof(string),
                declaringType: typeof(ExtendedPicker),
                defaultValue: string.Empty);

        /// <summary>
        /// A plain string, empty by default rather than null. It shares its name with the
        /// Xamarin.Forms Image type but holds only text.
        /// </summary>
        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// Bindable property for property TextLineBreakMode
        /// </summary>
        public static readonly BindableProperty TextLineBreakModeProperty =
            BindableProperty.Create(
                propertyName: nameof(TextLineBreakMode),
                returnType: typeof(LineBreakMode),
                declaringType: typeof(ExtendedPicker),
                defaultValue: LineBreakMode.NoWrap);

        /// <summary>
        /// Gets or sets the text line break mode.
        /// </summary>
        /// <value>The text line break mode.</value>
        public LineBreakMode TextLineBreakMode
        {
            // Defaults to NoWrap, so long item text stays on one line unless this is changed.
            get { return (LineBreakMode)GetValue(TextLineBreakModeProperty); }
            set { SetValue(TextLineBreakModeProperty, value); }
        }

        #endregion
    }
}
