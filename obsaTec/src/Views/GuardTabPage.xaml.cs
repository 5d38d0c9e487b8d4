/*
 * Shows each input of a GuardTabViewModel as a tile in a two-column GuardGrid and forwards arm-all
 * and disarm-all requests to the view model. The constructor builds the tiles from Inputs and lays
 * them out. It keeps the collection in a field, so both handlers pass the same TileView instances
 * that sit in the grid. Tile creation uses the view model field directly rather than
 * BindingContext.
 */
using System;
using System.Collections.ObjectModel;

using obsaTec.ViewModels;
using obsaTec.Views.Components;
using obsaTec.Models.Enums;
using Core;
using obsaTec.Models;

using Plugin.Permissions;
using ZXing.Net.Mobile.Forms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace obsaTec.Views
{	
	public partial class GuardTabPage : BasicObsaTecPage
	{
        GuardTabViewModel guardTabView = new GuardTabViewModel();
        int rowcount = 0;
        ObservableCollection<TileView> tileCollection;

        public GuardTabPage ()
		{
			InitializeComponent();
            Title = "Guard";
            this.BindingContext = guardTabView;     
            tileCollection = CreateTiles(guardTabView.Inputs);
            CreateGrid(tileCollection);
        }
        /// <summary>
        /// Adds nothing to the base behavior; tiles are built once in the constructor, not on each
        /// appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
        }
        View CreateGrid(ObservableCollection<TileView> tiles) 
        {
            GuardGrid.ColumnDefinitions.Clear();
            GuardGrid.RowDefinitions.Clear();
            GuardGrid.ColumnDefinitions.Add(item: new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            GuardGrid.ColumnDefinitions.Add(item: new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Rows hold two tiles each, rounded up: 3 inputs give (3+1)/2 = 2 rows, and the second
            // row holds one tile.
            for (int r = 0; r < (tiles.Count + 1) / 2; r++)
            {
                GuardGrid.RowDefinitions.Add(item: new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                rowcount++;
            }
            int tileCount = 0;
            for (int x = 0; x < rowcount; x++)
            {
                for (int y = 0; y < 2; y++)
                {
                    if (tileCount >= tiles.Count)
                        break;
                    // Column comes before row in this overload, so y is the column (0 or 1) and x
                    // the row.
                    GuardGrid.Children.Add(view: tiles[tileCount], y, x);
                    tileCount++;
                }
            }
            return GuardGrid;
        }

        private ObservableCollection<TileView> CreateTiles(InputState[] inputs)
        {
            ObservableCollection<TileView> tileCollection = new ObservableCollection<TileView>();
            
            for (var i = 0; i < inputs.Length; i++)
            {
                TileView tileView = new TileView();
                tileView.Key = inputs[i].Id.ToString();
                tileView.NameLabelText = guardTabView.GetInputName(inputs[i]);
                
                // On is yellow with the normal-state name, Off is green with translated NoGuard
                // text, and Alarm is red with the alarm-state name. Any other state keeps the
                // tile's default text and color, and no null fallback is applied to the state
                // names.
                switch (inputs[i].IsOn)
                {
                    case SensorIsOn.On:
                        {
                            tileView.TileImageLabelText = inputs[i].NormStateName;
                            tileView.BackgroundColor = Color.Yellow;
                            break;
                        }
                    case SensorIsOn.Off:
                        {
                            tileView.TileImageLabelText = TranslateCommon.GetString("NoGuard");
                            tileView.BackgroundColor = Color.Green;
                            break;
                        }
                    case SensorIsOn.Alarm:
                        {
                            tileView.TileImageLabelText = inputs[i].AlarmStateName;
                            tileView.BackgroundColor = Color.Red;
                            break;
                        }
                }
                // Set after the switch, so every tile gets a type label whatever its state.
                tileView.TypeLabelText = guardTabView.GetInputType(inputs[i]);

                tileView.TapEvent += guardTabView.TileTap;
                tileCollection.Add(tileView);
            }
            return tileCollection;
        }

        /// <summary>
        /// Hands the view model the tile collection built in the constructor, the same instances
        /// placed in GuardGrid. BindingContext must still be a GuardTabViewModel at this point.
        /// </summary>
        void ArmAllClicked(object sender, EventArgs e)
        {
            (this.BindingContext as GuardTabViewModel).SetAllArmed(tileCollection);
        }

        /// <summary>
        /// Counterpart of ArmAllClicked, using the same tile collection.
        /// </summary>
        void DisarmAllClicked(object sender, EventArgs e)
        {
            (this.BindingContext as GuardTabViewModel).SetAllDisarmed(tileCollection);
        }
    }
}
