/*
 * Two modes with explicit values; ManageBorder is 0, the default when unset.
 */
namespace obsaTec.Models.Enums
{
    public enum TempSensorMode
    {
        ManageBorder = 0,
        ManageSchedule = 1
    }
}
