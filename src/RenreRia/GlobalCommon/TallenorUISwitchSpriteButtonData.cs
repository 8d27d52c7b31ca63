/*
 * Adds normal and selected sprite names for the off state to the sprite button data; the inherited
 * pair serves the on state. The data counts as having content only when both the on and the off
 * normal names are non-empty.
 */
using UnityEngine;


namespace RenreRia.GlobalCommon
{
	[System.Serializable]
	public class TallenorUISwitchSpriteButtonData : TallenorUISpriteButtonData
	{
		public string offNormalSprite;
		public string offSelectedSprite;

		public TallenorUISwitchSpriteButtonData(string pOnNormalSprite, string pOnSelectedSprite, string pOffNormalSprite, string pOffSelectedSprite)
			:base(pOnNormalSprite, pOnSelectedSprite)
		{
			offNormalSprite = pOffNormalSprite;
			offSelectedSprite = pOffSelectedSprite;
		}


		public override bool HasContent
		{
			get{return base.HasContent && !string.IsNullOrEmpty(offNormalSprite);}
		}
	}
}
