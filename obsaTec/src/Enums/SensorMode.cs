/*
 * Defines three sensor management cycles: minute, hour and day.
 */
namespace obsaTec.Enums
{
    public enum SensorMode
    {
        /// <summary>
        /// Numbering starts at 1, so default(SensorMode), which is 0, matches no member.
        /// </summary>
        ManageMinCycle = 1,
        ManageHourCycle = 2,
        ManageDayCycle = 3,
    }
}
