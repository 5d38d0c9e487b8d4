/*
 * Sensor kinds with explicit values 1 to 3; none is 0.
 */
namespace obsaTec.Enums
{
    public enum SensorType
    {
        Output = 1,
        Input = 2,
        // Термодатчик
        TempSensor = 3,
    }
}
