/*
 * Scales a bubble with iTween: PlayStartAnimation grows it to targetScale, and PlayToBigAnimation
 * pulses it 0.15 larger and back. A ten-second timer, started in Start and restarted by
 * PlayStartAnimation, shrinks the bubble and deactivates it.
 */
using System.Collections;
using UnityEngine;

public class BathroomBubbleAnimationPlay : MonoBehaviour {
	
	public Vector3 targetScale;

	// Use this for initialization
	void Start () {

		StartCoroutine("delaySetFalse");
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void PlayStartAnimation()
	{
		// Stopping first restarts the ten-second countdown rather than running two timers.
		StopCoroutine("delaySetFalse");
		StartCoroutine("delaySetFalse");
		iTween.ScaleTo(gameObject, iTween.Hash("scale", targetScale, "time", 0.9f,"easetype", iTween.EaseType.linear));
	}

	//放大动画
	public IEnumerator PlayToBigAnimation() {
		iTween.ScaleTo(gameObject, iTween.Hash("scale", targetScale + new Vector3(0.15f, 0.15f, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.3f);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", targetScale, "time", 0.3f, "easetype", iTween.EaseType.linear));
	}

	//缩小动画
	public IEnumerator PlayToSmallAnimation() {
		// Stops the timer so a manual shrink isn't followed by a second one.
		StopCoroutine("delaySetFalse");
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 1), "time", 1f, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}

	IEnumerator delaySetFalse()
	{

		yield return new WaitForSeconds(10f);
		StartCoroutine(PlayToSmallAnimation());

	}
}
