/*
 * Alarm push: sensor number and state, plus a message, the sensor type and an int device id.
 */
using obsaTec.Enums;

namespace obsaTec.Models.SocketModels
{
    internal class SensorAlarm : SensorOnRes
    {
        public string Message { get; set; }

        public SensorType SensorType { get; set; }

        public int DeviceId { get; set; }
    }
}
