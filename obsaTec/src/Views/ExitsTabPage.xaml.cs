/*
 * Shows each output of an ExitsTabViewModel as a colored tile in a two-column grid. The
 * constructor sets the view model as BindingContext, builds one TileView per entry of Outputs,
 * then places the tiles in ExitGrid. CreateTiles reads the view model back through BindingContext,
 * so that assignment must come first.
 */
using System;
using System.Collections.Generic;
using obsaTec.Views.Components;
using obsaTec.ViewModels;
using Core;
using obsaTec.Models;
using obsaTec.Models.Enums;
using Xamarin.Forms;

namespace obsaTec.Views
{
    public partial class ExitsTabPage : BasicObsaTecPage
    {
        ExitsTabViewModel exitsTabViewModel = new ExitsTabViewModel();
        List<TileView> tileCollection;
        int rowcount = 0;

        public ExitsTabPage()
        {
            InitializeComponent();
            Title = "Exits";
            this.BindingContext = exitsTabViewModel;
            tileCollection = CreateTiles((BindingContext as ExitsTabViewModel).Outputs);
            CreateGrid(tileCollection);
        }

        View CreateGrid(List<TileView> tiles)
        {
            ExitGrid.ColumnDefinitions.Clear();
            ExitGrid.RowDefinitions.Clear();
            ExitGrid.ColumnDefinitions.Add(item: new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ExitGrid.ColumnDefinitions.Add(item: new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Rows are half the tile count rounded up: 5 tiles give (5+1)/2 = 3 rows, 4 give 2,
            // and 0 give none, so nothing is placed.
            for (int r = 0; r < (tiles.Count + 1) / 2; r++)
            {
                ExitGrid.RowDefinitions.Add(item: new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                rowcount++;
            }
            int tileCount = 0;
            for (int x = 0; x < rowcount; x++)
            {
                for (int y = 0; y < 2; y++)
                {
                    if (tileCount >= tiles.Count)
                        break;
                    // Children.Add takes column then row, so y is the column and x the row. Tiles
                    // fill left to right, top to bottom, and with 5 tiles the last one sits alone
                    // in row 2, column 0.
                    ExitGrid.Children.Add(view: tiles[tileCount], y, x);
                    tileCount++;
                }
            }
            return ExitGrid;
        }

        private List<TileView> CreateTiles(List<OutputState> outputs)
        {
            List<TileView> tileCollection = new List<TileView>();

            foreach (OutputState outputState in outputs)
            {
                TileView tileView = new TileView
                {
                    Key = outputState.Id.ToString(),

                    NameLabelText = (BindingContext as ExitsTabViewModel).GetOutputName(outputState),
                    TypeLabelText = (BindingContext as ExitsTabViewModel).GetOutputType(outputState),
                };

                // Only Off and On set text and color; any other state leaves the tile's defaults.
                // The ?? fallback applies only to a null name, so an empty name stays empty.
                switch (outputState.IsOn)
                {
                    case SensorIsOn.Off:
                        {
                            tileView.TileImageLabelText = outputState.OffStateName ?? TranslateCommon.GetString("IsOff");
                            tileView.BackgroundColor = Color.Red;
                            break;
                        }
                    case SensorIsOn.On:
                        {
                            tileView.TileImageLabelText = outputState.OnStateName ?? TranslateCommon.GetString("IsOn");
                            tileView.BackgroundColor = Color.Green;
                            break;
                        }
                }
                // Every tile's tap goes to the same view model instance.
                tileView.TapEvent += (BindingContext as ExitsTabViewModel).TileTap;
                tileCollection.Add(tileView);
            }
            return tileCollection;
        }
    }
}
