/*
 * A two-state switch button with four sprite looks: on or off, each either normal or pressed. IsOn
 * shows the normal sprite for the new state, then reapplies the current press state so a held
 * button shows the pressed variant for that state. Pressing swaps to the selected sprite for the
 * current state, or scales the object when that state has no selected sprite. Init runs from the
 * widget base's Start: it fills in missing data, then applies the press state and then the on
 * state.
 */
using UnityEngine;


namespace RenreRia.GlobalCommon
{
	[AddComponentMenu("RenreRia/Global Common/UI/Sprite Button - Switch")]
	public class TallenorUISwitchSpriteButton : TallenorUIWidget<TallenorUISwitchSpriteButtonData>
	{
		public UISprite target;

		public bool isOn = false;
		public Vector3 selectedScaleRatio = new Vector3(1.1f, 1.1f, 1.1f);

		private bool mIsPressed = false;
		private Vector3 mScale;

		public virtual bool IsOn
		{
			get
			{
				return isOn;
			}
			set
			{
				// Read before any change so the press look can be put back after the on or off
				// normal sprite replaces it.
				bool tIsPressed = Pressed;

				isOn = value;
				if(enabled && Target != null)
				{
					if(isOn)
					{
						// Only a null name skips the swap; an empty name is still assigned.
						if(contentData.normalSprite != null)
						{
							Target.spriteName = contentData.normalSprite;
							if(pixelSnap && !string.IsNullOrEmpty(Target.spriteName))
							{
								Target.MakePixelPerfect();
							}
						}
					}
					else if(contentData.offNormalSprite != null)
					{
						Target.spriteName = contentData.offNormalSprite;
						if(pixelSnap && !string.IsNullOrEmpty(Target.spriteName))
						{
							Target.MakePixelPerfect();
						}
					}
				}

				// Restores the press visual for the new state; for example, a pressed button
				// turned off shows offSelectedSprite rather than offNormalSprite when that name is
				// set.
				Pressed = tIsPressed;
			}
		}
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
					// The mode follows the current state: when on with an empty selectedSprite the
					// object scales, and when off with a set offSelectedSprite the sprites swap.
					if(UsingScale)
					{
						transform.localScale = mIsPressed ? Vector3.Scale(Scale, selectedScaleRatio) : Scale;
					}
					else
					{
						if(isOn)
						{
							Target.spriteName = mIsPressed ? contentData.selectedSprite : contentData.normalSprite;
						}
						else
						{
							Target.spriteName = mIsPressed ? contentData.offSelectedSprite : contentData.offNormalSprite;
						}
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
				contentData = new TallenorUISwitchSpriteButtonData(string.Empty, string.Empty, string.Empty, string.Empty);
			}
			if(string.IsNullOrEmpty(contentData.normalSprite))
			{
				contentData.normalSprite = Target.spriteName;
			}
			Target.spriteName = contentData.normalSprite;
			Pressed = mIsPressed;
			// Runs after Pressed, and IsOn itself reapplies Pressed, so the final look reflects
			// both flags.
			IsOn = isOn;
		}
		#endregion



		protected bool UsingScale
		{
			get{return Target == null || (isOn ? string.IsNullOrEmpty(contentData.selectedSprite) : string.IsNullOrEmpty(contentData.offSelectedSprite));}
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
				if(mScale == Vector3.zero)
				{
					// Zero means not read yet; the first read fixes the unpressed scale.
					mScale = transform.localScale;
				}
				return mScale;
			}
		}
	}
}
