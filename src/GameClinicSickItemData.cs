/*
 * Keeps a UI element pinned over a world object and can give it a random sprite. When
 * isNeedResetPosition is set, Start finds the target by name and every Update re-projects its
 * position from the main camera into the parent UI camera. When isNeedRandomType is set, Start
 * picks the sprite from the clinic controller's ThornRandomType entry for groupType and records
 * the chosen number in targetSpriteIndex.
 */
using UnityEngine;

public class GameClinicSickItemData : MonoBehaviour {
	
	public PlayCheckItemType selfItemType;
	public bool isNeedResetPosition;
	public string targetCheckObjName;
	public Vector3 offSetPosition;
	private Camera mUICamera;
	private Transform mTargetGetPosTrans;

	public bool isNeedRandomType;
	public UISprite selfChildUISprite;
	public int groupType;
	public int targetSpriteIndex
	{
		get;
		set;
	}
	
	private GameClinicSceneManager mClinicController;

	void Start () {
		mClinicController = GameClinicSceneManager.ClinicSharedController;
		mUICamera = transform.GetComponentInParent<Camera> ();
		if (isNeedResetPosition) {
			mTargetGetPosTrans = GameObject.Find(targetCheckObjName).transform;
			ResetSelfPosition();
		}
		if (isNeedRandomType) {
			RandomSpriteType();
		}
	}
	
	void Update ()
	{
		if (isNeedResetPosition) {
			ResetSelfPosition();
		}
	}

	private void ResetSelfPosition()
	{
		// The depth is zeroed after projecting, so the element lands on the UI camera's near plane
		// rather than at the target's depth.
		Vector3 tScreenPos = Camera.main.WorldToScreenPoint(mTargetGetPosTrans.position);
		tScreenPos.z = 0f;
		transform.position = mUICamera.ScreenToWorldPoint(tScreenPos);
	}
	
	private void RandomSpriteType()
	{
		// groupType must be a valid index into ThornRandomType, and the result is taken as
		// zero-based.
		int tType = mClinicController.ThornRandomType[groupType];

		UISprite tSpriteSelf;
		// With no child sprite assigned, the sprite on this object is used instead.
		if (selfChildUISprite == null) {
			tSpriteSelf = transform.GetComponent<UISprite>();
		} else {
			tSpriteSelf = selfChildUISprite;
		}
		switch (selfItemType) {
		case PlayCheckItemType.Clinic_ThornCheck:
			// For example, tType 0 gives "puppy_clinic_thorn_01" and targetSpriteIndex 1.
			tSpriteSelf.spriteName = "puppy_clinic_thorn_0" + (tType+1).ToString();
			tSpriteSelf.MakePixelPerfect();
			targetSpriteIndex = tType + 1;
			break;
		case PlayCheckItemType.Clinic_HurtCheck:
			break;
		case PlayCheckItemType.Clinic_ScarCheck:
			tSpriteSelf.spriteName = "puppy_clinic_scar_0" + (tType+1).ToString();
			tSpriteSelf.MakePixelPerfect();
			// Each scar type shifts the sprite, so tType 2 places it at (-7, 6, 0).
			tSpriteSelf.transform.localPosition = new Vector3(-5 - tType,-14 + tType * 10,0f);
			targetSpriteIndex = tType + 1;
			break;
		}
	}
}
