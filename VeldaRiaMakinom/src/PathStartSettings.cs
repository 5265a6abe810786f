/*
 * Stores where a waypoint path follower starts, either the nearest waypoint or a fixed index, and
 * whether it walks the path backwards.
 */
using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Where a game object starts following a waypoint path.
	/// </summary>
	[Serializable]
	public class PathStartSettings : BaseData
	{
		[EditorHelp("Start At Nearest", "The game object starts at the waypoint nearest to it.\nIf disabled, a defined waypoint is used.", "")]
		public bool startNearest = false;

		/// <summary>
		/// Shown in the editor only while startNearest is off; the editor limit keeps it at 0 or
		/// above.
		/// </summary>
		[EditorHelp("Start Waypoint", "The index of the waypoint the game object starts at (0 is the first waypoint).", "")]
		[EditorLimit(0, false)]
		[EditorCondition("startNearest", false)]
		[EditorEndCondition]
		public int startIndex = 0;

		[EditorHelp("Reverse", "The game object follows the path in reverse order (from the last to the first waypoint).", "")]
		public bool reverse = false;

		public PathStartSettings()
		{

		}

		public override string ToString()
		{
			// E.g. startIndex 2 with reverse on gives "2 (reverse)"; with startNearest on,
			// "Nearest" replaces the index.
			return (this.startNearest ? "Nearest" : this.startIndex.ToString()) + (this.reverse ? " (reverse)" : "");
		}
	}
}
