/*
 * Keeps the list of outputs for the exits tab. Tapping a tile switches its output between on and
 * off, recolours the tile and sets its label. Tiles are matched to outputs by comparing the tile's
 * Key with the output's Id written as text. The helper methods build a display name from the
 * output number when no name is set. The whole list can be saved through DataHelper under the
 * first output's DeviceId.
 */
using System.Collections.Generic;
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
    public class ExitsTabViewModel : CoreViewModel, ICarouselViewModel
    {
        public ContentView View => new ExitsTabView();

        public readonly string Title = TranslateCommon.GetString("Exits");

        public List<OutputState> Outputs;

        private long deviceId = 1;

        public ExitsTabViewModel()
        {
            Outputs = new List<OutputState>
            {
                new OutputState { Number = 1, IsOn = SensorIsOn.On,  Id = 0 },
                new OutputState { Number = 5,  IsOn = SensorIsOn.Off, Id = 1 },
                new OutputState { Number = 8,  IsOn = SensorIsOn.On, Id = 2 },
                new OutputState { Number = 4, Name = "Gallery", IsOn = SensorIsOn.On,
                                      OnStateName = "Working...", OffStateName = "Currently Offline", Id = 3 },
                new OutputState { Number = 2, Name = "Door", IsOn = SensorIsOn.On, Id = 4 },
                new OutputState { Number = 7, Name = "Titan", IsOn = SensorIsOn.Off, Id = 5 },
                new OutputState { Number = 3, Name = "Gallery", IsOn = SensorIsOn.On, Id = 6 }
            };
        }

        /// <summary>
        /// Precondition: the tapped tile's Key must equal some output's Id as text. For example,
        /// Key "3" finds the Gallery output.
        /// </summary>
        public void TileTap(object sender, System.EventArgs e)
        {
            var tileClicked = (TileView)sender;

            var outSt = Outputs.FirstOrDefault(obj => obj.Id.ToString() == tileClicked.Key);

            // Only On turns into Off. Off, or any other value, turns into On.
            if (outSt.IsOn == SensorIsOn.On)
            {
                outSt.IsOn = SensorIsOn.Off;

                tileClicked.BackgroundColor = Color.Red;

                // The output's own state name wins over the translated default. For example, the
                // Gallery output with Id 3 shows "Currently Offline", while the others show the
                // "IsOff" text.
                tileClicked.TileImageLabelText = outSt.OffStateName ?? TranslateCommon.GetString("IsOff");
            }
            else
            {
                outSt.IsOn = SensorIsOn.On;

                tileClicked.BackgroundColor = Color.Green;

                tileClicked.TileImageLabelText = outSt.OnStateName ?? TranslateCommon.GetString("IsOn");
            }

            raisePropertyChanged(nameof(TileTap));
        }

        /// <summary>
        /// Numbers 7 and 8 get the "Rele" label numbered 1 and 2. Every other number uses the
        /// "Exit" label with the output number itself, so Number 5 gives the Exit text followed by
        /// " №5".
        /// </summary>
        public string GetOutputType(OutputState output)
        {
            switch (output.Number)
            {
                case 7 :
                    return TranslateCommon.GetString("Rele") + " №1";

                case 8 :
                    return TranslateCommon.GetString("Rele") + " №2";

                default :
                    return TranslateCommon.GetString("Exit") + " №" + output.Number;
            }
        }

        public string GetOutputName(OutputState output)
        {
            // A null or empty name falls back to the type label. For example, the unnamed output
            // with Number 8 shows the "Rele" text with " №2".
            return string.IsNullOrEmpty(output.Name) ? GetOutputType(output) : output.Name;
        }

        public void SaveToDbOutputStateOn()
        {
            // The device id comes from the first output, so Outputs must not be empty when this
            // runs.
            DataHelper.Instance.SaveOutputStates(Outputs.FirstOrDefault().DeviceId, Outputs);
        }
    }
}
