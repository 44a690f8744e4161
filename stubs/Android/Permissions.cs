// Stand-in for MAUI's Permissions, which throws on plain net10.0 and has no hook for a host. The phone
// grants each permission when asked: a permission is Denied until requested, then Granted.
using Microsoft.Maui.ApplicationModel;

public static class Permissions
{
    static readonly HashSet<Type> granted = [];

    public class StorageWrite { }
    public class StorageRead { }
    public class LocationWhenInUse { }

    public static Task<PermissionStatus> CheckStatusAsync<TPermission>() =>
        Task.FromResult(granted.Contains(typeof(TPermission)) ? PermissionStatus.Granted : PermissionStatus.Denied);

    public static Task<PermissionStatus> RequestAsync<TPermission>()
    {
        granted.Add(typeof(TPermission));
        return Task.FromResult(PermissionStatus.Granted);
    }
}
