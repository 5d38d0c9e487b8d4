/*
 * Sensor states with explicit values; Off is 0 and the default.
 */
namespace obsaTec.Models.Enums
{
    public enum SensorIsOn
    {
        Off = 0,
        On = 1,
        CheckState = 2,
        Alarm = 3
    }
}
