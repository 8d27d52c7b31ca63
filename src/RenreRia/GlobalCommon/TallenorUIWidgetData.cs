/*
 * Abstract serializable base for widget content; each subclass decides what HasContent means.
 */
using UnityEngine;


namespace RenreRia.GlobalCommon
{
	[System.Serializable]
	public abstract class TallenorUIWidgetData
	{
		#region Abstract
		public abstract bool HasContent{ get;}
		#endregion
	}
}
