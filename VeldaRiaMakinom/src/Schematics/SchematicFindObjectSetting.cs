/*
 * Searches the scene for game objects by name, tag, attached component type or a custom filter,
 * and appends the matches to the caller's list. Find first picks a path by type, then by whether
 * several results or a range test are needed. Only the single-result path without a range uses
 * Unity's direct lookups for exact names and tags. For a single result with a range and
 * useNearest, every in-range candidate is gathered first, and a last step keeps the one closest to
 * the position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class SchematicFindObjectSetting : BaseData
    {
        [EditorHelp("Search Type", "Select how the game object will be searched:\n" +
            "- Name: Using the game object's name.\n" +
            "- Tag: Using the game object's tag.\n" +
            "- Component: Using the name of a component attached to the game object.\n" +
            "- Filter: Using advanced filter options.")]
        public FindObjectType type = FindObjectType.Name;
        [EditorHelp("Find All", "Find all objects with the defined name, tag or component.\n" +
            "If disabled, the first object found will be used.")]
        public bool multiple = false;
        [EditorCondition("type", FindObjectType.Filter)]
        [EditorElseCondition]
        [EditorHelp("Search Name", "The name, tag or component to search for.\n" +
            "When searching for a name, you can use '/' to traverse hierarchies like a path to get child objects.")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        [EditorCondition("type", FindObjectType.Name)]
        [EditorCondition("type", FindObjectType.Tag)]
        [EditorEndCondition]
        [EditorHelp("Check Type", "The check is valid if:\n" +
            "- Is Equal: The game object's name/tag equals the defined value.\n" +
            "- Starts With: The game object's name/tag starts with the defined value.\n" +
            "- Ends With: The game object's name/tag ends with the defined value.\n" +
            "- Contains: The game object's name/tag contains the defined value.")]
        public StringValueCheck nameCheck = StringValueCheck.IsEqual;
        [EditorHelp("Is Valid", "The check must be valid to use the game object.\n" +
            "If disabled, the check must be invalid (e.g. name doesn't contain the defined value).")]
        [EditorEndCondition]
        public bool nameIsValid = true;
        [EditorSeparator]
        [EditorTitleLabel("Range Settings")]
        [EditorHelp("Check Range", "Check the game object's distance to a defined position:\n" +
            "- None: Don't check the distance.\n" +
            "- In Range: The game object must be within a defined range (i.e. range - threshold).\n" +
            "- Out Of Range: The game object must be outside a defined range (i.e. range + threshold).")]
        public RangeCheckType rangeCheck = RangeCheckType.None;
        [EditorCondition("rangeCheck", RangeCheckType.None)]
        [EditorElseCondition]
        [EditorAutoInit]
        public RangeValue range;
        [EditorCondition("multiple", false)]
        [EditorEndCondition(2)]
        [EditorDefaultValue(false)]
        [EditorHelp("Nearest Object", "Find the nearest object in range.\n" +
            "If disabled, the first object in range will be used.")]
        public bool useNearest = false;
        [EditorCondition("type", FindObjectType.Filter)]
        [EditorFoldout("Filter Game Objects", "You can filter the found game objects and exclude defined game objects.")]
        [EditorEndFoldout]
        [EditorEndCondition]
        [EditorAutoInit]
        public GameObjectFilter filter;
        /// <summary>
        /// The list is not cleared on entry, so results add to anything already in it. The nearest
        /// step at the end, though, ranks and clears every entry in the list.
        /// </summary>
        public void Find(Vector3 position, Schematic schematic, List<GameObject> list)
        {
            var tmpName = name.GetValue(schematic);
            // A null tmpRange stands for no range test in every branch below, so rangeCheck None
            // skips all distance checks.
            var tmpRange = rangeCheck == RangeCheckType.None ? null : range;
            if(FindObjectType.Filter == type)
            {
                // Filter scans every game object FindObjectsOfType returns, requiring both the
                // range test when one is set and the filter's own check.
                var objs = Object.FindObjectsOfType<GameObject>();
                if(objs != null && objs.Length > 0)
                {
                    for(int i=0; i<objs.Length; i++)
                    {
                        if (objs[i] != null && (tmpRange == null || tmpRange.Check(rangeCheck, position, objs[i], schematic)) && filter.Check(objs[i], schematic))
                        {
                            list.Add(objs[i]);
                            // A single match stops the scan unless it must be a nearest pick in
                            // range; in that case all in-range matches are collected for the
                            // closing step.
                            if(!multiple && (!useNearest || null == tmpRange))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else if (multiple || null != tmpRange)
            {
                if(FindObjectType.Name == type)
                {
                    var objs = Object.FindObjectsOfType<GameObject>();
                    if(objs != null && objs.Length > 0)
                    {
                        for(int i=0; i<objs.Length; i++)
                        {
                            if (objs[i] != null && nameIsValid == ValueHelper.CheckValue(objs[i].name, tmpName, nameCheck) && (tmpRange == null || tmpRange.Check(rangeCheck, position, objs[i], schematic)))
                            {
                                list.Add(objs[i]);
                                if (!multiple && (!useNearest || null == tmpRange))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else if(FindObjectType.Tag == type)
                {
                    // Only an exact, non-inverted tag match can use FindGameObjectsWithTag; other
                    // checks scan all objects and compare their tags.
                    if (StringValueCheck.IsEqual == nameCheck && nameIsValid)
                    {
                        var objs = GameObject.FindGameObjectsWithTag(tmpName);
                        if(objs != null && objs.Length > 0)
                        {
                            // Without a range, this branch is only reached with multiple set, so
                            // every tagged object is taken.
                            if(null == tmpRange)
                            {
                                list.AddRange(objs);
                            }
                            else
                            {
                                for(int i=0; i<objs.Length; i++)
                                {
                                    if (objs[i] != null && tmpRange.Check(rangeCheck, position, objs[i], schematic))
                                    {
                                        list.Add(objs[i]);
                                        // tmpRange is never null here, so only useNearest keeps
                                        // the scan going for a single result.
                                        if (!multiple && !useNearest)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        var objs = Object.FindObjectsOfType<GameObject>();
                        if(objs != null && objs.Length > 0)
                        {
                            for (int i = 0; i < objs.Length; i++)
                            {
                                // Tags use the same CheckValue rule as names, so Starts With, Ends
                                // With and Contains work on tags here.
                                if (objs[i] != null && nameIsValid == ValueHelper.CheckValue(objs[i].tag, tmpName, nameCheck) && (tmpRange == null || tmpRange.Check(rangeCheck, position, objs[i], schematic)))
                                {
                                    list.Add(objs[i]);
                                    if (!multiple && (!useNearest || null == tmpRange))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else if(FindObjectType.Component == type)
                {
                    // The search name is looked up as a type through the reflection handler; a
                    // null result adds nothing.
                    var componentType = Maki.ReflectionHandler.GetTypeOrInterface(tmpName, typeof(Component));
                    if(componentType != null)
                    {
                        var objs = Object.FindObjectsOfType<GameObject>();
                        if(objs != null && objs.Length > 0)
                        {
                            for(int i=0; i<objs.Length; i++)
                            {
                                // An object qualifies when GetComponent finds the resolved type on
                                // the object itself; children are not searched.
                                if (objs[i] != null && null != objs[i].GetComponent(componentType) && (tmpRange == null || tmpRange.Check(rangeCheck, position, objs[i], schematic)))
                                {
                                    list.Add(objs[i]);
                                    if (!multiple && (!useNearest || null == tmpRange))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Single result with no range: the first match is enough, so each case stops after
                // one object.
                if (FindObjectType.Name == type)
                {
                    if (StringValueCheck.IsEqual == nameCheck && nameIsValid)
                    {
                        // GameObject.Find takes an exact name and accepts '/'-separated paths to
                        // reach child objects. A miss adds nothing.
                        var obj = GameObject.Find(tmpName);
                        if (null != obj)
                        {
                            list.Add(obj);
                        }
                    }
                    else
                    {
                        // Non-exact or inverted name checks scan all objects and take the first
                        // passing one, in the order FindObjectsOfType returns them.
                        var objs = Object.FindObjectsOfType<GameObject>();
                        if (objs != null && objs.Length > 0)
                        {
                            for (int i = 0; i < objs.Length; i++)
                            {
                                if (objs[i] != null && nameIsValid == ValueHelper.CheckValue(objs[i].name, tmpName, nameCheck))
                                {
                                    list.Add(objs[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (FindObjectType.Tag == type)
                {
                    if (StringValueCheck.IsEqual == nameCheck && nameIsValid)
                    {
                        var obj = GameObject.FindGameObjectWithTag(tmpName);
                        if (null != obj)
                        {
                            list.Add(obj);
                        }
                    }
                    else
                    {
                        var objs = Object.FindObjectsOfType<GameObject>();
                        if (objs != null && objs.Length > 0)
                        {
                            for (int i = 0; i < objs.Length; i++)
                            {
                                if (objs[i] != null && nameIsValid == ValueHelper.CheckValue(objs[i].tag, tmpName, nameCheck))
                                {
                                    list.Add(objs[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (FindObjectType.Component == type)
                {
                    var componentType = Maki.ReflectionHandler.GetTypeOrInterface(tmpName, typeof(Component));
                    if (componentType != null)
                    {
                        var objs = Object.FindObjectsOfType<GameObject>();
                        if (objs != null && objs.Length > 0)
                        {
                            for (int i = 0; i < objs.Length; i++)
                            {
                                if (objs[i] != null && null != objs[i].GetComponent(componentType))
                                {
                                    list.Add(objs[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Nearest pick: keeps the in-range entry with the smallest distance reported by the
            // range check. Example: distances 5, 2 and 8 leave only the second entry. An empty
            // list leaves index at -1, and nothing changes.
            if(!multiple && null != tmpRange && useNearest)
            {
                var index = -1;
                var closest = float.PositiveInfinity;
                var distance = closest;
                for(int i=0; i<list.Count; i++)
                {
                    // distance is passed by ref and compared after the call, so the value the
                    // check leaves in it decides the ranking.
                    tmpRange.Check(rangeCheck, position, list[i], ref distance);
                    if (distance < closest)
                    {
                        closest = distance;
                        index = i;
                    }
                }
                // index is only set inside the loop, so this check just guards the case where no
                // entry won.
                if(index >= 0 && index < list.Count)
                {
                    var obj = list[index];
                    list.Clear();
                    list.Add(obj);
                }
            }
        }
        /// <summary>
        /// Example: multiple on with type Name gives 'All Name ' followed by the name's own
        /// summary.
        /// </summary>
        public override string ToString()
        {
            return (multiple ? "All " : "") + type.ToString() + " " + name.ToString();
        }
    }
}
