/// @file GlobalMachine.cs
///
/// @section DESCRIPTION
///
/// Contains data of global machines, defined in the global machine editor.

using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// A scene or other global machine.
	public class GlobalMachine : BaseIndexData, ISchematicStarter
	{
		/// The name of this global machine.
		[EditorHelp ("Name", "The name of this global machine.", "")]
		[EditorFoldout ("Machine Execution Settings", "The global machine will execute is a schematic.\nNote that global machines don't support actors, prefabs, audio clips and other resources that would be added to the machine component in a scene.", "")]
		[EditorWidth (true)] public string name = "";
		/// The schematic asset this global machine will use.
		[EditorHelp ("Schematic Asset", "Select the schematic asset this global machine will use.")]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset> ();
		/// The execution type of this machine.
		[EditorHelp ("Execution Type", "Select how this machine will be executed:\n- Single: The machine can be executed once at the same time, i.e. it can't be executed again while it's already running.\n- Multi: The machine can be executed multiple times at the same time.\n- Blocking: The machine can be executed once at the same time, other 'Blocking' machines can't be executed while the machine is running.")]
		public MachineExecutionType executionType = MachineExecutionType.Single;
		/// The frame update type.
		[EditorHelp ("Update Type", "Select in which frame update function the machine will be updated.")]
		public MachineUpdateType updateType = MachineUpdateType.Update;
		/// Inside the pause?
		/// Defines if the machine should also be upated when the game is paused.
		[EditorHelp ("In Pause", "The machine will also be upated when the game is paused.", "")]
		public bool inPause = false;
		/// Should we set a priority?
		[EditorHelp ("Set Priority", "Set a priority for this machine.")]
		public bool setPriority = false;
		/// The priority.
		[EditorHelp ("Priority", "The priority of this machine.\nThe priority of machines decides which machine will be performed before other machines.\nMachines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.")]
		[EditorCondition ("setPriority", true)]
		[EditorEndCondition]
		public int priority = 0;
		/// The input ID settings.
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorTitleLabel ("Input ID")]
		public InputID inputID = new InputID ();
		/// The type of this global machine.
		[EditorHelp ("Global Machine Type", "The type of the global machine decides how it will start:\n- Call: The machine has to be called by other machines/schematics to execute.\n- Auto: The machine runs automatically on certain condition. It will be checked frequently.\n- Key: The machine runs if a key is pressed (only when the player can be controlled).\n- Scene: The machine runs when changing the scene.\nNote that all machines can be called from other machines/schematics.", "")]
		[EditorFoldout ("Execution Settings", "The machine's execution and condition settings.")]
		[EditorTitleLabel ("Execution Settings")]
		public GlobalMachineType type = GlobalMachineType.Call;
		/// The timeouts between two checks in seconds.
		[EditorHelp ("Check Timeout (s)", "The time in seconds between two checks of the execution conditions.")]
		[EditorSeparator]
		[EditorCondition ("type", GlobalMachineType.Auto)]
		[EditorLimit (0.0f, false)]
		public float timeout = 1.0f;
		/// Defines if the timeout is influenced by the Unity time scale.
		[EditorHelp ("Unity Time Scale", "The timeout is influenced by the Unity time scale.", "")]
		[EditorIndent]
		public bool useUnityTimeScale = true;
		/// Defines if the timeout is influenced by the Makinom time scale.
		[EditorHelp ("Makinom Time Scale", "The timeout is influenced by the Makinom time scale.", "")]
		[EditorIndent][EditorEndCondition]
		public bool useMakinomTimeScale = true;
		/// The state whether or not the game machine should be executed inside the defined scene.
		[EditorHelp ("In Old Scene", "The machine runs in the old scene.\nIf disabled, the machine will run in the new scene.")]
		[EditorSeparator]
		[EditorCondition ("type", GlobalMachineType.Scene)]
		public bool inOldScene = false;
		/// The states whether or not the game machine should be executed at the beginning or end of the defined scene.
		[EditorHelp ("Before Fade", "The machine runs before fading, i.e. either before fading out when using 'In Old Scene' or before fading in in the new scene.")]
		public bool beforeFade = false;
		/// The scene change type condition defines for which scene changes the machine should be executed.
		[EditorHelp ("Scene Change Type", "Select for which scene changes the global machine will start:\n- All: All scene changes.\n- Scene Change: Normal scene changes in a running game.\n- Load Game: The scene change when loading a save game.\n- Custom: A custom scene change.")]
		public GlobalMachineSceneChangeType sceneChangeType = GlobalMachineSceneChangeType.All;
		/// The custom scene change type
		[EditorHelp ("Custom Type", "Define the custom type.\nThe global machine will be started by scene changes using the same custom type.")]
		[EditorWidth (true)]
		[EditorIndent]
		[EditorCondition ("sceneChangeType", GlobalMachineSceneChangeType.Custom)][EditorEndCondition(2)]
		public string customSceneChangeType = "";
		/// The key used to start the machine.
		[EditorHelp ("Call Key", "Select the key used to call this global machine.")]
		[EditorSeparator]
		[EditorCondition ("type", GlobalMachineType.Key)][EditorEndCondition]
		[EditorAutoInit] public AssetSelection<InputKeyAsset> inputKey;
		/// The execution conditions.
		[EditorSeparator]
		[EditorTitleLabel ("Conditions")]
		[EditorEndFoldout]
		[EditorCondition ("type", GlobalMachineType.Call)]
		[EditorElseCondition]
		[EditorEndCondition]
		public GeneralConditionSetting<GameObjectSelection> conditions = new GeneralConditionSetting<GameObjectSelection> ();
		/// The timer.
		private float timer = 0.0f;
		/// The machine started?
		private bool machineStarted = false;
		/// The machine finished?
		private bool machineFinished = false;
		/// <summary>
		/// Only one schematic instance is kept for Single and Blocking machines; Multi creates a
		/// new instance per call after the first load.
		/// </summary>
		private Schematic schematic;
		/// <summary>
		/// The caller passed to Call for Single and Blocking runs; kept so SchematicFinished can
		/// forward completion to it and then release it.
		/// </summary>
		private ISchematicStarter starter;

		/// Empty constructor, only for internal use.
		public GlobalMachine() : base ()
		{
		}

		/// <summary>
		/// Sets both the base index name and the editor-visible name field to the same value.
		/// </summary>
		public GlobalMachine(string name) : base(name)
		{
			this.name = name;
		}
	
		/// Fills the data using a stored data object in a stream and decodes the data.
		/// @param data A data object of this machine.
		public override void SetData (DataObject data)
		{
			// The base data must be applied first so the conditions array exists before old
			// settings are appended to it.
			base.SetData (data);
			// Upgrade: Game States
			if (data.Contains<DataObject>("gameState"))
			{
				var gameStates = new GameStateCondition();
				gameStates.SetData (data.GetFile ("gameState"));
				// An empty game state list adds no condition, so a machine without old states gets
				// no extra entry.
				if(gameStates.gameState.Length != 0)
				{
					var condition = new GeneralCondition<GameObjectSelection>();
					var gameStateSetting = new GameStateGeneralCondition<GameObjectSelection>();
					gameStateSetting.gameStates = gameStates;
					condition.settings = gameStateSetting;
					// The type string is derived from the settings object so the condition can
					// later be restored as the same condition kind.
					condition.type = condition.settings.GetGenericTypeName();
					ArrayHelper.Add (ref conditions.condition, condition);
				}
				// Upgrade: Variables
				var variableCondition = new VariableCondition<GameObjectSelection>();
				variableCondition.SetData (data.GetFile ("variables"));
				if(variableCondition.Has)
				{
					var condition = new GeneralCondition<GameObjectSelection>();
					var variableSetting = new VariableGeneralCondition<GameObjectSelection>();
					variableSetting.variableCondition = variableCondition;
					condition.settings = variableSetting;
					condition.type = condition.settings.GetGenericTypeName();
					ArrayHelper.Add (ref conditions.condition, condition);
				}
			}
		}
		
		public override string EditorName {get {return name;} set {name = value;} }
		
		/// Tries to load the schematic.
		public void LoadSchematic ()
		{
			// Loads at most once; a second call keeps the existing instance even if the asset
			// selection changed since.
			if (schematic == null)
			{
				MakinomSchematicAsset schematic_asset = (MakinomSchematicAsset) schematicAsset;
				// Without an assigned asset the schematic stays null, and Call then reports the
				// machine as finished to the starter.
				if (schematic_asset != null)
				{
					schematic = new Schematic (schematic_asset);
				}
			}
		}
	
		/// Is this a game machine of the type call?
		/// @return The state whether or not this is a game machine of the type call.
		public bool IsCallType ()
		{
			return type == GlobalMachineType.Call;
		}

		/// Is this a game machine of the type auto?
		/// @return The state whether or not this is a game machine of the type auto.
		public bool IsAutoType ()
		{
			return GlobalMachineType.Auto == type;
		}
	
		/// Is this a game machine of the type key?
		/// @return The state whether or not this is a game machine of the type key.
		public bool IsKeyType ()
		{
			return GlobalMachineType.Key == type;
		}
	
		/// Is this a game machine of the type scene?
		/// @return The state whether or not this is a game machine of the type scene.
		public bool IsSceneType ()
		{
			return GlobalMachineType.Scene == type;
		}

		/// The game machine finished execution?
		/// @return The state whether this machine finished execution.
		public bool IsFinished ()
		{
			return machineFinished;
		}

		/// Checks if the timeout passed and the condition are true.
		public void Tick ()
		{
			// While a Single or Blocking run is active the timer does not advance and keys are not
			// polled, so no overlapping starts come from ticks.
			if(!machineStarted)
			{
				// Check: Machine type
				if (GlobalMachineType.Auto == type)
				{
					// Check: Different time scales
					if (useUnityTimeScale)
					{
						if (useMakinomTimeScale)
						{
							timer += Maki.Game.DeltaTime;
						}
						else
						{
							timer += Time.deltaTime;
						}
					}
					else if (useMakinomTimeScale)
					{
						// Unscaled time multiplied by the Makinom scale leaves out the Unity
						// scale; with unscaled 0.02 s and a Makinom scale of 0.5, the timer gains
						// 0.01 s.
						timer += Time.unscaledDeltaTime * Maki.Game.TimeScale;
					}
					else
					{
						timer += Time.unscaledDeltaTime;
					}

					// Example: with a timeout of 1 s and frames of 0.4 s, the check runs on the
					// third frame at 1.2 s and the extra 0.2 s is dropped.
					if (timer >= timeout)
					{
						if (CheckConditions())
						{
							Call (Maki.Game.Player.GameObject, Maki.Game.Player.GameObject, null, inputID.GetInputID (Maki.Game.Player.GameObject, Maki.Game.Player.GameObject));
						}

						// The timer resets whether or not the conditions passed, so a failed check
						// waits a full timeout before the next one.
						timer = 0.0f;
					}
				}
				// Check: Key type
				else
				{
					if (GlobalMachineType.Key == type)
					{
						// The input ID is resolved once so the key check, the condition check and
						// the call all use the same ID.
						int input_id = inputID.GetInputID (Maki.Game.Player.GameObject, Maki.Game.Player.GameObject);
						// Check: Key and conditions
						if (inputKey != null && InputKey.GetButton (inputKey.StoredAsset, input_id) && (!conditions.Has || conditions.Check (new DataCall (Maki.Game.Player.GameObject, input_id))))
						{
							Call (Maki.Game.Player.GameObject, Maki.Game.Player.GameObject, null, input_id);
						}
					}
				}
			}
		}

		/// Checks if the conditions are true.
		/// @return The state whether or not the condition are true.
		public virtual bool CheckConditions ()
		{
			// No conditions counts as true; checks run with the player as user and target.
			return !conditions.Has || conditions.Check (new DataCall (Maki.Game.Player.GameObject, inputID.GetInputID (Maki.Game.Player.GameObject, Maki.Game.Player.GameObject)));
		}
		
		/// Executes the game machine.
		/// @param machineObject The machine object that owns this global machine and provides the 'Machine' component.
		/// @param startingObject The starting object, e.g. the game object that has activated the effect. If none, set to null.
		/// @param starter The schematic starter, e.g. the movement or item object.
		/// If null, call the schematic finished function of this global machine.
		/// @return The schematic object that will execute the instructions of this game machine.
		public Schematic Call(object machineObject, object startingObject, ISchematicStarter starter)
		{
			// Derives the input ID from the machine and starting objects when the caller supplies
			// none.
			return Call(machineObject, startingObject, starter, inputID.GetInputID (machineObject, startingObject));
		}
		
		/// Executes the game machine.
		/// @param machineObject The machine object that owns this global machine and provides the 'Machine' component.
		/// @param startingObject The starting object, e.g. the game object that has activated the effect. If none, set to null.
		/// @param starter The schematic starter, e.g. the movement or item object.
		/// If null, call the schematic finished function of this global machine.
		/// @param localVariables The local variables of the machine.
		/// @return The schematic object that will execute the instructions of this game machine.
		public Schematic Call(object machineObject, object startingObject, ISchematicStarter starter, VariableHandler localVariables, SelectedDataHandler localSelectedData)
		{
			return Call(machineObject, startingObject, starter, inputID.GetInputID (machineObject, startingObject), localVariables, localSelectedData);
		}
		
		/// Executes the game machine.
		/// @param machineObject The machine object that owns this global machine and provides the 'Machine' component.
		/// @param startingObject The starting object, e.g. the game object that has activated the effect. If none, set to null.
		/// @param starter The schematic starter, e.g. the movement or item object.
		/// If null, call the schematic finished function of this global machine.
		/// @param usedInputID The used input ID.
		/// @return The schematic object that will execute the instructions of this game machine.
		public Schematic Call(object machineObject, object startingObject, ISchematicStarter starter, int usedInputID)
		{
			return Call(machineObject, startingObject, starter, usedInputID, null, null);
		}
		
		/// Executes the game machine.
		/// @param machineObject The machine object that owns this global machine and provides the 'Machine' component.
		/// @param startingObject The starting object, e.g. the game object that has activated the effect. If none, set to null.
		/// @param starter The schematic starter, e.g. the movement or item object.
		/// If null, call the schematic finished function of this global machine.
		/// @param usedInputID The used input ID.
		/// @param localVariables The local variables of the machine.
		/// @return The schematic object that will execute the instructions of this game machine.
		public Schematic Call (object machineObject, object startingObject, ISchematicStarter starter, int usedInputID, VariableHandler localVariables, SelectedDataHandler localSelectedData)
		{
			// The local variable shadows the field; the cast resolves the selected asset, and a
			// null result skips straight to the finish notification.
			var schematicAsset = (MakinomSchematicAsset) this.schematicAsset;
			if (schematicAsset != null)
			{
				// Check: Multi type
				if (MachineExecutionType.Multi == executionType)
				{
					// Load.
					Schematic new_schematic = null;

					// The first Multi call fills the cached schematic and runs it; later calls
					// each get a new instance so concurrent runs have separate state.
					if (schematic == null)
					{
						LoadSchematic ();
						new_schematic = schematic;
					}
					else
					{
						new_schematic = new Schematic (schematicAsset);
					}

					// Play schematic if valid.
					if (new_schematic != null)
					{
						new_schematic.InPause = inPause;
						// Local variables and selected data are only replaced when supplied, so
						// otherwise the schematic's own values remain.
						if (localVariables != null)
						{
							new_schematic.Variables = localVariables;
						}
						if (localSelectedData != null)
						{
							new_schematic.SelectedData = localSelectedData;
						}
						if (setPriority)
						{
							// Multi runs pass the caller's starter directly and never block, so
							// this machine's started and finished flags stay untouched.
							new_schematic.PlaySchematic (priority, this, starter, machineObject, startingObject, false, updateType, usedInputID);
						}

						else
						{
							new_schematic.PlaySchematic (this, starter, machineObject, startingObject, false, updateType, usedInputID);
						}
						return new_schematic;
					}
				}
				else
				{
					// Load
					if (schematic == null)
					{
						LoadSchematic ();
					}

					// Play schematic if valid.
					if (schematic != null && !machineStarted)
					{
						// The flags are set before playing so that a schematic finishing right
						// away can still clear them in SchematicFinished.
						machineFinished = false;
						machineStarted = true;
						this.starter = starter;

						schematic.InPause = inPause;
						if (localVariables != null)
						{
							schematic.Variables = localVariables;
						}
						if (localSelectedData != null)
						{
							schematic.SelectedData = localSelectedData;
						}
						if (setPriority)
						{
							// This machine is passed as starter so it receives completion, updates
							// its flags, and then forwards it to the stored caller.
							schematic.PlaySchematic (priority, this, this, machineObject, startingObject, MachineExecutionType.Blocking == executionType, updateType, usedInputID);
						}
						else
						{
							schematic.PlaySchematic (this, this, machineObject, startingObject, MachineExecutionType.Blocking == executionType, updateType, usedInputID);
						}
						return schematic;
					}
				}
			}

			// Reached when no schematic ran, so the caller is still told the machine finished,
			// with a null schematic.
			if (starter.IsAlive())
			{
				starter.SchematicFinished (null);
			}
			return null;
		}
	
		/// Stops the game machine.
		public void Stop ()
		{
			// Only a Single or Blocking run tracked by this machine is stopped; Multi instances
			// are not held here and are left alone.
			if (schematic != null && machineStarted)
			{
				schematic.Stop ();
			}
		}
	
		/// A schematic finished.
		/// @param schematic The schematic that finished.
		public void SchematicFinished (Schematic schematic)
		{
			// Clears the started flag so Tick and Call may start the machine again.
			machineStarted = false;
			machineFinished = true;
		
			if (starter.IsAlive())
			{
				starter.SchematicFinished (schematic);
				// The stored caller is released after notifying it, so a later finish does not
				// notify it twice.
				starter = null;
			}
		}
	}
}
