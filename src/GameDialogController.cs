/*
 * Runs a confirm dialog whose OK and cancel buttons, along with an outside back request, close it
 * through the main controller's ShowOrHideTip coroutine. Start caches the shared main controller
 * and game data and hooks both buttons' press events. It also mutes the dialog's click sounds when
 * music is off. SetTargetDataBySceneId fills the puppy sprite and tip text, and needs Start to
 * have run first.
 */
using UnityEngine;

public class GameDialogController : MonoBehaviour {
	
	private GameMainController mMainController;
	
	public GameObject buttonOkObj;
	public GameObject buttonCancleObj;
	
	public UISprite targetPuppySprite;
	public UILabel targetTipLabel;
	
	private GameData mData;
	
	private bool mIsWork;
	
	// Use this for initialization
	void Start () {
	
		if(GameMainController.SharedController != null)
		{
			mMainController = GameMainController.SharedController;
		}
		
		UIEventListener.Get(buttonOkObj).onPress = OnOkButtonClick;
		UIEventListener.Get(buttonCancleObj).onPress = OnCloseButtonClick;
		
		mData = GameData.SharedData;
		
		// When music is off, every UIPlaySound under the dialog's parent is disabled, so the
		// buttons play no click sound.
		if(!mMainController.MusicIsOn)
		{
			UIPlaySound[] sounds = transform.parent.GetComponentsInChildren<UIPlaySound>();
			
			for(int i=0; i < sounds.Length; i++)
			{
				sounds[i].enabled = false;
			}
		}
			
		
	
	}
    void OnOkButtonClick(GameObject pObj,bool pIsDown)
	{
		// Buttons act on release (pIsDown false), not on press.
		if(!pIsDown)
		{
			// mIsWork is set by whichever of OK, cancel or back comes first and is never cleared
			// in this class, so only one close coroutine ever starts.
			if(mIsWork)return;
			
			mIsWork = true;
			
			StartCoroutine(mMainController.ShowOrHideTip(false,true,gameObject));
			
		}
	}

		
	void OnCloseButtonClick(GameObject pObj,bool pIsDown)
	{
		if(!pIsDown)
		{
			if(mIsWork)return;
			
			mIsWork = true;
			
			StartCoroutine(mMainController.ShowOrHideTip(false,false,gameObject));
		
		}
	}

	
	
	public void ProgressBackEvent()
	{		
		if(mIsWork)return;
		
		mIsWork = true;
		
		StartCoroutine(mMainController.ShowOrHideTip(false,false,gameObject));
	}
	
	
	public void SetTargetDataBySceneId(string plabelText)
	{
		// The sprite name is looked up by the currently selected puppy index, and mData is only
		// set in Start.
		targetPuppySprite.spriteName = mData.SelectPuppyButtonNames[mData.CurSelectPuppy];
		targetTipLabel.text = plabelText;
		
	}
}
