/*
 * Provides schematic nodes for input keys. InputKeyForkNode checks keys once and branches.
 * WaitForInputForkNode polls keys every tick through its Runtime object until a key matches or the
 * wait times out. Other nodes block, unblock or test input key assets, and set an input key's axis
 * with an optional timed reset. The two fork nodes expose several outputs through GetNextCount,
 * GetNext, SetNext and GetNextName. The node's own next serves as the failure output, and each key
 * check stores its own next. With any enabled, only the first key check's next is used, as the
 * any-key output.
 */
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Input key fork schematic node.
    /// </summary>
    [EditorHelp("Input Key", "Checks one or more input keys.\nIf an input key is pressed, it's next node will be executed.\nIf no input key is pressed, 'Failed: No Input' will be executed.")]
    [NodeInfo("Input", "Check/Input")]
    public class InputKeyForkNode : BaseSchematicNode
    {
        /// <summary>
        /// When on, the key check array is hidden, but keyCheck[0].next still holds the any-key
        /// output. At least one entry must therefore remain in the array.
        /// </summary>
        [EditorHelp("Any Key", "Any key (keyboard, mouse, etc.) can be used.")]
        public bool any = false;

        [EditorArray("Add Input Key", "Adds an input key.", "", "Remove", "Removes this input key.", "", isMove = true, isCopy = true, noRemoveCount = 1, foldout = true, foldoutText = new[] { "Input Key", "Define the input key check that must be valid.", "" })]
        [EditorCondition("any", false)]
        [EditorEndCondition]
        public SchematicInputKeyCheck[] keyCheck = new SchematicInputKeyCheck[] { new SchematicInputKeyCheck() };

        /// <summary>
        /// Starts from the failure output and replaces it with the next of the first matching key.
        /// If nothing is pressed, "Failed: No Input" runs.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            var next = this.next;

            if (any)
            {
                if (UnityEngine.Input.anyKeyDown)
                {
                    next = keyCheck[0].next;
                }
            }
            else
            {
                // Checks run in array order and stop at the first match, so earlier entries win
                // when several keys are pressed together.
                for (var i = 0; i < keyCheck.Length; i++)
                {
                    if (keyCheck[i].Check(schematic))
                    {
                        next = keyCheck[i].next;
                        break;
                    }
                }
            }

            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Output 0 is the failure output. With any enabled, output 1 is "Any Key". Otherwise
        /// output i is key check i - 1; for example, index 2 shows "1: " plus that check's text.
        /// </summary>
        public override string GetNextName(int index)
        {
            if (index == 0)
            {
                return "Failed: No Input";
            }

            if (any && index == 1)
            {
                return "Any Key";
            }

            if (index > 0)
            {
                return (index - 1).ToString() + ": " + keyCheck[index - 1].ToString();
            }

            return "";
        }

        /// <summary>
        /// With any enabled there are two outputs, failure and any key. Otherwise there is one per
        /// key check plus the failure output, so three checks give 4.
        /// </summary>
        public override int GetNextCount() => any ? 2 : keyCheck.Length + 1;

        /// <summary>
        /// Follows the same index mapping as GetNextName. It returns -1 for negative indices.
        /// </summary>
        public override int GetNext(int index)
        {
            if (index == 0)
            {
                return this.next;
            }

            if (any && index == 1)
            {
                return keyCheck[0].next;
            }

            if (index > 0)
            {
                return keyCheck[index - 1].next;
            }

            return -1;
        }

        /// <summary>
        /// Writes through the same index mapping as GetNext. A negative index changes nothing.
        /// </summary>
        public override void SetNext(int index, int next)
        {
            if (index == 0)
            {
                this.next = next;
            }
            else if (any && index == 1)
            {
                keyCheck[0].next = next;
            }
            else if (index > 0)
            {
                keyCheck[index - 1].next = next;
            }
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.inputNodeColor;
    }

    /// <summary>
    /// Wait for input key fork schematic node.
    /// </summary>
    [EditorHelp("Wait For Input", "Waits for an input key (out of multiple keys) to be pressed, either for a set amount of time, or until the key has been pressed.\nThe next node of the input key that's pressed first will be executed.\nIf waiting for time and no key was pressed in time, 'Failed: No Input' will be executed.")]
    [NodeInfo("Input")]
    public class WaitForInputForkNode : BaseSchematicNode
    {
        [EditorHelp("Any Key", "Any key (keyboard, mouse, etc.) can be used.")]
        public bool any = false;

        /// <summary>
        /// Decides whether a failure output exists. With wait on, output 0 is "Failed: No Input"
        /// and keys start at index 1. With wait off, output indices map directly to inputKey
        /// entries.
        /// </summary>
        [EditorHelp("Wait", "The schematic will wait for a set amount of time for a key press.\nIf disabled, the schematic will wait until a key has been pressed.")]
        public bool wait = false;

        [EditorHelp("Time (s)", "The time in seconds to wait for a key to be pressed.")]
        [EditorCondition("wait", true)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> timeValue = new FloatValue<SchematicObjectSelection>(1f);

        [EditorHelp("Store Input Time", "Store the time it took the player to press the input (since start of the node) into a float variable.")]
        [EditorSeparator]
        [EditorTitleLabel("Store Input Time")]
        public bool storeInputTime = false;

        /// <summary>
        /// The measured input time in seconds is written into this variable, through floatOperator,
        /// only when storeInputTime is on.
        /// </summary>
        [EditorCondition("storeInputTime", true)]
        [EditorAutoInit]
        public VariableSet<SchematicObjectSelection> variable;

        [EditorSeparator]
        [EditorEndCondition]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        [EditorArray("Add Input Key", "Adds an input key.", "", "Remove", "Removes this input key.", "", noRemoveCount = 1, isCopy = true, isMove = true, foldout = true, foldoutText = new[] { "Input Key", "Define the input key and check that will be used.", "" })]
        [EditorCondition("any", false)]
        [EditorEndCondition]
        public SchematicInputKeyCheck[] inputKey = new SchematicInputKeyCheck[] { new SchematicInputKeyCheck() };

        /// <summary>
        /// Upgrade old data settings.
        /// </summary>
        /// <param name="data">The data to set.</param>
        public override void SetData(DataObject data)
        {
            // The base data is applied first. The float operator is then upgraded from older saved
            // data under the "floatOperator" key.
            base.SetData(data);

            floatOperator.OldDataUpgrade(data, "floatOperator");
        }

        public override void Execute(Schematic schematic)
        {
            // The Runtime object is ticked by the schematic. With wait on, the evaluated time is
            // the limit; otherwise -1 is passed in place of a duration. next is given as the
            // outcome when no key press ends the wait.
            schematic.WaitForNode(new Runtime(this, schematic), wait ? timeValue.GetValue(schematic) : -1f, next);
        }

        public override string GetNodeDetails()
        {
            return wait ? timeValue.ToString() + "s" : "";
        }

        /// <summary>
        /// With wait on, the names match InputKeyForkNode: index 0 is the failure output and key i
        /// is at index i + 1. Without wait there is no failure output, so index 0 is "Input Key 0:
        /// ..." or "Any Key" when any is enabled.
        /// </summary>
        public override string GetNextName(int index)
        {
            if (wait)
            {
                if (index == 0)
                {
                    return "Failed: No Input";
                }

                if (any && index == 1)
                {
                    return "Any Key";
                }

                if (index > 0)
                {
                    return "Input Key " + (index - 1).ToString() + ": " + inputKey[index - 1].ToString();
                }
            }
            else
            {
                if (any && index == 0)
                {
                    return "Any Key";
                }

                return "Input Key " + index.ToString() + ": " + inputKey[index].ToString();
            }

            return "";
        }

        /// <summary>
        /// Examples: any with wait gives 2, three keys without wait give 3, and three keys with
        /// wait give 4.
        /// </summary>
        public override int GetNextCount() => (any ? 1 : inputKey.Length) + (wait ? 1 : 0);

        /// <summary>
        /// Follows the same index mapping as GetNextName for both wait settings.
        /// </summary>
        public override int GetNext(int index)
        {
            if (wait)
            {
                if (index == 0)
                {
                    return next;
                }

                if (any && index == 1)
                {
                    return inputKey[0].next;
                }

                if (index > 0)
                {
                    return inputKey[index - 1].next;
                }
            }
            else
            {
                if (any && index == 0)
                {
                    return inputKey[0].next;
                }

                return inputKey[index].next;
            }

            return -1;
        }

        /// <summary>
        /// Writes through the same mapping as GetNext. With wait on, a negative index changes
        /// nothing.
        /// </summary>
        public override void SetNext(int index, int next)
        {
            if (wait)
            {
                if (index == 0)
                {
                    this.next = next;
                }
                else if (any && index == 1)
                {
                    inputKey[0].next = next;
                }
                else if (index > 0)
                {
                    inputKey[index - 1].next = next;
                }
            }
            else
            {
                if (any && index == 0)
                {
                    inputKey[0].next = next;
                }
                else
                {
                    inputKey[index].next = next;
                }
            }
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.inputNodeColor;

        /// <summary>
        /// Executed input key fork schematic node.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<WaitForInputForkNode>
        {
            /// <summary>
            /// Time stamp when node is started.
            /// </summary>
            protected float timestamp = 0f;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="settings">Settings.</param>
            /// <param name="schematic">Used schematic.</param>
            public Runtime(WaitForInputForkNode settings, Schematic schematic) : base(settings, schematic)
            {
                // Real time since startup is recorded when the node starts, so the stored input
                // time does not depend on Unity's time scale or the delta passed to Tick.
                timestamp = UnityEngine.Time.realtimeSinceStartup;
            }

            /// <summary>
            /// Tick to check input key press.
            /// </summary>
            /// <param name="delta">Time delta.</param>
            /// <param name="nextNode">Next node.</param>
            /// <returns>Executed?</returns>
            public override bool Tick(float delta, ref int nextNode)
            {
                // Returns true with nextNode set once a key matches, which ends the wait.
                // Returning false keeps the schematic waiting for another tick or for the time
                // limit.
                if (settings.any)
                {
                    if (UnityEngine.Input.anyKeyDown)
                    {
                        nextNode = settings.inputKey[0].next;
                        StoreInputTime();

                        return true;
                    }
                }
                else
                {
                    // The first matching key in array order wins, as in InputKeyForkNode.
                    for (var i = 0; i < settings.inputKey.Length; i++)
                    {
                        if (settings.inputKey[i].Check(schematic))
                        {
                            nextNode = settings.inputKey[i].next;
                            StoreInputTime();

                            return true;
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Update the variable with the input time.
            /// </summary>
            protected virtual void StoreInputTime()
            {
                // The elapsed time is the real time now minus the start timestamp. For example,
                // starting at 10.0 and pressing at 11.5 gives 1.5. The same value and key are
                // applied through floatOperator to every handler the variable selects.
                if (settings.storeInputTime)
                {
                    string key = settings.variable.key.GetValue(schematic);
                    float value = UnityEngine.Time.realtimeSinceStartup - timestamp;
                    List<VariableHandler> variables = settings.variable.GetHandlers(schematic);

                    for (int i = 0; i < variables.Count; i++)
                    {
                        settings.variable.ChangeFloat(schematic, variables[i], key, value, settings.floatOperator);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Block Input Key schematic node.
    /// </summary>
    [EditorHelp("Block Input Key", "Blocks or unblocks an input key.\nA blocked input key won't receive any input.")]
    [NodeInfo("Input")]
    public class BlockInputKeyNode : BaseSchematicNode
    {
        [EditorHelp("Block/Unblock", "If enabled, the input key will be blocked.\nIf disabled, the input key will be unblocked.")]
        public bool block = false;

        [EditorHelp("All Keys", "Block or unblock all input keys.\nIf disabled, only a selected input key will be blocked or unblocked.")]
        public bool all = false;

        [EditorHelp("Input Key", "Select the input key that will be blocked or unblocked.")]
        [EditorCondition("all", false)]
        [EditorEndCondition]
        public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();

        /// <summary>
        /// With all enabled, the blocked state is set on every entry of Maki.InputKeys by index.
        /// Otherwise only the selected asset's settings change, and nothing happens if no asset is
        /// selected.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            if (all)
            {
                for (var i = 0; i < Maki.InputKeys.Count; i++)
                {
                    Maki.InputKeys.Get(i).Blocked = block;
                }
            }
            else
            {
                InputKeyAsset key = (InputKeyAsset)inputKey;
                if (key != null)
                {
                    key.Settings.Blocked = block;
                }
            }

            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Shows "Block " or "Unblock " followed by "All Keys" or the selected key.
        /// </summary>
        public override string GetNodeDetails()
        {
            return (block ? "Block " : "Unblock ") + (all ? "All Keys" : inputKey.ToString());
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.inputNodeColor;
    }

    /// <summary>
    /// Is Input Key Blocked schematic node.
    /// </summary>
    [EditorHelp("Is Input Key Blocked", "Checks if an input key is blocked.\nIf the input key is blocked, 'Success' is executed, otherwise 'Failed'.")]
    [NodeInfo("Input", "Check/Input")]
    public class IsInputKeyBlockedNode : BaseSchematicCheckNode
    {
        [EditorHelp("Input Key", "Select the input key that will be checked.")]
        public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();

        /// <summary>
        /// A missing input key asset counts as not blocked, so it leads to nextFail.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            var key = (InputKeyAsset)inputKey;
            if (key != null && key.Settings.Blocked)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails() => inputKey.ToString();
        public override UnityEngine.Color EditorColor => Maki.EditorSettings.inputNodeColor;
    }

    /// <summary>
    /// Set Input Key schematic node.
    /// </summary>
    [EditorHelp("Set Input Key", "Set the axis of an input key.")]
    [NodeInfo("Input")]
    public class SetInputKeyNode : BaseSchematicNode
    {
        /// <summary>
        /// Evaluated per execution and passed to SetAxisSchematic, together with the axis value and
        /// reset time.
        /// </summary>
        public SchematicInputID inputID = new SchematicInputID();

        [EditorHelp("Input Key", "Select the input key that will be used.")]
        public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();

        [EditorHelp("Reset Axis", "Automatically reset the axis after a defined amount of time.\nThis will set the axis back to 0 after the time.")]
        public bool reset = false;

        [EditorHelp("Wait", "Wait until the axis has been reset before the next node is executed.")]
        [EditorCondition("reset", true)]
        public bool wait = false;

        [EditorHelp("Time (s)", "The time in seconds before resetting the axis.")]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> timeValue = new FloatValue<SchematicObjectSelection>(1f);

        [EditorHelp("Axis Value", "The value the input axis will be set to.\nThe value should be between -1 and 1.")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

        /// <summary>
        /// t stays 0 unless a key asset is selected. Then it becomes the reset time, clamped to at
        /// least 0, or -1 when reset is off. For example, a time value of -2 gives 0.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            float t = 0f;
            var key = (InputKeyAsset)inputKey;

            if (key != null)
            {
                t = reset ? UnityEngine.Mathf.Max(0f, timeValue.GetValue(schematic)) : -1f;
                key.Settings.SetAxisSchematic(inputID.GetInputID(schematic), value.GetValue(schematic), t);
            }

            // Waits only when both reset and wait are set: the schematic then continues with next
            // after t seconds. If no key was selected, t is still 0 here.
            if (reset && wait)
            {
                schematic.StartTime(t, next);
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            // Shows the key and the axis value, followed by the reset time and a wait marker when
            // reset is on.
            return inputKey.ToString() + ": " + value.ToString() + (reset ? "Reset after " + timeValue.ToString() + (wait ? "s (wait)" : "s") : "");
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.inputNodeColor;
    }
}
