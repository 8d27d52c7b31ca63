/*
 * Drives the on-screen hints for a bathroom step: a picture tip shown for a while, brush tips that
 * blink alongside arrow sprites, and a finger that slides toward a target using iTween. The tip
 * loops are coroutines that poll the shared mIsNeedStopTipEffect flag, so the Stop methods end
 * them by setting that flag. When mIsHaveComplete is set, both tip coroutines exit at once. The
 * finger and brush coroutines are started by name so they can later be stopped by the same name.
 */
using UnityEngine;
using System.Collections;

public class GameBathroomTipController : MonoBehaviour {
	public GameObject targetTipObj;					// 图片引导
	public GameObject[] targetBrushTipObjs;			// 刷子引导
	public GameObject[] BrushArrowTipSprite;
	public Vector3[] initArrowPos;					// 箭头的位置
	public GameObject fingerObj;					// 手引导
	
	/// <summary>
	/// Shared by the picture tip and the brush tip, so stopping either one also ends the other's
	/// loop at its next check.
	/// </summary>
	public bool mIsNeedStopTipEffect { get; set; }	// 是否需要停止
	public bool mIsHaveComplete { get; set; }		// 是否完成
		
	void Start ()
	{
	}
	
	private void ResetTransPosition(Transform pTrans)
	{
	}
	
	//-----------------------------------
	//开始图片提示
	//-----------------------------------
	public IEnumerator StartTipEffect()
	{
		if (mIsHaveComplete)
		{
			yield break;
		}
		
		mIsNeedStopTipEffect = false;

		int pFlashNum = 0;
		// The tip stays shown for up to 15 ticks of 0.1 s, about 1.5 s, then hides. A stop request
		// ends it at the next tick.
		while (!mIsNeedStopTipEffect && pFlashNum < 15)
		{
			targetTipObj.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			
			pFlashNum++;
		}
		
		targetTipObj.SetActive(false);
		
		yield break;
	}

	//-----------------------------------
	//停止图片提示
	//-----------------------------------
	public void StopTipEffect()
	{
		// The guard makes repeated calls harmless. Only the first call also hides the finger.
		if (!mIsNeedStopTipEffect)
		{
			mIsNeedStopTipEffect = true;
			
			StopFingerTip();
		}
	}

	//-----------------------------------
	//开始刷子提示
	//-----------------------------------
	public void startBrushTip()
	{
		// Started by name so that StopBrushTipsEffect can stop it with StopCoroutine.
		StartCoroutine ("StartBrushTipsEffect");
	}

	//-----------------------------------
	//	开启刷子特效
	//-----------------------------------
	public IEnumerator StartBrushTipsEffect()
	{
		if (mIsHaveComplete)
		{
			yield break;
		}
		
		for(int i=0;i<BrushArrowTipSprite.Length;i++){
			if(BrushArrowTipSprite[i]!=null){
				BrushArrowTipSprite[i].SetActive(true);
				// Arrows are matched to positions by index, so initArrowPos needs at least as many
				// entries as BrushArrowTipSprite.
				BrushArrowTipSprite[i].transform.localPosition = initArrowPos[i];
			}
		}
		
		mIsNeedStopTipEffect = false;

		int pFlashNum = 0;
		fingerObj.SetActive(true);
		// Three cycles of 0.25 s on and 0.25 s off, so the blinking lasts about 1.5 s unless it is
		// stopped sooner.
		while (!mIsNeedStopTipEffect && pFlashNum < 3)
		{
			for(int i=0 ;i< targetBrushTipObjs.Length;i++)
			{
				if(targetBrushTipObjs[i] != null)
				{
					targetBrushTipObjs[i].SetActive(true);
				}
			}
			yield return new WaitForSeconds(0.25f);

			for(int i=0;i<targetBrushTipObjs.Length;i++)
			{
				if(targetBrushTipObjs[i] != null)
				{
					targetBrushTipObjs[i].SetActive(false);
				}
			}
			yield return new WaitForSeconds(0.25f);
			
			pFlashNum++;
		}
		
		SetTipDisable();
		
		yield break;
	}

	/// <summary>
	/// Sets the tip disable.
	/// </summary>
	private void SetTipDisable()
	{
		for(int i=0;i<targetBrushTipObjs.Length;i++)
		{
			if(targetBrushTipObjs[i] != null)
			{
				targetBrushTipObjs[i].SetActive(false);
			}
		}
		for (int i=0; i<BrushArrowTipSprite.Length; i++)
		{
			if (BrushArrowTipSprite[i] != null)
			{
				BrushArrowTipSprite[i].SetActive(false);
			}
		}
	}

	public void StopBrushTipsEffect()
	{
		if (!mIsNeedStopTipEffect)
		{
			mIsNeedStopTipEffect = true;
			
			
			// Stops the blink at once instead of waiting for the flag check, then hides everything
			// right away.
			StopCoroutine ("StartBrushTipsEffect");
			
			SetTipDisable();
			
			StopFingerTip();
		}
	}
	
	//-----------------------------------
	//开始手指指向
	//-----------------------------------
	public void StartFingerTip(Vector3 pos)
	{
		StartCoroutine ("FingerTip", pos);
	}
	
	//-----------------------------------
	//开始手指指向
	//-----------------------------------
	public void StartBrushFingerTip(Vector3 pos)
	{
		StartCoroutine ("BrushFingerTip", pos);
	}
	
	//-----------------------------------
	// 刷子的动画
	//-----------------------------------
	private IEnumerator BrushFingerTip(Vector3 pos)
	{
		int i = 2;
		
		fingerObj.SetActive(true);
		
		while (i > 0)
		{
			// Each pass first snaps the finger back to just below and left of pos in world space.
			// The tween then moves it in local space.
			fingerObj.transform.position = pos - new Vector3(0.2f, 0.05f, 0f);
			// The target is the third arrow's start position, shifted 50 units left, so
			// initArrowPos must hold at least three entries.
			iTween.MoveTo(fingerObj, iTween.Hash("position", initArrowPos[2] + new Vector3(-50, 0, 0), "islocal", true, "time", 0.8f, "easetype", iTween.EaseType.linear));
			// Waits 1.3 s after a 0.8 s move, which leaves a 0.5 s pause before the second and
			// last pass.
			yield return new WaitForSeconds(1.3f);
			i--;
		}
		
		fingerObj.SetActive(false);
		
		yield break;
	}
	
	//-----------------------------------
	// 手指动画
	//-----------------------------------
	private IEnumerator FingerTip(Vector3 pos)
	{
		int i = 2;
		
		fingerObj.SetActive(true);
		
		while (i > 0)
		{
			fingerObj.transform.position = pos - new Vector3(0.2f, 0.05f, 0f);
			iTween.MoveTo(fingerObj, iTween.Hash("position", targetTipObj.transform.localPosition + new Vector3(-50, 0, 0), "islocal", true, "time", 0.8f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.3f);
			i--;
		}
		
		fingerObj.SetActive(false);
		
		yield break;
	}
	
	//-----------------------------------
	// 停止手指动画
	//-----------------------------------
	public void StopFingerTip()
	{
		fingerObj.SetActive (false);
		
		if (fingerObj.GetComponent<iTween> () != null) 
		{
			// Removing the iTween component stops a move that is still running.
			Destroy (fingerObj.GetComponent<iTween> ());
		}
		
		StopCoroutine ("BrushFingerTip");
		StopCoroutine ("FingerTip");
	}
}
