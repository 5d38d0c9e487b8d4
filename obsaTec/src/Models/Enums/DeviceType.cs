/*
 * Device types numbered from 1; ObsaTecNine follows at value 2.
 */
namespace obsaTec.Models.Enums
{
    public enum DeviceType
    {
        ObsaTecSix = 1,
        ObsaTecNine
    }
}
