// Replacement for Plugin.Permissions (not served). The stand-in phone grants every permission
// unless one was put in Refused (a test does that to reach the app's "no permission" branches).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Camera, Phone, Sms }

    public enum PermissionStatus { Denied, Granted, Unknown }
}

namespace Plugin.Permissions
{
    public class CrossPermissions
    {
        public static CrossPermissions Current { get; } = new CrossPermissions();

        /// <summary>The permissions the user refuses.</summary>
        public HashSet<Permission> Refused { get; } = new HashSet<Permission>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(Refused.Contains(permission) ? PermissionStatus.Denied : PermissionStatus.Granted);
        }

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions.Distinct())
                result[permission] = await CheckPermissionStatusAsync(permission);
            return result;
        }
    }
}
