/*
 * Moves an object along its own up axis each frame and turns it smoothly toward a camera. On a tap
 * it spawns a one-second explosion and deactivates itself.
 */
using UnityEngine;

public class GameObjectLookAtMainCamera : MonoBehaviour 
{
	public Transform mCameraTrans;

	public float	mLookAtSpeed		= 20f;
	public float	mMoveSpeed{ get; set; }

	public GameObject	selfExplosionPrefab;

	private void Start () 
	{
		// Calculate target transform.
		if (mCameraTrans != null)
		{
			// A camera set in the inspector is kept; otherwise the main camera is used.
			return;
		}

		mCameraTrans	= Camera.main.transform;
	}

	private void Update () 
	{
		// Translate uses local space here, so the object drifts along its own up axis as it turns.
		transform.Translate(Vector3.up*mMoveSpeed*Time.deltaTime);

		Vector3	targetPos	= mCameraTrans.position - transform.position;
		float		sqrDist		= targetPos.sqrMagnitude;

		// Turning is skipped within 0.1 units (0.01 squared), where the direction to the camera is
		// too short to give a stable rotation.
		if(sqrDist > 0.01f)
		{
			Quaternion	targetRotation	= Quaternion.LookRotation(targetPos);
			// At 20 and 0.016 s per frame, the rotation moves 0.32 of the way per frame; a long
			// frame clamps to 1 and snaps.
			transform.rotation			= Quaternion.Slerp(transform.rotation, targetRotation, Mathf.Clamp01(mLookAtSpeed * Time.deltaTime));
		}
	}

	public void GetTapMessage()
	{
		GameObject	explosion	= Instantiate(selfExplosionPrefab, transform.position, Quaternion.identity);
		explosion.GetComponent<ParticleSystem>().Play();
		Destroy(explosion, 1f);
		gameObject.SetActive(false);
	}
}
