/*
 * Hosts a ZXing camera scanner under a dimming overlay and passes each decoded result on through
 * the page's OnScanResult event. On every appearance the page builds a new scanner view and
 * overlay, adds them to ScanGrid in that order, and starts scanning. When the page disappears it
 * stops scanning on the current view. The overlay is a three-row grid that darkens its top and
 * bottom rows, marks the middle with a red line and shows translated prompts bound to its own
 * properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomScannerPage : BasicObsaTecPage
    {
        public delegate void ScanResultDelegate(ZXing.Result result);
        /// <summary>
        /// Raised with each scanner result; the null-conditional call makes having no subscriber
        /// harmless.
        /// </summary>
        public event ScanResultDelegate OnScanResult;

        ZXingScannerView scanView;
        MyCustomOverLay overlay;

        public CustomScannerPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            scanView = new ZXingScannerView
            {
                AutomationId = "zxingScannerView",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // Relays through the page's own event, so callers subscribe once to the page rather
            // than to each scanner view built here.
            scanView.OnScanResult += (result) => {
                OnScanResult?.Invoke(result);
            };

            overlay = new MyCustomOverLay
            {
                TopText = Core.TranslateCommon.GetString("QRScannerOverlayTop"),
                BottomText = Core.TranslateCommon.GetString("QRScannerOverlayBot"),
                AutomationId = "zxingDefaultOverlay",
                TextColor = Color.White
            };

            // Added after the scanner so the overlay sits above the camera preview in the same
            // cell.
            ScanGrid.Children.Add(scanView);
            ScanGrid.Children.Add(overlay);

            // Scanning starts only after both views are in the layout.
            scanView.IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Relies on OnAppearing having run first, since scanView is only assigned there.
            scanView.IsScanning = false;
        }
    }

    /// <summary>
    /// Its text and color are bindable properties, and its labels read them through bindings to the
    /// overlay itself.
    /// </summary>
    public class MyCustomOverLay : Grid
    {
        public static readonly BindableProperty TopTextProperty = BindableProperty.Create(propertyName: "TopText",
        returnType: typeof(string),
        declaringType: typeof(MyCustomOverLay),
        defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty BottomTextProperty = BindableProperty.Create(propertyName: "BottomText",
        returnType: typeof(string),
        declaringType: typeof(MyCustomOverLay),
        defaultValue: null, defaultBindingMode: BindingMode.OneWay);



        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor",
                                                                typeof(Color), typeof(MyCustomOverLay), Color.White,
                                                                BindingMode.OneWay);
        public string TopText
        {
            get { return (string)GetValue(TopTextProperty); }
            set { SetValue(TopTextProperty, value); }
        }

        public string BottomText
        {
            get { return (string)GetValue(BottomTextProperty); }
            set { SetValue(BottomTextProperty, value); }
        }


        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set
            {
                SetValue(TextColorProperty, value);
            }
        }


        public MyCustomOverLay()
        {
            // Makes the overlay its own binding context, so the "TopText", "BottomText" and
            // "TextColor" paths below resolve to the properties above.
            this.BindingContext = this;
            // Rows split height 1:2:1; on an overlay 800 units tall they are 200, 400 and 200.
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Half-opaque black boxes in the first and last rows dim everything outside the middle
            // band.
            this.Children.Add(new BoxView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.Black, Opacity = 0.5 }, 0, 0);
            this.Children.Add(new BoxView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.Black, Opacity = 0.5 }, 0, 2);
            // A 3-unit red line centred vertically in the middle row marks where to aim.
            this.Children.Add(new BoxView()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 3,
                BackgroundColor = Color.Red,
                Opacity = 0.6
            }, 0, 1);

            var topLabel = new Core.Views.ExtendedLabel
            {
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "MyCustomOverlay_topText"
            };
            // One-way bindings keep the label's text and color following the overlay's properties
            // whenever they change.
            topLabel.SetBinding(Label.TextProperty, "TopText");
            topLabel.SetBinding(Label.TextColorProperty, "TextColor");
            this.Children.Add(topLabel, 0, 0);

            var bottomLabel = new Core.Views.ExtendedLabel
            {
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "MyCustomOverlay_bottomText"
            };
            bottomLabel.SetBinding(Label.TextProperty, "BottomText");
            bottomLabel.SetBinding(Label.TextColorProperty, "TextColor");
            this.Children.Add(bottomLabel, 0, 2);
        }
    }
}
