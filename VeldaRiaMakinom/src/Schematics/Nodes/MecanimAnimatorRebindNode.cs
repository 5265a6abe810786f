namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for rebinding an animator of a game object.
    /// </summary>
    [EditorHelp("Animator Rebind", "Rebinds all the animated properties and mesh data with the animator of a game object.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimAnimatorRebindNode : BaseSchematicNode
    {
        /// <summary>
        /// The object selection of the node.
        /// </summary>
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// The scope of the component to use.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of the 'Animator' component that will be used:" +
            "\n- In Object: A component attached to the game object." +
            "\n- In Children: A component attached to the game object or any child object." +
            "\n- In Parent: A component attached to the game object or any parent object." +
            "\n- From Root: A component attached to the game object's root or any child object (from the root).", "")]
        public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic data.</param>
        public override void Execute(Schematic schematic)
        {
            // Every animator found in scope is rebound, not only the first one.
            System.Collections.Generic.List<UnityEngine.Animator> animators = usedObject.GetAllComponents<UnityEngine.Animator>(schematic, componentScope);

            for (int i = 0; i < animators.Count; i++)
            {
                // Null entries are skipped so the remaining animators are still rebound.
                if (animators[i] != null)
                {
                    // Rebind resets the bound properties of that animator; it is called once for
                    // each animator.
                    animators[i].Rebind();
                }
            }

            // The node always continues to the next node after rebinding.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // The label shows only the object, since the node has no other setting.
            return usedObject.ToString();
        }

        /// <summary>
        /// Gets the editor color.
        /// </summary>
        /// <value>The editor color.</value>
        public override UnityEngine.Color EditorColor
        {
            get { return Maki.EditorSettings.animationNodeColor; }
        }
    }
}
