/*
 * Empties a set of grid cells by destroying or unmounting their game objects, one cell at a time.
 * Execute resolves the grid and cells and starts a Runtime. The Runtime walks the list by index,
 * either calling itself directly or asking the schematic to call it again after a delay.
 * waitBetween decides whether the next node runs after the last cell or straight after the first
 * Continue.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Remove Grid Cell", "Removes the game objects of grid cells and optionally destroys them.", "")]
    [NodeInfo("Game Object/Grid")]
    public class RemoveGridCellNode : BaseSchematicNode
    {
        [EditorHelp("Destroy Cells", "Destroy the game objects of the grid cells.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.", "")]
        public bool destroyCells = true;

        [EditorHelp("Time Between (s)", "The time in seconds between removing two cells.\nOnly used if greater than 0 and more than one cell will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all cells to be removed before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        [EditorFoldout("Grid Settings", "Settings for the grids cells that will be used.", "")]
        [EditorEndFoldout]
        public GridIndex<SchematicObjectSelection> gridIndex = new GridIndex<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            GameObjectGrid grid = gridIndex.GetGrid(schematic);
            List<GridCell> cells = gridIndex.GetCells(grid, schematic);
            // An empty cell list finishes at once. The Runtime reads the first cell without
            // checking the count, so it depends on this check.
            if (cells.Count > 0)
            {
                new Runtime(this, schematic, grid, cells).Continue();
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            return gridIndex.ToString() + (destroyCells ? ": Destroy" : "");
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }

        public class Runtime : SchematicRuntimeNode<RemoveGridCellNode>
        {
            GameObjectGrid grid;
            List<GridCell> cells;
            int index = 0;
            float timeBetween = 0;

            public Runtime(RemoveGridCellNode settings, Schematic schematic, GameObjectGrid grid, List<GridCell> cells) : base(settings, schematic)
            {
                this.grid = grid;
                this.cells = cells;
                // The delay is evaluated once per run, when the Runtime is created.
                this.timeBetween = this.settings.timeBetweenValue.GetValue(this.schematic);
            }

            public override void Continue()
            {
                // Blocked cells keep their object, and null or empty cells are skipped. Every one
                // of them still advances the index and still costs a delay.
                if (cells[index] != null && !cells[index].Blocked && cells[index].GameObject != null)
                {
                    if (settings.destroyCells)
                    {
                        UnityWrapper.Destroy(cells[index].GameObject);
                    }
                    else if (cells[index].GameObject.transform.parent == grid.GameObject.transform)
                    {
                        cells[index].GameObject.transform.SetParent(null);
                    }
                    // The reference is cleared in both modes, so the cell counts as empty
                    // afterwards even if its object still exists in the scene.
                    cells[index].GameObject = null;
                }

                index++;
                if (index < cells.Count)
                {
                    // Example: 3 cells with a delay of 1 s are handled as follows. Cell 0 is
                    // handled immediately, cell 1 after 1 s and cell 2 after 2 s; if waiting, the
                    // next node then runs. Without a delay, all cells are handled inside this
                    // call.
                    if (timeBetween > 0)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else
                {
                    // If not waiting, Execute already finished the node, so no second NodeFinished
                    // is made.
                    if (settings.waitBetween)
                    {
                        schematic.NodeFinished(settings.next);
                    }
                }
            }
        }
    }
}
