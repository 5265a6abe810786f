/*
 * Fills a set of grid cells with instances of a prefab, one cell at a time. Execute resolves the
 * grid and the cells to work on, then starts a Runtime. The Runtime walks the cell list by index
 * and spawns into each eligible cell. When a delay is set it asks the schematic to call it again
 * later; otherwise it calls itself straight away. waitBetween decides who calls NodeFinished: the
 * Runtime after the last cell, or Execute straight after the first step.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Fill Grid Cells", "Fills grid cells with prefab instances.", "")]
    [NodeInfo("Game Object/Grid")]
    public class FillGridCellsNode : BaseSchematicNode
    {
        [EditorHelp("Prefab", "Select the prefab that will be spawned.\nEach prefab can optionally keep track of it's spawned instances - the first spawned instance will have ID 0, the second ID 1, etc.\nYou can use spawned prefabs individually or all at once in other nodes.", "")]
        [EditorInfo(isTabPopup = true, tabPopupID = 2)]
        public int id = 0;
        [EditorHelp("Add Prefab Saver", "Add the spawned prefab instance to it's matching prefab saver.\nIf a prefab saver is set up for the used prefab, the prefab's data (e.g. position) will be saved when changing scenes, respawning the prefab when returning to the scene.\nPrefab savers are set up in 'Base/Control > Prefab Savers'.")]
        public bool addPrefabSaver = false;
        [EditorHelp("Keep Reference", "The prefab will keep track of the spawned instance.\nThe spawned instance can be used in later nodes using it's 'Spawned Prefab ID', the first spawned instance will have ID 0, the second ID 1, etc.", "")]
        public bool keepReference = true;

        [EditorSeparator]
        [EditorHelp("Fill Mode", "Select the fill mode:\n- All: All used cells will be filled.\n- Empty: Only empty cells will be filled.\n- Assigned: Only assigned cells will be filled (i.e. cells that already have a game object).\nBlocked cells will not be filled.", "")]
        public GridCellMode fillMode = GridCellMode.All;
        [EditorHelp("Mount", "The spawned prefab instances will be mounted to the grid's root game object.", "")]
        public bool mount = true;
        [EditorHelp("Destroy", "Destroy game objects that are currently assigned to grid cells that will be filled.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.", "")]
        public bool destroy = true;

        [EditorHelp("Time Between (s)", "The time in seconds between filling two cells.\nOnly used if greater than 0 and more than one cell will be used.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all cells to be filled before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        [EditorFoldout("Grid Settings", "Settings for the grids cells that will be used.", "")]
        [EditorEndFoldout]
        public GridIndex<SchematicObjectSelection> gridIndex = new GridIndex<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            GameObjectGrid grid = gridIndex.GetGrid(schematic);
            List<GridCell> cells = gridIndex.GetCells(grid, schematic);
            // With no cells there is nothing to run, so the node finishes at once. The Runtime
            // relies on this, because it reads the first cell without checking the count.
            if (cells.Count > 0)
            {
                new Runtime(this, schematic, grid, cells).Continue();
                // Without waiting, this runs after the first Continue returns. If the delay is 0,
                // every cell has already been filled by then.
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
            return gridIndex.ToString() + ": Prefab " + id;
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }

        /// <summary>
        /// Each execution creates its own Runtime, so the grid, cell list, position in the list and
        /// delay belong to that run and are not kept on the node settings.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<FillGridCellsNode>
        {
            GameObjectGrid grid;
            List<GridCell> cells;
            int index = 0;
            float timeBetween = 0;

            public Runtime(FillGridCellsNode settings, Schematic schematic, GameObjectGrid grid, List<GridCell> cells) : base(settings, schematic)
            {
                this.grid = grid;
                this.cells = cells;
                // The delay is evaluated once when the run starts, so later changes to its source
                // do not affect a run already underway.
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Null, blocked and mode-mismatched cells are skipped but still advance the index.
                if (cells[index] != null && !cells[index].Blocked && cells[index].IsMode(settings.fillMode))
                {
                    if (cells[index].GameObject != null)
                    {
                        if (settings.destroy)
                        {
                            UnityWrapper.Destroy(cells[index].GameObject);
                        }
                        else if (cells[index].GameObject.transform.parent == grid.GameObject.transform)
                        {
                            cells[index].GameObject.transform.SetParent(null);
                        }
                    }
                    // The cell's local position is turned into world space through the grid root's
                    // transform. The rotation is the grid root's Euler angles plus the cell's
                    // rotation, added per axis. The new instance replaces the cell's object
                    // reference.
                    cells[index].GameObject = schematic.SpawnPrefab(settings.id, false, grid.GameObject.transform.TransformPoint(cells[index].Position), false, grid.GameObject.transform.eulerAngles + cells[index].Rotation, settings.keepReference, settings.addPrefabSaver);
                    if (settings.mount)
                    {
                        // SetParent keeps the world position and rotation here, so mounting does
                        // not move the instance.
                        cells[index].GameObject.transform.SetParent(grid.GameObject.transform);
                    }
                }

                index++;
                if (index < cells.Count)
                {
                    // The delay applies after every cell, filled or skipped. For example, 4 cells
                    // at 0.5 s take 1.5 s from the first cell to the last. With no delay, Continue
                    // recurses at once, so all cells are filled within this call.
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
                    // When not waiting, Execute has already called NodeFinished, so this branch
                    // does not call it again.
                    if (settings.waitBetween)
                    {
                        schematic.NodeFinished(settings.next);
                    }
                }
            }
        }
    }
}
