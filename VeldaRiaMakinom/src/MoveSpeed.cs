using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The speed a game object moves at, in world units per second.
	/// </summary>
	public class MoveSpeed<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Speed", "The speed in world units per second.", "")]
		public FloatValue<T> speed = new FloatValue<T>();

		public MoveSpeed()
		{
		}

		public MoveSpeed(float speed)
		{
			this.speed = new FloatValue<T>(speed);
		}

		/// <summary>
		/// The speed of a moving game object, the speed value read with the call.
		/// </summary>
		/// <param name="gameObject">The moving game object.</param>
		/// <param name="call">The call the speed value is read with.</param>
		/// <returns>The speed in world units per second.</returns>
		public virtual float GetSpeed(GameObject gameObject, IDataCall call)
		{
			return this.speed.GetValue(call);
		}

		public override string ToString()
		{
			return this.speed.ToString();
		}
	}
}
