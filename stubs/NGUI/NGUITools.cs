// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

public static class NGUITools
{
    /// Adds an instance of prefab under parent, at the parent's origin and on its layer.
    public static GameObject AddChild(this GameObject parent, GameObject prefab)
    {
        return AddChild(parent, null, prefab);
    }

    /// The same, naming the child when a name is given (a new empty object without a prefab).
    public static GameObject AddChild(this GameObject parent, string name, GameObject prefab)
    {
        GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
        if (!string.IsNullOrEmpty(name)) go.name = name;
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// Nothing is heard here; there is no source to hand back.
    public static AudioSource PlaySound(AudioClip clip)
    {
        return null;
    }

    /// The camera that draws the layer, else the main camera.
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (Camera cam in Camera.allCameras)
        {
            if ((cam.cullingMask & mask) != 0) return cam;
        }
        return Camera.main;
    }

    /// The component on the object or the nearest of its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}
