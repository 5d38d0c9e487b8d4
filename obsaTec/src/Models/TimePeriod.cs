/*
 * Time window from LowTime to HighTime, with an active flag.
 */
using System;

namespace obsaTec.Models
{
    public class TimePeriod
    {
        public TimeSpan LowTime { get; set; }

        public TimeSpan HighTime { get; set; }

        public bool IsActive { get; set; }
    }
}
