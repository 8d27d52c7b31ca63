/*
 * Serializable sprite names for a button's normal and selected looks. It has content only when the
 * normal name is non-empty; an empty selected name makes the button scale instead of swapping
 * sprites.
 */
using UnityEngine;


namespace RenreRia.GlobalCommon
{
	[System.Serializable]
	public class TallenorUISpriteButtonData : TallenorUIWidgetData
	{
		public string normalSprite;
		public string selectedSprite;

		public TallenorUISpriteButtonData(string pNomalSprite, string pSelectSprite)
		{
			normalSprite = pNomalSprite;
			selectedSprite = pSelectSprite;
		}


		public override bool HasContent
		{
			get{ return !string.IsNullOrEmpty(normalSprite);}
		}
	}
}
