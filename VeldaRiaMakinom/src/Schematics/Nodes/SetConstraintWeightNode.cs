using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.Animations;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Set Constraint Weight", "Sets the weight of defined constraint components.", "")]
	[NodeInfo("Game Object/Constraint")]
	public class SetConstraintWeightNode : BaseSchematicNode
	{
	    [EditorHelp("Weight", "The weight that will be set on the constraint component.", "")]
		public FloatValue<SchematicObjectSelection> weight = new FloatValue<SchematicObjectSelection>();

		[EditorSeparator]
	    public SchematicConstraintComponentSelection component = new SchematicConstraintComponentSelection();

		public override void Execute(Schematic schematic)
		{
			float weightValue = weight.GetValue(schematic);

			List<IConstraint> list = component.GetComponents(schematic);
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null)
				{
					list[i].weight = weightValue;
				}
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return component.ToString() + ": " + weight.ToString();
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif
	}
}
