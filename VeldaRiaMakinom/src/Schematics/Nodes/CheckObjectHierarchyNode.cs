/*
 * Tests whether the selected game objects have a parent, a child, or both, and sends control to
 * the success or failure link. Execute gathers the objects. The list overload of Check combines
 * per-object results according to the Needed setting, and the Transform overload tests one
 * object's hierarchy. The object list is returned to the pool on both branches before the
 * schematic moves on.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Check Object Hierarchy", "Checks if a game object has a parent or child object (or both).\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Game Object/Game Object", "Check/Game Object")]
    public class CheckObjectHierarchyNode : BaseSchematicCheckNode
    {
        [EditorSeparator]
        [EditorTitleLabel("Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Check", "Select what will be checked for:\n- Parent: The game object must have a parent object.\n- Child: The game object must have a child object.\n- Parent And Child: The game object must have a parent object and a child object.", "")]
        public HierarchyCheckType checkType = HierarchyCheckType.Parent;
        [EditorHelp("Needed", "Either all or only one of the game object's checks must be valid.", "")]
        public Needed needed = Needed.One;

        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);
            if (Check(list))
            {
                // Both branches return the list before NodeFinished, so the pooled list is
                // released whichever way the check goes.
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(next);
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// An empty list always fails. With One, the first non-null object that passes returns
        /// true, and if none passes the result is false. With All, the first non-null object that
        /// fails returns false. Null entries are skipped, so a list holding only nulls passes.
        /// </summary>
        private bool Check(List<GameObject> list)
        {
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        if (Check(list[i].transform))
                        {
                            if (Needed.One == needed)
                            {
                                return true;
                            }
                        }
                        else if (needed == Needed.All)
                        {
                            return false;
                        }
                    }
                }
                if (needed == Needed.All)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any checkType other than the three listed falls through to false.
        /// </summary>
        private bool Check(Transform transform)
        {
            if (checkType == HierarchyCheckType.Parent)
            {
                return transform.parent != null;
            }
            else if (HierarchyCheckType.Child == checkType)
            {
                return transform.childCount > 0;
            }
            else if (HierarchyCheckType.ParentAndChild == checkType)
            {
                // Example: an object under a parent but with no children passes Parent, fails
                // Child and fails ParentAndChild.
                return transform.parent != null && transform.childCount > 0;
            }
            return false;
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + checkType.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
