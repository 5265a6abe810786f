/*
 * Turns the kinematic flag on or off for each selected object's rigidbody. The wanted value is
 * read once and applied to every object, then the list goes back to the pool and the node
 * finishes.
 */
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Kinematic", "Enables or disables the 'Is Kinematic' setting of a 'Rigidbody' (or 'Rigidbody2D').", "")]
    [NodeInfo("Game Object/Rigidbody")]
    public class RigidbodyKinematicNode : BaseSchematicNode
    {
        [EditorTitleLabel("Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorSeparator]
        [EditorTitleLabel("Enable/Disable Kinematic")]
        public BoolValue<SchematicObjectSelection> kinematic = new BoolValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            bool isKinematic = kinematic.GetValue(schematic);

            var list = usedObject.GetObjects(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    // A 3D Rigidbody takes precedence: when one is found, continue skips the
                    // Rigidbody2D lookup, so an object holding both only has its 3D body changed.
                    // Null objects and objects with neither body are skipped.
                    var rb3d = list[i].GetComponent<Rigidbody>();
                    if (rb3d != null)
                    {
                        rb3d.isKinematic = isKinematic;
                        continue;
                    }

                    var rb2d = list[i].GetComponent<Rigidbody2D>();
                    if (rb2d != null)
                    {
                        rb2d.isKinematic = isKinematic;
                        continue;
                    }
                }
            }
            // Also runs for an empty list, so the node always finishes through next.
            Maki.Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + kinematic.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
