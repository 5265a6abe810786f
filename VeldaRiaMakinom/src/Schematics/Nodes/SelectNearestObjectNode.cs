/*
 * Replaces the current selection with the selectable object that Game.Interactions finds nearest
 * to a user object within a range, then continues through next.
 */
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Select Nearest Object", "Selects the nearest selectable game object.\nObjects with a 'Selectable Object' component attached are selectable.", "")]
    [NodeInfo("Game Object/Selected Object")]
    public class SelectNearestObjectNode : BaseSchematicNode
    {
        [EditorTitleLabel("User Object")]
        [EditorLabel("The object that will be used for the nearest check.")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorSeparator]
        [EditorTitleLabel("Selection Range")]
        public RangeValue range = new RangeValue();

        public override void Execute(Schematic schematic)
        {
            // The user object is resolved when the node runs, and whatever GetNearestSelectable
            // returns is stored as the selection.
            Game.Interactions.Selected = Game.Interactions.GetNearestSelectable(usedObject.GetObject(schematic), range);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
