/*
 * Keeps the guard tab's inputs. Inputs can be armed or disarmed one tile at a time or all
 * together. Two flags drive the arm and disarm buttons, and the bulk methods set them so that one
 * is shown and the other hidden. Arming sets an input to On, turns the tile yellow and shows the
 * input's NormStateName. Disarming sets it to Off, turns the tile green and shows the translated
 * "NoGuard" text. The bulk methods find an input by its Number, while TileTap finds it by its Id;
 * the constructor gives each input equal Id and Number, so both lookups reach the same input.
 */
using System.Collections.ObjectModel;
using System.Linq;

using Core;

using obsaTec.CustomLayouts;
using obsaTec.Database;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Views;
using obsaTec.Views.Components;

using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class GuardTabViewModel : CoreViewModel, ICarouselViewModel
    {
        private bool isArmButtonVisible;
        private bool isDisarmButtonVisible;

        public ObservableCollection<TileView> ListOfTiles;
        
        public InputState[] Inputs;

        public void SetAllArmed(ObservableCollection<TileView> tiles)
        {
            IsArmButtonVisible = false;
            // The flag is taken from the one just set, so the two buttons always end in opposite
            // states.
            IsDisarmButtonVisible = !IsArmButtonVisible;

            foreach (var item in tiles)
            {
                // Tiles already coloured red are skipped, so their input state and label stay as
                // they were.
                if (item.BackgroundColor != Color.Red)
                {
                    item.BackgroundColor = Color.Yellow;

                    // This lookup is by Number, not by Id. Each tile's Key must match some input's
                    // Number as text.
                    var inpState = Inputs.FirstOrDefault(obj => obj.Number.ToString() == item.Key);
                    inpState.IsOn = SensorIsOn.On;
                    item.TileImageLabelText = inpState.NormStateName;
                }
            }
        }

        public void SetAllDisarmed(ObservableCollection<TileView> tiles)
        {
            // This mirrors SetAllArmed: the disarm button is hidden and the arm button is shown.
            IsDisarmButtonVisible = false;
            IsArmButtonVisible = !IsDisarmButtonVisible;

            foreach (var item in tiles)
            {
                // As in arming, red tiles are left alone.
                if (item.BackgroundColor != Color.Red)
                {
                    item.BackgroundColor = Color.Green;
                    var inpState = Inputs.FirstOrDefault(obj => obj.Number.ToString() == item.Key);
                    inpState.IsOn = SensorIsOn.Off;
                    item.TileImageLabelText = TranslateCommon.GetString("NoGuard");
                }
            }
        }

        /// <summary>
        /// Raises a change notification on every set, so the bound button visibility follows the
        /// value.
        /// </summary>
        public bool IsArmButtonVisible
        {
            get
            {
                return isArmButtonVisible;
            }

            set
            {
                isArmButtonVisible = value;
                raisePropertyChanged(nameof(IsArmButtonVisible));
            }
        }

        public bool IsDisarmButtonVisible
        {
            get
            {
                return isDisarmButtonVisible;
            }

            set
            {
                isDisarmButtonVisible = value;
                raisePropertyChanged(nameof(IsDisarmButtonVisible));
            }
        }
        public ContentView View => new GuardTabView();

        public readonly string Title = TranslateCommon.GetString("Guard");

        public GuardTabViewModel()
        {
            Inputs = new[]
            {
                new InputState { Name = "Windows", Id = 0, Number = 0, IsOn = SensorIsOn.Alarm,
                                         NormStateName = "Вкл", AlarmStateName = "Аларм", InputType = true },
                new InputState { Name = "Enter", Id = 1, Number = 1, IsOn = SensorIsOn.Alarm,
                                         NormStateName = "Вкл", AlarmStateName = "Аларм", InputType = true },
                new InputState { Name = "Room", Id = 2, Number = 2,  IsOn = SensorIsOn.On,
                                         NormStateName = "Вкл", AlarmStateName = "Аларм", InputType = false },
                new InputState { Name = "Door", Id = 3, Number = 3, IsOn = SensorIsOn.Alarm,
                                         NormStateName = "Вкл", AlarmStateName = "Аларминг", InputType = true},
                new InputState { Name = "Garage", Id = 4, Number = 4, IsOn = SensorIsOn.On,
                                         NormStateName = "Вкл", AlarmStateName = "Аларм", InputType = false},
                new InputState { Name = "Roof", Id = 5, Number = 5, IsOn = SensorIsOn.On,
                                         NormStateName = "Включено", AlarmStateName = "Аларм", InputType = true},
                new InputState { Name = "Kitchen", Number = 6, Id = 6, IsOn = SensorIsOn.On,
                                         NormStateName = "Включено", AlarmStateName = "Аларм", InputType = true},
                new InputState { Name = "Graveyard", Number = 7, Id = 7, IsOn = SensorIsOn.On,
                                         NormStateName = "Включено", AlarmStateName = "Аларм", InputType = true},
                new InputState { Name = "Vhod", Number = 8, Id = 8, IsOn = SensorIsOn.Off, 
                                         NormStateName = "Вкл", AlarmStateName = "Аларм", InputType = false}
            };
            
            // Initial state: only the arm button is visible.
            IsArmButtonVisible = true;
            isDisarmButtonVisible = false;
        }

        /// <summary>
        /// Only inputs that are Off or On are switched. An input in Alarm, such as Windows with Id
        /// 0, matches neither branch, so a tap changes nothing.
        /// </summary>
        public void TileTap(object sender, System.EventArgs e)
        {
            var tileClicked = (TileView) sender;
            
            var inState = Inputs.FirstOrDefault(obj => obj.Id.ToString() == tileClicked.Key);

            if (inState.IsOn == SensorIsOn.Off)
            {
                inState.IsOn = SensorIsOn.On;

                tileClicked.TileImageLabelText = inState.NormStateName;

                tileClicked.BackgroundColor = Color.Yellow;
            }
            else if (inState.IsOn == SensorIsOn.On)
            {
                inState.IsOn = SensorIsOn.Off;

                tileClicked.TileImageLabelText = TranslateCommon.GetString("NoGuard");

                tileClicked.BackgroundColor = Color.Green;
            }
        }

        public string GetInputType(InputState input)
        {
            // Number 0 gets the "UnwiredInput" label. Any other number gets "WiredInput" with the
            // number, so Number 3 gives the WiredInput text followed by " №3".
            if (input.Number == 0)
            {
                return TranslateCommon.GetString("UnwiredInput");
            }
            return TranslateCommon.GetString("WiredInput") + " №" + input.Number.ToString();
        }

        public string GetInputName(InputState input)
        {
            // Only an exactly empty Name falls back to the type label; a null Name is returned as
            // it is.
            return input.Name == "" ? GetInputType(input) : input.Name;
        }
    }
}
