/*
 * Reads a Vector3 from one game object or from a list of them, choosing the source through
 * valueOrigin and passing useChange and transformChange on to TransformHelper. The list overload
 * either averages the objects or uses the first non-null one. The axis methods pick one component
 * of either result. ToString reports only the chosen origin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	public class TransformVector3 : BaseData
	{
		[EditorHelp("Value Origin", "Select the origin of the Vector3 value:\n- Position: The position of the game object.\n- Rotation: The rotation (euler angles) of the game object.\n- Scale: The scale (local scale) of the game object.\n- Up: The up direction of the game object in world space.\n- Down: The down direction of the game object in world space.\n- Forward: The forward direction of the game object in world space.\n- Back: The back direction of the game object in world space.\n- Right: The right direction of the game object in world space.\n- Left: The left direction of the game object in world space.\n- Velocity: The velocity of a 'Rigidbody' or 'Rigidbody2D' component attached to the game object.\n- Local Position: The local position of the transform.\n- Local Rotation: The local rotation (euler angles) of the transform.\n- Last Move Direction: The last direction the transformed moved into.", "")]
		public TransformVectorOrigin	valueOrigin = TransformVectorOrigin.Position;
		[EditorCondition("valueOrigin", TransformVectorOrigin.Position)]
		[EditorCondition("valueOrigin", TransformVectorOrigin.Rotation)]
		[EditorCondition("valueOrigin", TransformVectorOrigin.Scale)]
		[EditorCondition("valueOrigin", TransformVectorOrigin.LocalPosition)]
		[EditorCondition("valueOrigin", TransformVectorOrigin.LocalRotation)]
		[EditorHelp("Use Change", "Use the change since the last frame.", "")]
		[EditorDefaultValue(false)]
		public bool						useChange = false;
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		[EditorHelp("Use Average", "Use the average position, rotation, scale or direction when multiple objects are used.", "")]
		public bool						useAverage = false;
		[EditorHelp("Modify", "Select how the value will be modified:\n- None: No change.\n- Transform Point: Transforms the value as a position from local to world space.\n- Transform Direction: Transforms the value as a direction from local to world space.\n- Inverse Transform Point: Transforms the value as a position from world to local space.\n- Inverse Transform Direction: Transforms the value as a direction from world to local space.", "")]
		public TransformChange			transformChange = TransformChange.None;


		public Vector3 GetValue(GameObject gameObject, IDataCall call)
		{
			return TransformHelper.GetTransformValue(gameObject, call, valueOrigin, useChange, transformChange);
		}

		/// <summary>
		/// With useAverage on and at least one entry, the whole list goes to
		/// TransformHelper.GetTransformValueAverage, null entries included. Otherwise the first
		/// non-null object decides the value, and an empty or all-null list gives Vector3.zero.
		/// </summary>
		public Vector3 GetValue(List<GameObject> list, IDataCall call)
		{
			if(useAverage == true && list.Count > 0)
				return TransformHelper.GetTransformValueAverage(list, call, valueOrigin, useChange, transformChange);
			else
			{
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i] != null)
						return TransformHelper.GetTransformValue(list[i], call, valueOrigin, useChange, transformChange);
				}

				return Vector3.zero;
			}
		}

		/// <summary>
		/// Computes the full vector and returns the component named by axis, so X on a value of (1,
		/// 2, 3) gives 1; any other axis value returns 0.
		/// </summary>
		public float GetAxisValue(GameObject gameObject, AxisType axis, IDataCall call)
		{	
			if(axis == AxisType.X)
				return GetValue(gameObject, call).x;
			else if(AxisType.Y == axis)
				return GetValue(gameObject, call).y;
			else if(AxisType.Z == axis)
				return GetValue(gameObject, call).z;

			return 0f;
		}

		/// <summary>
		/// Works like the single-object overload but on the list result, so the averaging and
		/// first-non-null rules apply before the axis is picked.
		/// </summary>
		public float GetAxisValue(List<GameObject> list, AxisType axis, IDataCall call)
		{	
			if(axis == AxisType.X)
				return GetValue(list, call).x;
			else if(AxisType.Y == axis)
				return GetValue(list, call).y;
			else if(AxisType.Z == axis)
				return GetValue(list, call).z;

			return 0f;
		}


		/// <summary>
		/// Only the origin is printed, so settings that differ in useChange, useAverage or
		/// transformChange print alike.
		/// </summary>
		public override string ToString()
		{
			return valueOrigin.ToString();
		}
	}
}
