/*
 * Builds a new game object grid from the evaluated key, per-axis size, world position, rotation
 * and cell spacing. It then stores the grid in the game's grid registry under that key. The grid
 * nodes that take a key look the grid up through the same registry.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Create Grid", "Creates a game object grid.", "")]
    [NodeInfo("Game Object/Grid")]
    public class CreateGridNode : BaseSchematicNode
    {
        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
        public StringValue<SchematicObjectSelection> gridKey = new StringValue<SchematicObjectSelection>();

        [EditorSeparator]
        [EditorTitleLabel("Grid Size")]
        [EditorLabel("Each axis (X, Y, Z) defines the equivalent maximum index of the grid, e.g. X=10, Y=5, Z=1 creates a 2-dimensional grid with a size of 10x5.\nThe minimum size per axis is 1, the axes will be converted to integer numbers.")]
        public Vector3Value<SchematicObjectSelection> size = new Vector3Value<SchematicObjectSelection>(Vector3.one);
        [EditorSeparator]
        [EditorTitleLabel("Grid Position")]
        [EditorLabel("The world position of grind index X=0, Y=0, Z=0.")]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorTitleLabel("Grid Rotation")]
        public Vector3Value<SchematicObjectSelection> rotation = new Vector3Value<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorTitleLabel("Cell Position")]
        [EditorLabel("The position of the individual grid cells within the grid's local space.\nWill be multiplied by the indexes of the cell.")]
        public Vector3Value<SchematicObjectSelection> cellPosition = new Vector3Value<SchematicObjectSelection>(Vector3.one);

        public override void Execute(Schematic schematic)
        {
            string key = gridKey.GetValue(schematic);
            Vector3 sizeValue = size.GetValue(schematic);
            // Size axes are truncated, so (3.9, 2, 1) gives 3 x 2 x 1. The key is evaluated once
            // and used both to construct the grid and to register it, so the two always agree.
            GameObjectGrid grid = new GameObjectGrid(key, (int)sizeValue.x, (int)sizeValue.y, (int)sizeValue.z, position.GetValue(schematic), rotation.GetValue(schematic), cellPosition.GetValue(schematic));
            // Registration happens after construction, so the grid is reachable by key only once
            // it is built. The node then continues to the next node.
            Maki.Game.SetGrid(key, grid);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return gridKey.ToString() + ": " + size.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
