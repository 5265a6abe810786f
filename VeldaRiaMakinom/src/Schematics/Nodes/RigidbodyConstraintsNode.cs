/*
 * Applies one combined set of freeze constraints to the Rigidbody of every selected object, or to
 * its Rigidbody2D when is2D is set. The entries of the chosen array are merged into one flag value
 * before any object is touched. Objects that are null or lack the matching component are left
 * alone. The list goes back to the pool and the node finishes in the same call.
 */
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Constraints", "Changes the contraints of a 'Rigidbody' (or 'Rigidbody2D').", "")]
    [NodeInfo("Game Object/Rigidbody")]
    public class RigidbodyConstraintsNode : BaseSchematicNode
    {
        [EditorHelp("Use 2D", "Uses a Rigidbody2D component.\nIf disabled, a normal Rigidbody (3D) component will be used.", "")]
        public bool is2D = false;

        [EditorHelp("Constraints", "Select the constraints you want to use.", "")]
        [EditorCondition("is2D", false)]
        [EditorArray("Add Constraint", "Adds an additional contraint.", "", "Remove", "Removes this contraint", "", isHorizontal = true, noRemoveCount = 1)]
        public RigidbodyConstraints[] constraints = new RigidbodyConstraints[1];

        [EditorHelp("Constraints", "Select the constraints you want to use.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        [EditorArray("Add Constraint", "Adds an additional contraint.", "", "Remove", "Removes this contraint", "", isHorizontal = true, noRemoveCount = 1)]
        public RigidbodyConstraints2D[] constraints2D = new RigidbodyConstraints2D[1];

        [EditorSeparator]
        [EditorTitleLabel("Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // When the data holds an int under "constraints", the single stored values are read
            // into the first element of both arrays, and any further elements stay as they are.
            if (data.Contains<int>("constraints"))
            {
                data.Get("constraints", ref constraints[0]);
                data.Get("constraints2D", ref constraints2D[0]);
            }
        }

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);

            if (is2D)
            {
                RigidbodyConstraints2D constraints2D = this.constraints2D[0];
                // Same merge as the 3D branch, over RigidbodyConstraints2D values.
                for (int c = 1; c < this.constraints2D.Length; c++)
                {
                    constraints2D = (RigidbodyConstraints2D)((int)constraints2D | (int)this.constraints2D[c]);
                }

                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        var rb = list[i].GetComponent<Rigidbody2D>();
                        if (rb != null)
                        {
                            rb.constraints = constraints2D;
                        }
                    }
                }
            }
            else
            {
                RigidbodyConstraints constraints = this.constraints[0];
                // Entries are combined by bitwise OR: for example FreezePositionX (2) and
                // FreezePositionY (4) give 6. Duplicate entries change nothing.
                for (int c = 1; c < this.constraints.Length; c++)
                {
                    constraints = (RigidbodyConstraints)((int)constraints | (int)this.constraints[c]);
                }

                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        var rb = list[i].GetComponent<Rigidbody>();
                        if (rb != null)
                        {
                            rb.constraints = constraints;
                        }
                    }
                }
            }

            // Also reached with an empty list; pooling and finishing do not depend on how many
            // objects were changed.
            Maki.Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
