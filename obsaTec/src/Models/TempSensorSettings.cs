/*
 * Temperature sensor settings that extend SensorState with low, high, comfort, up and down
 * degrees, a comfort flag, an on time and an extra HelperModeEnum.
 */
using System;
using obsaTec.Helpers;
using obsaTec.Models.Enums;

namespace obsaTec.Models
{
    public class TempSensorSettings : SensorState
    {
        /// <summary>
        /// The "new" modifier hides SensorState.Mode, so code holding a SensorState reference reads
        /// the base property, not this one.
        /// </summary>
        public new TempSensorMode Mode { get; set; }

        public HelperModeEnum AllVariantMode { get; set; }

        public double ModeDegree { get; set; }

        public DateTime TimeOn { get; set; }

        public double LowDegree { get; set; }

        public double HighDegree { get; set; }

        public double ComfDegree { get; set; }

        public bool IsInComfortState { get; set; }

        public double UpDegree { get; set; }

        public double DownDegree { get; set; }
    }
}
