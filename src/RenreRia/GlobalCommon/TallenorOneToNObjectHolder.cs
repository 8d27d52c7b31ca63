/*
 * Pairs one value with a set of distinct related values. Adding a duplicate has no effect, and
 * removing an absent value is ignored.
 */
using System.Collections.Generic;

namespace RenreRia.GlobalCommon
{
	public class TallenorOneToNObjectHolder<T>
	{
		public TallenorOneToNObjectHolder(T pOneContent)
		{
			OneContent = pOneContent;
			NContents = new HashSet<T>();
		}

		#region Properties

		public T OneContent { get; set; }

		public HashSet<T> NContents { get; set; }

		#endregion // Properties

		public bool ContainNContent(T pNContent)
		{
			return NContents.Contains(pNContent);
		}

		public void AddNContent(T pNContent)
		{
			NContents.Add(pNContent);
		}

		public void RemoveNContent(T pNContent)
		{
			if (!NContents.Contains(pNContent))
				return;

			NContents.Remove(pNContent);
		}
	}
}
