/*
 * Writes one Vector3 value into a chosen Animator property, IK goal or look-at position on every
 * animator found for the selected objects. Execute resolves the value once, gathers the animators
 * with the node's scope, and then picks the target from the value type. For rotation types the
 * vector is read as Euler angles and turned into a quaternion before it is applied. GetNodeDetails
 * builds the editor summary and adds the goal only for the IK types.
 */
namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for changing a one of the vector3 values of an animator of a game object.
    /// </summary>
    [EditorHelp("Animator Set Vector3", "Changes the position or rotation of the body or root of the animator of a game object.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimAnimatorSetVector3Node : BaseSchematicNode
    {
        /// <summary>
        /// The value type that will be used.
        /// </summary>
        [EditorHelp("Value Type", "Select which value will be changed.", "")]
        public MecanimVector3Type type = MecanimVector3Type.BodyPosition;

        /// <summary>
        /// The goal that will be used.
        /// </summary>
        [EditorHelp("Goal", "Select the goal that will be used.", "")]
        [EditorCondition("type", MecanimVector3Type.IKPosition)]
        [EditorCondition("type", MecanimVector3Type.IKRotation)]
        [EditorEndCondition]
        public UnityEngine.AvatarIKGoal goal = UnityEngine.AvatarIKGoal.LeftFoot;


        /// <summary>
        /// The value to be applied.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Value")]
        public Vector3Value<SchematicObjectSelection> value = new Vector3Value<SchematicObjectSelection>();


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
            // Resolved once before the loop, so every animator receives the same vector.
            UnityEngine.Vector3 value = this.value.GetValue(schematic);

            // The list holds the matching animators of all selected objects; null entries are
            // skipped below.
            System.Collections.Generic.List<UnityEngine.Animator> animators = usedObject.GetAllComponents<UnityEngine.Animator>(schematic, componentScope);

            for (int i = 0; i < animators.Count; i++)
            {
                if (animators[i] != null)
                {
                    // At most one branch applies per animator; a type not listed here changes
                    // nothing, yet the node still finishes.
                    if (type == MecanimVector3Type.BodyPosition)
                    {
                        animators[i].bodyPosition = value;
                    }
                    else if (MecanimVector3Type.BodyRotation == type)
                    {
                        // Rotation types treat the vector as Euler angles in degrees, e.g. (0, 90,
                        // 0) becomes a quarter turn around Y.
                        animators[i].bodyRotation = UnityEngine.Quaternion.Euler(value);
                    }
                    else if (MecanimVector3Type.RootPosition == type)
                    {
                        animators[i].rootPosition = value;
                    }
                    else if (MecanimVector3Type.RootRotation == type)
                    {
                        animators[i].rootRotation = UnityEngine.Quaternion.Euler(value);
                    }
                    else if (MecanimVector3Type.IKPosition == type)
                    {
                        // Only the two IK types use the goal field.
                        animators[i].SetIKPosition(goal, value);
                    }
                    else if (MecanimVector3Type.IKRotation == type)
                    {
                        // Uses the same Euler conversion as body and root rotation, applied to the
                        // chosen IK goal.
                        animators[i].SetIKRotation(goal, UnityEngine.Quaternion.Euler(value));
                    }
                    else if (MecanimVector3Type.LookAtPosition == type)
                    {
                        // The look-at position takes the vector as given and uses no goal.
                        animators[i].SetLookAtPosition(value);
                    }
                }
            }

            // The node always moves on to the next node, even when no animator was found.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // The goal is shown only for the IK types, matching where Execute uses it.
            if (MecanimVector3Type.IKPosition == type || MecanimVector3Type.IKRotation == type)
            {
                return usedObject.ToString() + ": " + goal.ToString() + " " + type.ToString() + " " + value.ToString();
            }
            else
            {
                return usedObject.ToString() + ": " + type.ToString() + " " + value.ToString();
            }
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
