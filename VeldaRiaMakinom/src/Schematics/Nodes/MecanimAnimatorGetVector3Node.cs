/*
 * Reads one Vector3 value from an Animator and writes it into a Vector3 variable through the
 * chosen operator, with optional normalizing. Positions are read as they are, while rotations are
 * turned into Euler angles. Execute takes one of two paths. When the variable's object selection
 * matches the node's object selection, each selected game object pairs its own animator with its
 * own object variables. Otherwise the first animator found supplies one value that goes to every
 * variable handler. GetValue maps the value type to the animator property, SetData upgrades older
 * saved operator data after the base loading, and pooled lists taken in Execute are handed back
 * before the node finishes.
 */
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node for saving a one of the vector3 values of an animator of a game object.
    /// </summary>
    [EditorHelp("Animator Get Vector3", "Stores a Vector3 value of an animator into a Vector3 variable (e.g. the position of an IK goal).", "")]
    [NodeInfo("Animation/Mecanim")]
    public class MecanimAnimatorGetVector3Node : BaseSchematicNode
    {
        /// <summary>
        /// The value type that will be used.
        /// </summary>
        [EditorHelp("Value Type", "Select which value will be changed.", "")]
        public MecanimGetVector3Type type = MecanimGetVector3Type.BodyPosition;

        /// <summary>
        /// The goal that will be used.
        /// </summary>
        [EditorHelp("Goal", "Select the goal that will be used.", "")]
        [EditorCondition("type", MecanimVector3Type.IKPosition)]
        [EditorCondition("type", MecanimVector3Type.IKRotation)]
        [EditorEndCondition]
        public UnityEngine.AvatarIKGoal goal = UnityEngine.AvatarIKGoal.LeftFoot;


        /// <summary>
        /// The variable settings.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        
        #region Upgrade Data
        /// <summary>
        /// The operator that is used.
        /// </summary>
        [EditorSeparator]
        public Vector3Operator vector3Operator = new Vector3Operator();
        #endregion


        /// <summary>
        /// Determines if the vector3 value will be normalized.
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool vector3Normalize = false;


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
        /// Called when setting external data.
        /// </summary>
        /// <param name="data">The setting data.</param>
        public override void SetData(DataObject data)
        {
            // The base loading runs first, so the operator upgrade below is applied after the
            // regular fields have been set from the same data.
            base.SetData(data);

            // Reads older saved operator settings stored under the key 'vector3Operator' into the
            // operator field; the key string must match the name that data was saved under.
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic data.</param>
        public override void Execute(Schematic schematic)
        {
            // The key is resolved once before either path, so every object or handler below is
            // changed under the same variable name.
            string key = variable.key.GetValue(schematic);

            //All objects are equal, so the same changes can be made.
            if (variable.IsSameObject(usedObject))
            {
                // Same-object path: each game object is handled on its own, so object A's animator
                // value only goes into object A's variables and never into object B's.
                System.Collections.Generic.List<UnityEngine.GameObject> gameObjects = usedObject.GetObjects(schematic);
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    if (gameObjects[i] != null)
                    {
                        //Found Object Variables
                        ObjectVariablesComponent objectComponent = gameObjects[i].GetComponentInChildren<ObjectVariablesComponent>();
                        // Objects without object variables in themselves or their children are
                        // skipped, and their animator is never read.
                        if (objectComponent != null)
                        {
                            //Get Component
                            UnityEngine.Animator animator = ComponentHelper.Get<UnityEngine.Animator>(gameObjects[i], componentScope);
                            // The animator is looked up per object with the node's scope; a
                            // missing animator skips that object without touching its variable.
                            if (animator != null)
                            {
                                // GetValue is called once per object here, so two selected objects
                                // can have two different vectors written.
                                variable.ChangeVector3(schematic, objectComponent.Handler, key, GetValue(animator), vector3Operator, vector3Normalize);
                            }
                        }
                    }
                }
                // Returns the list from GetObjects to the pool; it must not be used after this
                // line.
                Maki.Pooling.GameObjectLists.Add(gameObjects);
            }
            //If impossible, trying to change each object's variables.
            else
            {
                // Different-object path: only the first animator found is read, even when the
                // selection holds several objects.
                UnityEngine.Animator animator = usedObject.GetFirstComponent<UnityEngine.Animator>(schematic, componentScope);
                // Without an animator no handler list is fetched and no variable changes, but the
                // node still continues.
                if (animator != null)
                {
                    // The vector is read once and reused for every handler, so all targets receive
                    // the same value.
                    UnityEngine.Vector3 vector = GetValue(animator);

                    System.Collections.Generic.List<VeldaRia.Makinom.VariableHandler> variables = variable.GetHandlers(schematic);
                    for (int i = 0; i < variables.Count; i++)
                    {
                        variable.ChangeVector3(schematic, variables[i], key, vector, vector3Operator, vector3Normalize);
                    }
                    // The handler list goes back to the pool inside this branch, the only place
                    // where it is taken.
                    Maki.Pooling.VariableHandlerLists.Add(variables);
                }
            }

            // Control passes to the next node on both paths, whether or not any variable was
            // changed.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="animator">The animator.</param>
        private UnityEngine.Vector3 GetValue(UnityEngine.Animator animator)
        {
            // Rotations below come back as Euler angles in degrees in Unity's 0 to 360 range, e.g.
            // a rotation of -90 degrees around Y is stored as (0, 270, 0).
            if (type == MecanimGetVector3Type.BodyPosition)
            {
                return animator.bodyPosition;
            }
            else if (MecanimGetVector3Type.BodyRotation == type)
            {
                return animator.bodyRotation.eulerAngles;
            }
            else if (MecanimGetVector3Type.RootPosition == type)
            {
                return animator.rootPosition;
            }
            else if (MecanimGetVector3Type.RootRotation == type)
            {
                return animator.rootRotation.eulerAngles;
            }
            else if (MecanimGetVector3Type.DeltaPosition == type)
            {
                return animator.deltaPosition;
            }
            else if (MecanimGetVector3Type.DeltaRotation == type)
            {
                return animator.deltaRotation.eulerAngles;
            }
            else if (MecanimGetVector3Type.PivotPosition == type)
            {
                return animator.pivotPosition;
            }
            else if (MecanimGetVector3Type.TargetPosition == type)
            {
                return animator.targetPosition;
            }
            else if (MecanimGetVector3Type.TargetRotation == type)
            {
                return animator.targetRotation.eulerAngles;
            }
            else if (MecanimGetVector3Type.IKPosition == type)
            {
                // Only the two IK types read the goal field; every other type ignores it.
                return animator.GetIKPosition(goal);
            }
            else if (MecanimGetVector3Type.IKRotation == type)
            {
                return animator.GetIKRotation(goal).eulerAngles;
            }
            // Any type not handled above yields a zero vector, which is then still written to the
            // variable.
            return UnityEngine.Vector3.zero;
        }

        /// <summary>
        /// Gets all details of the node.
        /// </summary>
        /// <returns>The string.</returns>
        public override string GetNodeDetails()
        {
            // The goal appears in the summary only for the two IK types, the same types for which
            // GetValue reads it.
            if (MecanimGetVector3Type.IKPosition == type || MecanimGetVector3Type.IKRotation == type)
            {
                // The null-conditional call keeps a missing operator from throwing; a null
                // operator adds nothing between the spaces.
                return usedObject.ToString() + ": " + variable.ToString() + " " + vector3Operator?.ToString() + " " + goal.ToString() + " " + type.ToString();
            }
            else
            {
                return usedObject.ToString() + ": " + variable.ToString() + " " + vector3Operator?.ToString() + " " + type.ToString();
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
