/*
 * Spawns bubble prefabs at random points on the y = 0 plane and parents them to this object. Each
 * bubble gets a random move speed, uniform scale and lifetime. Bubbles come on a random interval
 * while creatOnAwake is set, and whenever W is pressed.
 */
using UnityEngine;

public class BathroomBubbleEmitController : MonoBehaviour {
    public GameObject targetBubblePrefab;

    public float minDuration = 1;
    public float maxDuration = 2;
    private float mEmitDuration;

    public float minLifeTime = 5;
    public float maxLifeTime = 8;
    private float mLifeTime;

    private float targetScale;
    public float minTargetScale = 0.1f;
    public float maxTargetScale = 0.3f;

    public float minTargetMoveSpeed = 0.3f;
    public float maxTargetMoveSpeed = 0.8f;

    /// <summary>
    /// x and y bound the spawn x range; z and w bound the z range.
    /// </summary>
    public Vector4 targetCreatArea;
    public bool creatOnAwake = true;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // mEmitDuration holds the next emission time; it starts at 0, so the first bubble appears
        // on the first frame, then one every 1–2 s with the defaults.
        if (creatOnAwake && mEmitDuration < Time.time)
        {
            mEmitDuration = Random.Range(minDuration, maxDuration) + Time.time;

            EmitBubble();
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            EmitBubble();
        }
    }

    void EmitBubble()
    {
        float x = Random.Range(targetCreatArea.x, targetCreatArea.y);
        float z = Random.Range(targetCreatArea.z, targetCreatArea.w);
        Vector3 randomPos = new Vector3(x, 0, z);

        GameObject targetBubble = Instantiate(targetBubblePrefab, randomPos, Quaternion.identity);
        // Assigning parent keeps the world position, so the bubble stays where it spawned.
        targetBubble.transform.parent = transform;

        // The prefab needs a GameObjectLookAtMainCamera component, whose speed is set here.
        GameObjectLookAtMainCamera gameObjectLookAtMainCamera = targetBubble.GetComponent<GameObjectLookAtMainCamera>();
        gameObjectLookAtMainCamera.mMoveSpeed = Random.Range(minTargetMoveSpeed, maxTargetMoveSpeed);

        targetScale = Random.Range(minTargetScale, maxTargetScale);
        targetBubble.transform.localScale = Vector3.one * targetScale;

        mLifeTime = Random.Range(minLifeTime, maxLifeTime);
        // Delayed Destroy removes each bubble after its lifetime, 5–8 s by default.
        Destroy(targetBubble, mLifeTime);
    }

}
