using System.Collections;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	/// <summary>
	/// Shows the promotion icons of TallenorAppShelfIconController on this object's renderer:
	/// the old icon fades out, the new one fades in. While enabled it is the controller's display
	/// function, so icons are only fetched while one is on screen.
	/// </summary>
	public class TallenorAdFadeDisplay : MonoBehaviour
	{
		/// <summary>
		/// Seconds for one fade, out or in.
		/// </summary>
		public float fadeTime = 0.5f;

		private Renderer mRenderer;
		private float mAlpha;

		#region Life Circles

		private void Awake()
		{
			mRenderer = GetComponent<Renderer>();
			// Nothing is shown until the first icon arrives.
			SetAlpha(0f);
		}

		private void OnEnable()
		{
			TallenorAppShelfIconController.DisplayAdCoroutneFunc = DisplayImage;
		}

		private void OnDisable()
		{
			// Another display may have taken over meanwhile; only our own function is removed.
			TallenorAppShelfIconController.ImageDisplayCoroutneFunc self = DisplayImage;
			if (TallenorAppShelfIconController.DisplayAdCoroutneFunc == self)
				TallenorAppShelfIconController.DisplayAdCoroutneFunc = null;
		}

		#endregion // Life Circles

		#region Internal Implelementation

		private IEnumerator DisplayImage(Texture2D pNewImage)
		{
			if (mAlpha > 0f)
				yield return StartCoroutine(Fade(mAlpha, 0f));

			if (mRenderer != null)
				mRenderer.material.mainTexture = pNewImage;

			yield return StartCoroutine(Fade(0f, 1f));
		}

		private IEnumerator Fade(float pFrom, float pTo)
		{
			float time = 0f;
			while (time < fadeTime)
			{
				time += Time.deltaTime;
				SetAlpha(Mathf.Lerp(pFrom, pTo, time / fadeTime));
				yield return null;
			}
			SetAlpha(pTo);
		}

		private void SetAlpha(float pAlpha)
		{
			mAlpha = pAlpha;
			if (mRenderer == null)
				return;

			Color color = mRenderer.material.color;
			color.a = pAlpha;
			mRenderer.material.color = color;
		}

		#endregion // Internal Implelementation
	}
}
