/*
 * Builds a two-column grid of tiles, one per wired input, each time the page appears. OnAppearing
 * passes the view model's Sensors list to CreateGrid, which clears and rebuilds MyGrid and fills
 * each row left to right. Each tile's tap is routed to the view model's TileTap.
 */
using Acr.UserDialogs;
using Core;
using System.Collections.Generic;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.ViewModels;
using obsaTec.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    public partial class WiredInputsPage : BasicObsaTecPage
    {
        int rowcount;

        public WiredInputsPage()
        {
            InitializeComponent();
        }

        public Grid CreateGrid(List<InputState> itemsToPresent)
        {
            // Clearing children and definitions first keeps repeated appearances from stacking old
            // tiles on top of new ones.
            MyGrid.Children.Clear();
            rowcount = 0;
            MyGrid.ColumnDefinitions.Clear();
            MyGrid.RowDefinitions.Clear();
            MyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            MyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The row count is half the item count, rounded up: 5 inputs give (5+1)/2 = 3 rows,
            // with the last row holding one tile.
            for (int j = 0; j < (itemsToPresent.Count + 1) / 2; j++)
            {
                MyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                rowcount++;
            }

            int i=0;
            for (int j = 0; j < rowcount; j++)
            {
              
                for (int q = 0; q < 2; q++)
                {
                    // With an odd count this break leaves the second cell of the last row empty.
                    if (i >= itemsToPresent.Count) { break; }
                    var labelName = "";
                    if (itemsToPresent[i].IsOn == SensorIsOn.On)
                    { labelName = itemsToPresent[i].NormStateName; }
                    else if (itemsToPresent[i].IsOn == SensorIsOn.Alarm)
                    { labelName = itemsToPresent[i].AlarmStateName;}
                    else { TranslateCommon.GetString("IsOff"); }
                    var wired = $"{TranslateCommon.GetString("WiredInput")} № {itemsToPresent[i].Number}";
                    var tile = new TileView
                    {
                        Key = itemsToPresent[i].Number.ToString(),
                        NameLabelText = itemsToPresent[i].Name,
                        TypeLabelText = wired
                    };
                    // BindingContext must be a WiredInputsViewModel here, or the as-cast yields
                    // null and subscribing throws.
                    tile.TapEvent += (BindingContext as WiredInputsViewModel).TileTap;
                    // Add(view, left, top) puts the tile in column q of row j.
                    MyGrid.Children.Add(tile, q, j);
                    i++;
                }
            }
            return MyGrid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CreateGrid((BindingContext as WiredInputsViewModel).Sensors);
        }


    }
}
