/*
 * Sets the global gravity vector of either the 3D or the 2D physics engine from a configured
 * vector value, then passes control to the next node in the same call. The change affects every
 * rigidbody of that physics type, not only objects picked by the schematic.
 */
using VeldaRia.Makinom.Components;
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Change Gravity", @"Changes " + nameof(UnityEngine.Physics) + ".gravity or " + nameof(UnityEngine.Physics2D) + @".gravity.
The gravity influences all game objects with a '" + nameof(UnityEngine.Rigidbody) + "' or '" + nameof(UnityEngine.Rigidbody2D) + "' component.", "")]
    [NodeInfo("Movement/Movement", "Function")]
    public class ChangeGravityNode : BaseSchematicNode
    {
        [EditorHelp("Use 2D", "Change Physics2D.gravity instead of Physics.gravity.", "")]
        public bool use2D = false;

        [EditorSeparator]
        [EditorTitleLabel("Gravity Value")]
        public Vector3Value<SchematicObjectSelection> gravity = new Vector3Value<SchematicObjectSelection>(typeof(Vector3Value_Gravity3DType<SchematicObjectSelection>));

        public ChangeGravityNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            if (use2D)
            {
                // Physics2D.gravity is a Vector2, so Unity's implicit conversion drops the z
                // component of the value.
                Physics2D.gravity = gravity.GetValue(schematic);
            }
            else
            {
                Physics.gravity = gravity.GetValue(schematic);
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The suffix shows in the editor summary which physics engine the node targets.
            return gravity.ToString() + (use2D ? ", 2D" : ", 3D");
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
