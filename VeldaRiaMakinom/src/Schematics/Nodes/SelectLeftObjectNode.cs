/*
 * Replaces the current selection with the selectable object that Game.Interactions finds to the
 * left of a current object, as seen from a user object and limited by a range. The node then
 * always continues through next.
 */
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Select Left Object", "Selects the next selectable game object to the left of another game object.\nObjects with a 'Selectable Object' component attached are selectable.", "")]
    [NodeInfo("Game Object/Selected Object")]
    public class SelectLeftObjectNode : BaseSchematicNode
    {
        [EditorTitleLabel("User Object")]
        [EditorLabel("The object that will be used for the left check.")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorSeparator]
        [EditorTitleLabel("Current Object")]
        [EditorLabel("The currently used object - objects left of it will be used.")]
        public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
        [EditorSeparator]
        [EditorTitleLabel("Selection Range")]
        public RangeValue range = new RangeValue();

        public override void Execute(Schematic schematic)
        {
            // Each selection is resolved to a single object when the node runs, and whatever
            // GetLeftSelectable returns becomes the new selection.
            Game.Interactions.Selected = Game.Interactions.GetLeftSelectable(usedObject.GetObject(schematic), usedObject2.GetObject(schematic), range);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + usedObject2.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
