/*
 * Clears the selection held by Game.Interactions by setting it to null, then continues to next. It
 * has no settings and no failure branch.
 */
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Remove Selected Object", "Removes the currently selected object (i.e. unselects it).", "")]
    [NodeInfo("Game Object/Selected Object")]
    public class RemoveSelectedObjectNode : BaseSchematicNode
    {
        /// <summary>
        /// Clears the selection unconditionally, even when nothing is selected.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            Game.Interactions.Selected = null;
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Fixed text, because the node has no settings to show.
            return "Unselects the selected object.";
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
