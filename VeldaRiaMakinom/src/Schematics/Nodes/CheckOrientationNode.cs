/*
 * Two schematic nodes that compare where objects lie relative to each other on a horizontal plane,
 * using VectorHelper.GetOrientation on pairs of transforms. CheckOrientationNode branches to
 * 'next' or 'nextFail' depending on whether the pairs match one selected orientation, following
 * the All/One rule of the Needed field. OrientationForkNode instead takes the orientation of the
 * first non-null pair and jumps to one of five slots: None, Front, Back, Left or Right. Both nodes
 * fetch object lists from their selections and return them to the shared pool before finishing.
 */
using UnityEngine;
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Check Orientation", "Checks the orientation from objects to other objects (e.g. if an object is in front of another object)." + "\n" +
				"If the check is valid, 'Success' is executed, otherwise 'Failed'.")]
	[NodeInfo ("Movement/Rotation", "Check/Movement")]
	public class CheckOrientationNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel ("From Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		
		[EditorSeparator]
		[EditorTitleLabel ("To Object")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection ();
		
		[EditorSeparator]
		[EditorTitleLabel ("Check")]
		public HorizontalPlaneOverride horizontalPlane = new HorizontalPlaneOverride ();
		
		[EditorHelp ("Orientation", "Select the orientation that'll be checked for:" + "\n" + 
		             "- None: The orientation is ignored (always valid)." + "\n" + 
		             "- Front: The target has to be in front of the user." + "\n" +
		             "- Back: The target has to be in the back of the user." + "\n" +
		             "- Left: The target has to be left of the user." + "\n" +
		             "- Right: The target has to be right of the user.")]
		public Orientation orientation = Orientation.Front;
		
		[EditorHelp ("Needed", "Either all or only one of the objects must match the defined check.")]
		public Needed needed = Needed.All;

		public override void Execute (Schematic schematic)
		{
			List<GameObject> from = usedObject.GetObjects (schematic);
			List<GameObject> to = usedObject2.GetObjects (schematic);
			
			// Orientation.None passes without calling DoCheck, so even empty or all-null lists
			// reach 'next'. The lists are still pooled on both branches.
			if (Orientation.None == orientation || DoCheck (from, to))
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
		/// Compares each non-null from/to pair against the selected orientation. Needed.One returns
		/// true on the first match, and Needed.All returns false on the first mismatch. If no early
		/// return fires, the result is whether any pair matched, so empty lists give false. E.g.
		/// with All and Front selected, from [A] and to [B, C]: if B is in front of A and C is to
		/// its left, the A-C pair returns false.
		/// </summary>
		private bool DoCheck (List<GameObject> from, List<GameObject> to)
		{
			bool nonNeeded = false;
			
			for (int iFrom = 0; iFrom < from.Count; iFrom++)
			{
				for (int iTo = 0; iTo < to.Count; iTo++)
				{
					// Null entries are skipped here, like in the fork node, so a null object
					// in either list never reaches the transform access.
					if (from [iFrom] == null || to [iTo] == null)
					{
						continue;
					}
					// GetOrientation yields one value per pair, so a pair counts only when that
					// value equals the configured orientation exactly.
					if (orientation == VectorHelper.GetOrientation (from [iFrom].transform, to [iTo].transform, (HorizontalPlaneType)horizontalPlane))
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
			
			return nonNeeded;
		}

		public override string GetNodeDetails ()
		{
			return usedObject.ToString () + " - " + usedObject2.ToString () + ": " + orientation.ToString ();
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
	
	/// <summary>
	/// The inherited 'next' field serves as the None slot. The four hidden fields hold the targets
	/// of the other slots and are read and written through GetNext and SetNext.
	/// </summary>
	[EditorHelp ("Orientation Fork", "Checks the orientation from objects to other objects (e.g. if an object is in front of another object)." + "\n" +
		"The next slot of the according orientation will be executed next, e.g. if an object is in front of another object, the 'Front' slot will be executed next." + "\n" +
		"If no orientation can be determined (e.g. one or both objects are not found), the 'None' slot will be executed next.")]
	[NodeInfo ("Movement/Rotation", "Check/Movement")]
	public class OrientationForkNode : BaseSchematicNode
	{
		public HorizontalPlaneOverride horizontalPlane = new HorizontalPlaneOverride ();
		
		[EditorSeparator]
		[EditorTitleLabel ("From Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		
		[EditorSeparator]
		[EditorTitleLabel ("To Object")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection ();
		
		[EditorHide]
		public int nextFront = -1;
		
		[EditorHide]
		public int nextBack = -1;
		
		[EditorHide]
		public int nextLeft = -1;
		
		[EditorHide]
		public int nextRight = -1;

		public override void Execute (Schematic schematic)
		{
			// The local starts as the None slot and changes only when the orientation is one of
			// the four directions. None, or any other value, therefore continues with 'next'.
			int next = this.next;
			
			List<GameObject> from = usedObject.GetObjects (schematic);
			List<GameObject> to = usedObject2.GetObjects (schematic);
			
			// The orientation is computed before pooling because GetOrientation reads the lists,
			// and they aren't used after being added back.
			Orientation orientation = GetOrientation (from, to);
			
			Maki.Pooling.GameObjectLists.Add (from);
			Maki.Pooling.GameObjectLists.Add (to);

			if (Orientation.Front == orientation)
			{
				next = nextFront;
			}
			else if (Orientation.Back == orientation)
			{
				next = nextBack;
			}
			else if (Orientation.Left == orientation)
			{
				next = nextLeft;
			}
			else if (Orientation.Right == orientation)
			{
				next = nextRight;
			}
			
			schematic.NodeFinished (next);
		}
		
		/// <summary>
		/// Only the first non-null 'from' paired with the first non-null 'to' decides the result;
		/// all later objects are ignored. Returns None when either list is empty or holds only
		/// nulls. E.g. from [null, A, B] and to [null, C] checks only A against C.
		/// </summary>
		private Orientation GetOrientation (List<GameObject> from, List<GameObject> to)
		{
			for (int iFrom = 0; iFrom < from.Count; iFrom++)
			{
				if (from[iFrom] != null)
				{
					for (int iTo = 0; iTo < to.Count; iTo++)
					{
						if (to[iTo] != null)
						{	
							return VectorHelper.GetOrientation (from [iFrom].transform, to [iTo].transform, (HorizontalPlaneType)horizontalPlane);
						}
					}
				}
			}
			
			return Orientation.None;
		}

#region UI

		public override string GetNodeDetails ()
		{
			return usedObject.ToString () + " - " + usedObject2.ToString ();
		}

		#endregion

		#region Schematic

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}
		
		/// <summary>
		/// Slot indices 0 to 4 map to None, Front, Back, Left and Right. GetNextName, GetNext and
		/// SetNext all use this order, matching the count of 5 from GetNextCount. For out-of-range
		/// indices, GetNextName returns an empty name, GetNext returns -1 and SetNext changes
		/// nothing.
		/// </summary>
		public override string GetNextName (int index)
		{
			if (index == 0)
			{
				return "None";
			}
			else  if (index == 1)
			{
				return "Front";
			}
			else  if (index == 2)
			{
				return "Back";
			}
			else  if (index == 3)
			{
				return "Left";
			}
			else  if (index == 4)
			{
				return "Right";
			}
			
			return "";
		}
		
		public override int GetNextCount ()
		{
			return 5;
		}
		
		public override int GetNext (int index)
		{
			if (index == 0)
			{
				return next;
			}
			else  if (index == 1)
			{
				return nextFront;
			}
			else  if (index == 2)
			{
				return nextBack;
			}
			else  if (index == 3)
			{
				return nextLeft;
			}
			else  if (index == 4)
			{
				return nextRight;
			}
			
			return -1;
		}
		
		public override void SetNext (int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else  if (index == 1)
			{
				this.nextFront = next;
			}
			else  if (index == 2)
			{
				this.nextBack = next;
			}
			else  if (index == 3)
			{
				this.nextLeft = next;
			}
			else  if (index == 4)
			{
				this.nextRight = next;
			}
		}

		#endregion
	}
}
