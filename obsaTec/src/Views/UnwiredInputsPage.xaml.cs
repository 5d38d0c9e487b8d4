/*
 * Lays out one tile per input state in a two-column grid when the page appears. Each build clears
 * the grid, adds enough rows for the items, fills cells row by row and routes every tile's tap to
 * the bound view model's TileTap handler.
 */
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Views.Components;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnwiredInputsPage : BasicObsaTecPage
    {
        /// <summary>
        /// Rows added by the current build; reset at the start of each build.
        /// </summary>
        private int rowcount;

        public UnwiredInputsPage()
        {
            InitializeComponent();
        }

        public Grid CreateGrid(List<InputState> itemsToPresent)
        {
            // Clearing first keeps repeated builds from stacking onto earlier rows and tiles.
            MyGrid.ColumnDefinitions.Clear();
            MyGrid.RowDefinitions.Clear();
            MyGrid.Children.Clear();
            rowcount = 0;

            MyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            MyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // (Count + 1) / 2 rounds up: 5 items give 3 rows, 4 give 2, and 0 give none.
            for (int i = 0; i < (itemsToPresent.Count + 1) / 2; i++)
            {
                MyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                rowcount++;
            }

            // k walks the items in order, left cell then right cell of each row.
            int k = 0;
            for (int j = 0; j < rowcount; j++)
            {
                for (int i = 0; i < 2; i++)
                {
                    // With an odd count, the last row's right cell stays empty.
                    if (k >= itemsToPresent.Count)
                    {
                        break;
                    }
                    
                    string buttonText = "";
                    // On shows NormStateName, Alarm shows AlarmStateName, and any other state
                    // shows the translated "IsOff" text.
                    buttonText = itemsToPresent[k].IsOn == SensorIsOn.On ? itemsToPresent[k].NormStateName : itemsToPresent[k].IsOn == SensorIsOn.Alarm ? itemsToPresent[k].AlarmStateName : Core.TranslateCommon.GetString("IsOff");

                    var sensorType = Core.TranslateCommon.GetString("UnwiredInput") + " № " + itemsToPresent[k].Number;

                    var tileView = new TileView
                    {
                        Key = itemsToPresent[k].Number.ToString(),
                        NameLabelText = itemsToPresent[k].Name,
                        TileImageLabelText = buttonText,
                        TypeLabelText = sensorType,
                    };
                    // The handler is taken from the BindingContext at build time.
                    tileView.TapEvent += (BindingContext as ViewModels.UnwiredInputsViewModel).TileTap;
                    MyGrid.Children.Add(tileView, i, j);
                    k++;
                }
            }
            return MyGrid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rebuilds the grid from the view model's Sensors on every appearance.
            CreateGrid((BindingContext as ViewModels.UnwiredInputsViewModel).Sensors);
        }
    }
}
