/*
 * Plays the clips in animNames back to back on the attached Animation. It starts at index 3, wraps
 * to 0, and starts each clip once the previous clip's length has elapsed.
 */
using UnityEngine;

public class AnimTest : MonoBehaviour {

	public string[] animNames;
	int pIdex = 3;
	float pTime;

	// Use this for initialization
	void Start () {
		GetComponent<Animation>().Play(animNames[pIdex]);
		pTime = Time.time + GetComponent<Animation>()[animNames[pIdex]].length;
		pIdex += 1;
		if(pIdex == animNames.Length)
		{
			pIdex = 0;
		}
	}

	void Update()
	{
		if ( pTime < Time.time){
			if (pIdex == animNames.Length) {
				pIdex = 0;
			}
			pTime = Time.time + GetComponent<Animation>()[animNames[pIdex]].length;

			GetComponent<Animation>().Play (animNames [pIdex]);
			pIdex += 1;
		}
	}
}
