/*
 * Builds a two-column grid of tiles, one per input the view model reports, and wires them back to
 * that view model. The constructor sets the view model as binding context, turns its inputs into
 * tiles, then places those tiles row by row into the grid from the XAML. Each tile's label and
 * colour come from the input's on, off or alarm state. The arm-all and disarm-all buttons hand the
 * stored tile collection to the view model.
 */
using System;
using System.Collections.ObjectModel;
using Core;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Views.Components;
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace obsaTec.Views
{
    public partial class GuardTabView : ContentView
    {
        private GuardTabViewModel guardTabVM = new GuardTabViewModel();
        private ObservableCollection<TileView> tileCollection;
        private int rowcount;
        public GuardTabView()
        {
            InitializeComponent();

            BindingContext = guardTabVM;

            // Tiles are kept in a field so the arm and disarm handlers can later pass the same
            // instances to the view model.
            tileCollection = CreateTiles(guardTabVM.Inputs);
            
            CreateGrid(tileCollection);
        }

        View CreateGrid(ObservableCollection<TileView> tiles)
        {
            GuardGrid.ColumnDefinitions.Clear();
            GuardGrid.RowDefinitions.Clear();

            GuardGrid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)});
            GuardGrid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)});

            // Rounds up so an odd tile count still gets a row: 5 tiles give (5 + 1) / 2 = 3 rows.
            for (int i = 0; i < (tiles.Count + 1) / 2; i++)
            {
                GuardGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Star)});
                rowcount++;
            }

            //now add all tiles to grid
            var tilePositionCounter = 0;
            // Fills row by row, so tile k lands in column k % 2 and row k / 2; with 5 tiles the
            // fifth sits alone at column 0, row 2.
            for (int i = 0; i < rowcount; i++)
            {
                for (var j = 0; j < 2; j++)
                {
                    // Stops at the last tile, leaving the second cell of the final row empty when
                    // the count is odd.
                    if (tilePositionCounter >= tiles.Count)
                        break;

                    GuardGrid.Children.Add(tiles[tilePositionCounter], j, i);
                    tilePositionCounter++;
                }
            }
            return GuardGrid;
        }
        ObservableCollection<TileView> CreateTiles(InputState[] inputs)
        {
            var tiles = new ObservableCollection<TileView>();
            for (var i = 0; i < inputs.Length; i++)
            {
                var tile = new TileView
                {
                    Key = inputs[i].Number.ToString(),
                    NameLabelText = guardTabVM.GetInputName(inputs[i])
                };
                // Any state other than these three leaves the tile's label and background at their
                // defaults.
                switch (inputs[i].IsOn)
                {
                    case SensorIsOn.On:
                        tile.TileImageLabelText = inputs[i].NormStateName;
                        tile.BackgroundColor = Color.Yellow;
                        break;
                    case SensorIsOn.Off:
                        tile.TileImageLabelText = TranslateCommon.GetString("NoGuard");
                        tile.BackgroundColor = Color.Green;
                        break;
                    case SensorIsOn.Alarm:
                        tile.TileImageLabelText = inputs[i].AlarmStateName;
                        tile.BackgroundColor = Color.Red;
                        break;
                }
                tile.TypeLabelText = guardTabVM.GetInputType(inputs[i]);
                // Taps on every tile go to the same view model handler.
                tile.TapEvent += guardTabVM.TileTap;
                tiles.Add(tile);
            }

            return tiles;
        }

        private void ArmAllClicked(object sender, EventArgs e)
        {
            (BindingContext as GuardTabViewModel).SetAllArmed(tileCollection);
        }

        private void DisarmAllClicked(object sender, EventArgs e)
        {
            (BindingContext as GuardTabViewModel).SetAllDisarmed(tileCollection);
        }

    }
}
