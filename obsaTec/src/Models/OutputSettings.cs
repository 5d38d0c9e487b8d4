/*
 * Output configuration: OutputState plus an ExitMode and an array of TimePeriod windows.
 */
using obsaTec.Models.Enums;

namespace obsaTec.Models
{
    public class OutputSettings : OutputState
    {
        /// <summary>
        /// +
        /// </summary>
        public ExitMode Mode { get; set; }

        /// <summary>
        /// +_+
        /// </summary>
        public TimePeriod[] TimePeriods { get; set; }
    }
}
