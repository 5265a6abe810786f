/*
 * Starts a machine when object variables change. GetHandler resolves a VariableHandler from the
 * machine object, the player, a chosen scene object or an object ID. Register then subscribes to
 * that handler's events by type and isList: All adds notify to Changed, and a specific type adds a
 * key-filtered handler to one typed event. Unregister resolves the handler again and removes the
 * same delegates, so the source, object, type and isList must resolve to the same handler and
 * event as at Register. Key-filtered handlers are created once per instance and cleared on
 * Unregister.
 */
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Object Variable Change", "Start the machine when an object variable changes (on the machine, the player or a selected game object).")]
    public class ObjectVariableChangeNotifyMachineStart : BaseNotifyMachineStart
    {
        /// <summary>
        /// Stored so that Unregister can remove the exact delegate that Register added.
        /// </summary>
        protected NotifyVariableChanged changed;
        protected NotifyVariableListChanged listChanged;

        /// <summary>
        /// Chooses where GetHandler looks for object variables. The nested enum at the end of the
        /// class lists the options.
        /// </summary>
        [EditorHelp("Variable Source", "Select which object variables will be used:\n- Machine: On the machine's game object.\n- Game Object: On a defined game object.\n- Player: On the player's game object.\n- Object ID: From a defined object ID.")]
        public ObjectVariableSource source = ObjectVariableSource.Machine;
        [EditorHelp("Game Object", "Select the game object in the scene that will be used.")]
        [EditorInfo(allowSceneObjects = true), EditorCondition("source", ObjectVariableSource.GameObject), EditorEndCondition]
        public UnityEngine.GameObject gameObject;
        [EditorHelp("Object ID", "Define the object ID that will be used.")]
        [EditorInfo(isVariableField = true), EditorWidth(true), EditorCondition("source", ObjectVariableSource.ObjectID), EditorEndCondition]
        public string objectID = "";

        [EditorHelp("Variable Type", "Select the type of the variable change that will be used:\n- All: All variable changes.\n- String: A defined string variable.\n- Bool: A defined bool variable.\n- Int: A defined int variable.\n- Float: A defined float variable.\n- Vector3: A defined Vector3 variable.")]
        [EditorSeparator]
        public VariableRemoveType type = VariableRemoveType.All;
        [EditorHelp("Is Variable List", "Use a variable list instead of a single variable.")]
        [EditorCondition("type", VariableRemoveType.All), EditorElseCondition]
        public bool isList = false;
        [EditorHelp("Variable Key", "Define the key of the variable.")]
        [EditorInfo(isVariableField = true), EditorWidth(true), EditorEndCondition]
        public string key = "";

        /// <summary>
        /// Resolves the handler each time it is called. Returns null when the player or the chosen
        /// game object is missing, and null for any source outside the four listed. Being virtual,
        /// subclasses can supply other handlers.
        /// </summary>
        public virtual VariableHandler GetHandler(UnityEngine.GameObject machineObject)
        {
            if(source == ObjectVariableSource.Machine)
                return ObjectVariablesComponent.GetInChildren(machineObject);
            else if(ObjectVariableSource.Player == source)
            {
                if(Maki.Game.Player.GameObject != null)
                    return ObjectVariablesComponent.GetInChildren(Maki.Game.Player.GameObject);
            }
            else if(ObjectVariableSource.GameObject == source)
            {
                if(gameObject != null)
                    return ObjectVariablesComponent.GetInChildren(gameObject);
            }
            else if(ObjectVariableSource.ObjectID == source)
                return Maki.Game.GetObjectVariables(objectID);
            return null;
        }

        public override void Register(UnityEngine.GameObject machineObject, Notify notify)
        {
            // If no handler is found now, for example because no player object exists yet, nothing
            // is subscribed and notify never fires.
            VariableHandler handler = GetHandler(machineObject);
            if(handler != null)
            {
                // With All, notify is added directly with no key filter. Repeated Register calls
                // add it repeatedly.
                if(type == VariableRemoveType.All)
                    handler.Changed += notify;
                else
                {
                    if(isList)
                    {
                        // An existing handler is reused together with the notify it captured in
                        // the first Register.
                        if(listChanged == null)
                        {
                            listChanged = new NotifyVariableListChanged((target, key, index) =>
                            {
                                // Compares the configured key field with the key passed by the
                                // event, using exact string equality.
                                if(this.key == key)
                                    notify.Invoke();
                            });
                        }
                        // Only the list event for the selected value type is subscribed on this
                        // handler.
                        if(VariableRemoveType.String == type)
                            handler.StringListChanged += listChanged;
                        else if(VariableRemoveType.Bool == type)
                            handler.BoolListChanged += listChanged;
                        else if(VariableRemoveType.Int == type)
                            handler.IntListChanged += listChanged;
                        else if(VariableRemoveType.Float == type)
                            handler.FloatListChanged += listChanged;
                        else if(VariableRemoveType.Vector3 == type)
                            handler.Vector3ListChanged += listChanged;
                    }
                    else
                    {
                        // Reused like listChanged: the first captured notify stays in effect until
                        // Unregister.
                        if(changed == null)
                        {
                            changed = new NotifyVariableChanged((target, key) =>
                            {
                                if(this.key == key)
                                    notify.Invoke();
                            });
                        }
                        // Only the single-value event for the selected type is subscribed. For
                        // example, Float with key "hp" calls notify only for FloatChanged on "hp".
                        if(VariableRemoveType.String == type)
                            handler.StringChanged += changed;
                        else if(VariableRemoveType.Bool == type)
                            handler.BoolChanged += changed;
                        else if(VariableRemoveType.Int == type)
                            handler.IntChanged += changed;
                        else if(VariableRemoveType.Float == type)
                            handler.FloatChanged += changed;
                        else if(VariableRemoveType.Vector3 == type)
                            handler.Vector3Changed += changed;
                    }
                }
            }
        }

        public override void Unregister(UnityEngine.GameObject machineObject, Notify notify)
        {
            // Resolving the handler again means a player or object swap since Register makes the
            // removal target another handler, and the original subscription stays in place.
            VariableHandler handler = GetHandler(machineObject);
            if(handler != null)
            {
                // Removing notify only works when the same delegate is passed that Register added.
                if(type == VariableRemoveType.All)
                    handler.Changed -= notify;
                else
                {
                    if(isList)
                    {
                        // The null check makes Unregister without a prior Register a no-op.
                        if(listChanged != null)
                        {
                            if(VariableRemoveType.String == type)
                                handler.StringListChanged -= listChanged;
                            else if(VariableRemoveType.Bool == type)
                                handler.BoolListChanged -= listChanged;
                            else if(VariableRemoveType.Int == type)
                                handler.IntListChanged -= listChanged;
                            else if(VariableRemoveType.Float == type)
                                handler.FloatListChanged -= listChanged;
                            else if(VariableRemoveType.Vector3 == type)
                                handler.Vector3ListChanged -= listChanged;
                            // Cleared so the next Register builds a new handler that captures its
                            // own notify.
                            listChanged = null;
                        }
                    }
                    else
                    {
                        if(changed != null)
                        {
                            if(VariableRemoveType.String == type)
                                handler.StringChanged -= changed;
                            else if(VariableRemoveType.Bool == type)
                                handler.BoolChanged -= changed;
                            else if(VariableRemoveType.Int == type)
                                handler.IntChanged -= changed;
                            else if(VariableRemoveType.Float == type)
                                handler.FloatChanged -= changed;
                            else if(VariableRemoveType.Vector3 == type)
                                handler.Vector3Changed -= changed;
                            // Cleared for the same reason as listChanged.
                            changed = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Variable sources that GetHandler resolves: the machine object, a chosen scene object,
        /// the player, or an object ID.
        /// </summary>
        public enum ObjectVariableSource { Machine, GameObject, Player, ObjectID }
    }
}
