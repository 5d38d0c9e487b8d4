/*
 * Shows a text label with optional images on its left and right, and exposes each child's size,
 * source, visibility and text styling as bindable properties. Each BindableProperty has a
 * propertyChanged callback that copies the new value straight onto a named child (LabelImage,
 * LabelImageRight, ImageLabel or WholeLabel) built by InitializeComponent. The CLR properties only
 * read and write the bindable store, so these callbacks are the only path from a set value to the
 * UI. Because callbacks fire only on change, each child keeps its markup value until its property
 * receives a value different from the default.
 */
using Xamarin.Forms;

namespace obsaTec.Views.Components
{
    public partial class ExtendedImageLabel : ContentView
    {
        /// <summary>
        /// Width and height are declared as int and widened to LabelImage's double WidthRequest, so
        /// fractional sizes cannot be expressed. The callback runs only when the value changes, so
        /// leaving the default 0 keeps the size the markup gave LabelImage rather than forcing
        /// zero. Every callback here casts the bindable with as and then dereferences it, so each
        /// assumes the property is only ever set on an ExtendedImageLabel.
        /// </summary>
        public static readonly BindableProperty ImageLabelImageWidthProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelImageWidth), returnType: typeof(int), declaringType: typeof(ExtendedImageLabel),
            defaultValue: default(int), defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).LabelImage.WidthRequest = (int)newValue;
            });

        public static readonly BindableProperty ImageLabelImageHeightProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelImageHeight), returnType: typeof(int), declaringType: typeof(ExtendedImageLabel),
            defaultValue: default(int), defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).LabelImage.HeightRequest = (int)newValue;
            });

        /// <summary>
        /// The right-hand pair mirrors the left one but targets LabelImageRight, so the two images
        /// are sized independently, for example 24 by 24 on the left and 16 by 16 on the right.
        /// </summary>
        public static readonly BindableProperty ImageLabelRightImageWidthProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelRightImageWidth), returnType: typeof(int), declaringType: typeof(ExtendedImageLabel),
            defaultValue: default(int), defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).LabelImageRight.WidthRequest = (int)newValue;
            });

        public static readonly BindableProperty ImageLabelRightImageHeightProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelRightImageHeight), returnType: typeof(int), declaringType: typeof(ExtendedImageLabel),
            defaultValue: default(int), defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).LabelImageRight.HeightRequest = (int)newValue;
            });

        /// <summary>
        /// The string reaches Image.Source through the Xamarin.Forms implicit string-to-ImageSource
        /// conversion, so an absolute non-file URI is loaded as a URI and anything else is treated
        /// as a file or bundled resource name.
        /// </summary>
        public static readonly BindableProperty ImageLabelSourceProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelSource), returnType: typeof(string), declaringType: typeof(ExtendedImageLabel),
            defaultValue: default(string), defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).LabelImage.Source = (string)newValue;
            });

        public static readonly BindableProperty ImageLabelRightSourceProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelRightSource), returnType: typeof(string), declaringType: typeof(ExtendedImageLabel),
            defaultValue: default(string), defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).LabelImageRight.Source = (string)newValue;
            });

        /// <summary>
        /// Visibility of the right image depends only on this flag, not on ImageLabelRightSource,
        /// so a source can be set while the image stays hidden. Since the default is false,
        /// assigning false triggers no callback, and LabelImageRight keeps the visibility its
        /// markup declared.
        /// </summary>
        public static readonly BindableProperty HasImageOnRightProperty = BindableProperty.Create(
            propertyName: nameof(HasImageOnRight), returnType: typeof(bool), declaringType: typeof(ExtendedImageLabel),
            defaultValue: false, defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).LabelImageRight.IsVisible = (bool)newValue;
            });

        /// <summary>
        /// The same rule holds for the left image: only a change away from false, or back again, is
        /// pushed onto LabelImage.IsVisible.
        /// </summary>
        public static readonly BindableProperty HasImageOnLeftProperty = BindableProperty.Create(
            propertyName: nameof(HasImageOnLeft), returnType: typeof(bool), declaringType: typeof(ExtendedImageLabel),
            defaultValue: false, defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).LabelImage.IsVisible = (bool)newValue;
            });

        public static readonly BindableProperty ImageLabelTextProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelText), returnType: typeof(string), declaringType: typeof(ExtendedImageLabel),
            defaultValue: default(string), defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).ImageLabel.Text = (string)newValue;
            });

        /// <summary>
        /// Black is only the starting stored value, so it is not written to ImageLabel by default;
        /// the label shows its markup colour until a different colour is set.
        /// </summary>
        public static readonly BindableProperty ImageLabelTextColorProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelTextColor), returnType: typeof(Color), declaringType: typeof(ExtendedImageLabel),
            defaultValue: Color.Black, defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).ImageLabel.TextColor = (Color)newValue;
            });

        /// <summary>
        /// FontSize is a double on Label but this property is an int, so a size such as 14.5 cannot
        /// be bound. The default 0 is never pushed, which leaves the markup or platform size in
        /// place.
        /// </summary>
        public static readonly BindableProperty ImageLabelTextSizeProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelTextSize), returnType: typeof(int), declaringType: typeof(ExtendedImageLabel),
            defaultValue: 0, defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).ImageLabel.FontSize = (int)newValue;
            });

        /// <summary>
        /// NoWrap is only the starting stored value and is not pushed to ImageLabel, so the label's
        /// own LineBreakMode applies until another mode is set.
        /// </summary>
        public static readonly BindableProperty ImageLabelLineBreakProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelLineBreak), returnType: typeof(LineBreakMode), declaringType: typeof(ExtendedImageLabel),
            defaultValue: LineBreakMode.NoWrap, defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).ImageLabel.LineBreakMode = (LineBreakMode)newValue;
            });


        /// <summary>
        /// Spacing is applied to WholeLabel, not to ImageLabel or either image, and the int is
        /// widened to that child's Spacing.
        /// </summary>
        public static readonly BindableProperty ImageLabelSpacingProperty = BindableProperty.Create(
            propertyName: nameof(ImageLabelSpacing), returnType: typeof(int), declaringType: typeof(ExtendedImageLabel),
            defaultValue: 0, defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as ExtendedImageLabel).WholeLabel.Spacing = (int)newValue;
            });

        /// <summary>
        /// Unlike the others, this property uses a named static handler, OnFontFamilyChanged, which
        /// forwards the family name to ImageLabel only.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
            propertyName: nameof(FontFamily), returnType: typeof(string), declaringType: typeof(ExtendedImageLabel),
            defaultValue: default(string), defaultBindingMode: BindingMode.OneWay, validateValue: null,
            propertyChanged: OnFontFamilyChanged);

        public ExtendedImageLabel()
        {
            // This call must run before any property is set, because every change callback
            // dereferences the children it creates. Attribute values from a page's XAML are
            // applied after the constructor returns, so they reach existing children.
            InitializeComponent();
        }

        /// <summary>
        /// Each CLR property below is a thin wrapper over GetValue/SetValue and must hold no logic
        /// of its own, because XAML bindings set the BindableProperty directly and bypass the
        /// setter.
        /// </summary>
        public int ImageLabelImageWidth
        {
            get => (int)GetValue(ImageLabelImageWidthProperty);
            set => SetValue(ImageLabelImageWidthProperty, value);
        }

        public int ImageLabelImageHeight
        {
            get => (int)GetValue(ImageLabelImageHeightProperty);
            set => SetValue(ImageLabelImageHeightProperty, value);
        }

        public int ImageLabelRightImageWidth
        {
            get => (int)GetValue(ImageLabelRightImageWidthProperty);
            set => SetValue(ImageLabelRightImageWidthProperty, value);
        }

        public int ImageLabelRightImageHeight
        {
            get => (int)GetValue(ImageLabelRightImageHeightProperty);
            set => SetValue(ImageLabelRightImageHeightProperty, value);
        }

        public string ImageLabelSource
        {
            get => (string)GetValue(ImageLabelSourceProperty);
            set => SetValue(ImageLabelSourceProperty, value);
        }

        public string ImageLabelRightSource
        {
            get => (string)GetValue(ImageLabelRightSourceProperty);
            set => SetValue(ImageLabelRightSourceProperty, value);
        }

        public bool HasImageOnRight
        {
            get => (bool)GetValue(HasImageOnRightProperty);
            set => SetValue(HasImageOnRightProperty, value);
        }

        public bool HasImageOnLeft
        {
            get => (bool)GetValue(HasImageOnLeftProperty);
            set => SetValue(HasImageOnLeftProperty, value);
        }

        public string ImageLabelText
        {
            get => (string)GetValue(ImageLabelTextProperty);
            set => SetValue(ImageLabelTextProperty, value);
        }

        public Color ImageLabelTextColor
        {
            get => (Color)GetValue(ImageLabelTextColorProperty);
            set => SetValue(ImageLabelTextColorProperty, value);
        }

        public int ImageLabelTextSize
        {
            get => (int)GetValue(ImageLabelTextSizeProperty);
            set => SetValue(ImageLabelTextSizeProperty, value);
        }

        public LineBreakMode ImageLabelLineBreak
        {
            get => (LineBreakMode)GetValue(ImageLabelLineBreakProperty);
            set => SetValue(ImageLabelLineBreakProperty, value);
        }

        public int ImageLabelSpacing
        {
            get => (int)GetValue(ImageLabelSpacingProperty);
            set => SetValue(ImageLabelSpacingProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        /// <summary>
        /// A null name is passed through unchanged to ImageLabel.FontFamily.
        /// </summary>
        private static void OnFontFamilyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ExtendedImageLabel).ImageLabel.FontFamily = (string)newValue;
        }
    }
}
