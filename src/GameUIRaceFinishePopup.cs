/*
 * Runs the end-of-race popup. setFinishPopup stores the result, picks win or fail title art and a
 * replay button look, hides the title and buttons, then starts showPopupEffect. That coroutine
 * reveals the title, plays audio, and runs GetBoneEffect. GetBoneEffect counts the bone label up
 * one step every 0.03 s and starts GetGiftEffect each time the count reaches a multiple of the
 * bone unit. setFinishPopup sets mIsAddGiftNum true and GetBoneEffect clears it when counting
 * ends; showPopupEffect waits on that flag before logging an impression event and showing the
 * reset, OK and close buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameUIRaceFinishePopup : MonoBehaviour
{
	public Action<GameAudioClipType, bool> onPlayAudio;
	
	public UISprite TitleBGObj;
	public UISprite TitleObj;
	public UILabel BoneNumObj;
	public UILabel BoneUnitObj;
	public UILabel GiftNumObj;
	
	public GameObject mGiftIcon;
	
	public GameObject mFinalResetObj;
	public GameObject mFinalOKUiObj;
	public GameObject mFinalCloseUiObj;
	public GameObject mGiftObj;
	public ParticleSystem mGiftParticle;
	
	private bool mIsWin = false;
	private int mBoneUnit;
	private int mBoneNum;
	/// <summary>
	/// setFinishPopup resets neither this gift count nor mCurBoneNum, so a second call continues
	/// from the earlier values.
	/// </summary>
	public int mGifeNum = 0;
	
	private int mCurBoneNum = 0;
	public bool mIsAddGiftNum;
	
	public bool mIsCanReset = false;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void setFinishPopup(bool pIsWin, int pBoneUnit, int pBoneNum, int pGiftNum)
	{
		// Replay is offered when a rewarded video is ready, or in any case once all contents are
		// obtained.
		mIsCanReset = TallenorAdRewardController.SharedController.IsRvAdsReady();
		if (GameData.SharedData.IsAllContentsObtained ()) {
			mIsCanReset = true;
		}
		mIsAddGiftNum = true;
		mIsWin = pIsWin;
		mBoneUnit = pBoneUnit;
		mBoneNum = pBoneNum;
		
		if(mIsWin)
		{
			TitleBGObj.spriteName = "puppy_race_js_uis_bg_win";
			TitleObj.gameObject.GetComponent<UILocalize>().key = "uisprite_race_win";
		}
		else
		{
			TitleBGObj.spriteName = "puppy_race_js_uis_bg_fail";
			TitleObj.gameObject.GetComponent<UILocalize>().key = "uisprite_race_fail";
		}
		
		// The button's stored normal sprite and the sprite shown now are set to the same name.
		if(mIsCanReset)
		{
			mFinalResetObj.GetComponent<GameUISpriteIDButton>().contentData.normalSprite = "puppy_race_btn_replay";
			mFinalResetObj.GetComponent<UISprite>().spriteName = "puppy_race_btn_replay";
		}
		else
		{
			mFinalResetObj.GetComponent<GameUISpriteIDButton>().contentData.normalSprite = "puppy_race_btn_unreplay";
			mFinalResetObj.GetComponent<UISprite>().spriteName = "puppy_race_btn_unreplay";
		}
		
		// Everything starts hidden and is revealed step by step inside showPopupEffect.
		mFinalResetObj.SetActive(false);
		mFinalOKUiObj.SetActive(false);
		mFinalCloseUiObj.SetActive(false);
		mGiftObj.SetActive(false);
		TitleBGObj.gameObject.SetActive(false);
		
		// The label starts at mCurBoneNum, which GetBoneEffect then counts up toward mBoneNum.
		BoneNumObj.text = mCurBoneNum.ToString();
		BoneUnitObj.text = mBoneUnit.ToString();
		GiftNumObj.text = mGifeNum.ToString();
		
		StartCoroutine(showPopupEffect());
	}
	
	IEnumerator showPopupEffect()
	{
		yield return new WaitForSeconds(1f);
		
		TitleBGObj.gameObject.SetActive(true);
		// The title shrinks from three times its size to normal over one second, with an
		// overshooting ease.
		iTween.ScaleFrom(TitleBGObj.gameObject, iTween.Hash("scale", Vector3.one * 3, "time", 1f, "easetype", iTween.EaseType.easeOutBack));
		yield return new WaitForSeconds(0.6f);
		
		if(onPlayAudio !=null)
		{
			onPlayAudio(GameAudioClipType.Race_WinAudio, true);
		}
		
		yield return new WaitForSeconds(0.4f);
		
		yield return new WaitForEndOfFrame();
		// Yielding on GetBoneEffect keeps the buttons hidden until bone counting has finished.
		yield return StartCoroutine(GetBoneEffect());
		
		yield return new WaitForEndOfFrame();
		
		// Spins each frame until GetBoneEffect clears mIsAddGiftNum.
		while(mIsAddGiftNum)
		{
			yield return new WaitForEndOfFrame();
		}
		
		mFinalResetObj.SetActive(true);
		
		// The impression event name depends on whether replay was available, and the extra data is
		// keyed by the race scene name.
		if (mIsCanReset) {
			Dictionary<string, object> extraDict1 = new Dictionary<string, object>();
			extraDict1.Add(GameData.SharedData.mSceneName[GameSceneId.Race], "Race_Reset");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount ("Video_Item_Available_Impression", extraDict1);
		} else {
			Dictionary<string, object> extraDict1 = new Dictionary<string, object>();
			extraDict1.Add(GameData.SharedData.mSceneName[GameSceneId.Race], "Race_Reset");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount ("Video_Item_Not_Available_Impression", extraDict1);
		}
		
		mFinalOKUiObj.SetActive(true);
		mFinalCloseUiObj.SetActive(true);
		
		
		yield break;
	}
	
	IEnumerator GetBoneEffect()
	{
		// Example: with mBoneUnit 5 and mBoneNum 12, the loop counts from 1 to 12 and starts
		// GetGiftEffect at 5 and 10, which gives two gifts.
		while(mCurBoneNum < mBoneNum)
		{
			mCurBoneNum += 1;
			
			if(onPlayAudio != null)
			{
				onPlayAudio.Invoke(GameAudioClipType.Race_SocreAddingAudio, false);
			}
			
			BoneNumObj.text = mCurBoneNum.ToString();
			int pTemp = mCurBoneNum % mBoneUnit;
			if(mCurBoneNum > 0 && pTemp == 0)
			{
				// The gift coroutine is started without yielding, so gift animations overlap the
				// ongoing count.
				StartCoroutine(GetGiftEffect());
			}
			yield return new WaitForSeconds(0.03f);
		}
		
		mIsAddGiftNum = false;

		yield break;
	}
	
	/// <summary>
	/// Shows the gift animation and raises the gift count after 0.1 s. After 0.8 s more it hides
	/// the animation, then plays particles and audio and pulses the gift icon to 1.2x and back over
	/// 0.25 s each way.
	/// </summary>
	IEnumerator GetGiftEffect()
	{
		mGiftObj.SetActive(true);
		mGiftObj.GetComponent<Animation>().Play("UI_Race_GetGift");
		
		yield return new WaitForSeconds(0.1f);
		mGifeNum++;
		GiftNumObj.text = mGifeNum.ToString();
		
		yield return new WaitForSeconds(0.8f);
		mGiftObj.GetComponent<Animation>().Stop();
		mGiftObj.SetActive(false);
		
		mGiftParticle.Play();
		
		if(onPlayAudio != null)
		{
			onPlayAudio.Invoke(GameAudioClipType.Race_GetGiftAudio, true);
		}
		iTween.ScaleTo(mGiftIcon, iTween.Hash("scale", Vector3.one * 1.2f, "time", 0.25f, "easetype", iTween.EaseType.easeOutBack));
		yield return new WaitForSeconds(0.25f);
		iTween.ScaleTo(mGiftIcon, iTween.Hash("scale", Vector3.one * 1f, "time", 0.25f, "easetype", iTween.EaseType.easeOutBack));
	}
	

}
