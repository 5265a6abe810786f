/*
 * Stops tagged machine components whose start settings match the tag array under the Needed rule.
 * The components come either from every one listed in TaggedMachineComponent.Available or from
 * selected game objects searched within a scope. Selected objects are resolved into a pooled list,
 * searched with ComponentHelper, and the list is returned to the pool at the end. Every stop goes
 * through StopMachine on the component itself.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Stop Tagged Machine", "Stops 'Tagged Machine' components added to a game object.\nAll tagged machines matching the defined tags will be stopped.", "")]
    [NodeInfo("Machine")]
    public class StopTaggedMachineNode : BaseSchematicNode
    {
        /// <summary>
        /// When on, components come from Available, and the object selection and scope are not used
        /// for the search.
        /// </summary>
        [EditorHelp("All Machines", "All available 'Tagged Machine' components in the scene will be stopped.", "")]
        [EditorTitleLabel("Machine Object")]
        public bool all = false;

        [EditorCondition("all", false)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// ComponentHelper.IsSingleScope decides between the single-component test and the loop
        /// over GetAll results.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
        [EditorEndCondition]
        public ComponentScope scope = ComponentScope.All;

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
        [EditorHelp("Tag", "Define the tag that will be used to stop 'Tagged Machine' components.\nIf the tags of the machine match this tag, it will be stopped.", "")]
        [EditorArray("Add Tag", "Adds a tag that will be used to stop 'Tagged Machine' components.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
        public string[] tag = new string[0];

        public override void Execute(Schematic schematic)
        {
            // Resolved before the branch, so the selection is evaluated and its list returned to
            // the pool even when all is on.
            List<GameObject> machineGameObjects = usedObject.GetObjects(schematic);
            if (all)
            {
                List<TaggedMachineComponent> available = TaggedMachineComponent.Available;
                for (int i = 0; i < available.Count; i++)
                {
                    // No isActiveAndEnabled test is made here; only null entries and the tag check
                    // filter the registered components.
                    if (available[i] != null && available[i].settings.startSetting.CheckTags(tag, needed))
                    {
                        available[i].StopMachine();
                    }
                }
            }
            else
            {
                for (int i = 0; i < machineGameObjects.Count; i++)
                {
                    if (machineGameObjects[i] != null)
                    {
                        // A single scope tests the one component found; other scopes test each
                        // component returned by GetAll.
                        if (ComponentHelper.IsSingleScope(scope))
                        {
                            TaggedMachineComponent comp = ComponentHelper.GetSingle<TaggedMachineComponent>(machineGameObjects[i], scope);
                            // Needs both a found component and a tag match; a component with other
                            // tags keeps running.
                            if (comp != null && comp.settings.startSetting.CheckTags(tag, needed))
                            {
                                comp.StopMachine();
                            }
                        }
                        else
                        {
                            // GetAll's result is checked for null before the loop.
                            TaggedMachineComponent[] comps = ComponentHelper.GetAll<TaggedMachineComponent>(machineGameObjects[i], scope);
                            if (comps != null)
                            {
                                for (int j = 0; j < comps.Length; j++)
                                {
                                    if (comps[j] != null && comps[j].settings.startSetting.CheckTags(tag, needed))
                                    {
                                        comps[j].StopMachine();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returned to the pool on both paths, after the last StopMachine call.
            Maki.Pooling.GameObjectLists.Add(machineGameObjects);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The summary starts with "All: " or the object selection and a colon, followed by the
            // tags joined by ", ".
            StringBuilder sb = new StringBuilder();
            if (all)
            {
                sb.Append("All: ");
            }
            else
            {
                sb.Append(usedObject.ToString()).Append(": ");
            }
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
