/*
 * Schematic nodes that act on the variables held by VariableHandlers: writing a string list to a
 * text file, loading and clearing CSV data, running timers on float variables, changing, checking,
 * branching on and clearing variables, sorting, copying and searching variable lists, and saving
 * or loading a variable source as XML text. Most Execute methods resolve the variable key, fetch a
 * handler list from the node's variable selection and loop over it. They then hand the list to
 * Maki.Pooling.VariableHandlerLists and end with schematic.NodeFinished. Check nodes pass next on
 * success and nextFail otherwise, and the fork node picks one of several stored node indexes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Finds a string variable list and writes its values to a file, either one value per line or
	/// as a single encrypted block.
	/// </summary>
	[EditorHelp("Write Text File Lines", "Writes a string variable list's values into a text file (each value being a line).", "")]
	[NodeInfo("Value/Text File")]
	public class WriteTextFileLinesNode : BaseSchematicNode
	{
		/// <summary>
		/// The resolved path goes straight to the StreamWriter constructor. An existing file is
		/// overwritten, and a relative path resolves against the process's working directory.
		/// </summary>
		[EditorHelp("Path", "Define the path to the file that will be used.\nThe file will be created if it doesn't exist.", "")]
		public StringValue<SchematicObjectSelection> path = new StringValue<SchematicObjectSelection>();
		[EditorSeparator]
		[EditorTitleLabel("List Variable Settings")]
		public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();
		/// <summary>
		/// When set, the values are joined with "\n" and the whole text is passed through
		/// Maki.SecurityHandler.SaveGame before writing, so the file holds one encrypted string
		/// instead of readable lines.
		/// </summary>
		[EditorHelp("Encrypt Data", "The text will be encrypted (using the same encryption as save games).", "")]
		[EditorSeparator]
		public bool encryptData = false;

		public override void Execute(Schematic schematic)
		{
			// Stays null if no handler has a string list under the key. In that case nothing is
			// written and no file is created, but the node still continues to next.
			List<string> list = null;
			string varKey = variable.key.GetValue(schematic);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			// Handlers are searched in order and the first one holding the key wins. With handlers
			// A (no lists), B and C (both holding the key), B's list is written and C is ignored.
			for(int v = 0; v < handlers.Count; v++)
			{
				if(handlers[v].HasLists && handlers[v].Lists.KeyExistsString(varKey))
				{
					list = handlers[v].Lists.GetString(varKey);
					break;
				}
			}
			// The handler list goes back after the search and before writing; only the found
			// string list is used from here on.
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			if(list != null)
			{
				// The two branches format the text differently. Encrypted, ["a","b"] becomes
				// "a\nb" with no trailing separator; plain, WriteLine writes "a", newline, "b",
				// newline, using the writer's default newline.
				if(encryptData)
				{
					StringBuilder sb = new StringBuilder();
					for(int i=0; i<list.Count; i++)
					{
						if(i > 0)
						{
							sb.Append("\n");
						}
						sb.Append(list[i]);
					}
					// The encrypted text is written with Write, so no newline is added after it.
					// An empty list still writes the result of encrypting an empty string.
					using(StreamWriter stream = new StreamWriter(path.GetValue(schematic)))
					{
						stream.Write(Maki.SecurityHandler.SaveGame(sb.ToString()));
						stream.Flush();
						stream.Close();
					}
				}
				else
				{
					// An empty list still creates or truncates the file, leaving it empty.
					using(StreamWriter stream = new StreamWriter(path.GetValue(schematic)))
					{
						for(int i=0; i<list.Count; i++)
						{
							stream.WriteLine(list[i]);
						}
						stream.Flush();
						stream.Close();
					}
				}
			}

			// Always continues with next, whether or not a list was found and written.
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return path.ToString() + ": " + variable.ToString();
		}

		/// <summary>
		/// Each node in this file returns the same value node color from the editor settings.
		/// </summary>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}

		public WriteTextFileLinesNode()
		{
		}
	}

	/// <summary>
	/// Passes the selected text asset and the cell separator to CSVFileValue.Load, which holds the
	/// loaded data for later use. The node then continues with next.
	/// </summary>
	[EditorHelp("Load CSV File", "Loads a CSV file's data for later use as bool, float and string values.", "")]
	[NodeInfo("Value/Text File")]
	public class LoadCSVFileNode : BaseSchematicNode
	{
		[EditorHelp("CSV Text Asset", "Select the text asset in CSV format that will be used.")]
		public AssetSource<TextAsset> textAsset = new AssetSource<TextAsset>();
		[EditorHelp("Separator", "Define the separator that is used in the CSV file to separate individual cells.")]
		[EditorSeparator]
		public string separator = ";";

		public override void Execute(Schematic schematic)
		{
			CSVFileValue.Load(textAsset.StoredAsset, separator);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return textAsset.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Clears CSV data loaded by CSVFileValue, either for one text asset or for all of them.
	/// </summary>
	[EditorHelp("Clear CSV File", "Removes a CSV file's loaded data or all CSV data.", "")]
	[NodeInfo("Value/Text File")]
	public class ClearCSVFileNode : BaseSchematicNode
	{
		[EditorHelp("All", "Removes all CSV files.")]
		public bool all = false;
		/// <summary>
		/// The editor conditions tie this field's visibility to all being false. Execute ignores it
		/// when all is set.
		/// </summary>
		[EditorHelp("CSV Text Asset", "Select the text asset in CSV format that will be used.")]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		public AssetSource<TextAsset> textAsset = new AssetSource<TextAsset>();

		public override void Execute(Schematic schematic)
		{
			// A null argument stands for all CSV data. Otherwise only the selected asset's data is
			// cleared.
			CSVFileValue.Clear(all ? null : textAsset.StoredAsset);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return all ? "All" : textAsset.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Starts a timer on a float variable in every selected handler, optionally setting the
	/// variable's value first.
	/// </summary>
	[EditorHelp("Start Timer", "Starts a timer on a float variable.\nA timer will count the used float variable up or down using the delta time each tick.", "")]
	[NodeInfo("Value/Timer")]
	public class StartTimerNode : BaseSchematicNode
	{
		/// <summary>
		/// The editor conditions tie this field's visibility to endType. Execute only reads it when
		/// endType is not None.
		/// </summary>
		[EditorAutoInit]
		[EditorHelp("End Time (s)", "The time in seconds the timer will end at.", "")]
		[EditorSeparator]
		[EditorCondition("endType", TimerEndType.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> endTime;
		/// <summary>
		/// Only read when setStartTime is enabled.
		/// </summary>
		[EditorAutoInit]
		[EditorHelp("Start Time (s)", "The start time in seconds the timer will be set to.", "")]
		[EditorSeparator]
		[EditorCondition("setStartTime", true)]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> startTime;
		[EditorHelp("Timer Type", "Select the type of the timer:\n- Count Down: The float variable will be decreased.\n- Count Up: The floag variable will be increased.", "")]
		public TimerType type = TimerType.CountDown;
		[EditorHelp("Auto End", "Select if this timer will automatically stop:\n- None: The timer won't stop and will continue until stopped by a 'Stop Timer' node.\n- Fixed: The timer will stop at a fixed, defined time.\n- Relative: The timer will stop at a defined time relative to the current value. I.e. the defined time will be added to the current value of the used float variable.", "")]
		public TimerEndType endType = TimerEndType.None;
		[EditorSeparator]
		[EditorTitleLabel("Variable Settings")]
		[EditorLabel("Define the float variable that will be used for the timer.")]
		public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();
		[EditorHelp("Set Start Time", "Store a value into the float variable before starting the timer.\nIf disabled, the current value of the float variable will be used.", "")]
		[EditorSeparator]
		public bool setStartTime = false;

		public override void Execute(Schematic schematic)
		{
			string key = variable.key.GetValue(schematic);
			// With endType None the end time field is not evaluated and 0 is passed instead. With
			// Fixed or Relative the configured value is resolved once and shared by every handler.
			float endTime = (TimerEndType.None == endType ? 0f : this.endTime.GetValue(schematic));
			// The 0 here is never stored, because Set is only called when setStartTime is true.
			float startTime = (setStartTime ? this.startTime.GetValue(schematic) : 0f);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			// Each handler gets the same key, timer type, end type and end time, so one node can
			// start parallel timers on several handlers.
			for(int v = 0; v < handlers.Count; v++)
			{
				if(setStartTime)
				{
					// The value is stored before StartTimer runs, so the timer starts from it.
					// Following the Auto End help, a start of 10 with a relative end of 5 would
					// end at 15.
					handlers[v].Set(key, startTime);
				}
				handlers[v].StartTimer(type, key, endType, endTime);
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Produces text such as "CountDown: <variable>, end at <time> (relative)". The end
			// part is left out when endType is None.
			return type.ToString() + ": " + variable.ToString() + (TimerEndType.None == endType ? "" : ", end at " + endTime.ToString() + (TimerEndType.Relative == endType ? " (relative)" : ""));
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Stops the timer running on the selected float variable.
	/// </summary>
	[EditorHelp("Stop Timer", "Stops a timer on a float variable.", "")]
	[NodeInfo("Value/Timer")]
	public class StopTimerNode : BaseSchematicNode
	{
		[EditorTitleLabel("Variable Settings")]
		[EditorLabel("Define the float variable that is used for the timer.")]
		public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();

		/// <summary>
		/// StopTimer is called with the same key on every selected handler, then the node continues
		/// with next.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			string key = variable.key.GetValue(schematic);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			for(int v = 0; v < handlers.Count; v++)
			{
				handlers[v].StopTimer(key);
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return variable.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Branches on whether any selected handler has a running timer under the variable key.
	/// </summary>
	[EditorHelp("Is Timer Running", "Checks if a timer on a float variable is running.\nIf the timer is running, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Timer", "Check/Value")]
	public class IsTimerRunningNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Variable Settings")]
		[EditorLabel("Define the float variable that is used for the timer.")]
		public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();

		/// <summary>
		/// The check stops at the first handler reporting a running timer. If no handler reports
		/// one, or there are no handlers, nextFail is used.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			bool isRunning = false;
			string key = variable.key.GetValue(schematic);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			for(int v = 0; v < handlers.Count; v++)
			{
				if(handlers[v].IsTimerRunning(key))
				{
					isRunning = true;
					break;
				}
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			if(isRunning)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return variable.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Pauses or resumes the timer on the selected float variable.
	/// </summary>
	[EditorHelp("Pause Timer", "Pauses or unpauses a timer on a float variable.", "")]
	[NodeInfo("Value/Timer")]
	public class PauseTimerNode : BaseSchematicNode
	{
		/// <summary>
		/// The same flag is sent to every handler: true pauses and false unpauses.
		/// </summary>
		[EditorHelp("Pause/Unpause", "If enabled, the timer will be paused.\nIf disabled, the timer will be unpaused and continue to run with its initial start timer settings.", "")]
		public bool pause = false;
		[EditorSeparator]
		[EditorTitleLabel("Variable Settings")]
		[EditorLabel("Define the float variable that is used for the timer.")]
		public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();

		/// <summary>
		/// Each handler is passed the key and the pause flag, then the node continues with next.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			string key = variable.key.GetValue(schematic);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			for(int v = 0; v < handlers.Count; v++)
			{
				handlers[v].PauseTimer(key, pause);
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Appends "Pause" or "Unpause" according to the flag.
			return variable.ToString() + ": " + (pause ? "Pause" : "Unpause");
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Branches on whether any selected handler has a paused timer under the variable key.
	/// </summary>
	[EditorHelp("Is Timer Paused", "Checks if a timer on a float variable is paused.\nIf the timer is paused, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Timer", "Check/Value")]
	public class IsTimerPausedNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Variable Settings")]
		[EditorLabel("Define the float variable that is used for the timer.")]
		public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();

		/// <summary>
		/// The first handler reporting a paused timer decides success. No handlers, or none paused,
		/// leads to nextFail.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			bool isPaused = false;
			string key = variable.key.GetValue(schematic);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			for(int v = 0; v < handlers.Count; v++)
			{
				if(handlers[v].IsTimerPaused(key))
				{
					isPaused = true;
					break;
				}
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			if(isPaused)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return variable.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// All the work is done by the VariableSetter in change. The node then continues with next.
	/// </summary>
	[EditorHelp("Change Variables", "Changes variables.", "")]
	[NodeInfo("Value/Variable")]
	public class ChangeVariablesNode : BaseSchematicNode
	{
		public VariableSetter<SchematicObjectSelection> change = new VariableSetter<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			change.SetVariables(schematic);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return change.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Success or failure comes entirely from VariableCondition.CheckVariables.
	/// </summary>
	[EditorHelp("Check Variables", "Checks if variables have certain values.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Variable", "Check/Value")]
	public class CheckVariablesNode : BaseSchematicCheckNode
	{
		public VariableCondition<SchematicObjectSelection> condition = new VariableCondition<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			if(condition.CheckVariables(schematic))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return condition.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Routes to the next node of the first matching variable condition. Output 0 is Failed and is
	/// stored in the inherited next field; output i (i &gt; 0) is stored in condition[i - 1].next.
	/// </summary>
	[EditorHelp("Variable Fork", "Checks a single variable for certain values.\nIf a variable condition is valid, it's next node will be executed.\nIf no variable condition is valid, 'Failed' will be executed.", "")]
	[NodeInfo("Value/Variable", "Check/Value")]
	public class VariableForkNode : BaseSchematicNode
	{
		[EditorTitleLabel("Variable Settings")]
		public VariableGet<SchematicObjectSelection> variable = new VariableGet<SchematicObjectSelection>();
		/// <summary>
		/// Starts with one condition, so a new node always has at least one branch besides Failed.
		/// </summary>
		[EditorArray("Add Condition", "Adds a new variable condition.", "", "Remove", "Removes the variable condition.", "", foldout=true, foldoutText=new string[] {"Variable Condition", "Define the variable condition that must be valid.", ""}, noRemoveCount=1, isMove=true, isCopy=true)]
		public CheckVariableNextNode<SchematicObjectSelection>[] condition = new CheckVariableNextNode<SchematicObjectSelection>[] {new CheckVariableNextNode<SchematicObjectSelection>()};

		public override void Execute(Schematic schematic)
		{
			// The local copy starts as the Failed target and is only replaced when a condition
			// matches.
			int next = this.next;
			string varKey = variable.key.GetValue(schematic);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			// Handlers are tried in order, and within each handler the conditions are tried in
			// array order. With handlers H1 and H2 and conditions C0 and C1, if H1 matches nothing
			// and H2 matches C1, the node continues with C1's next.
			for(int v = 0; v < handlers.Count; v++)
			{
				if(Check(ref next, varKey, handlers[v], schematic))
				{
					break;
				}
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Writes the next index of the first matching condition into check and returns true.
		/// Leaves check untouched and returns false when none match.
		/// </summary>
		private bool Check(ref int check, string varKey, VariableHandler handler, Schematic schematic)
		{
			for(int a = 0; a < condition.Length; a++)
			{
				if(condition[a].Check(varKey, variable, handler, schematic))
				{
					check = condition[a].next;
					return true;
				}
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return variable.ToString();
		}

		/// <summary>
		/// Names follow the output layout: index 0 is "Failed", and index 2 gives "1: " plus
		/// condition[1]'s text. Negative indexes give an empty string.
		/// </summary>
		public override string GetNextName(int index)
		{
			if(0 == index)
			{
				return "Failed";
			}
			else if(index > 0)
			{
				return (index - 1).ToString() + ": " + condition[index - 1].ToString();
			}
			return "";
		}

		/// <summary>
		/// One output per condition plus the Failed output. Three conditions give four outputs.
		/// </summary>
		public override int GetNextCount()
		{
			return condition.Length + 1;
		}

		/// <summary>
		/// Uses the same index mapping as GetNextName. Negative indexes return -1.
		/// </summary>
		public override int GetNext(int index)
		{
			if(0 == index)
			{
				return next;
			}
			else if(index > 0)
			{
				return condition[index - 1].next;
			}
			return -1;
		}

		/// <summary>
		/// Negative indexes are ignored. Other indexes must be below GetNextCount(), because they
		/// index the condition array directly.
		/// </summary>
		public override void SetNext(int index, int next)
		{
			if(0 == index)
			{
				this.next = next;
			}
			else if(index > 0)
			{
				condition[index - 1].next = next;
			}
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Calls Clear on every handler chosen by the variable origin, then continues with next.
	/// </summary>
	[EditorHelp("Clear Variables", "Removes all variables and variable lists.", "")]
	[NodeInfo("Value/Variable")]
	public class ClearVariablesNode : BaseSchematicNode
	{
		public VariableOrigin<SchematicObjectSelection> variable = new VariableOrigin<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			for(int v = 0; v < handlers.Count; v++)
			{
				handlers[v].Clear();
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return variable.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Branches on whether any selected handler holds a value, or a list when isList is set, of the
	/// chosen type under the key.
	/// </summary>
	[EditorHelp("Variable Exists", "Checks if a variable exists (i.e it has been set).\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Variable", "Check/Value")]
	public class VariableExistsNode : BaseSchematicCheckNode
	{
		public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();
		[EditorHelp("Is List", "Checks if a variable list exists.", "")]
		public bool isList = false;
		[EditorHelp("Type", "Select the type of the variable:\n- String: A string variable.\n- Bool: A bool variable.\n- Int: An integer variable.\n- Float: A float variable.\n- Vector3: A Vector3 variable.\n- Axis Vector3: A single axis of a Vector3 variable.", "")]
		public VariableType type = VariableType.String;

		public override void Execute(Schematic schematic)
		{
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			// The handler list is handed back in both branches, always after DoCheck has finished
			// using it.
			if(DoCheck(variable.key.GetValue(schematic), handlers))
			{
				Maki.Pooling.VariableHandlerLists.Add(handlers);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.VariableHandlerLists.Add(handlers);
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Returns true for the first handler that has the key. In list mode, handlers without
		/// lists are skipped; in value mode, the handler itself is asked for the key and type.
		/// </summary>
		private bool DoCheck(string key, List<VariableHandler> handlers)
		{
			for(int h = 0; h < handlers.Count; h++)
			{
				if(isList)
				{
					if(handlers[h].HasLists && handlers[h].Lists.KeyExists(key, type))
					{
						return true;
					}
				}
				else
				{
					if(handlers[h].KeyExists(key, type))
					{
						return true;
					}
				}
			}
			return false;
		}

		public override string GetNodeDetails()
		{
			return type.ToString() + " " + variable.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Sorts the variable list stored under one key in every selected handler that has lists.
	/// </summary>
	[EditorHelp("Sort Variable List", "Sorts a variable list.", "")]
	[NodeInfo("Value/Variable")]
	public class SortVariableListNode : BaseSchematicNode
	{
		public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();
		[EditorSeparator]
		[EditorHelp("Type", "Select the type of the variable list that will be sorted:\n- All: All types will be sorted.\n- String: A string variable list will be sorted.\n- Bool: A bool variable list will be sorted.\n- Int: An int variable list will be sorted.\n- Float: A float variable list will be sorted.\n- Vector3: A Vector3 variable list will be sorted.", "")]
		public VariableRemoveType type = VariableRemoveType.All;
		[EditorHelp("Sort Type", "Select how the list will be sorted:\n- Ascending: Sorts from lowest to highest value.\n- Descending: Sorts from highest to lowest value.\n- Reverse: Reverses the current order.\n- Random: Randomly sorts the list.", "")]
		public ListSortType sortType = ListSortType.Ascending;
		/// <summary>
		/// The editor conditions tie this field's visibility to type and sortType. Execute only
		/// passes it to SortVector3.
		/// </summary>
		[EditorHelp("Vector3 Sort Type", "Select the order of Vector3 axes:\n- XYZ: X > Y > Z.\n- XZY: X > Z > Y.\n- YXZ: Y > X > Z.\n- YZX: Y > Z > X.\n- ZXY: Z > X > Y.\n- ZYX: Z > Y > X.\n- Square Magnitude: Sorts using the square magnitude of the Vector3.", "")]
		[EditorCondition("type", VariableRemoveType.String)]
		[EditorCondition("type", VariableRemoveType.Bool)]
		[EditorCondition("type", VariableRemoveType.Int)]
		[EditorCondition("type", VariableRemoveType.Float)]
		[EditorCondition("sortType", ListSortType.Reverse)]
		[EditorCondition("sortType", ListSortType.Random)]
		[EditorElseCondition]
		[EditorEndCondition]
		public Vector3ListSortType vector3SortType = Vector3ListSortType.XYZ;

		public override void Execute(Schematic schematic)
		{
			string key = variable.key.GetValue(schematic);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			for(int h = 0; h < handlers.Count; h++)
			{
				// Handlers without lists are skipped rather than given new ones.
				if(handlers[h].HasLists)
				{
					// All sorts the string, bool, int, float and Vector3 lists sharing the key,
					// each with the same sortType. Any type value not matched below sorts nothing.
					if(VariableRemoveType.All == type)
					{
						handlers[h].Lists.SortString(key, sortType);
						handlers[h].Lists.SortBool(key, sortType);
						handlers[h].Lists.SortInt(key, sortType);
						handlers[h].Lists.SortFloat(key, sortType);
						handlers[h].Lists.SortVector3(key, sortType, vector3SortType);
					}
					else if(VariableRemoveType.String == type)
					{
						handlers[h].Lists.SortString(key, sortType);
					}
					else if(VariableRemoveType.Bool == type)
					{
						handlers[h].Lists.SortBool(key, sortType);
					}
					else if(VariableRemoveType.Int == type)
					{
						handlers[h].Lists.SortInt(key, sortType);
					}
					else if(VariableRemoveType.Float == type)
					{
						handlers[h].Lists.SortFloat(key, sortType);
					}
					else if(VariableRemoveType.Vector3 == type)
					{
						handlers[h].Lists.SortVector3(key, sortType, vector3SortType);
					}
				}
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return variable.ToString() + " " + type.ToString() + " " + sortType.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Copies a variable list from one source handler into every target handler, optionally
	/// removing the source list afterwards.
	/// </summary>
	[EditorHelp("Copy Variable List", "Stores all values of a variable list in another variable list.", "")]
	[NodeInfo("Value/Variable")]
	public class CopyVariableListNode : BaseSchematicNode
	{
		[EditorTitleLabel("Source Variable Settings")]
		public Variable<SchematicObjectSelection> sourceVariable = new Variable<SchematicObjectSelection>();
		[EditorHelp("Type", "Select the type of the variable list that will be copied:\n- All: All types will be copied.\n- String: A string variable list will be copied.\n- Bool: A bool variable list will be copied.\n- Int: An int variable list will be copied.\n- Float: A float variable list will be copied.\n- Vector3: A Vector3 variable list will be copied.", "")]
		public VariableRemoveType type = VariableRemoveType.All;
		[EditorHelp("Remove Source", "Remove the source list.", "")]
		public bool removeSource = false;
		[EditorSeparator]
		[EditorTitleLabel("Target Variable Settings")]
		public Variable<SchematicObjectSelection> targetVariable = new Variable<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			// Only the first source handler is used. If there is none, or it has no lists, no
			// target is touched and the node simply continues.
			VariableHandler sourceHandler = sourceVariable.GetFirstHandler(schematic);
			if(sourceHandler != null && sourceHandler.HasLists)
			{
				string sourceKey = sourceVariable.key.GetValue(schematic);
				string targetKey = targetVariable.key.GetValue(schematic);
				List<VariableHandler> targetHandlers = targetVariable.GetHandlers(schematic);
				// Each target gets its own CopyList call with the source's list collection, the
				// source key and the chosen type.
				for(int h = 0; h < targetHandlers.Count; h++)
				{
					targetHandlers[h].Lists.CopyList(targetKey, type, sourceKey, sourceHandler.Lists);
				}
				// The source is removed only after every target has been copied from it, so the
				// copies read the original data.
				if(removeSource)
				{
					sourceHandler.Lists.Remove(sourceKey, VariableListChangeType.Add, -1, type);
				}
				// Target handlers are only fetched inside this branch, so they are handed back
				// here as well.
				Maki.Pooling.VariableHandlerLists.Add(targetHandlers);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return type.ToString() + " " + sourceVariable.ToString() + (removeSource ? "(remove) to " : " to ") + targetVariable.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Checks a set of variable-list-contains conditions and combines their results according to
	/// needed.
	/// </summary>
	[EditorHelp("Variable List Contains", "Checks if a variable list contains a defined value.\nIf the variable list contains the value, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Variable", "Check/Value")]
	public class VariableListContainsNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or just one of the conditions needs to be valid.", "")]
		public Needed needed = Needed.All;
		[EditorArray("Add Variable", "Adds a new variable condition.", "", "Remove", "Removes the variable condition.", "", foldout=true, foldoutText=new string[] {"Variable List Contains", "Define the variable list and the value it must contain to be valid.", ""}, isMove=true, isCopy=true)]
		public VariableListContains<SchematicObjectSelection>[] variable = new VariableListContains<SchematicObjectSelection>[0];

		public override void Execute(Schematic schematic)
		{
			if(DoCheck(schematic))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// An empty array counts as success. With All, the first failing entry returns false and
		/// passing every entry returns true. With One, the first passing entry returns true and
		/// failing every entry returns false. For example, One with results [false, true] returns
		/// true at the second entry.
		/// </summary>
		private bool DoCheck(Schematic schematic)
		{
			if(variable.Length > 0)
			{
				for(int v = 0; v < variable.Length; v++)
				{
					if(variable[v].Check(schematic))
					{
						if(Needed.One == needed)
						{
							return true;
						}
					}
					else if(Needed.All == needed)
					{
						return false;
					}
				}
				if(Needed.All == needed)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		public override string GetNodeDetails()
		{
			// Joins each condition's text with ", ", letting each condition append itself to the
			// shared builder.
			StringBuilder s = new StringBuilder();
			for(int v = 0; v < variable.Length; v++)
			{
				if(s.Length > 0)
				{
					s.Append(", ");
				}
				variable[v].ToString(ref s);
			}
			return s.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Serialises the first handler of a variable origin to XML and stores it through the file
	/// settings.
	/// </summary>
	[EditorHelp("Save Variables", "Saves the data from a defined variable source into a file, global variable or PlayerPrefs variable (string).\nThe data is stored as an XML-formatted string.", "")]
	[NodeInfo("Value/Variable", "Value/Text File")]
	public class SaveVariablesNode : BaseSchematicNode
	{
		[EditorTitleLabel("Source Variable Settings")]
		public VariableOrigin<SchematicObjectSelection> sourceVariable = new VariableOrigin<SchematicObjectSelection>();
		[EditorHelp("File Name", "Define the name of the file or key of the variable.\nThis includes the file's extension, e.g. 'file.data'.", "")]
		[EditorSeparator]
		[EditorTitleLabel("File Settings")]
		public StringValue<SchematicObjectSelection> fileName = new StringValue<SchematicObjectSelection>();
		[EditorSeparator]
		public TextFileSettings fileSettings = new TextFileSettings();
		[EditorHelp("Encrypt Data", "The XML-formatted text will be encrypted (using the same encryption as save games).", "")]
		[EditorSeparator]
		public bool encryptData = false;

		public override void Execute(Schematic schematic)
		{
			// Only the first handler is saved. If there is none, nothing is written and the node
			// continues with next.
			VariableHandler sourceHandler = sourceVariable.GetFirstHandler(schematic);
			if(sourceHandler != null)
			{
				// The XML uses the element name "variables". The text is optionally encrypted and
				// then passed to the file settings' SaveFile with the resolved file name.
				string data = sourceHandler.SaveGame().ToXML("variables");
				fileSettings.fileSettings.SaveFile(fileName.GetValue(schematic), encryptData ? Maki.SecurityHandler.SaveGame(data) : data);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return fileName.ToString() + " (" + fileSettings.ToString() + "): " + sourceVariable.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

	/// <summary>
	/// Reads text through the file settings, optionally decrypts it and parses it as XML into the
	/// first handler of a variable origin.
	/// </summary>
	[EditorHelp("Load Variables", "Loads the data stored in a file, global variable or PlayerPrefs variable (string) into a defined variable source.\nThe data is loaded from an XML-formatted string.\nPlease note that loading variables into a source will remove all current variables from the source.", "")]
	[NodeInfo("Value/Variable", "Value/Text File")]
	public class LoadVariablesNode : BaseSchematicNode
	{
		[EditorTitleLabel("Source Variable Settings")]
		public VariableOrigin<SchematicObjectSelection> sourceVariable = new VariableOrigin<SchematicObjectSelection>();
		[EditorHelp("File Name", "Define the name of the file or key of the variable.\nThis includes the file's extension, e.g. 'file.data'.", "")]
		[EditorSeparator]
		[EditorTitleLabel("File Settings")]
		public StringValue<SchematicObjectSelection> fileName = new StringValue<SchematicObjectSelection>();
		[EditorSeparator]
		public TextFileSettings fileSettings = new TextFileSettings();
		/// <summary>
		/// Must match the Encrypt Data setting used when the data was saved, because the text is
		/// decrypted before it is parsed.
		/// </summary>
		[EditorHelp("Decrypt Data", "The XML-formatted text will be decrypted (using the same encryption as save games).", "")]
		[EditorSeparator]
		public bool decryptData = false;

		public override void Execute(Schematic schematic)
		{
			// Only the first handler receives the data. No handler means nothing is read.
			VariableHandler sourceHandler = sourceVariable.GetFirstHandler(schematic);
			if(sourceHandler != null)
			{
				string data = fileSettings.fileSettings.LoadFile(fileName.GetValue(schematic));
				// Null or empty text is skipped, so a missing file or key leaves the handler's
				// current variables unchanged.
				if(!string.IsNullOrEmpty(data))
				{
					// Decryption runs before parsing, and the parsed result is handed to the
					// handler's LoadGame.
					sourceHandler.LoadGame(new IO.XMLParser(decryptData ? Maki.SecurityHandler.LoadGame(data) : data, null).Parse());
				}
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return fileName.ToString() + " (" + fileSettings.ToString() + "): " + sourceVariable.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}

}
