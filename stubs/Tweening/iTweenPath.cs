// Stand-in for iTween: only the members this game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A named list of path nodes, found by name while its object is enabled.</summary>
public class iTweenPath : MonoBehaviour
{
    // The name is read at lookup, so a host may set pathName after AddComponent.
    private static readonly List<iTweenPath> sPaths = new List<iTweenPath>();

    public string pathName = "";
    public Vector3[] nodes = new Vector3[0];

    private void OnEnable()
    {
        sPaths.Add(this);
    }

    private void OnDisable()
    {
        sPaths.Remove(this);
    }

    /// <summary>A copy of the nodes of the path of that name, or null when none is enabled.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        foreach (iTweenPath tPath in sPaths)
        {
            // A path whose object the host reset away without OnDisable is skipped.
            if (tPath != null && string.Equals(tPath.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
            {
                return (Vector3[])tPath.nodes.Clone();
            }
        }
        Debug.Log("iTweenPath: no path named " + requestedName);
        return null;
    }
}
