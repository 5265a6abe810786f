/*
 * Places one game object into each cell of a chosen grid, one cell after another. Execute resolves
 * the object, grid and cell list, then hands them to a Runtime whose Continue handles one cell and
 * then either calls itself again or schedules itself through the schematic when a positive delay
 * is set. Any object already in a cell is destroyed or, if parented to the grid root, unparented
 * before the new object takes its place. The same object is assigned to every cell in turn, so its
 * final transform and parent come from the last unblocked cell. The schematic moves on at once or
 * after the last cell, depending on waitBetween.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [NodeInfo("Game Object/Grid"), EditorHelp("Set Grid Cell", "Assigns game objects to grid cells.", "")]
    public class SetGridCellNode : BaseSchematicNode
    {
        [EditorTitleLabel("Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Set Position", "Set the position of the game object to the grid cell's position.",
            "")]
        public bool setPosition = true;

        [EditorHelp("Set Rotation", "Set the rotation of the game object to the grid cell's rotation.",
            "")]
        public bool setRotation = true;

        [EditorHelp("Mount", "Mount the game object to the grid's root object.", "")]
        public bool mount = true;

        [EditorHelp("Destroy Current",
            "Destroy the current game object assigned to the grid cell.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.",
            "")]
        public bool destroy = true;

        [EditorHelp("Time Between (s)",
            "The time in seconds between setting two cells.\nOnly used if greater than 0 and more than one cell will be used.",
            ""), EditorSeparator]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

        [EditorHelp("Wait Between",
            "Wait for all cells to be set before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.",
            "")]
        public bool waitBetween = true;
        [EditorFoldout("Grid Settings", "Settings for the grids cells that will be used.", ""), EditorEndFoldout]
        public GridIndex<SchematicObjectSelection> gridIndex = new GridIndex<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            GameObject usedObj = usedObject.GetObject(schematic);
            // A missing object or an empty cell list finishes the node right away without creating
            // a Runtime.
            if(usedObj != null)
            {
                GameObjectGrid grid = gridIndex.GetGrid(schematic);
                List<GridCell> cells = gridIndex.GetCells(grid, schematic);
                if(cells.Count > 0)
                {
                    // The first cell is handled inside this call, and with no delay set every cell
                    // is done before Continue returns.
                    new Runtime(this, schematic, usedObj, grid, cells).Continue();
                    // Without waiting, the next node starts while the Runtime keeps going on its
                    // own. The Runtime then skips its own NodeFinished, so the node is finished
                    // only once.
                    if(!waitBetween) schematic.NodeFinished(next);
                }
                else schematic.NodeFinished(next);
            }
            else schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return gridIndex.ToString() + ": " + usedObject.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.gameObjectNodeColor;

        public class Runtime : SchematicRuntimeNode<SetGridCellNode>
        {
            private GameObject gameObject;
            private GameObjectGrid grid;
            private List<GridCell> cells;
            private int index = 0;
            private float timeBetween = 0f;

            /// <summary>
            /// Holds one pass over the cell list. The delay is read once here, so later changes to
            /// its source do not affect a running pass.
            /// </summary>
            public Runtime(SetGridCellNode settings, Schematic schematic, GameObject gameObject, GameObjectGrid grid, List<GridCell> cells) : base(
                settings, schematic)
            {
                this.gameObject = gameObject;
                this.grid = grid;
                this.cells = cells;

                timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Null or blocked cells are left unchanged but still advance the index.
                if(cells[index] != null && !cells[index].Blocked)
                {
                    // Destroy object of current cell
                    if(cells[index].GameObject != null)
                    {
                        // Unparenting only happens when the old object is a direct child of the
                        // grid root. Objects parented elsewhere keep their parent.
                        if(settings.destroy)
                            UnityWrapper.Destroy(cells[index].GameObject);
                        else if(cells[index].GameObject.transform.parent == grid.GameObject.transform)
                            cells[index].GameObject.transform.SetParent(null);
                    }

                    // Set new game object
                    cells[index].GameObject = gameObject;

                    // Set position and rotation
                    if(settings.setPosition && settings.setRotation)
                        gameObject.transform.SetPositionAndRotation(grid.GameObject.transform.TransformPoint(cells[index].Position), Quaternion.Euler(grid.GameObject.transform.eulerAngles + cells[index].Rotation));
                    else
                    {
                        // When only one of position or rotation is wanted, each is set on its own
                        // with the same math as the combined call. The cell position is local to
                        // the grid root and turned into world space with TransformPoint. The
                        // rotation is the root's Euler angles plus the cell's offset, e.g. root
                        // (0,90,0) plus cell (0,45,0) gives (0,135,0).
                        if(settings.setPosition)
                            gameObject.transform.position = grid.GameObject.transform.TransformPoint(cells[index].Position);
                        if(settings.setRotation)
                            gameObject.transform.eulerAngles = grid.GameObject.transform.eulerAngles + cells[index].Rotation;
                    }

                    // Mount to grid
                    if(settings.mount)
                        gameObject.transform.SetParent(grid.GameObject.transform);
                }

                index++;
                if(index < cells.Count)
                {
                    // A delay of 0 or less continues by calling Continue directly, so the
                    // remaining cells are processed in the same call chain.
                    if(timeBetween > 0f)
                        schematic.StartContinue(timeBetween, this);
                    else Continue();
                }
                else
                {
                     // Only the waiting mode finishes the node here, because otherwise Execute
                     // already did.
                     if(settings.waitBetween)
                         schematic.NodeFinished(settings.next);
                 }
            }
        }
    }
}
