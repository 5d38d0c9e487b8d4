/*
 * Keeps five temperature sensors for the temperature tab and handles their tile buttons. Two
 * buttons move the set temperature up or down by 0.5 degrees, and another cycles through four
 * modes. Each handler finds its sensor by comparing the tile's Key with the sensor's Id as text,
 * using First, which throws if nothing matches. Helper methods build the name, type and mode
 * labels shown on the tiles.
 */
using System.Collections.Generic;
using System.Linq;

using Core;

using obsaTec.CustomLayouts;
using obsaTec.Database;
using obsaTec.Database.Models.Models9;
using obsaTec.Views;
using obsaTec.Views.Components;

using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class TemperatureTabViewModel : CoreViewModel, ICarouselViewModel
    {
        public ContentView View => new TemperatureTabView();

        public List<TemperatureSensors9> Sensors;

        private int deviceId = 1;

        public readonly string Title = TranslateCommon.GetString("Temperature");

        public TemperatureTabViewModel()
        {
            LoadMockModel();
        }

        private void LoadMockModel()
        {
            Sensors =  new List<TemperatureSensors9>
            {
                new TemperatureSensors9{  Number = 1,  Id = 0, Name = "WC", ActualDegree = 26,
                                SetDegree = 30, AllVariantMode = 0, IsOn = 0 },
                new TemperatureSensors9 { Number = 5,  Id = 1, Name = "Garage", ActualDegree = 25,
                                SetDegree = 29, AllVariantMode = 1, IsOn = 0 },
                new TemperatureSensors9 { Number = 4,  Id = 2, Name = "1st Floor", ActualDegree = 26,
                                SetDegree = 26, AllVariantMode = 2, IsOn = 0 },
                new TemperatureSensors9 { Number = 3,  Id = 3, Name = "Balcony", ActualDegree = 26,
                                SetDegree = 30, AllVariantMode = 3, IsOn = 0 },
                new TemperatureSensors9 { Number = 2,  Id = 4, Name = "Titan", ActualDegree = 26,
                                SetDegree = 30, AllVariantMode = 0, IsOn = 0 }
            };
        }

        public string GetSensorName(TemperatureSensors9 thermoSensor)
        {
            // Because ?? binds more loosely than +, a null Name gives the whole "TermoSensor" text
            // followed by " №" and the number. An empty Name is returned as it is.
            return thermoSensor.Name ?? TranslateCommon.GetString("TermoSensor") + $" №{thermoSensor.Number}";
        }

        public string GetSensorType(TemperatureSensors9 thermoSensor)
        {
            return TranslateCommon.GetString("TermoSensor") + $" №{thermoSensor.Number}";
        }

        /// <summary>
        /// Modes 0 to 3 map to four translated labels. Any other value gives an empty string.
        /// </summary>
        public string GetSensorMode(TemperatureSensors9 thermoSensor)
        {
            switch (thermoSensor.AllVariantMode)
            {
                case 0 :
                    return TranslateCommon.GetString("ManageBorderShort");
                
                case 1 :
                    return TranslateCommon.GetString("WorkByCycle");
                
                case 2 :
                    return TranslateCommon.GetString("WorkByCycleByHour");
                
                case 3 :
                    return TranslateCommon.GetString("WorkByWeekDays");
                
                default :
                    return "";
            }
        }

        /// <summary>
        /// Raises the setpoint by 0.5 with no limit applied here. For example, the sensor with Id 0
        /// goes from 30 to 30.5, and the label shows SetDegree.ToString().
        /// </summary>
        public void DegreeIncrement(object sender, System.EventArgs e)
        {
            var tile = (TileViewWithButtons)sender;
            var sensor = Sensors.First(obj => obj.Id.ToString() == tile.Key);

            sensor.SetDegree += 0.5;
            tile.KeepTempLabelText = sensor.SetDegree.ToString();
        }

        /// <summary>
        /// Lowers the setpoint by 0.5 with no limit applied here. For example, the sensor with Id 2
        /// goes from 26 to 25.5.
        /// </summary>
        public void DegreeDecrement(object sender, System.EventArgs e)
        {
            var tile = (TileViewWithButtons)sender;
            var sensor = Sensors.First(obj => obj.Id.ToString() == tile.Key);

            sensor.SetDegree -= 0.5;
            tile.KeepTempLabelText = sensor.SetDegree.ToString();
        }

        /// <summary>
        /// Cycles the mode 0→1→2→3→0. SensorType becomes 1 for modes 1 to 3 and 0 for mode 0. A
        /// mode outside 0 to 3 is left unchanged, and the button label then becomes empty.
        /// </summary>
        public void ModeChange(object sender, System.EventArgs e) {
            var tile = (TileViewWithButtons) sender;
            var sensor = Sensors.First(obj => obj.Id.ToString() == tile.Key);

            switch (sensor.AllVariantMode)
            {
                case 0 :
                    sensor.AllVariantMode = 1;
                    sensor.SensorType = 1;
                    break;

                case 1 :
                    sensor.AllVariantMode = 2;
                    sensor.SensorType = 1;
                    break;

                case 2 :
                    sensor.AllVariantMode = 3;
                    sensor.SensorType = 1;
                    break;

                case 3 :
                    sensor.AllVariantMode = 0;
                    sensor.SensorType = 0;
                    break;
            }

            // Refreshes the button text from the new mode through GetSensorMode.
            tile.BtnModeText = GetSensorMode(sensor);
        }
    }
}
