/*
 * Shows the sensors of a ControlZoneViewModel as a two-column grid of tiles, rebuilt each time the
 * page appears. CreateGrid clears the page's Grid, adds one star-sized row per pair of items, then
 * fills cells left to right, top to bottom. Each tile's image, Android-only status text and input
 * caption come from the item's fields, and each tile's tap goes to the view model's TileTapAsync.
 */
using obsaTec.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlZonePage : BasicObsaTecPage
    {
        /// <summary>
        /// Row counter kept on the page; the placement loop below walks this many rows.
        /// </summary>
        int rowcount;
        public ControlZonePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the page's Grid from the given items and returns that same Grid instance.
        /// </summary>
        public Grid CreateGrid(List<Models.InputState> itemsToPresent)
        {
            Grid.ColumnDefinitions.Clear();
            Grid.RowDefinitions.Clear();
            Grid.Children.Clear();

            Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Grid.ColumnSpacing = 0;

            // Rounds up so an odd count gets its own row: 5 items give (5+1)/2 = 3 rows, the last
            // holding one tile in column 0.
            for (int i = 0; i < (itemsToPresent.Count + 1) / 2; i++)
            {
                Grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });

                rowcount++;
            }

            int index = 0;
            for (int row = 0; row < rowcount; row++)
            {
                for (int column = 0; column < 2; column++)
                {
                    // Stops once every item is placed, leaving the right cell of a final odd row
                    // empty and any further rows without tiles.
                    if (index >= itemsToPresent.Count) { break; }

                    // Status text is shown only on Android; elsewhere it stays empty and the image
                    // label is hidden. A state other than On, Alarm or Off falls back to the
                    // CheckState string.
                    string text = App.PlatformIsAndroid ? (
                        itemsToPresent[index].IsOn == Models.Enums.SensorIsOn.On ? itemsToPresent[index].NormStateName :
                        itemsToPresent[index].IsOn == Models.Enums.SensorIsOn.Alarm ? itemsToPresent[index].AlarmStateName :
                        itemsToPresent[index].IsOn == Models.Enums.SensorIsOn.Off ? Core.TranslateCommon.GetString("IsOff") :
                            Core.TranslateCommon.GetString("CheckState")) : "";

                    // Any state other than On, Alarm or Off gets no image.
                    string img = itemsToPresent[index].IsOn == Models.Enums.SensorIsOn.On ? "Oval.png" :
                                    itemsToPresent[index].IsOn == Models.Enums.SensorIsOn.Alarm ? "AlertState.png" :
                                    itemsToPresent[index].IsOn == Models.Enums.SensorIsOn.Off ? "OvalOff.png" :
                                        "";

                    // InputType true means wired; the caption is the translated kind plus the
                    // input number.
                    string typeText = (itemsToPresent[index].InputType) ? Core.TranslateCommon.GetString("WiredInput") + " № " + itemsToPresent[index].Number :
                        Core.TranslateCommon.GetString("UnwiredInput") + " № " + itemsToPresent[index].Number;

                    var tile = new Components.TileView
                    {
                        Key = itemsToPresent[index].Id.ToString(),
                        NameLabelText = itemsToPresent[index].Name,
                        TileImageLabelSource = img,
                        TileImageLabelText = text,
                        TypeLabelText = typeText,
                        ImageLabelVisibility = App.PlatformIsAndroid,
                        NameLabelVerticalOptions = App.PlatformIsAndroid ? LayoutOptions.EndAndExpand : LayoutOptions.CenterAndExpand
                    };

                    tile.Margin = new Thickness(0, 0, 0, 0);
                    // Assumes the binding context is a ControlZoneViewModel.
                    tile.TapEvent += (base.BindingContext as ControlZoneViewModel).TileTapAsync;

                    Grid.Children.Add(tile, column, row);

                    index++;

                }
            }

            return Grid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CreateGrid((this.BindingContext as ControlZoneViewModel).Sensors);
        }

    }

}
