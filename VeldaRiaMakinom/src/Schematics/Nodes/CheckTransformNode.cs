/*
 * Reads a vector from each selected object through the configured transform value and tests its X,
 * Y and Z components against separate value checks, then continues with the success or failure
 * node. DoCheck combines the per-object results according to needed, and the list is returned to
 * the pool before either branch runs.
 */
using static VeldaRia.Makinom.Maki;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Check Transform", @"An object's position, rotation or scale is checked against a value.
Each axis (X, Y, Z) can be checked individually.
Can also use the change since the last frame as value.
If the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
    [NodeInfo("Movement/Movement", "Check/Movement")]
    public class CheckTransformNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
        public Needed needed = Needed.All;

        /// <summary>
        /// Decides which vector is read from each object; the axis checks below apply to that
        /// vector's components.
        /// </summary>
        public TransformVector3 value = new TransformVector3();

        [EditorHelp("Check X-Axis", "The X-axis of the vector will be checked.", "")]
        [EditorFoldout("X-Axis", "Define if and how the X-axis of the vector will be checked.", "")]
        public bool useX = false;

        [EditorHelp("Check Type", @"Checks if the X-axis value is equal, not equal, less or greater than a value.
Range inclusive checks if the value is between two defined values, including the values.
Range exclusive checks if the value is between two defined values, excluding the values.
Approximately checks if the value is similar to the defined value.", "")]
        [EditorEndFoldout]
        [EditorCondition("useX", true)]
        [EditorEndCondition]
        public ValueCheck<SchematicObjectSelection> checkX = new ValueCheck<SchematicObjectSelection>();

        [EditorHelp("Check Y-Axis", "The Y-axis of the vector will be checked.", "")]
        [EditorFoldout("Y-Axis", "Define if and how the Y-axis of the vector will be checked.", "")]
        public bool useY = false;

        [EditorHelp("Check Type", @"Checks if the Y-axis value is equal, not equal, less or greater than a value.
Range inclusive checks if the value is between two defined values, including the values.
Range exclusive checks if the value is between two defined values, excluding the values.
Approximately checks if the value is similar to the defined value.", "")]
        [EditorEndFoldout]
        [EditorCondition("useY", true)]
        [EditorEndCondition]
        public ValueCheck<SchematicObjectSelection> checkY = new ValueCheck<SchematicObjectSelection>();

        [EditorHelp("Check Z-Axis", "The Z-axis of the vector will be checked.", "")]
        [EditorFoldout("Z-Axis", "Define if and how the Z-axis of the vector will be checked.", "")]
        public bool useZ = false;

        [EditorHelp("Check Type", @"Checks if the Z-axis value is equal, not equal, less or greater than a value.
Range inclusive checks if the value is between two defined values, including the values.
Range exclusive checks if the value is between two defined values, excluding the values.
Approximately checks if the value is similar to the defined value.", "")]
        [EditorEndFoldout]
        [EditorCondition("useZ", true)]
        [EditorEndCondition]
        public ValueCheck<SchematicObjectSelection> checkZ = new ValueCheck<SchematicObjectSelection>();

        public CheckTransformNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);

            // Both branches return the list to the pool first, so nothing here uses it after
            // NodeFinished.
            if (DoCheck(list, schematic))
            {
                Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(next);
            }
            else
            {
                Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// An object passes when every enabled axis check passes, and a disabled axis counts as
        /// passed, so with no axis enabled every non-null object passes. With Needed.One, the first
        /// passing object returns true; with Needed.All, the first failing object returns false.
        /// </summary>
        private bool DoCheck(List<GameObject> list, Schematic schematic)
        {
            // Remains false if the list is empty or holds only nulls, so the node then fails
            // whatever needed is set to.
            bool isValid = false;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    // The vector is read per object, and the axis checks are evaluated through the
                    // schematic on every call, so each object is tested against its own values.
                    Vector3 checkValue = value.GetValue(list[i], schematic);

                    // Example: with useX and useZ on, a passing X check and a failing Z check, Y
                    // is skipped as disabled and the Z branch fails, so under Needed.All the
                    // method returns false at once.
                    if (!useX || checkX.Check(checkValue.x, schematic))
                    {
                        if (!useY || checkY.Check(checkValue.y, schematic))
                        {
                            if (!useZ || checkZ.Check(checkValue.z, schematic))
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
                                // A failing axis ends the loop only under Needed.All; under
                                // Needed.One the next object is tried.
                                if (needed == Needed.All)
                                {
                                    return false;
                                }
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
                    else
                    {
                        if (needed == Needed.All)
                        {
                            return false;
                        }
                    }
                }
            }

            return isValid;
        }

        public override string GetNodeDetails()
        {
            // Only the object selection and the value settings appear in the summary; the axis
            // checks are not listed.
            return usedObject.ToString() + ": " +
                value.ToString();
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
