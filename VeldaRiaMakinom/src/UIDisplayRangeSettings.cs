using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom UIDisplayRangeSettings class.
	/// </summary>
	public class UIDisplayRangeSettings : BaseData
	{
		/// <summary>
		/// Determines whether the range to the UI is limited. Will limit displaying the UI below or above the range limit.
		/// </summary>
		[EditorHelp("Limit Display Range", "Only display if the game object is within a defined range of the player (or camera).","")]
		public bool useRangeLimit=false;
		
		/// <summary>
		/// Determines whether to use the inverted range condition, i.e. allow displaying the UI if beyond the range limit and vice versa.
		/// </summary>
		[EditorHelp("Invert Range Check", "Check for the game object being out of range instead of within range.","")]
		[EditorCondition("useRangeLimit", true)]
		public bool invertRange=false;

		/// <summary>
		/// Determines whether the distance to the camera is used instead of the distance to the player.
		/// </summary>
		[EditorHelp("Distance To Camera", "Check the game object's distance to the camera instead of the player.","")]
		public bool rangeToCamera=false;

		/// <summary>
		/// The range to the object the UI is for. The UI will be displayed below or above (depending on the range condition) the range limit.
		/// </summary>
		[EditorEndCondition][EditorAutoInit]
		public RangeValue rangeLimit;

		/// <summary>
		/// Checks whether the game object is within the displayable range.
		/// </summary>
		/// <returns>Whether the game object is within the range and the UI can be displayed.</returns>
		/// <param name="gameObject">The game object.</param>
		public virtual bool CheckRange(GameObject gameObject)
		{
			// Without a range limit the UI is always displayable.
			bool valid=true;
			if (useRangeLimit)
			{
				if (rangeToCamera)
				{
					if (Maki.Game.Camera!=null)
					{
						// The range check can only change valid through the reference; invertRange
						// makes it check for being out of range.
						rangeLimit.CheckInRangeStatus(Maki.Game.Camera.transform.position, gameObject, invertRange, ref valid);
					}
					else
					{
						// When the check uses the camera and none is present, the UI is hidden.
						valid=false;
					}
				}
				else
				{
					// Distance is measured to the player's game object.
					rangeLimit.CheckInRangeStatus(Maki.Game.Player.GameObject, gameObject, invertRange, ref valid);
				}
			}
			return valid;
		}
	}
}
