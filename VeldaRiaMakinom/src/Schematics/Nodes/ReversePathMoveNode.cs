/*
 * Flips the travel direction of objects following a waypoint path by toggling the Reverse flag on
 * each object's WaypointPathMover. Execute fetches the object list and passes it to a Runtime,
 * which handles one object per Continue call. The Runtime waits timeBetween seconds between
 * objects when that value is positive, and returns the list to the pool after the last object.
 */
using UnityEngine;
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Reverse Path Move", "Reverses a game object's move direction while following the path of a 'Waypoint Path' component." + "\n" +
				"E.g.: If the game object currently moves from lowest to highest path point index, it will reverse direction and move from highest to lowest path point index.")]
	[NodeInfo ("Movement/Waypoint Path")]
	public class ReversePathMoveNode : BaseSchematicNode
	{
		[EditorTitleLabel ("Moving Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		
		[EditorHelp ("Time Between (s)", "The time in seconds between moving two objects." + "\n" + 
		             "Only used if greater than 0 and more than one object will be moved.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection> ();
		
		[EditorHelp ("Wait Between", "Wait for all objects to start following the path before executing the next node." + "\n" + 
			"If disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;

		public override void Execute (Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects (schematic);
			
			if (list.Count > 0)
			{
				new Runtime (this, schematic, list).Continue ();

				if (!waitBetween)
				{
					schematic.NodeFinished (next);
				}
			}
			else
			{
				// An empty list is pooled here because no Runtime takes it over.
				Maki.Pooling.GameObjectLists.Add (list);
				schematic.NodeFinished (next);
			}
		}
		
		#region Runtime
		
		public class Runtime : SchematicRuntimeNode<ReversePathMoveNode>
		{
			private List<GameObject> list;
			private int index = 0;
			private float timeBetween = 0.0f;
			
			public Runtime (ReversePathMoveNode settings, Schematic schematic, List<GameObject> list) : base (settings, schematic)
			{
				this.list = list;
				this.timeBetween = settings.timeBetweenValue.GetValue (schematic);
			}
			
			public override void Continue ()
			{
				// Null entries and objects without a mover are skipped but still advance index.
				if (list[index] != null)
				{
					WaypointPathMover moverComp = ComponentHelper.Get<WaypointPathMover> (list[index]);
					
					if (moverComp != null)
					{
						// This toggles rather than sets the flag, so an object listed twice is
						// flipped twice and ends with its direction unchanged.
						moverComp.Reverse = !moverComp.Reverse;
					}
				}
				
				index++;
				
				// A positive timeBetween defers the next object through schematic.StartContinue;
				// zero or less recurses at once.
				if (index < list.Count)
				{
					if (timeBetween > 0)
					{
						schematic.StartContinue (timeBetween, this);
					}
					else
					{
						Continue ();
					}
				}
				else
				{
					Maki.Pooling.GameObjectLists.Add (list);
					list = null;

					// With waitBetween off, Execute already continued the node after the first
					// call, so only the waiting mode finishes here.
					if (settings.waitBetween)
					{
						schematic.NodeFinished (settings.next);
					}
				}
			}
		}
		
		#endregion

		#region UI
		
		public override string GetNodeDetails ()
		{
			return usedObject.ToString ();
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
