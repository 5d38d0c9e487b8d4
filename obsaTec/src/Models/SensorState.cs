/*
 * Sensor state: a corruption flag, set and actual degrees, and a TempSensorMode.
 * TempSensorSettings hides Mode with its own property.
 */
using Newtonsoft.Json;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;

namespace obsaTec.Models
{
    public class SensorState : BaseSensorState
    {
        public bool IsCorrupted { get; set; }
        
        public double SetDegree { get; set; }
        
        public double ActualDegree { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public TempSensorMode Mode { get; set; }
    }
}
