using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A range around a game object. The overloads with a ref distance also give the distance
	/// that was checked.
	/// </summary>
	public interface IRange
	{
		bool Check( RangeCheckType type, Vector3 position, GameObject target );
		bool Check( RangeCheckType type, Vector3 position, GameObject target, ref float distance );
		bool InRange( GameObject user, GameObject target );
		bool InRange( GameObject user, GameObject target, ref float distance );
	}
}
