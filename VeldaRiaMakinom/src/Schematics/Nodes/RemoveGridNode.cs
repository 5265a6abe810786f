/*
 * Tears down the grid stored under a key, destroying or releasing its cell objects, and removes
 * the grid from the game's grid registry. A missing grid is skipped, and control continues to the
 * next node either way.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Remove Grid", "Removes a grid and optionally destroys all game objects of the grid cells.", "")]
    [NodeInfo("Game Object/Grid")]
    public class RemoveGridNode : BaseSchematicNode
    {
        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
        public StringValue<SchematicObjectSelection> gridKey = new StringValue<SchematicObjectSelection>();
        [EditorHelp("Destroy Cells", "Destroy the game objects of the grid cells.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.", "")]
        public bool destroyCells = true;

        public override void Execute(Schematic schematic)
        {
            string key = gridKey.GetValue(schematic);
            GameObjectGrid grid = Maki.Game.GetGrid(key);
            if (grid != null)
            {
                // The grid is torn down first, while it is still reachable. Only then is it
                // removed from the registry, using the same evaluated key.
                grid.Destroy(destroyCells);
                Maki.Game.RemoveGrid(key);
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return gridKey.ToString() + (destroyCells ? ": Destroy" : "");
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
