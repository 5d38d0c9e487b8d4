/*
 * Device state levels with explicit values 1 to 3; none is 0.
 */
namespace obsaTec.Models.Enums
{
    public enum DeviceStateLevel
    {
        HighLevel = 1,
        LowLevel = 2,
        TouchMemory = 3
    }
}
