/*
 * Places each obstacle along the local x axis at a distinct, randomly drawn value from mPositions.
 */
using UnityEngine;

public class GameRaceCreateObstaclePos : MonoBehaviour {
    public float[] mPositions;
    public GameObject[] mObstacles;
    // Use this for initialization
    void Start()
    {
        int positionCount = mPositions.Length;
        for (int i = 0; i < mObstacles.Length; i++)
        {
            int randomIndex=Random.Range(0,positionCount);
            mObstacles[i].transform.localPosition = new Vector3(mPositions[randomIndex],0,0);
            // Swap-remove: the used slot takes the last live value. With [a,b,c] and a roll of 0,
            // the obstacle gets a, the array becomes [c,b,c] and the count drops to 2. mPositions
            // is changed in place.
            mPositions[randomIndex] = mPositions[positionCount-1];
            positionCount--;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
