/*
 * Builds a two-column status table on a Xamarin.Forms page from a DeviceStateViewModel, with a
 * name on the left and a value with an optional status icon on the right. CreateGrid empties
 * DeviceStateGrid and refills it in a fixed row order: armed state, inputs, outputs, sensors,
 * power, then network signal. Every row gets frame and divider elements from AddBorders. On
 * Android the grid is built when the page appears and rebuilt whenever the view model raises a
 * "State" change. The subscription is removed again when the page disappears. On other platforms
 * the page only hides two bottom elements and hands appearance to the view model.
 */
using System;
using obsaTec.Styles;
using obsaTec.ViewModels;
using obsaTec.Views.Components;
using Xamarin.Forms;
using Core.Views;
using System.Collections.Generic;
using obsaTec.Models;
using obsaTec.Models.Enums;
namespace obsaTec.Views
{
    public partial class DeviceStatePage : BasicObsaTecPage
    {
        /// <summary>
        /// Shared scratch values for the current row's status text and icon file. Every section
        /// assigns both before reading them, so a value left over from an earlier row never reaches
        /// a later one.
        /// </summary>
        string text;
        string source;
        /// <summary>
        /// Icon size and text-to-icon gap for status cells, passed to each ExtendedImageLabel that
        /// CreateGrid builds; AddIsArmed uses its own literals instead.
        /// </summary>
        const int width = 13;
        const int height = 13;
        const int spacing = 3;
        /// <summary>
        /// Stamps LastRequestTimeLabel with the current local time, formatted for the current
        /// culture, once at construction; nothing else in this file updates it.
        /// </summary>
        public DeviceStatePage()
        {
            InitializeComponent();
            LastRequestTimeLabel.Text = DateTime.Now.ToString();
        }

        /// <summary>
        /// Event handler hooked to the view model only on Android (see OnAppearing); it rebuilds
        /// the whole grid from the view model's current values.
        /// </summary>
        private void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a "State" notification triggers a rebuild, and the rebuild reads all seven
            // values at that moment, so changes to the other properties show up only at the next
            // "State" change.
            if(e.PropertyName == "State")
            CreateGrid((BindingContext as DeviceStateViewModel).InputStates
                       ,(BindingContext as DeviceStateViewModel).OutputStates
                       ,(BindingContext as DeviceStateViewModel).SensorStates
                       ,(BindingContext as DeviceStateViewModel).PowerType
                       ,(BindingContext as DeviceStateViewModel).PowerName
                       ,(BindingContext as DeviceStateViewModel).IsArmed
                       ,(BindingContext as DeviceStateViewModel).NetworkSignal);
        }

        /// <summary>
        /// Rebuilds DeviceStateGrid in place and returns that same grid; callers here ignore the
        /// return value. rowCount tracks the next free row index and moves forward once per row
        /// added.
        /// </summary>
        View CreateGrid(List<InputState> inputStates, List<OutputState> outputStates, List<SensorState> sensorStates, string powerType, string powerName, bool isArmed, string networkSignal)
        {
            // Null lists become empty lists, so a section with no data adds no rows instead of
            // throwing in its foreach.
            if (inputStates == null)
                inputStates = new List<InputState>();
            if (outputStates == null)
                outputStates = new List<OutputState>();
            if (sensorStates == null)
                sensorStates = new List<SensorState>();

            DeviceStateGrid.RowSpacing = 0;
            DeviceStateGrid.ColumnSpacing = 0;

            int rowCount = 0;

            // Removes all children and both sets of definitions first, so repeated rebuilds
            // replace the table instead of stacking new cells over old ones.
            DeviceStateGrid.Children.Clear();
            DeviceStateGrid.ColumnDefinitions.Clear();
            DeviceStateGrid.RowDefinitions.Clear();
            // Star widths 3 and 2 split the available width 60/40 between the name column and the
            // value column.
            DeviceStateGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(3, GridUnitType.Star)
            });
            DeviceStateGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(2, GridUnitType.Star)
            });


            // The armed row always takes row 0; AddIsArmed returns 1, so the first input lands on
            // row 1.
            rowCount = AddIsArmed(isArmed, rowCount);

            //входы
            foreach (var item in inputStates)
            {
                // Each item gets its own star-height row, so all rows added this way share the
                // grid height equally.
                DeviceStateGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });
                // The borders go in before any label, with a second AddBorders call after the
                // value cell further down.
                AddBorders(rowCount);

                for (int j = 0; j < 2; j++)
                {
                    if (j == 0)
                    {
                        // Falls back to the view model's GetInputName when the input has no name
                        // of its own.
                        if (String.IsNullOrEmpty(item.Name))
                        {
                            DeviceStateGrid.Children.Add(new ExtendedLabel
                            {
                                Text = (BindingContext as DeviceStateViewModel).GetInputName(item),
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Style = Styles.Styles.StatusCellNameLabelStyle,
                                Margin = new Thickness(10, 0, 0, 0)
                            }, j, rowCount);
                        }
                        else
                        {
                            DeviceStateGrid.Children.Add(new ExtendedLabel
                            {
                                Text = item.Name,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Style = Styles.Styles.StatusCellNameLabelStyle,
                                Margin = new Thickness(10, 0, 0, 0)
                            }, j, rowCount);
                        }
                    }
                    else
                    {
                        // Maps the input state to a status text and an icon file. On shows
                        // NormStateName with Oval.png, Alarm shows AlarmStateName with
                        // AlertState.png, and Off shows the translated "IsOff" with OvalOff.png.
                        switch (item.IsOn)
                        {
                            case SensorIsOn.Off:
                                text = Core.TranslateCommon.GetString("IsOff");
                                source = "OvalOff.png";
                                break;
                            case SensorIsOn.Alarm:
                                text = item.AlarmStateName;
                                source = "AlertState.png";
                                break;
                            case SensorIsOn.On:
                                text = item.NormStateName;
                                source = "Oval.png";
                                break;
                            // Any other state shows the translated "CheckState" text with an empty
                            // icon, which sends the row to the plain-label branch below.
                            default:
                                text = Core.TranslateCommon.GetString("CheckState");
                                source = "";
                                break;
                        }

                        // A non-empty icon gives an ExtendedImageLabel with the icon on the right.
                        // Inside this branch the spacing expression always yields spacing, which
                        // is 3.
                        if (!String.IsNullOrEmpty(source))
                        {
                            DeviceStateGrid.Children.Add(new ExtendedImageLabel
                            {
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HasImageOnRight = true,
                                ImageLabelRightImageWidth = width,
                                ImageLabelRightImageHeight = height,
                                ImageLabelRightSource = source,
                                ImageLabelText = text,
                                ImageLabelSpacing = String.IsNullOrEmpty(source) ? 0 : spacing,
                                Style = Styles.Styles.StatusImageLabelStyle,
                                Margin = new Thickness(0, 0, 10, 0)
                            }, j, rowCount);

                        }
                        else
                        {
                            // Without an icon the value is a plain 14-point label in
                            // RegularLabelStyle, aligned to the right edge.
                            DeviceStateGrid.Children.Add(new ExtendedLabel
                            {
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Text = text,
                                Style = Styles.Styles.RegularLabelStyle,
                                FontSize = 14,
                                Margin = new Thickness(0, 0, 10, 0)
                            }, j, rowCount);
                        }
                        AddBorders(rowCount);
                    }
                }
                rowCount++;
            }

            //выходы
            foreach (var item in outputStates)
            {
                // Output rows follow the same layout as inputs but call AddBorders at the start of
                // both column passes.
                DeviceStateGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });

                for (int j = 0; j < 2; j++)
                {
                    AddBorders(rowCount);
                    if (j == 0)
                    {
                        if (String.IsNullOrEmpty(item.Name))
                        {
                            // Unnamed outputs take their label from the view model's
                            // GetOutputName.
                            DeviceStateGrid.Children.Add(new ExtendedLabel
                            {
                                Text = (BindingContext as DeviceStateViewModel).GetOutputName(item),
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Style = Styles.Styles.StatusCellNameLabelStyle,
                                Margin = new Thickness(10, 0, 0, 0)
                            }, j, rowCount);
                        }
                        else
                        {
                            DeviceStateGrid.Children.Add(new ExtendedLabel
                            {
                                Text = item.Name,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Style = Styles.Styles.StatusCellNameLabelStyle,
                                Margin = new Thickness(10, 0, 0, 0)
                            }, j, rowCount);
                        }

                    }
                    else
                    {
                        // Unlike inputs, outputs show translated keys ("IsOn", "IsOff", "Alarm",
                        // "CheckState") rather than per-item state names. Only an unrecognised
                        // state leaves the icon empty and falls through to a plain label.
                        source = item.IsOn == SensorIsOn.On ? "Oval.png" :
                            item.IsOn == SensorIsOn.Off ? "OvalOff.png" :
                            item.IsOn == SensorIsOn.Alarm ? "AlertState" :
                            "";
                        text = Core.TranslateCommon.GetString(item.IsOn == SensorIsOn.On ? "IsOn" :
                                                              item.IsOn == SensorIsOn.Off ? "IsOff" :
                                                              item.IsOn == SensorIsOn.Alarm ? "Alarm" :
                                                              "CheckState");
                        // Takes the same icon/no-icon split as the input rows.
                        if (!String.IsNullOrEmpty(source))
                        {
                            DeviceStateGrid.Children.Add(new ExtendedImageLabel
                            {
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HasImageOnRight = !String.IsNullOrEmpty(source),
                                ImageLabelRightImageWidth = width,
                                ImageLabelRightImageHeight = height,
                                ImageLabelSpacing = String.IsNullOrEmpty(source) ? 0 : spacing,
                                ImageLabelText = text,
                                ImageLabelRightSource = source,
                                Style = Styles.Styles.StatusImageLabelStyle,
                                Margin = new Thickness(0, 0, 10, 0)
                            }, j, rowCount);

                        }
                        else
                        {
                            DeviceStateGrid.Children.Add(new ExtendedLabel
                            {
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Text = text,
                                Style = Styles.Styles.RegularLabelStyle,
                                FontSize = 14,
                                Margin = new Thickness(0, 0, 10, 0)
                            }, j, rowCount);
                        }
                    }
                }
                rowCount++;
            }

            //сенсоры
            foreach (var item in sensorStates)
            {
                // Sensor rows use a 15-point name label and a 14-point value text. In the value
                // column AddBorders runs once more after the per-column call.
                DeviceStateGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });

                for (int j = 0; j < 2; j++)
                {
                    AddBorders(rowCount);
                    if (j == 0)
                    {
                        if (String.IsNullOrEmpty(item.Name))
                        {
                            // An unnamed sensor is labelled with the translated "TermoSensor" plus
                            // its number; for Number 2 this gives the translated text followed by
                            // " №2".
                            DeviceStateGrid.Children.Add(new ExtendedLabel
                            {
                                Text = Core.TranslateCommon.GetString("TermoSensor") + String.Format(" №{0}", item.Number),
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Style = Styles.Styles.StatusCellNameLabelStyle,
                                FontSize = 15,
                                Margin = new Thickness(10, 0, 0, 0)
                            }, j, rowCount);
                        }
                        else
                        {
                            DeviceStateGrid.Children.Add(new ExtendedLabel
                            {
                                Text = item.Name,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Style = Styles.Styles.StatusCellNameLabelStyle,
                                FontSize = 15,
                                Margin = new Thickness(10, 0, 0, 0)
                            }, j, rowCount);
                        }
                    }
                    else
                    {
                        AddBorders(rowCount);

                        // IsCorrupted takes priority over IsOn: a corrupted sensor shows the
                        // translated "Corrupted" with AlertState.png whatever its on/off state is.
                        if (item.IsCorrupted)
                        {
                            text = Core.TranslateCommon.GetString("Corrupted");
                            source = "AlertState.png";
                        }
                        else
                        {
                            // An active sensor shows its reading with a degree sign, so an
                            // ActualDegree of 23 displays "23°". Off shows the translated "IsOff",
                            // and any other state, including Alarm, shows "CheckState".
                            text = item.IsOn == SensorIsOn.On ? item.ActualDegree.ToString() + "°" :
                                                               item.IsOn == SensorIsOn.Off ? Core.TranslateCommon.GetString("IsOff") :
                                                               Core.TranslateCommon.GetString("CheckState");
                            // Only On and Off get an icon. Alarm and unknown sensor states get an
                            // empty source and therefore a plain label.
                            source = item.IsOn == SensorIsOn.On ? "Oval.png" :
                                item.IsOn == SensorIsOn.Off ? "OvalOff.png" :
                                "";
                        }

                        // Sensor values set ImageLabelTextSize to 14 so the icon-label text
                        // matches the 14-point plain labels.
                        if (!String.IsNullOrEmpty(source))
                        {
                            DeviceStateGrid.Children.Add(new ExtendedImageLabel
                            {
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HasImageOnRight = !String.IsNullOrEmpty(source),
                                ImageLabelRightImageWidth = width,
                                ImageLabelRightImageHeight = height,
                                ImageLabelSpacing = String.IsNullOrEmpty(source) ? 0 : spacing,
                                ImageLabelText = text,
                                ImageLabelRightSource = source,
                                Style = Styles.Styles.StatusImageLabelStyle,
                                ImageLabelTextSize = 14,
                                Margin = new Thickness(0, 0, 10, 0)
                            }, j, rowCount);

                        }
                        else
                        {
                            DeviceStateGrid.Children.Add(new ExtendedLabel
                            {
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Text = text,
                                Style = Styles.Styles.RegularLabelStyle,
                                FontSize = 14,
                                Margin = new Thickness(0, 0, 10, 0)
                            }, j, rowCount);
                        }
                    }
                }
                rowCount++;
            }

            // powerType is compared with translated strings, so it has to arrive already
            // localised. The translated "Online" or "AKB" gives "Oval", "CheckState" gives no
            // icon, and any other text gives "OvalOff".
            source = powerType == Core.TranslateCommon.GetString("Online") ? "Oval" :
                                                            powerType == Core.TranslateCommon.GetString("AKB") ? "Oval" :
                                                            powerType == Core.TranslateCommon.GetString("CheckState") ? "" :
                                                            "OvalOff";

            //АКБ
            DeviceStateGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            // The power row shows powerName on the left and powerType itself as the value text on
            // the right.
            for (int j = 0; j < 2; j++)
            {
                AddBorders(rowCount);
                if (j == 0)
                {
                    DeviceStateGrid.Children.Add(new ExtendedLabel
                    {
                        Text = powerName,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Style = Styles.Styles.StatusCellNameLabelStyle,
                        Margin = new Thickness(10, 0, 0, 0)
                    }, j, rowCount);

                }
                else
                {
                    // An empty source, which comes only from the "CheckState" text, gives a plain
                    // label instead of an icon label.
                    if (!String.IsNullOrEmpty(source))
                    {
                        DeviceStateGrid.Children.Add(new ExtendedImageLabel
                        {
                            ImageLabelText = powerType,
                            HasImageOnRight = !String.IsNullOrEmpty(source),
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            ImageLabelRightSource = source,
                            ImageLabelSpacing = String.IsNullOrEmpty(source) ? 0 : spacing,
                            ImageLabelRightImageWidth = width,
                            ImageLabelRightImageHeight = height,
                            Style = Styles.Styles.StatusImageLabelStyle,
                            Margin = new Thickness(0, 0, 10, 0)
                        }, j, rowCount);
                    }
                    else
                    {
                        DeviceStateGrid.Children.Add(new ExtendedLabel
                        {
                            HorizontalOptions = LayoutOptions.End,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            Text = powerType,
                            Style = Styles.Styles.RegularLabelStyle,
                            FontSize = 14,
                            Margin = new Thickness(0, 0, 10, 0)
                        }, j, rowCount);
                    }
                }
            }

            // After this increment rowCount points at the network-signal row, which is the last
            // row the lowerBox line below is anchored to.
            rowCount++;

            // networkSignal must be an integer string, or int.Parse throws. Above 60 gives "Oval",
            // 22 to 60 gives "OvalOff", exactly "0" gives no icon, and anything else (1 to 21,
            // negatives, or "00") gives "AlertState". For example, "75" shows a green-style Oval
            // and "10" shows AlertState.
            source = int.Parse(networkSignal) > 60 ? "Oval" :
                                      int.Parse(networkSignal) <= 60 && int.Parse(networkSignal) > 21 ? "OvalOff" :
                                      networkSignal == "0" ? "" :
                                      "AlertState";

            // The literal "0" is shown as the translated "CheckState". Any other value is shown as
            // a percentage, so "40" displays "40%".
            text = networkSignal == "0" ? Core.TranslateCommon.GetString("CheckState") : networkSignal + "%";
            //Уровень сети
            for (int j = 0; j < 2; j++)
            {
                AddBorders(rowCount);
                if (j == 0)
                {
                    DeviceStateGrid.Children.Add(new ExtendedLabel
                    {
                        Text = Core.TranslateCommon.GetString("NetworkSignal"),
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Style = Styles.Styles.StatusCellNameLabelStyle,
                        Margin = new Thickness(10, 0, 0, 0)
                    }, j, rowCount);

                }
                else
                {
                    // The icon/no-icon split here depends only on whether networkSignal was
                    // exactly "0".
                    if (!String.IsNullOrEmpty(source))
                    {
                        DeviceStateGrid.Children.Add(new ExtendedImageLabel
                        {
                            ImageLabelText = text,
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            HasImageOnRight = !String.IsNullOrEmpty(source),
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            ImageLabelRightImageWidth = width,
                            ImageLabelRightImageHeight = height,
                            ImageLabelRightSource = source,
                            ImageLabelSpacing = String.IsNullOrEmpty(source) ? 0 : spacing,
                            Style = Styles.Styles.StatusImageLabelStyle,
                            Margin = new Thickness(0, 0, 10, 0)
                        }, j, rowCount);
                    }
                    else
                    {
                        DeviceStateGrid.Children.Add(new ExtendedLabel
                        {
                            HorizontalOptions = LayoutOptions.End,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            Text = text,
                            Style = Styles.Styles.RegularLabelStyle,
                            FontSize = 14,
                            Margin = new Thickness(0, 0, 10, 0)
                        }, j, rowCount);
                    }
                }
            }
            // This local lowerBox hides the page member of the same name inside this method. It
            // draws a 1.5-high black line at the bottom of the last row across both columns.
            var lowerBox = new BoxView
            {
                HeightRequest = 1.5,
                BackgroundColor = Color.Black,
                VerticalOptions = LayoutOptions.End
            };
            DeviceStateGrid.Children.Add(lowerBox, 0, rowCount);
            Grid.SetColumnSpan(lowerBox, 2);

            // Returns the grid it changed; the visible result comes from mutating DeviceStateGrid,
            // not from this value.
            return DeviceStateGrid;
            
        }

        /// <summary>
        /// Adds the armed-state row at rowCount and returns the next free row index, so a call with
        /// 0 returns 1. Its texts are fixed Russian strings rather than translation keys.
        /// </summary>
        int AddIsArmed(bool isArmed, int rowCount)
        {
            var label = new ExtendedLabel
            {
                Text = "Охрана",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = Styles.Styles.StatusCellNameLabelStyle,
                Margin = new Thickness(10, 0, 0, 0)
            };

            // Uses literal 13×13 icon sizes, spacing 5 and text size 13 instead of the class
            // constants. The icon is Oval.png when armed and OvalOff.png otherwise.
            var imageLabel = new ExtendedImageLabel
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HasImageOnRight = true,
                ImageLabelRightImageWidth = 13,
                ImageLabelRightImageHeight = 13,
                ImageLabelSpacing = 5,
                ImageLabelTextSize=13,
                ImageLabelRightSource = isArmed ? "Oval.png" : "OvalOff.png",
                ImageLabelText = isArmed ? "Защищен" : "Отключена",
                Style = Styles.Styles.StatusImageLabelStyle,
                Margin = new Thickness(0, 0, 10, 0)
            };

            // Adds a star-height row so the armed row is sized like every other data row.
            DeviceStateGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            });

            // Both labels are created before the loop, and each is placed once, in column 0 and
            // column 1 of the same row.
            for (int j = 0; j < 2; j++)
            {
                AddBorders(rowCount);
                if (j == 0)
                {
                    DeviceStateGrid.Children.Add(label, j, rowCount);
                }
                else
                {
                    DeviceStateGrid.Children.Add(imageLabel, j, rowCount);
                }
            }
            rowCount++;
            return rowCount;
        }

        /// <summary>
        /// BindingContext must already be a DeviceStateViewModel, since every access goes through
        /// an "as" cast and is then dereferenced.
        /// </summary>
        protected override void OnAppearing()
        {
            // On Android the grid is built first and the handler attached afterwards, so the first
            // drawing does not wait for a "State" notification.
            if (App.PlatformIsAndroid)
            {
                CreateGrid((BindingContext as DeviceStateViewModel).InputStates
                           , (BindingContext as DeviceStateViewModel).OutputStates
                           , (BindingContext as DeviceStateViewModel).SensorStates
                           , (BindingContext as DeviceStateViewModel).PowerType
                           , (BindingContext as DeviceStateViewModel).PowerName
                           , (BindingContext as DeviceStateViewModel).IsArmed
                           , (BindingContext as DeviceStateViewModel).NetworkSignal);
                (BindingContext as DeviceStateViewModel).PropertyChanged += PropertyChanged;
            }
            else
            {
                // Non-Android platforms never call CreateGrid here. They make the page's lowerBox
                // and lowerContainer transparent and let the view model's OnAppearing take over.
                lowerBox.BackgroundColor = Color.Transparent;
                lowerContainer.BackgroundColor = Color.Transparent;
                (BindingContext as DeviceStateViewModel).OnAppearing();
            }
        }

        /// <summary>
        /// Keeps the Android subscription balanced. Without the removal, each return to the page
        /// would add one more handler, and one "State" change would rebuild the grid several times.
        /// </summary>
        protected override void OnDisappearing()
        {
            if (App.PlatformIsAndroid)
            {
                (BindingContext as DeviceStateViewModel).PropertyChanged -= PropertyChanged;
            }
            base.OnDisappearing();
        }

        /// <summary>
        /// Adds two children to the given row. The first is a frame across both columns with a
        /// black outline, and the second is a 1.5-wide black bar at the right edge of column 0 that
        /// separates the name and value columns.
        /// </summary>
        void AddBorders(int rowCount)
        {
            // Corner radius 0 with a transparent background leaves only the square outline, so the
            // cell labels stay visible through it.
            var box = new ExtendedFrame
            {
                BorderColor = Color.Black,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                IsListElement = true,
            };
            DeviceStateGrid.Children.Add(box, 0, rowCount);
            Grid.SetColumnSpan(box, 2);
            
            // HorizontalOptions End pins the bar to the column boundary instead of stretching it
            // across the name column.
            var line = new BoxView
            {
                WidthRequest = 1.5,
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.End,

            };
            DeviceStateGrid.Children.Add(line, 0, rowCount);
        }
    }
}
