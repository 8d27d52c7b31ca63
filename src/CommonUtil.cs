/*
 * Provides static helpers: a tag search whose results come back in a stable name order, and a
 * fire-and-forget sound played at a world position through a temporary object that removes itself.
 */
using UnityEngine;

public class CommonUtil
{
	#region Find GameObjects.

    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
        GameObject[] gameObjectArray = GameObject.FindGameObjectsWithTag(tag);
        // GameObject.FindGameObjectsWithTag gives no order guarantee, so the result is sorted by
        // name in ascending order to make indexes repeatable.
        System.Array.Sort(gameObjectArray, CompareGameObjects);
        return gameObjectArray;
    }
    
    private static int CompareGameObjects(GameObject gameObject1, GameObject gameObject2)
    {
        return gameObject1.name.CompareTo(gameObject2.name);
    }

    #endregion Find GameObjects.

    #region PlayClip
    public static void PlayOneShotClipAt(AudioClip audioClip, Vector3 postion, float volume)
    {
        // A missing clip or zero volume returns before any GameObject is created, so nothing is
        // left to clean up.
        if (audioClip == null || volume == 0)
        {
            return;
        }

        GameObject tempGO = new GameObject("one shot audio");
        tempGO.transform.position = postion;
        AudioSource tmpAudioSource = tempGO.AddComponent<AudioSource>();
        tmpAudioSource.clip = audioClip;
        tmpAudioSource.volume = volume;
        tmpAudioSource.loop = false;
        tmpAudioSource.rolloffMode = AudioRolloffMode.Linear;
        tmpAudioSource.Play();
        // The temporary object is destroyed once the clip's length in seconds has passed, which
        // also removes its AudioSource.
        Object.Destroy(tempGO, audioClip.length);
    }

    #endregion PlayClip
}
