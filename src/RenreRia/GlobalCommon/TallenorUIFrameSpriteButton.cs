/*
 * Drives a two-sprite button made of a frame sprite and a content sprite drawn one depth above it.
 * Both references are found lazily from this object and its children the first time either is
 * needed. Pressing swaps the frame between the normal and selected frame sprite names in
 * contentData. When no selected frame sprite is set, pressing instead scales the whole object from
 * its first-read scale. Init runs from the widget base's Start: it builds default data when none
 * is assigned, sets the frame's normal sprite and reapplies the stored press state.
 */
using UnityEngine;


namespace RenreRia.GlobalCommon
{
	[AddComponentMenu("RenreRia/Global Common/UI/Sprite Button - Frame")]
	public class TallenorUIFrameSpriteButton : TallenorUIWidget<TallenorUIFrameSpriteButtonData>
	{
		public UISprite target;
		public UISprite frameTarget;

		public Vector3 selectedScaleRatio = new Vector3(1.1f, 1.1f, 1.1f);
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
				// The flag is stored either way, but visuals change only on an enabled component
				// with a resolved frame, so Init can reapply the flag later.
				if(enabled && FrameTarget != null)
				{
					if(UsingScale)
					{
						// Scaling always starts from the cached base scale, so repeated presses do
						// not compound: base (1,1,1) with ratio 1.1 gives (1.1,1.1,1.1) when
						// pressed and exactly (1,1,1) again on release.
						transform.localScale = value ? Vector3.Scale(Scale, selectedScaleRatio) : Scale;
					}
					else
					{
						FrameTarget.spriteName = value ? contentData.frameSelectedSprite : contentData.frameNormalSprite;
						if(pixelSnap && !string.IsNullOrEmpty(FrameTarget.spriteName))
						{
							FrameTarget.MakePixelPerfect();
						}
					}
				}
			}
		}

		public override int Depth
		{
			get{return FrameTarget == null ? 0 : FrameTarget.depth;}
			set
			{
				if(FrameTarget != null)
				{
					FrameTarget.depth = value;
					if(Target != null)
					{
						// The content always sits one above the frame, so frame depth 4 puts the
						// content at depth 5.
						Target.depth = value+1;
					}
				}
			}
		}


		#region Override Methods
		protected override void Init()
		{
			base.Init();
			if(contentData == null)
			{
				contentData = new TallenorUIFrameSpriteButtonData(Target != null ? Target.spriteName : string.Empty, string.Empty, string.Empty);
			}
			FrameTarget.spriteName = contentData.frameNormalSprite;
			Pressed = mIsPressed;
		}
		#endregion



		protected bool UsingScale
		{
			get{return Target == null || string.IsNullOrEmpty(contentData.frameSelectedSprite);}
		}

		protected UISprite Target
		{
			get
			{
				if(target == null)
				{
					InitTarget();
				}
				return target;
			}
		}
		protected UISprite FrameTarget
		{
			get
			{
				if(frameTarget == null)
				{
					InitTarget();
				}
				return frameTarget;
			}
		}

		private void InitTarget()
		{
			// A UISprite on this object itself is taken as the frame first; otherwise the first
			// sprite whose lowercased name contains "frame" is used. Sprites are visited in
			// hierarchy order, so with no root sprite and children Icon then Frame, Icon becomes
			// the target and Frame the frame.
			if(target != null && frameTarget != null)
			{
				return;
			}

			var tUiSprite = GetComponent<UISprite>();
			if(frameTarget == null && tUiSprite != null)
			{
				frameTarget = tUiSprite;
			}

			var tUiSprites = GetComponentsInChildren<UISprite>();
			foreach(var tSprite in tUiSprites)
			{
				if(frameTarget == null && tSprite.name.ToLower().Contains("frame"))
				{
					frameTarget = tSprite;
				}
				else if(target == null && tSprite != frameTarget)
				{
					target = tSprite;
				}
			}
		}

		private Vector3 Scale
		{
			get
			{
				// A zero vector marks the scale as not yet read; the first read captures the
				// unpressed scale.
				if(mScale == Vector3.zero)
				{
					mScale = transform.localScale;
				}
				return mScale;
			}
		}
	}
}
