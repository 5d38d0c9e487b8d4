/*
 * Builds the same per-sensor temperature tiles as a reusable content view rather than a page, so
 * it sets no title. The constructor loads the XAML, binds a new TemperatureTabViewModel, makes a
 * tile per sensor with CreateTiles and stacks them in TempGrid with CreateGrid. The tile buttons
 * call that view model's increment, decrement and mode handlers.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaTec.Views.Components;
using obsaTec.ViewModels;
using obsaTec.Database.Models.Models9;

namespace obsaTec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TemperatureTabView : ContentView
	{
        int rowCount = 0;
        TemperatureTabViewModel temperatureTabViewModel = new TemperatureTabViewModel();
        List<TileViewWithButtons> tileCollection = new List<TileViewWithButtons>();


        public TemperatureTabView ()
		{
			InitializeComponent ();

            // This is set before CreateTiles because CreateTiles reads the view model back through
            // BindingContext, and a missing context would make those casts return null.
            this.BindingContext = temperatureTabViewModel;
            tileCollection = CreateTiles((BindingContext as TemperatureTabViewModel).Sensors);


            CreateGrid(tileCollection);


        }

        private List<TileViewWithButtons> CreateTiles(List<TemperatureSensors9> sensors)
        {
            List<TileViewWithButtons> tileCollection = new List<TileViewWithButtons>();
            foreach (TemperatureSensors9 sensor in sensors)
            {
                TileViewWithButtons view = new TileViewWithButtons()
                {
                    Key = sensor.Number.ToString(),
                    NameLabelText = (BindingContext as TemperatureTabViewModel).GetSensorName(sensor),
                    CurrTempLabelText = sensor.ActualDegree.ToString(),
                    KeepTempLabelText = sensor.SetDegree.ToString(),
                    TypeLabelText = (BindingContext as TemperatureTabViewModel).GetSensorType(sensor),
                    BtnModeText = (BindingContext as TemperatureTabViewModel).GetSensorMode(sensor)

                };
                // Each tile subscribes to the same view model instance, so the handler has to tell
                // tiles apart from what the event gives it.
                view.PlusEvent += (BindingContext as TemperatureTabViewModel).DegreeIncrement;
                view.MinusEvent += (BindingContext as TemperatureTabViewModel).DegreeDecrement;
                view.ModeEvent += (BindingContext as TemperatureTabViewModel).ModeChange;
                tileCollection.Add(view);
            }

            return tileCollection;
        }


        private View CreateGrid(List<TileViewWithButtons> tiles)
        {
            // Clearing first means only the single column and the per-tile rows built below shape
            // the grid.
            TempGrid.ColumnDefinitions.Clear();
            TempGrid.RowDefinitions.Clear();

            TempGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // There is one star row per tile, each tile in column 0 at its list index; with four
            // sensors each row gets a quarter of the height.
            for (int i = 0; i < tiles.Count; i++)
            {
                TempGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                TempGrid.Children.Add(tiles[i], 0, i);
                rowCount++;
            }

            return TempGrid;
        }

    }
}
