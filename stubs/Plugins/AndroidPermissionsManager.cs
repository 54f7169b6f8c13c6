// Stand-in for the Android runtime permissions plug-in. It is reached only on Android, where the
// platform says so; here every permission is granted.
using System;

public class AndroidPermissionCallback
{
    internal readonly Action<string> granted, denied;
    public AndroidPermissionCallback(Action<string> onGranted, Action<string> onDenied)
    {
        granted = onGranted;
        denied = onDenied;
    }
}

public static class AndroidPermissionsManager
{
    public static bool IsPermissionGranted(string permission) => true;

    public static void RequestPermission(string[] permissions, AndroidPermissionCallback callback)
    {
        foreach (string p in permissions) callback.granted?.Invoke(p);
    }
}
