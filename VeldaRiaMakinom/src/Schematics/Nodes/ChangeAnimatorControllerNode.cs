using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// A node that is able to change an object's animator controller.
	/// </summary>
	[EditorHelp("Change Animator Controller", "Change the animator controller used by a game object's 'Animator' component.\nSupports animator controllers and animator override controllers.", "")]
	[NodeInfo("Animation/Mecanim")]
	public class ChangeAnimatorControllerNode : BaseSchematicNode
	{
		/// <summary>
		/// The new animator controller / animator override controller.
		/// </summary>
		[EditorHelp("Animator Controller", "Select the animator controller or animator override controller that will be used.")]
		public AssetSource<RuntimeAnimatorController> controller = new AssetSource<RuntimeAnimatorController>();
		
		/// <summary>
		/// Used by the node to get the used object.
		/// </summary>
		[EditorSeparator]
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
			// Every animator found on every selected object gets the same controller.
			System.Collections.Generic.List<Animator> animators = usedObject.GetAllComponents<Animator>(schematic, componentScope);
			if (animators != null)
			{
				for (int i = 0; i < animators.Count; i++)
				{
					if (animators[i] != null)
					{
						// A StoredAsset of null is assigned too, which clears the controller.
						animators[i].runtimeAnimatorController = controller.StoredAsset;
					}
				}
			}
			
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + controller.ToString();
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
