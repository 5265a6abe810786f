/*
 * Compares the positions of two object selections pair by pair with a height difference check and
 * branches to the success or failure node. Both lists are fetched, checked and returned to the
 * pool, and then the matching branch is finished, all in one call.
 */
using static VeldaRia.Makinom.Maki;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Check Height Differences", @"Checks if a game object is above or below another game object.
If the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
    [NodeInfo("Movement/Movement", "Check/Movement")]
    public class CheckHeightDifferencesNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("From Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorSeparator]
        [EditorTitleLabel("To Object")]
        public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

        [EditorHelp("Needed", "Either all or only one of the game objects must match the defined check.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Check")]
        public Needed needed = Needed.All;

        [EditorSeparator]
        public HeightDifferenceCheck heightCheck = new HeightDifferenceCheck();

        public CheckHeightDifferencesNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            List<GameObject> from = usedObject.GetObjects(schematic);
            List<GameObject> to = usedObject2.GetObjects(schematic);

            if (DoCheck(from, to))
            {
                // In both branches the lists go back to the pool before NodeFinished is called.
                Pooling.GameObjectLists.Add(from);
                Pooling.GameObjectLists.Add(to);
                schematic.NodeFinished(next);
            }
            else
            {
                Pooling.GameObjectLists.Add(from);
                Pooling.GameObjectLists.Add(to);
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// Tests every non-null from object against every non-null to object, so 2 and 3 objects
        /// give up to 6 checks. With Needed.One, the first passing pair returns true. With
        /// Needed.All, the first failing pair returns false, and a true result needs at least one
        /// passing pair.
        /// </summary>
        private bool DoCheck(List<GameObject> from, List<GameObject> to)
        {
            // Stays false when no pair was checked, so empty lists or lists of only nulls fail
            // under either setting.
            bool isValid = false;

            for (int fromIndex = 0; fromIndex < from.Count; fromIndex++)
            {
                if (from[fromIndex] != null)
                {
                    for (int toIndex = 0; toIndex < to.Count; toIndex++)
                    {
                        if (to[toIndex] != null)
                        {
                            // Only world positions are compared; rotation and scale play no part.
                            if (heightCheck.Check(from[fromIndex].transform.position, to[toIndex].transform.position))
                            {
                                if (Needed.One == needed)
                                {
                                    return true;
                                }
                                else
                                {
                                    isValid = true;
                                }
                            }
                            else
                            {
                                if (needed == Needed.All)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            return isValid;
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + " - " + usedObject2.ToString() + ": " + heightCheck.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }
    }
}
