// Stand-in for the Android permissions plugin: the device grants what is asked unless StandInDeny is set (not the plugin's code).
using System;
using System.Collections.Generic;

public class AndroidPermissionCallback
{
    readonly Action<string> m_OnGranted, m_OnDenied;

    public AndroidPermissionCallback(Action<string> onGrantedCallback, Action<string> onDeniedCallback)
    {
        m_OnGranted = onGrantedCallback;
        m_OnDenied = onDeniedCallback;
    }

    public virtual void OnPermissionGranted(string permissionName) { if (m_OnGranted != null) m_OnGranted(permissionName); }
    public virtual void OnPermissionDenied(string permissionName) { if (m_OnDenied != null) m_OnDenied(permissionName); }
}

public class AndroidPermissionsManager
{
    public static bool StandInDeny;
    // Permissions granted so far in this process.
    public static readonly HashSet<string> StandInGranted = new HashSet<string>();

    public static bool IsPermissionGranted(string permissionName) { return StandInGranted.Contains(permissionName); }

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        foreach (var name in permissionNames)
        {
            if (!StandInGranted.Contains(name))
            {
                Console.WriteLine("PERMISSION REQUEST " + name);
                // Each request not yet granted is answered at once by StandInDeny, with no dialog
                // for the user as on Android.
                if (StandInDeny) { callback.OnPermissionDenied(name); continue; }
                StandInGranted.Add(name);
            }
            callback.OnPermissionGranted(name);
        }
    }
}
