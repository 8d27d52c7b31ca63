/*
 * Drives a bone piece that is dragged onto a target area. Pressing it scales it up. Releasing it
 * without a hit tweens it back to its local origin and restores the colliders 0.2 s later. While
 * it is dragged, it follows the touch and casts a line through its own depth axis. Hitting
 * targetBoneAreaObj starts a coroutine that snaps the piece onto the target, plays audio and
 * particles, and increments the controller's shared xRayCompleteCompleteNum. When that count
 * reaches 3, the X-ray completion event fires. The three flags coordinate the press, drag-end and
 * coroutine handlers.
 */
using UnityEngine;
using System.Collections;

public class GameClinicSpliceBoneController : MonoBehaviour {

	public GameObject targetShieldObj;
	public GameObject targetCloseButtonObj;
	public GameObject targetBoneAreaObj;
	private Vector3 recordScale;
	public Vector3 targetScale = Vector3.one;
	private GameClinicSceneManager mClinicController;
	private Camera mUICamera;
	void Start () {
		mClinicController = GameClinicSceneManager.ClinicSharedController;
		recordScale = transform.localScale;
		mUICamera = GetComponentInParent<Camera> ();
		
		UIEventListener.Get (gameObject).onPress = OnItemPress;
		UIEventListener.Get (gameObject).onDragStart = OnItemDragStart;
		UIEventListener.Get (gameObject).onDrag = OnItemDrag;
		UIEventListener.Get (gameObject).onDragEnd = OnItemDragEnd;
	}

	/// <summary>
	/// Set from the hit until the completion coroutine finishes its effects, so release and
	/// drag-end leave things alone meanwhile.
	/// </summary>
	private bool mIsProgressing;
	/// <summary>
	/// Once set, it is never cleared, so later drags do nothing and the piece keeps its collider
	/// disabled.
	/// </summary>
	private bool mIsComplete;
	private bool mIsDragEnd = true;
	
	private void OnItemPress(GameObject pObj,bool pIsPress)
	{
		if (pIsPress) {
			transform.localScale = targetScale;
		} else {
			// A release during or after completion must not send the piece back to its origin.
			if (mIsProgressing) {
				return;
			}
			if (mIsComplete) {
				return;
			}
			transform.localScale = recordScale;
			iTween.MoveTo(gameObject,iTween.Hash("position",Vector3.zero,"islocal",true,"time",0.2f));
			// The delay matches the 0.2 s return tween, so the piece is only pressable again once
			// it is back.
			Invoke("ResumeBoneButtons",0.2f);
		}
	}
	
	private void OnItemDragStart(GameObject pObj)
	{
		mIsDragEnd = false;
		transform.localScale = Vector3.one;
		// The shield collider and the disabled close button keep other UI from taking input
		// mid-drag. Turning off this piece's own collider keeps the linecast from hitting the
		// piece itself.
		targetShieldObj.GetComponent <Collider>().enabled = true;
		targetCloseButtonObj.GetComponent<Collider>().enabled = false;
		this.GetComponent <Collider>().enabled = false;
	}
	
	private void OnItemDrag(GameObject pObj,Vector2 pPos)
	{
		if (mIsComplete) {
			return;
		}
		Vector3 tStart = new Vector3(UICamera.currentTouch.pos.x,UICamera.currentTouch.pos.y,0f);
		transform.position = mUICamera.ScreenToWorldPoint(tStart);
		// The local (-50, 50, 0) offset is scaled by the piece's transform, which moves it up-left
		// of the finger.
		transform.position = transform.TransformPoint(new Vector3(-50,50,0f));
		// The line runs from local depth -2 to +2 and crosses whatever collider lies under the
		// piece.
		Vector3 tStartLine = transform.TransformPoint(new Vector3(0f,0f,-2f));
		Vector3 tEndLine = transform.TransformPoint(new Vector3(0f,0f,2f));
		RaycastHit tRaycastHit;

		if (Physics.Linecast(tStartLine,tEndLine,out tRaycastHit)) {
			if (targetBoneAreaObj != null && tRaycastHit.transform.gameObject == targetBoneAreaObj) {
				// Both flags are set before the coroutine starts, so the mIsComplete check stops
				// later drag frames from starting it again.
				mIsProgressing = true;
				mIsComplete = true;
				StartCoroutine(StartCompleteProgress(tRaycastHit.transform.gameObject));
			}
		}
	}
	
	private void OnItemDragEnd(GameObject pObj)
	{
		mIsDragEnd = true;
		// While completing, the coroutine decides when to restore the shield and close button
		// instead.
		if (mIsProgressing) {
			return;
		}
		targetShieldObj.GetComponent <Collider>().enabled = false;
		targetCloseButtonObj.GetComponent<Collider>().enabled = true;
		GetComponent <Collider>().enabled = !mIsComplete;
	}
	
	private void ResumeBoneButtons()
	{
		targetShieldObj.GetComponent <Collider>().enabled = false;
		targetCloseButtonObj.GetComponent<Collider>().enabled = true;
		GetComponent <Collider>().enabled = true;
	}

	private IEnumerator StartCompleteProgress(GameObject pTargetObj)
	{
		iTween.MoveTo(gameObject,iTween.Hash("position",pTargetObj.transform.position,"time",0.1f));
		// Waits for the 0.1 s snap tween to finish before playing the effects.
		yield return new WaitForSeconds(0.1f);

		mClinicController.PlayTargetEffectAudio (GameAudioClipType.Clinic_SpliceBoneAudioClip, false, false);
		mClinicController.PlayMessionCompleteParticleEffect (2, pTargetObj.transform.position);
		yield return new WaitForSeconds(0.3f);
		mIsProgressing = false;
		// If the drag is still going, the colliders stay as they are, and the later OnItemDragEnd
		// restores them because mIsProgressing is false by then.
		if (mIsDragEnd) {
			targetShieldObj.GetComponent <Collider>().enabled = false;
			targetCloseButtonObj.GetComponent<Collider>().enabled = true;
		}
		mClinicController.xRayCompleteCompleteNum++;
		// An exact comparison means the event fires once, on the third completed piece.
		if (mClinicController.xRayCompleteCompleteNum == 3) {
			mClinicController.XRayMessionCompleteEvent();
		}
		yield break;
	}
}
