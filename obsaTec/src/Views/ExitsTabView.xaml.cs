/*
 * Renders the outputs of an ExitsTabViewModel as tiles in a two-column ExitGrid inside a reusable
 * content view. The view model is held only as BindingContext. CreateTiles reads it back from
 * there for names, types and the tap handler, so the constructor must assign it before building
 * tiles.
 */
using System;
using System.Collections.Generic;
using obsaTec.Models;
using obsaTec.ViewModels;
using obsaTec.Models.Enums;
using System.Runtime.CompilerServices;
using Core;
using Xamarin.Forms;
using obsaTec.Views.Components;

namespace obsaTec.Views
{	
	public partial class ExitsTabView : ContentView
	{
        List<TileView> tileCollection;
        /// <summary>
        /// Number of rows CreateGrid has added; the placement loop runs this many times.
        /// </summary>
        int rowcount = 0;

        public ExitsTabView ()
		{
			InitializeComponent();
            ExitsTabViewModel exitsTabViewModel = new ExitsTabViewModel();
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

            // One row per pair of tiles, rounded up: 7 tiles give (7+1)/2 = 4 rows, 1 tile gives
            // 1, and an empty list gives 0, leaving the grid empty.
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
                    // Stops once every tile is placed, so with an odd count the last row holds one
                    // tile in its left column.
                    if (tileCount >= tiles.Count)
                        break;
                    // This overload takes left then top, so y picks the column and x the row.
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
                    Key = outputState.Number.ToString(),

                    NameLabelText = (BindingContext as ExitsTabViewModel).GetOutputName(outputState),
                    TypeLabelText = (BindingContext as ExitsTabViewModel).GetOutputType(outputState),
                };

                // Off tiles are red and On tiles green, labelled with the output's own state name
                // or, when that is null, a translated default. Other states keep the tile's
                // default text and color.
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
                tileView.TapEvent += (BindingContext as ExitsTabViewModel).TileTap;
                tileCollection.Add(tileView);
            }
            return tileCollection;
        }
    }
}
