/*
 * Replaces a UISprite's atlas with one loaded from Resources, using the localized text for key as
 * the path. It runs on Start and on every later enable.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	[AddComponentMenu("RenreRia/Global Common/UI/UIAtlas - Localize")]
	[ExecuteInEditMode]
	[RequireComponent(typeof(UISprite))]
	public class TallenorUIAtlasLocalize : MonoBehaviour
	{
		public string key;
		private bool mStarted = false;

		public string value
		{
			set
			{
				// Null text leaves the atlas unchanged, and a path that fails to load only logs a
				// warning.
				if(value != null)
				{
					var spriteBackground = GetComponent<UISprite>();
					if (spriteBackground != null)
					{
						var newAtlas = (UIAtlas)Resources.Load(value, typeof(UIAtlas));
						if (newAtlas != null)
						{
							spriteBackground.atlas = newAtlas;
							spriteBackground.MakePixelPerfect();
						}
						else
						{
							UnityEngine.Debug.LogWarning("Load Atlas Failed. [" + value + "] must be placed in Resources folder.");
						}
					}
				}
			}
		}

		void OnEnable()
		{
			// OnEnable runs before Start; the flag skips that first call so localizing happens
			// once in Start and then on each re-enable.
			if (mStarted)
			{
				OnLocalize();
			}
		}

		void Start()
		{
			mStarted = true;
			OnLocalize();
		}

		void OnLocalize()
		{
			if (!string.IsNullOrEmpty(key))
			{
				value = Localization.Get(key);
			}
		}
	}
}
