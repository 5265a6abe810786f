namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for changing the animator feet pivot of a game object.
    /// </summary>
    [EditorHelp("Animator Feet Pivot", "Changes the feet pivot of the animator of a game object.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimAnimatorFeetPivotNode : BaseSchematicNode
    {
        /// <summary>
        /// The feet pivot value that will be used.
        /// </summary>
        [EditorHelp("Feet Pivot", "Define the value the feet pivot will be set to.", "")]
        public FloatValue<SchematicObjectSelection> feetPivot = new FloatValue<SchematicObjectSelection>();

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
            // Evaluated once, then the same value is applied to every animator.
            float feetPivot = this.feetPivot.GetValue(schematic);

            // Animators are collected according to the chosen scope, so child or parent animators
            // can be included.
            System.Collections.Generic.List<UnityEngine.Animator> animators = usedObject.GetAllComponents<UnityEngine.Animator>(schematic, componentScope);

            for (int i = 0; i < animators.Count; i++)
            {
                if (animators[i] != null)
                {
                    // The float is written to the feetPivotActive property; no range checking is
                    // done here.
                    animators[i].feetPivotActive = feetPivot;
                }
            }

            // The node continues to the next node without reporting whether any animator existed.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // Editor label only; it shows the value settings rather than the evaluated number.
            return usedObject.ToString() + ": " + feetPivot.ToString();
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
