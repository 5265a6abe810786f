namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for using the bone transform of an animator.
    /// </summary>
    [EditorHelp("Get Bone Transform", "Uses a bone transform of an animator and uses it to change selected data." +
        "\nSelected data can be used to store different data, e.g. a game object or a list of game objects.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimGetBoneTransformNode : BaseSchematicNode
    {
        /// <summary>
        /// The selected data change settings.
        /// </summary>
        public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

        /// <summary>
        /// The bone that will be used.
        /// </summary>
        [EditorHelp("Bone", "Select the bone that will be used.", "")]
        [EditorSeparator]
        [EditorCondition("objectChange.changeType", ListChangeType.Clear)]
        [EditorElseCondition]
        public UnityEngine.HumanBodyBones bone = UnityEngine.HumanBodyBones.Hips;

        /// <summary>
        /// The object selection of the node.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        [EditorEndCondition]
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
            // Clearing needs no objects, so the animators are not looked up at all.
            if (dataChange.IsClear)
            {
                dataChange.Change(null, schematic, true);
            }
            else
            {
                // The list comes from the pool and must be returned to it on this path.
                System.Collections.Generic.List<UnityEngine.GameObject> gameObjects = Maki.Pooling.GameObjectLists.Get();

                // Animators are collected according to the chosen scope, so several animators can
                // each add a bone.
                System.Collections.Generic.List<UnityEngine.Animator> animators = usedObject.GetAllComponents<UnityEngine.Animator>(schematic, componentScope);

                for (int i = 0; i < animators.Count; i++)
                {
                    if (animators[i] != null)
                    {
                        UnityEngine.Transform transform = animators[i].GetBoneTransform(bone);
                        // GetBoneTransform can give null, so such animators are skipped and add
                        // nothing.
                        if (transform != null)
                        {
                            // Two animators that share a bone add the same object twice; the list
                            // is not de-duplicated.
                            gameObjects.Add(transform.gameObject);
                        }
                    }
                }

                // An empty list is still passed on when no bone was found.
                dataChange.Change(gameObjects, schematic, true);

                // The list is returned to the pool after the change and must not be kept.
                Maki.Pooling.GameObjectLists.Add(gameObjects);
            }

            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // A clear operation shows no object or bone, since neither is used.
            return dataChange.ToString() + (dataChange.IsClear ? "" : " " + usedObject.ToString() + " " + bone.ToString());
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
