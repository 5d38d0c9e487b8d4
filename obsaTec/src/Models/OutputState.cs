/*
 * Output channel state: BaseSensorState plus names for the on and off states and two TimeSpan
 * values, TimePeriod and TimeInterval.
 */
using System;
using obsaTec.Models.Enums;

namespace obsaTec.Models
{
    public class OutputState : BaseSensorState
    {
        public string OnStateName { get; set; }

        public string OffStateName { get; set; }
        
        /// <summary>
        /// -2
        /// </summary>
        public TimeSpan TimePeriod { get; set; }

        /// <summary>
        /// -2
        /// </summary>
        public TimeSpan TimeInterval { get; set; }
    }
}
