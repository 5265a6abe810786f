/*
 * Contract for vector operators: a returning Use and an in-place ref Use.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	public abstract class BaseVector3Operator : BaseTypeData
	{
		public abstract Vector3 Use(Vector3 currentValue, Vector3 value);
		public abstract void Use(ref Vector3 currentValue, Vector3 value);
	}
}
