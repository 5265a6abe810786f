/*
 * Collects two object selections from the schematic, measures the distance of every non-null
 * from/to pair and tests it against a configured value check, then continues the schematic on the
 * success or failure branch. Execute owns both pooled lists: it fetches them, passes them to
 * DoCheck, and returns both to the pool before calling NodeFinished. The Needed setting decides
 * whether every pair or any single pair must pass. The node also supplies a summary string and a
 * color for the editor.
 */
using static VeldaRia.Makinom.Maki;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Node that compares distances between two object selections and branches to Success or
    /// Failed.
    /// </summary>
    [EditorHelp("Check Distance", @"The distance between two objects is checked against a value.
If the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
    [NodeInfo("Movement/Movement", "Check/Movement")]
    public class CheckDistanceNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// Each object of this selection is paired with every object of the To selection, so 2 and
        /// 3 objects give up to 6 checked pairs.
        /// </summary>
        [EditorTitleLabel("From Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorSeparator]
        [EditorTitleLabel("To Object")]
        public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

        [EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Check")]
        public Needed needed = Needed.All;

        [EditorHelp("Ignore Distance", @"The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
        public AxisBool ignoreDistance = new AxisBool();

        [EditorHelp("Ignore Radius", "The radius of the game objects will be ignored.", "")]
        public bool ignoreRadius = true;

        /// <summary>
        /// The schematic is passed along with each distance, so the compared value or range is
        /// resolved at run time for every pair.
        /// </summary>
        [EditorHelp("Check Type", @"Checks if the distance is equal, not equal, less or greater than the defined distance.
Range inclusive checks if the distance is between two defined values, including the values.
Range exclusive checks if the distance is between two defined values, excluding the values.
Approximately checks if the distance is similar to the defined value.", "")]
        public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

        public CheckDistanceNode()
        {
        }

        /// <summary>
        /// Both lists go back to the pool on either branch, once the check no longer needs them.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // DoCheck only reads these lists. They stay valid until they are added back to the
            // pool after the check, so nothing may hold them past Execute.
            List<GameObject> from = usedObject.GetObjects(schematic);
            List<GameObject> to = usedObject2.GetObjects(schematic);

            if (DoCheck(from, to, schematic))
            {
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
        /// Checks every from/to pair. With All, the first failing pair returns false. With One, the
        /// first passing pair returns true. If no pair is checked (empty lists or only nulls), the
        /// result is false, so All fails.
        /// </summary>
        private bool DoCheck(List<GameObject> from, List<GameObject> to, Schematic schematic)
        {
            // Only a passing pair sets this to true under All. So All returns true only if at
            // least one pair was checked and none failed.
            bool isValid = false;

            for (int fromIndex = 0; fromIndex < from.Count; fromIndex++)
            {
                if (from[fromIndex] != null)
                {
                    for (int toIndex = 0; toIndex < to.Count; toIndex++)
                    {
                        // Null entries, such as destroyed objects, are skipped rather than counted
                        // as failures. A selection holding only nulls therefore ends with the
                        // initial false.
                        if (to[toIndex] != null)
                        {
                            // The ignored axes and the object radius are handled inside the
                            // distance calculation.
                            float distance = VectorHelper.Distance(from[fromIndex], to[toIndex], ignoreDistance, ignoreRadius);

                            if (check.Check(distance, schematic))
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
                                // Under One, a failing pair is ignored and the scan goes on. For
                                // example, pairs that fail, fail and then pass return true on the
                                // third.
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
            // The summary takes the form "From - To: check", built from each member's own
            // ToString.
            return usedObject.ToString() + " - " + usedObject2.ToString() + ": " + check.ToString();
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
