using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.Animations;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Add Constraint Source", "Adds a transform source to defined constraint components.", "")]
	[NodeInfo("Game Object/Constraint")]
	public class AddConstraintSourceNode : BaseSchematicNode
	{
	    public SchematicConstraintComponentSelection component = new SchematicConstraintComponentSelection();

		[EditorSeparator]
		[EditorTitleLabel("Source Object")]
		public SchematicObjectSelection sourceObject = new SchematicObjectSelection();

		[EditorHelp("Weight", "The weight of the source in the evaluation of the constraint.")]
		public FloatValue<SchematicObjectSelection> sourceWeight = new FloatValue<SchematicObjectSelection>(1);

		public override void Execute(Schematic schematic)
		{
			List<IConstraint> componentList = component.GetComponents(schematic);
			if (componentList.Count > 0)
			{
				List<GameObject> objectList = sourceObject.GetObjects(schematic);
				if (objectList.Count > 0)
				{
					float weight = sourceWeight.GetValue(schematic);

					for (int i = 0; i < componentList.Count; ++i)
					{
						if (componentList[i] != null)
						{
							for (int j = 0; j < objectList.Count; ++j)
							{
								if (objectList[j] != null)
								{
									ConstraintSource source = new ConstraintSource();

									source.sourceTransform = objectList[j].transform;
									source.weight = weight;

									componentList[i].AddSource(source);
								}
							}
						}
					}
				}

				Maki.Pooling.GameObjectLists.Add(objectList);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return component.ToString() + ": " + sourceObject.ToString() + ", " + sourceWeight.ToString();
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif
	}
}
