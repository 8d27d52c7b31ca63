/*
 * Applies the same lock behaviour to the switch button. Locking grays the sprite and shows the
 * lock sprite. While locked, both turning the switch on and pressing it down are refused, while
 * turning it off and releasing still go through. A locked switch can therefore only move toward
 * its off, unpressed state.
 */
using UnityEngine;


namespace RenreRia.GlobalCommon
{
	[AddComponentMenu("RenreRia/Global Common/UI/Sprite Button - Switch [Lock](String ID)")]
	public class TallenorUILockSwitchSpriteButtonWithStringID : TallenorUISwitchSpriteButtonWithStringID
	{
		private bool mIsLocked = false;
		public UISprite lockSprite;


		public bool IsLocked
		{
			get{return mIsLocked;}
			set
			{
				mIsLocked = value;
				Target.color = mIsLocked ? Color.gray : Color.white;
				if(LockSprite != null)
				{
					LockSprite.enabled = mIsLocked;
				}
			}
		}


		private UISprite LockSprite
		{
			get
			{
				if(lockSprite == null)
				{
					// Takes the first UISprite under any direct child, in child order, and caches
					// it in the public field for later reads.
					foreach(Transform tTransform in transform)
					{
						lockSprite = tTransform.GetComponentInChildren<UISprite>();
						if(lockSprite != null)
						{
							break;
						}
					}
				}
				return lockSprite;
			}
		}

		public override bool IsOn
		{
			get{return base.IsOn;}
			set
			{
				if(IsLocked && value)
				{
					return;
				}

				base.IsOn = value;
			}
		}

		public override bool Pressed
		{
			get{return base.Pressed;}
			set
			{
				if(IsLocked && value)
				{
					return;
				}

				base.Pressed = value;
			}
		}
	}
}
