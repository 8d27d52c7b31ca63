/*
 * Asset type that holds a serialized array of strings.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	public class TallenorStringHolder : ScriptableObject
	{
		public string[] content = null;
	}
}
