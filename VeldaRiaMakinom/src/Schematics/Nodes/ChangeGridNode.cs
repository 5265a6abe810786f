/*
 * Resizes a grid stored under a key to a new per-axis cell count and then passes control to the
 * next node. The key and size are read from the schematic's values at run time. A missing grid is
 * ignored rather than treated as a failure.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Change Grid Size", "Changes the size of a grid and optionally destroys game objects of removed grid cells.", "")]
    [NodeInfo("Game Object/Grid")]
    public class ChangeGridNode : BaseSchematicNode
    {
        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
        public StringValue<SchematicObjectSelection> gridKey = new StringValue<SchematicObjectSelection>();
        [EditorHelp("Destroy Cells", "Destroy the game objects of removed grid cells.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.", "")]
        public bool destroyCells = true;

        [EditorSeparator]
        [EditorTitleLabel("Grid Size")]
        [EditorLabel("Each axis (X, Y, Z) defines the equivalent maximum index of the grid, e.g. X=10, Y=5, Z=1 is a 2-dimensional grid with a size of 10x5.\nThe minimum size per axis is 1, the axes will be converted to integer numbers.")]
        public Vector3Value<SchematicObjectSelection> size = new Vector3Value<SchematicObjectSelection>(Vector3.one);

        public override void Execute(Schematic schematic)
        {
            // The key is evaluated on every execution, so a key taken from variables can point at
            // a different grid each time.
            GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(schematic));
            if (grid != null)
            {
                Vector3 sizeValue = size.GetValue(schematic);
                // The casts truncate toward zero, so a size of (10.7, 5.2, 1) becomes 10 x 5 x 1.
                // destroyCells decides what happens to objects in cells that fall outside the new
                // size.
                grid.ChangeSize((int)sizeValue.x, (int)sizeValue.y, (int)sizeValue.z, destroyCells);
            }
            // Reached whether or not the grid was found, so this node never branches.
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
