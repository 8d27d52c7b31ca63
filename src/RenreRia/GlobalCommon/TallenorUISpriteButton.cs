/*
 * A single-sprite button whose pressed look is either a sprite swap or a scale-up. When
 * contentData names a selected sprite, pressing swaps the target between the normal and selected
 * names. Otherwise pressing scales the object by selectedScaleRatio, but only when isUsingScale is
 * set. The target is the first UISprite found on this object or its children, and Init takes the
 * normal sprite name from the target's current sprite when none is given.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	[AddComponentMenu("RenreRia/Global Common/UI/Sprite Button")]
	public class TallenorUISpriteButton : TallenorUIWidget<TallenorUISpriteButtonData>
	{
		public UISprite target;

		public Vector3 selectedScaleRatio = new Vector3(1.1f, 1.1f, 1.1f);
		public bool isUsingScale = true;
		private bool mIsPressed = false;
		private Vector3 mScale;


		public override bool Pressed
		{
			get
			{
				return mIsPressed;
			}
			set
			{
				mIsPressed = value;
				if(enabled && Target != null)
				{
					if(UsingScale)
					{
						// With no selected sprite and isUsingScale off, a press changes nothing
						// visible, but the flag is still stored.
						if(isUsingScale)
						{
							transform.localScale = value ? Vector3.Scale(Scale, selectedScaleRatio) : Scale;
						}
					}
					else
					{
						Target.spriteName = value ? contentData.selectedSprite : contentData.normalSprite;
						if(pixelSnap && !string.IsNullOrEmpty(Target.spriteName))
						{
							Target.MakePixelPerfect();
						}
					}
				}
			}
		}
		public override int Depth
		{
			get{return Target == null ? 0 : Target.depth;}
			set
			{
				if(Target != null)
				{
					Target.depth = value;
				}
			}
		}


		#region Override Methods
		protected override void Init()
		{
			base.Init();
			if(contentData == null)
			{
				contentData = new TallenorUISpriteButtonData(string.Empty, string.Empty);
			}
			if(string.IsNullOrEmpty(contentData.normalSprite))
			{
				// Init needs a resolvable target, because it reads and writes the target's sprite
				// name without a null check.
				contentData.normalSprite = Target.spriteName;
			}
			Target.spriteName = contentData.normalSprite;
			// Reapplies the stored press state once data and target are in place, so the visuals
			// match the flag.
			Pressed = mIsPressed;
		}
		#endregion



		protected bool UsingScale
		{
			get{return Target == null || string.IsNullOrEmpty(contentData.selectedSprite);}
		}

		protected UISprite Target
		{
			get
			{
				if(target == null)
				{
					target = GetComponentInChildren<UISprite>();
				}
				return target;
			}
		}

		private Vector3 Scale
		{
			get
			{
				// Zero means not read yet; caching the first scale keeps presses from compounding.
				if(mScale == Vector3.zero)
				{
					mScale = transform.localScale;
				}
				return mScale;
			}
		}
	}
}
