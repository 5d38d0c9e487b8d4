/*
 * Checks and requests platform permissions through an IPermissionService when one is registered,
 * and reports true when none is.
 */
using Xamarin.Forms;

namespace Core.Helpers
{
    /// <summary>
    /// Carries description and field values alongside a standard exception.
    /// </summary>
    public class NetworkDataException : System.Exception
    {
        public string description { get; set; }
        public string field { get; set; }
    }

    public static class PermissionsHelper
    {

        /// <summary>
        /// With no registered service the permissions count as granted and true is returned.
        /// </summary>
        public static bool RequestPermissions(params ePermission [] permissions)
        {
            var service = DependencyService.Get<IPermissionService>();

            return service != null ? service.RequestPermissions(permissions) : true;
        }

        public static bool HasPermission(ePermission permission)
        {
            var service = DependencyService.Get<IPermissionService>();

            return service != null ? service.HasPermission(permission) : true;
        }
    }
}
