/*
 * Exit schedule modes numbered from 0: Cycle, CycleByHour, then ByDays.
 */
namespace obsaTec.Models.Enums
{
    // тип расписания
    public enum ExitMode
    {
        Cycle = 0,
        CycleByHour,
        ByDays
    }
}
