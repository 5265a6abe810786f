using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.Animations;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Is Constraint Locked", "Checks if defined constraint components are locked.\nIf the component is locked, 'Success' will be executed, otherwise (or if not found) 'Failed'.", "")]
	[NodeInfo("Game Object/Constraint", "Check/Game Object")]
	public class IsConstraintLockedNode : BaseSchematicCheckNode
	{
	    public SchematicConstraintComponentSelection component = new SchematicConstraintComponentSelection();

		[EditorHelp("Needed", @"Either all or only one of the components must be locked.", "")]
		public Needed needed = Needed.One;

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
			bool somethingLocked = false;

			List<IConstraint> list = component.GetComponents(schematic);
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null)
				{
					if (list[i].locked)
					{
						somethingLocked = true;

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

			if (somethingLocked && needed == Needed.All)
			{
				return true;
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return component.ToString();
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif
	}
}
