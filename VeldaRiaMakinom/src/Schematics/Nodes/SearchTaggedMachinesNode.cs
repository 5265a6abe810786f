/*
 * Collects game objects that carry active, enabled tagged machine components with matching tags,
 * optionally filtered by distance to a position, and writes them into selected data. Candidates
 * come from the static TaggedMachineComponent.Available list. Each component's start settings
 * check the tag array with the Needed mode. The result list is taken from the game object list
 * pool, handed to dataChange and then returned to the pool. When the change is a clear, no search
 * runs and null is passed instead.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Search Tagged Machines", "Searches for game objects with 'Tagged Machine' components (using defined tags) in the scene and uses them to change selected data.\nSelected data can be used to store different data, e.g. a game object or a list of game objects.", "")]
    [NodeInfo("Machine")]
    public class SearchTaggedMachinesNode : BaseSchematicNode
    {
        /// <summary>
        /// The editor auto-initializes this field and shows it only when a range check is selected.
        /// Execute reads it only when rangeCheck is not None.
        /// </summary>
        [EditorCondition("rangeCheck", RangeCheckType.None)]
        [EditorElseCondition]
        [EditorAutoInit]
        public RangeValue range;

        /// <summary>
        /// Evaluated once per execution, and only when a range check is selected.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Position")]
        [EditorEndCondition]
        [EditorAutoInit]
        public Vector3Value<SchematicObjectSelection> position;

        /// <summary>
        /// Receives the found objects. Its IsClear state decides whether a search runs at all.
        /// </summary>
        public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

        /// <summary>
        /// With this on, two tagged components under one hierarchy map to the same root object,
        /// which appears only once in the result.
        /// </summary>
        [EditorHelp("Use Root", "Use the root game object of the tagged machine's game object.", "")]
        [EditorCondition("objectChange.changeType", ListChangeType.Clear)]
        [EditorElseCondition]
        public bool useRoot = false;

        /// <summary>
        /// None takes the first loop in Execute, which skips both the position lookup and the range
        /// test.
        /// </summary>
        [EditorHelp("Check Range", "Check the game object's distance to a defined position:\n- None: Don't check the distance.\n- In Range: The game object must be within a defined range (i.e. range - threshold).\n- Out Of Range: The game object must be outside a defined range (i.e. range + threshold).", "")]
        [EditorSeparator]
        [EditorTitleLabel("Range Settings")]
        public RangeCheckType rangeCheck = RangeCheckType.None;

        /// <summary>
        /// Passed with the tag array to each component's CheckTags.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the tags must match.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Tag Settings")]
        public Needed needed = Needed.One;

        /// <summary>
        /// Starts empty; CheckTags decides what an empty array matches.
        /// </summary>
        [EditorHelp("Tag", "Define the tag that will be used to search 'Tagged Machine' components.\nIf the tags of the machine match this tag, it will be used.", "")]
        [EditorEndCondition]
        [EditorArray("Add Tag", "Adds a tag that will be used to search 'Tagged Machine' components.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
        public string[] tag = new string[0];

        public override void Execute(Schematic schematic)
        {
            // A clear needs no objects, so the scene's tagged machines are not scanned.
            if (dataChange.IsClear)
            {
                dataChange.Change(null, schematic, true);
            }
            else
            {
                // Pooled list, filled below and returned to the pool after dataChange has received
                // it.
                List<GameObject> machineGameObjects = Maki.Pooling.GameObjectLists.Get();
                List<TaggedMachineComponent> available = TaggedMachineComponent.Available;
                // The two loops differ only in the range test, so the position is evaluated only
                // when a range check is selected.
                if (rangeCheck == RangeCheckType.None)
                {
                    for (int i = 0; i < available.Count; i++)
                    {
                        // Null entries in Available, disabled components and components on
                        // inactive objects are skipped before any tag check.
                        if (available[i] != null && available[i].isActiveAndEnabled && available[i].settings.startSetting.CheckTags(tag, needed))
                        {
                            GameObject go = useRoot ? available[i].transform.root.gameObject : available[i].gameObject;
                            // Contains keeps each game object in the list at most once, even when
                            // several matching components lead to it.
                            if (!machineGameObjects.Contains(go))
                            {
                                machineGameObjects.Add(go);
                            }
                        }
                    }
                }
                else
                {
                    Vector3 pos = position.GetValue(schematic);
                    for (int i = 0; i < available.Count; i++)
                    {
                        if (available[i] != null && available[i].isActiveAndEnabled && available[i].settings.startSetting.CheckTags(tag, needed))
                        {
                            GameObject go = useRoot ? available[i].transform.root.gameObject : available[i].gameObject;
                            if (!machineGameObjects.Contains(go))
                            {
                                // Only an object not yet in the list is range-tested. An object
                                // that fails can be tested again when another matching component
                                // leads to it.
                                if (range.Check(rangeCheck, pos, go, schematic))
                                {
                                    machineGameObjects.Add(go);
                                }
                            }
                        }
                    }
                }
                // Handed over before the list goes back to the pool.
                dataChange.Change(machineGameObjects, schematic, true);
                Maki.Pooling.GameObjectLists.Add(machineGameObjects);
            }
            // Reached on both the clear and the search path.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The summary is the data change, a colon, then the tags joined by ", ". For tags A
            // and B the tail reads "A, B".
            StringBuilder sb = new StringBuilder();
            sb.Append(dataChange.ToString()).Append(": ");
            for (int i = 0; i < tag.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(tag[i]);
            }
            return sb.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
