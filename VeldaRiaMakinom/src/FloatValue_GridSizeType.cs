using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The size of a grid on a defined axis
	/// </summary>
	[EditorSettingInfo("Grid Size", "The size of a grid on a defined axis.", listName = "Game Object/Grid Size")]
	public class FloatValue_GridSizeType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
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
			// Needs the call only if the grid key depends on it.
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
			// An unknown key gives a null grid and falls through to 0.
			GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));

			// Returns the raw length; for example, LengthY 3 gives 3. Compare Grid Max Index,
			// which subtracts one.
			if (grid != null)
				if (axisType == AxisType.X)
					return grid.LengthX;
				else if (AxisType.Y == axisType)
					return grid.LengthY;
				else if (AxisType.Z == axisType)
					return grid.LengthZ;

			// Used when there is no grid or when the axis is not X, Y or Z.
			return 0;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "Grid Size(key).Y".
			return "Grid Size(" + gridKey.ToString() + ")." + axisType.ToString();
		}
	}
}
