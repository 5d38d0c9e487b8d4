/*
 * Pairs a permission enum with a service that requests several permissions at once or checks one,
 * each call returning a bool.
 */
namespace Core.Helpers
{
    public enum ePermission {
        Location=0,
        Contacts=1,
        Microphone=2,
        Storage=3,
        SMS=4
    }
    public interface IPermissionService
    {
        bool RequestPermissions(params ePermission[] permissions);
        bool HasPermission(ePermission permissions);

    }
}
