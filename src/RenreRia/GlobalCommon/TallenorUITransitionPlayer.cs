/*
 * Runs show and hide transitions for a UI object through a four-state machine: Hide, Appear, Show
 * and Disappear. A transition plays the named clip on the Animation component if that clip exists;
 * otherwise it runs the supplied coroutine function, and with neither it completes at once.
 * Reversing mid-transition starts the opposite transition from the mirrored point, so a
 * half-played hide turns into a half-played show. The immediate and coroutine paths finish through
 * OnAppeared or OnDisappeared, which set the resting state and raise the matching callback.
 */
using UnityEngine;
using System;
using System.Collections;


namespace RenreRia.GlobalCommon
{
	[ExecuteInEditMode,
	 AddComponentMenu("RenreRia/Global Common/UI/Transition Player")]
	public class TallenorUITransitionPlayer : MonoBehaviour
	{
		public enum GameUIPanelStatus
		{
			Hide,
			Appear,
			Show,
			Disappear,
		}

		/// <summary>
		/// A coroutine transition receives its normalized start point, 0 for a fresh start and
		/// later for a reversal. Invoking the end action it is given is what moves the player into
		/// its resting state.
		/// </summary>
		public delegate IEnumerator TransitionCoroutneFunc(float pNormalizedTime, Action pEndAction);


		/// <summary>
		/// Starts as Hide, the enum's first value, so a new player reports IsHided.
		/// </summary>
		private GameUIPanelStatus mPanelStatus;

		public string appearAnimationClip;
		public string disappearAnimationClip;
		public TransitionCoroutneFunc appearCoroutneFunc;
		public TransitionCoroutneFunc disappearCoroutneFunc;

		public Action<TallenorUITransitionPlayer> onUIAppeared;
		public Action<TallenorUITransitionPlayer> onUIDisappeared;



		#region Call Back Functions
		/// <summary>
		/// Raises the appeared event.
		/// </summary>
		private void OnAppeared()
		{
			// Also reached straight away when there is neither a clip nor a coroutine. It is
			// called again from Show as well, which re-raises the callback without any animation.
			mPanelStatus = GameUIPanelStatus.Show;
			if(onUIAppeared != null)
			{
				onUIAppeared(this);
			}
		}

		/// <summary>
		/// Raises the disappeared event.
		/// </summary>
		private void OnDisappeared()
		{
			mPanelStatus = GameUIPanelStatus.Hide;
			if(onUIDisappeared != null)
			{
				onUIDisappeared(this);
			}
		}
		#endregion



		/// <summary>
		/// Gets a value indicating whether this instance is hided.
		/// </summary>
		/// <value><c>true</c> if this instance is hided; otherwise, <c>false</c>.</value>
		public bool IsHided
		{
			get{return mPanelStatus == GameUIPanelStatus.Hide;}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is showed.
		/// </summary>
		/// <value><c>true</c> if this instance is showed; otherwise, <c>false</c>.</value>
		public bool IsShowed
		{
			get{return mPanelStatus == GameUIPanelStatus.Show;}
		}



		/// <summary>
		/// Appear this instance.
		/// </summary>
		public void Appear()
		{
			AnimationState tAppearAs = GetComponent<Animation>() == null ? null : GetComponent<Animation>()[appearAnimationClip];
			// There is no case for Appear, so calling this again while appearing leaves the
			// running transition alone.
			switch(mPanelStatus)
			{
				case GameUIPanelStatus.Hide:
					if(tAppearAs != null)
					{
						// Rewinds the clip to its start before playing, so an earlier run cannot
						// leave it at its end.
						tAppearAs.normalizedTime = 0;
						mPanelStatus = GameUIPanelStatus.Appear;
						GetComponent<Animation>().Play(tAppearAs.name);
					}
					else if(appearCoroutneFunc != null)
					{
						mPanelStatus = GameUIPanelStatus.Appear;
						StartCoroutine(appearCoroutneFunc(0, OnAppeared));
					}
					else
					{
						OnAppeared();
					}
					break;
				case GameUIPanelStatus.Show:
					OnAppeared();
					break;
				case GameUIPanelStatus.Disappear:
					AnimationState tDisappearAs = GetComponent<Animation>() == null ? null : GetComponent<Animation>()[disappearAnimationClip];
					// Mirrors the hide's progress: a disappear clip at 0.3 starts the appear at
					// 0.7. With no disappear clip, such as after a coroutine hide, the start point
					// is 0.
					float tNormaizedTime = tDisappearAs == null ? 0 : 1 - tDisappearAs.normalizedTime;
					if(tAppearAs != null)
					{
						tAppearAs.normalizedTime = tNormaizedTime;
						mPanelStatus = GameUIPanelStatus.Appear;
						GetComponent<Animation>().Play(tAppearAs.name);
					}
					else if(appearCoroutneFunc != null)
					{
						mPanelStatus = GameUIPanelStatus.Appear;
						StartCoroutine(appearCoroutneFunc(tNormaizedTime, OnAppeared));
					}
					else
					{
						OnAppeared();
					}
					break;
			}
		}

		/// <summary>
		/// Disappear this instance.
		/// </summary>
		public void Disappear()
		{
			AnimationState tDisappearAs = GetComponent<Animation>() == null ? null : GetComponent<Animation>()[disappearAnimationClip];
			switch(mPanelStatus)
			{
				// Already hidden, so only the callback is raised again.
				case GameUIPanelStatus.Hide:
					OnDisappeared();
					break;
				case GameUIPanelStatus.Appear:
					AnimationState tAppearAs = GetComponent<Animation>() == null ? null : GetComponent<Animation>()[appearAnimationClip];
					// Mirrors in the same way as Appear: an appear clip at 0.75 starts the
					// disappear at 0.25.
					float tNormaizedTime = tAppearAs == null ? 0 : 1 - tAppearAs.normalizedTime;
					if(tDisappearAs != null)
					{
						tDisappearAs.normalizedTime = tNormaizedTime;
						mPanelStatus = GameUIPanelStatus.Disappear;
						GetComponent<Animation>().Play(tDisappearAs.name);
					}
					else if(disappearCoroutneFunc != null)
					{
						mPanelStatus = GameUIPanelStatus.Disappear;
						StartCoroutine(disappearCoroutneFunc(tNormaizedTime, OnDisappeared));
					}
					else
					{
						OnDisappeared();
					}
					break;
				case GameUIPanelStatus.Show:
					if(tDisappearAs != null)
					{
						tDisappearAs.normalizedTime = 0;
						mPanelStatus = GameUIPanelStatus.Disappear;
						GetComponent<Animation>().Play(tDisappearAs.name);
					}
					else if(disappearCoroutneFunc != null)
					{
						mPanelStatus = GameUIPanelStatus.Disappear;
						StartCoroutine(disappearCoroutneFunc(0, OnDisappeared));
					}
					else
					{
						OnDisappeared();
					}
					break;
			}
		}
	}
}
