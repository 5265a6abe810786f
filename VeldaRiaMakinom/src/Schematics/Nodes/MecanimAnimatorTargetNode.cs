namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for setting the animator target of a game object.
    /// </summary>
    [EditorHelp("Animator Target", "Sets the target of the animator of a game object.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimAnimatorTargetNode : BaseSchematicNode
    {
        /// <summary>
        /// The target that will be used.
        /// </summary>
        [EditorHelp("Avatar Target", "Select the avatar target that will be used.", "")]
        public UnityEngine.AvatarTarget target = UnityEngine.AvatarTarget.Root;


        /// <summary>
        /// The time of the targeted body part.
        /// </summary>
        [EditorHelp("Target Normalized Time", "The normalized time of the target.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> time = new FloatValue<SchematicObjectSelection>();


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
            // The normalized time is read once and shared by all animators.
            float time = this.time.GetValue(schematic);

            // Every animator in scope gets the same target and time.
            System.Collections.Generic.List<UnityEngine.Animator> animators = usedObject.GetAllComponents<UnityEngine.Animator>(schematic, componentScope);

            for (int i = 0; i < animators.Count; i++)
            {
                // Null entries are skipped so the loop carries on.
                if (animators[i] != null)
                {
                    // The target and time are passed to SetTarget without range checks.
                    animators[i].SetTarget(target, time);
                }
            }

            // The node always continues to the next node.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // Editor label shows the target name and the time settings.
            return usedObject.ToString() + ": " + target.ToString() + " " + time.ToString();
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
