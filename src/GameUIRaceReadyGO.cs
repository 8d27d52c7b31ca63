/*
 * Shows a 3, 2, 1, GO countdown on one sprite, playing a sound at each step and firing
 * onReadyGoFinish after GO. The two countdown coroutines differ only in their clock:
 * PlayStartReadyGO uses Time.time and PlayReadyGO uses RealTime.time. ShowReadyGO starts them by
 * name so that StopReadyGO can stop them by name. init must run first, because TimeCountChange
 * plays the tween that init fetches.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameUIRaceReadyGO : MonoBehaviour 
{
	/// <summary>
	/// Invoked once, after the GO step's 0.7 s hold completes.
	/// </summary>
	public Action onReadyGoFinish;
	public Action<GameAudioClipType> onPlayAudio;

	public UISprite mNumberSprObj;

	private UIPlayTween mReadyGOTween;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	/// <summary>
	/// Must run before ShowReadyGO; otherwise mReadyGOTween is unset when TimeCountChange uses it.
	/// </summary>
	public void init ()
	{
		Debug.LogWarning ("GameUIRaceReadyGO --> Start");
		mReadyGOTween = GetComponent<UIPlayTween> ();
	}

	/// <summary>
	/// Each of the four steps holds about 0.7 s of Time.time, about 2.8 s in all. The countdown
	/// does not advance while Time.timeScale is zero.
	/// </summary>
	IEnumerator PlayStartReadyGO()
	{
		float time = Time.time;
		TimeCountChange ("puppy_race_time_3");
		
		if(onPlayAudio != null)
		{
			onPlayAudio.Invoke(GameAudioClipType.Race_TimeReadyAudio);
		}
		while(Time.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		
		time = Time.time;
		TimeCountChange ("puppy_race_time_2");
		
		if(onPlayAudio != null)
		{
			onPlayAudio.Invoke(GameAudioClipType.Race_TimeReadyAudio);
		}
		while(Time.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		
		time = Time.time;
		TimeCountChange ("puppy_race_time_1");
		
		if(onPlayAudio != null)
		{
			onPlayAudio.Invoke(GameAudioClipType.Race_TimeReadyAudio);
		}
		while(Time.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		
		time = Time.time;
		TimeCountChange ("puppy_race_time_go");
		
		if(onPlayAudio != null)
		{
			onPlayAudio.Invoke(GameAudioClipType.Race_TimeGOyAudio);
		}
		while(Time.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if(onReadyGoFinish != null)
		{
			onReadyGoFinish();
		}
		
		yield break;
	}
	
	/// <summary>
	/// Stopping by string only affects coroutines started by name, as ShowReadyGO does.
	/// </summary>
	public void StopReadyGO(bool pIsStart)
	{
		if (pIsStart) {
			StopCoroutine ("PlayStartReadyGO");
		} else {
			StopCoroutine ("PlayReadyGO");
		}
	}

	public void ShowReadyGO (bool pIsStart)
	{
		if (pIsStart) {
			StartCoroutine("PlayStartReadyGO");
		} else {
			StartCoroutine("PlayReadyGO");
		}
	}

	/// <summary>
	/// Same sequence as PlayStartReadyGO, but timed with RealTime.time.
	/// </summary>
	IEnumerator PlayReadyGO ()
	{
		float time = RealTime.time;
		TimeCountChange ("puppy_race_time_3");

		if(onPlayAudio != null)
		{
			onPlayAudio.Invoke(GameAudioClipType.Race_TimeReadyAudio);
		}
		while(RealTime.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		
		time = RealTime.time;
		TimeCountChange ("puppy_race_time_2");
		
		if(onPlayAudio != null)
		{
			onPlayAudio.Invoke(GameAudioClipType.Race_TimeReadyAudio);
		}
		while(RealTime.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		
		time = RealTime.time;
		TimeCountChange ("puppy_race_time_1");
		
		if(onPlayAudio != null)
		{
			onPlayAudio.Invoke(GameAudioClipType.Race_TimeReadyAudio);
		}
		while(RealTime.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		
		time = RealTime.time;
		TimeCountChange ("puppy_race_time_go");
		
		if(onPlayAudio != null)
		{
			onPlayAudio.Invoke(GameAudioClipType.Race_TimeGOyAudio);
		}
		while(RealTime.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if(onReadyGoFinish != null)
		{
			onReadyGoFinish();
		}
		
		yield break;
	}
	
	void TimeCountChange (string pSpritename)
	{
		// Scale is reset to one before the tween replays forward, so each step starts from the
		// same size. MakePixelPerfect resizes to the new sprite's native size.
		mNumberSprObj.transform.localScale = Vector3.one;
		mNumberSprObj.spriteName = pSpritename;
		mNumberSprObj.MakePixelPerfect();
		mReadyGOTween.Play(true);
	}
}
