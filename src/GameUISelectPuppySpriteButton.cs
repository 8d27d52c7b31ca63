/*
 * A puppy selection tile that swaps its background and name sprites between normal and selected
 * names. It shows a lock overlay while GameData reports the puppy as not obtained.
 */
using UnityEngine;

public class GameUISelectPuppySpriteButton : MonoBehaviour {

	private bool mIsSelect = false;
	public UISprite mPuppyBG;
	public UISprite mPuppyNameBG;
	public string mPuppyBStr;
	public string mPuppyBGSelectStr;
	public string mPuppyNameBGStr;
	public string mPuppyNameBGSelectStr;
	public GameObject mLockGameObject;
	public ParticleSystem mSelectParticle;
	
	public GamePuppyId mPuppyId;
	
	private bool mObtained = false;
	
	// Use this for initialization
	void Start () {
		setLockEnable();
	}
	
	/// <summary>
	/// The setter swaps both sprites to match the new flag; the getter only returns the flag.
	/// </summary>
	public bool IsSlect{
		get{
			return mIsSelect;	
		}
		set{
			mIsSelect = value;
			if(mIsSelect){
				mPuppyBG.spriteName = mPuppyBGSelectStr;
                Debug.LogWarning(mPuppyBG.spriteName);
				mPuppyNameBG.spriteName = mPuppyNameBGSelectStr;
			}else{
				mPuppyBG.spriteName = mPuppyBStr;
				mPuppyNameBG.spriteName = mPuppyNameBGStr;
			}
		}
	}
	
	/// <summary>
	/// Applies the selected sprites without changing mIsSelect, so IsSlect still reads its previous
	/// value.
	/// </summary>
	public void setSelectState()
	{
		mPuppyBG.spriteName = mPuppyBGSelectStr;
        Debug.LogWarning(mPuppyBG.spriteName);
		mPuppyNameBG.spriteName = mPuppyNameBGSelectStr;
	}
	
	/// <summary>
	/// Runs at Start; call it again after a puppy is obtained to refresh mObtained and the lock
	/// overlay.
	/// </summary>
	public void setLockEnable()
	{
		mObtained = GameData.SharedData.isPuppyObtained(mPuppyId);
		
		if(mObtained)
		{
			mLockGameObject.SetActive(false);
		}
		else
		{
			mLockGameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Reflects the value cached by the most recent setLockEnable call.
	/// </summary>
	public bool isLock()
	{
		return !mObtained;
	}
	
}
