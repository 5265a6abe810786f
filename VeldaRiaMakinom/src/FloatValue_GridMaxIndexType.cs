using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The maximum (highest) index of a grid on a defined axis
	/// </summary>
	[EditorSettingInfo("Grid Max Index", "The maximum (highest) index of a grid on a defined axis.", listName = "Game Object/Grid Max Index")]
	public class FloatValue_GridMaxIndexType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Select the axis of the Vector3 that will be used
		/// </summary>
		[EditorHelp("Axis", "Select the axis of the Vector3 that will be used.", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public AxisType axisType = AxisType.X;
		/// <summary>
		/// The key used to store the grid, multiple grids can be stored with different keys
		/// </summary>
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public StringValue<T> gridKey = new StringValue<T>();

		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Needs the call only if the grid key itself depends on it.
			get
			{
				return gridKey.NeedsCall;
			}
		}

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// The key is resolved first; an unknown key gives a null grid.
			GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));

			// The highest index is length - 1. For example, LengthX 5 gives 4. An empty axis of
			// length 0 gives -1.
			if (grid != null)
				if (axisType == AxisType.X)
					return grid.LengthX - 1;
				else if (AxisType.Y == axisType)
					return grid.LengthY - 1;
				else if (AxisType.Z == axisType)
					return grid.LengthZ - 1;

			// Reached when there is no grid or when the axis is none of X, Y or Z.
			return 0;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "Grid Max Index(key).X".
			return "Grid Max Index(" + gridKey.ToString() + ")." + axisType.ToString();
		}
	}
}
