/*
 * When run, this node resolves the selected game objects and looks up a component by type name on
 * each one. It then registers or unregisters that component with the player and camera control
 * lists held by Maki.Control. The block type picks the target: None removes the component from
 * both lists, Player or Camera adds it to one, and Both adds it to both. Objects without a
 * matching Behaviour are skipped. The object list is handed back to Maki.Pooling after use, and
 * the flow then continues with next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Control Component", "Adds or removes a defined component to or from the player or camera control list.\n" +
		"While added, the component will be enabled/disabled with the controls.\n" +
		"A component can only be added once to the player or camera control list.", "")]
	[NodeInfo("Input")]
	public class AddControlComponentNode : BaseSchematicNode
	{
		[EditorHelp("Component Name", "The name of the component that will be added.", "")]
		[EditorWidth(true)]
		[EditorReflectionField(EditorReflectionFieldType.Class, typeof(Component))]
		public string name = "";

		[EditorHelp("Blocked By", "Select when this component will be blocked:\n" +
			"- None: The component will be removed from the player and camera controls.\n" +
			"- Player: When the player control is blocked.\n" +
			"- Camera: When the camera control is blocked.\n" +
			"- Both: When the player or camera control is blocked.", "")]
		public ControlBlockType blockType = ControlBlockType.Player;

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// An empty name still enters this block. Only null skips the lookup and the pooling,
			// and next runs in either case.
			if (name != null)
			{
				List<GameObject> l = usedObject.GetObjects(schematic);

				for (int i = 0; i < l.Count; i++)
				{
					Component comp = ComponentHelper.Get(l[i], name);

					// Only a Behaviour has an enabled flag to toggle, so other Component types,
					// such as a Transform, are skipped silently.
					if (comp != null && comp is Behaviour)
					{
						if (blockType == ControlBlockType.None)
						{
							Maki.Control.RemovePlayerControl(comp as Behaviour);
							Maki.Control.RemoveCameraControl(comp as Behaviour);
						}
						else if (ControlBlockType.Player == blockType)
						{
							Maki.Control.AddPlayerControl(comp as Behaviour);
						}
						else if (ControlBlockType.Camera == blockType)
						{
							Maki.Control.AddCameraControl(comp as Behaviour);
						}
						else if (ControlBlockType.Both == blockType)
						{
							Maki.Control.AddPlayerControl(comp as Behaviour);
							Maki.Control.AddCameraControl(comp as Behaviour);
						}
					}
				}
				
				// The list goes back to the pool here, and this method doesn't touch it again
				// after this point.
				Maki.Pooling.GameObjectLists.Add(l);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// E.g. Both with the name "Animator" gives "Both: Animator on " followed by the object
			// selection's text, while None gives "Remove: Animator on ...".
			return (blockType == ControlBlockType.None ? "Remove: " : blockType.ToString() + ": ") + name + " on " + usedObject.ToString();
		}
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.inputNodeColor;
			}
		}
	}
}
