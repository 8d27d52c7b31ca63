namespace Boomlagoon.JSON
{
	/// <summary>
	/// Static class containing custom extensions for the JSON framework.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Removes and returns the last element; throws on an empty list.
		/// </summary>
		public static T Pop<T>(this System.Collections.Generic.List<T> list) {
			T temp = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
			return temp;
		}
	}
}
