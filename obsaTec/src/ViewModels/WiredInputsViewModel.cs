/*
 * Lists one device's wired inputs and opens the details screen for a tapped tile.
 * SetDataForWiredInput loads the device's input states and keeps only those with InputType set.
 * TileTap reads the tapped tile's Key as an input number, finds that input in the list, and
 * navigates to the details view model with the input's database Id.
 */
using obsaTec.Database;
using obsaTec.Models;
using System.Collections.Generic;
using System.Linq;
using Core;
using obsaTec.Views.Components;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class WiredInputsViewModel : CoreViewModel
    {
        private List<InputState> inputs;

        public List<InputState> Sensors {
            get { return inputs; }
            set { inputs = value;
                raisePropertyChanged("Sensors");
            }
        }

        public WiredInputsViewModel()
        {

        }

        /// <summary>
        /// deviceId is 1 when the caller passes none.
        /// </summary>
        internal void SetDataForWiredInput(int deviceId = 1)
        {
            Sensors = DataHelper.Instance.GetInputState(deviceId).Where(s => s.InputType).ToList();//расширенные входы
        }

        #region Сохраняем в БД
        private void SaveToDbInput()
        {
            
        }



        public override bool HandleBackPressed(Page page)
        {
            return base.HandleBackPressed(page);
        }

        public void TileTap(object sender, System.EventArgs e)
        {
            var key = (TileView)sender;
            // Convert.ToInt32 throws FormatException for a key that is not numeric.
            var numberOfSensor = System.Convert.ToInt32(key.Key);

            var tempSensor = Sensors.Find(obj => obj.Number== numberOfSensor);
           
                // Init receives the record's Id, not its number, because the details screen loads
                // settings by that id.
                Navigation.PushAsync<WiredInputDetailsViewModel>((vm, page) => { vm.Init(tempSensor.Id); });
          
        }
        #endregion
    }
}
