namespace obsaTec.Enums
{
    public enum SensorMode
    {
        ManageMinCycle = 1,
        ManageHourCycle = 1,
        ManageDayCycle = 1,
    }
}
