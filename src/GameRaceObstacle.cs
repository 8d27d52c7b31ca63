/*
 * Reacts when an object tagged "Player" enters this trigger. It reports its obstacle id through a
 * static callback, then destroys itself for windows or plays its animation for hurdles.
 */
using UnityEngine;

public class GameRaceObstacle : MonoBehaviour {
    /// <summary>
    /// The static callback is shared by every obstacle instance, so a single subscriber hears about
    /// all of them.
    /// </summary>
    public static System.Action<GameRaceObstacleId> onTriggerPuppy;
    public GameRaceObstacleId mObstacleId;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player") return;
        // The callback fires for every player contact, before any per-type handling, including
        // hurdles cleared by a jump.
        if ((onTriggerPuppy != null)) {
            onTriggerPuppy(mObstacleId);
        }
        switch (mObstacleId)
        {
            case GameRaceObstacleId.Obstacle_Window:
                Destroy(this.gameObject);
                break;
            case GameRaceObstacleId.Obstacle_Hurdles:
                // During a jump the hurdle neither animates nor is destroyed. The callback above
                // has already run.
                if (GameRaceSceneManager.SharedRaceController.isjump)
                {
                    return;
                }
                this.gameObject.GetComponent<Animation>().Play();
                break;
        }
        
    }
}
