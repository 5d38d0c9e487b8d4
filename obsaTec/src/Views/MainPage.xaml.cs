/*
 * Shows the device's items as a two-column grid of tiles and sends a tap on each tile to a detail
 * page. OnAppearing sizes the guard buttons and initialises the MainPageViewModel with the current
 * device id. It then either rebuilds the grid from the view model's Items through CreateGrid or
 * shows a placeholder label. Each tile carries its item id as Key, and its tap handler uses that
 * key to find the matching state in the view model's Sensors, pushes the page for the item type
 * and disables the tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core;
using Core.Views;
using obsaTec.Helpers;
using obsaTec.Models;
using obsaTec.Services;
using obsaTec.Styles;
using obsaTec.ViewModels;
using obsaTec.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : BasicObsaTecPage
    {
        /// <summary>
        /// Bindable property holding an observable collection of NotifiedItem, two-way by default.
        /// Its change callback is empty, and the grid is built from the view model's Items instead.
        /// </summary>
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create("IsFromRegistration", typeof(System.Collections.ObjectModel.ObservableCollection<NotifiedItem>),
                typeof(MainPage),
                default(System.Collections.ObjectModel.ObservableCollection<NotifiedItem>), BindingMode.TwoWay, null, (bindable, oldVal, newVal) =>
                {
                });
        public MainPage()
        {
            InitializeComponent();
            // SIM info is fetched only while App.SimList is still null, so later page instances
            // reuse the list already stored on App.
            if (App.SimList == null)
            {
                App.SimList = SmsHelper.GetSimInfoList();
            }
        }

        /// <summary>
        /// Number of rows CreateGrid has added. The placement loop iterates over this count and
        /// relies on the item index check to stop.
        /// </summary>
        private int rowcount;

        /// <summary>
        /// Clears DeviceGrid, refills it with one TileView per item, two tiles per row filled left
        /// to right, and returns the same DeviceGrid instance.
        /// </summary>
        public Grid CreateGrid(List<NotifiedItem> itemsToPresent)
        {
            DeviceGrid.ColumnDefinitions.Clear();
            DeviceGrid.RowDefinitions.Clear();
            DeviceGrid.Children.Clear();
            // Each column is half the screen width minus 26, so a 400-unit-wide screen gives two
            // columns of 174.
            var tmp = App.ScreenWidth / 2 - 26 ;
            DeviceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = tmp });
            DeviceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = tmp });
            DeviceGrid.ColumnSpacing = 0;
            var totalQuantity = itemsToPresent.Count;
            int iter = 0;
            // The row count is half the item count rounded up: 5 items give (5+1)/2 = 3 rows, and
            // the last row holds one tile.
            for (int i = 0; i < (totalQuantity + 1) / 2; i++)
            {
                DeviceGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                rowcount++;
            }
            int j = 0;
            for (int i = 0; i < rowcount; i++)
            {

                for (int k = 0; k < 2; k++)
                {
                    // Stops the inner loop once items run out, which leaves the right cell of the
                    // last row empty when the count is odd.
                    if (j >= itemsToPresent.Count)
                        break;
                    // The status text and image label appear only on Android. On other platforms
                    // the name is centred instead of pushed to the bottom.
                    var tile = new TileView()
                    {
                        Key = itemsToPresent[j].ItemId.ToString(),
                        NameLabelText = itemsToPresent[j].Name,
                        ImageLabelVisibility = App.PlatformIsAndroid,
                        TileImageLabelText = App.PlatformIsAndroid ? itemsToPresent[j].Status : "",
                        TileImageLabelSource = itemsToPresent[j].ImageSource,
                        TypeLabelText = itemsToPresent[j].Variant,
                        NameLabelVerticalOptions = App.PlatformIsAndroid ? LayoutOptions.EndAndExpand : LayoutOptions.CenterAndExpand
                    };
                    
                    tile.Margin = new Thickness(0, 0, 0, 0);
                    // Item types other than these four cases get a tile with no tap handler.
                    switch (itemsToPresent[j].Type)
                    {
                        case ItemType.WiredInput:
                            tile.TapEvent += async (sender, e) =>
                            {
                                // On iOS the border is tinted first and a 10 ms delay yields
                                // before the page push begins.
                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    tile.FrameBorderColor = Color.FromHex("#F49200");
                                    await Task.Delay(10);
                                }
                                await (BindingContext as MainPageViewModel)?.Navigation.PushAsync<WiredInputViewModel>((vm, page) =>
                                {
                                    // The sensor is matched by comparing its Id as a string with
                                    // the tile Key. If no InputState matches, Init receives null.
                                    vm.Init((BindingContext as MainPageViewModel)?.Sensors.Find(s =>
                                        s is InputState && s.Id.ToString() == tile.Key) as InputState);
                                });
                                // The tile is disabled after the push completes, so it stays
                                // disabled until OnAppearing rebuilds the grid.
                                tile.IsEnabled = false;
                            };
                            
                            break;
                        case ItemType.UnwiredInput:
                            tile.TapEvent += async (sender, e) =>
                            {
                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    tile.FrameBorderColor = Color.FromHex("#F49200");
                                    await Task.Delay(10);
                                }
                                await (BindingContext as MainPageViewModel)?.Navigation.PushAsync<UnwiredInputViewModel>((vm, page) =>
                                {
                                    vm.Init((BindingContext as MainPageViewModel)?.Sensors.Find(s =>
                                        s is InputState && s.Id.ToString() == tile.Key) as InputState);
                                });
                                tile.IsEnabled = false;
                            };
                            break;
                        case ItemType.Exit:
                            tile.TapEvent +=  (sender, e) =>
                            {
                                    ExitTap(tile);
                            };
                            break;
                        case ItemType.TermoSensor:
                            tile.TapEvent += async (sender, e) =>
                            {
                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    tile.FrameBorderColor = Color.FromHex("#F49200");
                                    await Task.Delay(10);
                                }
                                await (BindingContext as MainPageViewModel)?.Navigation.PushAsync<TermoSensorViewModel>((vm, page) =>
                                {
                                    // Temperature sensors are looked up as SensorState rather than
                                    // InputState.
                                    vm.Init((BindingContext as MainPageViewModel)?.Sensors.Find(s =>
                                        s is SensorState && s.Id.ToString() == tile.Key) as SensorState);
                                });
                                tile.IsEnabled = false;
                            };
                            break;
                    }
                    // An empty ImageSource collapses the tile image to zero width.
                    if (itemsToPresent[j].ImageSource == "")
                    {
                        tile.TileImageWidth = 0;
                    }
                    // Column k and row i hold the j-th item. j keeps advancing across rows, so
                    // tiles follow list order.
                    DeviceGrid.Children.Add(tile, k, i);
                    j++;
                }

            }
            return DeviceGrid;
        }

        /// <summary>
        /// Same tap sequence as the other tiles, but the lookup also requires IsMain. Only the main
        /// OutputState with that id reaches SetDataForExit.
        /// </summary>
        private async void ExitTap(TileView tile)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                tile.FrameBorderColor = Color.FromHex("#F49200");
                await Task.Delay(10);
            }
            await (BindingContext as MainPageViewModel)?.Navigation
                .PushAsync<ExitViewModel>((vm, page) =>
                {
                    vm.SetDataForExit((BindingContext as MainPageViewModel)?.Sensors
                        .Find(s => s is OutputState && s.Id.ToString() == tile.Key && s.IsMain)as OutputState);
                });
            tile.IsEnabled = false;
        }


        /// <summary>
        /// Adds a right toolbar button with a translated label that runs the view model's
        /// AddCommand with no parameter.
        /// </summary>
        public override void SetToolbarRightButton()
        {
            SetToolbarRightButton(TranslateCommon.GetString("Show"), "rightButtonBlack.png", () =>
            {
                (BindingContext as MainPageViewModel).AddCommand.Execute(null);
            });
        }

        protected override async void OnAppearing()
        {
            // Both guard buttons share the width ScreenWidth/2 - 87, which is 113 on a 400-wide
            // screen. The view model is then initialised with App._deviceId before the base call.
            guardButton.WidthRequest = unguardButton.WidthRequest = App.ScreenWidth / 2 - 87;
            (BindingContext as MainPageViewModel).Init(App._deviceId);
            base.OnAppearing();
            
            // Off Android, the view model's own OnAppearing runs here, before its Items are read
            // for the grid.
            if (!App.PlatformIsAndroid)
            {
                (BindingContext as MainPageViewModel).OnAppearing();
            }

            // A non-empty Items list rebuilds the tile grid. An empty one replaces the scroll
            // content with a centred placeholder label.
            if ((BindingContext as MainPageViewModel).Items.Count != 0)
            {
                ScrollableGrid.Content = CreateGrid((BindingContext as MainPageViewModel).Items);
            }
            else
                ScrollableGrid.Content = new ExtendedLabel(){Text = "Список пуст", Style = Styles.Styles.LargeLabelStyle, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand};
        }
    }

}
