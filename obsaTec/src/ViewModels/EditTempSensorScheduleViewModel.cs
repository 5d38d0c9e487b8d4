/*
 * Edits a temperature-sensor schedule held in ScheduleResult, which the constructor fills with
 * defaults. Three mode flags behave like radio buttons, and all three start from
 * ScheduleResult.Mode. Their setters change only the flags and leave Mode as it is. Period,
 * Interval and Degree turn typed text into numbers on ScheduleResult, and reset to 0 with an alert
 * when the text is rejected. Six boolean properties read and write one slot each of
 * IsPeriodActive.
 */
using Core;
using System.Linq;
using System.Text;
using obsaTec.Models;
using obsaTec.Models.Enums;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class EditTempSensorScheduleViewModel : CoreViewModel
    {
        /// <summary>
        /// Public and set in the constructor; every text and slot property reads and writes through
        /// it.
        /// </summary>
        public TemperatureSensorScheduleResult ScheduleResult;

        private int _deviceId = 1;
        private bool isInCycleMode;
        private bool isInCycleHoursMode;
        private bool isInDaysMode;
        private int _tempSensorId;

        /// <summary>
        /// A flag that is already true cannot be set false here; only setting another mode to true
        /// clears it. Setting true clears the other two modes and raises their names. For example,
        /// with cycle on, setting IsInDaysMode true turns days on and cycle off. All three setters
        /// raise their own name on every assignment.
        /// </summary>
        public bool IsInCycleMode
        {
            get { return isInCycleMode; }
            set
            {
                if (!isInCycleMode)
                    isInCycleMode = value;

                if (value == true)
                {
                    if (isInDaysMode == true)
                    {
                        isInDaysMode = false;
                        raisePropertyChanged("IsInDaysMode");
                    }

                    if (isInCycleHoursMode == true)
                    {
                        isInCycleHoursMode = false;
                        raisePropertyChanged("IsInCycleHoursMode");
                    }

                }

                raisePropertyChanged("IsInCycleMode");
            }
        }

        public bool IsInCycleHoursMode
        {
            get { return isInCycleHoursMode; }
            set
            {
                if (!isInCycleHoursMode)
                    isInCycleHoursMode = value;

                if (value == true)
                {
                    if (isInDaysMode == true)
                    {
                        isInDaysMode = false;
                        raisePropertyChanged("IsInDaysMode");
                    }

                    if (isInCycleMode == true)
                    {
                        isInCycleMode = false;
                        raisePropertyChanged("IsInCycleMode");
                    }

                }

                raisePropertyChanged("IsInCycleHoursMode");
            }
        }

        public bool IsInDaysMode
        {
            get { return isInDaysMode; }
            set
            {
                if (!isInDaysMode)
                    isInDaysMode = value;

                if (value == true)
                {
                    if (isInCycleMode == true)
                    {
                        isInCycleMode = false;
                        raisePropertyChanged("IsInCycleMode");
                    }

                    if (isInCycleHoursMode == true)
                    {
                        isInCycleHoursMode = false;
                        raisePropertyChanged("IsInCycleHoursMode");
                    }
                }

                raisePropertyChanged("IsInDaysMode");
            }
        }

        /// <summary>
        /// Empty text counts as "0". Any non-digit character, or digits beyond the int range such
        /// as "99999999999", set Period to 0 and alert with the "OnEvery" label. For example, "12a"
        /// gives 0 and an alert, "" gives 0 with no alert, and "40" gives 40.
        /// </summary>
        public string Period
        {
            get { return ScheduleResult.Period.ToString(); }
            set
            {
                if (value == "")
                {
                    value = "0";
                }
                if (value.ToCharArray().Any(arg => char.IsDigit(arg) == false) || !int.TryParse(value, out _))
                {
                    ScheduleResult.Period = 0;
                    ErrorDetected(TranslateCommon.GetString("OnEvery"));
                }
                else
                {
                    ScheduleResult.Period = int.Parse(value);
                }
                raisePropertyChanged("Period");
            }
        }

        /// <summary>
        /// Follows the same rules as Period but writes Interval, with the alert labelled by
        /// "OnFor".
        /// </summary>
        public string Interval
        {
            get { return ScheduleResult.Interval.ToString(); }
            set
            {
                if (value == "")
                {
                    value = "0";
                }
                if (value.ToCharArray().Any(arg => char.IsDigit(arg) == false) || !int.TryParse(value, out _))
                {
                    ScheduleResult.Interval = 0;
                    ErrorDetected(TranslateCommon.GetString("OnFor"));
                }
                else
                {
                    ScheduleResult.Interval = int.Parse(value);
                }
                raisePropertyChanged("Interval");
            }
        }

        /// <summary>
        /// Only the digit check applies, so a decimal point or a minus sign is rejected: "25.5"
        /// gives 0 and an alert, while "25" parses to 25.0 and reads back as "25".
        /// </summary>
        public string Degree
        {
            get { return ScheduleResult.Degree.ToString(); }
            set
            {
                if (value == "")
                {
                    value = "0";
                }

                if (value.ToCharArray().Any(arg => char.IsDigit(arg) == false))
                {
                    ScheduleResult.Degree = 0;
                    ErrorDetected(TranslateCommon.GetString("KeepTemp"));
                }
                else
                {
                    ScheduleResult.Degree = double.Parse(value);
                }
                raisePropertyChanged("Degree");
            }
        }  

        /// <summary>
        /// The six properties map, in order, to IsPeriodActive indexes 0 to 5; the constructor
        /// sizes the array to exactly six.
        /// </summary>
        public bool Is04Active
        {
            get { return ScheduleResult.IsPeriodActive[0]; }
            set
            {
                ScheduleResult.IsPeriodActive[0] = value;
                raisePropertyChanged("Is04Active");
            }
        }

        public bool Is48Active
        {
            get { return ScheduleResult.IsPeriodActive[1]; }
            set
            {
                ScheduleResult.IsPeriodActive[1] = value;
                raisePropertyChanged("Is48Active");
            }
        }

        public bool Is812Active
        {
            get { return ScheduleResult.IsPeriodActive[2]; }
            set
            {
                ScheduleResult.IsPeriodActive[2] = value;
                raisePropertyChanged("Is812Active");
            }
        }

        public bool Is1216Active
        {
            get { return ScheduleResult.IsPeriodActive[3]; }
            set
            {
                ScheduleResult.IsPeriodActive[3] = value;
                raisePropertyChanged("Is1216Active");
            }
        }

        public bool Is1620Active
        {
            get { return ScheduleResult.IsPeriodActive[4]; }
            set
            {
                ScheduleResult.IsPeriodActive[4] = value;
                raisePropertyChanged("Is1620Active");
            }
        }

        public bool Is2024Active
        {
            get { return ScheduleResult.IsPeriodActive[5]; }
            set
            {
                ScheduleResult.IsPeriodActive[5] = value;
                raisePropertyChanged("Is2024Active");
            }
        }

        public EditTempSensorScheduleViewModel()
        {
            // The defaults are cycle mode, Period 25, Interval 10, Degree 25.0, and slots 1 and 5
            // active.
            ScheduleResult = new TemperatureSensorScheduleResult { Mode  = TempScheduleMode.ByCycle, Period = 25, Interval = 10, Degree = 25.0,
                                                                    IsPeriodActive = new bool[6] { false, true, false, false, false, true}};

            // Each flag compares the same Mode value, so here only the cycle flag starts true.
            isInCycleMode = (ScheduleResult.Mode == TempScheduleMode.ByCycle);
            isInCycleHoursMode = (ScheduleResult.Mode == TempScheduleMode.ByCycleHours);
            isInDaysMode = (ScheduleResult.Mode == TempScheduleMode.ByDays);
        }

        /// <summary>
        /// The alert reads "&lt;label&gt;: &lt;RegisterDigitsError&gt;". It is not awaited, so the
        /// calling setter goes on to raise its property straight away.
        /// </summary>
        private void ErrorDetected(string v)
        {
            DisplayAlert(TranslateCommon.GetString("AlertError"), string.Format("{0}: ", v) + TranslateCommon.GetString("RegisterDigitsError"),
                "OK");
        }
    }
}
