/*
 * Stops machine components, either across the whole scene or on selected game objects. A scope
 * decides whether one component or all of them are picked on each object. Single scopes go through
 * ComponentHelper.GetSingle and the rest through GetAll, and StopMachine is called on each
 * component found. On the selection path, the object list is returned to the pool after the loop.
 */
using System.Collections.Generic;
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Stop Machine Component", "Stops machine components on a game object.", "")]
    [NodeInfo("Machine")]
    public class StopMachineComponentNode : BaseSchematicNode
    {
        /// <summary>
        /// When on, the object selection and scope are not used.
        /// </summary>
        [EditorHelp("All Machines", "All available machine components in the scene will be stopped.", "")]
        [EditorTitleLabel("Machine Object")]
        public bool all = false;

        [EditorCondition("all", false)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// ComponentHelper.IsSingleScope splits these values between the single-component and
        /// all-component paths in Execute.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
        [EditorEndCondition]
        public ComponentScope scope = ComponentScope.All;

        public override void Execute(Schematic schematic)
        {
            if (all)
            {
                // Unity's FindObjectsOfType scans the loaded scenes for active components on each
                // execution.
                BaseMachineComponent[] comps = Object.FindObjectsOfType<BaseMachineComponent>();
                for (int i = 0; i < comps.Length; i++)
                {
                    // Null entries are skipped before StopMachine is called.
                    if (comps[i] != null)
                    {
                        comps[i].StopMachine();
                    }
                }
            }
            else
            {
                // The list comes from the selection and is returned to the game object list pool
                // only at the end of this branch.
                List<GameObject> machineGameObjects = usedObject.GetObjects(schematic);
                for (int i = 0; i < machineGameObjects.Count; i++)
                {
                    if (machineGameObjects[i] != null)
                    {
                        // With a single scope at most one component per object is stopped; with an
                        // all scope, every component returned is.
                        if (ComponentHelper.IsSingleScope(scope))
                        {
                            // A null result means no component in scope, and nothing is stopped
                            // for that object.
                            BaseMachineComponent comp = ComponentHelper.GetSingle<BaseMachineComponent>(machineGameObjects[i], scope);
                            if (comp != null)
                            {
                                comp.StopMachine();
                            }
                        }
                        else
                        {
                            // GetAll's result is checked for null before the loop.
                            BaseMachineComponent[] comps = ComponentHelper.GetAll<BaseMachineComponent>(machineGameObjects[i], scope);
                            if (comps != null)
                            {
                                for (int j = 0; j < comps.Length; j++)
                                {
                                    if (comps[j] != null)
                                    {
                                        comps[j].StopMachine();
                                    }
                                }
                            }
                        }
                    }
                }
                // Returned to the pool once every selected object has been handled.
                Maki.Pooling.GameObjectLists.Add(machineGameObjects);
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Shows "All" in place of the object selection.
            return all ? "All" : usedObject.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
