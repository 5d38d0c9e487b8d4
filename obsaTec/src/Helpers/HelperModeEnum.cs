/*
 * Modes with implicit values from 0: Border first, ScheduleDays at 3.
 */
namespace obsaTec.Helpers
{
    public enum HelperModeEnum
    {
        Border,
        ScheduleCycle,
        ScheduleCycleHours,
        ScheduleDays,
    }
}
