namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for changing the animator speed of a game object.
    /// </summary>
    [EditorHelp("Animator Speed", "Changes the speed of the animator of a game object.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimAnimatorSpeedNode : BaseSchematicNode
    {
        /// <summary>
        /// The speed value that will be used.
        /// </summary>
        [EditorHelp("Animator Speed", "Define the speed that will be used.\n1 is normal playback speed.", "")]
        public FloatValue<SchematicObjectSelection> speed = new FloatValue<SchematicObjectSelection>();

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
            // The value is read once before the loop, so every matched animator gets the same
            // speed even if the source depends on the object.
            float speed = this.speed.GetValue(schematic);

            // Depending on the scope, one selected object can yield several animators, and several
            // selected objects can yield the same one.
            System.Collections.Generic.List<UnityEngine.Animator> animators = usedObject.GetAllComponents<UnityEngine.Animator>(schematic, componentScope);

            for (int i = 0; i < animators.Count; i++)
            {
                // Entries are checked for null because a destroyed component can still be in the
                // list; null entries are skipped without stopping the loop.
                if (animators[i] != null)
                {
                    animators[i].speed = speed;
                }
            }

            // The node always continues to the next node, even when no animator was found.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // Editor label only; it shows the value settings, not the resolved speed.
            return usedObject.ToString() + ": " + speed.ToString();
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
