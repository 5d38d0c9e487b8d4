/*
 * Builds a page of temperature tiles, one per sensor in the Sensors list of a
 * TemperatureTabViewModel that also serves as the binding context. The constructor loads the XAML,
 * binds the view model, turns the sensors into tiles with CreateTiles, and stacks them in TempGrid
 * with CreateGrid. Each tile's plus, minus and mode buttons are routed to handlers on that one
 * view model.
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
	public partial class TemperatureTabPage :  BasicObsaTecPage
    {

        int rowCount = 0;
        TemperatureTabViewModel temperatureTabViewModel = new TemperatureTabViewModel();
        List<TileViewWithButtons> tileCollection = new List<TileViewWithButtons>();


        public TemperatureTabPage()
        {

            InitializeComponent();

            Title = "Temperature";
            // This must come before CreateTiles, which reads the view model back through
            // BindingContext; without it each cast yields null and building the tiles throws.
            this.BindingContext = temperatureTabViewModel;
            tileCollection = CreateTiles((BindingContext as TemperatureTabViewModel).Sensors);

            // TempGrid is created by the XAML that InitializeComponent loads, so this call has to
            // come after it.
            CreateGrid(tileCollection);

       }

        private List<TileViewWithButtons> CreateTiles(List<TemperatureSensors9> sensors)
        {
            List<TileViewWithButtons> tileCollection = new List<TileViewWithButtons>();
            foreach (TemperatureSensors9 sensor in sensors)
            {
                // The key is the sensor Id as text, and the two temperature labels show the raw
                // ActualDegree and SetDegree values; name, type and mode text come from the view
                // model.
                TileViewWithButtons view = new TileViewWithButtons()
                {
                    Key = sensor.Id.ToString(),
                    NameLabelText = (BindingContext as TemperatureTabViewModel).GetSensorName(sensor),
                    CurrTempLabelText = sensor.ActualDegree.ToString(),
                    KeepTempLabelText = sensor.SetDegree.ToString(),
                    TypeLabelText = (BindingContext as TemperatureTabViewModel).GetSensorType(sensor),
                    BtnModeText = (BindingContext as TemperatureTabViewModel).GetSensorMode(sensor)
                };

                // A press on any tile goes to the same view model instance, and the event
                // arguments have to tell the handlers which tile was pressed.
                view.PlusEvent += (BindingContext as TemperatureTabViewModel).DegreeIncrement;
                view.MinusEvent += (BindingContext as TemperatureTabViewModel).DegreeDecrement;
                view.ModeEvent += (BindingContext as TemperatureTabViewModel).ModeChange;
                tileCollection.Add(view);
            }

                return tileCollection;
         }


        private View CreateGrid(List<TileViewWithButtons> tiles)
        {
            // Clearing first stops row or column definitions from the XAML from being added to the
            // layout built here.
            TempGrid.ColumnDefinitions.Clear();
            TempGrid.RowDefinitions.Clear();

            TempGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Each tile gets one equal star row, so with three sensors each row takes a third of
            // the height and the tiles sit in rows 0, 1 and 2 of the single column.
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
