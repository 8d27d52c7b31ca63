/*
 * Adds a lock state to the string-identified sprite button. Locking tints the button's sprite gray
 * and shows the lock sprite, while unlocking restores white and hides it. While locked, press-down
 * requests are ignored but releases still go through, so a button locked mid-press can still
 * return to its normal look.
 */
using UnityEngine;


namespace RenreRia.GlobalCommon
{
	[AddComponentMenu("RenreRia/Global Common/UI/Sprite Button [Lock](String ID)")]
	public class TallenorUILockSpriteButtonWithStringID : TallenorUISpriteButtonWithStringID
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
					// Checks each direct child, together with that child's descendants, in order
					// and keeps the first UISprite found; a sprite on this object itself is not
					// considered.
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
