/*
 * Searches the loaded scene for game objects by name, tag or attached component type and writes
 * the matches into a list. Matches can be filtered by a name or tag comparison and by distance to
 * a position. The search string is resolved through the data call on each Find. When Find All or a
 * range check is active, every candidate is scanned. Otherwise Unity's direct lookups are used for
 * a plain valid equality, with a first-match scan as the fallback. A last pass can reduce the
 * results to the one nearest object.
 */
using VeldaRia.Makinom.Components;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// A setting for finding game objects.
    /// </summary>
    [Serializable]
    public class FindObjectSetting : BaseData
    {
        /// <summary>
        /// Read only when rangeCheck is not None. Find passes it as the IRange that tests each
        /// object against the position.
        /// </summary>
        [EditorCondition("rangeCheck", RangeCheckType.None)]
        [EditorElseCondition]
        [EditorAutoInit]
        public RangeValue range;
        /// <summary>
        /// Picks the branch inside each half of Find. Component searches skip nameCheck and
        /// nameIsValid entirely.
        /// </summary>
        [EditorHelp("Search Type", "Select how the game object will be searched:\n" +
            "- Name: Using the game object's name.\n" +
            "- Tag: Using the game object's tag.\n" +
            "- Component: Using the name of a component attached to the game object.")]
        public FindObjectTypeSimple type = FindObjectTypeSimple.Name;
        /// <summary>
        /// When false, the scans stop at the first accepted object, unless the nearest-object pass
        /// needs every in-range candidate.
        /// </summary>
        [EditorHelp("Find All", "Find all objects with the defined name, tag or component.\n" +
            "If disabled, the first object found will be used.")]
        public bool multiple = false;
        /// <summary>
        /// Resolved per call via GetValue. For Component searches it is a type or interface name
        /// resolved through reflection. For the Name equality shortcut, GameObject.Find treats '/'
        /// as a hierarchy path.
        /// </summary>
        [EditorHelp("Search Name", "The name, tag or component to search for.\n" +
            "When searching for a name, you can use '/' to traverse hierarchies like a path to get child objects.")]
        public StringValue<GameObjectSelection> name = new StringValue<GameObjectSelection>();
        /// <summary>
        /// Used only by Name and Tag searches; the editor shows it only for those types.
        /// </summary>
        [EditorCondition("type", FindObjectTypeSimple.Name)]
        [EditorCondition("type", FindObjectTypeSimple.Tag)]
        [EditorEndCondition]
        [EditorHelp("Check Type", "The check is valid if:\n" +
            "- Is Equal: The game object's name/tag equals the defined value.\n" +
            "- Starts With: The game object's name/tag starts with the defined value.\n" +
            "- Ends With: The game object's name/tag ends with the defined value.\n" +
            "- Contains: The game object's name/tag contains the defined value.")]
        public StringValueCheck nameCheck = StringValueCheck.IsEqual;
        /// <summary>
        /// Compared for equality with the check result, so false keeps objects whose name or tag
        /// fails the comparison.
        /// </summary>
        [EditorHelp("Is Valid", "The check must be valid to use the game object.\n" +
            "If disabled, the check must be invalid (e.g. name doesn't contain the defined value).")]
        public bool nameIsValid = true;
        /// <summary>
        /// Any value other than None forces the full-scan branch of Find, even for a single result.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Range Settings")]
        [EditorHelp("Check Range", "Check the game object's distance to a defined position:\n" +
            "- None: Don't check the distance.\n" +
            "- In Range: The game object must be within a defined range (i.e. range - threshold).\n" +
            "- Out Of Range: The game object must be outside a defined range (i.e. range + threshold).")]
        public RangeCheckType rangeCheck = RangeCheckType.None;
        /// <summary>
        /// Matters only when multiple is false and a range check is set. It keeps the scans
        /// collecting every in-range match so the final pass can pick the closest.
        /// </summary>
        [EditorCondition("multiple", false)]
        [EditorEndCondition(2)]
        [EditorDefaultValue(false)]
        [EditorHelp("Nearest Object", "Find the nearest object in range.\n" +
            "If disabled, the first object in range will be used.")]
        public bool useNearest = false;

        public FindObjectSetting() { }

        /// <summary>
        /// Get a list of game objects with the specific search criteria.
        /// The returned list will be pooled after using it. 
        /// </summary>
        /// <param name="position"> The position that will be used when checking positions of game objects. </param>
        /// <param name="call"> The data call used to get the search name. </param>
        /// <returns> The list of found game objects. </returns>
        public List<GameObject> Find(Vector3 position, DataCall call)
        {
            // Taken from the shared GameObject list pool instead of allocating a new list, then
            // filled by the overload below.
            List<GameObject> list = Maki.Pooling.GameObjectLists.Get();
            Find(position, call, list);
            return list;
        }
        /// <summary>
        /// Get a list of game objects with the specific search criteria.
        /// </summary>
        /// <param name="position"> The position that will be used when checking positions of game objects. </param>
        /// <param name="call"> The data call used to get the search name. </param>
        /// <param name="list"> A list that will be filled with the found game objects. </param>
        public void Find(Vector3 position, DataCall call, List<GameObject> list)
        {
            // checkRange is null exactly when no distance check is configured. The loops and the
            // final pass use that to skip range tests.
            string name = this.name.GetValue(call);
            IRange checkRange = (rangeCheck == RangeCheckType.None) ? null : range;
            // A full scan is needed whenever several results or a distance filter are required,
            // because Unity's single-object lookups can apply neither.
            if (multiple || rangeCheck != RangeCheckType.None)
            {
                if (type == FindObjectTypeSimple.Name)
                {
                    // Each object returned by FindObjectsOfType is tested against the name
                    // comparison and, if configured, the range.
                    GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
                    if (objects != null && objects.Length > 0)
                    {
                        for (int i = 0; i < objects.Length; i++)
                        {
                            if ((nameIsValid == ValueHelper.CheckValue(objects[i].name, name, nameCheck)) &&
                                (checkRange == null || checkRange.Check(rangeCheck, position, objects[i])))
                            {
                                list.Add(objects[i]);
                                // Stops after the first hit for a single result. When the nearest
                                // object in range is wanted, all in-range matches are kept for the
                                // final pass instead.
                                if (multiple == false && (useNearest == false || checkRange == null)) { break; }
                            }
                        }
                    }
                }
                else if (FindObjectTypeSimple.Tag == type)
                {
                    // A plain valid equality on tags can use FindGameObjectsWithTag directly. Any
                    // other comparison falls to a scan of every object's tag.
                    if (nameCheck == StringValueCheck.IsEqual && nameIsValid)
                    {
                        GameObject[] objects = GameObject.FindGameObjectsWithTag(name);
                        if (objects != null && objects.Length > 0)
                        {
                            // With no range check, every tagged object is added as returned.
                            if (checkRange == null) { list.AddRange(objects); }
                            else
                            {
                                for (int i = 0; i < objects.Length; i++)
                                {
                                    if (objects[i] != null && checkRange.Check(rangeCheck, position, objects[i]))
                                    {
                                        list.Add(objects[i]);
                                        // checkRange is known to be non-null here, so only
                                        // multiple and useNearest decide whether to stop.
                                        if (multiple == false && useNearest == false) { break; }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
                        if (objects != null && objects.Length > 0)
                        {
                            for (int i = 0; i < objects.Length; i++)
                            {
                                if ((nameIsValid == ValueHelper.CheckValue(objects[i].tag, name, nameCheck)) &&
                                    (checkRange == null || checkRange.Check(rangeCheck, position, objects[i])))
                                {
                                    list.Add(objects[i]);
                                    if (multiple == false && (useNearest == false || checkRange == null)) { break; }
                                }
                            }
                        }
                    }
                }
                else if (FindObjectTypeSimple.Component == type)
                {
                    // This local type hides the field. If the name doesn't resolve to a Component
                    // type or interface, nothing is added.
                    Type type = Maki.ReflectionHandler.GetTypeOrInterface(name, typeof(Component));
                    if (type != null)
                    {
                        GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
                        if (objects != null && objects.Length > 0)
                        {
                            for (int i = 0; i < objects.Length; i++)
                            {
                                if (objects[i] != null && objects[i].GetComponent(type) != null &&
                                    (checkRange == null || checkRange.Check(rangeCheck, position, objects[i])))
                                {
                                    list.Add(objects[i]);
                                    if (multiple == false && (useNearest == false || checkRange == null)) { break; }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Single result with no range: a direct lookup where possible, otherwise the first
                // object that passes the comparison.
                if (type == FindObjectTypeSimple.Name)
                {
                    if (nameCheck == StringValueCheck.IsEqual && nameIsValid)
                    {
                        // GameObject.Find accepts '/'-separated paths, so a name like
                        // 'Parent/Child' reaches a child object. A null result leaves the list
                        // unchanged.
                        GameObject obj = GameObject.Find(name);
                        if (obj != null) { list.Add(obj); }
                    }
                    else
                    {
                        GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
                        if (objects != null && objects.Length > 0)
                        {
                            for (int i = 0; i < objects.Length; i++)
                            {
                                if (nameIsValid == ValueHelper.CheckValue(objects[i].name, name, nameCheck))
                                {
                                    list.Add(objects[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (FindObjectTypeSimple.Tag == type)
                {
                    if (nameCheck == StringValueCheck.IsEqual && nameIsValid)
                    {
                        // FindGameObjectWithTag returns one object with the tag; when there is
                        // none, nothing is added.
                        GameObject obj = GameObject.FindGameObjectWithTag(name);
                        if (obj != null) { list.Add(obj); }
                    }
                    else
                    {
                        GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
                        if (objects != null && objects.Length > 0)
                        {
                            for (int i = 0; i < objects.Length; i++)
                            {
                                if (nameIsValid == ValueHelper.CheckValue(objects[i].tag, name, nameCheck))
                                {
                                    list.Add(objects[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (FindObjectTypeSimple.Component == type)
                {
                    Type type = Maki.ReflectionHandler.GetTypeOrInterface(name, typeof(Component));
                    if (type != null)
                    {
                        GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
                        if (objects != null && objects.Length > 0)
                        {
                            for (int i = 0; i < objects.Length; i++)
                            {
                                if (objects[i].GetComponent(type) != null)
                                {
                                    list.Add(objects[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Runs only for a single requested result with a range check and useNearest on. At
            // that point the list holds every in-range candidate, and it is cut down to the one
            // with the smallest reported distance. Example: distances 5, 2 and 7 give id 1, so
            // only the object at distance 2 remains.
            if (!multiple && checkRange != null && useNearest)
            {
                int id = -1;
                // Starts at infinity so any finite distance wins. If no Check lowers dis below it,
                // id stays -1 and the list is left as collected.
                float minRange = float.PositiveInfinity;
                float dis = minRange;
                for (int i = 0; i < list.Count; i++)
                {
                    checkRange.Check(rangeCheck, position, list[i], ref dis);
                    if (dis < minRange)
                    {
                        minRange = dis;
                        id = i;
                    }
                }
                // Clears and re-adds so the same pooled list instance is returned to the caller.
                if (id >= 0 && id < list.Count)
                {
                    GameObject use = list[id];
                    list.Clear();
                    list.Add(use);
                }
            }
        }
        /// <summary>
        /// Builds a short display text: the type name and then the search name's text, prefixed
        /// with 'All ' when multiple is set.
        /// </summary>
        public override string ToString()
        {
            return (multiple ? "All " : "") + type.ToString() + " " + name.ToString();
        }
    }
}
