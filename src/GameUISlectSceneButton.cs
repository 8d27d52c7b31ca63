/*
 * A scene-select button that stores a selected flag and switches its UISprite between the normal
 * and selected sprite names when Select is set.
 */
using UnityEngine;

public class GameUISlectSceneButton : MonoBehaviour {
	
	private bool mSelect = false;
	public string mNormalSpriteName;
	public string mSelectSpriteName;
	
	public GameButtonId mButtonId;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public bool Select{
		get{
			return mSelect;	
		}
		set{
			mSelect = value;
			
			if(mSelect)
			{
				GetComponent<UISprite>().spriteName = mSelectSpriteName;
			}
			else
			{
				GetComponent<UISprite>().spriteName = mNormalSpriteName;
			}
		}
	}
}
