/*
 * Adds a string identifier to the sprite button; the ITallenorUIStringIdentifier property reads
 * and writes the serialized stringId field directly.
 */
using UnityEngine;


namespace RenreRia.GlobalCommon
{
	[AddComponentMenu("RenreRia/Global Common/UI/Sprite Button")]
	public class TallenorUISpriteButtonWithStringID : TallenorUISpriteButton, ITallenorUIStringIdentifier
	{
		public string stringId;

		public string StringIdentifier
		{
			get{return stringId;}
			set{stringId = value;}
		}

		protected override void Init()
		{
			base.Init();
			StringIdentifier = stringId;
		}
	}
}
