namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for changing the animator culling mode of a game object.
    /// </summary>
    [EditorHelp("Animator Culling Mode", "Changes the culling mode of the animator of a game object.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimAnimatorCullingModeNode : BaseSchematicNode
    {
        /// <summary>
        /// The culling mode that will be used.
        /// </summary>
        [EditorHelp("Culling Mode", "Select the culling mode that will be used.", "")]
        public UnityEngine.AnimatorCullingMode cullingMode = UnityEngine.AnimatorCullingMode.AlwaysAnimate;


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
            // An empty selection or no animator in scope leaves nothing changed, and the node
            // still finishes.
            System.Collections.Generic.List<UnityEngine.Animator> animators = usedObject.GetAllComponents<UnityEngine.Animator>(schematic, componentScope);

            for (int i = 0; i < animators.Count; i++)
            {
                // Null entries are skipped so the rest of the list still receives the culling
                // mode.
                if (animators[i] != null)
                {
                    animators[i].cullingMode = cullingMode;
                }
            }

            // There is no failure branch, so the flow goes on to the next node whatever the
            // result.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // The enum name is shown directly, giving e.g. "Player: AlwaysAnimate".
            return usedObject.ToString() + ": " + cullingMode.ToString();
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
