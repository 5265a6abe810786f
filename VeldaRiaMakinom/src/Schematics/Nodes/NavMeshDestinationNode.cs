/*
 * Sends one or more NavMesh agents toward a destination, either a fixed position or the position
 * of target objects plus an offset. Execute collects the moving objects and, when toObject is on,
 * the targets. A Runtime then steps through the movers by index, optionally setting speed, calling
 * SetDestination and resuming the agent. With useCenter and several targets, the Runtime creates a
 * temporary '_CenterObj' game object with a CenterMoverComponent as the shared target and destroys
 * it after the last mover; with one target, that target itself is used and kept.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("NavMesh Destination", "Sets the destination of a NavMesh agent or stop the agent.", "")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshDestinationNode: BaseSchematicNode
	{
		[EditorTitleLabel("Moving Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Resume", "Resume the NavMesh agent's movement.\nThis is needed when the agent was stopped previously to start moving again.", "")]
		public bool resume = false;

		[EditorHelp("Time Between (s)", "The time in seconds between moving two objects.\nOnly used if greater than 0 and more than one object will be moved.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all objects to start moving before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorSeparator]
		[EditorTitleLabel("Move Speed")]
		[EditorHelp("Set Speed", "Set the speed of the Nav Mesh agent.", "")]
		public bool setSpeed = false;
		[EditorCondition("setSpeed", true)]
		[EditorAutoInit]
		[EditorHelp("Speed", "The speed that will be used.", "")]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> speed;

		[EditorSeparator]
		[EditorTitleLabel("Target Position")]
		[EditorHelp("To Object", "Use another object's position as target position.", "")]
		public bool toObject = false;
		[EditorCondition("toObject", true)]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject2;
		[EditorHelp("Use Center", "The center of all target objects will be used.\nIf disabled, the target object with the same index as the moving object is used (or the first existing target object).", "")]
		public bool useCenter = false;
		[EditorHelp("Local Space", "The offset is added in local space of the target.", "")]
		public LocalSpace localSpace = new LocalSpace(false);
		[EditorHelp("Offset", "The offset added to the target's position.", "")]
		public Vector3 offset = Vector3.zero;
		[EditorElseCondition]
		[EditorAutoInit]
		[EditorSeparator]
		[EditorTitleLabel("Position")]
		public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();
		[EditorEndCondition]
		public LocalSpace localPosition = new LocalSpace(false);

		public NavMeshDestinationNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			List<GameObject> target = null;
			if (toObject)
			{
				target = usedObject2.GetObjects(schematic);
			}


			// Both lists must be non-empty when targeting objects; an empty target list finishes
			// the node without moving anything.
			if (list.Count > 0 && (!toObject || target.Count > 0))
			{
				new Runtime(this, schematic, list, target).Continue();
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				Maki.Pooling.GameObjectLists.Add(target);
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + (toObject ? usedObject2.ToString() : position.ToString());
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}

		public class Runtime: SchematicRuntimeNode<NavMeshDestinationNode>
		{
			private List<GameObject> list;
			private int index = 0;
			private float timeBetween = 0;
			private List<GameObject> target;
			private GameObject centerObject;

			public Runtime (NavMeshDestinationNode settings, Schematic schematic, List<GameObject> list, List<GameObject> target) : base (settings, schematic)
			{
				this.list = list;
				this.target = target;
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
				// A center object is prepared only for useCenter with at least one target.
				if (this.target != null && this.settings.useCenter && this.target.Count > 0)
				{
					if (this.target.Count == 1)
					{
						centerObject = this.target[0];
					}
					else
					{
						centerObject = new GameObject("_CenterObj");
						var centerMover = centerObject.AddComponent<CenterMoverComponent> ();
						// The last argument is timeBetween times (movers - 1), the span from the
						// first to the last SetDestination call: 4 movers with 0.5 s between gives
						// 1.5.
						centerMover.SetCenter (this.target, this.settings.localSpace.localSpace, this.settings.offset, 0 + timeBetween * (this.list.Count - 1), schematic.GetDeltaTime, schematic.InPause);
					}
				}
			}

			public override void Continue()
			{
				if (list[index] != null)
				{
					// The agent is looked up on the moving object or its children.
					var component = ComponentHelper.GetInChildren<NavMeshAgent>(list[index]);
					if (component != null)
					{
						if (settings.setSpeed)
						{
							component.speed = settings.speed.GetValue(schematic);
						}
						if (settings.toObject)
						{
							var target2 = GetTarget();
							if (target2 != null)
							{
								// The destination is the chosen target's position with the offset
								// added, in the target's local space if localSpace is set.
								component.SetDestination(settings.localSpace.GetOffsetPosition(target2.transform, settings.offset));
							}
						}
						else
						{
							component.SetDestination(settings.localPosition.GetPosition(list[index].transform, settings.position.GetValue(schematic)));
						}
						if (settings.resume)
						{
							// Applied after the destination is set, so an agent stopped earlier
							// starts moving toward it.
							component.isStopped = false;
						}
					}
				}

				// Update Index
				index++;
				if (index < list.Count)
				{
					// Add Waiting
					if (timeBetween > 0)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						Continue();
					}
				}
				else
				{
					// With a single target, centerObject is that target, so only a created
					// '_CenterObj' is destroyed.
					if (centerObject != null && centerObject != target[0])
					{
						UnityWrapper.Destroy(centerObject);
					}
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;
					Maki.Pooling.GameObjectLists.Add(target);
					target = null;
					if (settings.waitBetween)
					{
						schematic.NodeFinished(settings.next);
					}
				}
			}

			/// <summary>
			/// Picks the target for the mover at the current index: the center object with
			/// useCenter, else the target with the same index, falling back to the first. With 3
			/// movers and 2 targets, mover 2 gets target 0.
			/// </summary>
			private GameObject GetTarget()
			{
				if (target != null && target.Count > 0)
				{
					if (settings.useCenter)
					{
						return centerObject;
					}
					else
					{
						if (index < target.Count)
						{
							return target[index];
						}
						else
						{
							return target[0];
						}
					}
				}
				else return null;
			}
		}
	}
}
