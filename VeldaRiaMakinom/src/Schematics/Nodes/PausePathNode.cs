/*
 * Pauses or resumes path following for a list of game objects by setting the Pause flag of each
 * object's WaypointPathMover to the node's pause value. Execute fetches the list and hands it to a
 * Runtime, which visits one object per Continue call, optionally spaced by timeBetween, and
 * returns the list to the pool at the end. The node continues from Execute when waitBetween is
 * off, or from the Runtime once every object has been handled.
 */
using UnityEngine;
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Pause Path", "Pauses or resumes a game object following the path of a 'Waypoint Path' component.")]
	[NodeInfo ("Movement/Waypoint Path")]
	public class PausePathNode : BaseSchematicNode
	{
		[EditorHelp ("Pause/Resume", "If enabled, the game object will stop following the path." + "\n" +
					"If disabled, the game object will continue to follow the path.")]
		public bool pause = false;
		
		[EditorSeparator]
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
				// With waitBetween off, the node continues right after this call, and any objects
				// left for a delayed Continue are still visited later.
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
		
		public class Runtime : SchematicRuntimeNode<PausePathNode>
		{
			private List<GameObject> list;
			private int index = 0;
			private float timeBetween = 0.0f;
			
			public Runtime (PausePathNode settings, Schematic schematic, List<GameObject> list) : base (settings, schematic)
			{
				this.list = list;
				this.timeBetween = settings.timeBetweenValue.GetValue (schematic);
			}
			
			public override void Continue ()
			{
				// Null entries and objects without a mover are skipped. Every mover gets the same
				// value, so an object listed more than once ends in the same state.
				if (list[index] != null)
				{
					WaypointPathMover moverComp = ComponentHelper.Get<WaypointPathMover> (list[index]);
					
					if (moverComp != null)
					{
						moverComp.Pause = settings.pause;
					}
				}
				
				index++;
				
				if (index < list.Count)
				{
					// A positive delay schedules the next object through the schematic; otherwise
					// the next one is handled by a direct recursive call.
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

					// Continues here only with waitBetween on, because otherwise Execute has
					// already continued the node.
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
			return usedObject.ToString () + ": " + (pause ? "Pause" : "Resume");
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
