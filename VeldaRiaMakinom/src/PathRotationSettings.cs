/*
 * Holds a single setting, the rotation type of a game object following a waypoint path, which
 * starts as None and is shown by its enum member name.
 */
using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// How a game object following a waypoint path is rotated.
	/// </summary>
	[Serializable]
	public class PathRotationSettings : BaseData
	{
		[EditorHelp("Rotation Type", "Select how the game object will be rotated while following the path:\n" +
			"- None: The game object isn't rotated.\n" +
			"- Value: The game object is rotated to a defined rotation.\n" +
			"- Look At Object: The game object looks at a defined game object.", "")]
		public PathRotationType type = PathRotationType.None;

		public PathRotationSettings()
		{

		}

		public override string ToString()
		{
			// With the default type this returns "None".
			return this.type.ToString();
		}
	}
}
