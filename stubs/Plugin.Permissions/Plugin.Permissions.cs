// Stand-in for Plugin.Permissions, written from the RalraTix callers alone. A permission is
// Unknown until it is requested; the device's prompt then answers Granted, and it stays so.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Photos,
        Storage
    }

    public enum PermissionStatus
    {
        Unknown,
        Granted
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation
    {
        private readonly HashSet<Permission> _granted = new HashSet<Permission>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (_granted)
                return Task.FromResult(_granted.Contains(permission) ? PermissionStatus.Granted : PermissionStatus.Unknown);
        }

        /// <summary>
        /// Asks for each permission; the answer holds every one asked.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            lock (_granted)
            {
                foreach (var permission in permissions)
                {
                    _granted.Add(permission);
                    results[permission] = PermissionStatus.Granted;
                }
            }
            return Task.FromResult(results);
        }
    }
}
