/*
 * Each time the page appears, a two-column grid of tiles is rebuilt from the view model's sensor
 * list, one tile per sensor. Every tile's tap is routed to the view model's TileTap handler.
 * Before new tiles are made, that handler is detached from the previous set, which is held in
 * listOfTiles. The BindingContext must be a TermoSensorsViewModel.
 */
using System;
using System.Collections.Generic;
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermoSensorsPage : BasicObsaTecPage
    {
        /// <summary>
        /// Tiles built on the last appearance, kept only so their tap handlers can be detached.
        /// </summary>
        List<Components.TileView> listOfTiles;
        /// <summary>
        /// Row count set by CreateGrid, which resets it; it bounds the placement loop.
        /// </summary>
        int rowcount = 0;
        public TermoSensorsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Null on the first appearance, when there are no earlier tiles.
            if (listOfTiles != null)
            {
                foreach (var oldTile in listOfTiles)
                    oldTile.TapEvent -= (this.BindingContext as TermoSensorsViewModel).TileTap;
            }
            listOfTiles = CreateTilesForItems((this.BindingContext as TermoSensorsViewModel).Sensors);
            CreateGrid(listOfTiles);
        }

        List<Components.TileView> CreateTilesForItems(List<Models.TempSensorSettings> thermoSensors)
        {
            var tileList = new List<Components.TileView>();

            foreach (var t in thermoSensors)
            {
                var tile = new Components.TileView
                {
                    Key = t.Number.ToString(),
                    TypeLabelText = (this.BindingContext as TermoSensorsViewModel).GetSensorType(t),
                    NameLabelText = (this.BindingContext as TermoSensorsViewModel).GetSensorName(t),
                    TileImageLabelText = (this.BindingContext as TermoSensorsViewModel).GetSensorMode(t)
                };

                tile.TapEvent += (this.BindingContext as TermoSensorsViewModel).TileTap;
                tileList.Add(tile);
            }
            return tileList;
        }

        View CreateGrid(List<Components.TileView> listOfThermoTiles)
        {
            ThermosensorsGrid.Children.Clear();
            rowcount = 0;
            ThermosensorsGrid.ColumnDefinitions.Clear();
            ThermosensorsGrid.RowDefinitions.Clear();

            ThermosensorsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ThermosensorsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Rounds up so an odd tile gets its own row: 5 tiles give 3 rows, 4 give 2, and 0 give
            // none.
            for (int i = 0; i < (listOfThermoTiles.Count + 1) / 2; i++)
            {
                ThermosensorsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                rowcount++;
            }

            int k = 0;
            for (int i = 0; i < rowcount; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    // With an odd count the last row's right cell stays empty: for 5 tiles, k
                    // reaches 5 at row 2, column 1.
                    if (k >= listOfThermoTiles.Count)
                        break;
                    // Arguments are column then row, so tiles fill left to right, row by row.
                    ThermosensorsGrid.Children.Add(listOfThermoTiles[k], j, i);
                    k++;
                }
            }
            return ThermosensorsGrid;
        }
    }
}
