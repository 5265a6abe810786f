using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// A node that is able to apply a root motion of an animator.
	/// </summary>
	[EditorHelp("Apply Builtin Root Motion", "Apply an 'Animator' component's built-in root motion.\nUse this in schematics started by the 'Animator Move' start type of 'Animation Machine' components or the 'State Move' start type of 'Animator State Machine' components to use the default root motion.", "")]
	[NodeInfo("Animation/Mecanim")]
	public class ApplyBuiltinRootMotionNode : BaseSchematicNode
	{
		/// <summary>
		/// Used by the node to get the used object.
		/// </summary>
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// The scope of the "Animator" component that will be used.
		/// </summary>
        [EditorHelp("Scope", "Select the scope of the 'Animator' component that will be used:\n- In Object: A component attached to the game object.\n- In Children: A component attached to the game object or any child object.\n- In Parent: A component attached to the game object or any parent object.\n- From Root: A component attached to the game object's root or any child object (from the root).", "")]
		public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The used schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Meant for schematics started by animator move events, where the animator hands root
			// motion over to scripts.
			System.Collections.Generic.List<Animator> animators = usedObject.GetAllComponents<Animator>(schematic, componentScope);
			if (animators != null)
			{
				for (int i = 0; i < animators.Count; i++)
				{
					if (animators[i] != null)
					{
						// Applied once per execution, so it has to run on every move event to keep
						// the motion going.
						animators[i].ApplyBuiltinRootMotion();
					}
				}
			}
			
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
