/*
 * A reusable tile control that shows a frame, a name label, a type label and an image-with-label
 * child, and lets callers style it through bindable properties. Each property's change callback
 * pushes the new value onto one child element created by InitializeComponent. Because those
 * callbacks run only when a value actually changes, the registered defaults are never pushed to
 * the children; the children keep what the XAML gives them until a different value is set. Taps
 * reach Handle_Tapped, which re-raises them as TapEvent so owners can react without knowing the
 * inner layout.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TileView : ContentView
    {
        /// <summary>
        /// Registered under the name "nameLabelText". Its callback copies the new string into
        /// nameLabel. Like every callback here, it casts the owner with "as", so it assumes the
        /// owner is a TileView whose children already exist.
        /// </summary>
        public static readonly BindableProperty nameLabelTextProperty
            = BindableProperty.Create("nameLabelText", typeof(string), typeof(TileView), "", BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                ((bindable as TileView).nameLabel as Xamarin.Forms.Label).Text = (string)newValue;
            });

        /// <summary>
        /// The int value is widened to the float CornerRadius of TileFrame. For example, setting 12
        /// gives a radius of 12f. The default of 0 is never forwarded.
        /// </summary>
        public static readonly BindableProperty FrameCornerRadiusProperty
            = BindableProperty.Create(nameof(FrameCornerRadius), typeof(int), typeof(TileView), 0, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileView).TileFrame.CornerRadius = (int)newValue;
            });

        /// <summary>
        /// The default 0.0 leaves TileFrame's own width request in place until a different width is
        /// set.
        /// </summary>
        public static readonly BindableProperty TileFrameWidthRequestProperty
            = BindableProperty.Create(nameof(TileFrameWidthRequest), typeof(double), typeof(TileView), 0.0, BindingMode.TwoWay, null, OnTileFrameWidthRequestChanged);

        /// <summary>
        /// Transparent is the default for both frame colours, so assigning Transparent to a fresh
        /// tile changes nothing on the frame.
        /// </summary>
        public static readonly BindableProperty FrameBorderColorProperty
            = BindableProperty.Create(nameof(FrameBorderColor), typeof(Color), typeof(TileView), Color.Transparent, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileView).TileFrame.BorderColor = (Color)newValue;
            });

        public static readonly BindableProperty FrameBackgroundColorProperty
            = BindableProperty.Create(nameof(FrameBackgroundColor), typeof(Color), typeof(TileView), Color.Transparent, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileView).TileFrame.BackgroundColor = (Color)newValue;
            });

        public static readonly BindableProperty TypeLabelTextProperty
            = BindableProperty.Create("typeLabelText", typeof(string), typeof(TileView), "", BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileView).typeLabel.Text = (string)newValue;
            });

        /// <summary>
        /// The default is null, so the first non-null path is forwarded to
        /// imageLabel.ImageLabelSource.
        /// </summary>
        public static readonly BindableProperty TileImageLabelSourceProperty
            = BindableProperty.Create(nameof(TileImageLabelSource), typeof(string), typeof(TileView), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileView).imageLabel.ImageLabelSource = (string)newValue;
            });

        /// <summary>
        /// The default is true, so only assigning false on a fresh tile reaches
        /// imageLabel.HasImageOnLeft.
        /// </summary>
        public static readonly BindableProperty TileHasImageOnLeftProperty
            = BindableProperty.Create(nameof(TileHasImageOnLeft), typeof(bool), typeof(TileView), true, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileView).imageLabel.HasImageOnLeft = (bool)newValue;
            });

        public static readonly BindableProperty TileImageLabelTextProperty
            = BindableProperty.Create(nameof(TileImageLabelText), typeof(string), typeof(TileView), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                (bindable as TileView).imageLabel.ImageLabelText = (string)newValue;
            });

        /// <summary>
        /// Example: the default is 30, so setting 30 fires no callback and the image keeps its XAML
        /// width. Setting 40 sets imageLabel.ImageLabelImageWidth to 40.
        /// </summary>
        public static readonly BindableProperty TileImageWidthProperty
            = BindableProperty.Create(nameof(TileImageWidth), typeof(int), typeof(TileView), 30, BindingMode.TwoWay, null, OnTileImageWidthChanged);

        /// <summary>
        /// Hides or shows the whole imageLabel child, image and text together.
        /// </summary>
        public static readonly BindableProperty ImageLabelVisibilityProperty
            = BindableProperty.Create(nameof(ImageLabelVisibility), typeof(bool), typeof(TileView), true, BindingMode.TwoWay, null, OnImageLabelVisibilityChanged);

        /// <summary>
        /// The default EndAndExpand is not applied to nameLabel. Only a different LayoutOptions
        /// value replaces nameLabel's own vertical placement.
        /// </summary>
        public static readonly BindableProperty NameLabelVerticalOptionsProperty
            = BindableProperty.Create(nameof(NameLabelVerticalOptions), typeof(LayoutOptions), typeof(TileView), LayoutOptions.EndAndExpand, BindingMode.TwoWay, null, OnNameLabelVerticalOptionsChanged);

        /// <summary>
        /// A plain CLR property with no change notification. Bindings can read it, but setting it
        /// updates no child and no bound target.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The wrapper goes through GetValue and SetValue, so code and XAML bindings share the same
        /// stored value and the same change callback.
        /// </summary>
        public string NameLabelText
        {
            get { return (string)GetValue(nameLabelTextProperty); }
            set { SetValue(nameLabelTextProperty, value); }
        }

        public int FrameCornerRadius
        {
            get
            {
                return (int)GetValue(FrameCornerRadiusProperty);
            }
            set
            {
                SetValue(FrameCornerRadiusProperty, value);
            }
        }

        public double TileFrameWidthRequest
        {
            get
            {
                return (double)GetValue(TileFrameWidthRequestProperty);
            }
            set
            {
                SetValue(TileFrameWidthRequestProperty, value);
            }
        }

        /// <summary>
        /// Runs only on a real change. It copies the width into TileFrame.WidthRequest, so the
        /// frame, not the outer view, receives the requested width.
        /// </summary>
        private static void OnTileFrameWidthRequestChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as TileView).TileFrame.WidthRequest = (double)newValue;
        }

        public Color FrameBorderColor
        {
            get { return (Color)GetValue(FrameBorderColorProperty); }
            set { SetValue(FrameBorderColorProperty, value); }
        }

        public Color FrameBackgroundColor
        {
            get { return (Color)GetValue(FrameBackgroundColorProperty); }
            set { SetValue(FrameBackgroundColorProperty, value); }
        }

        public string TypeLabelText
        {
            get { return (string)GetValue(TypeLabelTextProperty); }
            set { SetValue(TypeLabelTextProperty, value); }
        }

        public string TileImageLabelSource
        {
            get
            {
                return (string)GetValue(TileImageLabelSourceProperty);
            }
            set
            {
                SetValue(TileImageLabelSourceProperty, value);
            }
        }

        public bool TileHasImageOnLeft
        {
            get
            {
                return (bool)GetValue(TileHasImageOnLeftProperty);
            }
            set
            {
                SetValue(TileHasImageOnLeftProperty, value);
            }
        }

        public string TileImageLabelText
        {
            get
            {
                return (string)GetValue(TileImageLabelTextProperty);
            }
            set
            {
                SetValue(TileImageLabelTextProperty, value);
            }
        }

        public int TileImageWidth
        {
            get
            {
                return (int)GetValue(TileImageWidthProperty);
            }
            set
            {
                SetValue(TileImageWidthProperty, value);
            }
        }

        /// <summary>
        /// Forwards the int straight to imageLabel.ImageLabelImageWidth. No range check is applied.
        /// </summary>
        private static void OnTileImageWidthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as TileView).imageLabel.ImageLabelImageWidth = (int)newValue;
        }

        public bool ImageLabelVisibility
        {
            get { return (bool)GetValue(ImageLabelVisibilityProperty); }
            set { SetValue(ImageLabelVisibilityProperty, value); }
        }

        /// <summary>
        /// Sets IsVisible on imageLabel directly. Other children keep their own visibility.
        /// </summary>
        private static void OnImageLabelVisibilityChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as TileView).imageLabel.IsVisible = (bool)newValue;
        }

        public LayoutOptions NameLabelVerticalOptions
        {
            get { return (LayoutOptions)GetValue(NameLabelVerticalOptionsProperty); }
            set { SetValue(NameLabelVerticalOptionsProperty, value); }
        }

        /// <summary>
        /// Only nameLabel's vertical placement changes. typeLabel and the frame keep their layout.
        /// </summary>
        private static void OnNameLabelVerticalOptionsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as TileView).nameLabel.VerticalOptions = (LayoutOptions)newValue;
        }

        /// <summary>
        /// Raised with the tile itself as sender and empty EventArgs. It is null-guarded, so a tap
        /// with no subscribers does nothing.
        /// </summary>
        public event EventHandler TapEvent;

        /// <summary>
        /// InitializeComponent must run first because it creates TileFrame, nameLabel, typeLabel
        /// and imageLabel. Every change callback dereferences these children.
        /// </summary>
        public TileView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the original sender and arguments with this tile and fresh EventArgs.
        /// Subscribers therefore always see the TileView, not the inner element that was tapped.
        /// </summary>
        void Handle_Tapped(object sender, System.EventArgs e)
        {
            TapEvent?.Invoke(this, new System.EventArgs());
        }
    }
}
