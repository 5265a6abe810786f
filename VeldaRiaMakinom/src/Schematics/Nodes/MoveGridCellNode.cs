/*
 * Moves the game objects of the cells the grid index picks by a fixed index offset, one cell per
 * step, with optional animation, delays and repeated passes. Execute resolves the grid and cells
 * and hands them to a Runtime. Its Continue handles the cell at the current index, then CheckEnd
 * either schedules the next Continue or, once every cell has been tried, repeats the pass or
 * finishes through NextNode. An awaited interpolation or a single machine skips CheckEnd in
 * Continue and re-enters later through MoveEnded or SchematicFinished.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[NodeInfo("Game Object/Grid")]
	[EditorHelp("Move Grid Cell", "Moves game objects of grid cells within the grid.\nE.g. move game objects down by one index on the Y axis.", "")]
	public class MoveGridCellNode : BaseSchematicNode
	{
		#region -----  Member Variables  -----

		#region Main

		[EditorTitleLabel("Index Change")]
		[EditorLabel("The index change in the grid, each axis (X, Y, Z) defines the change of the equivalent grid axis.\nThe values will be converted to integer numbers.")]
		public Vector3Value<SchematicObjectSelection> indexChange = new Vector3Value<SchematicObjectSelection>();

		[EditorHelp("Moving Cells", "Select which grid cells are moved:\n- All: All cells will be moved.\n- Empty: Only empty cells will be moved.\n- Assigned: Only assigned cells will be moved (i.e. cells that already have a game object).\nBlocked cells will not be moved.", "")]
		[EditorSeparator]
		public GridCellMode movingCell = GridCellMode.All;
		[EditorHelp("Target Cells", "Select which grid cells can be moved to:\n- All: All cells.\n- Empty: Only empty cells.\n- Assigned: Only assigned cells (i.e. cells that already have a game object).\nBlocked cells can't be moved to.", "")]
		public GridCellMode targetCell = GridCellMode.All;
		[EditorHelp("Loop", "Enable the axes that should loop the grid index.\nIndexes below 0 will restart at the highest index, indexes above the highest index will restart at 0.", "")]
		[EditorSeparator]
		public AxisBool loop = new AxisBool();
		[EditorHelp("Jump Over Blocked", "The next cell will be used if the target cell is blocked.", "")]
		public bool jumpBlocked = false;
		[EditorHelp("Jump Over Hidden", "The next cell will be used if the target cell is hidden.", "")]
		public bool jumpHidden = false;

		#region Move Settings

		[EditorHelp("Set Position", "Set the position of the game object to the grid cell's position.", "")]
		[EditorSeparator]
		public bool setPosition = true;
		[EditorHelp("Set Rotation", "Set the rotation of the game object to the grid cell's rotation.", "")]
		public bool setRotation = true;
		[EditorHelp("Mount", "Mount the game object to the grid's root object.", "")]
		public bool mount = true;
		[EditorHelp("Destroy Current", "Destroy the current game object assigned to the grid cell.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.", "")]
		public bool destroy = true;

		#endregion

		#region Repeat Move

		/// <summary>
		/// Read by CheckEnd when a pass ends. For the two "until" modes, RepeatCheck simulates the
		/// next pass to decide.
		/// </summary>
		[EditorHelp("Repeat Move", "Select if moving the same grid cells should be repeated:\n- No: Don't repeat.\n- Yes: Define the number of times the grid cells will be moved.\n- Until One Unmovable: Repeat until one cell can't move.\n- Until All Unmovable: Repeat until all cells can't move.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Repeat Movement")]
		public GridMoveRepeat repeat = GridMoveRepeat.No;
		[EditorHelp("Repeat Time (s)", "The time in seconds before repeating the movement.", "")]
		[EditorCondition("repeat", GridMoveRepeat.No)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> repeatTimeValue;
		[EditorHelp("Repeat Number", "Define the number of times the movement should be repeated.", "")]
		[EditorCondition("repeat", GridMoveRepeat.Yes)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> repeatNumber;

		#endregion

		#region Time And Wait

		[EditorHelp("Time Between (s)", "The time in seconds between moving two cells.\nOnly used if greater than 0 and more than one cell will be used.", "")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		/// <summary>
		/// This also decides who finishes the node: Execute right away when disabled, NextNode at
		/// the end when enabled.
		/// </summary>
		[EditorHelp("Wait Between", "Wait for all cells to be set before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		#endregion

		#region Grid

		[EditorFoldout("Grid Settings", "Settings for the grids cells that will be used.", "")]
		[EditorEndFoldout]
		public GridIndex<SchematicObjectSelection> gridIndex = new GridIndex<SchematicObjectSelection>();

		#endregion

		#region Movement Animation

		[EditorHelp("Animate Swapping", "Select if swapping the game objects should be animated:\n- None: No animation.\n- Interpolate: Interpolate between the current position and rotation and target position and rotation of the game objects. Requires 'Set Position' or 'Set Rotation' to be enabled to allow interpolating.\n- Machine: Start a machine using the moving game objects. Grid 1 cells will be used as machine object, grid 2 cells as starting object.", "")]
		[EditorFoldout("Animation Settings", "You can optionally animate swapping the game objects.", "")]
		public GridAnimateType animate = GridAnimateType.None;
		/// <summary>
		/// Used only by the Interpolate path. When it is off, the time of a running move is added
		/// to later delays instead.
		/// </summary>
		[EditorHelp("Wait", "Wait until the movement has finished before the next move starts.", "")]
		public bool waitMove = false;

		[EditorHelp("Move Time (s)", "The time in seconds used to move the objects.", "")]
		[EditorCondition("animate", GridAnimateType.Interpolate)]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> moveTimeValue;
		[EditorAutoInit]
		public Interpolation moveInterpolation;

		[EditorSeparator]
		[EditorTitleLabel("Movement Settings")]
		[EditorCondition("setPosition", true)]
		[EditorEndCondition]
		public MoveComponentSettings componentSettings = new MoveComponentSettings();

		[EditorSeparator]
		[EditorTitleLabel("Rotation Settings")]
		[EditorCondition("setRotation", true)]
		[EditorEndCondition(2)]
		public RotateComponentSettings rotationSettings = new RotateComponentSettings();

		[EditorCondition("animate", GridAnimateType.Machine)]
		[EditorAutoInit]
		public SchematicMachineStart machineStart;

		[EditorHelp("Store Cell Indexes", "Store the indexes of the used cells into Vector3 variables.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Store Cell Indexes")]
		[EditorCondition("machineStart.shareVariables", true)]
		public bool machineStoreCells = false;
		[EditorHelp("Cell 1 Key", "Define the variable key used to store the used cell of grid 1 into a Vector3 variable.", "")]
		[EditorCondition("machineStoreCells", true)]
		[EditorAutoInit]
		public StringValue<SchematicObjectSelection> machineCellKey;
		[EditorHelp("Cell 2 Key", "Define the variable key used to store the used cell of grid 2 into a Vector3 variable.", "")]
		[EditorAutoInit]
		public StringValue<SchematicObjectSelection> machineCellKey2;
		[EditorEndFoldout]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		public VariableOriginSet<SchematicObjectSelection> machineVariableOrigin;
		#endregion

		#region Change Selected Data

		[EditorHelp("Change Selected Data", "Use the moving game objects to change selected data.", "")]
		[EditorFoldout("Selected Data Settings", "Use the game objects that are moved to change selected data.", "")]
		public bool changeSelectedData = false;
		[EditorCondition("changeSelectedData", true)]
		[EditorAutoInit]
		public SelectedDataChange<SchematicObjectSelection> dataChange;
		/// <summary>
		/// Read in NextNode. When it is off, destroyed or inactive objects are dropped before the
		/// data change.
		/// </summary>
		[EditorHelp("Use Hidden Cells", "Game objects of hidden cells will be used to change the selected data.\nIf disabled, only game objects of visible cells will be used.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public bool objectChangeUseHiddenCells = false;
		#endregion

		#endregion

		#endregion




		#region -----  Implementation  -----

		public override void Execute(Schematic schematic)
		{
			GameObjectGrid grid = gridIndex.GetGrid(schematic);
			List<GridCell> cells = gridIndex.GetCells(grid, schematic);
			if (0 < cells.Count)
			{
				// The runtime starts its first step at once. With waitBetween off, the schematic
				// goes on while the runtime keeps working, and NextNode then doesn't finish the
				// node a second time.
				new Runtime(this, schematic, grid, cells).Continue();

				if (false == waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				// Nothing to move, so continue at once.
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return gridIndex.ToString() + ": " + indexChange.ToString();
		}


		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
		#endregion




		#region -----  Runtime  -----

		/// <summary>A runtime node of <see cref="MoveGridCellNode"/>.</summary>
		public class Runtime : SchematicRuntimeNode<MoveGridCellNode>, ISchematicStarter
		{
			#region -----  Member Variables  -----

			private GameObjectGrid grid;
			private List<GridCell> cells;

			/// <summary>
			/// Targets filled during the current pass, so no cell takes two objects in one pass. It
			/// is cleared for each repeat.
			/// </summary>
			private List<GridCell> movedCells;
			/// <summary>
			/// Source objects gathered for the selected-data change. The list is taken from the
			/// pool only when changeSelectedData is on; otherwise it is null.
			/// </summary>
			private List<GameObject> movedObjects;
			/// <summary>
			/// Position in cells of the next cell to try. Reaching cells.Count ends a pass.
			/// </summary>
			private int index = 0;

			private SchematicMachineStart.Runtime machineStart;

			/// <summary>
			/// Scratch lists used only by RepeatCheck's simulation.
			/// </summary>
			private List<GridCell> repeatCells;
			private List<GridCell> repeatMovedCells;
			private int repeatNumber = 0;
			private float moveTime = 0f;
			private float timeBetween = 0f;

			#endregion




			#region -----  Implementation  -----

			public Runtime
			(
				MoveGridCellNode settings,
				Schematic schematic,

				GameObjectGrid grid,
				List<GridCell> cells
			)
			: base(settings, schematic)
			{
				this.grid = grid;
				this.cells = cells;

				// The float is truncated. CheckEnd decrements after each pass and stops at 0 or
				// below, so 3 gives three passes and 0 or 1 give one.
				repeatNumber = (GridMoveRepeat.Yes == this.settings.repeat ? (int)this.settings.repeatNumber.GetValue(schematic) : 0);

				if (GridAnimateType.Machine == this.settings.animate)
				{
					machineStart = this.settings.machineStart.CreateRuntime();
				}

				// movedCells must be a usable list before the first Continue, which calls Contains
				// on it.
				ArrayHelper.GetBlank<GridCell>(ref movedCells);

				movedObjects = (this.settings.changeSelectedData ? Maki.Pooling.GameObjectLists.Get() : null);

				// Negative times are clamped to 0. Only Interpolate uses moveTime.
				moveTime = (GridAnimateType.Interpolate == this.settings.animate ? Mathf.Max(0f, this.settings.moveTimeValue.GetValue(schematic)) : 0f);

				timeBetween = Mathf.Max(0f, this.settings.timeBetweenValue.GetValue(schematic));
			}


			public override void Continue()
			{
				bool checkEnd = true;
				float waitTime = 0f;

				GridCell target = null;
				// A step moves the cell at index only if that cell wasn't filled earlier in this
				// pass, a valid target exists, and that target wasn't filled yet. E.g. cells Y0
				// and Y1 moving +1: Y0 goes to Y1, which is then in movedCells, so Y1 is skipped
				// and its object isn't pushed on in the same pass.
				if (false == movedCells.Contains(cells[index]) && CanMove(grid, cells[index], out target) && false == movedCells.Contains(target))
				{
					movedCells.Add(target);

					GridCell source = cells[index];
					if (GridMoveRepeat.No != settings.repeat)
					{
						// When repeating, the list entry follows the object to its new cell, so
						// the next pass moves it again from there. Without repeat the list stays
						// as selected.
						cells[index] = target;
					}
					// The index advances before the move starts, so a later re-entry through
					// MoveEnded, SchematicFinished or StartContinue goes on with the next cell.
					index++;

					// A delay between cells is used only with waitBetween; otherwise the steps run
					// back to back.
					if (settings.waitBetween)
					{
						waitTime = timeBetween;
					}

					if (settings.changeSelectedData && false == movedObjects.Contains(source.GameObject))
					{
						movedObjects.Add(source.GameObject);
					}


					GridCellMove move = new GridCellMove(grid, source, target, settings.setPosition, settings.setRotation, settings.mount, settings.destroy);
					// Hidden targets always move at once, without animation.
					if (GridAnimateType.None == settings.animate || target.Hidden)
					{
						move.Move();
					}
					else if (GridAnimateType.Interpolate == settings.animate)
					{
						bool hasMove = false;
						// Only the first component started gets MoveEnded, because sets is set to
						// null after each use. With both position and rotation set, the callback
						// goes to the mover alone, so it fires once per step.
						Notify[] sets = (settings.waitMove ? new Notify[] { MoveEnded } : null);

						if (null != source.GameObject)
						{
							if (settings.setPosition)
							{
								hasMove = true;
								// The cell's position is turned into world space through the grid
								// object's transform.
								ComponentHelper.Get<MoverComponent>(source.GameObject).MoveToPosition(settings.componentSettings.CreateInstance(source.GameObject), false, false, settings.rotationSettings.CreateInstance(source.GameObject), grid.GameObject.transform.TransformPoint(target.Position), settings.moveInterpolation, moveTime, schematic.GetDeltaTime, schematic.InPause, sets); sets = null;
							}

							if (settings.setRotation)
							{
								hasMove = true;
								ComponentHelper.Get<RotatorComponent>(source.GameObject).Rotation(settings.rotationSettings.CreateInstance(source.GameObject), moveTime, grid.GameObject.transform.eulerAngles + target.Rotation, schematic.GetDeltaTime, schematic.InPause, sets); sets = null;
							}
						}

						if (hasMove)
						{
							// The components animate the object, so the move is finished with
							// Set(moveTime) instead of Move. With waitMove on, the chain pauses
							// here and resumes from MoveEnded.
							move.Set(moveTime);
							if (settings.waitMove)
							{
								checkEnd = false;
							}
						}
						else
						{
							// There is nothing to animate (an empty source, or neither position
							// nor rotation is set), so the move happens at once.
							move.Move();
						}
					}
					else if (GridAnimateType.Machine == settings.animate)
					{
						// Writes the source and target indexes as Vector3 values to each variable
						// handler before the machine starts, then returns the handler list to the
						// pool.
						if (machineStart.Setting.shareVariables && settings.machineStoreCells)
						{
							string key1 = settings.machineCellKey.GetValue(schematic);
							string key2 = settings.machineCellKey2.GetValue(schematic);

							List<VariableHandler> handlers = settings.machineVariableOrigin.GetHandlers(schematic);
							for (int i = 0; i < handlers.Count; i++)
							{
								settings.machineVariableOrigin.ChangeVector3(schematic, handlers[i], key1, new Vector3(source.X, source.Y, source.Z), Vector3Operator.Set, false);
								settings.machineVariableOrigin.ChangeVector3(schematic, handlers[i], key2, new Vector3(target.X, target.Y, target.Z), Vector3Operator.Set, false);
							}
							Maki.Pooling.VariableHandlerLists.Add(handlers);
						}

						// A multi machine gets no starter, so CheckEnd runs now. Otherwise this
						// runtime is passed as the starter, and the pass resumes in
						// SchematicFinished. move.Move goes to the machine start instead of being
						// called here.
						if (machineStart.IsMulti)
						{
							machineStart.Start(schematic, null, source.GameObject, target.GameObject, move.Move);
						}
						else
						{
							checkEnd = false;
							machineStart.Start(schematic, this, source.GameObject, target.GameObject, move.Move);
						}
					}
				}
				else
				{
					// An unmovable or skipped cell moves on with no delay.
					index++;
				}

				if (checkEnd)
				{
					CheckEnd(waitTime);
				}
			}


			private void RepeatMove()
			{
				// Without waitMove, an interpolated move may still be running, so its time is
				// added. E.g. a repeat time of 0.5 s and a move time of 1 s start the next pass
				// after 1.5 s.
				float time = Mathf.Max(0f, settings.repeatTimeValue.GetValue(schematic));
				if (GridAnimateType.Interpolate == settings.animate && false == settings.waitMove)
				{
					time += moveTime;
				}

				// Starts a new pass over cells, which, when repeating, already point at the cells
				// the objects moved to.
				index = 0;
				ArrayHelper.GetBlank<GridCell>(ref movedCells);

				if (0f < time)
				{
					schematic.StartContinue(time, this);
				}
				else
				{
					Continue();
				}
			}

			private void NextNode()
			{
				if (settings.changeSelectedData)
				{
					if (false == settings.objectChangeUseHiddenCells)
					{
						// After RemoveAt, i-- re-checks the element that shifted into slot i.
						// Destroyed and inactive objects are dropped.
						for (int i = 0; i < movedObjects.Count; i++)
						{
							if (null == movedObjects[i] || false == movedObjects[i].activeSelf)
							{
								movedObjects.RemoveAt(i--);
							}
						}
					}

					// The gathered objects go to the data change, and the list is then dropped
					// from this runtime.
					settings.dataChange.Change(movedObjects, schematic, true);
					movedObjects = null;
				}

				if (null != movedCells)
				{
					movedCells.Clear();
				}

				// With waitBetween off, Execute has already finished the node, so nothing is
				// started here.
				if (settings.waitBetween)
				{
					// As in RepeatMove, an unawaited interpolation is waited out before the next
					// node runs.
					float time = (GridAnimateType.Interpolate == settings.animate && false == settings.waitMove ? moveTime : 0f);
					if (0f < time)
					{
						schematic.StartTime(time, settings.next);
					}
					else
					{
						schematic.NodeFinished(settings.next);
					}
				}
			}

			private void CheckEnd(float waitTime)
			{
				if (null != schematic)
				{
					// Every cell has been tried, so decide between repeating and finishing.
					if (index >= cells.Count)
					{
						if (settings.repeat == GridMoveRepeat.No)
						{
							NextNode();
						}
						else if (GridMoveRepeat.Yes == settings.repeat)
						{
							repeatNumber--;
							if (0 >= repeatNumber)
							{
								NextNode();
							}
							else
							{
								RepeatMove();
							}
						}
						else if (GridMoveRepeat.UntilOneUnmovable == settings.repeat)
						{
							// UntilOneUnmovable repeats only while every cell can still move
							// (Needed.All). UntilAllUnmovable repeats while at least one can
							// (Needed.One).
							if (RepeatCheck(Needed.All))
							{
								RepeatMove();
							}
							else
							{
								NextNode();
							}
						}
						else if (GridMoveRepeat.UntilAllUnmovable == settings.repeat)
						{
							if (RepeatCheck(Needed.One))
							{
								RepeatMove();
							}
							else
							{
								NextNode();
							}
						}
					}
					else
					{
						// More cells are left in this pass. Wait first if a delay between cells
						// applies.
						if (0f < waitTime)
						{
							schematic.StartContinue(waitTime, this);
						}
						else
						{
							Continue();
						}
					}
				}
			}


			/// <summary>
			/// Callback from the mover or rotator when waitMove is on. It resumes the pass with the
			/// usual delay between cells.
			/// </summary>
			public void MoveEnded()
			{
				CheckEnd(settings.waitBetween ? timeBetween : 0f);
			}

			/// <summary>
			/// Called when a single, non-multi machine started by this runtime finishes. It resumes
			/// the pass the same way as MoveEnded.
			/// </summary>
			public void SchematicFinished(Schematic schematic)
			{
				CheckEnd(settings.waitBetween ? timeBetween : 0f);
			}


			private bool RepeatCheck(Needed needed)
			{
				if (0 < cells.Count)
				{
					// Simulates the next pass on grid.GetCopy(), finding each selected cell in the
					// copy by its X, Y and Z, so the simulated moves act on the copy's cells.
					GameObjectGrid tmpGrid = grid.GetCopy();

					ArrayHelper.GetBlank<GridCell>(ref repeatCells);
					ArrayHelper.GetBlank<GridCell>(ref repeatMovedCells);

					for (int i = 0; i < cells.Count; i++)
					{
						repeatCells.Add(tmpGrid.Get(cells[i].X, cells[i].Y, cells[i].Z));
					}

					GridCell tmpTarget = null;
					for (int i = 0; i < repeatCells.Count; i++)
					{
						// Uses the same rules as Continue: no source or target filled earlier in
						// this simulated pass.
						if (false == repeatMovedCells.Contains(repeatCells[i]) && CanMove(tmpGrid, repeatCells[i], out tmpTarget) && false == repeatMovedCells.Contains(tmpTarget))
						{
							// One movable cell is enough for Needed.One, so there is no need to
							// simulate further.
							if (Needed.One == needed)
							{
								repeatCells.Clear();
								repeatMovedCells.Clear();
								return true;
							}

							repeatMovedCells.Add(tmpTarget);

							// Moves the object reference inside the copy and advances the entry,
							// so later cells see the new occupancy. E.g. with an Empty target
							// mode, a cell filled just now is rejected for the next cell.
							tmpTarget.GameObject = repeatCells[i].GameObject;
							repeatCells[i].GameObject = null;

							repeatCells[i] = tmpTarget;
						}
						else if (Needed.All == needed)
						{
							repeatCells.Clear();
							repeatMovedCells.Clear();
							return false;
						}
					}

					// Every cell could move in the simulation.
					if (Needed.All == needed)
					{
						repeatCells.Clear();
						repeatMovedCells.Clear();
						return true;
					}
				}

				// Reached with no cells, or under Needed.One when no cell could move.
				return false;
			}

			/// <summary>
			/// Does the same target search as the check node, with the settings read from this
			/// node. It takes the grid as a parameter so RepeatCheck can run it on the copy.
			/// tmpTarget can be non-null even when false is returned.
			/// </summary>
			private bool CanMove(GameObjectGrid grid, GridCell cell, out GridCell tmpTarget)
			{
				tmpTarget = null;
				if (null != cell && false == cell.Blocked && cell.IsMode(settings.movingCell))
				{
					Vector3 value = settings.indexChange.GetValue(schematic);

					int x = cell.X + (int)value.x;
					if (settings.loop.x)
					{
						grid.LoopX(ref x);
					}

					int y = cell.Y + (int)value.y;
					if (settings.loop.y)
					{
						grid.LoopY(ref y);
					}

					int z = cell.Z + (int)value.z;
					if (settings.loop.z)
					{
						grid.LoopZ(ref z);
					}

					tmpTarget = grid.Get(x, y, z);
					while (null != tmpTarget && tmpTarget != cell && ((settings.jumpBlocked && tmpTarget.Blocked) || (settings.jumpHidden && tmpTarget.Hidden)))
					{
						x += (int)value.x;
						if (settings.loop.x)
						{
							grid.LoopX(ref x);
						}

						y += (int)value.y;
						if (settings.loop.y)
						{
							grid.LoopY(ref y);
						}

						z += (int)value.z;
						if (settings.loop.z)
						{
							grid.LoopZ(ref z);
						}

						tmpTarget = grid.Get(x, y, z);
					}

					if (null != tmpTarget && tmpTarget != cell && false == tmpTarget.Blocked && tmpTarget.IsMode(settings.targetCell))
					{
						return true;
					}
				}

				return false;
			}
			#endregion
		}
		#endregion
	}
}
