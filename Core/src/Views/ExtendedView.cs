/*
 * Declares two views that only carry styling values as bindable properties: ExtendedView holds
 * border, fill, corner, left-strip and tiled-image settings, and Line holds a colour, a thickness
 * and four flags for which edges to draw. Neither class draws or measures anything itself. Each
 * property is a thin wrapper over GetValue and SetValue, so values set in code, XAML, styles or
 * one-way bindings all go into the same store and raise the usual property-changed notifications.
 */
using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// Every styling property here defaults to zero, transparent or null, so a new instance has no
    /// border, fill, left colour or tile image until a caller sets one.
    /// </summary>
    public class ExtendedView : View
    {
        public ExtendedView()
        {
            // Replaces the base view's default background with transparent, so the element's own
            // background paints nothing unless a caller sets a colour.
            BackgroundColor = Color.Transparent;
        }

        public static readonly BindableProperty
            BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(ExtendedView), Color.Transparent, BindingMode.OneWay);
        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public static readonly BindableProperty
            FillColorProperty = BindableProperty.Create("FillColor", typeof(Color), typeof(ExtendedView), Color.Transparent, BindingMode.OneWay);
        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        /// <summary>
        /// Thickness and CornerRadius are ints, so fractional values such as 0.5 cannot be stored;
        /// both default to 0.
        /// </summary>
        public static readonly BindableProperty
            BorderThicknessProperty = BindableProperty.Create("BorderThickness", typeof(int), typeof(ExtendedView), 0, BindingMode.OneWay);
        public int BorderThickness
        {
            get { return (int)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public static readonly BindableProperty
            CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(int), typeof(ExtendedView), 0, BindingMode.OneWay);
        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public static readonly BindableProperty
            LeftColorWidthProperty = BindableProperty.Create("LeftColorWidth", typeof(int), typeof(ExtendedView), 0, BindingMode.OneWay);
        public int LeftColorWidth
        {
            get { return (int)GetValue(LeftColorWidthProperty); }
            set { SetValue(LeftColorWidthProperty, value); }
        }

        public static readonly BindableProperty
            LeftColorProperty = BindableProperty.Create("LeftColor", typeof(Color), typeof(ExtendedView), Color.Transparent, BindingMode.OneWay);
        public Color LeftColor
        {
            get { return (Color)GetValue(LeftColorProperty); }
            set { SetValue(LeftColorProperty, value); }
        }

        /// <summary>
        /// Stored as a plain string, not an ImageSource, so setting it only stores the text and
        /// nothing is loaded or converted here; the default is null.
        /// </summary>
        public static readonly BindableProperty
            TiledBackgroundImageProperty = BindableProperty.Create("TiledBackgroundImage", typeof(string), typeof(ExtendedView), null, BindingMode.OneWay);
        public string TiledBackgroundImage
        {
            get { return (string)GetValue(TiledBackgroundImageProperty); }
            set { SetValue(TiledBackgroundImageProperty, value); }
        }
    }

    /// <summary>
    /// Unlike ExtendedView, Line starts with visible values: a black colour, a Thickness of 1 on
    /// every side and UsePixelMeasure true; only the four edge flags start false.
    /// </summary>
    public class Line : View
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Line), Color.Black, BindingMode.OneWay);

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Uses the generic overload that reads the property name from the lambda, so the
        /// registered name is UsePixelMeasure, the same as a string argument would give.
        /// </summary>
        public static readonly BindableProperty UsePixelMeasureProperty =
            BindableProperty.Create<Line, bool>(p => p.UsePixelMeasure, true, BindingMode.OneWay);

        public bool UsePixelMeasure
        {
            get { return (bool)GetValue(UsePixelMeasureProperty); }
            set { SetValue(UsePixelMeasureProperty, value); }
        }

        /// <summary>
        /// Thickness holds four separate sides; new Thickness(1) sets left, top, right and bottom
        /// all to 1.
        /// </summary>
        public static readonly BindableProperty ThicknessProperty =
            BindableProperty.Create<Line, Thickness>(p => p.Thickness, new Thickness(1), BindingMode.OneWay);

        public Thickness Thickness
        {
            get { return (Thickness)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        /// <summary>
        /// All four edge flags default to false, so a Line left at its defaults has no edge
        /// selected.
        /// </summary>
        public static readonly BindableProperty DrawLeftProperty =
            BindableProperty.Create<Line, bool>(p => p.DrawLeft, false, BindingMode.OneWay);

        public bool DrawLeft
        {
            get { return (bool)GetValue(DrawLeftProperty); }
            set { SetValue(DrawLeftProperty, value); }
        }

        public static readonly BindableProperty DrawBottomProperty =
            BindableProperty.Create<Line, bool>(p => p.DrawBottom, false, BindingMode.OneWay);

        public bool DrawBottom
        {
            get { return (bool)GetValue(DrawBottomProperty); }
            set { SetValue(DrawBottomProperty, value); }
        }

        public static readonly BindableProperty DrawTopProperty =
            BindableProperty.Create<Line, bool>(p => p.DrawTop, false, BindingMode.OneWay);

        public bool DrawTop
        {
            get { return (bool)GetValue(DrawTopProperty); }
            set { SetValue(DrawTopProperty, value); }
        }

        public static readonly BindableProperty DrawRightProperty =
            BindableProperty.Create<Line, bool>(p => p.DrawRight, false, BindingMode.OneWay);

        public bool DrawRight
        {
            get { return (bool)GetValue(DrawRightProperty); }
            set { SetValue(DrawRightProperty, value); }
        }
    }
}
