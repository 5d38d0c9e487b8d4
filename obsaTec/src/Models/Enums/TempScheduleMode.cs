/*
 * Schedule modes numbered from 0; ByCycle is the default, ByDays is 2.
 */
namespace obsaTec.Models.Enums
{
    public enum TempScheduleMode
    {
        ByCycle = 0,
        ByCycleHours,
        ByDays
    }
}
