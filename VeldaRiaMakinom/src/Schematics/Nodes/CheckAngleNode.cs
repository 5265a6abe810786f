/*
 * Decides a schematic's branch by measuring horizontal angles between two sets of game objects and
 * testing each angle against a configured value check. Execute fetches both object lists, and
 * DoCheck compares every from/to pair. The node then returns both lists to the shared pool and
 * continues with 'next' on success or 'nextFail' otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Check Angle", "The angle between two objects is checked against a value." + "\n" + "If the check is valid, 'Success' is executed, otherwise 'Failed'.")]
	[NodeInfo ("Movement/Rotation", "Check/Movement")]
	public class CheckAngleNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel ("From Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		
		[EditorSeparator]
		[EditorTitleLabel ("To Object")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection ();
		
		[EditorHelp ("Needed", "Either all or only one of the objects must match the defined check.")]
		[EditorSeparator]
		[EditorTitleLabel ("Check")]
		public Needed needed = Needed.All;
		
		[EditorSeparator]
		public HorizontalPlaneOverride horizontalPlane = new HorizontalPlaneOverride ();
		
		[EditorHelp ("Use Direction", "The angle between the forward directions of the objects will be checked." + "\n" + 
		             "E.g. the angle will be 0 if both are looking into the same direction, -180/180 if they look into opposite directions." + "\n" + 
		             "If disabled, the angle between the positions will be checked." + "\n" +
		             "E.g. the result will be 0 if 'from' looks directly at the 'to', -180/180 if he looks away from the 'to'.")]
		public bool direction = false;
		
		[EditorHelp ("Use Absolute Value", "Use the absolute value of the angle, e.g. -90 will become 90.")]
		public bool useAbs = false;
		
		[EditorHelp ("Check Type", "Checks if the angle is equal, not equal, less or greater than the defined distance." + "\n" +
					"Range inclusive checks if the angle is between two defined values, including the values." + "\n" +
					"Range exclusive checks if the angle is between two defined values, excluding the values." + "\n" +
					"Approximately checks if the angle is similar to the defined value.")]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection> ();

		public override void Execute (Schematic schematic)
		{
			// Both lists are added back to Maki.Pooling on either branch, and they aren't used
			// after that.
			List<GameObject> from = usedObject.GetObjects (schematic);
			List<GameObject> to = usedObject2.GetObjects (schematic);
			
			if (DoCheck (from, to, schematic))
			{
				Maki.Pooling.GameObjectLists.Add (from);
				Maki.Pooling.GameObjectLists.Add (to);
				
				schematic.NodeFinished (next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add (from);
				Maki.Pooling.GameObjectLists.Add (to);
				
				schematic.NodeFinished (nextFail);
			}
		}

#region UI

		/// <summary>
		/// Tests every from/to pair and skips pairs that contain a null object. With Needed.One,
		/// the first passing pair returns true. With Needed.All, the first failing pair returns
		/// false. Empty lists, or lists holding only nulls, give false in both modes. E.g. with
		/// All, from [A, B] and to [C]: if A-C passes and B-C fails, the result is false when B-C
		/// is checked.
		/// </summary>
		private bool DoCheck (List<GameObject> from, List<GameObject> to, Schematic schematic)
		{
			bool nonNeeded = false;
			
			for (int iFrom = 0; iFrom < from.Count; iFrom++)
			{
				for (int iTo = 0; iTo < to.Count; iTo++)
				{
					if (from [iFrom] == null || to [iTo] == null)
					{
						continue;
					}
					float angle = 0.0f;
					
					// Direction compares the forward directions; otherwise the angle comes from
					// the positions. Both are measured on the horizontal plane that
					// horizontalPlane selects.
					if (direction)
					{
						// direction
						angle = VectorHelper.HorizontalDirectionAngle (
							from [iFrom].transform, 
							to [iTo].transform, 
							(HorizontalPlaneType)horizontalPlane);
					}
					else
					{
						// angle
						angle = VectorHelper.HorizontalAngle (
							from [iFrom].transform, 
							to [iTo].transform, 
							(HorizontalPlaneType)horizontalPlane);
					}
					
					// The absolute value is taken before the check, so with useAbs a range check
					// of 0 to 45 accepts both -30 and 30.
					if (check.Check (useAbs ? Mathf.Abs (angle) : angle, schematic))
					{
						if (Needed.One == needed)
						{
							return true;
						}
						else
						{
							nonNeeded = true;
						}
					}
					else
					{
						if (needed == Needed.All)
						{
							return false;
						}
					}
				}
			}
			
			// Reached only when no early return fired. The result is true only if some pair
			// passed, which under Needed.All means every non-null pair passed.
			return nonNeeded;
		}
		
		public override string GetNodeDetails ()
		{
			// Editor summary: both selections and the check, plus " Direction" when direction is
			// set.
			return usedObject.ToString () + " - " + usedObject2.ToString () + ": " + check.ToString () + (direction ? " Direction" : "");
		}
		
		#endregion

		#region Editor

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}

		#endregion
	}
}
