/*
 * Exchanges the game objects held by paired cells of two grids, pairing cell i of the first list
 * with cell i of the second. Execute builds both cell lists and passes the shorter length to a
 * Runtime, which handles one pair per Continue call. Each pair is swapped directly, animated with
 * mover and rotator components, or handed to a machine start. The Runtime resumes through CheckEnd
 * right away or from a move-end or machine-finished callback. When the node does not wait, it
 * finishes at once and holds a schematic lock until the last pair has been handled.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [NodeInfo("Game Object/Grid"), EditorHelp("Swap Grid Cell", "Swaps game objects assigned to grid cells between 2 defined grids.\nIf the defined cells of one grid exceed the other in number, the smaller number of cells will be swapped.\nYou can also swap cells within the same grid by using the same grid twice.", "")]
    public class SwapGridCellNode : BaseSchematicNode
    {
        /// <summary>
        /// Read only in Interpolate mode. The Runtime clamps it to at least 0 and uses the same
        /// duration for every move and rotation of the pass.
        /// </summary>
        [EditorHelp("Move Time (s)", "The time in seconds used to move the objects.", ""), EditorCondition("animate", GridAnimateType.Interpolate), EditorAutoInit]
        public FloatValue<SchematicObjectSelection> moveTimeValue;
        [EditorAutoInit]
        public Interpolation moveInterpolation;
        
        /// <summary>
        /// A runtime for this start is created only when the animation type is Machine.
        /// </summary>
        [EditorCondition("animate", GridAnimateType.Machine), EditorAutoInit]
        public SchematicMachineStart machineStart;
        
        /// <summary>
        /// Written only when the machine shares variables and machineStoreCells is on. The value is
        /// the cell's X, Y and Z as a Vector3, set rather than added in every handler from
        /// machineVariableOrigin.
        /// </summary>
        [EditorHelp("Cell 1 Key", "Define the variable key used to store the used cell of grid 1 into a Vector3 variable.", ""),  EditorCondition("machineStoreCells", true), EditorAutoInit]
        public StringValue<SchematicObjectSelection> machineCellKey;
        [EditorHelp("Cell 2 Key", "Define the variable key used to store the used cell of grid 2 into a Vector3 variable.", ""), EditorAutoInit]
        public StringValue<SchematicObjectSelection> machineCellKey2;
        [EditorEndFoldout, EditorEndCondition(3), EditorAutoInit]
        public VariableOriginSet<SchematicObjectSelection> machineVariableOrigin;
        
        [EditorCondition("changeSelectedData", true), EditorAutoInit]
        public SelectedDataChange<SchematicObjectSelection> dataChange;
        
        [EditorHelp("Set Position", "Set the position of the game object to the grid cell's position.", "")]
        public bool setPosition = true;
        [EditorHelp("Set Rotation", "Set the rotation of the game object to the grid cell's rotation.", "")]
        public bool setRotation = true;
        [EditorHelp("Mount", "Mount the game object to the grid's root object.", "")]
        public bool mount = true;
        
        [EditorHelp("Time Between (s)",
            "The time in seconds between swapping two cells.\nOnly used if greater than 0 and more than one cell will be used.", ""), EditorSeparator]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between",
            "Wait for all cells to be swapped before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;
        [EditorFoldout("Grid 1", "Settings for the 1st grid's cells that will be used for the swap.", ""), EditorEndFoldout]
        public GridIndex<SchematicObjectSelection> gridIndex = new GridIndex<SchematicObjectSelection>();
        [EditorFoldout("Grid 2", "Settings for the 2nd grid's cells that will be used for the swap.", ""), EditorEndFoldout]
        public GridIndex<SchematicObjectSelection> gridIndex2 = new GridIndex<SchematicObjectSelection>();
        [EditorHelp("Animate Swapping", "Select if swapping the game objects should be animated:\n- None: No animation.\n- Interpolate: Interpolate between the current position and rotation and target position and rotation of the game objects. Requires 'Set Position' or 'Set Rotation' to be enabled to allow interpolating.\n- Machine: Start a machine using the moving game objects. Grid 1 cells will be used as machine object, grid 2 cells as starting object.", "")]
        [EditorFoldout("Animation Settings", "You can optionally animate swapping the game objects.", "")]
        public GridAnimateType animate = GridAnimateType.None;
        [EditorHelp("Wait", "Wait until the movement has finished before the next swap starts.", "")]
        public bool waitMove = false;
        [EditorSeparator, EditorTitleLabel("Movement Settings"), EditorCondition("setPosition", true), EditorEndCondition]
        public MoveComponentSettings componentSettings = new MoveComponentSettings();
        [EditorSeparator, EditorTitleLabel("Rotation Settings"), EditorCondition("setRotation", true), EditorEndCondition(2)]
        public RotateComponentSettings rotationSettings = new RotateComponentSettings();
        
        [EditorHelp("Store Cell Indexes", "Store the indexes of the used cells into Vector3 variables.", ""), EditorSeparator, EditorTitleLabel("Store Cell Indexes"), EditorCondition("machineStart.shareVariables", true)]
        public bool machineStoreCells = false;
        
        [EditorHelp("Change Selected Data", "Use the swapping game objects to change selected data.", ""), EditorFoldout("Selected Data Settings", "Use the game objects that are swapped to change selected data.", "")]
        public bool changeSelectedData = false;
        [EditorHelp("Use Hidden Cells", "Game objects of hidden cells will be used to change the selected data.\nIf disabled, only game objects of visible cells will be used.", ""), EditorEndFoldout, EditorEndCondition]
        public bool objectChangeUseHiddenCells = false;
        
        public override void Execute(Schematic schematic)
        {
            GameObjectGrid grid1 = gridIndex.GetGrid(schematic);
            List<GridCell> cells1 = gridIndex.GetCells(grid1, schematic);
            GameObjectGrid grid2 = gridIndex2.GetGrid(schematic);
            List<GridCell> cells2 = gridIndex2.GetCells(grid2, schematic);
            // Only as many pairs as the shorter list are swapped. For example, 5 cells in grid 1
            // and 3 in grid 2 give maxIndex 3, pairing indexes 0 to 2 and leaving grid 1's cells 3
            // and 4 untouched.
            int maxIndex = Mathf.Min(cells1.Count, cells2.Count);
            if(maxIndex > 0)
            {
                new Runtime(this, schematic, maxIndex, grid1, cells1, grid2, cells2).Continue();
                // Without waiting, the next node starts now while the Runtime keeps working under
                // the lock it added in its constructor.
                if(!waitBetween) schematic.NodeFinished(next);
            }
            else schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return gridIndex.ToString() + " - " + gridIndex2.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.gameObjectNodeColor;

        /// <summary>
        /// Implements ISchematicStarter so that a single machine start can report back through
        /// SchematicFinished.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<SwapGridCellNode>, ISchematicStarter
        {
            private GameObjectGrid grid;
            private GameObjectGrid grid2;
            private List<GridCell> cells;
            private List<GridCell> cells2;
            private int index = 0;
            private int maxIndex = 0;
            /// <summary>
            /// Stays true until the first data change, so only the first call to Change gets the
            /// first-change flag.
            /// </summary>
            private bool firstObjectChange = true;

            /// <summary>
            /// Interpolation duration, which stays 0 unless the mode is Interpolate.
            /// </summary>
            private float time = 0f;
            private float timeBetween = 0f;
            
            private SchematicMachineStart.Runtime machineStart;

            public Runtime(SwapGridCellNode settings, Schematic schematic, int maxIndex, GameObjectGrid grid, List<GridCell> cells, GameObjectGrid grid2, List<GridCell> cells2) : base(settings, schematic)
            {
                this.maxIndex = maxIndex;
                this.grid = grid;
                this.cells = cells;
                this.grid2 = grid2;
                this.cells2 = cells2;

                if(GridAnimateType.Machine == this.settings.animate)
                    machineStart = this.settings.machineStart.CreateRuntime();
                
                // Both durations are clamped to 0 or more, so a negative value acts as no delay.
                time = GridAnimateType.Interpolate == this.settings.animate ? Mathf.Max(0f, this.settings.moveTimeValue.GetValue(schematic)) : 0f;
                timeBetween = Mathf.Max(0f, this.settings.timeBetweenValue.GetValue(schematic));

                // The lock keeps the schematic from ending while this Runtime still runs after the
                // node has finished. CheckEnd removes it after the last pair.
                if(!this.settings.waitBetween)
                    schematic.AddLockNode(this);
            }

            public override void Continue()
            {
                // Cleared whenever a callback, either move end or machine finish, will call
                // CheckEnd later, so CheckEnd runs only once per pair.
                bool directEnd = true;
                // The delay applies only when waitBetween is on. Without waiting, pairs follow
                // each other with no delay even if timeBetween is positive.
                float objectChangeInterval = 0f;

                // A pair is swapped only if both cells exist, neither is blocked, and at least one
                // holds an object. Any other pair is skipped, and the next one follows without
                // delay.
                if(cells[index] != null && !cells[index].Blocked && cells2[index] != null && !cells2[index].Blocked && (cells[index].GameObject != null || cells2[index].GameObject != null))
                {
                    int useIndex = index;
                    // The index moves on before any callback can fire, so a later CheckEnd from
                    // MoveEnded or SchematicFinished already sees the next pair.
                    index++;
                    
                    if(settings.waitBetween)
                        objectChangeInterval = timeBetween;
                    
                    // Change selected data for game objects
                    if(settings.changeSelectedData)
                    {
                        // An object is included when hidden cells are allowed or when the opposite
                        // cell, the one it is about to move into, is visible. The pooled list goes
                        // back to the pool after use.
                        List<GameObject> gameObjects = Maki.Pooling.GameObjectLists.Get();

                        // Get game objects
                        if(cells[useIndex].GameObject != null && (settings.objectChangeUseHiddenCells || !cells2[useIndex].Hidden))
                            gameObjects.Add(cells[useIndex].GameObject);
                        if(cells2[useIndex].GameObject != null && (settings.objectChangeUseHiddenCells || !cells[useIndex].Hidden))
                            gameObjects.Add(cells2[useIndex].GameObject);

                        // Change selected data if game objects are valid
                        if(gameObjects.Count > 0)
                        {
                            // Called only when at least one object qualified, so a pair without
                            // usable objects does not use up the first-change flag.
                            settings.dataChange.Change(gameObjects, schematic, firstObjectChange);
                            firstObjectChange = false;
                        }

                        Maki.Pooling.GameObjectLists.Add(gameObjects);
                    }
                    
                    // Built once per pair. Depending on the mode, Swap is called now, at the end
                    // of an animation, or by the machine start.
                    GridCellSwap swap = new GridCellSwap(grid, cells[useIndex], grid2, cells2[useIndex], settings.setPosition, settings.setRotation, settings.mount);
                    if(settings.animate == GridAnimateType.None)
                        swap.Swap();
                    else if(GridAnimateType.Interpolate == settings.animate)
                    {
                        bool isAnimated = false;
                        // With waitMove, the swap and MoveEnded are attached only to the first
                        // animation started, because notifyEnd is cleared after each start.
                        // Without waitMove, no animation carries a callback.
                        Notify[] notifyEnd = settings.waitMove ? new Notify[]{swap.Swap, MoveEnded} : null;
                        
                        if(cells[useIndex].GameObject != null)
                        {
                            if(settings.setPosition)
                            {
                                isAnimated = true;
                                // The first grid's object travels to the world position of the
                                // paired cell in grid 2, converted from that grid root's local
                                // space with TransformPoint.
                                cells[useIndex].GameObject.Get<MoverComponent>().MoveToPosition(settings.componentSettings.CreateInstance(cells[useIndex].GameObject), false, false, 
                                    settings.rotationSettings.CreateInstance(cells[useIndex].GameObject), grid2.GameObject.transform.TransformPoint(cells2[useIndex].Position), 
                                    settings.moveInterpolation, time, schematic.GetDeltaTime, schematic.InPause, notifyEnd);
                                notifyEnd = null;
                            }
                            if(settings.setRotation)
                            {
                                isAnimated = true;
                                // The target rotation is grid 2's root Euler angles plus the
                                // cell's offset, e.g. root (0,180,0) plus cell (10,0,0) gives
                                // (10,180,0).
                                cells[useIndex].GameObject.Get<RotatorComponent>().Rotation(settings.rotationSettings.CreateInstance(cells[useIndex].GameObject), 
                                    time, grid2.GameObject.transform.eulerAngles + cells2[useIndex].Rotation, schematic.GetDeltaTime, schematic.InPause, notifyEnd);
                                notifyEnd = null;
                            }
                        }
                        
                        if(cells2[useIndex].GameObject != null)
                        {
                            if(settings.setPosition)
                            {
                                isAnimated = true;
                                // Mirrors the moves above, so the second grid's object heads for
                                // the matching cell of grid 1.
                                cells2[useIndex].GameObject.Get<MoverComponent>().MoveToPosition(settings.componentSettings.CreateInstance(cells2[useIndex].GameObject), false, false, 
                                    settings.rotationSettings.CreateInstance(cells2[useIndex].GameObject), grid.GameObject.transform.TransformPoint(cells[useIndex].Position), 
                                    settings.moveInterpolation, time, schematic.GetDeltaTime, schematic.InPause, notifyEnd);
                                notifyEnd = null;
                            }
                            if(settings.setRotation)
                            {
                                isAnimated = true;
                                cells2[useIndex].GameObject.Get<RotatorComponent>().Rotation(settings.rotationSettings.CreateInstance(cells2[useIndex].GameObject), 
                                    time, grid.GameObject.transform.eulerAngles + cells[useIndex].Rotation, schematic.GetDeltaTime, schematic.InPause, notifyEnd);
                                notifyEnd = null;
                            }
                        }

                        // If nothing was animated, for example when both position and rotation are
                        // off, the swap happens immediately. If the move runs without waiting, the
                        // objects are swapped immediately as well.
                        if(isAnimated)
                        {
                            // With waitMove, the swap and CheckEnd wait for the end notification.
                            // Otherwise the cells' objects are exchanged now while the animation
                            // is still running.
                            if(settings.waitMove)
                                directEnd = false;
                            else swap.Swap();
                        }
                        else swap.Swap();
                    }
                    else if(GridAnimateType.Machine == settings.animate)
                    {
                        // Cell indexes are stored before the machine is started, so they are
                        // already in the shared variables when it runs.
                        if(machineStart.Setting.shareVariables && settings.machineStoreCells)
                        {
                            string key1 = settings.machineCellKey.GetValue(schematic);
                            string key2 = settings.machineCellKey2.GetValue(schematic);
                            List<VariableHandler> variableHandlers = settings.machineVariableOrigin.GetHandlers(schematic);
                            for(int i = 0; i < variableHandlers.Count; i++)
                            {
                                settings.machineVariableOrigin.ChangeVector3(schematic, variableHandlers[i], key1, new Vector3(cells[useIndex].X, cells[useIndex].Y, cells[useIndex].Z), Vector3Operator.Set, false);
                                settings.machineVariableOrigin.ChangeVector3(schematic, variableHandlers[i], key2, new Vector3(cells2[useIndex].X, cells2[useIndex].Y, cells2[useIndex].Z), Vector3Operator.Set, false);
                            }
                            // The handler list is returned to the pool once both vectors have been
                            // written to every handler.
                            Maki.Pooling.VariableHandlerLists.Add(variableHandlers);
                        }
                        
                        // A multi start gets no starter, so this Runtime continues right away. A
                        // single start passes this Runtime, and SchematicFinished resumes the
                        // loop. In both cases swap.Swap is handed to the machine start instead of
                        // being called here. Grid 1's object is the machine object and grid 2's
                        // the starting object, and either may be null when only one cell holds an
                        // object.
                        if(machineStart.IsMulti)
                            machineStart.Start(schematic, null, cells[useIndex].GameObject, cells2[useIndex].GameObject, swap.Swap);
                        else
                        {
                            directEnd = false;
                            machineStart.Start(schematic, this, cells[useIndex].GameObject, cells2[useIndex].GameObject, swap.Swap);
                        }
                    }
                }
                else index++;

                if(directEnd) CheckEnd(objectChangeInterval);
            }

            private void CheckEnd(float waitTime)
            {
                // Once every pair below maxIndex is handled, the waiting mode finishes the node.
                // The non-waiting mode was already finished in Execute and only releases its lock.
                if(index < maxIndex)
                {
                    // A positive delay schedules the next pair through the schematic. Otherwise
                    // Continue is called directly.
                    if(waitTime > 0f)
                        schematic.StartContinue(waitTime, this);
                    else Continue();
                }
                else
                {
                    if(settings.waitBetween)
                        schematic.NodeFinished(settings.next);
                    else schematic.RemoveLockNode(this);
                }
            }
            
            /// <summary>
            /// Listed after swap.Swap in the notification array of the first animation when
            /// waitMove is on.
            /// </summary>
            public void MoveEnded()
            {
                CheckEnd(settings.waitBetween ? timeBetween : 0f);
            }

            /// <summary>
            /// Called when a single machine started with this Runtime as starter finishes. The
            /// schematic argument is not used.
            /// </summary>
            public void SchematicFinished(Schematic schematic)
            {
                CheckEnd(settings.waitBetween ? timeBetween : 0f);
            }
        }
    }
}
