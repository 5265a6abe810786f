/*
 * Sets the RigidbodyType2D of 2D rigidbodies gathered from the selected objects through a
 * component scope, then continues to next. Execute collects the Rigidbody2D components once and
 * gives each non-null one the same configured type. There is no failure branch, so finding no
 * bodies does nothing and the node still moves on.
 */
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody2D Body Type", "Changes the physical behaviour type (body type) of a 'Rigidbody2D'.", "")]
    [NodeInfo("Game Object/Rigidbody")]
    public class Rigidbody2DBodyTypeNode : BaseSchematicNode
    {
        /// <summary>
        /// Defaults to Static, so a newly added node makes bodies immovable by physics unless
        /// another type is picked.
        /// </summary>
        [EditorHelp("Body Type", "Select the type that should be used.", "")]
        public RigidbodyType2D type = RigidbodyType2D.Static;

        [EditorSeparator]
        [EditorTitleLabel("Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// The Single scope takes one body per object, and the All scopes can return several.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of rigidbodies that will be used:\n- Single: A single rigidbody attached to the game object.\n- In Children: A single rigidbody attached to the game object or any child object.\n- In Parent: A single rigidbody attached to the game object or any parent object.\n- From Root: A single rigidbody attached to the game object's root or any child object (from the root).\n- All: All rigidbodies attached to the game object.\n- All In Children: All rigidbodies attached to the game object and child objects.\n- All In Parent: All rigidbodies attached to the game object and parent objects.\n- All From Root: All rigidbodies attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;

        /// <summary>
        /// Sets the body type on every Rigidbody2D found within the chosen scope.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // Several bodies per object are possible with the All scopes; each gets the same type.
            var list = usedObject.GetAllComponents<Rigidbody2D>(schematic, scope);
            for (int i = 0; i < list.Count; i++)
            {
                // Null entries are skipped without stopping the loop.
                if (list[i] != null)
                {
                    // Changing bodyType alters how the body reacts to forces and collisions from
                    // then on.
                    list[i].bodyType = type;
                }
            }
            // The node finishes straight after the loop, with no delay between bodies.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Shows the object selection and the chosen body type.
            return usedObject.ToString() + ": " + type.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
