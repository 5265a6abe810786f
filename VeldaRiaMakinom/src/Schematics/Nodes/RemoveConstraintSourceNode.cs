using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.Animations;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Remove Constraint Source", "Removes a transform source from defined constraint components.", "")]
	[NodeInfo("Game Object/Constraint")]
	public class RemoveConstraintSourceNode : BaseSchematicNode
	{
	    public SchematicConstraintComponentSelection component = new SchematicConstraintComponentSelection();

		[EditorSeparator]
		[EditorHelp("Clear", "Clear the constraint component's sources, removing all.")]
		public bool clear = false;

		[EditorSeparator]
		[EditorTitleLabel("Source Object")]
		[EditorCondition("clear", false)]
		[EditorEndCondition]
		public SchematicObjectSelection sourceObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			List<IConstraint> componentList = component.GetComponents(schematic);
			if (componentList.Count > 0)
			{
				if (clear)
				{
					for (int i = 0; i < componentList.Count; ++i)
					{
						if (componentList[i] != null)
						{
							componentList[i].SetSources(new List<ConstraintSource>());
						}
					}
				}
				else
				{	
					List<GameObject> objectList = sourceObject.GetObjects(schematic);
					if (objectList.Count > 0)
					{
						List<ConstraintSource> sourceList = new List<ConstraintSource>();

						for (int i = 0; i < componentList.Count; ++i)
						{
							if (componentList[i] != null)
							{
								sourceList.Clear();

								componentList[i].GetSources(sourceList);

								for (int j = sourceList.Count - 1; j >= 0; --j)
								{
									if (j < componentList[i].sourceCount &&
										sourceList[j].sourceTransform != null)
									{
										if (objectList.Contains(sourceList[j].sourceTransform.gameObject))
										{
											componentList[i].RemoveSource(j);
										}
									}
								}
							}
						}
					}

					Maki.Pooling.GameObjectLists.Add(objectList);
				}
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return component.ToString() + ": " + (clear ? "Clear" : sourceObject.ToString());
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif
	}
}
