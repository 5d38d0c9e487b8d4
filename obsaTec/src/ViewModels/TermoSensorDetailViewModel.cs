/*
 * Edits one sensor's TempSensorSettings for a detail form. Init stores the object and its
 * DeviceId, the bound properties read and write its fields in place, and SaveCommand writes the
 * whole object back through DataHelper under that device id. Numeric fields are bound as strings:
 * each setter accepts only digit strings, replaces anything else with 0 and shows a localized
 * alert for that field. Two boolean properties present the single Mode field as a pair of
 * switches, and changing one raises both. Nothing reaches the database until SaveCommand runs.
 */
using Xam.Forms.Labs.Mvvm;
using obsaTec.Services;
using Xamarin.Forms;
using obsaTec.Database;
using Xam.Forms.Labs;
using System.Windows.Input;
using System.Linq;
using obsaTec.Database.Models;
using obsaTec.Models;
using obsaTec.Models.Enums;
using Core;

namespace obsaTec.ViewModels
{
    public class TermoSensorDetailViewModel : CoreViewModel
    {
        private int _deviceId;
        /// <summary>
        /// This is the same object that was passed to Init, and every setter below changes it
        /// directly.
        /// </summary>
        public TempSensorSettings tempSensorSettings;

        /// <summary>
        /// The parameterless constructor loads the first sensor of the current device so the page
        /// has data before Init is called; this throws if that device has no sensors.
        /// </summary>
        public TermoSensorDetailViewModel()
        {
            //dummy
            Init(DataHelper.Instance.GetTempSensorSettings(App._deviceId)[0]);
        }

        /// <summary>
        /// GetCommand wraps SaveToDb, which saves under the DeviceId captured by Init.
        /// </summary>
        public ICommand SaveCommand { get { return GetCommand(SaveToDb); } }

        public void Init(TempSensorSettings sensor)
        {
            // The device id comes from the sensor itself, so the save goes back to the device the
            // settings belong to.
            _deviceId = sensor.DeviceId;
            tempSensorSettings = sensor;
        }

        void SaveToDb()
        {
            DataHelper.Instance.SaveTempSensorSettings(_deviceId, tempSensorSettings);
        }

        public string ActualDegree
        {
            get
            {
                if (tempSensorSettings.ActualDegree < 0.0)
                    return " - " + tempSensorSettings.ActualDegree.ToString() + " C";
                return " + " + tempSensorSettings.ActualDegree.ToString() + " C";
            }
        }
        public string SensorName
        {
            get
            {
                // The label is a fixed literal followed by the sensor's Number, not its Name.
                return string.Format("Датчик {0}", tempSensorSettings.Number);
            }
        }
        public string Name
        {
            get
            {
                return tempSensorSettings.Name;
            }
            set
            {
                tempSensorSettings.Name = value;
                raisePropertyChanged("Name");
            }
        }
        public bool IsOn
        {
            get
            {               
                return tempSensorSettings.IsOn == SensorIsOn.On;
            }
            set
            {
                // The setter stores the raw value 1 for true and 0 for false, while the getter
                // compares against SensorIsOn.On.
                tempSensorSettings.IsOn = (SensorIsOn)(value == true ? 1 : 0);
                raisePropertyChanged("IsOn");
            }
        }
        public string LowDegree
        {
            get
            {
                return tempSensorSettings.LowDegree.ToString();
            }
            set
            {
                // These parsing rules hold for every numeric setter here. "" becomes 0 without an
                // alert, and "25" parses to 25.0. "-5" or "2.5" contains a non-digit character, so
                // the field is set to 0 and this field's alert is shown. The change is raised in
                // every case, so the bound entry shows the stored value.
                if (value == "")
                    value = "0";

                if (value.ToCharArray().Any(arg => !char.IsDigit(arg)))
                {
                    tempSensorSettings.LowDegree = 0.0f;
                    ErrorDetected(TranslateCommon.GetString("SensorMinAlertTemp"));
                }
                else
                {
                    tempSensorSettings.LowDegree = double.Parse(value);
                }

                raisePropertyChanged("LowDegree");
            }
        }
        public string HighDegree
        {
            get
            {               
                return tempSensorSettings.HighDegree.ToString();
            }
            set
            {
                if (value == "")
                    value = "0";

                if (value.ToCharArray().Any(arg => !char.IsDigit(arg)))
                {
                    tempSensorSettings.HighDegree = 0.0f;
                    ErrorDetected(TranslateCommon.GetString("SensorMaxAlertTemp"));
                }
                else
                {
                    tempSensorSettings.HighDegree = double.Parse(value);
                }

                raisePropertyChanged("HighDegree");
            }
        }
        public bool IsInBorderState
        {
            get
            {
                // A Mode other than the two handled makes both this property and IsManageSchedule
                // false.
                return tempSensorSettings.Mode == TempSensorMode.ManageBorder;
            }
            set
            {
                // The guard means nothing is raised when the mode is already the one requested.
                // Both names are raised because they are two views of the same Mode field.
                if (IsInBorderState != value)
                {
                    tempSensorSettings.Mode = value ? TempSensorMode.ManageBorder : TempSensorMode.ManageSchedule;
                    raisePropertyChanged("IsInBorderState");
                    raisePropertyChanged("IsManageSchedule");
                }
            }
        }
        public bool IsManageSchedule
        {
            get
            {
                return tempSensorSettings.Mode == TempSensorMode.ManageSchedule;
            }
            set
            {          
                // Unlike IsInBorderState, this setter writes and raises even when the value has
                // not changed; false selects ManageBorder.
                tempSensorSettings.Mode = value ? TempSensorMode.ManageSchedule : TempSensorMode.ManageBorder;
                raisePropertyChanged("IsManageSchedule");
                raisePropertyChanged("IsInBorderState");
            }
        }
        public string ModeDegree
        {
            get
            {
                return tempSensorSettings.ModeDegree.ToString();
            }
            set
            {
                if (value == "")
                    value = "0";

                // This uses the same digits-only rule as LowDegree, with its own alert label.
                if (value.ToCharArray().Any(arg => !char.IsDigit(arg)))
                {
                    tempSensorSettings.ModeDegree = 0.0f;
                    ErrorDetected(TranslateCommon.GetString("TempEconom"));
                }
                else
                {
                    tempSensorSettings.ModeDegree = double.Parse(value);
                }

                raisePropertyChanged("ModeDegree");
            }
        }

        public bool IsInComfortState
        {
            get
            {
                return tempSensorSettings.IsInComfortState;
            }
            set
            {
                // The value is stored with no check against Mode.
                tempSensorSettings.IsInComfortState = value;
                raisePropertyChanged("IsInComfortState");
            }
        }

        public string ComfDegree
        {
            get
            {
                return tempSensorSettings.ComfDegree.ToString();
            }
            set
            {
                if (value == "")
                    value = "0";

                // This uses the same digits-only rule as LowDegree, with its own alert label.
                if (value.ToCharArray().Any(arg => !char.IsDigit(arg)))
                {
                    tempSensorSettings.ComfDegree = 0.0f;
                    ErrorDetected(TranslateCommon.GetString("TempComfort"));
                }
                else
                {
                    tempSensorSettings.ComfDegree = double.Parse(value);
                }

                raisePropertyChanged("ComfDegree");
            }
        }

        public string UpDegree
        {
            get
            {
                return tempSensorSettings.UpDegree.ToString();
            }
            set
            {
                if (value == "")
                    value = "0";

                // This uses the same digits-only rule as LowDegree, with its own alert label.
                if (value.ToCharArray().Any(arg => !char.IsDigit(arg)))
                {
                    tempSensorSettings.UpDegree = 0.0f;
                    ErrorDetected(TranslateCommon.GetString("ExceedMaxTemp"));
                }
                else
                {
                    tempSensorSettings.UpDegree = double.Parse(value);
                }

                raisePropertyChanged("UpDegree");
            }
        }

        public string DownDegree
        {
            get
            {
                return tempSensorSettings.DownDegree.ToString();
            }
            set
            {
                if (value == "")
                    value = "0";

                // This uses the same digits-only rule as LowDegree, with its own alert label.
                if (value.ToCharArray().Any(arg => !char.IsDigit(arg)))
                {
                    tempSensorSettings.DownDegree = 0.0f;
                    ErrorDetected(TranslateCommon.GetString("ExceedMinTemp"));
                }
                else
                {
                    tempSensorSettings.DownDegree = double.Parse(value);
                }

                raisePropertyChanged("DownDegree");
            }
        }

        void ErrorDetected(string field)
        {
            
                // The alert reads as the field label, then ": ", then the digits-only message. Its
                // task is not awaited, so the calling setter carries on and raises its change at
                // once.
                DisplayAlert(TranslateCommon.GetString("AlertError"), string.Format("{0}: ", field) + TranslateCommon.GetString("RegisterDigitsError"), "OK");
        }

    }
}
