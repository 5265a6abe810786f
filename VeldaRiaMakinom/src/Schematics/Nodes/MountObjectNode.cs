using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Mount Object", "Mounts or unmounts a game object to another game object.\nThis will set the parent of the game object's transform.", "")]
	[NodeInfo("Game Object/Game Object")]
	public class MountObjectNode : BaseSchematicNode
	{
		[EditorSeparator]
		[EditorTitleLabel("Target Object")]
		[EditorCondition("mount", true)]
		[EditorAutoInit]
		public SchematicObjectSelection targetObject;

		[EditorCondition("placeObject", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public MountSettings mountSettings;

	    [EditorHelp("Mount", "If enabled, the game object will be mounted to another game object.\n" +
			"If disabled, the game object will be unmounted from it's current parent object.", "")]
		public bool mount = false;

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Time Between (s)", "The time in seconds between mounting two objects.\n" +
			"Only used if greater than 0 and more than one object will be used.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("Wait Between", "Wait for all objects to mount before executing the next node.\n" +
			"If disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorHelp("Place Object", "The game object will also be placed at the parent object when mounting it.\n" +
			"If disabled, the object will only be made a child object of the parent.", "")]
		public bool placeObject = true;

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			List<GameObject> targetList = mount && targetObject != null ? targetObject.GetObjects(schematic) : null;

			if (list.Count > 0)
			{
				new Runtime(this, schematic, list, targetList).Continue();

				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				Maki.Pooling.GameObjectLists.Add(targetList);

				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + (mount ? "Mount on " + targetObject.ToString() : "Unmount");
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif

		public class Runtime : SchematicRuntimeNode<MountObjectNode>
		{
			private List<GameObject> list = null;
			private List<GameObject> target = null;
			private int index = 0;
			private float timeBetween = 0;

			public Runtime(MountObjectNode settings, Schematic schematic, List<GameObject> list, List<GameObject> target) : base(settings, schematic)
			{
				this.list = list;
				this.target = target;

				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
			}

			public override void Continue()
			{
				if (list[index] != null)
				{
					if (settings.mount)
					{
						if (target.Count > 0)
						{
							if (index < target.Count)
							{
								if (settings.placeObject)
								{
									settings.mountSettings.MountTo(target[index].transform, list[index].transform);
								}
								else
								{
									list[index].transform.SetParent(target[index].transform);
								}
							}
							else
							{
								GameObject firstObject = TransformHelper.GetFirstObject(target);
								if (firstObject != null)
								{
									if (settings.placeObject)
									{
										settings.mountSettings.MountTo(firstObject.transform, list[index].transform);
									}
									else
									{
										list[index].transform.SetParent(firstObject.transform);
									}
								}
							}
						}
					}
					else
					{
						list[index].transform.SetParent(null);
					}
				}

				++index;

				if (index < list.Count)
				{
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

					Maki.Pooling.GameObjectLists.Add(target);
					target = null;

					if (settings.waitBetween)
					{
						schematic.NodeFinished(settings.next);
					}
				}
			}
		}
	}
}
