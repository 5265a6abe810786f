using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.Animations;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Check Constraint Weight", "Checks the weight of defined constraint components.\nIf the check is valid, 'Success' will be executed, otherwise (or if not found) 'Failed'.", "")]
	[NodeInfo("Game Object/Constraint", "Check/Game Object")]
	public class CheckConstraintWeightNode : BaseSchematicCheckNode
	{
	    public SchematicConstraintComponentSelection component = new SchematicConstraintComponentSelection();

		[EditorHelp("Needed", @"Either all or only one of the components must be locked.", "")]
		public Needed needed = Needed.One;

		[EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than a defined value.\n" +
			"Range inclusive checks if the value is between two defined values, including the values.\n" +
			"Range exclusive checks if the value is between two defined values, excluding the values.\n" +
			"Approximately checks if the value is similar to the defined value.", "")]
		[EditorSeparator]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			if (Check(schematic))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		private bool Check(Schematic schematic)
		{
			bool somethingTrue = false;

			List<IConstraint> list = component.GetComponents(schematic);
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null)
				{
					if (check.Check(list[i].weight, schematic))
					{
						somethingTrue = true;

						if (Needed.One == needed)
						{
							return true;
						}
					}
					else if (needed == Needed.All)
					{
						return false;
					}
				}
			}

			if (somethingTrue && needed == Needed.All)
			{
				return true;
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return component.ToString() + ": " + check.ToString();
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif
	}
}
