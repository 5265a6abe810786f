using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The axis of a game object's position, rotation or scale Vector3
	/// </summary>
	[EditorSettingInfo("Game Object", "The axis of a game object's position, rotation or scale Vector3.", listName = "Game Object/Game Object")]
	public class FloatValue_GameObjectType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Select the axis of the Vector3 that will be used
		/// </summary>
		[EditorHelp("Axis", "Select the axis of the Vector3 that will be used.", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public AxisType axisType = AxisType.X;
		/// <summary>
		/// The object used for the transform value (e.g. the user or target)
		/// </summary>
		public T usedObject = new T();
		/// <summary>
		/// The transform value to use (position, rotation or scale)
		/// </summary>
		public TransformVector3 transformValue = new TransformVector3();

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// All selected objects are passed on; how several objects are combined into one axis
			// value is decided by GetAxisValue.
			List<GameObject> objects = usedObject.GetObjects(call);
			// The value is read before the list is pooled, because the pooled list may be reused.
			float value = transformValue.GetAxisValue(objects, axisType, call);
			// Returns the list to the pool; the list must not be touched after this call.
			Maki.Pooling.GameObjectLists.Add(objects);

			return value;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// The null-conditional means a null transformValue still gives a label, for example
			// "User()X".
			return usedObject.ToString() + "(" + transformValue?.ToString() + ")." + axisType.ToString();
		}
	}
}
