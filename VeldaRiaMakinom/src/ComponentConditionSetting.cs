/*
 * Stores component conditions along with editor settings for automatic checking, a fail action and
 * optional repeated checks, and merges the conditions' results under an All or One rule. The
 * auto-check, fail-action, repeat and delay fields are nested under editor conditions that depend
 * on HasConditions and on the choices above them. Check returns only the merged verdict. Callers
 * read the auto-check, fail and repeat settings and act on them.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom
{
    public class ComponentConditionSetting : BaseData
    {
        [EditorHelp("Auto Check", "Select if the condition should be checked automatically:\n- None: Don't check automatically.\n- Start: The first time the game object is initialized (usually when the level has been loaded or the object has been spawned).\n- Enable: Each time the game object is enabled (also when the level has been loaded or the object has been spawned).")]
        [EditorCondition("HasConditions", true)]
        public ConditionAutoCheckType autoCheckType = ConditionAutoCheckType.None;
        [EditorHelp("Auto Fail Action", "Select the action that will be performed if the automatic condition check fails:\n- None: Nothing happens.\n- Disable: The game object will be disabled.\n- Destroy: The game object will be destroyed.")]
        [EditorCondition("autoCheckType", ConditionAutoCheckType.None), EditorElseCondition]
        public MachineConditionFailType conditionFail = MachineConditionFailType.None;

        [EditorHelp("Repeat Check", "Repeat the condition check.")]
        [EditorCondition("conditionFail", MachineConditionFailType.None), EditorElseCondition]
        public bool repeatCheck = false;
        [EditorHelp("Check Delay (s)", "The time in seconds before checking the conditions again.")]
        [EditorLimit(0, false), EditorCondition("repeatCheck", true), EditorEndCondition(3)]
        public float destroyCheckDelay = 1;

        [EditorHelp("Needed", "Either all or just one of the conditions needs to be valid.")]
        [EditorSeparator, EditorEndCondition]
        public Needed needed = Needed.All;
        [EditorArray("Add Condition", "Add a condition that must be valid.", "", "Remove", "Removes this condition.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Condition", "Define the condition that must be valid.", "" })]
        public ComponentCondition[] condition = new ComponentCondition[0];

        /// <summary>
        /// True when at least one condition exists. The editor looks up this property by name to
        /// decide whether the auto-check field is shown.
        /// </summary>
        public bool HasConditions { get { return condition.Length != 0; } }

        public bool Check(DataCall call, bool isAutoCheck)
        {
            if(condition.Length != 0)
            {
                for(int i = 0; i < condition.Length; i++)
                {
                    // A condition whose CanCheck rejects this kind of check (automatic or not) is
                    // skipped, so it counts as neither passing nor failing.
                    if(condition[i].CanCheck(isAutoCheck))
                    {
                        if(condition[i].Check(call))
                        {
                            // With One, the first passing condition ends the loop with true. With
                            // All, the first failing one ends it with false.
                            if(Needed.One == needed)
                                return true;
                        }
                        else
                        {
                            if(Needed.All == needed)
                                return false;
                        }
                    }
                }
                // Reached only when no early exit fired: under All every checked condition passed,
                // and under One none did. If CanCheck skipped every condition, All yields true and
                // One yields false.
                if(Needed.All == needed)
                    return true;

                return false;
            }
            
            // An empty list always passes, whatever needed is set to.
            return true;
        }
    }
}
