/*
 * Keeps named lists of string, bool, int, float and Vector3 values, with one dictionary per value
 * type that maps a key to its list. Reads pick one element by index, last, random, lowest or
 * highest, or return a copy of the whole list. Writes set, pad, insert, change through an
 * operator, sort or remove elements, and many of them report to the owning VariableHandler through
 * its Fire methods. Each dictionary starts null and is created on its first write, so every read
 * checks for null first. GetCopyData and SaveGame turn each dictionary into key/value DataObjects,
 * and LoadGame clears the handler and rebuilds it from them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// The save and load methods work on the same five dictionaries that the list operations edit,
    /// so a key written by Set is saved in its type's section and restored there by LoadGame.
    /// </summary>
    public class VariableListHandler : ISaveData
    {
        /// <summary>
        /// Receives every change notification: the typed list events, FireListRemoved and the
        /// general FireChanged. The handler only calls these methods and never reads state back,
        /// but it needs this reference to be set before any write or Transfer runs.
        /// </summary>
        private VariableHandler parent;
        /// <summary>
        /// Maps a key to its string list. Like the four fields below it, this stays null until a
        /// write, Transfer or LoadGame creates it. Clear empties it but never sets it back to null,
        /// so code must treat null and empty the same way.
        /// </summary>
        private Dictionary<string, List<string>> stringVars;
        private Dictionary<string, List<bool>> boolVars;
        private Dictionary<string, List<int>> intVars;
        private Dictionary<string, List<float>> floatVars;
        /// <summary>
        /// Vector3 lists also back the AxisVector3 variable type: KeyExists sends that type here,
        /// and the axis methods read and write single components of these vectors.
        /// </summary>
        private Dictionary<string, List<Vector3>> vector3Vars;

        // Init.
        public VariableListHandler(VariableHandler parent)
        {
            // The parent is stored before Clear runs; Clear itself raises no events, so nothing is
            // reported during construction.
            this.parent = parent;
            // All five dictionaries are still null at this point, so this call leaves them null.
            // Each one is built lazily by the first write for its type.
            this.Clear();
        }

        // Clear.
        public void Clear()
        {
            // Variables.
            if (this.stringVars != null)
                this.stringVars.Clear();

            // Each dictionary is emptied only if it exists. Keys and lists are dropped, the
            // dictionary objects stay, and the parent is not told about the change.
            if (this.boolVars != null)
                this.boolVars.Clear();

            if (this.intVars != null)
                this.intVars.Clear();

            if (this.floatVars != null)
                this.floatVars.Clear();

            if (this.vector3Vars != null)
                this.vector3Vars.Clear();
        }

        // Transfer.
        public void Transfer(VariableListHandler origin)
        {
            // Transfer variables
            if (origin.stringVars != null && origin.stringVars.Count > 0)
            {
                // Merges origin into this handler type by type. Keys present in both are
                // overwritten, keys only in origin are added, and keys only in this handler stay.
                // A type whose origin dictionary is null or empty is skipped, so its dictionary
                // here is neither created nor touched.
                if (stringVars == null)
                    this.stringVars = new Dictionary<string, List<string>>();

                // First add.
                foreach (KeyValuePair<string, List<string>> data in origin.stringVars)
                {
                    // The stored list is always a new List built from the origin's list, so later
                    // edits on either handler do not reach the other. The event that follows is
                    // passed the origin's list object, not this copy. Transfer raises only these
                    // per-key events and never FireChanged.
                    if (this.stringVars.ContainsKey(data.Key))
                        this.stringVars[data.Key] = new List<string>(data.Value);
                    else
                        this.stringVars.Add(data.Key, new List<string>(data.Value));

                    // Fire.
                    this.parent.FireStringListChanged(data.Key, data.Value);
                }
            }

            // The bool, int, float and Vector3 blocks repeat the string block step for step, each
            // with its own dictionary and its own Fire method.
            if (origin.boolVars != null && origin.boolVars.Count > 0)
            {
                if (boolVars == null)
                    this.boolVars = new Dictionary<string, List<bool>>();

                // First add.
                foreach (KeyValuePair<string, List<bool>> data in origin.boolVars)
                {
                    if (this.boolVars.ContainsKey(data.Key))
                        this.boolVars[data.Key] = new List<bool>(data.Value);
                    else
                        this.boolVars.Add(data.Key, new List<bool>(data.Value));

                    // Fire.
                    this.parent.FireBoolListChanged(data.Key, data.Value);
                }
            }

            if (origin.intVars != null && origin.intVars.Count > 0)
            {
                if (intVars == null)
                    this.intVars = new Dictionary<string, List<int>>();

                // First add.
                foreach (KeyValuePair<string, List<int>> data in origin.intVars)
                {
                    if (this.intVars.ContainsKey(data.Key))
                        this.intVars[data.Key] = new List<int>(data.Value);
                    else
                        this.intVars.Add(data.Key, new List<int>(data.Value));

                    // Fire.
                    this.parent.FireIntListChanged(data.Key, data.Value);
                }
            }

            if (origin.floatVars != null && origin.floatVars.Count > 0)
            {
                if (floatVars == null)
                    this.floatVars = new Dictionary<string, List<float>>();

                // First add.
                foreach (KeyValuePair<string, List<float>> data in origin.floatVars)
                {
                    if (this.floatVars.ContainsKey(data.Key))
                        this.floatVars[data.Key] = new List<float>(data.Value);
                    else
                        this.floatVars.Add(data.Key, new List<float>(data.Value));

                    // Fire.
                    this.parent.FireFloatListChanged(data.Key, data.Value);
                }
            }

            // Vector3 is a struct, so the copied list holds its own vector values and changing a
            // vector here cannot alter the origin's list.
            if (origin.vector3Vars != null && origin.vector3Vars.Count > 0)
            {
                if (vector3Vars == null)
                    this.vector3Vars = new Dictionary<string, List<Vector3>>();

                // First add.
                foreach (KeyValuePair<string, List<Vector3>> data in origin.vector3Vars)
                {
                    if (this.vector3Vars.ContainsKey(data.Key))
                        this.vector3Vars[data.Key] = new List<Vector3>(data.Value);
                    else
                        this.vector3Vars.Add(data.Key, new List<Vector3>(data.Value));

                    // Fire.
                    this.parent.FireVector3ListChanged(data.Key, data.Value);
                }
            }
        }

        // Copy list.
        public void CopyList(string key, VariableRemoveType type, string originKey, VariableListHandler origin)
        {
            // All.
            if (type == VariableRemoveType.All)
            {
                // To each.
                this.SetList(key, origin.GetString(originKey));
                // With All, the same key is written in all five dictionaries from origin's
                // originKey. Each single-argument GetX returns a fresh copy, or an empty list when
                // origin lacks that key. After this branch the key therefore exists in every type
                // here, possibly holding an empty list, and SetList has raised five typed events
                // and five FireChanged calls.
                this.SetList(key, origin.GetBool(originKey));
                this.SetList(key, origin.GetInt(originKey));
                this.SetList(key, origin.GetFloat(originKey));
                this.SetList(key, origin.GetVector3(originKey));
            }
            // String.
            else if (VariableRemoveType.String == type)
            {
                // A single type replaces only that type's list at key. The list is the copy
                // returned by origin, so the two handlers never share it, and the other four
                // dictionaries keep whatever they held under key.
                this.SetList(key, origin.GetString(originKey));
            }
            // Bool.
            else if (VariableRemoveType.Bool == type)
            {
                this.SetList(key, origin.GetBool(originKey));
            }
            // Int.
            else if (VariableRemoveType.Int == type)
            {
                this.SetList(key, origin.GetInt(originKey));
            }
            // Float.
            else if (VariableRemoveType.Float == type)
            {
                this.SetList(key, origin.GetFloat(originKey));
            }
            // Vector3.
            else if (VariableRemoveType.Vector3 == type)
            {
                // A type value outside the five types and All matches no branch, so nothing is
                // copied and no event fires.
                this.SetList(key, origin.GetVector3(originKey));
            }
        }

        // Count.
        public int CountString(string key) { List<string> abc; return (this.stringVars != null && this.stringVars.TryGetValue(key, out abc)) ? abc.Count : 0; }
        /// <summary>
        /// Each Count method returns 0 both when the type's dictionary is null and when the key is
        /// missing, so an empty list and an absent key look the same. The ChangeX methods rely on
        /// this to turn Add into an append index.
        /// </summary>
        public int CountBool(string key) { List<bool> abc; return (this.boolVars != null && this.boolVars.TryGetValue(key, out abc)) ? abc.Count : 0; }
        public int CountInt(string key) { List<int> abc; return (this.intVars != null && this.intVars.TryGetValue(key, out abc)) ? abc.Count : 0; }
        public int CountFloat(string key) { List<float> abc; return (this.floatVars != null && this.floatVars.TryGetValue(key, out abc)) ? abc.Count : 0; }
        public int CountVector3(string key) { List<Vector3> abc; return (this.vector3Vars != null && this.vector3Vars.TryGetValue(key, out abc)) ? abc.Count : 0; }

        // Is empty.
        public bool IsEmpty
        {
            // True only when no type has any key. A key holding an empty list still makes the
            // handler non-empty, because only dictionary key counts are checked, never list
            // lengths.
            get
            {
                return (stringVars == null || stringVars.Count == 0) &&
                    (boolVars == null || boolVars.Count == 0) &&
                    (intVars == null || intVars.Count == 0) &&
                    (floatVars == null || floatVars.Count == 0) &&
                    (vector3Vars == null || vector3Vars.Count == 0);
            }
        }

        // Is equal.
        public bool IsEqual(VariableListHandler handler)
        {
            // Empty.
            if (this.IsEmpty && handler.IsEmpty)
                return true;

            // Count.
            if ((this.stringVars != null ? this.stringVars.Count : 0) == (handler.stringVars != null ? handler.stringVars.Count : 0))
            {
                // String.
                if (this.stringVars != null && handler.stringVars != null)
                {
                    // Equal key counts, plus every key of this handler being found in handler,
                    // mean both hold the same key set, since dictionary keys are unique. Each list
                    // must then match in length and in element order, so ["a","b"] and ["b","a"]
                    // are unequal.
                    foreach (KeyValuePair<string, List<string>> data in this.stringVars)
                    {
                        // No key or no count.
                        if (!(handler.stringVars.ContainsKey(data.Key) && handler.stringVars[data.Key].Count == data.Value.Count))
                            return false;

                        // Per value.
                        for (int a = 0; a < data.Value.Count; a++)
                        {
                            // String != compares contents, not references, so two equal strings
                            // built separately match.
                            if (handler.stringVars[data.Key][a] != data.Value[a])
                                return false;
                        }
                    }
                }
            }
            // Mismatch.
            else
                return false;

            // Count.
            if ((this.boolVars != null ? this.boolVars.Count : 0) == (handler.boolVars != null ? handler.boolVars.Count : 0))
            {
                // Bool.
                if (this.boolVars != null && handler.boolVars != null)
                {
                    // If one side's bool dictionary is null and the other's exists with no keys,
                    // both counts read 0 and the pair passes without reaching this loop. handler
                    // itself must be non-null, since its fields are read directly.
                    foreach (KeyValuePair<string, List<bool>> data in this.boolVars)
                    {
                        // No key or no count.
                        if (!(handler.boolVars.ContainsKey(data.Key) && handler.boolVars[data.Key].Count == data.Value.Count))
                            return false;

                        // Per value.
                        for (int a = 0; a < data.Value.Count; a++)
                        {
                            // The method returns false at the first mismatch, so the types after
                            // the failing one are never examined.
                            if (handler.boolVars[data.Key][a] != data.Value[a])
                                return false;
                        }
                    }
                }
            }
            // Mismatch.
            else
                return false;

            // Count.
            if ((this.intVars != null ? this.intVars.Count : 0) == (handler.intVars != null ? handler.intVars.Count : 0))
            {
                // Int.
                if (this.intVars != null && handler.intVars != null)
                {
                    foreach (KeyValuePair<string, List<int>> data in this.intVars)
                    {
                        // No key or no count.
                        if (!(handler.intVars.ContainsKey(data.Key) && handler.intVars[data.Key].Count == data.Value.Count))
                            return false;

                        // Per value.
                        for (int a = 0; a < data.Value.Count; a++)
                        {
                            // Ints are compared exactly. The first element that differs, at any
                            // position in any key, ends the whole comparison with false.
                            if (handler.intVars[data.Key][a] != data.Value[a])
                                return false;
                        }
                    }
                }
            }
            // Mismatch.
            else
                return false;

            // Count.
            if ((this.floatVars != null ? this.floatVars.Count : 0) == (handler.floatVars != null ? handler.floatVars.Count : 0))
            {
                // Float.
                if (this.floatVars != null && handler.floatVars != null)
                {
                    foreach (KeyValuePair<string, List<float>> data in this.floatVars)
                    {
                        // No key or no count.
                        if (!(handler.floatVars.ContainsKey(data.Key) && handler.floatVars[data.Key].Count == data.Value.Count))
                            return false;

                        // Per value.
                        for (int a = 0; a < data.Value.Count; a++)
                        {
                            // Floats are compared with exact !=, unlike Contains(float), which
                            // uses Mathf.Approximately. Two values that differ only in their last
                            // bit count as unequal here. NaN != NaN is true, so a list holding NaN
                            // never equals even an identical copy.
                            if (handler.floatVars[data.Key][a] != data.Value[a])
                                return false;
                        }
                    }
                }
            }
            // Mismatch.
            else
                return false;

            // Count.
            if ((this.vector3Vars != null ? this.vector3Vars.Count : 0) == (handler.vector3Vars != null ? handler.vector3Vars.Count : 0))
            {
                // Vector3.
                if (this.vector3Vars != null && handler.vector3Vars != null)
                {
                    foreach (KeyValuePair<string, List<Vector3>> data in this.vector3Vars)
                    {
                        // No key or no count.
                        if (!(handler.vector3Vars.ContainsKey(data.Key) && handler.vector3Vars[data.Key].Count == data.Value.Count))
                            return false;

                        // Per value.
                        for (int a = 0; a < data.Value.Count; a++)
                        {
                            // Uses Unity's Vector3 != operator, which tolerates tiny differences,
                            // so this comparison is looser than the exact float check above.
                            if (handler.vector3Vars[data.Key][a] != data.Value[a])
                                return false;
                        }
                    }
                }
            }
            // Mismatch.
            else
                return false;

            // Done.
            return true;
        }

        // Remove.
        public void Remove(string key, VariableListChangeType changeType, int index, VariableRemoveType type)
        {
            // All.
            if (type == VariableRemoveType.All)
            {
                // String.
                this.RemoveString(key, changeType, index);

                // Bool.
                this.RemoveBool(key, changeType, index);

                // Int.
                this.RemoveInt(key, changeType, index);

                // Float.
                this.RemoveFloat(key, changeType, index);

                // Vector3.
                this.RemoveVector3(key, changeType, index);
            }
            // By type.
            else
            {
                // String.
                if (VariableRemoveType.String == type)
                    this.RemoveString(key, changeType, index);
                // Bool.
                else if (VariableRemoveType.Bool == type)
                    this.RemoveBool(key, changeType, index);
                // Int.
                else if (VariableRemoveType.Int == type)
                    this.RemoveInt(key, changeType, index);
                // Float.
                else if (VariableRemoveType.Float == type)
                    this.RemoveFloat(key, changeType, index);
                // Vector3.
                else if (VariableRemoveType.Vector3 == type)
                    this.RemoveVector3(key, changeType, index);
            }

            // Fire.
            this.parent.FireListRemoved(key, changeType, index, type);
            // FireListRemoved and FireChanged run even when nothing was removed, for example when
            // the key is missing or the index is out of range. Listeners cannot take these events
            // as proof of a removal.
            this.parent.FireChanged();
        }

        /// <summary>
        /// Remove without firering changed trigger.
        /// </summary>
        public void RemoveWithoutNotify(string key, VariableListChangeType changeType, int index, VariableRemoveType type)
        {
            // All.
            if (type == VariableRemoveType.All)
            {
                // String.
                this.RemoveString(key, changeType, index);

                // Bool.
                this.RemoveBool(key, changeType, index);

                // Int.
                this.RemoveInt(key, changeType, index);

                // Float.
                this.RemoveFloat(key, changeType, index);

                // Vector3.
                this.RemoveVector3(key, changeType, index);
            }
            // By type.
            else
            {
                // String.
                if (VariableRemoveType.String == type)
                    this.RemoveString(key, changeType, index);
                // Bool.
                else if (VariableRemoveType.Bool == type)
                    this.RemoveBool(key, changeType, index);
                // Int.
                else if (VariableRemoveType.Int == type)
                    this.RemoveInt(key, changeType, index);
                // Float.
                else if (VariableRemoveType.Float == type)
                    this.RemoveFloat(key, changeType, index);
                // Vector3.
                else if (VariableRemoveType.Vector3 == type)
                    this.RemoveVector3(key, changeType, index);
            }

            // Fire.
            this.parent.FireChanged();
        }

        // Remove.
        private void Remove<T>(string key, Dictionary<string, List<T>> data, VariableListChangeType changeType, int index)
        {
            // A null dictionary means the type was never written, so the call returns with nothing
            // to remove. With change type Add, the whole key is deleted together with its list;
            // every other change type removes at most one element.
            if (data != null)
            {
                // Remove all.
                if (changeType == VariableListChangeType.Add)
                    data.Remove(key);
                // Remove value.
                else
                {
                    // Only an existing key is edited; a missing key leaves the dictionary as it
                    // is, even for Random or Last.
                    List<T> abc;
                    // For Index and other plain types the caller's index is used as given. With
                    // [5,6,7], index 1 removes 6 and leaves [5,7], while index 3 or -1 fails the
                    // range check and removes nothing.
                    if (data.TryGetValue(key, out abc))
                    {
                        // Random.
                        if (VariableListChangeType.Random == changeType)
                            index = UnityWrapper.Range(0, abc.Count);
                        // Last.
                        else if (VariableListChangeType.Last == changeType)
                        {
                            // Last targets the final element. For an empty list, Count - 1 is -1
                            // and is clamped to 0, but the range check below still rejects 0
                            // because Count is 0, so nothing is removed.
                            index = abc.Count - 1;

                            if (index < 0)
                                index = 0;
                        }

                        // Do.
                        if (index >= 0 && index < abc.Count)
                            abc.RemoveAt(index);
                    }
                }
            }
        }

        // String.
        public void RemoveString(string key, VariableListChangeType changeType, int index)
        {
            // Each typed wrapper passes its own dictionary field by value. Remove<T> never creates
            // a dictionary, so these calls allocate nothing and raise no events themselves.
            this.Remove<string>(key, this.stringVars, changeType, index);
        }

        // Bool.
        public void RemoveBool(string key, VariableListChangeType changeType, int index)
        {
            this.Remove<bool>(key, this.boolVars, changeType, index);
        }

        // Int.
        public void RemoveInt(string key, VariableListChangeType changeType, int index)
        {
            this.Remove<int>(key, this.intVars, changeType, index);
        }

        // Float.
        public void RemoveFloat(string key, VariableListChangeType changeType, int index)
        {
            this.Remove<float>(key, this.floatVars, changeType, index);
        }

        // Vector3.
        public void RemoveVector3(string key, VariableListChangeType changeType, int index)
        {
            this.Remove<Vector3>(key, this.vector3Vars, changeType, index);
        }

        // Get.
        public string GetString(string key, VariableListGetType type, int index, bool remove)
        {
            // Has vars.
            if (this.stringVars != null)
            {
                // The get type can override the index argument: Random, Last, Lowest and Highest
                // compute their own, while Index and any other type keep the caller's index. A
                // single bounds check afterwards covers every case, so an empty list or a bad
                // index returns "" instead of throwing. On an empty list the scans never run, and
                // the caller's index then fails that check.
                List<string> abc;
                // With remove true, the element is read before RemoveAt, so the returned value is
                // the removed element and all later indices shift down by one. No event is raised
                // for this removal.
                if (this.stringVars.TryGetValue(key, out abc))
                {
                    // Random.
                    if (VariableListGetType.Random == type)
                        index = UnityWrapper.Range(0, abc.Count);
                    // Last.
                    else if (VariableListGetType.Last == type)
                        index = abc.Count - 1;
                    // Shortest.
                    else if (VariableListGetType.Lowest == type)
                    {
                        // Lowest means shortest string. The scan starts at int.MaxValue so the
                        // first element always beats it, and the strict < keeps the earliest of
                        // equally short strings: ["abc","x","y"] picks index 1.
                        int low = int.MaxValue;

                        // Check every.
                        for (int a = 0; a < abc.Count; a++)
                        {
                            if (abc[a].Length < low)
                            {
                                index = a;
                                low = abc[a].Length;
                            }
                        }
                    }
                    // Highest.
                    else if (VariableListGetType.Highest == type)
                    {
                        // Highest means longest string. Starting at -1 lets even an empty string
                        // of length 0 win, and ties keep the earliest, so ["ab","cd","e"] picks
                        // index 0.
                        int high = -1;

                        // Check every.
                        for (int a = 0; a < abc.Count; a++)
                        {
                            if (abc[a].Length > high)
                            {
                                index = a;
                                high = abc[a].Length;
                            }
                        }
                    }

                    // In range.
                    if (index >= 0 && index < abc.Count)
                    {
                        // Copy.
                        string value = abc[index];

                        // Remove.
                        if (remove)
                            abc.RemoveAt(index);

                        // Return.
                        return value;
                    }
                }
            }

            // Default.
            return "";
        }

        /// <summary>
        /// Bool lists have no ordering here, so Lowest and Highest are not handled and keep the
        /// caller's index. A missing key or an out-of-range index returns false, which cannot be
        /// told apart from a stored false.
        /// </summary>
        public bool GetBool(string key, VariableListGetType type, int index, bool remove)
        {
            // Has vars.
            if (this.boolVars != null)
            {
                List<bool> abc;
                if (this.boolVars.TryGetValue(key, out abc))
                {
                    // Random.
                    if (VariableListGetType.Random == type)
                        index = UnityWrapper.Range(0, abc.Count);
                    // Last.
                    else if (VariableListGetType.Last == type)
                        index = abc.Count - 1;

                    // In range.
                    if (index >= 0 && index < abc.Count)
                    {
                        // Copy.
                        bool value = abc[index];

                        // Remove.
                        if (remove)
                            abc.RemoveAt(index);

                        // Return.
                        return value;
                    }
                }
            }

            // Default.
            return false;
        }

        /// <summary>
        /// Any miss returns 0, the same as a stored 0, unless CountInt or KeyExistsInt is checked
        /// as well.
        /// </summary>
        public int GetInt(string key, VariableListGetType type, int index, bool remove)
        {
            // Has vars.
            if (this.intVars != null)
            {
                List<int> abc;
                if (this.intVars.TryGetValue(key, out abc))
                {
                    // Random.
                    if (VariableListGetType.Random == type)
                        index = UnityWrapper.Range(0, abc.Count);
                    // Last.
                    else if (VariableListGetType.Last == type)
                        index = abc.Count - 1;
                    // Lowest.
                    else if (VariableListGetType.Lowest == type)
                    {
                        // The first element normally beats int.MaxValue, but strict < has one edge
                        // case: if every element equals int.MaxValue, none is lower and the
                        // caller's index survives. With [MaxValue, MaxValue] and index 5, the
                        // range check fails and 0 is returned.
                        int low = int.MaxValue;

                        // Check every.
                        for (int a = 0; a < abc.Count; a++)
                        {
                            if (abc[a] < low)
                            {
                                index = a;
                                low = abc[a];
                            }
                        }
                    }
                    // Highest.
                    else if (VariableListGetType.Highest == type)
                    {
                        // Highest mirrors Lowest, and ties keep the earliest element, so [3,9,9]
                        // picks index 1.
                        int high = int.MinValue;

                        // Check every.
                        for (int a = 0; a < abc.Count; a++)
                        {
                            if (abc[a] > high)
                            {
                                index = a;
                                high = abc[a];
                            }
                        }
                    }

                    // In range.
                    if (index >= 0 && index < abc.Count)
                    {
                        // Copy.
                        int value = abc[index];

                        // Remove.
                        if (remove)
                            abc.RemoveAt(index);

                        // Return.
                        return value;
                    }
                }
            }

            // Default.
            return 0;
        }

        /// <summary>
        /// Uses the same selection rules as the int version, with float bounds and 0f as the
        /// default on a miss.
        /// </summary>
        public float GetFloat(string key, VariableListGetType type, int index, bool remove)
        {
            // Has vars.
            if (this.floatVars != null)
            {
                List<float> abc;
                if (this.floatVars.TryGetValue(key, out abc))
                {
                    // Random.
                    if (VariableListGetType.Random == type)
                        index = UnityWrapper.Range(0, abc.Count);
                    // Last.
                    else if (VariableListGetType.Last == type)
                        index = abc.Count - 1;
                    // Lowest.
                    else if (VariableListGetType.Lowest == type)
                    {
                        // Starting at positive infinity lets any finite element win. A NaN element
                        // never passes < or >, so it is never chosen. For [2.5, -1, 4], Lowest
                        // picks index 1.
                        float low = float.PositiveInfinity;

                        // Check every.
                        for (int a = 0; a < abc.Count; a++)
                        {
                            if (abc[a] < low)
                            {
                                index = a;
                                low = abc[a];
                            }
                        }
                    }
                    // Highest.
                    else if (VariableListGetType.Highest == type)
                    {
                        // For [2.5, -1, 4], Highest picks index 2. A list holding only NaN values
                        // keeps the caller's index.
                        float high = float.NegativeInfinity;

                        // Check every.
                        for (int a = 0; a < abc.Count; a++)
                        {
                            if (abc[a] > high)
                            {
                                index = a;
                                high = abc[a];
                            }
                        }
                    }

                    // In range.
                    if (index >= 0 && index < abc.Count)
                    {
                        // Copy.
                        float value = abc[index];

                        // Remove.
                        if (remove)
                            abc.RemoveAt(index);

                        // Return.
                        return value;
                    }
                }
            }

            // Default.
            return 0f;
        }

        /// <summary>
        /// Vector3 lists rank their elements by distance from the origin, that is, by vector
        /// length; the direction plays no part.
        /// </summary>
        public Vector3 GetVector3(string key, VariableListGetType type, int index, bool remove)
        {
            // Has vars.
            if (this.vector3Vars != null)
            {
                List<Vector3> abc;
                if (this.vector3Vars.TryGetValue(key, out abc))
                {
                    // Random.
                    if (VariableListGetType.Random == type)
                        index = UnityWrapper.Range(0, abc.Count);
                    // Last.
                    else if (VariableListGetType.Last == type)
                        index = abc.Count - 1;
                    // Lowest.
                    else if (VariableListGetType.Lowest == type)
                    {
                        float low = float.PositiveInfinity;

                        // Check every.
                        for (int a = 0; a < abc.Count; a++)
                        {
                            // The distance from Vector3.zero is the vector's magnitude, so (3,4,0)
                            // scores 5 and (0,0,-6) scores 6. Opposite vectors of equal length
                            // tie, and the earlier one wins.
                            float dist = Vector3.Distance(Vector3.zero, abc[a]);
                            if (dist < low)
                            {
                                index = a;
                                low = dist;
                            }
                        }
                    }
                    // Highest.
                    else if (VariableListGetType.Highest == type)
                    {
                        float high = float.NegativeInfinity;

                        // Check every.
                        for (int a = 0; a < abc.Count; a++)
                        {
                            float dist = Vector3.Distance(Vector3.zero, abc[a]);
                            if (dist > high)
                            {
                                index = a;
                                high = dist;
                            }
                        }
                    }

                    // In range.
                    if (index >= 0 && index < abc.Count)
                    {
                        // Copy.
                        Vector3 value = abc[index];

                        // Remove.
                        if (remove)
                            abc.RemoveAt(index);

                        // Return.
                        return value;
                    }
                }
            }

            // Default.
            return Vector3.zero;
        }

        /// <summary>
        /// Always returns a fresh list: a copy when the key exists, an empty list otherwise.
        /// Callers may change the result without touching stored data, and they never get null.
        /// </summary>
        private List<T> Get<T>(string key, Dictionary<string, List<T>> data)
        {
            List<T> value;

            // Found.
            if (data != null && data.TryGetValue(key, out value))
                return new List<T>(value);
            // None.
            else
                return new List<T>();
        }

        // Get all.
        public List<string> GetString(string key) { return this.Get<string>(key, this.stringVars); }
        /// <summary>
        /// These single-argument overloads are what CopyList feeds to SetList, so copied lists are
        /// never shared between handlers.
        /// </summary>
        public List<bool> GetBool(string key) { return this.Get<bool>(key, this.boolVars); }
        public List<int> GetInt(string key) { return this.Get<int>(key, this.intVars); }
        public List<float> GetFloat(string key) { return this.Get<float>(key, this.floatVars); }
        public List<Vector3> GetVector3(string key) { return this.Get<Vector3>(key, this.vector3Vars); }

        // Get list and create if not found.
        private List<T> GetList<T>(string key, ref Dictionary<string, List<T>> data)
        {
            // Create dictionary.
            if (data == null)
                data = new Dictionary<string, List<T>>();

            // Get list index value.
            List<T> list;
            // Creates the dictionary through the ref parameter, and the key's list on demand, so
            // writers can assume both exist afterwards. The stored list object itself is returned,
            // so edits made through it change stored data directly.
            if (!data.TryGetValue(key, out list))
            {
                // Create new list.
                list = new List<T>();

                // Add to data.
                data.Add(key, list);
            }

            // Return the list.
            return list;
        }

        // Set value.
        public void Set(string key, int index, string value)
        {
            // Set replaces in place when index is inside the list; otherwise it pads up to index.
            // With ["a","b"], setting index 4 to "z" adds "" at 2 and 3, then "z" at 4, giving
            // five elements. A negative index goes to the list indexer, which throws
            // ArgumentOutOfRangeException; the ChangeX callers only pass index >= 0.
            List<string> list = this.GetList<string>(key, ref this.stringVars);

            // Add existing.
            if (index < list.Count)
                list[index] = value;
            // Make it to the index.
            else
            {
                // Add missing.
                for (int a = list.Count; a <= index; a++)
                {
                    // Add it.
                    if (a == index)
                        list.Add(value);
                    // Add empty.
                    else
                        list.Add("");
                }
            }

            // Fire.
            this.parent.FireStringListChanged(key, index);
            // The typed event with the index and then the general FireChanged fire after the list
            // is final, so listeners see the padded result.
            this.parent.FireChanged();
        }

        /// <summary>
        /// Bool lists pad with false, int with 0, float with 0f and Vector3 with Vector3.zero.
        /// These are the same values the GetX methods return on a miss, so a padded slot reads the
        /// same as a missing one.
        /// </summary>
        public void Set(string key, int index, bool value)
        {
            List<bool> list = this.GetList<bool>(key, ref this.boolVars);

            // Add existing.
            if (index < list.Count)
                list[index] = value;
            // Make it to the index.
            else
            {
                // Add missing.
                for (int a = list.Count; a <= index; a++)
                {
                    // Add it.
                    if (a == index)
                        list.Add(value);
                    // Add empty.
                    else
                        list.Add(false);
                }
            }

            // Fire.
            this.parent.FireBoolListChanged(key, index);
            this.parent.FireChanged();
        }

        public void Set(string key, int index, int value)
        {
            List<int> list = this.GetList<int>(key, ref this.intVars);

            // Add existing.
            if (index < list.Count)
                list[index] = value;
            // Make it to the index.
            else
            {
                // Add missing.
                for (int a = list.Count; a <= index; a++)
                {
                    // Add it.
                    if (a == index)
                        list.Add(value);
                    // Add empty.
                    else
                        list.Add(0);
                }
            }

            // Fire.
            this.parent.FireIntListChanged(key, index);
            this.parent.FireChanged();
        }

        public void Set(string key, int index, float value)
        {
            List<float> list = this.GetList<float>(key, ref this.floatVars);

            // Add existing.
            if (index < list.Count)
                list[index] = value;
            // Make it to the index.
            else
            {
                // Add missing.
                for (int a = list.Count; a <= index; a++)
                {
                    // Add it.
                    if (a == index)
                        list.Add(value);
                    // Add empty.
                    else
                        list.Add(0f);
                }
            }

            // Fire.
            this.parent.FireFloatListChanged(key, index);
            this.parent.FireChanged();
        }

        public void Set(string key, int index, Vector3 value)
        {
            List<Vector3> list = this.GetList<Vector3>(key, ref this.vector3Vars);

            // Add existing.
            if (index < list.Count)
                list[index] = value;
            // Make it to the index.
            else
            {
                // Add missing.
                for (int a = list.Count; a <= index; a++)
                {
                    // Add it.
                    if (a == index)
                        list.Add(value);
                    // Add empty.
                    else
                        list.Add(Vector3.zero);
                }
            }

            // Fire.
            this.parent.FireVector3ListChanged(key, index);
            this.parent.FireChanged();
        }

        /// <summary>
        /// Set without firering changed trigger.
        /// </summary>
        public void SetWithoutNotify(string key, int index, string value, bool insert)
        {
            // Unlike Set, the insert flag shifts existing elements instead of replacing one:
            // ["a","b"] with insert at 1 and "x" becomes ["a","x","b"]. At or past the end, both
            // modes pad and append the same way. Only FireChanged is raised, never the typed list
            // event.
            List<string> list = this.GetList<string>(key, ref this.stringVars);

            // Add existing.
            if (index < list.Count)
            {
                // Inster.
                if (insert)
                    list.Insert(index, value);
                // Replace.
                else
                    list[index] = value;
            }
            // Make it to the index.
            else
            {
                // Add missing.
                for (int a = list.Count; a <= index; a++)
                {
                    // Add it.
                    if (a == index)
                        list.Add(value);
                    // Add empty.
                    else
                        list.Add("");
                }
            }

            // Fire.
            this.parent.FireChanged();
        }

        /// <summary>
        /// Set without firering changed trigger.
        /// </summary>
        public void SetWithoutNotify(string key, int index, bool value, bool insert)
        {
            // Follows the same branch rules as the string version: inserting at index 0 into
            // [true] gives [value, true], while a replace at 0 gives [value].
            List<bool> list = this.GetList<bool>(key, ref this.boolVars);

            // Add existing.
            if (index < list.Count)
            {
                // Inster.
                if (insert)
                    list.Insert(index, value);
                // Replace.
                else
                    list[index] = value;
            }
            // Make it to the index.
            else
            {
                // Add missing.
                for (int a = list.Count; a <= index; a++)
                {
                    // Add it.
                    if (a == index)
                        list.Add(value);
                    // Add empty.
                    else
                        list.Add(false);
                }
            }

            // Fire.
            this.parent.FireChanged();
        }

        /// <summary>
        /// Set without firering changed trigger.
        /// </summary>
        public void SetWithoutNotify(string key, int index, int value, bool insert)
        {
            List<int> list = this.GetList<int>(key, ref this.intVars);

            // Add existing.
            if (index < list.Count)
            {
                // Inster.
                if (insert)
                    list.Insert(index, value);
                // Replace.
                else
                    list[index] = value;
            }
            // Make it to the index.
            else
            {
                // Add missing.
                for (int a = list.Count; a <= index; a++)
                {
                    // Add it.
                    if (a == index)
                        list.Add(value);
                    // Add empty.
                    else
                        list.Add(0);
                }
            }

            // Fire.
            this.parent.FireChanged();
        }

        /// <summary>
        /// Set without firering changed trigger.
        /// </summary>
        public void SetWithoutNotify(string key, int index, float value, bool insert)
        {
            List<float> list = this.GetList<float>(key, ref this.floatVars);

            // Add existing.
            if (index < list.Count)
            {
                // Inster.
                if (insert)
                    list.Insert(index, value);
                // Replace.
                else
                    list[index] = value;
            }
            // Make it to the index.
            else
            {
                // Add missing.
                for (int a = list.Count; a <= index; a++)
                {
                    // Add it.
                    if (a == index)
                        list.Add(value);
                    // Add empty.
                    else
                        list.Add(0f);
                }
            }

            // Fire.
            this.parent.FireChanged();
        }

        /// <summary>
        /// Set without firering changed trigger.
        /// </summary>
        public void SetWithoutNotify(string key, int index, Vector3 value, bool insert)
        {
            List<Vector3> list = this.GetList<Vector3>(key, ref this.vector3Vars);

            // Add existing.
            if (index < list.Count)
            {
                // Inster.
                if (insert)
                    list.Insert(index, value);
                // Replace.
                else
                    list[index] = value;
            }
            // Make it to the index.
            else
            {
                // Add missing.
                for (int a = list.Count; a <= index; a++)
                {
                    // Add it.
                    if (a == index)
                        list.Add(value);
                    // Add empty.
                    else
                        list.Add(Vector3.zero);
                }
            }

            // Fire.
            this.parent.FireChanged();
        }

        // Set all.
        public void SetList(string key, List<string> values)
        {
            // List doesnt exist.
            if (this.stringVars == null)
                this.stringVars = new Dictionary<string, List<string>>();

            // Set values.
            this.stringVars[key] = values;

            // Fire.
            this.parent.FireStringListChanged(key, values);
            // The typed event gets the list that is now stored, and FireChanged follows. That list
            // is the caller's own object, stored without copying, so the caller's later edits to
            // it change stored data without any event.
            this.parent.FireChanged();
        }

        /// <summary>
        /// Each SetList overload creates the dictionary if needed and overwrites the key as a
        /// whole, so the old contents are dropped rather than merged.
        /// </summary>
        public void SetList(string key, List<bool> values)
        {
            // List doesnt exist.
            if (this.boolVars == null)
                this.boolVars = new Dictionary<string, List<bool>>();

            // Set values.
            this.boolVars[key] = values;

            // Fire.
            this.parent.FireBoolListChanged(key, values);
            this.parent.FireChanged();
        }

        public void SetList(string key, List<int> values)
        {
            // List doesnt exist.
            if (this.intVars == null)
                this.intVars = new Dictionary<string, List<int>>();

            // Set values.
            this.intVars[key] = values;

            // Fire.
            this.parent.FireIntListChanged(key, values);
            this.parent.FireChanged();
        }

        public void SetList(string key, List<float> values)
        {
            // List doesnt exist.
            if (this.floatVars == null)
                this.floatVars = new Dictionary<string, List<float>>();

            // Set values.
            this.floatVars[key] = values;

            // Fire.
            this.parent.FireFloatListChanged(key, values);
            this.parent.FireChanged();
        }

        public void SetList(string key, List<Vector3> values)
        {
            // List doesnt exist.
            if (this.vector3Vars == null)
                this.vector3Vars = new Dictionary<string, List<Vector3>>();

            // Set values.
            this.vector3Vars[key] = values;

            // Fire.
            this.parent.FireVector3ListChanged(key, values);
            this.parent.FireChanged();
        }

        // Check.
        public bool Check(string key, int index, string value)
        {
            // Has vars.
            if (this.stringVars != null)
            {
                // Check compares one position exactly. A null dictionary, a missing key, or an
                // index outside 0 to Count-1 all return false, so false does not distinguish a
                // mismatch from a missing element.
                List<string> abc;
                if (this.stringVars.TryGetValue(key, out abc))
                {
                    // Has index.
                    if (index >= 0 && index < abc.Count)
                        return (abc[index] == value);
                }
            }

            // Fail.
            return false;
        }

        public bool Check(string key, int index, bool value)
        {
            // Has vars.
            if (this.boolVars != null)
            {
                List<bool> abc;
                if (this.boolVars.TryGetValue(key, out abc))
                {
                    // Has index.
                    if (index >= 0 && index < abc.Count)
                        return (abc[index] == value);
                }
            }

            // Fail.
            return false;
        }

        public bool Check(string key, int index, int value)
        {
            // Has vars.
            if (this.intVars != null)
            {
                List<int> abc;
                if (this.intVars.TryGetValue(key, out abc))
                {
                    // Has index.
                    if (index >= 0 && index < abc.Count)
                        return (abc[index] == value);
                }
            }

            // Fail.
            return false;
        }

        /// <summary>
        /// The float check uses exact ==, unlike Contains(float), which uses Mathf.Approximately.
        /// </summary>
        public bool Check(string key, int index, float value)
        {
            // Has vars.
            if (this.floatVars != null)
            {
                List<float> abc;
                if (this.floatVars.TryGetValue(key, out abc))
                {
                    // Has index.
                    if (index >= 0 && index < abc.Count)
                        return (abc[index] == value);
                }
            }

            // Fail.
            return false;
        }

        /// <summary>
        /// Unity's Vector3 == already tolerates tiny differences, so this check is approximate
        /// while the float version is exact.
        /// </summary>
        public bool Check(string key, int index, Vector3 value)
        {
            // Has vars.
            if (this.vector3Vars != null)
            {
                List<Vector3> abc;
                if (this.vector3Vars.TryGetValue(key, out abc))
                {
                    // Has index.
                    if (index >= 0 && index < abc.Count)
                        return (abc[index] == value);
                }
            }

            // Fail.
            return false;
        }

        // Key exists.
        public bool KeyExists(string key, VariableType type)
        {
            // String.
            if (type == VariableType.String)
                return (this.stringVars != null && this.stringVars.ContainsKey(key));

            // Bool.
            else if (VariableType.Bool == type)
                return (this.boolVars != null && this.boolVars.ContainsKey(key));

            // Int.
            else if (VariableType.Int == type)
                return (this.intVars != null && this.intVars.ContainsKey(key));

            // Float.
            else if (VariableType.Float == type)
                return (this.floatVars != null && this.floatVars.ContainsKey(key));

            // Vector3.
            else if (VariableType.Vector3 == type || VariableType.AxisVector3 == type)
                return (this.vector3Vars != null && this.vector3Vars.ContainsKey(key));

            // Fail.
            return false;
        }

        /// <summary>
        /// These typed checks match the branches of KeyExists above, where AxisVector3 is answered
        /// by the Vector3 dictionary and any other VariableType returns false.
        /// </summary>
        public bool KeyExistsString(string key)
        {
            return (this.stringVars != null && this.stringVars.ContainsKey(key));
        }

        public bool KeyExistsBool(string key)
        {
            return (this.boolVars != null && this.boolVars.ContainsKey(key));
        }

        public bool KeyExistsInt(string key)
        {
            return (this.intVars != null && this.intVars.ContainsKey(key));
        }

        public bool KeyExistsFloat(string key)
        {
            return (this.floatVars != null && this.floatVars.ContainsKey(key));
        }

        public bool KeyExistsVector3(string key)
        {
            return (this.vector3Vars != null && this.vector3Vars.ContainsKey(key));
        }

        // Contains.
        public bool Contains(string key, string value)
        {
            // Has vars.
            if (this.stringVars != null)
            {
                // List.Contains compares strings by content. A key holding an empty list returns
                // false, just as a missing key does.
                List<string> abc;
                if (this.stringVars.TryGetValue(key, out abc))
                    return abc.Contains(value);
            }

            // Fail.
            return false;
        }

        public bool Contains(string key, bool value)
        {
            // Has vars.
            if (this.boolVars != null)
            {
                List<bool> abc;
                if (this.boolVars.TryGetValue(key, out abc))
                    return abc.Contains(value);
            }

            // Fail.
            return false;
        }

        public bool Contains(string key, int value)
        {
            // Has vars.
            if (this.intVars != null)
            {
                List<int> abc;
                // Int search uses List.Contains, which is exact equality.
                if (this.intVars.TryGetValue(key, out abc))
                    return abc.Contains(value);
            }

            // Fail.
            return false;
        }

        public bool Contains(string key, float value)
        {
            // Has vars.
            if (this.floatVars != null)
            {
                List<float> abc;
                if (this.floatVars.TryGetValue(key, out abc))
                {
                    // Float search uses Mathf.Approximately, so a value within float rounding of
                    // the target counts as found; the search stops at the first match.
                    for (int a = 0; a < abc.Count; a++)
                    {
                        // Found.
                        if (Mathf.Approximately(abc[a], value))
                            return true;
                    }
                }
            }

            // Fail.
            return false;
        }

        /// <summary>
        /// Vector3 search relies on Unity's == operator, which allows a small tolerance, instead of
        /// comparing components one by one.
        /// </summary>
        public bool Contains(string key, Vector3 value)
        {
            // Has vars.
            if (this.vector3Vars != null)
            {
                List<Vector3> abc;
                if (this.vector3Vars.TryGetValue(key, out abc))
                {
                    // Found.
                    for (int a = 0; a < abc.Count; a++)
                    {
                        // Found.
                        if (abc[a] == value)
                            return true;
                    }
                }
            }

            // Fail.
            return false;
        }

        // Contains Axis.
        public bool Contains(string key, AxisType axisType, float value)
        {
            // Has vars.
            if (this.vector3Vars != null)
            {
                List<Vector3> abc;
                if (this.vector3Vars.TryGetValue(key, out abc))
                {
                    // X.
                    if (axisType == AxisType.X)
                    {
                        // Only the chosen component is compared, with Mathf.Approximately: for
                        // [(1,2,3)], searching Y for 2 returns true while searching X for 2
                        // returns false. An AxisType outside X, Y and Z matches nothing.
                        for (int a = 0; a < abc.Count; a++)
                        {
                            // Found.
                            if (Mathf.Approximately(abc[a].x, value))
                                return true;
                        }
                    }
                    // Y.
                    else if (AxisType.Y == axisType)
                    {
                        for (int a = 0; a < abc.Count; a++)
                        {
                            // Found.
                            if (Mathf.Approximately(abc[a].y, value))
                                return true;
                        }
                    }
                    // Z.
                    else if (AxisType.Z == axisType)
                    {
                        for (int a = 0; a < abc.Count; a++)
                        {
                            // Found.
                            if (Mathf.Approximately(abc[a].z, value))
                                return true;
                        }
                    }
                }
            }

            // Fail.
            return false;
        }

        // Sort by comparer.
        public void SortString(string key, ListSortType sortType)
        {
            // Has data.
            if (this.stringVars != null)
            {
                List<string> values;
                // The stored list is changed in place. Reverse flips the current order rather than
                // sorting, so [b, c, a] becomes [a, c, b]. A null dictionary or a missing key does
                // nothing and raises no event.
                if (this.stringVars.TryGetValue(key, out values))
                {
                    // Sort.
                    if (sortType == ListSortType.Ascending)
                        values.Sort(new StringVariableListSorter(false));
                    // Reverse sort.
                    else if (ListSortType.Descending == sortType)
                        values.Sort(new StringVariableListSorter(true));
                    // Reverse.
                    else if (ListSortType.Reverse == sortType)
                        values.Reverse();
                    // Random.
                    else if (ListSortType.Random == sortType)
                        ArrayHelper.Shuffle(ref values);

                    // Fire.
                    this.parent.FireStringListChanged(key, values);
                    // The events fire whenever the key exists, even when sortType matches no
                    // branch and the list is unchanged.
                    this.parent.FireChanged();
                }
            }
        }

        public void SortBool(string key, ListSortType sortType)
        {
            // Has data.
            if (this.boolVars != null)
            {
                List<bool> values;
                if (this.boolVars.TryGetValue(key, out values))
                {
                    // Sort.
                    if (sortType == ListSortType.Ascending)
                        values.Sort(new BoolVariableListSorter(false));
                    // Reverse sort.
                    else if (ListSortType.Descending == sortType)
                        values.Sort(new BoolVariableListSorter(true));
                    // Reverse.
                    else if (ListSortType.Reverse == sortType)
                        values.Reverse();
                    // Random.
                    else if (ListSortType.Random == sortType)
                        ArrayHelper.Shuffle(ref values);

                    // Fire.
                    this.parent.FireBoolListChanged(key, values);
                    this.parent.FireChanged();
                }
            }
        }

        public void SortInt(string key, ListSortType sortType)
        {
            // Has data.
            if (this.intVars != null)
            {
                List<int> values;
                if (this.intVars.TryGetValue(key, out values))
                {
                    // Sort.
                    if (sortType == ListSortType.Ascending)
                        values.Sort(new IntVariableListSorter(false));
                    // Reverse sort.
                    else if (ListSortType.Descending == sortType)
                        values.Sort(new IntVariableListSorter(true));
                    // Reverse.
                    else if (ListSortType.Reverse == sortType)
                        values.Reverse();
                    // Random.
                    else if (ListSortType.Random == sortType)
                        ArrayHelper.Shuffle(ref values);

                    // Fire.
                    this.parent.FireIntListChanged(key, values);
                    this.parent.FireChanged();
                }
            }
        }

        public void SortFloat(string key, ListSortType sortType)
        {
            // Has data.
            if (this.floatVars != null)
            {
                List<float> values;
                if (this.floatVars.TryGetValue(key, out values))
                {
                    // Sort.
                    if (sortType == ListSortType.Ascending)
                        values.Sort(new FloatVariableListSorter(false));
                    // Reverse sort.
                    else if (ListSortType.Descending == sortType)
                        values.Sort(new FloatVariableListSorter(true));
                    // Reverse.
                    else if (ListSortType.Reverse == sortType)
                        values.Reverse();
                    // Random.
                    else if (ListSortType.Random == sortType)
                        ArrayHelper.Shuffle(ref values);

                    // Fire.
                    this.parent.FireFloatListChanged(key, values);
                    this.parent.FireChanged();
                }
            }
        }

        /// <summary>
        /// vector3SortType is handed to the sorter, so it only affects Ascending and Descending;
        /// Reverse and Random ignore it.
        /// </summary>
        public void SortVector3(string key, ListSortType sortType, Vector3ListSortType vector3SortType)
        {
            // Has data.
            if (this.vector3Vars != null)
            {
                List<Vector3> values;
                if (this.vector3Vars.TryGetValue(key, out values))
                {
                    // Sort.
                    if (sortType == ListSortType.Ascending)
                        values.Sort(new Vector3VariableListSorter(false, vector3SortType));
                    // Reverse sort.
                    else if (ListSortType.Descending == sortType)
                        values.Sort(new Vector3VariableListSorter(true, vector3SortType));
                    // Reverse.
                    else if (ListSortType.Reverse == sortType)
                        values.Reverse();
                    // Random.
                    else if (ListSortType.Random == sortType)
                        ArrayHelper.Shuffle(ref values);

                    // Fire.
                    this.parent.FireVector3ListChanged(key, values);
                    this.parent.FireChanged();
                }
            }
        }

        // Change.
        public void ChangeString(string key, VariableListChangeType changeType, int index, string value, StringOperator op, string value2)
        {
            // All.
            if (changeType == VariableListChangeType.Add)
                index = this.CountString(key);
            // Random.
            else if (VariableListChangeType.Random == changeType)
                index = UnityWrapper.Range(0, this.CountString(key));
            // Last.
            else if (VariableListChangeType.Last == changeType)
            {
                // The index is chosen as in Remove<T>, except that Add points one past the end
                // (Count), so the read misses and yields "", and the final Set appends. Last on an
                // empty list clamps to 0, so Set creates the first element. Random takes its index
                // from UnityWrapper.Range with Count as the upper bound.
                index = this.CountString(key) - 1;

                if (index < 0)
                    index = 0;
            }

            // Do.
            if (index >= 0)
            {
                // Get value.
                string value3 = this.GetString(key, VariableListGetType.Index, index, false);

                // Make change.
                op.Use(ref value3, value, value2);

                // Insert new.
                if (VariableListChangeType.Insert == changeType && index < this.CountString(key))
                {
                    // Reaching this branch means index is below CountString, which is above 0, so
                    // the dictionary and key exist and this lookup finds them. The operator's
                    // result, built from a copy of the element at index, is inserted before that
                    // element; an index at or past Count falls to Set, which pads.
                    this.stringVars[key].Insert(index, value3);

                    // Fire.
                    this.parent.FireStringListChanged(key, index);
                    this.parent.FireChanged();
                }
                // Set in place.
                else
                    this.Set(key, index, value3);
            }
        }

        public bool CheckString(string key, VariableListGetType getType, int index, bool remove, string value, StringValueCheck type)
        {
            // With remove true, the picked element is taken out of the list whether or not the
            // check passes. The picked value, or "" on a miss, goes to ValueHelper.CheckValue.
            return ValueHelper.CheckValue(this.GetString(key, getType, index, remove), value, type);
        }

        public void ChangeBool(string key, VariableListChangeType changeType, int index, bool value)
        {
            // All.
            if (changeType == VariableListChangeType.Add)
                index = this.CountBool(key);
            // Random.
            else if (VariableListChangeType.Random == changeType)
                index = UnityWrapper.Range(0, this.CountBool(key));
            // Last.
            else if (VariableListChangeType.Last == changeType)
            {
                // On an empty list, Last clamps to 0, so ChangeBool writes the first element
                // through Set instead of doing nothing, unlike Remove with Last.
                index = this.CountBool(key) - 1;

                if (index < 0)
                    index = 0;
            }

            // Do.
            if (index >= 0)
            {
                // Insert new.
                if (VariableListChangeType.Insert == changeType && index < this.CountBool(key))
                {
                    this.boolVars[key].Insert(index, value);

                    // Fire.
                    this.parent.FireBoolListChanged(key, index);
                    this.parent.FireChanged();
                }
                // Set in place.
                else
                    this.Set(key, index, value);
            }
        }

        /// <summary>
        /// The current element, or 0 when it is missing, goes through op.Use together with value.
        /// For Add, index equals Count, so the read misses and the operator starts from 0.
        /// </summary>
        public void ChangeInt(string key, VariableListChangeType changeType, int index, int value, FloatOperator op)
        {
            // All.
            if (changeType == VariableListChangeType.Add)
                index = this.CountInt(key);
            // Random.
            else if (VariableListChangeType.Random == changeType)
                index = UnityWrapper.Range(0, this.CountInt(key));
            // Last.
            else if (VariableListChangeType.Last == changeType)
            {
                // For Random on an empty list, UnityWrapper.Range gets 0 as its upper bound. The
                // check below only rejects negative indexes, so whatever index comes back is
                // written through Set.
                index = this.CountInt(key) - 1;

                if (index < 0)
                    index = 0;
            }

            // Do.
            if (index >= 0)
            {
                // Get value.
                int value2 = this.GetInt(key, VariableListGetType.Index, index, false);

                // Make change.
                op.Use(ref value2, value);

                // Insert new.
                if (VariableListChangeType.Insert == changeType && index < this.CountInt(key))
                {
                    // As with strings, an Insert index below CountInt means the dictionary and key
                    // exist, and the modified copy lands before its source element.
                    this.intVars[key].Insert(index, value2);

                    // Fire.
                    this.parent.FireIntListChanged(key, index);
                    this.parent.FireChanged();
                }
                // Set in place.
                else
                    this.Set(key, index, value2);
            }
        }

        /// <summary>
        /// With remove true, the chosen element is taken out before the comparison. value, value2
        /// and type go straight to ValueHelper.CheckValue, with 0 standing in for a missing
        /// element.
        /// </summary>
        public bool CheckInt(string key, VariableListGetType getType, int index, bool remove, int value, int value2, ValueCheckType type)
        {
            return ValueHelper.CheckValue(this.GetInt(key, getType, index, remove), value, value2, type);
        }

        /// <summary>
        /// Uses the same index rules as ChangeInt; a missing element starts as 0f before op.Use.
        /// </summary>
        public void ChangeFloat(string key, VariableListChangeType changeType, int index, float value, FloatOperator op)
        {
            // All.
            if (changeType == VariableListChangeType.Add)
                index = this.CountFloat(key);
            // Random.
            else if (VariableListChangeType.Random == changeType)
                index = UnityWrapper.Range(0, this.CountFloat(key));
            // Last.
            else if (VariableListChangeType.Last == changeType)
            {
                index = this.CountFloat(key) - 1;

                if (index < 0)
                    index = 0;
            }

            // Do.
            if (index >= 0)
            {
                // Get value.
                float value2 = this.GetFloat(key, VariableListGetType.Index, index, false);

                // Make change.
                op.Use(ref value2, value);

                // Insert new.
                if (VariableListChangeType.Insert == changeType && index < this.CountFloat(key))
                {
                    this.floatVars[key].Insert(index, value2);

                    // Fire.
                    this.parent.FireFloatListChanged(key, index);
                    this.parent.FireChanged();
                }
                // Set in place.
                else
                    this.Set(key, index, value2);
            }
        }

        public bool CheckFloat(string key, VariableListGetType getType, int index, bool remove, float value, float value2, ValueCheckType type)
        {
            return ValueHelper.CheckValue(this.GetFloat(key, getType, index, remove), value, value2, type);
        }

        /// <summary>
        /// The operator runs first and Normalize second, so the stored vector has unit length.
        /// Unity's Normalize turns a vector too short to normalize into Vector3.zero.
        /// </summary>
        public void ChangeVector3(string key, VariableListChangeType changeType, int index, Vector3 value, Vector3Operator op, bool normalize)
        {
            // All.
            if (changeType == VariableListChangeType.Add)
                index = this.CountVector3(key);
            // Random.
            else if (VariableListChangeType.Random == changeType)
                index = UnityWrapper.Range(0, this.CountVector3(key));
            // Last.
            else if (VariableListChangeType.Last == changeType)
            {
                // Last targets the final vector, so ChangeVector3 with Last changes that vector in
                // place rather than appending a new one.
                index = this.CountVector3(key) - 1;

                if (index < 0)
                    index = 0;
            }

            // Do.
            if (index >= 0)
            {
                // Get value.
                Vector3 value2 = this.GetVector3(key, VariableListGetType.Index, index, false);

                // Make change.
                op.Use(ref value2, value);

                // Normalize.
                if (normalize)
                    value2.Normalize();

                // Insert new.
                if (VariableListChangeType.Insert == changeType && index < this.CountVector3(key))
                {
                    this.vector3Vars[key].Insert(index, value2);

                    // Fire.
                    this.parent.FireVector3ListChanged(key, index);
                    this.parent.FireChanged();
                }
                // Set in place.
                else
                    this.Set(key, index, value2);
            }
        }

        /// <summary>
        /// Checks the distance between the picked vector and value, not the vector itself. A miss
        /// yields Vector3.zero, so the check then measures the length of value: with a missing key
        /// and value (0,3,4), the distance is 5.
        /// </summary>
        public bool CheckVector3(string key, VariableListGetType getType, int index, bool remove, Vector3 value, float distance, float distance2, ValueCheckType type)
        {
            return ValueHelper.CheckValue(Vector3.Distance(this.GetVector3(key, getType, index, remove), value), distance, distance2, type);
        }

        /// <summary>
        /// Only one component passes through op.Use; the others keep their stored values, or 0 when
        /// the element is missing. An axis outside X, Y and Z leaves the vector unchanged, but it
        /// is still written back, so Add then appends Vector3.zero.
        /// </summary>
        public void ChangeAxisVector3(AxisType axis, string key, VariableListChangeType changeType, int index, float value, FloatOperator op)
        {
            // All.
            if (changeType == VariableListChangeType.Add)
                index = this.CountVector3(key);
            // Random.
            else if (VariableListChangeType.Random == changeType)
                index = UnityWrapper.Range(0, this.CountVector3(key));
            // Last.
            else if (VariableListChangeType.Last == changeType)
            {
                // Last clamps to 0 on an empty list, so an axis change there creates the first
                // vector, holding zero in the two untouched components.
                index = this.CountVector3(key) - 1;

                if (index < 0)
                    index = 0;
            }

            // Do.
            if (index >= 0)
            {
                // Get value.
                Vector3 value2 = this.GetVector3(key, VariableListGetType.Index, index, false);

                // X.
                if (axis == AxisType.X)
                    op.Use(ref value2.x, value);
                // Y.
                else if (AxisType.Y == axis)
                    op.Use(ref value2.y, value);
                // Z.
                else if (AxisType.Z == axis)
                    op.Use(ref value2.z, value);

                // Insert new.
                if (VariableListChangeType.Insert == changeType && index < this.CountVector3(key))
                {
                    // Inserts the modified copy before the element it was read from, as
                    // ChangeVector3 does.
                    this.vector3Vars[key].Insert(index, value2);

                    // Fire.
                    this.parent.FireVector3ListChanged(key, index);
                    this.parent.FireChanged();
                }
                // Set in place.
                else
                    this.Set(key, index, value2);
            }
        }

        /// <summary>
        /// Each branch reads the vector again through GetVector3, so remove takes out one element
        /// in whichever branch runs. An unmatched axis returns false without reading, so nothing is
        /// removed.
        /// </summary>
        public bool CheckAxisVector3(AxisType axis, string key, VariableListGetType getType, int index, bool remove, float value, float value2, ValueCheckType type)
        {
            // X.
            if (axis == AxisType.X)
                return ValueHelper.CheckValue(this.GetVector3(key, getType, index, remove).x, value, value2, type);
            // Y.
            else if (AxisType.Y == axis)
                return ValueHelper.CheckValue(this.GetVector3(key, getType, index, remove).y, value, value2, type);
            // Z.
            else if (AxisType.Z == axis)
                return ValueHelper.CheckValue(this.GetVector3(key, getType, index, remove).z, value, value2, type);
            // Fail.
            else
                return false;
        }

        // Get key names.
        public List<string> GetStringKeys() { return (this.stringVars != null) ? new List<string>(this.stringVars.Keys) : new List<string>(); }
        /// <summary>
        /// Keys are copied into a new list, so callers may change it. The order follows the
        /// dictionary's enumeration and is not sorted.
        /// </summary>
        public List<string> GetBoolKeys() { return (this.boolVars != null) ? new List<string>(this.boolVars.Keys) : new List<string>(); }
        public List<string> GetIntKeys() { return (this.intVars != null) ? new List<string>(this.intVars.Keys) : new List<string>(); }
        public List<string> GetFloatKeys() { return (this.floatVars != null) ? new List<string>(this.floatVars.Keys) : new List<string>(); }
        public List<string> GetVector3Keys() { return (this.vector3Vars != null) ? new List<string>(this.vector3Vars.Keys) : new List<string>(); }

        // ISaveData
        #region Save.

        // To data object.
        private static DataObject[] ToDataObject<T>(Dictionary<string, List<T>> vars)
        {
            // The array is sized to the key count and filled in enumeration order, with one
            // DataObject per key holding "key" and "value" fields. ToArray stores a new array, so
            // later list edits do not change the saved data.
            DataObject[] data = new DataObject[vars.Count];
            int a = 0;

            // Copy all.
            foreach (KeyValuePair<string, List<T>> var in vars)
            {
                data[a] = new DataObject();
                data[a].Set("key", var.Key);
                data[a].Set("value", var.Value.ToArray());

                // a advances once per entry, so after the loop it equals vars.Count and every slot
                // has been filled.
                a++;
            }

            return data;
        }

        /// <summary>
        /// Filters each key through Maki.SaveGameSettings.CanSaveVariable, so the result may be
        /// shorter than the dictionary, or empty. A List collects the kept entries because their
        /// count is not known in advance.
        /// </summary>
        private static DataObject[] ToDataObjectCheckKey<T>(Dictionary<string, List<T>> vars)
        {
            List<DataObject> data = new List<DataObject>();

            // Copy all.
            foreach (KeyValuePair<string, List<T>> var in vars)
            {
                // Can save.
                if (Maki.SaveGameSettings.CanSaveVariable(var.Key))
                {
                    DataObject abc = new DataObject();
                    abc.Set("key", var.Key);
                    abc.Set("value", var.Value.ToArray());

                    data.Add(abc);
                }
            }

            return data.ToArray();
        }

        // Get copy data.
        public virtual DataObject GetCopyData()
        {
            // New data.
            DataObject data = new DataObject();

            // Listes.
            if (this.stringVars != null && this.stringVars.Count > 0)
                data.Set("stringVars", ToDataObject(this.stringVars));

            // GetCopyData ignores the save settings and writes every type that has at least one
            // key. Types without keys are left out of the DataObject, and LoadGame skips any
            // section it gets back as null or empty.
            if (this.boolVars != null && this.boolVars.Count > 0)
                data.Set("boolVars", ToDataObject(this.boolVars));

            if (this.intVars != null && this.intVars.Count > 0)
                data.Set("intVars", ToDataObject(this.intVars));

            if (this.floatVars != null && this.floatVars.Count > 0)
                data.Set("floatVars", ToDataObject(this.floatVars));

            if (this.vector3Vars != null && this.vector3Vars.Count > 0)
            {
                // Get variables.
                DataObject[] vector3Vars = new DataObject[this.vector3Vars.Count];
                int a = 0;

                // Vector3 lists are written inline with the same "key" and "value" fields as
                // ToDataObject, which are the names LoadGame reads back.
                foreach (KeyValuePair<string, List<Vector3>> data2 in this.vector3Vars)
                {
                    vector3Vars[a] = new DataObject();
                    vector3Vars[a].Set("key", data2.Key);
                    vector3Vars[a].Set("value", data2.Value.ToArray());
                    a++;
                }

                data.Set("vector3Vars", vector3Vars);
            }

            return data;
        }

        // Get file data.
        public virtual DataObject SaveGame()
        {
            // New data.
            DataObject data = new DataObject();

            // Has save settings.
            if (Selector.None != Maki.SaveGameSettings.variableSelector)
            {
                // All.
                if (Selector.All == Maki.SaveGameSettings.variableSelector && Maki.SaveGameSettings.variableList.Length == 0)
                {
                    // Listes.
                    if (this.stringVars != null && this.stringVars.Count > 0)
                        data.Set("stringVars", ToDataObject(this.stringVars));

                    // SaveGame returns an empty DataObject when variableSelector is None. All with
                    // an empty variableList saves every non-empty type, just as GetCopyData does;
                    // every other case, including All with names listed, goes through the per-key
                    // filter.
                    if (this.boolVars != null && this.boolVars.Count > 0)
                        data.Set("boolVars", ToDataObject(this.boolVars));

                    if (this.intVars != null && this.intVars.Count > 0)
                        data.Set("intVars", ToDataObject(this.intVars));

                    if (this.floatVars != null && this.floatVars.Count > 0)
                        data.Set("floatVars", ToDataObject(this.floatVars));

                    if (this.vector3Vars != null && this.vector3Vars.Count > 0)
                    {
                        // Get variables.
                        DataObject[] vector3Vars = new DataObject[this.vector3Vars.Count];
                        int a = 0;

                        foreach (KeyValuePair<string, List<Vector3>> data2 in this.vector3Vars)
                        {
                            vector3Vars[a] = new DataObject();
                            vector3Vars[a].Set("key", data2.Key);
                            // This layout matches GetCopyData field for field, so the unfiltered
                            // SaveGame output equals what GetCopyData writes.
                            vector3Vars[a].Set("value", data2.Value.ToArray());
                            a++;
                        }

                        data.Set("vector3Vars", vector3Vars);
                    }
                }
                // Only listed.
                else
                {
                    // Listes.
                    if (this.stringVars != null && this.stringVars.Count > 0)
                        data.Set("stringVars", ToDataObjectCheckKey(this.stringVars));

                    // A filtered section is written whenever its type has keys, even if
                    // CanSaveVariable rejects all of them, so the section can hold an empty array.
                    if (this.boolVars != null && this.boolVars.Count > 0)
                        data.Set("boolVars", ToDataObjectCheckKey(this.boolVars));

                    if (this.intVars != null && this.intVars.Count > 0)
                        data.Set("intVars", ToDataObjectCheckKey(this.intVars));

                    if (this.floatVars != null && this.floatVars.Count > 0)
                        data.Set("floatVars", ToDataObjectCheckKey(this.floatVars));

                    if (this.vector3Vars != null && this.vector3Vars.Count > 0)
                    {
                        // Get variables.
                        List<DataObject> vector3Vars = new List<DataObject>();

                        // Vector3 entries are filtered inline with the same CanSaveVariable test
                        // and field names as ToDataObjectCheckKey.
                        foreach (KeyValuePair<string, List<Vector3>> data2 in this.vector3Vars)
                        {
                            // Can save.
                            if (Maki.SaveGameSettings.CanSaveVariable(data2.Key))
                            {
                                DataObject abc = new DataObject();
                                abc.Set("key", data2.Key);
                                abc.Set("value", data2.Value.ToArray());

                                vector3Vars.Add(abc);
                            }
                        }

                        data.Set("vector3Vars", vector3Vars.ToArray());
                    }
                }
            }

            return data;
        }

        #endregion Save.

        #region Load.

        // From data object.
        private static void FromDataObject<T>(Dictionary<string, List<T>> vars, DataObject[] data)
        {
            // Each entry becomes a new list built from its stored array. Dictionary.Add throws
            // ArgumentException if a key repeats, either within data or against a key already
            // present; LoadGame clears first, which rules out the second case. A null array makes
            // the List constructor throw ArgumentNullException.
            for (int a = 0; a < data.Length; a++)
            {
                string key = "";
                T[] value = null;
                // key starts as "" because Get takes it by ref and may leave the initial value;
                // value is an out parameter, so Get always assigns it.
                data[a].Get("key", ref key);
                data[a].Get("value", out value);

                vars.Add(key, new List<T>(value));
            }
        }

        // Load.
        public virtual void LoadGame(DataObject data)
        {
            // Reset.
            this.Clear();

            // Has save data.
            if (data != null)
            {
                // Has save settings.
                if (Selector.None != Maki.SaveGameSettings.variableSelector)
                {
                    // Load variable lists.
                    DataObject[] stringVars = data.GetFileArray("stringVars");
                    // The earlier Clear means loaded keys replace the whole state instead of
                    // merging into it. With data null or variableSelector None, the handler simply
                    // ends up empty. No change events are raised while loading.
                    if (stringVars != null && stringVars.Length > 0)
                    {
                        // Missing.
                        if (this.stringVars == null)
                            this.stringVars = new Dictionary<string, List<string>>();

                        // A dictionary is created only for a non-empty section, so types absent
                        // from the save stay null, or stay empty if they existed before.
                        FromDataObject(this.stringVars, stringVars);
                    }

                    DataObject[] boolVars = data.GetFileArray("boolVars");
                    if (boolVars != null && boolVars.Length > 0)
                    {
                        // Missing.
                        if (this.boolVars == null)
                            this.boolVars = new Dictionary<string, List<bool>>();

                        FromDataObject(this.boolVars, boolVars);
                    }

                    DataObject[] intVars = data.GetFileArray("intVars");
                    if (intVars != null && intVars.Length > 0)
                    {
                        // Missing.
                        if (this.intVars == null)
                            this.intVars = new Dictionary<string, List<int>>();

                        FromDataObject(this.intVars, intVars);
                    }

                    DataObject[] floatVars = data.GetFileArray("floatVars");
                    if (floatVars != null && floatVars.Length > 0)
                    {
                        // Missing.
                        if (this.floatVars == null)
                            this.floatVars = new Dictionary<string, List<float>>();

                        FromDataObject(this.floatVars, floatVars);
                    }

                    DataObject[] vector3Vars = data.GetFileArray("vector3Vars");
                    if (vector3Vars != null && vector3Vars.Length > 0)
                    {
                        // Missing.
                        if (this.vector3Vars == null)
                            this.vector3Vars = new Dictionary<string, List<Vector3>>();

                        for (int a = 0; a < vector3Vars.Length; a++)
                        {
                            // These defaults follow FromDataObject: key may keep "" if Get leaves
                            // it, and value is always assigned by the out call.
                            string key = "";
                            Vector3[] value = null;

                            vector3Vars[a].Get("key", ref key);
                            vector3Vars[a].Get("value", out value);
                            // Vector3 entries are added under the same rules as FromDataObject, so
                            // a key repeated within the section throws on Add.
                            this.vector3Vars.Add(key, new List<Vector3>(value));
                        }
                    }
                }
            }
        }

        #endregion Load.
    }
}
