/*
 * Socket reply pairing a sensor number with its SensorIsOn state.
 */
using obsaTec.Models.Enums;

namespace obsaTec.Models.SocketModels
{
    internal class SensorOnRes
    {
        public int Number { get; set; }

        public SensorIsOn IsOn { get; set; }
    }
}
