namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for updating an animator of a game object.
    /// </summary>
    [EditorHelp("Animator Update", "Evaluates the animator of a game object based on delta time.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimAnimatorUpdateNode : BaseSchematicNode
    {
        /// <summary>
        /// The delta value that will be used.
        /// </summary>
        [EditorHelp("Delta Time", "The value that will be used as delta time.", "")]
        public FloatValue<SchematicObjectSelection> delta = new FloatValue<SchematicObjectSelection>(typeof(FloatValue_DeltaTimeType<SchematicObjectSelection>));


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
            // The delta is read once, so every animator advances by the same time step.
            float delta = this.delta.GetValue(schematic);

            // All animators in scope are stepped by hand with this delta.
            System.Collections.Generic.List<UnityEngine.Animator> animators = usedObject.GetAllComponents<UnityEngine.Animator>(schematic, componentScope);

            for (int i = 0; i < animators.Count; i++)
            {
                if (animators[i] != null)
                {
                    // A delta of 0 evaluates without advancing time; the value is passed on
                    // without checks.
                    animators[i].Update(delta);
                }
            }

            // The node continues right after stepping and does not wait for any frame.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // Editor label with the object and the delta settings.
            return usedObject.ToString() + ": " + delta.ToString();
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
