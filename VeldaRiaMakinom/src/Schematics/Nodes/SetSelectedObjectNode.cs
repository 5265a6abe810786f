/*
 * Makes one game object the current selection: its SelectableObject component is taken through
 * ComponentHelper.Get and stored in Game.Interactions.Selected before the node continues through
 * next.
 */
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Set Selected Object", "Selects a game object.\nIf the game object doesn't have a 'Selectable Object' component attached, it will be attached automatically.", "")]
    [NodeInfo("Game Object/Selected Object")]
    public class SetSelectedObjectNode : BaseSchematicNode
    {
        [EditorTitleLabel("Select Object")]
        [EditorLabel("The object that will be selected.")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic)
        {
            // Only the single object from GetObject is used, even where the selection could
            // resolve to several through GetObjects.
            Game.Interactions.Selected = ComponentHelper.Get<Components.SelectableObject>(usedObject.GetObject(schematic));
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
