/*
 * Drives a character's legacy Animation component and this GameObject's AudioSource: it plays
 * single clips, looping clips and sequences of clips looked up in GameData by animation type. Each
 * public play method first stops the running sequence coroutines, by name or through the stored
 * handle, so one sequence at a time drives the Animation. It then cross-fades over 0.1 s and plays
 * the matching sound loaded from Resources. Sequence coroutines wait until the clip stops or for
 * its length, then pick the next clip at random, in a cycle or once through.
 * InitAnimationCompoment must run before any play call, because it sets mCharacterAnimation and
 * mData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameAnimPlayerController : MonoBehaviour
{
	#region GameAnimPlayerControllerAttributes

	//角色动画控制部分
	private Animation mCharacterAnimation;
	/// <summary>
	/// Name of the last clip started by PlayCharacterAnim or PlayCharacterOneAnim, empty until
	/// then; used to rewind that clip on the next call and by AutoPlayAnims to wait for it.
	/// </summary>
	private string mCurAnimName = string.Empty;
	private GameData mData;

	//播放动画序列部分
	private List<GameSceneSimpleAnimData> mCurAnimNameList;
	/// <summary>
	/// Last index stored by RandomIndex, which redraws until the new index differs from this one.
	/// </summary>
	private int mCurAnimIndex;

	/// <summary>
	/// Set by PlayCharacterAnimsQueue; true makes AutoPlayAnims keep cycling the end list, false
	/// plays it once and holds its last clip.
	/// </summary>
	private bool mIsLoopList = true;
	private bool mIsNeedLoop;
	private bool mIsAutoPlaying;
	/// <summary>
	/// StopListAnims stops whatever this holds; it is not reset to null after stopping.
	/// </summary>
	private Coroutine mListAnimsCoroutine;

	/// <summary>
	/// Read by AutoPlayAnims and PlaySingleListAnims to choose how the list is walked.
	/// </summary>
	private AnimListPlayMode mPlayMode;
	/// <summary>
	/// Pass counter for the loop coroutines, which play a sound only when it equals 3.
	/// </summary>
	private int mPlayAniNum = 0;

	#endregion

	#region GameAnimPlayerControllerMethods

	private void Start()
	{
		// AutoPlayAnims calls Clear on this list, so it must exist before that coroutine runs.
		mCurAnimNameList = new List<GameSceneSimpleAnimData>();
	}

	//初始化角色动画组件
	public void InitAnimationCompoment(Transform pTargetTrans = null)
	{
		// Both branches load the shared animation data.
		if (pTargetTrans == null)
		{
			// With no target, this GameObject's own Animation is driven.
			mCharacterAnimation = GetComponent<Animation>();
			mData = GameData.SharedData;
			Debug.LogWarning("XXX");
		}
		else
		{
			// With a target, its Animation is driven while sounds still go through this
			// GameObject's AudioSource.
			mCharacterAnimation = pTargetTrans.GetComponent<Animation>();
			mData = GameData.SharedData;
		}
	}

	//播放角色动画（单动作播放）
	public void PlayCharacterAnim(GameCharacterAnimType pCharacterAnimType, WrapMode pCharacterAnimWrapMode = WrapMode.Once)
	{
		Debug.LogWarning("PlayCharacterAnim ");
		// Before InitAnimationCompoment has found an Animation, the call does nothing.
		if (mCharacterAnimation == null)
		{
			return;
		}
		if (!mIsAutoPlaying)
		{
			StopCoroutine("AutoPlayAnims");
		}
		StopCoroutine("PlayLoopAnimAndAudio");
		StopCoroutine("PlayLoopAnimListAndAudio");
		// This ends a PlayListAnims sequence; a running PlaySingleListAnims is not stopped here.
		StopListAnims();

		GameSceneSimpleAnimData tAnimData = mData.GameSceneAnimDatas(pCharacterAnimType);
		string tempName = tAnimData.TargetAnimName;
		string pAudioName = tAnimData.TargetAudionName;
		Debug.LogWarning("PlayCharacterAnim " + tempName);

		// The wrap mode is set on the clip state before fading in; AutoPlayAnims passes Loop so
		// its end clip keeps running.
		mCharacterAnimation[tempName].wrapMode = pCharacterAnimWrapMode;
		// For "jump10" the fade plays "jump1", yet the wrap mode above and the name recorded below
		// stay "jump10", so later IsPlaying and Rewind calls refer to "jump10".
		if (tempName == "jump10")
		{
			mCharacterAnimation.CrossFade("jump1", 0.1f);
		}
		else
		{
			mCharacterAnimation.CrossFade(tempName, 0.1f);
		}

		//播放动画对应的音效
		PlayAnimTargetAudio(pAudioName);

		//设置Rewind
		if (mCurAnimName != string.Empty && mCurAnimName != tempName)
		{
			// The previous clip goes back to Once and to its start, so its next fade-in plays from
			// the beginning and stops at the end unless a caller sets Loop again.
			mCharacterAnimation[mCurAnimName].wrapMode = WrapMode.Once;
			mCharacterAnimation.Rewind(mCurAnimName);
		}

		mCurAnimName = tempName;
	}

	/// <summary>
	/// Plays a clip by name with no null check on the Animation; the clip name doubles as the audio
	/// resource name, so a sound plays only if an AudioClip of that name exists.
	/// </summary>
	public void PlayCharacterOneAnim(string pTargetname, WrapMode pWrapMode = WrapMode.Once)
	{
		StopCoroutine("AutoPlayAnims");
		StopCoroutine("PlayLoopAnimAndAudio");
		StopCoroutine("PlayLoopAnimListAndAudio");
		StopListAnims();

		mCharacterAnimation[pTargetname].wrapMode = pWrapMode;
		mCharacterAnimation.CrossFade(pTargetname, 0.1f);
		PlayAnimTargetAudio(pTargetname);

		//设置Rewind
		if (mCurAnimName != string.Empty && mCurAnimName != pTargetname)
		{
			mCharacterAnimation[mCurAnimName].wrapMode = WrapMode.Once;
			mCharacterAnimation.Rewind(mCurAnimName);
		}

		mCurAnimName = pTargetname;
	}

	//播放动画队列 [快速获取主角动画队列]
	public void PlayCharacterAnimsQueue(GameCharacterAnimType pCharacterAnimType, GameCharacterAnimType pEndAnimType, bool pIsLoopSecond = true, AnimListPlayMode pMode = AnimListPlayMode.RandomList)
	{
		if (mCharacterAnimation == null)
		{
			return;
		}
		// Read later by AutoPlayAnims once the start clip has finished.
		mIsLoopList = pIsLoopSecond;
		mPlayMode = pMode;

		StopCoroutine("AutoPlayAnims");
		StopCoroutine("PlayLoopAnimAndAudio");
		StopCoroutine("PlayLoopAnimListAndAudio");

		// The start clip plays once; AutoPlayAnims, started after it so the stop calls here cannot
		// end it, waits for that clip and then moves to the end type.
		PlayCharacterAnim(pCharacterAnimType, WrapMode.Once);
		StartCoroutine("AutoPlayAnims", pEndAnimType);
	}

	//动画 组内动画 循环播放  play1-6
	public void PlayCharacterAnimListLoop(GameCharacterAnimType[] pCharacterAnimTypes)
	{
		if (mCharacterAnimation == null)
		{
			return;
		}
		// Starting at 3 makes the first pass play its sound.
		mPlayAniNum = 3;
		StopCoroutine("AutoPlayAnims");
		StopCoroutine("PlayLoopAnimAndAudio");
		StopCoroutine("PlayLoopAnimListAndAudio");
		StopListAnims();

		StartCoroutine("PlayLoopAnimListAndAudio", pCharacterAnimTypes);
	}

	/// <summary>
	/// Each pass picks a type at random, repeats allowed, and waits frame by frame until the clip
	/// stops; a clip in Loop mode keeps IsPlaying true, so the loop would stay on it.
	/// </summary>
	IEnumerator PlayLoopAnimListAndAudio(GameCharacterAnimType[] pCharacterAnimTypes)
	{
		while (true)
		{
			// The int overload excludes the upper bound, so any index from 0 to Length-1 can come
			// up.
			int tIndex = UnityEngine.Random.Range(0, pCharacterAnimTypes.Length);
			GameSceneSimpleAnimData pAnimData = mData.GameSceneAnimDatas(pCharacterAnimTypes[tIndex]);
			string pAnimName = pAnimData.TargetAnimName;
			string pAudioName = pAnimData.TargetAudionName;

			// Sound plays on passes 1, 4, 7 and so on: 3 gives sound and resets to 0, then the
			// counter climbs 1, 2, 3 before the next sound.
			if (mPlayAniNum == 3)
			{
				PlayAnimTargetAudio(pAudioName);
				mPlayAniNum = 0;
			}
			mPlayAniNum += 1;

			mCharacterAnimation.CrossFade(pAnimName, 0.1f);

			while (mCharacterAnimation.IsPlaying(pAnimName))
			{
				yield return new WaitForEndOfFrame();
			}
		}
	}

	//动画 循环播放 
	public void PlayCharacterAnimLoop(GameCharacterAnimType pCharacterAnimType)
	{
		if (mCharacterAnimation == null)
		{
			return;
		}
		mPlayAniNum = 3;
		StopCoroutine("AutoPlayAnims");
		StopCoroutine("PlayLoopAnimAndAudio");
		StopCoroutine("PlayLoopAnimListAndAudio");
		StopListAnims();

		StartCoroutine("PlayLoopAnimAndAudio", pCharacterAnimType);
	}

	/// <summary>
	/// Same scheme for one type; the data is looked up again on every pass.
	/// </summary>
	IEnumerator PlayLoopAnimAndAudio(GameCharacterAnimType pCharacterAnimType)
	{
		while (true)
		{
			GameSceneSimpleAnimData pAnimData = mData.GameSceneAnimDatas(pCharacterAnimType);
			string pAnimName = pAnimData.TargetAnimName;
			string pAudioName = pAnimData.TargetAudionName;

			//播放音乐
			if (mPlayAniNum == 3)
			{
				PlayAnimTargetAudio(pAudioName);
				mPlayAniNum = 0;
			}
			mPlayAniNum += 1;

			mCharacterAnimation.CrossFade(pAnimName, 0.1f);

			while (mCharacterAnimation.IsPlaying(pAnimName))
			{
				yield return new WaitForEndOfFrame();
			}
		}
	}

	//停止循环播放动画
	public void StopLoopAnimAndAudio()
	{
		// Only the loop coroutines and the sound stop; the clip already playing keeps running.
		StopCoroutine("PlayLoopAnimAndAudio");
		StopCoroutine("PlayLoopAnimListAndAudio");
		//在这里停止声音
		StopAnimTargetAudio();
	}

	//停止动画
	public void StopCharacterAnim()
	{
		// Clearing the flag lets the sequence coroutines that read it exit at their next check;
		// the OneAnim mode of PlaySingleListAnims and the loops in AutoPlayAnims do not read it.
		mIsNeedLoop = false;
		mCharacterAnimation.Stop();
		StopTargetAudio();
	}

	//自动播放列表动画
	IEnumerator AutoPlayAnims(GameCharacterAnimType pEndType)
	{
		// Waits for the start clip recorded by PlayCharacterAnim.
		while (mCharacterAnimation.IsPlaying(mCurAnimName))
		{
			yield return new WaitForEndOfFrame();
		}

		// None means only the start clip is played.
		if (pEndType == GameCharacterAnimType.None)
		{
			yield break;
		}

		// An end type can have a single clip, a list, or both; the single clip is played looped
		// first.
		if (mData.GameSceneAnimDatas(pEndType) != null)
		{
			// The flag keeps PlayCharacterAnim from stopping the AutoPlayAnims coroutine by name,
			// so the list code below still runs.
			mIsAutoPlaying = true;
			PlayCharacterAnim(pEndType, WrapMode.Loop);
			mIsAutoPlaying = false;
		}

		// Without a list, the looped single clip is left running.
		List<GameSceneSimpleAnimData> pTempList = mData.GameScenePlayerAnimDatas(pEndType);
		if (pTempList == null)
		{
			yield break;
		}

		mCurAnimNameList.Clear();
		// Copied so that changes to this list never touch the list held by GameData.
		mCurAnimNameList = new List<GameSceneSimpleAnimData>(pTempList);

		if (mIsLoopList)
		{
			switch (mPlayMode)
			{
				// These loops have no exit condition and end only when the coroutine is stopped;
				// they wait for the clip length rather than IsPlaying, so looped clips advance
				// too.
				case AnimListPlayMode.RandomList:
					//持续播放循环列表中的动画
					while (true)
					{
						int pTempIndex = UnityEngine.Random.Range(0, mCurAnimNameList.Count);
						//播放对应的音乐
						string pAudioName = mCurAnimNameList[pTempIndex].TargetAudionName;
						PlayAnimTargetAudio(pAudioName);

						// Length is the clip's length in seconds; a speed set through
						// SetCharacterAnimSpeed does not change this wait.
						float pAnimTime = mCharacterAnimation.GetClip(mCurAnimNameList[pTempIndex].TargetAnimName).length;

						mCharacterAnimation.CrossFade(mCurAnimNameList[pTempIndex].TargetAnimName, 0.1f);

						yield return new WaitForSeconds(pAnimTime);
					}
				case AnimListPlayMode.OneByOneCycle:
					int pCurIndex = 0;
					while (true)
					{
						//获取动画的实际长度，（默认结束时间的延迟时间）
						float pAnimTime = mCharacterAnimation.GetClip(mCurAnimNameList[pCurIndex].TargetAnimName).length;

						//播放对应的音乐
						string pAudioName = mCurAnimNameList[pCurIndex].TargetAudionName;
						PlayAnimTargetAudio(pAudioName);

						mCharacterAnimation.CrossFade(mCurAnimNameList[pCurIndex].TargetAnimName, 0.1f);
						// Wraps around: with 3 entries the order is 0, 1, 2, 0, 1, ...
						pCurIndex += 1;
						if (pCurIndex == mCurAnimNameList.Count)
						{
							pCurIndex = 0;
						}

						yield return new WaitForSeconds(pAnimTime);
					}
				// Any other mode ends the coroutine with the end clip still looping.
				default:
					break;
			}
		}
		else
		{
			int pIndex = 0;
			// Entries before the last play once each for their length, then the last one loops;
			// with 3 entries, 0 and 1 are timed and 2 is held.
			int pTotalAnimNum = mCurAnimNameList.Count - 1;
			while (pIndex < pTotalAnimNum)
			{
				//播放对应的音乐
				string pAudioName = mCurAnimNameList[pIndex].TargetAudionName;
				PlayAnimTargetAudio(pAudioName);

				//获取动画的实际长度，（默认结束时间的延迟时间）
				float pAnimTime = mCharacterAnimation.GetClip(mCurAnimNameList[pIndex].TargetAnimName).length;

				mCharacterAnimation.CrossFade(mCurAnimNameList[pIndex].TargetAnimName, 0.1f);
				yield return new WaitForSeconds(pAnimTime);
				pIndex += 1;
			}

			//单次播放动画，直接播放最后的音乐
			string pEndName = mCurAnimNameList[pTotalAnimNum].TargetAnimName;
			// Loop keeps the final clip running after the coroutine ends.
			mCharacterAnimation[pEndName].wrapMode = WrapMode.Loop;
			mCharacterAnimation.CrossFade(mCurAnimNameList[pTotalAnimNum].TargetAnimName, 0.1f);

			string pEndAudioName = mCurAnimNameList[pTotalAnimNum].TargetAudionName;
			PlayAnimTargetAudio(pEndAudioName);
		}
	}

	//播放从动画队列到动画队列的 总动画 开始在从队列中随机播放动画
	public void PlayCharacterAnimListToList(GameCharacterAnimType pFirstList, GameCharacterAnimType pEndList)
	{
		// mIsNeedLoop is the stop signal for PlayListAnims and the RandomList and OneByOneCycle
		// modes; StopCharacterAnim clears it.
		mIsNeedLoop = true;
		// Started with an IEnumerator rather than a name, so it is stopped through its stored
		// handle rather than by string.
		StopListAnims();
		mListAnimsCoroutine = StartCoroutine(PlayListAnims(pFirstList, pEndList));
	}

	/// <summary>
	/// Plays the first list once in order, then picks clips at random from the second list for as
	/// long as mIsNeedLoop stays true.
	/// </summary>
	IEnumerator PlayListAnims(GameCharacterAnimType pFirstListAnim, GameCharacterAnimType pEndListAnim)
	{
		//第一个列表中的动画组
		List<GameSceneSimpleAnimData> pTempList = mData.GameScenePlayerAnimDatas(pFirstListAnim);
		mCurAnimNameList = new List<GameSceneSimpleAnimData>(pTempList);
		//只能播放一次
		int pNum = 0;
		// The flag is checked only between clips, so clearing it mid-clip takes effect after the
		// current wait.
		while (pNum < mCurAnimNameList.Count && mIsNeedLoop)
		{
			//播放对应的音乐
			PlayAnimTargetAudio(mCurAnimNameList[pNum].TargetAudionName);
			//获取动画的实际长度，（默认结束时间的延迟时间）
			float pAnimTime = mCharacterAnimation.GetClip(mCurAnimNameList[pNum].TargetAnimName).length;
			mCharacterAnimation.CrossFade(mCurAnimNameList[pNum].TargetAnimName, 0.1f);
			yield return new WaitForSeconds(pAnimTime);
			pNum += 1;
		}

		//保证动作中断时不再播放
		if (!mIsNeedLoop)
		{
			yield break;
		}

		//第二个列表中的动画组
		pTempList = mData.GameScenePlayerAnimDatas(pEndListAnim);
		mCurAnimNameList = new List<GameSceneSimpleAnimData>(pTempList);

		//持续播放循环列表中的动画
		while (mIsNeedLoop)
		{
			int pTempIndex = UnityEngine.Random.Range(0, mCurAnimNameList.Count);
			//获取动画的实际长度，（默认结束时间的延迟时间）
			float pAnimTime = mCharacterAnimation.GetClip(mCurAnimNameList[pTempIndex].TargetAnimName).length;
			mCharacterAnimation.CrossFade(mCurAnimNameList[pTempIndex].TargetAnimName, 0.1f);
			//播放对应的音乐
			PlayAnimTargetAudio(mCurAnimNameList[pTempIndex].TargetAudionName);
			yield return new WaitForSeconds(pAnimTime);
		}
	}

	//播放动画 播放指定列表动画 播放方式
	public void PlayAnimationList(GameCharacterAnimType pAnimList, AnimListPlayMode pPlayMode)
	{
		// The list is passed as the single argument that a coroutine started by name accepts.
		List<GameSceneSimpleAnimData> pTempList = mData.GameScenePlayerAnimDatas(pAnimList);
		mPlayMode = pPlayMode;
		mIsNeedLoop = true;
		StopListAnims();

		// Stopping by name first means a new call replaces a running list sequence.
		StopCoroutine("PlaySingleListAnims");

		StartCoroutine("PlaySingleListAnims", pTempList);
	}

	//播放动画 播放指定列表动画 播放方式
	public void PlayAnimationList(List<GameSceneSimpleAnimData> pTempList, AnimListPlayMode pPlayMode)
	{
		mPlayMode = pPlayMode;
		mIsNeedLoop = true;
		StopListAnims();

		StopCoroutine("PlaySingleListAnims");

		StartCoroutine("PlaySingleListAnims", pTempList);
	}

	/// <summary>
	/// RandomList and OneByOneCycle go through PlayCharacterOneAnim, which rewinds the previous
	/// clip and tries a sound named after the clip; OneAnim cross-fades directly with no sound.
	/// </summary>
	IEnumerator PlaySingleListAnims(List<GameSceneSimpleAnimData> pTempList)
	{
		//第一个列表中的动画组
		mCurAnimNameList = new List<GameSceneSimpleAnimData>(pTempList);

		Debug.LogWarning("num " + mCurAnimNameList.Count);
		switch (mPlayMode)
		{
			case AnimListPlayMode.RandomList:
				//持续播放循环列表中的动画
				while (mIsNeedLoop)
				{
					int pTempIndex = UnityEngine.Random.Range(0, mCurAnimNameList.Count);

					float pAnimTime = mCharacterAnimation.GetClip(mCurAnimNameList[pTempIndex].TargetAnimName).length;
					// PlayCharacterOneAnim defaults to Once, so each clip ends on its own before
					// the next starts.
					PlayCharacterOneAnim(mCurAnimNameList[pTempIndex].TargetAnimName);

					//获取动画的实际长度，（默认结束时间的延迟时间）
					yield return new WaitForSeconds(pAnimTime);
				}
				break;
			case AnimListPlayMode.OneByOneCycle:
				int pCurIndex = 0;
				// These modes run only while mIsNeedLoop is true; PlayAnimationList sets it.
				while (mIsNeedLoop)
				{
					//获取动画的实际长度，（默认结束时间的延迟时间）
					float pAnimTime = mCharacterAnimation.GetClip(mCurAnimNameList[pCurIndex].TargetAnimName).length;
					PlayCharacterOneAnim(mCurAnimNameList[pCurIndex].TargetAnimName);

					//获取下一个位置
					pCurIndex += 1;
					if (pCurIndex == mCurAnimNameList.Count)
					{
						pCurIndex = 0;
					}

					yield return new WaitForSeconds(pAnimTime);
				}
				break;
			case AnimListPlayMode.OneAnim:
				int pIndex = 0;
				// pTime starts at 0, so the first clip starts on the first frame.
				float pTime = 0f;
				while (pIndex < mCurAnimNameList.Count)
				{
					if (pTime < Time.time)
					{
						float pAnimTime = mCharacterAnimation.GetClip(mCurAnimNameList[pIndex].TargetAnimName).length;

						mCharacterAnimation.CrossFade(mCurAnimNameList[pIndex].TargetAnimName, 0.1f);
						Debug.LogWarning(" anim num " + mCurAnimNameList[pIndex].TargetAnimName + " time " + pAnimTime);

						//播放完成
						pIndex += 1;
						// Next clip is due after this one's length: a 2 s clip started at 10 s
						// sets 12, and the next starts on the first frame after 12 s.
						pTime = Time.time + pAnimTime;
					}

					yield return new WaitForEndOfFrame();
				}
				break;
			default:
				break;
		}
	}

	//播放对应的动画的音效
	private void PlayAnimTargetAudio(string pTempName)
	{
		// An empty name plays nothing; a sound already playing is left as is.
		if (pTempName == string.Empty)
		{
			return;
		}
		if (!GameMainController.SharedController.MusicIsOn)
		{
			return;
		}
		AudioSource pTempPlayer = transform.GetComponent<AudioSource>();
		if (pTempPlayer == null)
		{
			// The AudioSource is created on first use.
			pTempPlayer = gameObject.AddComponent<AudioSource>();
		}
		AudioClip tempClip = Resources.Load(pTempName, typeof(AudioClip)) as AudioClip;
		if (tempClip == null)
		{
			// A missing resource leaves the current sound playing.
			return;
		}

		// Sounds played here never loop, even when the clip does.
		pTempPlayer.loop = false;
		pTempPlayer.clip = tempClip;
		pTempPlayer.Play();
	}

	//停止播放对应的动画的音效
	private void StopAnimTargetAudio()
	{
		AudioSource pTempPlayer = transform.GetComponent<AudioSource>();
		if (pTempPlayer == null)
		{
			pTempPlayer = gameObject.AddComponent<AudioSource>();
		}

		pTempPlayer.Stop();
	}

	//判断是否是播放某个动画
	public bool IsPlayingAnimation(string pAniName)
	{
		// A name with no clip logs an error and reports false instead of asking the Animation.
		if (mCharacterAnimation.GetClip(pAniName) == null)
		{
			Debug.LogError("GameAnimPlayerController find animation clip error !");
			return false;
		}

		return mCharacterAnimation.IsPlaying(pAniName);
	}

	//获取动画时间
	public float TargetAnimClipLength(string pAniName)
	{
		if (mCharacterAnimation.GetClip(pAniName) == null)
		{
			Debug.LogError("GameAnimPlayerController find animation clip error !");
			// A missing clip gives 100 rather than an exception.
			return 100f;
		}
		return mCharacterAnimation.GetClip(pAniName).length;
	}

	#endregion

	#region GameAnimPlayerControllerTools

	private void StopListAnims()
	{
		// Stops only the PlayListAnims coroutine held in the handle; coroutines started by name
		// need StopCoroutine with their name.
		if (mListAnimsCoroutine != null)
		{
			StopCoroutine(mListAnimsCoroutine);
		}
	}

	private void SetListCurAnim()
	{
	}

	//随机选一个动画
	private void RandomIndex(bool pIsDefferent = false)
	{
		// Redraws recursively until the index differs from mCurAnimIndex: with 4 entries and 2
		// stored, drawing 2 again draws once more.
		int tempIndex = UnityEngine.Random.Range(0, mCurAnimNameList.Count);
		if (tempIndex == mCurAnimIndex)
		{
			RandomIndex(true);
		}
		else
		{
			mCurAnimIndex = tempIndex;
		}
	}

	//设置动画播放速度
	public void SetCharacterAnimSpeed(GameCharacterAnimType pCharacterAnimType, float pAnimSpeedValue)
	{
		if (mCharacterAnimation == null)
		{
			return;
		}

		string tempName = mData.GameSceneAnimDatas(pCharacterAnimType).TargetAnimName;
		// Speed is stored on the clip state and stays for later plays of that clip.
		mCharacterAnimation[tempName].speed = pAnimSpeedValue;
	}

	//播放音乐
	public void PlayTargetAudio(AudioClip pAudioClip, bool pIsLoop = false, bool pIsOneShot = false, float pVolume = 1f)
	{
		AudioSource tempPlayer = transform.GetComponent<AudioSource>();
		if (tempPlayer == null)
		{
			// The AudioSource is created even when the clip turns out to be null.
			tempPlayer = gameObject.AddComponent<AudioSource>();
		}
		if (pAudioClip == null)
		{
			return;
		}

		if (pIsOneShot)
		{
			// One-shot sounds leave the source's clip, loop and volume settings untouched and may
			// overlap the current sound.
			tempPlayer.PlayOneShot(pAudioClip, pVolume);
			return;
		}

		// Otherwise the new clip replaces whatever the source was playing.
		tempPlayer.volume = pVolume;
		tempPlayer.loop = pIsLoop;
		tempPlayer.clip = pAudioClip;
		tempPlayer.Play();
	}

	//停止播放音乐
	public void StopTargetAudio()
	{
		AudioSource tempPlayer = transform.GetComponent<AudioSource>();
		if (tempPlayer == null)
		{
			tempPlayer = gameObject.AddComponent<AudioSource>();
		}

		tempPlayer.Stop();
	}

	//设置获取音乐长度
	public float GetTargetAudioClipLength()
	{
		return 1f;
	}

	//获取列表动画播放完成需要的时间
	public float GetTargetAnimListLength(List<GameSceneSimpleAnimData> pListData)
	{
		float tTotalLength = 0f;

		foreach (GameSceneSimpleAnimData pData in pListData)
		{
			// Sums the clip lengths at normal speed: clips of 1.5 s and 2 s give 3.5.
			tTotalLength += mCharacterAnimation.GetClip(pData.TargetAnimName).length;
		}

		return tTotalLength;
	}

	#endregion
}
