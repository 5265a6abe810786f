/*
 * Starts a machine when global variables change. Register subscribes to Maki.Game.Variables
 * according to type and isList: All adds notify itself to Changed, while a specific type adds a
 * key-filtered handler to that type's single-value or list event. Unregister reads type and isList
 * again to find the event to leave, so both fields must match the values used at Register. Each
 * key-filtered handler is created once, stored in a field, and cleared on Unregister, so one
 * instance holds at most one handler of each kind.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Global Variable Change", "Start the machine when a global variable changes.")]
    public class GlobalVariableChangeNotifyMachineStart : BaseNotifyMachineStart
    {
        /// <summary>
        /// Kept so that Unregister can remove the same delegate instance that Register added.
        /// </summary>
        protected NotifyVariableChanged changed;
        protected NotifyVariableListChanged listChanged;

        [EditorHelp("Variable Type", "Select the type of the variable change that will be used:\n- All: All variable changes.\n- String: A defined string variable.\n- Bool: A defined bool variable.\n- Int: A defined int variable.\n- Float: A defined float variable.\n- Vector3: A defined Vector3 variable.")]
        public VariableRemoveType type = VariableRemoveType.All;
        [EditorHelp("Is Variable List", "Use a variable list instead of a single variable.")]
        [EditorCondition("type", VariableRemoveType.All), EditorElseCondition]
        public bool isList = false;
        [EditorHelp("Variable Key", "Define the key of the variable.")]
        [EditorInfo(isVariableField = true), EditorWidth(true), EditorEndCondition]
        public string key = "";

        public override void Register(UnityEngine.GameObject machineObject, Notify notify)
        {
            // With All there is no key filter. Every call adds notify again, so two Register calls
            // without an Unregister between them invoke notify twice per change.
            if(type == VariableRemoveType.All)
                Maki.Game.Variables.Changed += notify;
            else
            {
                if(isList)
                {
                    // An existing handler is reused, which means it still calls the notify
                    // captured by the first Register, not the one passed now.
                    if(listChanged == null)
                    {
                        listChanged = new NotifyVariableListChanged((target, key, index) =>
                        {
                            // this.key is the configured field, and key is the lambda parameter
                            // supplied by the event. Since both are strings, == compares them
                            // exactly, with case mattering.
                            if(this.key == key)
                                notify.Invoke();
                        });
                    }
                    // Only the list event for the selected value type is subscribed. A change to a
                    // list of another type never reaches this handler.
                    if(VariableRemoveType.String == type)
                        Maki.Game.Variables.StringListChanged += listChanged;
                    else if(VariableRemoveType.Bool == type)
                        Maki.Game.Variables.BoolListChanged += listChanged;
                    else if(VariableRemoveType.Int == type)
                        Maki.Game.Variables.IntListChanged += listChanged;
                    else if(VariableRemoveType.Float == type)
                        Maki.Game.Variables.FloatListChanged += listChanged;
                    else if(VariableRemoveType.Vector3 == type)
                        Maki.Game.Variables.Vector3ListChanged += listChanged;
                }
                else
                {
                    // Same reuse rule as the list handler: the first captured notify stays in
                    // effect until Unregister.
                    if(changed == null)
                    {
                        changed = new NotifyVariableChanged((target, key) =>
                        {
                            if(this.key == key)
                                notify.Invoke();
                        });
                    }
                    // Subscribes to the single-value event for the selected type only. For
                    // example, with type Int and key "score", only IntChanged for "score" calls
                    // notify.
                    if(VariableRemoveType.String == type)
                        Maki.Game.Variables.StringChanged += changed;
                    else if(VariableRemoveType.Bool == type)
                        Maki.Game.Variables.BoolChanged += changed;
                    else if(VariableRemoveType.Int == type)
                        Maki.Game.Variables.IntChanged += changed;
                    else if(VariableRemoveType.Float == type)
                        Maki.Game.Variables.FloatChanged += changed;
                    else if(VariableRemoveType.Vector3 == type)
                        Maki.Game.Variables.Vector3Changed += changed;
                }
            }
        }

        public override void Unregister(UnityEngine.GameObject machineObject, Notify notify)
        {
            // Removing notify only works when the same delegate is passed that Register added.
            if(type == VariableRemoveType.All)
                Maki.Game.Variables.Changed -= notify;
            else
            {
                if(isList)
                {
                    // The null check turns an Unregister without a prior Register into a no-op.
                    if(listChanged != null)
                    {
                        if(VariableRemoveType.String == type)
                            Maki.Game.Variables.StringListChanged -= listChanged;
                        else if(VariableRemoveType.Bool == type)
                            Maki.Game.Variables.BoolListChanged -= listChanged;
                        else if(VariableRemoveType.Int == type)
                            Maki.Game.Variables.IntListChanged -= listChanged;
                        else if(VariableRemoveType.Float == type)
                            Maki.Game.Variables.FloatListChanged -= listChanged;
                        else if(VariableRemoveType.Vector3 == type)
                            Maki.Game.Variables.Vector3ListChanged -= listChanged;
                        // Clearing the field lets the next Register build a new handler that
                        // captures that call's notify.
                        listChanged = null;
                    }
                }
                else
                {
                    if(changed != null)
                    {
                        if(VariableRemoveType.String == type)
                            Maki.Game.Variables.StringChanged -= changed;
                        else if(VariableRemoveType.Bool == type)
                            Maki.Game.Variables.BoolChanged -= changed;
                        else if(VariableRemoveType.Int == type)
                            Maki.Game.Variables.IntChanged -= changed;
                        else if(VariableRemoveType.Float == type)
                            Maki.Game.Variables.FloatChanged -= changed;
                        else if(VariableRemoveType.Vector3 == type)
                            Maki.Game.Variables.Vector3Changed -= changed;
                        // Cleared for the same reason as listChanged: the next Register builds a
                        // fresh handler with its own notify.
                        changed = null;
                    }
                }
            }
        }
    }
}
