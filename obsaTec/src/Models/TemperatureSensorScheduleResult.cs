/*
 * Schedule for a temperature sensor: a TempScheduleMode, a main degree and an economy degree, an
 * int period and interval, and an IsPeriodActive bool array.
 */
using obsaTec.Models.Enums;

namespace obsaTec.Models
{
    public class TemperatureSensorScheduleResult
    {
        /// <summary>
        /// +
        /// </summary>
        public TempScheduleMode Mode { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public double Degree { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public int Period { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public bool[] IsPeriodActive { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public double EconomDegree { get; set; }
    }
}
