/*
 * Computes the velocity needed for a shot from an origin position to a target position at a given
 * speed, with shotType selecting the kind of arc. The calculation itself is done by
 * VectorHelper.GetVelocity.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	[EditorSettingInfo("Shot Velocity", "Calculates the velocity needed for a shot from a position to a target.", listName = "Physics/Shot Velocity")]
	public class Vector3Value_ShotVelocityType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Shot Type", "Select which kind of shot velocity to calculate:\n- Most Direct: The most direct velocity.\n- Highest: The highest arc.\n- Lowest: The lowest arc.\n- Random: Random between lowest and highest arc.")]
		public	VelocityShotType	shotType = VelocityShotType.MostDirect;
		[EditorHelp("Speed", "The speed at which to move.")]
		public 	FloatValue<T> 		speed = new FloatValue<T>();
		[EditorTitleLabel("Origin Position")]
		public	Vector3Value<T> 	originPosition = new Vector3Value<T>();
		[EditorTitleLabel("Target Position")]
		public 	Vector3Value<T> 	targetPosition = new Vector3Value<T>();


		public		override	bool	NeedsCall { get { return speed.NeedsCall || originPosition.NeedsCall || targetPosition.NeedsCall; } }


		public		override 	Vector3 GetValue(IDataCall call)
		{
			// Arguments are evaluated left to right: origin, then target, then speed, each against
			// the same call.
			return VectorHelper.GetVelocity(shotType, originPosition.GetValue(call), targetPosition.GetValue(call), speed.GetValue(call));
		}

		public override string ToString()
		{
			// Speed and shot type are left out of the text.
			return originPosition.ToString() + " to " + targetPosition.ToString();
		}
	}
}
