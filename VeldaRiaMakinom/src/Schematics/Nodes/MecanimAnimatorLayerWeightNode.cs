namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for changing a weight value of an animator of a game object.
    /// </summary>
    [EditorHelp("Animator Weight", "Changes the a weight value of the animator of a game object.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimAnimatorLayerWeightNode : BaseSchematicNode
    {
        /// <summary>
        /// The body weight value that will be used.
        /// </summary>
        [EditorHelp("Body Weight", "Define the weight that will be used (between 0 and 1).\nDetermines how much the body is involved in the LookAt.", "")]
        [EditorSeparator]
        [EditorCondition("setPartWeights", true)]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> bodyWeight;

        /// <summary>
        /// The head weight value that will be used.
        /// </summary>
        [EditorHelp("Head Weight", "Define the weight that will be used (between 0 and 1).\nDetermines how much the head is involved in the LookAt.", "")]
        [EditorSeparator]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> headWeight;

        /// <summary>
        /// The eyes weight value that will be used.
        /// </summary>
        [EditorHelp("Eyes Weight", "Define the weight that will be used (between 0 and 1).\nDetermines how much the eyes is involved in the LookAt.", "")]
        [EditorSeparator]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> eyesWeight;

        /// <summary>
        /// The clamp weight value that will be used.
        /// </summary>
        [EditorHelp("Clamp Weight", "Define the weight that will be used (between 0 and 1)." +
            "\n0 means the character is completely unrestrained in motion." +
            "\n1 means he's completely clamped (look at becomes impossible).\n0.5 means he'll be able to move on half of the possible range (180 degrees).", "")]
        [EditorSeparator]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> clampWeight;


        /// <summary>
        /// The weight type that will be used.
        /// </summary>
        [EditorHelp("Weight Type", "Select which weight value will be changed", "")]
        public MecanimWeightType type = MecanimWeightType.Layer;

        /// <summary>
        /// The layer that will be used.
        /// </summary>
        [EditorHelp("Layer", "Define the layer that will be used.\nThe value will be converted to an integer value.", "")]
        [EditorSeparator]
        [EditorCondition("type", MecanimWeightType.Layer)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> layer = new FloatValue<SchematicObjectSelection>();

        /// <summary>
        /// The goal that will be used.
        /// </summary>
        [EditorHelp("Goal", "Select the goal that will be used.", "")]
        [EditorCondition("type", MecanimWeightType.IKPosition)]
        [EditorCondition("type", MecanimWeightType.IKRotation)]
        [EditorEndCondition]
        public UnityEngine.AvatarIKGoal goal = UnityEngine.AvatarIKGoal.LeftFoot;


        /// <summary>
        /// Defines if separate weights will be set or a overall weight.
        /// </summary>
        [EditorHelp("Set Part Weights", "Set weight values for different body parts.", "")]
        public bool setPartWeights = false;

        /// <summary>
        /// The weight value that will be used.
        /// </summary>
        [EditorHelp("Weight", "Define the weight that will be used (between 0 and 1).", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> weight = new FloatValue<SchematicObjectSelection>();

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
            // The layer is read only for the Layer type and truncated toward zero, so 1.9 becomes
            // layer 1 and -0.5 becomes layer 0.
            int layer = type == MecanimWeightType.Layer ? (int)this.layer.GetValue(schematic) : 0;
            // One weight value is shared by all four weight types.
            float weight = this.weight.GetValue(schematic);

            // Part weights are evaluated only when enabled; otherwise they stay 0 and are not
            // passed to the animator.
            float bodyWeight = setPartWeights ? this.bodyWeight.GetValue(schematic) : 0.0f;
            float headWeight = setPartWeights ? this.headWeight.GetValue(schematic) : 0.0f;
            float eyesWeight = setPartWeights ? this.eyesWeight.GetValue(schematic) : 0.0f;
            float clampWeight = setPartWeights ? this.clampWeight.GetValue(schematic) : 0.0f;

            // Every animator in scope receives the same settings.
            System.Collections.Generic.List<UnityEngine.Animator> animators = usedObject.GetAllComponents<UnityEngine.Animator>(schematic, componentScope);

            for (int i = 0; i < animators.Count; i++)
            {
                if (animators[i] != null)
                {
                    // Only one setter runs for each animator; a type outside these four changes
                    // nothing.
                    if (type == MecanimWeightType.Layer)
                    {
                        animators[i].SetLayerWeight(layer, weight);
                    }
                    else if (MecanimWeightType.IKPosition == type)
                    {
                        animators[i].SetIKPositionWeight(goal, weight);
                    }
                    else if (MecanimWeightType.IKRotation == type)
                    {
                        animators[i].SetIKRotationWeight(goal, weight);
                    }
                    else if (MecanimWeightType.LookAt == type)
                    {
                        // Without part weights, the single-argument overload is used, so the
                        // animator's own defaults apply to the body, head, eyes and clamp parts.
                        if (setPartWeights)
                        {
                            animators[i].SetLookAtWeight(weight, bodyWeight, headWeight, eyesWeight, clampWeight);
                        }
                        else
                        {
                            animators[i].SetLookAtWeight(weight);
                        }
                    }
                }
            }

            // The node always moves on to the next node, whatever was applied.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // The editor label changes with the type, so the layer or goal appears only where it
            // is used.
            if (type == MecanimWeightType.Layer)
            {
                return usedObject.ToString() + ": Layer " + layer.ToString() + ", Weight " + weight.ToString();
            }
            else if (MecanimWeightType.IKPosition == type || MecanimWeightType.IKRotation == type)
            {
                return usedObject.ToString() + ": " + goal.ToString() + " " + type.ToString() + " " + weight.ToString();
            }
            else
                return usedObject.ToString() + ": " + type.ToString() + " " + weight.ToString();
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
