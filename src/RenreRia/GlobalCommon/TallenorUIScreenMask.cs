/*
 * Controls a screen mask drawn by a UITexture on the same object: its color, whether its collider
 * takes clicks, and timed alpha fades. A click on the collider is forwarded to onMaskClicked.
 * StartFadeMask stops the fade it started before, so fades started through it do not overlap. Each
 * fade switches straight to the target color's RGB and moves alpha along the shape of fadeCurve.
 */
using UnityEngine;
using System;
using System.Collections;


namespace RenreRia.GlobalCommon
{
	[ExecuteInEditMode,
	 AddComponentMenu("RenreRia/Global Common/UI/Screen Mask")]
	public class TallenorUIScreenMask : MonoBehaviour
	{
		private UITexture mMaskUiTexture;
		private Coroutine mFadeCoroutine;
		public AnimationCurve fadeCurve;

		public Action onMaskClicked;



		#region Call Back Functions
		private void OnClick()
		{
			if(onMaskClicked != null) onMaskClicked();
		}
		#endregion


		#region Public Methods
		public Color MaskColor
		{
			get{return MaskUiTexture.color;}
			set{MaskUiTexture.color = value;}
		}

		public bool ColliderEnabled
		{
			get
			{
				return GetComponent<Collider>() != null && GetComponent<Collider>().enabled;
			}
			set
			{
				if(GetComponent<Collider>() != null)
				{
					GetComponent<Collider>().enabled = value;
				}
			}
		}

		public void StartFadeMask(Color pToColor, float pDuration)
		{
			if(mFadeCoroutine != null)
			{
				StopCoroutine(mFadeCoroutine);
			}
			mFadeCoroutine = StartCoroutine(FadeMask(pToColor, pDuration));
		}

		public IEnumerator FadeMask(Color pToColor, float pDuration)
		{
			float tTargetAlpha = pToColor.a;
			Color tAlphaColor = pToColor;
			// The RGB channels jump to the target at once; only alpha is animated, starting from
			// the mask's current alpha.
			tAlphaColor.a = MaskColor.a;

			// The curve is sampled across its own time span, from 0 to its last key's time,
			// however long the fade lasts.
			float tCurveLength = fadeCurve.keys[fadeCurve.keys.Length-1].time;
			float tCurveTargetValue = fadeCurve.Evaluate(tCurveLength);
			float tCurveVar = tCurveTargetValue - fadeCurve.Evaluate(0);
			float tAlphaVar = tTargetAlpha - tAlphaColor.a;
			float tElapsed = 0;
			while(tElapsed < pDuration)
			{
				// The wait comes before each step, so the first change shows up a frame after the
				// fade starts.
				yield return new WaitForEndOfFrame();
				tElapsed += RealTime.deltaTime;
				float tCurveValue = fadeCurve.Evaluate(tElapsed / pDuration * tCurveLength);
				// Maps the curve's progress onto the alpha range. For a linear curve from 0 to 1
				// over time 1, alpha going 0 to 1, and half the duration elapsed, the curve gives
				// 0.5, so alpha = 1 - (1 - 0.5) / 1 * 1 = 0.5.
				tAlphaColor.a = tTargetAlpha - (tCurveTargetValue - tCurveValue) / tCurveVar * tAlphaVar;
				MaskColor = tAlphaColor;
			}
			// Ends exactly on the target alpha even when the last step ran past the duration.
			tAlphaColor.a = tTargetAlpha;
			MaskColor = tAlphaColor;
		}
		#endregion



		private UITexture MaskUiTexture
		{
			get
			{
				if(mMaskUiTexture == null)
				{
					mMaskUiTexture = GetComponent<UITexture>();
				}
				return mMaskUiTexture;
			}
		}
	}
}
