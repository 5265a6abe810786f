using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Close all dialogues node.
	/// </summary>
	[EditorHelp("Close All Dialogues", "Closes all dialogues opened by this schematic.\nOnly dialogues from 'Show Dialogue' nodes are closed.", "")]
	[NodeInfo("UI/Dialogue")]
	public class CloseAllDialoguesNode : BaseSchematicNode
	{
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			schematic.CloseAllUIBoxes();
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return "Closes all 'Show Dialogue' nodes.";
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Show dialogue node.
	/// </summary>
	[EditorHelp("Show Dialogue", "Displays a dialogue or choice dialogue.\nThe schematic continues when the dialogue or choice is accepted with the accept key.\nChoices are selected with the horizontal and vertical key or with a click/touch.\nChoice dialogues can have as many choices as you like, every choice has it's own next node setting which will execute the next node based on the selected choice.\nIf you select 'Choice', the 'Next' setting is only used if no choices are available.", "")]
	[NodeInfo("UI/Dialogue")]
	public class ShowDialogueNode : BaseSchematicNode
	{
		public DialogueControl dialogue = new DialogueControl();


		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The runtime takes over, so NodeFinished is called by the dialogue flow rather than
			// by this method.
			new DialogueControl.Runtime(this, schematic).Show(next);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return dialogue.ToString();
		}

		/// <summary>
		/// Gets the next name (index is the node's output id).
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			if (index == 0) {
				return "Next";
			} else if (index == 1 && dialogue.allowCancel) {
				return "Cancel";
			} else if (index > 0) {
				if (dialogue.allowCancel) {
					// Output layout with cancel: 0 is Next, 1 is Cancel, 2 and up are choices. For
					// example, index 3 maps to choice 1.
					return "Choice " + (index - 2).ToString() + ": " + dialogue.choiceOption[index - 2].content.content.ToString();
				} else {
					// Without cancel, choices start at output 1, so index 3 maps to choice 2.
					return "Choice " + (index - 1).ToString() + ": " + dialogue.choiceOption[index - 1].content.content.ToString();
				}
			} else return "";
		}

		/// <summary>
		/// Gets the next count (maximum amount of possible next values).
		/// </summary>
		/// <returns>The next count.</returns>
		public override int GetNextCount()
		{
			if (DialogueType.Choice == dialogue.type && dialogue.choiceOption != null) {
				// One slot for Next plus one for Cancel if allowed, plus one per choice. For
				// example, 3 choices with cancel give 5 outputs.
				return dialogue.choiceOption.Length + (dialogue.allowCancel ? 2 : 1);
			} else return dialogue.allowCancel ? 2 : 1;
		}

		/// <summary>
		/// Gets the next node id of a next name (index is the node's output id).
		/// </summary>
		/// <returns>The next.</returns>
		/// <param name="index">Index.</param>
		public override int GetNext(int index)
		{
			if (index == 0) {
				return next;
			} else if (index == 1 && dialogue.allowCancel) {
				return dialogue.cancelNext;
			} else if (index > 0 && dialogue.choiceOption != null) {
				if (dialogue.allowCancel) {
					return dialogue.choiceOption[index - 2].next;
				} else {
					return dialogue.choiceOption[index - 1].next;
				}
			} else return -1;
		}

		/// <summary>
		/// Sets the next node id of a next name (index is the node's output id).
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="next">Next.</param>
		public override void SetNext(int index, int next)
		{
			if (index == 0) {
				this.next = next;
			} else if (index == 1 && dialogue.allowCancel) {
				dialogue.cancelNext = next;
			} else if (index > 0 && dialogue.choiceOption != null) {
				if (dialogue.allowCancel) {
					dialogue.choiceOption[index - 2].next = next;
				} else {
					dialogue.choiceOption[index - 1].next = next;
				}
			}
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Value Option dialogue node.
	/// </summary>
	[EditorHelp("Value Option Dialogue", "Displays a dialogue to change game options or input values and store them in variables.\nThe schematic continues when the dialogue is accepted or canceled.", "")]
	[NodeInfo("UI/Dialogue")]
	public class ValueOptionDialogueNode : BaseSchematicNode
	{
		public ValueOptionControl<SchematicObjectSelection> dialogue = new ValueOptionControl<SchematicObjectSelection>();

		/// <summary>
		/// Kept hidden in the inspector. It is set only through SetNext, as output 1 when cancel is
		/// allowed.
		/// </summary>
		[EditorCondition("dialogue.allowCancel", true)]
		[EditorEndCondition]
		[EditorDefaultValue(-1)]
		[EditorHide]
		public int cancelNext = -1;

		public class Runtime : SchematicRuntimeNode<ValueOptionDialogueNode>
		{
			public Runtime(ValueOptionDialogueNode settings, Schematic schematic) : base(settings, schematic)
			{
				// The first callback handles cancel and the second handles accept. Swapping them
				// would swap the Cancel and Next outputs.
				this.settings.dialogue.Show(this.schematic,
					new Notify(() => this.schematic.NodeFinished(this.settings.cancelNext)),
					new Notify(() => this.schematic.NodeFinished(this.settings.next)),
					null, this.schematic.InputID);
			}

			/// <summary>
			/// Called when the schematic stops this node, so the open dialogue is closed without
			/// the finish callbacks running.
			/// </summary>
			public override void Stop()
			{
				settings.dialogue.Close(false);
			}
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			new Runtime(this, schematic);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return dialogue.ToString();
		}

		/// <summary>
		/// Gets the next name (index is the node's output id).
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			// Output 1 exists only while cancel is allowed. Otherwise only Next is reported.
			if (index == 0) {
				return "Next";
			} else if (index == 1 && dialogue.allowCancel) {
				return "Cancel";
			} else return "";
		}

		/// <summary>
		/// Gets the next count (maximum amount of possible next values).
		/// </summary>
		/// <returns>The next count.</returns>
		public override int GetNextCount()
		{
			return dialogue.allowCancel ? 2 : 1;
		}

		/// <summary>
		/// Gets the next node id of a next name (index is the node's output id).
		/// </summary>
		/// <returns>The next.</returns>
		/// <param name="index">Index.</param>
		public override int GetNext(int index)
		{
			if (index == 0) {
				return next;
			} else if (index == 1 && dialogue.allowCancel) {
				return cancelNext;
			} else return -1;
		}

		/// <summary>
		/// Sets the next node id of a next name (index is the node's output id).
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="next">Next.</param>
		public override void SetNext(int index, int next)
		{
			if (index == 0) {
				this.next = next;
			} else if (index == 1 && dialogue.allowCancel) {
				cancelNext = next;
			}
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Language dialogue node.
	/// </summary>
	[EditorHelp("Language Dialogue", "Displays a language selection dialogue and changes the game's language to the selected language.\nThe schematic continues when the dialogue is accepted with the accept key (or canceled).", "")]
	[NodeInfo("UI/Dialogue", "Game/Game")]
	public class LanguageDialogueNode : BaseSchematicNode
	{
		public LanguageControl dialogue = new LanguageControl();

		[EditorCondition("dialogue.allowCancel", true)]
		[EditorEndCondition]
		[EditorDefaultValue(-1)]
		[EditorHide]
		public int cancelNext = -1;

		public class Runtime : SchematicRuntimeNode<LanguageDialogueNode>
		{
			public Runtime(LanguageDialogueNode settings, Schematic schematic) : base(settings, schematic)
			{
				// Same callback order as the value option dialogue: cancel first, then accept.
				this.settings.dialogue.Show(
					new Notify(() => this.schematic.NodeFinished(this.settings.cancelNext)),
					new Notify(() => this.schematic.NodeFinished(this.settings.next)),
					this.schematic.InputID);
			}

			public override void Stop()
			{
				settings.dialogue.Close();
			}
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			new Runtime(this, schematic);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return dialogue.ToString();
		}

		/// <summary>
		/// Gets the next name (index is the node's output id).
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			if (index == 0) {
				return "Next";
			} else if (index == 1 && dialogue.allowCancel) {
				return "Cancel";
			} else return "";
		}

		/// <summary>
		/// Gets the next count (maximum amount of possible next values).
		/// </summary>
		/// <returns>The next count.</returns>
		public override int GetNextCount()
		{
			return dialogue.allowCancel ? 2 : 1;
		}

		/// <summary>
		/// Gets the next node id of a next name (index is the node's output id).
		/// </summary>
		/// <returns>The next.</returns>
		/// <param name="index">Index.</param>
		public override int GetNext(int index)
		{
			if (index == 0) {
				return next;
			} else if (index == 1 && dialogue.allowCancel) {
				return cancelNext;
			} else return -1;
		}

		/// <summary>
		/// Sets the next node id of a next name (index is the node's output id).
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="next">Next.</param>
		public override void SetNext(int index, int next)
		{
			if (index == 0) {
				this.next = next;
			} else if (index == 1 && dialogue.allowCancel) {
				cancelNext = next;
			}
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Show flying text node.
	/// </summary>
	[EditorHelp("Show Flying Text", "Displays a flying text notification at the position of an object.", "")]
	[NodeInfo("UI/Dialogue")]
	public class ShowFlyingTextNode : BaseSchematicNode
	{
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// A value of 0 or less shows every text at once in a single Continue chain.
		/// </summary>
		[EditorHelp("Time Between (s)", "The time in seconds between showing flying texts on two objects.\nOnly used if greater than 0 and more than one object is used.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all objects to display the flying texts before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorHelp("Show Number", "Show a number in the flying text.\nUse <value> to display the number in the text. The 'Count To Value' option can be used if displaying a number.", "")]
		[EditorSeparator]
		public bool showNumber = false;
		[EditorHelp("Number", "The number value that will be displayed by the flying text (using '<value>' in the text).", "")]
		[EditorCondition("showNumber", true)]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> value;
		[EditorHelp("All Same Number", "All objects display the same number.\nIf disabled, the number will be calculated (e.g. when using a formula) for each object.", "")]
		public bool allSame = true;
		[EditorHelp("Number Format", "The format the number will be displayed in, e.g.:- 0 displays no decimals\n- 0.0 displays one decimal", "")]
		[EditorEndCondition]
		public string numberFormat = "0";

		[EditorSeparator]
		[EditorTitleLabel("Text Code Variable Origin")]
		public VariableOrigin<SchematicObjectSelection> textVariable = new VariableOrigin<SchematicObjectSelection>();

		[EditorHelp("Content", "The content displayed in the flying text.\nUse '<value>' to display the number value (if used) - '<value>' will be replaced with the value.", "")]
		[EditorFoldout("Content", "The content displayed in the flying text.\nUse '<value>' to display the number value (if used) - the '<value>' will be replaced with the value.", "")]
		[EditorEndFoldout]
		[EditorLabel("<value> = number")]
		[EditorLanguageExport("FlyingText")]
		public Content content = new Content();
		[EditorSeparator]
		public FlyingTextSettings textSettings = new FlyingTextSettings();

		[EditorHelp("Change Selected Data", "Use the flying text's game object to change selected data.", "")]
		[EditorFoldout("Selected Data Settings", "Use the flying text's game object to change selected data.", "")]
		public bool changeSelectedData = false;
		[EditorEndFoldout]
		[EditorCondition("changeSelectedData", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedDataChange<SchematicObjectSelection> dataChange;


		public class Runtime : SchematicRuntimeNode<ShowFlyingTextNode>
		{
			/// <summary>
			/// Pooled list from the selection. It is returned to the pool and cleared once the last
			/// object is handled.
			/// </summary>
			List<GameObject> list;
			VariableHandler handler;
			int index = 0;
			float value = 0;
			float timeBetween = 0;

			/// <summary>
			/// Lets the selected data change know which call is first, for example so the first
			/// object can reset before later ones are added.
			/// </summary>
			bool first = true;

			public Runtime(ShowFlyingTextNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
			{
				this.list = list;
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
				handler = this.settings.textVariable.GetFirstHandler(schematic);
				// Computed once up front when all objects share a number. Otherwise the value is
				// worked out per object in Continue.
				if (this.settings.showNumber && this.settings.allSame) {
					value = this.settings.value.GetValue(schematic);
				}
			}

			public override void Continue()
			{
				// Null entries are skipped but still use up a slot and the delay between texts.
				if (list[index] != null) {
					FlyingText text = null;
					if (settings.showNumber) {
						text = settings.textSettings.ShowNumber(settings.content.GetContent(schematic, -1, handler), settings.allSame ? value : settings.value.GetValue(schematic), settings.numberFormat, list[index]);
					} else {
						text = settings.textSettings.ShowText(settings.content.GetContent(schematic, -1, handler), "", list[index]);
					}
					if (text != null && text.CreatedObject != null) {
						UseObject(text.CreatedObject.gameObject);
					}
				}
				index ++;
				// With a delay, the next object is shown later through StartContinue. Without one,
				// this recurses immediately, so very long lists recurse deeply.
				if (index < list.Count) {
					if (timeBetween > 0) {
						schematic.StartContinue(timeBetween, this);
					} else {
						Continue();
					}
				} else {
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;
					// Resetting the state lets this runtime be reused, although the list has
					// already been released.
					index = 0;
					// Finishing here only when waiting. Otherwise Execute has already finished the
					// node, and finishing twice would double-advance the schematic.
					if (settings.waitBetween) {
						schematic.NodeFinished(settings.next);
					}
				}
			}

			void UseObject(GameObject gameObject)
			{
				if (settings.changeSelectedData) {
					settings.dataChange.Change(gameObject, schematic, first);
					first = false;
				}
			}
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			// An empty list skips the runtime entirely but is still returned to the pool.
			if (list.Count > 0) {
				new Runtime(this, schematic, list).Continue();
				// Runs after the first Continue, so without waiting the first text, and all texts
				// if there is no delay, are shown before the next node starts.
				if (!waitBetween) {
					schematic.NodeFinished(next);
				}
			} else {
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			}
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + content.ToString();
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Block flying texts node.
	/// </summary>
	[EditorHelp("Block Flying Texts", "Blocks or unblocks new flying texts from being displayed.", "")]
	[NodeInfo("UI/Dialogue")]
	public class BlockFlyingTextsNode : BaseSchematicNode
	{
		[EditorHelp("Block/Unblock", "If enabled, blocks new flying texts from being displayed.\nIf disabled, allows displaying new flying tests.", "")]
		public bool block = false;


		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			Maki.UI.BlockFlyingTexts = block;
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return block ? "Block" : "Unblock";
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Are flying texts blocked node.
	/// </summary>
	[EditorHelp("Are Flying Texts Blocked", "Checks if flying texts are blocked.\nIf flying texts are blocked, 'Blocked' will be executed next, otherwise 'Unblocked'.", "")]
	[NodeInfo("UI/Dialogue")]
	public class AreFlyingTextsBlockedNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// As a check node, 'next' is the Blocked output (0) and 'nextFail' is the Unblocked
			// output (1).
			if (Maki.UI.BlockFlyingTexts) {
				schematic.NodeFinished(next);
			} else {
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Gets the next name (index is the node's output id).
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			if (index == 0) {
				return "Blocked";
			} else if (index == 1) {
				return "Unblocked";
			} else return "";
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Unity console node.
	/// </summary>
	[EditorHelp("Unity Console", "Prints a text to the Unity console using 'Debug.Log()'.", "")]
	[NodeInfo("UI/Dialogue", "Base")]
	public class UnityConsoleNode : BaseSchematicNode
	{
		[EditorHelp("Debug Type", "Select the debug type will be used:\n- Log: Printed to 'Debug.Log'.\n- Warning: Printed to 'Debug.LogWarning'.\n- Error: Printed to 'Debug.LogError'.", "")]
		public DebugType type = DebugType.Log;
		[EditorHelp("Add Schematic Name", "Adds the name of the schematic at the start of the console ouptput.")]
		public bool addSchematicName = true;

		[EditorSeparator]
		public VariableOrigin<SchematicObjectSelection> variable = new VariableOrigin<SchematicObjectSelection>();

		[EditorHelp("Text", "The text that will be printed to the Unity console.", "")]
		[EditorTitleLabel("Console Output")]
		[EditorSeparator]
		public TextContent text = new TextContent();


		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Text codes are resolved with the first handler of the variable origin before
			// printing.
			UIText uiText = new UIText((string)text, schematic, -1, variable.GetFirstHandler(schematic));
			switch (type) {
				case DebugType.Log:
					// The name prefix is added only when the schematic has an asset, so schematics
					// without an asset print just the text.
					Debug.Log((addSchematicName && schematic.Asset != null ? schematic.Asset.name + ":\n" : "") + uiText.Text);
					break;
				case DebugType.Warning:
					Debug.LogWarning((addSchematicName && schematic.Asset != null ? schematic.Asset.name + ":\n" : "") + uiText.Text);
					break;
				case DebugType.Error:
					Debug.LogError((addSchematicName && schematic.Asset != null ? schematic.Asset.name + ":\n" : "") + uiText.Text);
					break;
			}
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return text.ToString();
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Pause notifications node.
	/// </summary>
	[EditorHelp("Pause Notifications", "Pauses or resumes displaying notifications.\nPaused notifications will not be displayed and their visible time doesn't progress.", "")]
	[NodeInfo("UI/Dialogue")]
	public class PauseNotificationsNode : BaseSchematicNode
	{
		[EditorHelp("Pause/Resume", "If enabled, notifications will be paused.\nIf disabled, notifications will be resumed.", "")]
		public bool pause = false;
		[EditorHelp("All Notifications", "All notifications will be paused/resumed.\nIf disabled, only notifications of a defined notification key will be paused/resumed.", "")]
		public bool all = true;
		[EditorHelp("Notification Key", "Separate notifications by using different keys.", "")]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<SchematicObjectSelection> notificationKey;


		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The global pause overrides per-key handling. Per-key pausing changes only the
			// notifications with that key.
			if (all) {
				Maki.UI.NotificationsPaused = pause;
			} else {
				Maki.UI.PauseNotifications(notificationKey.GetValue(schematic), pause);
			}
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return (all ? "All" : notificationKey.ToString()) + (pause ? ": Pause" : ": Resume");
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Block notifications node.
	/// </summary>
	[EditorHelp("Block Notifications", "Blocks or unblocks adding new notifications.", "")]
	[NodeInfo("UI/Dialogue")]
	public class BlockNotificationsNode : BaseSchematicNode
	{
		[EditorHelp("Block/Unblock", "If enabled, adding new notifications will be blocked.\nIf disabled, new notifications can be added.", "")]
		public bool block = false;


		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			Maki.UI.NotificationsBlocked = block;
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return block ? "Block" : "Unblock";
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Are notifications blocked node.
	/// </summary>
	[EditorHelp("Are Notifications Blocked", "Checks if adding new notifications is blocked.\nIf notifications are blocked, 'Blocked' will be executed next, otherwise 'Unblocked'.", "")]
	[NodeInfo("UI/Dialogue")]
	public class AreNotificationsBlockedNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// True means adding is blocked and leads to output 0, 'Blocked'.
			if (Maki.UI.NotificationsBlocked) {
				schematic.NodeFinished(next);
			} else {
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Gets the next name (index is the node's output id).
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			if (index == 0) {
				return "Blocked";
			} else if (index == 1) {
				return "Unblocked";
			} else return "";
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Hide autoclose dialogues node.
	/// </summary>
	[EditorHelp("Hide Autoclose Dialogues", "Hides or shows (new) 'Autoclose' type dialogues.\nPlease note that this only hides the UI box of these dialogues, their wait time (or accepting them) is still used.", "")]
	[NodeInfo("UI/Dialogue")]
	public class HideAutocloseDialoguesNode : BaseSchematicNode
	{
		[EditorHelp("Hide/Show", "If enabled, hides new 'Autoclose' type dialogues.\nIf disabled, shows new 'Autoclose' type dialogues.", "")]
		public bool hide = false;


		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Affects only autoclose dialogues shown afterwards. Their timing and acceptance still
			// run while hidden.
			Maki.UI.HideAutocloseDialogues = hide;
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return hide ? "Hide" : "Show";
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}

	/// <summary>
	/// Are autoclose dialogues hidden node.
	/// </summary>
	[EditorHelp("Are Autoclose Dialogues Hidden", "Checks if 'Autoclose' type dialogues are hidden.\nIf they are hidden, 'Hidden' will be executed, otherwise 'Shown'.", "")]
	[NodeInfo("UI/Dialogue")]
	public class AreAutocloseDialoguesHiddenNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Hidden leads to next (output 0) and shown leads to nextFail (output 1).
			if (Maki.UI.HideAutocloseDialogues) {
				schematic.NodeFinished(next);
			} else {
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Gets the next name (index is the node's output id).
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			if (index == 0) {
				return "Hidden";
			} else if (index == 1) {
				return "Shown";
			} else return "";
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}
}
