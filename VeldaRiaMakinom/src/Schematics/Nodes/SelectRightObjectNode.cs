/*
 * Moves the selection held by Game.Interactions to whatever GetRightSelectable returns for a user
 * object, a current object and a range, then continues to next. Both objects are resolved from the
 * schematic each time the node runs, and there is no failure branch.
 */
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Select Right Object", "Selects the next selectable game object to the right of another game object.\nObjects with a 'Selectable Object' component attached are selectable.", "")]
    [NodeInfo("Game Object/Selected Object")]
    public class SelectRightObjectNode : BaseSchematicNode
    {
        [EditorTitleLabel("User Object")]
        [EditorLabel("The object that will be used for the right check.")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorSeparator]
        [EditorTitleLabel("Current Object")]
        [EditorLabel("The currently used object - objects left of it will be used.")]
        public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
        /// <summary>
        /// Passed straight to GetRightSelectable without being changed here.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Selection Range")]
        public RangeValue range = new RangeValue();

        /// <summary>
        /// The user object gives the range reference and the current object the starting point for
        /// the right check.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // A null result replaces the selection, leaving nothing selected.
            Game.Interactions.Selected = Game.Interactions.GetRightSelectable(usedObject.GetObject(schematic), usedObject2.GetObject(schematic), range);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Shows the user object and the current object, separated by a colon.
            return usedObject.ToString() + ": " + usedObject2.ToString();
        }

        /// <summary>
        /// The same editor colour as the other game object nodes.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
