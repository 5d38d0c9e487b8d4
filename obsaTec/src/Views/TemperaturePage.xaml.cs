/*
 * Builds a two-column grid of temperature sensor tiles each time the page appears. OnAppearing
 * passes the bound view model's Sensors list to CreateGrid. CreateGrid clears the XAML-declared
 * Grid, sizes its columns from the screen width and adds rows. It then fills the cells left to
 * right, top to bottom, and wires each tile's tap to the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using obsaTec.Views.Components;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Core.Models;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Core;

namespace obsaTec.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class TemperaturePage : BasicObsaTecPage
  {

    /// <summary>
    /// Incremented once for each row added, and the fill loop iterates over this count.
    /// </summary>
    private int rowcount = 0;

    public TemperaturePage()
    {
      InitializeComponent();

      Title = TranslateCommon.GetString("Temperature");
    }

    public Grid CreateGrid(List<SensorState> itemsToPresent)
    {
      Grid.ColumnDefinitions.Clear();
      Grid.RowDefinitions.Clear();
      Grid.Children.Clear();
      // Each column gets half the screen width less 26, so a 400-unit-wide screen gives two
      // 174-unit columns.
      double cl_width = (App.ScreenWidth / 2) - 26;
      Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)cl_width });
      Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)cl_width });
      Grid.ColumnSpacing = 0;

      // Rounds up so an odd count still gets a row: 5 sensors give 3 rows, with the last holding
      // one tile.
      for (int i = 0; i < ((itemsToPresent.Count + 1) / 2); i++)
      {
        Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        this.rowcount++;
      }

      //заполняем столбцы
      var itemCounter = 0;
      for (var j = 0; j < rowcount; ++j)
      {
        for (var i = 0; i < 2; ++i)
        {
          if (itemCounter >= itemsToPresent.Count)
            break;
          TileView item = new TileView
          {
            Key = itemsToPresent[itemCounter].Id.ToString(),
            ImageLabelVisibility = App.PlatformIsAndroid ? true : false,
            NameLabelText = itemsToPresent[itemCounter].Name,
            NameLabelVerticalOptions = App.PlatformIsAndroid ? LayoutOptions.EndAndExpand : LayoutOptions.CenterAndExpand,
            TileImageLabelText = App.PlatformIsAndroid ? (itemsToPresent[itemCounter].IsOn == SensorIsOn.On ? itemsToPresent[itemCounter].ActualDegree.ToString() + "°" : itemsToPresent[itemCounter].IsOn == SensorIsOn.Off ? TranslateCommon.GetString("NotAllowed") : TranslateCommon.GetString("CheckState")) : "",
            TypeLabelText = TranslateCommon.GetString("TermoSensor") + " № " + itemsToPresent[itemCounter].Number,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            TileImageLabelSource = itemsToPresent[itemCounter].IsOn == SensorIsOn.On ? "Oval.png" : itemsToPresent[itemCounter].IsOn == SensorIsOn.Off ? "OvalOff.png" : ""
          };
          item.Margin = new Thickness(0, 0, 0, 0);
          // The binding context must already be a TemperatureViewModule, because the cast result
          // is used directly.
          item.TapEvent += ((this.BindingContext as TemperatureViewModule).TileTapAsync);
          Grid.Children.Add(item, i, j);

          itemCounter++;
        }
      }

      return Grid;
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();

      CreateGrid((this.BindingContext as TemperatureViewModule).Sensors);
    }
  }
}
