namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for changing the animator update mode of a game object.
    /// </summary>
    [EditorHelp("Animator Update Mode", "Changes the update mode of the animator of a game object.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimAnimatorUpdateModeNode : BaseSchematicNode
    {
        /// <summary>
        /// The update mode that will be used.
        /// </summary>
        [EditorHelp("Update Mode", "Select the update mode that will be used.", "")]
        public UnityEngine.AnimatorUpdateMode updateMode = UnityEngine.AnimatorUpdateMode.Normal;


        /// <summary>
        /// The object selection of the node.
        /// </summary>
        [EditorSeparator]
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
            // Every animator found in scope is changed, not only the first one.
            System.Collections.Generic.List<UnityEngine.Animator> animators = usedObject.GetAllComponents<UnityEngine.Animator>(schematic, componentScope);

            for (int i = 0; i < animators.Count; i++)
            {
                // Null entries are skipped so one missing component does not stop the others from
                // being updated.
                if (animators[i] != null)
                {
                    animators[i].updateMode = updateMode;
                }
            }

            // The node always finishes with the next node, even if nothing was changed.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // Editor summary of the object and the chosen update mode name.
            return usedObject.ToString() + ": " + updateMode.ToString();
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
