/*
 * Checks each given permission's status, then requests only the ones not yet granted, all in one
 * request. Returns true when none needed requesting or all came back granted; an empty argument
 * list also returns true.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Linq;
using System.Threading.Tasks;

namespace LMS.App.UI.Helpers
{
    public static class PermissionHelper
    {
        public static async Task<bool> CheckAndRequestPermissions(params Permission[] permissions)
        {
            var status = new System.Collections.Generic.Dictionary<Permission, PermissionStatus>();
            foreach (var per in permissions)
            {
                // Passing the same permission twice makes Add throw on the duplicate key.
                status.Add(per, await CrossPermissions.Current.CheckPermissionStatusAsync(per));
            }
            // Request every permission that is not granted yet
            var requestPermissions = status.Where(x => x.Value != PermissionStatus.Granted);
            if (requestPermissions.Any())
            {
                var permissionStatus = await CrossPermissions.Current.RequestPermissionsAsync(requestPermissions.Select(x => x.Key).ToArray());

                // One non-granted result fails the whole call, even if others were granted.
                if (permissionStatus.Where(x => x.Value != PermissionStatus.Granted).Any())
                {
                    return false;
                }
            }
            return true;
        }
    }
}
