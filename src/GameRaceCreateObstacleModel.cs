/*
 * Spawns one model as a child at this object's origin. It uses the tutorial model when the race is
 * entered for the first time and this spawner is marked as a tutorial spawner; otherwise it picks
 * a model by weight. The spawned model is destroyed together with this component.
 */
using UnityEngine;

public class GameRaceCreateObstacleModel : MonoBehaviour {
    public GameObject[] mRaceModels;
    public float[] mRaceModelsWeight;
    public bool IsTutorialModel;
    public GameObject mTutorialModel;
    GameObject mRaceModel=null;
    // Use this for initialization
    void Start()
    {
        if (GameData.SharedData.IsFristEnterRace == 1 && IsTutorialModel == true && mTutorialModel != null)
        {
            mRaceModel = GameObject.Instantiate(mTutorialModel);
            mRaceModel.transform.parent = this.transform;
            mRaceModel.transform.localPosition = Vector3.zero;
        }
        else
        {
            // The weights act as cumulative thresholds on a roll from 0 to 99. With weights [30,
            // 100], a roll of 45 fails 45<30, passes 45<100 and picks index 1. If no weight is
            // above the roll, index 0 is used.
            int randomWeight = Random.Range(0, 100);
            int modelIndex = 0;
            for (int i = 0; i < mRaceModelsWeight.Length; i++)
            {
                if (randomWeight < mRaceModelsWeight[i])
                {
                    modelIndex = i;
                    break;
                }
            }
            mRaceModel = GameObject.Instantiate(mRaceModels[modelIndex]);
            mRaceModel.transform.parent = this.transform;
            mRaceModel.transform.localPosition = Vector3.zero;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

	void OnDestroy(){
		Debug.LogWarning("GameRaceCreateObstacleModel --- OnDestroy()");
		// The spawned model is parented to this transform. It is still destroyed explicitly here
		// and the reference is cleared.
		if (mRaceModel != null) {
			Destroy(mRaceModel);
			mRaceModel = null;
		}
	}
}
