using System.Windows.Input;
using obsaTec.Database;
using Core;
using System.Collections.Generic;
using System.Linq;
using obsaTec.Models;
using obsaTec.Views.Components;

namespace obsaTec.ViewModels
{
    /// <summary>
    /// Lists the input states that have InputType false for one device, shown as tiles.
    /// </summary>
    public class UnwiredInputsViewModel : CoreViewModel
    {
        private List<InputState> inputs;

        public List<InputState> Sensors
        {
            get { return inputs; }
            set
            {
                inputs = value;
                raisePropertyChanged("Sensors");
            }
        }

        public UnwiredInputsViewModel()
        {
        }

        /// <summary>
        /// Only states with InputType false are kept. The device id defaults to 1 when the caller
        /// passes none.
        /// </summary>
        internal void SetDataForWiredInput(int deviceId = 1)
        {
            Sensors = DataHelper.Instance.GetInputState(deviceId).Where(s => !s.InputType).ToList();
        }

        /// <summary>
        /// The tile Key must hold the sensor number as text, or Convert.ToInt32 throws. The details
        /// page opens on the sensor found here.
        /// </summary>
        public void TileTap(object sender, System.EventArgs e)
        {
            int numberOfSensor = System.Convert.ToInt32(((TileView)sender).Key);
            var sensor = Sensors.Find(obj => obj.Number == numberOfSensor);
            Navigation.PushAsync<UnwiredInputDetailsViewModel>((vm, page) => { vm.Init(sensor.Id); });
        }
    }
}
