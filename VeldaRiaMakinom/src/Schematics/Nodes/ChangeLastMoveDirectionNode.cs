/*
 * Sets the last move direction on the ObjectChanges component of each selected game object, one
 * object at a time. Execute gathers the objects and hands them to a Runtime. The Runtime walks the
 * list by index and writes the normalized direction. It then either recurses, or passes itself to
 * schematic.StartContinue when a positive time between is set. The node's next is finished exactly
 * once: by Execute right away when waitBetween is off, or by the Runtime after the last object
 * otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Change Last Move Direction", "Changes the last move direction value of 'Object Changes' components.\nThis value can e.g. be used to determine the direction in 2D environments.\nPlease note that the last move direction will automatically be updated by the component the next time the game object moves.", "")]
	[NodeInfo("Movement/Movement")]
	public class ChangeLastMoveDirectionNode : BaseSchematicNode
	{
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Time Between (s)", "The time in seconds between changing two objects.\nOnly used if greater than 0 and more than one object will be changed.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all objects to start changing before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorSeparator]
		[EditorTitleLabel("Move Direction")]
		[EditorLabel("The direction will always be normalized.")]
		public Vector3Value<SchematicObjectSelection> direction = new Vector3Value<SchematicObjectSelection>(Vector3.one);

		public ChangeLastMoveDirectionNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			// An empty selection skips the Runtime, hands the list back to the pool and moves
			// straight on to the next node.
			if (list.Count > 0)
			{
				new Runtime(this, schematic, list).Continue();
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			}
        }

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + direction.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}

		public class Runtime: SchematicRuntimeNode<ChangeLastMoveDirectionNode>
		{
			private List<GameObject> list;
			private int index = 0;
			private float timeBetween = 0;

			public Runtime (ChangeLastMoveDirectionNode settings, Schematic schematic, List<GameObject> list) : base (settings, schematic)
			{
				this.list = list;
				// Read once, so every gap between two objects uses the same delay.
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
			}

			public override void Continue()
			{
				// Null entries and objects without an ObjectChanges component are skipped but
				// still advance the index.
				if (list[index] != null)
				{
					Components.ObjectChanges changes = ComponentHelper.Get<Components.ObjectChanges>(list[index]);
					if (changes != null)
					{
						// Vector3.one, the default, becomes about (0.577, 0.577, 0.577); a zero
						// vector stays zero.
						Vector3 localLastDirection = settings.direction.GetValue(schematic).normalized;
						changes.LocalLastDirection = localLastDirection;
						changes.GetChanges(schematic.UpdateType).localLastDirection = localLastDirection;
					}
				}

				// With three objects and a delay of 0.5, the first is handled at once and
				// StartContinue is called twice; with a delay of 0 or less all three are handled
				// in one call chain.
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
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;
					if (settings.waitBetween)
					{
						schematic.NodeFinished(settings.next);
					}
				}
			}
		}
	}
}
