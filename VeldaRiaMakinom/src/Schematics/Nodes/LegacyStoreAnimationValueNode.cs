/*
 * Reads one value of a named legacy animation state, such as its length, speed, time or weight,
 * and combines it into a float variable through the configured operator. Execute takes one of two
 * paths. When the variable target is the same selection as the animated object, each selected
 * object stores its own animation's value into its own variables. Otherwise the value of the first
 * Animation found is read once and applied to every variable handler of the target, and the lists
 * taken from the getters are handed back to the pools once used.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Stores a value of an animation clip into a float variable.
    /// </summary>
    [EditorHelp("Store Animation Value", "Stores a value of an animation clip into a float variable.", "")]
    [NodeInfo("Animation/Legacy Animation")]
    public class LegacyStoreAnimationValueNode : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        
        /// <summary>
        /// Defaults to a set operation, so the variable is overwritten by the read value unless
        /// another operator is chosen.
        /// </summary>
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
        
        [EditorHelp("Animation Name",
            "Define the name of the animation clip that will be changed.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Animation Settings")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        
        /// <summary>
        /// Picks which AnimationState property GetValue returns; the default is the clip length.
        /// </summary>
        [EditorHelp("Value Type",
            "Select the value that will be used.", "")]
        public AnimationClipValue valueType = AnimationClipValue.Length;
        
        [EditorSeparator]
        [EditorTitleLabel("Object Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        [EditorHelp("Scope",
            "Select the scope of the 'Animator' component that will be used:\n" +
            "- In Object: A component attached to the game object.\n" +
            "- In Children: A component attached to the game object or any child object.\n" +
            "- In Parent: A component attached to the game object or any parent object.\n" +
            "- From Root: A component attached to the game object's root or any child object (from the root).", "")]
        public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;

        /// <summary>
        /// Set the data of this schematic node.
        /// </summary>
        /// <param name="data"></param>
        public override void SetData(DataObject data)
        {
            // The base load runs first; the float operator then receives the same data and the
            // 'floatOperator' key for its OldDataUpgrade step.
            base.SetData(data);
            floatOperator.OldDataUpgrade(data, "floatOperator");
        }

        /// <summary>
        /// Execute this schematic node.
        /// </summary>
        /// <param name="schematic"></param>
        public override void Execute(Schematic schematic)
        {
            string name = this.name.GetValue(schematic);
            // An empty clip name skips both paths; the node still continues below.
            if (name != "")
            {
                // The variable key is evaluated once and shared by every target below.
                string key = variable.key.GetValue(schematic);
                
                // Pairs values and variables per object: each object's own Animation feeds its own
                // variables instead of one value being copied to all of them.
                if (variable.IsSameObject(usedObject))
                {
                    List<GameObject> objects = usedObject.GetObjects(schematic);
                    for (int i = 0; i < objects.Count; i++)
                    {
                        if (objects[i] != null)
                        {
                            // Objects with no ObjectVariablesComponent on themselves or a child
                            // are skipped, and their animation is not read.
                            ObjectVariablesComponent variables = objects[i].GetComponentInChildren<ObjectVariablesComponent>();
                            if (variables != null)
                            {
                                // Looks for a single Animation relative to this object using the
                                // chosen scope.
                                Animation animation = ComponentHelper.Get<Animation>(objects[i], componentScope);
                                if (animation != null && animation[name] != null)
                                {
                                    variable.ChangeFloat(schematic, variables.Handler, key, GetValue(animation[name]), floatOperator);
                                }
                            }
                        }
                    }
                    // The object list goes back to the pool here, after the loop, so it must not
                    // be used afterwards.
                    Maki.Pooling.GameObjectLists.Add(objects);
                }
                else
                {
                    // Only the first Animation found across the selection is read; further
                    // components are ignored.
                    Animation animation = usedObject.GetFirstComponent<Animation>(schematic, componentScope);
                    if (animation != null && animation[name] != null)
                    {
                        // Computed once, so every handler gets the same value.
                        float value = GetValue(animation[name]);
                        List<VariableHandler> variables = variable.GetHandlers(schematic);
                        for (int i = 0; i < variables.Count; i++)
                        {
                            variable.ChangeFloat(schematic, variables[i], key, value, floatOperator);
                        }
                        // The handler list is only fetched, and so only pooled, when a matching
                        // state exists.
                        Maki.Pooling.VariableHandlerLists.Add(variables);
                    }
                }
            }

            // Reached on every path, including an empty name or no matching state.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Maps valueType to the matching AnimationState property, e.g. Weight returns
        /// state.weight.
        /// </summary>
        private float GetValue(AnimationState state)
        {
            if (valueType == AnimationClipValue.Length)
            {
                return state.length;
            }
            else if (AnimationClipValue.Speed == valueType)
            {
                return state.speed;
            }
            else if (AnimationClipValue.NormalizedSpeed == valueType)
            {
                return state.normalizedSpeed;
            }
            else if (AnimationClipValue.Time == valueType)
            {
                return state.time;
            }
            else if (AnimationClipValue.NormalizedTime == valueType)
            {
                return state.normalizedTime;
            }
            else if (AnimationClipValue.Weight == valueType)
            {
                return state.weight;
            }
            // Any enum value not handled above yields 0.
            return 0f;
        }

        /// <summary>
        /// Gets the name of this node displayed as second line on the node.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeDetails()
        {
            // The null-conditional keeps the line buildable when no operator is set, leaving that
            // part empty.
            return usedObject.ToString() + ": " + variable.ToString() + " " + floatOperator?.ToString() +
                   " " + name.ToString() + " " + valueType.ToString();
        }

        /// <summary>
        /// Gets the node's title color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
