/*
 * Shows the view model's Sensors outputs as a two-column grid of tappable tiles, rebuilt each time
 * the page appears. CreateTilesForItems turns each OutputState into a TileView, with a type label
 * taken from its Number and, on Android, a state label and icon taken from IsOn, and it hooks the
 * view model's TileTapAsync to each tile's tap. CreateGrid then clears ExitGrid and fills it row
 * by row, two tiles per row.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Core;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.ViewModels;
using obsaTec.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace obsaTec.Views
{
    public partial class CommandAreasPage : BasicObsaTecPage
    {
        /// <summary>
        /// Incremented by CreateGrid and not reset, so it keeps growing across calls.
        /// </summary>
        int rowcount = 0;

        ObservableCollection<TileView> listOfTiles = new ObservableCollection<TileView>();
        public CommandAreasPage()
        {
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Requires the BindingContext to be a CommandAreasViewModel by the time the page
            // appears.
            listOfTiles = CreateTilesForItems((BindingContext as CommandAreasViewModel).Sensors);

            CreateGrid(listOfTiles);
        }

        ObservableCollection<TileView> CreateTilesForItems(ObservableCollection<OutputState> exitsList)
        {
            // A null list is treated as empty and yields no tiles.
            if (exitsList == null)
                exitsList = new ObservableCollection<OutputState>();

            ObservableCollection<TileView> tilesList = new ObservableCollection<TileView>();

            foreach (var item in exitsList)
            {
                TileView tile = new TileView()
                {
                    Key = item.Id.ToString(),
                    NameLabelText = item.Name,
                    ImageLabelVisibility = App.PlatformIsAndroid,
                    NameLabelVerticalOptions = App.PlatformIsAndroid ? LayoutOptions.EndAndExpand : LayoutOptions.CenterAndExpand
                };

                // Numbers 1 to 6 get the translated Exit text plus the number, so Number 3 gives
                // Exit followed by " №3"; 7 and 8 get the Rele text with №1 and №2, and any other
                // number leaves the type label unset.
                if (new int[] { 1, 2, 3, 4, 5, 6 }.Contains(item.Number))
                {
                    tile.TypeLabelText = TranslateCommon.GetString("Exit") + string.Format(" №{0}", item.Number);
                }
                if (item.Number == 7)
                {
                    tile.TypeLabelText = TranslateCommon.GetString("Rele") + " №1";
                }
                if (item.Number == 8)
                {
                    tile.TypeLabelText = TranslateCommon.GetString("Rele") + " №2";
                }

                // State text and icon are set only on Android, where the image label is the only
                // one made visible.
                if (App.PlatformIsAndroid)
                {
                    switch (item.IsOn)
                    {
                        case SensorIsOn.On:
                            tile.TileImageLabelText = item.OnStateName;
                            tile.TileImageLabelSource = "Oval.png";
                            break;
                        case SensorIsOn.Off:
                            tile.TileImageLabelText = item.OffStateName;
                            tile.TileImageLabelSource = "OvalOff.png";
                            break;
                        case SensorIsOn.Alarm:
                            tile.TileImageLabelText = TranslateCommon.GetString("Alarm");
                            tile.TileImageLabelSource = "AlertState.png";
                            break;
                        // An unknown state shows the CheckState text with no icon, unless the
                        // runtime platform is not Android and the app uses only SMS, in which case
                        // the text is empty.
                        default:
                            tile.TileImageLabelText = Device.RuntimePlatform == Device.Android || !App.Instance.UseOnlySMS
                                 ? TranslateCommon.GetString("CheckState")
                                 : "";
                            tile.TileImageLabelSource = "";
                            break;
                    }
                }

                tile.Margin = new Thickness(0, 0, 0, 0);

                // New tiles are made on each appearance, so the handler is attached only to the
                // fresh set.
                tile.TapEvent += (BindingContext as CommandAreasViewModel).TileTapAsync;

                tilesList.Add(tile);
            }
            return tilesList;
        }

        View CreateGrid(ObservableCollection<TileView> exitsTileList)
        {
            // Clearing columns, rows and children first keeps repeated appearances from adding a
            // second set of tiles to the grid.
            ExitGrid.ColumnDefinitions.Clear();
            ExitGrid.RowDefinitions.Clear();
            ExitGrid.Children.Clear();

            ExitGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            ExitGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            ExitGrid.ColumnSpacing = 0;
            // (Count + 1) / 2 rounds up, so 5 tiles give 3 Auto-height rows.
            for (int i = 0; i < (exitsTileList.Count + 1) / 2; i++)
            {
                ExitGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                rowcount++;
            }

            int l = 0;

            for (int k = 0; k < rowcount; k++)
            {
                for (int j = 0; j < 2; j++)
                {
                    // Stops once every tile is placed, so with 5 tiles the fifth goes in row 2,
                    // column 0 and the cell beside it stays empty.
                    if (l >= exitsTileList.Count)
                        break;

                    ExitGrid.Children.Add(exitsTileList[l], j, k);
                    l++;
                }
            }

            return ExitGrid;
        }
    }
}
