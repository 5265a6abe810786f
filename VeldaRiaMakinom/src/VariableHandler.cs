/*
 * Keeps named game variables in five typed dictionaries (string, bool, int, float, Vector3), plus
 * named timers split into running and paused sets and an optional list-variable handler. Each
 * dictionary is created on its first write, so every reader checks for null and falls back to a
 * default value. Values come in through Set, the Change methods, TickFloat, Transfer and LoadGame,
 * and go out through the Get, Check and KeyExists methods and the static aggregators that combine
 * one key across many handlers. Writes raise a per-type event and usually the general Changed
 * event. GetCopyData and SaveGame turn each dictionary into arrays of key/value DataObjects, and
 * LoadGame clears the handler and rebuilds it from those arrays.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Passes itself as owner to every Timer and VariableListHandler it creates, and as sender in
    /// every event. Keys are scoped per type, so "hp" can exist as an int and as a float at the
    /// same time without conflict.
    /// </summary>
    public class VariableHandler : ISaveData
    {
        /// <summary>
        /// Null until the first string write; every reader treats null the same as an empty
        /// dictionary.
        /// </summary>
        private Dictionary<string, string> stringVars;
        private Dictionary<string, bool> boolVars;
        private Dictionary<string, int> intVars;
        private Dictionary<string, float> floatVars;
        /// <summary>
        /// Holds both plain Vector3 variables and the ones addressed per axis; KeyExists maps
        /// VariableType.AxisVector3 to this dictionary.
        /// </summary>
        private Dictionary<string, Vector3> vector3Vars;

        /// <summary>
        /// Running timers, each registered when it enters this dictionary; StopTimer, PauseTimer,
        /// StopAllTimers and Clear call Unregister before removing one.
        /// </summary>
        private Dictionary<string, Timer> timers;
        /// <summary>
        /// Timers taken out of timers and unregistered by PauseTimer; StartTimer removes a key from
        /// here before starting it again, so a key is not meant to be in both dictionaries.
        /// </summary>
        private Dictionary<string, Timer> pausedTimers;

        /// <summary>
        /// Created only through the Lists getter or LoadGame; HasLists reports whether it exists
        /// without creating it.
        /// </summary>
        private VariableListHandler listVars;

        /// <summary>
        /// Parameterless notification fired after Set, Remove, RemoveWithoutNotify,
        /// SetWithoutNotify and TickFloat, but not by Transfer, Clear or LoadGame.
        /// </summary>
        private Notify changedHandler;
        /// <summary>
        /// Each per-type handler receives this handler and the changed key, not the value;
        /// subscribers read the new value back through the matching Get method.
        /// </summary>
        private NotifyVariableChanged stringChangedHandler;
        private NotifyVariableChanged boolChangedHandler;
        private NotifyVariableChanged intChangedHandler;
        private NotifyVariableChanged floatChangedHandler;
        private NotifyVariableChanged vector3ChangedHandler;
        /// <summary>
        /// Receives the key and the VariableRemoveType given to Remove; RemoveWithoutNotify skips
        /// it.
        /// </summary>
        private VariableRemoved removedHandler;
        /// <summary>
        /// List handlers receive the key and one element index per call; the public
        /// FireXListChanged methods below are the only callers in this class.
        /// </summary>
        private NotifyVariableListChanged stringListChangedHandler;
        private NotifyVariableListChanged boolListChangedHandler;
        private NotifyVariableListChanged intListChangedHandler;
        private NotifyVariableListChanged floatListChangedHandler;
        private NotifyVariableListChanged vector3ListChangedHandler;
        private VariableListRemoved listRemovedHandler;

        #region Events
        /// <summary>
        /// Event handler for general variable changes.
        /// </summary>
        public event Notify Changed
        {
            // The explicit accessors store subscriptions in the private delegate field so that the
            // Fire methods can test it for null and invoke it directly; adding the same method
            // twice makes it run twice, and each remove takes off one occurrence.
            add
            {
                this.changedHandler += value;
            }
            remove
            {
                this.changedHandler -= value;
            }
        }

        /// <summary>
        /// Event handler for string variable changes.
        /// </summary>
        public event NotifyVariableChanged StringChanged
        {
            add
            {
                this.stringChangedHandler += value;
            }
            remove
            {
                this.stringChangedHandler -= value;
            }
        }
        /// <summary>
        /// Event handler for bool variable changes.
        /// </summary>
        public event NotifyVariableChanged BoolChanged
        {
            add
            {
                this.boolChangedHandler += value;
            }
            remove
            {
                this.boolChangedHandler -= value;
            }
        }
        /// <summary>
        /// Event handler for int variable changes.
        /// </summary>
        public event NotifyVariableChanged IntChanged
        {
            add
            {
                this.intChangedHandler += value;
            }
            remove
            {
                this.intChangedHandler -= value;
            }
        }
        /// <summary>
        /// Event handler for float variable changes.
        /// </summary>
        public event NotifyVariableChanged FloatChanged
        {
            add
            {
                this.floatChangedHandler += value;
            }
            remove
            {
                this.floatChangedHandler -= value;
            }
        }
        /// <summary>
        /// Event handler for Vector3 variable changes.
        /// </summary>
        public event NotifyVariableChanged Vector3Changed
        {
            add
            {
                this.vector3ChangedHandler += value;
            }
            remove
            {
                this.vector3ChangedHandler -= value;
            }
        }

        /// <summary>
        /// Event handler for variable removal.
        /// </summary>
        public event VariableRemoved Removed
        {
            add
            {
                this.removedHandler += value;
            }
            remove
            {
                this.removedHandler -= value;
            }
        }

        /// <summary>
        /// Event handler for string variable list changes.
        /// </summary>
        public event NotifyVariableListChanged StringListChanged
        {
            add
            {
                this.stringListChangedHandler += value;
            }
            remove
            {
                this.stringListChangedHandler -= value;
            }
        }
        /// <summary>
        /// Event handler for bool variable list changes.
        /// </summary>
        public event NotifyVariableListChanged BoolListChanged
        {
            add
            {
                this.boolListChangedHandler += value;
            }
            remove
            {
                this.boolListChangedHandler -= value;
            }
        }
        /// <summary>
        /// Event handler for int variable list changes.
        /// </summary>
        public event NotifyVariableListChanged IntListChanged
        {
            add
            {
                this.intListChangedHandler += value;
            }
            remove
            {
                this.intListChangedHandler -= value;
            }
        }
        /// <summary>
        /// Event handler for float variable list changes.
        /// </summary>
        public event NotifyVariableListChanged FloatListChanged
        {
            add
            {
                this.floatListChangedHandler += value;
            }
            remove
            {
                this.floatListChangedHandler -= value;
            }
        }
        /// <summary>
        /// Event handler for Vector3 variable list changes.
        /// </summary>
        public event NotifyVariableListChanged Vector3ListChanged
        {
            add
            {
                this.vector3ListChangedHandler += value;
            }
            remove
            {
                this.vector3ListChangedHandler -= value;
            }
        }
        /// <summary>
        /// Event handler for any variable list removal.
        /// </summary>
        public event VariableListRemoved ListRemoved
        {
            add
            {
                this.listRemovedHandler += value;
            }
            remove
            {
                this.listRemovedHandler -= value;
            }
        }
        #endregion

        /// <summary>
        /// Leaves every dictionary, timer set and the list handler null; nothing is allocated until
        /// a value is written.
        /// </summary>
        public VariableHandler()
        {
        }

        /// <summary>
        /// Copies values through Transfer; a fresh instance has no subscribers yet, so the change
        /// events that Transfer raises reach nobody. Timers are not copied. Strings are immutable
        /// and Vector3 is a struct, so later writes to either handler do not affect the other's
        /// variables.
        /// </summary>
        public VariableHandler(VariableHandler copy)
        {
            Transfer(copy);
        }

        #region Methods

        /// <summary>
        /// Empties every dictionary but keeps the instances and the list handler object, so
        /// HasLists stays true after a clear if lists existed. No removal or change event is
        /// raised.
        /// </summary>
        public void Clear()
        {
            if (listVars != null)
            {
                listVars.Clear();
            }
            if (stringVars != null)
            {
                stringVars.Clear();
            }
            if (boolVars != null)
            {
                boolVars.Clear();
            }
            if (intVars != null)
            {
                intVars.Clear();
            }
            if (floatVars != null)
            {
                floatVars.Clear();
            }
            if (vector3Vars != null)
            {
                vector3Vars.Clear();
            }
            if (timers != null)
            {
                // Mirrors StopTimer: a running timer is unregistered before it leaves the
                // dictionary; paused timers were unregistered when paused, so they are only
                // dropped.
                foreach (KeyValuePair<string, Timer> pair in timers)
                {
                    pair.Value.Unregister();
                }
                timers.Clear();
            }
            if (pausedTimers != null)
            {
                pausedTimers.Clear();
            }
        }

        /// <summary>
        /// Merges the source's typed values into this handler: matching keys are overwritten and
        /// keys found only here are kept. Example: this holds ints a=1, b=2 and the source holds
        /// b=5, c=3; the result is a=1, b=5, c=3, and IntChanged fires for b and c. Only per-type
        /// events fire, not Changed. Timers are not transferred, and a null source does nothing.
        /// </summary>
        public void Transfer(VariableHandler handler)
        {
            if (handler != null)
            {
                // Skips absent or empty source dictionaries, so a target dictionary is allocated
                // only when at least one entry will be copied into it.
                if (handler.stringVars != null && handler.stringVars.Count > 0)
                {
                    if (stringVars == null)
                    {
                        stringVars = new Dictionary<string, string>();
                    }
                    foreach (KeyValuePair<string, string> pair in handler.stringVars)
                    {
                        // The indexer adds or overwrites; Add would throw for a key this handler
                        // already has.
                        stringVars[pair.Key] = pair.Value;
                        FireStringChanged(pair.Key);
                    }
                }

                if (handler.boolVars != null && handler.boolVars.Count > 0)
                {
                    if (boolVars == null)
                    {
                        boolVars = new Dictionary<string, bool>();
                    }
                    foreach (KeyValuePair<string, bool> pair in handler.boolVars)
                    {
                        boolVars[pair.Key] = pair.Value;
                        FireBoolChanged(pair.Key);
                    }
                }

                if (handler.intVars != null && handler.intVars.Count > 0)
                {
                    if (intVars == null)
                    {
                        intVars = new Dictionary<string, int>();
                    }
                    foreach (KeyValuePair<string, int> pair in handler.intVars)
                    {
                        intVars[pair.Key] = pair.Value;
                        FireIntChanged(pair.Key);
                    }
                }

                if (handler.floatVars != null && handler.floatVars.Count > 0)
                {
                    if (floatVars == null)
                    {
                        floatVars = new Dictionary<string, float>();
                    }
                    foreach (KeyValuePair<string, float> pair in handler.floatVars)
                    {
                        floatVars[pair.Key] = pair.Value;
                        FireFloatChanged(pair.Key);
                    }
                }

                if (handler.vector3Vars != null && handler.vector3Vars.Count > 0)
                {
                    if (vector3Vars == null)
                    {
                        vector3Vars = new Dictionary<string, Vector3>();
                    }
                    foreach (KeyValuePair<string, Vector3> pair in handler.vector3Vars)
                    {
                        vector3Vars[pair.Key] = pair.Value;
                        FireVector3Changed(pair.Key);
                    }
                }

                // Testing HasLists first avoids creating an empty list handler on the source
                // through its Lists getter; this side's Lists getter does create one if needed.
                if (handler.HasLists)
                {
                    Lists.Transfer(handler.Lists);
                }
            }
        }

        #region Fire Event

        /// <summary>
        /// An event with no subscribers leaves its field null, and invoking it would throw
        /// NullReferenceException, hence the check in this and every Fire method below.
        /// </summary>
        public void FireChanged()
        {
            if (changedHandler != null)
            {
                changedHandler();
            }
        }

        /// <summary>
        /// Passes this handler as sender, so one subscriber method can serve several handlers and
        /// tell them apart.
        /// </summary>
        public void FireStringChanged(string key)
        {
            if (stringChangedHandler != null)
            {
                stringChangedHandler(this, key);
            }
        }
        public void FireBoolChanged(string key)
        {
            if (boolChangedHandler != null)
            {
                boolChangedHandler(this, key);
            }
        }
        public void FireIntChanged(string key)
        {
            if (intChangedHandler != null)
            {
                intChangedHandler(this, key);
            }
        }
        public void FireFloatChanged(string key)
        {
            if (floatChangedHandler != null)
            {
                floatChangedHandler(this, key);
            }
        }
        public void FireVector3Changed(string key)
        {
            if (vector3ChangedHandler != null)
            {
                vector3ChangedHandler(this, key);
            }
        }

        /// <summary>
        /// Passes the remove type through unchanged, including All, so subscribers must handle a
        /// key that was removed from several dictionaries at once.
        /// </summary>
        public void FireRemoved(string key, VariableRemoveType type)
        {
            if (removedHandler != null)
            {
                removedHandler(this, key, type);
            }
        }

        /// <summary>
        /// Signals a change of a single element of a string list.
        /// </summary>
        public void FireStringListChanged(string key, int index)
        {
            if (stringListChangedHandler != null)
            {
                stringListChangedHandler(this, key, index);
            }
        }
        /// <summary>
        /// Fires once for each index from 0 to Count-1, so a list of three elements produces calls
        /// with 0, 1 and 2, and an empty list produces none. The list is only read when someone is
        /// subscribed; a null list with a subscriber throws NullReferenceException when Count is
        /// read.
        /// </summary>
        public void FireStringListChanged(string key, List<string> value)
        {
            if (stringListChangedHandler != null)
            {
                for (int i = 0; i < value.Count; ++i)
                {
                    stringListChangedHandler(this, key, i);
                }
            }
        }
        /// <summary>
        /// Single-index form for bool lists, same pattern as the string version.
        /// </summary>
        public void FireBoolListChanged(string key, int index)
        {
            if (boolListChangedHandler != null)
            {
                boolListChangedHandler(this, key, index);
            }
        }
        /// <summary>
        /// Per-index form for bool lists; fires once for each element position of the given list.
        /// </summary>
        public void FireBoolListChanged(string key, List<bool> value)
        {
            if (boolListChangedHandler != null)
            {
                for (int i = 0; i < value.Count; ++i)
                {
                    boolListChangedHandler(this, key, i);
                }
            }
        }
        public void FireIntListChanged(string key, int index)
        {
            if (intListChangedHandler != null)
            {
                intListChangedHandler(this, key, index);
            }
        }
        /// <summary>
        /// Per-index form for int lists; the values themselves are not passed, only the positions.
        /// </summary>
        public void FireIntListChanged(string key, List<int> value)
        {
            if (intListChangedHandler != null)
            {
                for (int i = 0; i < value.Count; ++i)
                {
                    intListChangedHandler(this, key, i);
                }
            }
        }
        public void FireFloatListChanged(string key, int index)
        {
            if (floatListChangedHandler != null)
            {
                floatListChangedHandler(this, key, index);
            }
        }
        /// <summary>
        /// Per-index form for float lists.
        /// </summary>
        public void FireFloatListChanged(string key, List<float> value)
        {
            if (floatListChangedHandler != null)
            {
                for (int i = 0; i < value.Count; ++i)
                {
                    floatListChangedHandler(this, key, i);
                }
            }
        }
        public void FireVector3ListChanged(string key, int index)
        {
            if (vector3ListChangedHandler != null)
            {
                vector3ListChangedHandler(this, key, index);
            }
        }
        /// <summary>
        /// Per-index form for Vector3 lists.
        /// </summary>
        public void FireVector3ListChanged(string key, List<Vector3> value)
        {
            if (vector3ListChangedHandler != null)
            {
                for (int i = 0; i < value.Count; ++i)
                {
                    vector3ListChangedHandler(this, key, i);
                }
            }
        }

        /// <summary>
        /// Forwards the change type, the index and the remove type unchanged to subscribers.
        /// </summary>
        public void FireListRemoved(string key, VariableListChangeType changeType, int index, VariableRemoveType type)
        {
            if (listRemovedHandler != null)
            {
                listRemovedHandler(this, key, changeType, index, type);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Returns true if list variables are used, false otherwise.
        /// </summary>
        public bool HasLists
        {
            // Use this instead of Lists when only checking, since the Lists getter creates a
            // handler as a side effect.
            get { return listVars != null; }
        }

        /// <summary>
        /// Returns original list variable handler. Creates new list variable handler if null.
        /// To check if list handler exists, use HasLists.
        /// </summary>
        public VariableListHandler Lists
        {
            // Creates the list handler on first access with this handler as owner; once created it
            // stays, even after Clear.
            get
            {
                if (listVars == null)
                {
                    listVars = new VariableListHandler(this);
                }
                return listVars;
            }
        }

        /// <summary>
        /// Returns true if variable handler has zero variables.
        /// </summary>
        public bool IsEmpty
        {
            // Treats a null dictionary and an empty one alike. Timers are not counted, so a
            // handler holding only timers reports empty; list emptiness is decided by the list
            // handler.
            get
            {
                return (stringVars == null || stringVars.Count == 0)
                    && (boolVars == null || boolVars.Count == 0)
                    && (intVars == null || intVars.Count == 0)
                    && (floatVars == null || floatVars.Count == 0)
                    && (vector3Vars == null || vector3Vars.Count == 0)
                    && (listVars == null || listVars.IsEmpty);
            }
        }

        /// <summary>
        /// Compares the typed variables and lists of both handlers and ignores timers and
        /// subscribers. For each type it first compares counts, then checks every key of this
        /// handler against the other; equal counts plus all keys found means both hold the same key
        /// set. Float comparison is exact, while Unity's Vector3 inequality operator is
        /// approximate, so nearly equal vectors count as equal.
        /// </summary>
        public bool IsEqual(VariableHandler handler)
        {
            // Shortcut for two empty handlers; when only one side is empty, the count checks below
            // return false.
            if (IsEmpty && handler.IsEmpty)
            {
                return true;
            }
            // Counts a null dictionary as 0, so a null dictionary and an empty one compare equal.
            if ((stringVars != null ? stringVars.Count : 0) == (handler.stringVars != null ? handler.stringVars.Count : 0))
            {
                // With equal counts and one side null, both counts are 0 and there is nothing more
                // to compare.
                if (stringVars != null && handler.stringVars != null)
                {
                    foreach (KeyValuePair<string, string> pair in stringVars)
                    {
                        if (!handler.stringVars.ContainsKey(pair.Key) || handler.stringVars[pair.Key] != pair.Value)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                return false;
            }

            if ((boolVars != null ? boolVars.Count : 0) == (handler.boolVars != null ? handler.boolVars.Count : 0))
            {
                if (boolVars != null && handler.boolVars != null)
                {
                    foreach (KeyValuePair<string, bool> pair in boolVars)
                    {
                        if (!handler.boolVars.ContainsKey(pair.Key) || handler.boolVars[pair.Key] != pair.Value)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                return false;
            }

            if ((intVars != null ? intVars.Count : 0) == (handler.intVars != null ? handler.intVars.Count : 0))
            {
                if (intVars != null && handler.intVars != null)
                {
                    foreach (KeyValuePair<string, int> pair in intVars)
                    {
                        if (!handler.intVars.ContainsKey(pair.Key) || handler.intVars[pair.Key] != pair.Value)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                return false;
            }

            if ((floatVars != null ? floatVars.Count : 0) == (handler.floatVars != null ? handler.floatVars.Count : 0))
            {
                if (floatVars != null && handler.floatVars != null)
                {
                    foreach (KeyValuePair<string, float> pair in floatVars)
                    {
                        if (!handler.floatVars.ContainsKey(pair.Key) || handler.floatVars[pair.Key] != pair.Value)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                return false;
            }

            if ((vector3Vars != null ? vector3Vars.Count : 0) == (handler.vector3Vars != null ? handler.vector3Vars.Count : 0))
            {
                if (vector3Vars != null && handler.vector3Vars != null)
                {
                    foreach (KeyValuePair<string, Vector3> pair in vector3Vars)
                    {
                        if (!handler.vector3Vars.ContainsKey(pair.Key) || handler.vector3Vars[pair.Key] != pair.Value)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                return false;
            }

            // First requires both sides to agree on whether lists are empty (a missing list
            // handler counts as empty), then asks the list handler for a detailed comparison only
            // when both exist.
            if ((listVars != null ? listVars.IsEmpty : true) == (handler.listVars != null ? handler.listVars.IsEmpty : true))
            {
                if (listVars != null && handler.listVars != null
                    && !listVars.IsEqual(handler.listVars))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Combines one int variable across a list of handlers according to type. Handlers that
        /// lack the key are skipped rather than counted as 0. Returns 0 for a null list, when no
        /// handler has the key, or for a type not matched below. The arithmetic modes run in the
        /// default unchecked context, so an overflowing sum or product wraps around.
        /// </summary>
        public static int GetMultiInt(string key, List<VariableHandler> handlers, MultiFloatValueUse type)
        {
            if (handlers != null)
            {
                // First priority
                if (type == MultiFloatValueUse.First)
                {
                    // Returns the value from the earliest handler in the list that has the key; if
                    // none has it, control falls through to the final return 0.
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].intVars != null && handlers[i].intVars.ContainsKey(key))
                        {
                            return handlers[i].GetInt(key);
                        }
                    }
                }
                // Lowest value
                else if (MultiFloatValueUse.Lowest == type)
                {
                    bool found = false;
                    // Starts at the largest int so that the first found value replaces it.
                    // Example: values 4, -2, 7 give -2.
                    int value = Int32.MaxValue;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].intVars != null && handlers[i].intVars.ContainsKey(key))
                        {
                            int t = handlers[i].GetInt(key);
                            if (t < value)
                            {
                                found = true;
                                value = t;
                            }
                        }
                    }
                    // Returns 0 rather than the sentinel when no handler held the key.
                    return found ? value : 0;
                }
                // Highest value
                else if (MultiFloatValueUse.Highest == type)
                {
                    bool found = false;
                    // Starts at the smallest int so that the first found value replaces it.
                    // Example: values 4, -2, 7 give 7.
                    int value = Int32.MinValue;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].intVars != null && handlers[i].intVars.ContainsKey(key))
                        {
                            int t = handlers[i].GetInt(key);
                            if (t > value)
                            {
                                found = true;
                                value = t;
                            }
                        }
                    }
                    return found ? value : 0;
                }
                // Average of all handlers
                else if (MultiFloatValueUse.Average == type)
                {
                    // Integer division truncates toward zero. Example: values 1, 2, 2 give 5 / 3 =
                    // 1, and -5 over two values gives -2.
                    int result = 0;
                    int count = 0;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].intVars != null && handlers[i].intVars.ContainsKey(key))
                        {
                            result += handlers[i].GetInt(key);
                            ++count;
                        }
                    }
                    return count > 0 ? result / count : 0;
                }
                // Sum of all handlers
                else if (MultiFloatValueUse.Add == type)
                {
                    // Sums only the handlers that have the key. Example: values 3, 4 and a handler
                    // without the key give 7.
                    int result = 0;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].intVars != null && handlers[i].intVars.ContainsKey(key))
                        {
                            result += handlers[i].GetInt(key);
                        }
                    }
                    return result;
                }
                // Subtract all handlers, first handlers value is base value
                else if (MultiFloatValueUse.Sub == type)
                {
                    // The first handler that has the key supplies the base and each later one is
                    // subtracted. Example: 10, 3, 2 give 5; a single match returns its own value.
                    bool first = true;
                    int result = 0;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].intVars != null && handlers[i].intVars.ContainsKey(key))
                        {
                            if (first)
                            {
                                result = handlers[i].GetInt(key);
                                first = false;
                            }
                            else
                            {
                                result -= handlers[i].GetInt(key);
                            }
                        }
                    }
                    return result;
                }
                // Multiply all handlers
                else if (MultiFloatValueUse.Multiply == type)
                {
                    bool first = true;
                    // The start of 0 is replaced by the first found value, so no match returns 0.
                    // Example: 2, 3, 4 give 24.
                    int result = 0;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].intVars != null && handlers[i].intVars.ContainsKey(key))
                        {
                            if (first)
                            {
                                result = handlers[i].GetInt(key);
                                first = false;
                            }
                            else
                            {
                                result *= handlers[i].GetInt(key);
                            }
                        }
                    }
                    return result;
                }
                // Divide all handlers, first handlers value is the base value
                else if (MultiFloatValueUse.Divide == type)
                {
                    // The first found value is the dividend; zero divisors are skipped rather than
                    // throwing. Example: 20, 0, 3 give 20 / 3 = 6 after truncation.
                    bool first = true;
                    int result = 0;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].intVars != null && handlers[i].intVars.ContainsKey(key))
                        {
                            if (first)
                            {
                                result = handlers[i].GetInt(key);
                                first = false;
                            }
                            else
                            {
                                int t = handlers[i].GetInt(key);
                                if (t != 0)
                                {
                                    result /= t;
                                }
                            }
                        }
                    }
                    return result;
                }
            }
            return 0;
        }
        
        /// <summary>
        /// Float counterpart of GetMultiInt with the same modes, skipping and defaults, reading the
        /// float dictionary.
        /// </summary>
        public static float GetMultiFloat(string key, List<VariableHandler> handlers, MultiFloatValueUse type)
        {
            if (handlers != null)
            {
                // First priority
                if (type == MultiFloatValueUse.First)
                {
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].floatVars != null && handlers[i].floatVars.ContainsKey(key))
                        {
                            return handlers[i].GetFloat(key);
                        }
                    }
                }
                // Lowest value
                else if (MultiFloatValueUse.Lowest == type)
                {
                    bool found = false;
                    // Starts at positive infinity so any finite value replaces it; a NaN value
                    // never wins the comparison and is passed over.
                    float value = Single.PositiveInfinity;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].floatVars != null && handlers[i].floatVars.ContainsKey(key))
                        {
                            float t = handlers[i].GetFloat(key);
                            if (t < value)
                            {
                                found = true;
                                value = t;
                            }
                        }
                    }
                    return found ? value : 0f;
                }
                // Highest value
                else if (MultiFloatValueUse.Highest == type)
                {
                    bool found = false;
                    // Starts at negative infinity; as with Lowest, NaN values are never selected.
                    float value = Single.NegativeInfinity;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].floatVars != null && handlers[i].floatVars.ContainsKey(key))
                        {
                            float t = handlers[i].GetFloat(key);
                            if (t > value)
                            {
                                found = true;
                                value = t;
                            }
                        }
                    }
                    return found ? value : 0f;
                }
                // Average of all handlers
                else if (MultiFloatValueUse.Average == type)
                {
                    float result = 0f;
                    int count = 0;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].floatVars != null && handlers[i].floatVars.ContainsKey(key))
                        {
                            result += handlers[i].GetFloat(key);
                            ++count;
                        }
                    }
                    // Averages in floating point, so 1, 2, 2 give about 1.6667 instead of the int
                    // version's 1.
                    return count > 0 ? result / (float)count : 0f;
                }
                // Sum of all handlers
                else if (MultiFloatValueUse.Add == type)
                {
                    float result = 0;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].floatVars != null && handlers[i].floatVars.ContainsKey(key))
                        {
                            result += handlers[i].GetFloat(key);
                        }
                    }
                    return result;
                }
                // Subtract all handlers, first handlers value is base value
                else if (MultiFloatValueUse.Sub == type)
                {
                    bool first = true;
                    // First handler with the key gives the base, later ones are subtracted.
                    // Example: 5.5, 2, 0.5 give 3.
                    float result = 0;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].floatVars != null && handlers[i].floatVars.ContainsKey(key))
                        {
                            if (first)
                            {
                                result = handlers[i].GetFloat(key);
                                first = false;
                            }
                            else
                            {
                                result -= handlers[i].GetFloat(key);
                            }
                        }
                    }
                    return result;
                }
                // Multiply all handlers
                else if (MultiFloatValueUse.Multiply == type)
                {
                    bool first = true;
                    // No match returns 0; a single match returns its own value. Example: 1.5, 2, 4
                    // give 12.
                    float result = 0;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].floatVars != null && handlers[i].floatVars.ContainsKey(key))
                        {
                            if (first)
                            {
                                result = handlers[i].GetFloat(key);
                                first = false;
                            }
                            else
                            {
                                result *= handlers[i].GetFloat(key);
                            }
                        }
                    }
                    return result;
                }
                // Divide all handlers, first handlers value is the base value
                else if (MultiFloatValueUse.Divide == type)
                {
                    bool first = true;
                    float result = 0f;
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        if (handlers[i].floatVars != null && handlers[i].floatVars.ContainsKey(key))
                        {
                            if (first)
                            {
                                result = handlers[i].GetFloat(key);
                                first = false;
                            }
                            else
                            {
                                float t = handlers[i].GetFloat(key);
                                // Only an exact zero is skipped; a very small divisor can still
                                // produce a huge result or infinity.
                                if (t != 0f)
                                {
                                    result /= t;
                                }
                            }
                        }
                    }
                    return result;
                }
            }
            return 0.0f;
        }

        #region Variable Operations

        #region Key Operations

        /// <summary>
        /// With All, the key is taken out of every typed dictionary; otherwise only the named
        /// type's dictionary is touched. List variables and timers with the same key are not
        /// affected. A missing key is not an error, since Dictionary.Remove only returns false, but
        /// a null key throws ArgumentNullException once that dictionary exists.
        /// </summary>
        public void Remove(string key, VariableRemoveType type)
        {
            if (type == VariableRemoveType.All)
            {
                if (stringVars != null)
                {
                    stringVars.Remove(key);
                }

                if (boolVars != null)
                {
                    boolVars.Remove(key);
                }

                if (intVars != null)
                {
                    intVars.Remove(key);
                }
                
                if (floatVars != null)
                {
                    floatVars.Remove(key);
                }
                
                if (vector3Vars != null)
                {
                    vector3Vars.Remove(key);
                }
            }
            else if (VariableRemoveType.String == type)
            {
                if (stringVars != null)
                {
                    stringVars.Remove(key);
                }
            }
            else if (VariableRemoveType.Bool == type)
            {
                if (boolVars != null)
                {
                    boolVars.Remove(key);
                }
            }
            else if (VariableRemoveType.Int == type)
            {
                if (intVars != null)
                {
                    intVars.Remove(key);
                }
            }
            else if (VariableRemoveType.Float == type)
            {
                if (floatVars != null)
                {
                    floatVars.Remove(key);
                }
            }
            else if (VariableRemoveType.Vector3 == type)
            {
                if (vector3Vars != null)
                {
                    vector3Vars.Remove(key);
                }
            }

            // Both events fire even when nothing was stored under the key or the type matched no
            // branch.
            FireRemoved(key, type);
            FireChanged();
        }

        /// <summary>
        /// Removes variable without firing the removal event.
        /// </summary>
        /// <param name="key">Key of the variable.</param>
        /// <param name="type">Type of the variable.</param>
        public void RemoveWithoutNotify(string key, VariableRemoveType type)
        {
            // Removes exactly as Remove does, through the same branches, so a later change to one
            // method's matching should be copied to the other.
            if (type == VariableRemoveType.All)
            {
                if (stringVars != null)
                {
                    stringVars.Remove(key);
                }

                if (boolVars != null)
                {
                    boolVars.Remove(key);
                }

                if (intVars != null)
                {
                    intVars.Remove(key);
                }

                if (floatVars != null)
                {
                    floatVars.Remove(key);
                }

                if (vector3Vars != null)
                {
                    vector3Vars.Remove(key);
                }
            }
            else if (VariableRemoveType.String == type)
            {
                if (stringVars != null)
                {
                    stringVars.Remove(key);
                }
            }
            else if (VariableRemoveType.Bool == type)
            {
                if (boolVars != null)
                {
                    boolVars.Remove(key);
                }
            }
            else if (VariableRemoveType.Int == type)
            {
                if (intVars != null)
                {
                    intVars.Remove(key);
                }
            }
            else if (VariableRemoveType.Float == type)
            {
                if (floatVars != null)
                {
                    floatVars.Remove(key);
                }
            }
            else if (VariableRemoveType.Vector3 == type)
            {
                if (vector3Vars != null)
                {
                    vector3Vars.Remove(key);
                }
            }

            // Only the Removed event is suppressed; the general Changed event still fires.
            FireChanged();
        }
        #endregion

        #region Get Value
        /// <summary>
        /// Returns an empty string for a missing key, so a stored "" and an absent key look the
        /// same here; use KeyExistsString to tell them apart. A stored null is returned as null.
        /// </summary>
        public string GetString(string key)
        {
            string value;

            if (stringVars != null
                && stringVars.TryGetValue(key, out value))
            {
                return value;
            }
            return "";
        }

        /// <summary>
        /// A missing key reads as false, the same as a stored false.
        /// </summary>
        public bool GetBool(string key)
        {
            bool value;

            if (boolVars != null
                && boolVars.TryGetValue(key, out value))
            {
                return value;
            }
            return false;
        }

        /// <summary>
        /// A missing key reads as 0; GetMultiInt checks the dictionary directly so that missing
        /// keys are skipped instead of counted as 0.
        /// </summary>
        public int GetInt(string key)
        {
            int value;

            if (intVars != null
                && intVars.TryGetValue(key, out value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// A missing key reads as 0f.
        /// </summary>
        public float GetFloat(string key)
        {
            float value;
            if (floatVars != null
                && floatVars.TryGetValue(key, out value))
            {
                return value;
            }
            return 0f;
        }

        /// <summary>
        /// A missing key reads as Vector3.zero, which the Change and Check methods below use as the
        /// starting value.
        /// </summary>
        public Vector3 GetVector3(string key)
        {
            Vector3 value;
            if (vector3Vars != null
                && vector3Vars.TryGetValue(key, out value))
            {
                return value;
            }
            return Vector3.zero;
        }
        #endregion

        #region Set Value

        /// <summary>
        /// Adds or overwrites the key, then raises the per-type event and Changed in that order;
        /// both fire even when the stored value did not actually change.
        /// </summary>
        public void Set(string key, string value)
        {
            // An empty key is ignored without allocating or raising events; a null key passes this
            // test and makes the dictionary indexer throw ArgumentNullException.
            if (key != "")
            {
                if (stringVars == null)
                {
                    stringVars = new Dictionary<string, string>();
                }

                stringVars[key] = value;
                // Fired after the write, so subscribers that call GetString see the new value.
                FireStringChanged(key);
                FireChanged();
            }
        }

        /// <summary>
        /// Bool form of Set with the same empty-key rule and event order.
        /// </summary>
        public void Set(string key, bool value)
        {
            if (key != "")
            {
                if (boolVars == null)
                {
                    boolVars = new Dictionary<string, bool>();
                }

                boolVars[key] = value;
                FireBoolChanged(key);
                FireChanged();
            }
        }

        /// <summary>
        /// Int form of Set; ChangeInt writes through here, so operator results also raise
        /// IntChanged.
        /// </summary>
        public void Set(string key, int value)
        {
            if (key != "")
            {
                if (intVars == null)
                {
                    intVars = new Dictionary<string, int>();
                }

                intVars[key] = value;
                FireIntChanged(key);
                FireChanged();
            }
        }

        /// <summary>
        /// Float form of Set; TickFloat writes directly to the dictionary but raises the same two
        /// events.
        /// </summary>
        public void Set(string key, float value)
        {
            if (key != "")
            {
                if (floatVars == null)
                {
                    floatVars = new Dictionary<string, float>();
                }

                floatVars[key] = value;
                FireFloatChanged(key);
                FireChanged();
            }
        }

        /// <summary>
        /// Vector3 form of Set; ChangeVector3 and ChangeAxisVector3 store their results through
        /// here.
        /// </summary>
        public void Set(string key, Vector3 value)
        {
            if (key != "")
            {
                if (vector3Vars == null)
                {
                    vector3Vars = new Dictionary<string, Vector3>();
                }

                vector3Vars[key] = value;
                FireVector3Changed(key);
                FireChanged();
            }
        }
        #endregion

        #region Set Value Without Notify
        /// <summary>
        /// Sets the value without firing the type-specific change event.
        /// </summary>
        public void SetWithoutNotify(string key, string value)
        {
            // Same empty-key rule and write as Set; only the general Changed fires, so
            // StringChanged subscribers do not learn which key changed.
            if (key != "")
            {
                if (stringVars == null)
                {
                    stringVars = new Dictionary<string, string>();
                }

                stringVars[key] = value;
                FireChanged();
            }
        }

        /// <summary>
        /// Sets the value without firing the type-specific change event.
        /// </summary>
        public void SetWithoutNotify(string key, bool value)
        {
            // Bool form; BoolChanged is not raised.
            if (key != "")
            {
                if (boolVars == null)
                {
                    boolVars = new Dictionary<string, bool>();
                }

                boolVars[key] = value;
                FireChanged();
            }
        }

        /// <summary>
        /// Sets the value without firing the type-specific change event.
        /// </summary>
        public void SetWithoutNotify(string key, int value)
        {
            // Int form; IntChanged is not raised.
            if (key != "")
            {
                if (intVars == null)
                {
                    intVars = new Dictionary<string, int>();
                }

                intVars[key] = value;
                FireChanged();
            }
        }

        /// <summary>
        /// Sets the value without firing the type-specific change event.
        /// </summary>
        public void SetWithoutNotify(string key, float value)
        {
            // Float form; FloatChanged is not raised.
            if (key != "")
            {
                if (floatVars == null)
                {
                    floatVars = new Dictionary<string, float>();
                }

                floatVars[key] = value;
                FireChanged();
            }
        }

        /// <summary>
        /// Sets the value without firing the type-specific change event.
        /// </summary>
        public void SetWithoutNotify(string key, Vector3 value)
        {
            // Vector3 form; Vector3Changed is not raised.
            if (key != "")
            {
                if (vector3Vars == null)
                {
                    vector3Vars = new Dictionary<string, Vector3>();
                }

                vector3Vars[key] = value;
                FireChanged();
            }
        }
        #endregion // Set Value Without Notify

        #region Check Value
        /// <summary>
        /// A missing key yields false even for an empty expected value, unlike GetString. Example:
        /// with no "name" stored, Check("name", "") is false while GetString("name") returns "".
        /// </summary>
        public bool Check(string key, string value)
        {
            string val;
            if (stringVars != null
                && stringVars.TryGetValue(key, out val))
            {
                return val == value;
            }
            return false;
        }

        /// <summary>
        /// A missing key yields false even when false is expected, so Check(key, false) also tests
        /// that the key exists.
        /// </summary>
        public bool Check(string key, bool value)
        {
            bool val;
            if (boolVars != null
                && boolVars.TryGetValue(key, out val))
            {
                return val == value;
            }
            return false;
        }

        /// <summary>
        /// A missing key yields false even when 0 is expected.
        /// </summary>
        public bool Check(string key, int value)
        {
            int val;
            if (intVars != null
                && intVars.TryGetValue(key, out val))
            {
                return val == value;
            }
            return false;
        }

        /// <summary>
        /// Uses exact float equality, so 0.1f + 0.2f is not guaranteed to match 0.3f.
        /// </summary>
        public bool Check(string key, float value)
        {
            float val;
            if (floatVars != null
                && floatVars.TryGetValue(key, out val))
            {
                return val == value;
            }
            return false;
        }

        /// <summary>
        /// Unity's Vector3 equality operator is approximate, so vectors differing by a tiny amount
        /// still match.
        /// </summary>
        public bool Check(string key, Vector3 value)
        {
            Vector3 val;
            if (vector3Vars != null
                && vector3Vars.TryGetValue(key, out val))
            {
                return val == value;
            }
            return false;
        }
        #endregion

        #region Key Exists
        /// <summary>
        /// Picks the dictionary by variable type; AxisVector3 shares the Vector3 dictionary because
        /// axis values live inside a stored Vector3. Any other type returns false.
        /// </summary>
        public bool KeyExists(string key, VariableType type)
        {
            if (type == VariableType.String)
            {
                return stringVars != null && stringVars.ContainsKey(key);
            }
            else if (VariableType.Bool == type)
            {
                return boolVars != null && boolVars.ContainsKey(key);
            }
            else if (VariableType.Int == type)
            {
                return intVars != null && intVars.ContainsKey(key);
            }
            else if (VariableType.Float == type)
            {
                return floatVars != null && floatVars.ContainsKey(key);
            }
            else if (VariableType.Vector3 == type || VariableType.AxisVector3 == type)
            {
                return vector3Vars != null && vector3Vars.ContainsKey(key);
            }
            return false;
        }

        /// <summary>
        /// Shortcut for the string branch of KeyExists; these per-type methods read their
        /// dictionary directly.
        /// </summary>
        public bool KeyExistsString(string key)
        {
            return stringVars != null && stringVars.ContainsKey(key);
        }

        public bool KeyExistsBool(string key)
        {
            return boolVars != null && boolVars.ContainsKey(key);
        }

        public bool KeyExistsInt(string key)
        {
            return intVars != null && intVars.ContainsKey(key);
        }

        public bool KeyExistsFloat(string key)
        {
            return floatVars != null && floatVars.ContainsKey(key);
        }

        public bool KeyExistsVector3(string key)
        {
            return vector3Vars != null && vector3Vars.ContainsKey(key);
        }

        #endregion

        #region Value Changers

        /// <summary>
        /// Reads the current value (empty string if missing), lets the operator rewrite it in place
        /// with both operands, and stores it through Set, so a missing key is created and both
        /// change events fire.
        /// </summary>
        public void ChangeString(string key, string value, StringOperator op, string value2)
        {
            string s = GetString(key);
            op.Use(ref s, value, value2);
            Set(key, s);
        }

        /// <summary>
        /// A missing key is compared as an empty string, because GetString supplies the default.
        /// </summary>
        public bool CheckString(string key, string value, StringValueCheck type)
        {
            return ValueHelper.CheckValue(GetString(key), value, type);
        }


        /// <summary>
        /// A missing key starts at 0 before the operator is applied; the result is stored through
        /// Set and fires IntChanged and Changed.
        /// </summary>
        public void ChangeInt(string key, int value, FloatOperator op)
        {
            int i = GetInt(key);
            op.Use(ref i, value);
            Set(key, i);
        }

        /// <summary>
        /// value and value2 go unchanged to ValueHelper.CheckValue along with the check type; a
        /// missing key is checked as 0.
        /// </summary>
        public bool CheckInt(string key, int value, int value2, ValueCheckType type)
        {
            return ValueHelper.CheckValue(GetInt(key), value, value2, type);
        }

        
        /// <summary>
        /// Float counterpart of ChangeInt; a missing key starts at 0f.
        /// </summary>
        public void ChangeFloat(string key, float value, FloatOperator op)
        {
            float f = GetFloat(key);
            op.Use(ref f, value);
            Set(key, f);
        }

        /// <summary>
        /// A missing key is checked as 0f.
        /// </summary>
        public bool CheckFloat(string key, float value, float value2, ValueCheckType type)
        {
            return ValueHelper.CheckValue(GetFloat(key), value, value2, type);
        }
        #endregion

        #region Timer
        /// <summary>
        /// Restarts a timer under the key: a running one is stopped and a paused one discarded
        /// before a fresh Timer is created with this handler as owner.
        /// </summary>
        public void StartTimer(TimerType type, string key, TimerEndType endType, float endTime)
        {
            // Clearing both entries first keeps the timers.Add below from throwing for a duplicate
            // key and keeps the key out of both dictionaries.
            StopTimer(key);

            if (pausedTimers != null && pausedTimers.ContainsKey(key))
            {
                pausedTimers.Remove(key);
            }

            if (timers == null)
            {
                timers = new Dictionary<string, Timer>();
            }

            timers.Add(key, new Timer(this, type, key, endType, endTime));
        }

        /// <summary>
        /// A missing key is a no-op; a paused timer with this key is not touched here and
        /// IsTimerPaused stays true.
        /// </summary>
        public void StopTimer(string key)
        {
            Timer t;
            if (timers != null && timers.TryGetValue(key, out t))
            {
                t.Unregister();
                timers.Remove(key);
            }
        }

        /// <summary>
        /// pause true moves a running timer to the paused set after unregistering it; pause false
        /// moves a paused one back and registers it. Pausing a key that is not running, or resuming
        /// one that is not paused, does nothing.
        /// </summary>
        public void PauseTimer(string key, bool pause)
        {
            Timer t;
            if (pause && timers != null && timers.TryGetValue(key, out t))
            {
                t.Unregister();
                timers.Remove(key);

                if (pausedTimers == null)
                {
                    pausedTimers = new Dictionary<string, Timer>();
                }

                pausedTimers.Add(key, t);
            }
            else if (!pause && pausedTimers != null && pausedTimers.TryGetValue(key, out t))
            {
                pausedTimers.Remove(key);
                if (timers == null)
                {
                    timers = new Dictionary<string, Timer>();
                }
                timers.Add(key, t);
                // Registers after the timer is back in timers, so a running timer is always found
                // in that dictionary.
                t.Register();
            }
        }

        /// <summary>
        /// Stops and removes only the running timers; paused timers are kept and can still be
        /// resumed, unlike Clear.
        /// </summary>
        public void StopAllTimers()
        {
            if (timers != null)
            {
                foreach (KeyValuePair<string, Timer> pair in timers)
                {
                    pair.Value.Unregister();
                }
                timers.Clear();
            }
        }

        /// <summary>
        /// True only for running timers; a paused timer reports false here and true from
        /// IsTimerPaused.
        /// </summary>
        public bool IsTimerRunning(string key)
        {
            return timers != null && timers.ContainsKey(key);
        }

        public bool IsTimerPaused(string key)
        {
            return pausedTimers != null && pausedTimers.ContainsKey(key);
        }
        #endregion

        #region Specialized Float
        /// <summary>
        /// Adds delta to a float, starting from 0 when the key is missing. Example: t = 1.5 and
        /// delta 0.25 give 1.75; a missing t becomes 0.25. Unlike Set there is no empty-key guard,
        /// so an empty key is stored. Both FloatChanged and Changed fire.
        /// </summary>
        public void TickFloat(string key, float delta)
        {
            if (floatVars == null)
            {
                floatVars = new Dictionary<string, float>();
            }

            if (floatVars.ContainsKey(key))
            {
                floatVars[key] += delta;
            }
            else
            {
                floatVars.Add(key, delta);
            }
            FireFloatChanged(key);
            FireChanged();
        }
        #endregion

        #region Specialized Vector3
        /// <summary>
        /// Applies the operator to the current value (zero vector if missing), optionally
        /// normalizes, and stores the result through Set.
        /// </summary>
        public void ChangeVector3(string key, Vector3 value, Vector3Operator op, bool normalize)
        {
            Vector3 s = GetVector3(key);
            op.Use(ref s, value);
            if (normalize)
            {
                // Normalizes in place to length 1; Unity sets a vector too small to normalize to
                // zero.
                s.Normalize();
            }
            Set(key, s);
        }

        /// <summary>
        /// Checks the distance between the stored vector and value against the two distances.
        /// Example: stored (3, 4, 0) and value zero give a distance of 5; a missing key is read as
        /// zero, so the distance is the length of value.
        /// </summary>
        public bool CheckVector3(string key, Vector3 value, float distance, float distance2, ValueCheckType type)
        {
            return ValueHelper.CheckValue(Vector3.Distance(GetVector3(key), value), distance, distance2, type);
        }

        /// <summary>
        /// Changes one component of a stored vector and leaves the other two as they were. An
        /// unmatched axis still calls Set with the unchanged vector, so a missing key is created as
        /// zero and the events fire.
        /// </summary>
        public void ChangeAxisVector3(AxisType axis, string key, float value, FloatOperator op)
        {
            Vector3 s = GetVector3(key);
            // s is a local copy of the struct; the operator edits the copy through ref, and the
            // final Set writes it back to the dictionary.
            if (axis == AxisType.X)
            {
                op.Use(ref s.x, value);
            }
            else if (AxisType.Y == axis)
            {
                op.Use(ref s.y, value);
            }
            else if (AxisType.Z == axis)
            {
                op.Use(ref s.z, value);
            }
            Set(key, s);
        }

        /// <summary>
        /// Tests a single component against the check; an unmatched axis returns false, and a
        /// missing key gives a component of 0.
        /// </summary>
        public bool CheckAxisVector3(AxisType axis, string key, float value, float value2, ValueCheckType type)
        {
            if (axis == AxisType.X)
            {
                return ValueHelper.CheckValue(GetVector3(key).x, value, value2, type);
            }
            else if (AxisType.Y == axis)
            {
                return ValueHelper.CheckValue(GetVector3(key).y, value, value2, type);
            }
            else if (AxisType.Z == axis)
            {
                return ValueHelper.CheckValue(GetVector3(key).z, value, value2, type);
            }
            return false;
        }
        #endregion

        #region Get Keys
        /// <summary>
        /// Returns a new list copied from the keys, so callers may change the handler while looping
        /// over it; with no dictionary the list is empty, never null.
        /// </summary>
        public List<string> GetStringKeys()
        {
            return (stringVars != null) ? new List<string>(stringVars.Keys) : new List<string>();
        }

        public List<string> GetBoolKeys()
        {
            return (boolVars != null) ? new List<string>(boolVars.Keys) : new List<string>();
        }

        public List<string> GetIntKeys()
        {
            return (intVars != null) ? new List<string>(intVars.Keys) : new List<string>();
        }

        public List<string> GetFloatKeys()
        {
            return (floatVars != null) ? new List<string>(floatVars.Keys) : new List<string>();
        }

        public List<string> GetVector3Keys()
        {
            return (vector3Vars != null) ? new List<string>(vector3Vars.Keys) : new List<string>();
        }
        #endregion

        #endregion

        #region Save & Load

        /// <summary>
        /// Converts each entry into a DataObject with a "key" and a "value" field; the array is
        /// sized to Count and filled in the dictionary's enumeration order.
        /// </summary>
        private static DataObject[] ToDataObject<T>(Dictionary<string, T> vars)
        {
            DataObject[] result = new DataObject[vars.Count];
            int index = 0;
            foreach (KeyValuePair<string, T> pair in vars)
            {
                result[index] = new DataObject();
                result[index].Set("key", pair.Key);
                result[index].Set<T>("value", pair.Value);
                ++index;
            }
            return result;
        }

        /// <summary>
        /// Like ToDataObject but keeps only keys that the save settings allow; the result can be an
        /// empty array.
        /// </summary>
        private static DataObject[] ToDataObjectCheckKey<T>(Dictionary<string, T> vars)
        {
            List<DataObject> result = new List<DataObject>();
            foreach (KeyValuePair<string, T> pair in vars)
            {
                if (Maki.SaveGameSettings.CanSaveVariable(pair.Key))
                {
                    DataObject obj = new DataObject();
                    obj.Set("key", pair.Key);
                    obj.Set<T>("value", pair.Value);
                    result.Add(obj);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Snapshots everything, ignoring save settings: each non-empty typed dictionary, running
        /// and paused timers through each Timer's SaveGame, and the list handler when it exists.
        /// Empty dictionaries are left out, and LoadGame treats a missing entry like an empty one.
        /// </summary>
        public virtual DataObject GetCopyData()
        {
            DataObject data = new DataObject();
            if (stringVars != null && stringVars.Count > 0)
            {
                data.Set("stringVars", ToDataObject(stringVars));
            }

            if (boolVars != null && boolVars.Count > 0)
            {
                data.Set("boolVars", ToDataObject(boolVars));
            }

            if (intVars != null && intVars.Count > 0)
            {
                data.Set("intVars", ToDataObject(intVars));
            }

            if (floatVars != null && floatVars.Count > 0)
            {
                data.Set("floatVars", ToDataObject(floatVars));
            }
            
            if (vector3Vars != null && vector3Vars.Count > 0)
            {
                // Vector3 entries are written with the non-generic Set instead of ToDataObject<T>,
                // but produce the same key/value layout.
                DataObject[] vector3VarsData = new DataObject[vector3Vars.Count];
                int index = 0;
                foreach (KeyValuePair<string, Vector3> pair in vector3Vars)
                {
                    vector3VarsData[index] = new DataObject();
                    vector3VarsData[index].Set("key", pair.Key);
                    vector3VarsData[index].Set("value", pair.Value);
                    ++index;
                }
                data.Set("vector3Vars", vector3VarsData);
            }

            // Each timer is stored as a nested DataObject under "value", which LoadGame reads with
            // GetFile and passes to the Timer constructor.
            if (timers != null && timers.Count > 0)
            {
                DataObject[] vector3VarsData = new DataObject[timers.Count];
                int index = 0;
                foreach (KeyValuePair<string, Timer> pair in timers)
                {
                    vector3VarsData[index] = new DataObject();
                    vector3VarsData[index].Set("key", pair.Key);
                    vector3VarsData[index].Set("value", pair.Value.SaveGame());
                    ++index;
                }
                data.Set("timers", vector3VarsData);
            }

            if (pausedTimers != null && pausedTimers.Count > 0)
            {
                DataObject[] vector3VarsData = new DataObject[pausedTimers.Count];
                int index = 0;
                foreach (KeyValuePair<string, Timer> pair in pausedTimers)
                {
                    vector3VarsData[index] = new DataObject();
                    vector3VarsData[index].Set("key", pair.Key);
                    vector3VarsData[index].Set("value", pair.Value.SaveGame());
                    ++index;
                }
                data.Set("pausedTimers", vector3VarsData);
            }
            if (listVars != null)
            {
                data.Set("listVars", listVars.GetCopyData());
            }
            return data;
        }

        /// <summary>
        /// Writes what the save settings allow. With selector None no variables or timers are
        /// written; with All and an empty variable list everything is written, the same as
        /// GetCopyData; otherwise each key is filtered through CanSaveVariable. List variables are
        /// saved in every case, using the list handler's own SaveGame.
        /// </summary>
        public virtual DataObject SaveGame()
        {
            DataObject data = new DataObject();

            if (Maki.SaveGameSettings.variableSelector != Selector.None)
            {
                // An empty variable list under All means no filtering, so the unfiltered
                // converters are used.
                if (Selector.All == Maki.SaveGameSettings.variableSelector
                        && Maki.SaveGameSettings.variableList.Length == 0)
                {
                    if (stringVars != null && stringVars.Count > 0)
                    {
                        data.Set("stringVars", ToDataObject(stringVars));
                    }

                    if (boolVars != null && boolVars.Count > 0)
                    {
                        data.Set("boolVars", ToDataObject(boolVars));
                    }

                    if (intVars != null && intVars.Count > 0)
                    {
                        data.Set("intVars", ToDataObject(intVars));
                    }

                    if (floatVars != null && floatVars.Count > 0)
                    {
                        data.Set("floatVars", ToDataObject(floatVars));
                    }

                    if (vector3Vars != null && vector3Vars.Count > 0)
                    {
                        DataObject[] vector3VarsData = new DataObject[vector3Vars.Count];
                        int index = 0;
                        foreach (KeyValuePair<string, Vector3> pair in vector3Vars)
                        {
                            vector3VarsData[index] = new DataObject();
                            vector3VarsData[index].Set("key", pair.Key);
                            vector3VarsData[index].Set("value", pair.Value);
                            ++index;
                        }
                        data.Set("vector3Vars", vector3VarsData);
                    }

                    if (timers != null && timers.Count > 0)
                    {
                        DataObject[] vector3VarsData = new DataObject[timers.Count];
                        int index = 0;
                        foreach (KeyValuePair<string, Timer> pair in timers)
                        {
                            vector3VarsData[index] = new DataObject();
                            vector3VarsData[index].Set("key", pair.Key);
                            vector3VarsData[index].Set("value", pair.Value.SaveGame());
                            ++index;
                        }
                        data.Set("timers", vector3VarsData);
                    }

                    if (pausedTimers != null && pausedTimers.Count > 0)
                    {
                        DataObject[] vector3VarsData = new DataObject[pausedTimers.Count];
                        int index = 0;
                        foreach (KeyValuePair<string, Timer> pair in pausedTimers)
                        {
                            vector3VarsData[index] = new DataObject();
                            vector3VarsData[index].Set("key", pair.Key);
                            vector3VarsData[index].Set("value", pair.Value.SaveGame());
                            ++index;
                        }
                        data.Set("pausedTimers", vector3VarsData);
                    }
                }
                else
                {
                    // Filtered path: keys rejected by CanSaveVariable are dropped; typed entries
                    // are written even when filtering leaves them empty.
                    if (stringVars != null && stringVars.Count > 0)
                    {
                        data.Set("stringVars", ToDataObjectCheckKey(stringVars));
                    }

                    if (boolVars != null && boolVars.Count > 0)
                    {
                        data.Set("boolVars", ToDataObjectCheckKey(boolVars));
                    }

                    if (intVars != null && intVars.Count > 0)
                    {
                        data.Set("intVars", ToDataObjectCheckKey(intVars));
                    }

                    if (floatVars != null && floatVars.Count > 0)
                    {
                        data.Set("floatVars", ToDataObjectCheckKey(floatVars));
                    }

                    if (vector3Vars != null && vector3Vars.Count > 0)
                    {
                        // Filters Vector3 entries inline with the same CanSaveVariable test used
                        // for the other types.
                        List<DataObject> vector3VarsData = new List<DataObject>();
                        foreach (KeyValuePair<string, Vector3> pair in vector3Vars)
                        {
                            if (Maki.SaveGameSettings.CanSaveVariable(pair.Key))
                            {
                                DataObject obj = new DataObject();
                                obj.Set("key", pair.Key);
                                obj.Set("value", pair.Value);
                                vector3VarsData.Add(obj);
                            }
                        }
                        data.Set<List<DataObject>>("vector3Vars", vector3VarsData);
                    }

                    if (timers != null && timers.Count > 0)
                    {
                        List<DataObject> vector3VarsData = new List<DataObject>();
                        foreach (KeyValuePair<string, Timer> pair in timers)
                        {
                            if (Maki.SaveGameSettings.CanSaveVariable(pair.Key))
                            {
                                DataObject obj = new DataObject();
                                obj.Set("key", pair.Key);
                                obj.Set("value", pair.Value.SaveGame());
                                vector3VarsData.Add(obj);
                            }
                        }
                        // Timer entries are written only when at least one timer passed the
                        // filter, unlike the typed entries above.
                        if (vector3VarsData.Count > 0)
                        {
                            data.Set("timers", vector3VarsData.ToArray());
                        }
                    }

                    if (pausedTimers != null && pausedTimers.Count > 0)
                    {
                        List<DataObject> vector3VarsData = new List<DataObject>();
                        foreach (KeyValuePair<string, Timer> pair in pausedTimers)
                        {
                            if (Maki.SaveGameSettings.CanSaveVariable(pair.Key))
                            {
                                DataObject obj = new DataObject();
                                obj.Set("key", pair.Key);
                                obj.Set("value", pair.Value.SaveGame());
                                vector3VarsData.Add(obj);
                            }
                        }
                        if (vector3VarsData.Count > 0)
                        {
                            data.Set("pausedTimers", vector3VarsData.ToArray());
                        }
                    }
                }
            }

            // Outside the selector check, so lists are saved even when the selector is None.
            if (listVars != null)
            {
                data.Set("listVars", listVars.SaveGame());
            }
            return data;
        }

        /// <summary>
        /// Reads each key/value pair back into the dictionary. Add throws ArgumentException when
        /// the data holds the same key twice; LoadGame clears the dictionaries first, so keys from
        /// earlier state cannot clash.
        /// </summary>
        private static void FromDataObject<T>(Dictionary<string, T> vars, DataObject[] data)
        {
            for (int i = 0; i < data.Length; ++i)
            {
                string key = "";
                T value = default(T);
                    
                data[i].Get("key", ref key);
                data[i].Get<T>("value", ref value);
                vars.Add(key, value);
            }
        }

        /// <summary>
        /// Replaces the whole state: Clear runs first, so nothing from before survives and no
        /// change events are raised. With null data the handler is just cleared; with selector None
        /// nothing is read back, including lists.
        /// </summary>
        public virtual void LoadGame(DataObject data)
        {
            Clear();
            if (data != null)
            {
                if (Maki.SaveGameSettings.variableSelector != Selector.None)
                {
                    // GetFileArray result is checked for null and length, so a missing or empty
                    // entry leaves the dictionary untouched.
                    DataObject[] vars = data.GetFileArray("stringVars");
                    if (vars != null && vars.Length > 0)
                    {
                        if (stringVars == null)
                        {
                            stringVars = new Dictionary<string, string>();
                        }
                        FromDataObject(stringVars, vars);
                    }

                    vars = data.GetFileArray("boolVars");
                    if (vars != null && vars.Length > 0)
                    {
                        if (boolVars == null)
                        {
                            boolVars = new Dictionary<string, bool>();
                        }
                        FromDataObject(boolVars, vars);
                    }

                    vars = data.GetFileArray("intVars");
                    if (vars != null && vars.Length > 0)
                    {
                        if (intVars == null)
                        {
                            intVars = new Dictionary<string, int>();
                        }
                        FromDataObject(intVars, vars);
                    }

                    vars = data.GetFileArray("floatVars");
                    if (vars != null && vars.Length > 0)
                    {
                        if (floatVars == null)
                        {
                            floatVars = new Dictionary<string, float>();
                        }
                        FromDataObject(floatVars, vars);
                    }

                    // Vector3 entries are read inline with the same key/value layout that SaveGame
                    // writes.
                    vars = data.GetFileArray("vector3Vars");
                    if (vars != null && vars.Length > 0)
                    {
                        if (vector3Vars == null)
                        {
                            vector3Vars = new Dictionary<string, Vector3>();
                        }
                        for (int i = 0; i < vars.Length; ++i)
                        {
                            string key = "";
                            Vector3 value = Vector3.zero;
                            vars[i].Get("key", ref key);
                            vars[i].Get("value", ref value);
                            vector3Vars.Add(key, value);
                        }
                    }

                    vars = data.GetFileArray("timers");
                    if (vars != null && vars.Length > 0)
                    {
                        if (timers == null)
                        {
                            timers = new Dictionary<string, Timer>();
                        }
                        for (int i = 0; i < vars.Length; ++i)
                        {
                            // An entry without a nested "value" object is skipped; otherwise a
                            // Timer is rebuilt from it with this handler as owner.
                            DataObject d = vars[i].GetFile("value");
                            if (d != null)
                            {
                                Timer t = new Timer(d, this);
                                string key = "";
                                vars[i].Get("key", ref key);
                                timers.Add(key, t);
                                // Running timers are registered as soon as they are restored,
                                // matching StartTimer and PauseTimer.
                                t.Register();
                            }
                        }
                    }

                    vars = data.GetFileArray("pausedTimers");
                    if (vars != null && vars.Length > 0)
                    {
                        if (pausedTimers == null)
                        {
                            pausedTimers = new Dictionary<string, Timer>();
                        }
                        for (int i = 0; i < vars.Length; ++i)
                        {
                            DataObject d = vars[i].GetFile("value");
                            if (d != null)
                            {
                                // Paused timers are rebuilt but not registered; PauseTimer(key,
                                // false) registers them later.
                                Timer t = new Timer(d, this);
                                string key = "";
                                vars[i].Get("key", ref key);
                                pausedTimers.Add(key, t);
                            }
                        }
                    }

                    DataObject varList = data.GetFile("listVars");
                    if (varList != null)
                    {
                        // A new list handler replaces the existing one instead of loading into it,
                        // so any list data kept after Clear is discarded.
                        listVars = new VariableListHandler(this);
                        listVars.LoadGame(varList);
                    }
                }
            }
        }
        #endregion
    }
}
