/*
 * Serializable content for the framed button: the content sprite name plus the frame's normal and
 * selected sprite names. It counts as having content only when the content sprite name is
 * non-empty; the frame names may stay empty.
 */
using UnityEngine;


namespace RenreRia.GlobalCommon
{
	[System.Serializable]
	public class TallenorUIFrameSpriteButtonData : TallenorUIWidgetData
	{
		public string sprite;
		public string frameNormalSprite;
		public string frameSelectedSprite;

		public TallenorUIFrameSpriteButtonData(string pSprite, string pFrameNormalSprite, string pFrameSelectSprite)
		{
			sprite = pSprite;
			frameNormalSprite = pFrameNormalSprite;
			frameSelectedSprite = pFrameSelectSprite;
		}


		public override bool HasContent
		{
			get{ return !string.IsNullOrEmpty(sprite);}
		}
	}
}
