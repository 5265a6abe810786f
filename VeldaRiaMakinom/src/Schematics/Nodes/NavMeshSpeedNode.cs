/*
 * Sets one numeric NavMeshAgent property, chosen by type, to a single float value on every agent
 * found on the selected objects within the scope. The value is resolved once and written through
 * an if-else chain that matches type against each NavMeshValueType member handled; integer
 * properties receive a cast value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("NavMesh Value", "Changes an int or float value of a NavMesh agent.\nE.g. speed, angular speed, acceleration, etc.", "")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshSpeedNode: BaseSchematicNode
	{
		[EditorHelp("Value Type", "Select which value will be change.", "")]
		public NavMeshValueType type = NavMeshValueType.Speed;

		[EditorSeparator]
		[EditorHelp("Value", "The value that will be used.", "")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		public NavMeshSpeedNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			// Resolved before the agents are gathered, and shared by all of them.
			float value = this.value.GetValue(schematic);
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
			for (int i = 0; i < list.Count; i++)
			{
				// Only the first matching branch runs; a type that none of these branches match
				// changes no agent.
				if (type == NavMeshValueType.Acceleration)
				{
					list[i].acceleration = value;
				}
				else if (NavMeshValueType.AngularSpeed == type)
				{
					list[i].angularSpeed = value;
				}
				else if (NavMeshValueType.AvoidancePriority == type)
				{
					// The cast drops the fraction toward zero: 2.9 becomes 2, -2.9 becomes -2.
					list[i].avoidancePriority = (int)value;
				}
				else if (NavMeshValueType.BaseOffset == type)
				{
					list[i].baseOffset = value;
				}
				else if (NavMeshValueType.Height == type)
				{
					list[i].height = value;
				}
				else if (NavMeshValueType.Radius == type)
				{
					list[i].radius = value;
				}
				else if (NavMeshValueType.Speed == type)
				{
					list[i].speed = value;
				}
				else if (NavMeshValueType.StoppingDistance == type)
				{
					list[i].stoppingDistance = value;
				}
				else if (NavMeshValueType.AreaMask == type)
				{
					// Read as a bit mask of NavMesh areas: a value of 5 (binary 101) allows areas
					// 0 and 2.
					list[i].areaMask = (int)value;
				}
			}
			// Continues immediately, also when no agent was found.
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Editor summary, e.g. the selection, the type name and the value source.
			return usedObject.ToString() + ": " + type.ToString() + " " + value.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}
	}
}
