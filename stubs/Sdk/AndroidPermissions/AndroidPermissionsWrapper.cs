// Stand-in for AndroidPermissionsWrapper: only the members this game calls.
using System;
using System.Collections.Generic;

/// <summary>
/// Every permission is granted unless the host refused it (Refuse). A request is answered at
/// once through OnRequestPermissionsResultEvent.
/// </summary>
public class AndroidPermissionsWrapper
{
    static AndroidPermissionsWrapper sInstance;
    static readonly List<string> sRefused = new List<string>();

    public static AndroidPermissionsWrapper Instance
    {
        get
        {
            if (sInstance == null)
                sInstance = new AndroidPermissionsWrapper();
            return sInstance;
        }
    }

    public event Action<string[], bool[]> OnRequestPermissionsResultEvent;

    /// <summary>Host side: the permissions requested, in order.</summary>
    public readonly List<string> Requested = new List<string>();

    public bool CheckSelfPermission(string permission)
    {
        return !sRefused.Contains(permission);
    }

    public void RequestPermissions(string[] permissions)
    {
        Requested.AddRange(permissions);
        bool[] granted = new bool[permissions.Length];
        for (int i = 0; i < permissions.Length; i++)
            granted[i] = CheckSelfPermission(permissions[i]);
        if (OnRequestPermissionsResultEvent != null)
            OnRequestPermissionsResultEvent(permissions, granted);
    }

    // === Host side ===

    /// <summary>The permission (e.g. "android.permission.CAMERA") is refused from now on.</summary>
    public static void Refuse(string permission)
    {
        if (!sRefused.Contains(permission))
            sRefused.Add(permission);
    }

    /// <summary>Everything granted again, a new Instance (no handlers, nothing requested).</summary>
    public static void Reset()
    {
        sRefused.Clear();
        sInstance = null;
    }
}
