using System;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The horizontal or vertical speed of a game object
	/// </summary>
	[EditorSettingInfo("Game Object Speed", "The horizontal or vertical speed of a game object.\nUses 'Object Changes' components on the game object (added in 'Auto' mode if not already available) to get the current speed.", listName = "Game Object/Game Object Speed")]
	public class FloatValue_GameObjectSpeedType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Select if the horizontal or vertical speed will be used
		/// </summary>
		[EditorHelp("Movement", "Select if the horizontal or vertical speed will be used.", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public ColumnFill speedType = ColumnFill.Horizontal;
		/// <summary>
		/// The object used for the speed (e.g. the user or target)
		/// </summary>
		public T usedObject = new T();

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// Stays 0 when there is no object or no 'Object Changes' component.
			float value = 0.0f;
			GameObject gameObject = usedObject.GetObject(call);

			// A missing object is not an error; the value is simply 0.
			if (gameObject != null)
			{
				//Try to get an object changes component
				ObjectChanges objectChanges = ComponentHelper.Get<ObjectChanges>(gameObject);

				// When called from a schematic, the speed is read for that schematic's update
				// type. Other callers get the component's default speeds.
				if (objectChanges != null)
					if (call is Schematic)
						value = ColumnFill.Horizontal == speedType ? objectChanges.GetChanges(((Schematic)((object)call)).UpdateType).horizontalSpeed : objectChanges.GetChanges(((Schematic)((object)call)).UpdateType).verticalSpeed;
					else
						value = ColumnFill.Horizontal == speedType ? objectChanges.HorizontalSpeed : objectChanges.VerticalSpeed;
			}

			// Any axis other than Horizontal is treated as vertical.
			return value;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example label: "User(Horizontal)".
			return usedObject.ToString() + "(" + speedType.ToString() + ")";
		}
	}
}
