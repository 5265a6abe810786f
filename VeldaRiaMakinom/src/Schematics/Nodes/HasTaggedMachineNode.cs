/*
 * Gathers the game objects from usedObject and checks whether they carry active, enabled
 * TaggedMachineComponents, on themselves or their children, whose start settings match the tag
 * array under neededTags. DoCheck applies neededObject across the objects, and CheckTaggedMachines
 * tests the components of one object. Execute then routes to next on success or to nextFail
 * otherwise. On both branches it first adds the list to Maki.Pooling.GameObjectLists.
 */
using VeldaRia.Makinom.Components;
using System.Text;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Has Tagged Machine", "Checks if a game object has a tagged machine with defined tags.\nIf the game object has the defined tagged machine, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Machine", "Check/Machine")]
	public class HasTaggedMachineNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Needed", "Either all or only one of the game objects must have a matching tagged machine..", "")]
		public Needed neededObject = Needed.One;

		[EditorHelp("Needed Tags", "Either all or only one of the tags must match.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Tag Settings")]
		public Needed neededTags = Needed.One;

		[EditorHelp("Tag", "Define the tag that will be checked.", "")]
		[EditorArray("Add Tag", "Adds a tag that will be checked.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
		public string[] tag = new string[0];


		#region [ Methods: Workspaces ]
		public override void Execute(Schematic schematic)
		{
			var gameObjectList = usedObject.GetObjects(schematic);

			if (DoCheck(gameObjectList))
			{
				Maki.Pooling.GameObjectLists.Add(gameObjectList);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(gameObjectList);
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// With One, the first matching object returns true, and a list with no match returns
		/// false. With All, the first non-null object without a match returns false, otherwise the
		/// result is true. Null entries are skipped, so under All a list of only nulls passes, and
		/// an empty list passes under either setting. Example: A matches and B does not, which
		/// gives true for One and false for All.
		/// </summary>
		private bool DoCheck(System.Collections.Generic.List<UnityEngine.GameObject> list)
		{
			if (list.Count > 0)
			{
				for (int g = 0; g < list.Count; g++)
				{
					if (list[g] != null)
					{
						if (CheckTaggedMachines(list[g].GetComponentsInChildren<TaggedMachineComponent>()))
						{
							if (Needed.One == neededObject)
							{
								return true;
							}
						}
						else if (neededObject == Needed.All)
						{
							return false;
						}
					}
				}

				if (neededObject == Needed.All)
				{
					return true;
				}

				return false;
			}

			return true;
		}

		private bool CheckTaggedMachines(TaggedMachineComponent[] taggedMachine)
		{
			for (int i = 0; i < taggedMachine.Length; i++)
			{
				// One qualifying component is enough for the object. How several tags combine
				// under neededTags is decided by CheckTags.
				if (taggedMachine[i] != null && taggedMachine[i].isActiveAndEnabled && taggedMachine[i].settings.startSetting.CheckTags(tag, neededTags))
				{
					return true;
				}
			}
			return false;
		}

		public override string GetNodeDetails()
		{
			StringBuilder b = new StringBuilder(usedObject.ToString()).Append(": ");
			for (int a = 0; a < tag.Length; a++)
			{
				if (a > 0) b.Append(", ");
				b.Append(tag[a]);
			}
			return b.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.machineNodeColor; }
		}
		#endregion
	}
}
