using UnityEngine;

public class BedroomIampLight : MonoBehaviour {
    public GameObject mLight;

    public bool mIsLight = false;
    /// <summary>
    /// The setter keeps mLight's active state in sync. Editing mIsLight directly does not toggle
    /// it.
    /// </summary>
    public bool IsLight{
        get { return mIsLight; }
        set { mIsLight=value; mLight.SetActive(mIsLight); }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
