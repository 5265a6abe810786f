using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A dialogue to use with schematics. The player can select options and the execution continues with a different node depending on the current selection.
	/// </summary>
	[EditorLanguageExport("Dialogue")]
	public class DialogueControl : BaseData
	{
		/// <summary>
		/// Key, used if multiple dialogues are displayed.
		/// </summary>
		[EditorHelp("Notification Key", "Separate notifications by using different keys.", "")]
		[EditorSeparator]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<SchematicObjectSelection> notificationKey;
		/// <summary>
		/// Type of the message.
		/// </summary>
		[EditorHelp("Dialogue Type", "Select the type of the dialogue:\n- Message: Displays a message.\n- Choice: Displays a message and a list of choices.\n- Auto Close: Displays a message and closes it after time.\n- Notification: Displays a message and closes it after time, the schematic continues immediately. If another notification is currently displayed, this notification either replaces the current notification or will be displayed after all previous notifications are close.", "")]
		public DialogueType type = DialogueType.Message;

		/// <summary>
		/// Wait until the message was closed.
		/// </summary>
		[EditorHelp("Wait", "The schematic waits until the dialogue is closed.\nIf disabled, the schematic will continue without waiting for the dialogue.", "")]
		[EditorCondition("type",DialogueType.Message)]
		public bool waitClose = true;
		/// <summary>
		/// The schematic continues after accepting the dialogue, the dialogue will remain opened and not close.
		/// </summary>
		[EditorHelp("Keep Open", "The schematic continues after accepting the dialogue.\nThe dialogue will remain opened and not close.\nUse a 'Close All Dialogues' node or the 'Close All Dialogues' setting in the 'Settings' node to close still open dialogues.")]
		public bool waitCloseKeepOpen = false;
		
		/// <summary>
		/// The message cannot be closed by the player.
		/// </summary>
		[EditorHelp("Not Controlable", "The dialogue can't be closed by the player (e.g. through accept/cancel input or buttons).\nThe dialogue has to be closed using a 'Close All Dialogues' node.", "")]
		[EditorCondition("waitClose", false)]
		[EditorEndCondition(2)]
		[EditorDefaultValue (false)]
		public bool waitCloseNotControlable = false;

		/// <summary>
		/// UI box resource.
		/// </summary>
		[EditorHelp("UI Box", "The UI box used to display the dialogue.\n\nUI box schematics will use the speaker as 'Starting Object' (if a speaker is used).", "")]
		[EditorSeparator]
		public UIBoxLayoutSelection box = new UIBoxLayoutSelection();
		/// <summary>
		/// If the box can be controlled when the game is paused.
		/// </summary>
		[EditorHelp("In Pause", "Select if the UI box can be controlled when the game is paused:\n- Auto: Can be controlled if the game is paused when opening the UI box, otherwise not.\n- No: Can't be controlled.\n- Yes: Can be controlled.")]
		[EditorCondition("type",DialogueType.Notification)]
		[EditorElseCondition]
		public InPauseMode inPause = InPauseMode.Auto;
		/// <summary>
		/// Focus is locked on the dialogue.
		/// </summary>
		[EditorHelp("Lock Focus", "Focus is locked on this GUI box.", "")]
		[EditorEndCondition]
		public bool lockFocus = false;

		/// <summary>
		/// Update the dialogue if it changes (e.g. countdown).
		/// </summary>
		[EditorHelp("Auto Update Text", "Check the text of the dialogue for changes (e.g. when using variable text codes) in defined intervals.\nThe content of the UI box will be updated in regular intervals, use this to e.g. update the text when displaying a countdown.", "")]
		public bool useUpdate = false;
		/// <summary>
		/// The time between text updates.
		/// </summary>
		[EditorHelp("Update Interval (s)", "The time in seconds between text update checks.", "")]
		[EditorLimit(0f, false)]
		[EditorCondition("useUpdate", true)]
		[EditorEndCondition]
		public float updateInterval = 1f;

		/// <summary>
		/// How to handle notifications.
		/// </summary>
		[EditorHelp("Queue Notification", "Select how the notification will be displayed:\n- Add: Displayed immediately while previous notifications are still displayed.\n- Replace: Displayed immediately, closing the previous notification.\n- Queue: Displaying them after previous notifications where closed.\n\nOnly notifications of the same 'Notification Key' will be replaced/queued.", "")]
		[EditorCondition("type",DialogueType.Notification)]
		public NotificationQueueType notificationQueue = NotificationQueueType.Queue;
		/// <summary>
		/// The number of notifications displayed at the same time when queued.
		/// </summary>
		[EditorHelp("Max Display Count", "The number of notifications that can be displayed at the same time before being queued.")]
		[EditorLimit(1)]
		[EditorIndent]
		[EditorCondition("notificationQueue",NotificationQueueType.Queue)]
		[EditorEndCondition]
		public int notificationQueueMaxDisplayCount = 1;

		/// <summary>
		/// Variable used for text code variables in this message.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Text Code Variable Origin")]
		public VariableOrigin<SchematicObjectSelection> textVariable = new VariableOrigin<SchematicObjectSelection>();

		/// <summary>
		/// Blocks the player from pressing the accept (e.g. ok) button.
		/// </summary>
		[EditorHelp("Block Accept Button", "The accept button is blocked - the dialogue will only close after it's time ran up.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Auto Close Settings")]
		[EditorCondition("type",DialogueType.AutoClose)]
		[EditorCondition("type",DialogueType.Notification)]
		public bool blockAccept = false;
		/// <summary>
		/// After playing the audio clip.
		/// </summary>
		[EditorHelp("After Audio", "The dialogue closes after the audio clip finished playing once.", "")]
		[EditorCondition("useAudio",true)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool afterAudio = false;
		/// <summary>
		/// The time after which the dialogue closes.
		/// </summary>
		[EditorHelp("Close After (s)", "The time in seconds until the dialogue closes automatially.", "")]
		[EditorLimit(0f, false)]
		[EditorCondition("afterAudio", false)]
		[EditorEndCondition(2)]
		public float time = 0;
		/// <summary>
		/// Wait until the message closes.
		/// </summary>
		[EditorHelp("Wait", "Wait until the dialogue closed before the next node is executed.", "")]
		[EditorCondition("type",DialogueType.AutoClose)]
		[EditorDefaultValue(false)]
		public bool wait = false;
		/// <summary>
		/// Ignore the setting in the Maki Settings asset to hide auto-close dialogues.
		/// </summary>
		[EditorHelp("Ignore Hidden", "Ignores the hidden autoclose dialogue options and always displays this dialogue.", "")]
		[EditorEndCondition]
		public bool ignoreHiddenAutoclose = false;

		/// <summary>
		/// Whether the dialogue can be canceled by the player.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Allow Cancel", "The dialogue can be canceled using the cancel key/button.", "")]
		[EditorCondition("waitCloseNotControlable", false)]
		[EditorDefaultValue(false)]
		public bool allowCancel = false;
		/// <summary>
		/// Node ID to continue with when canceling the dialogue.
		/// </summary>
		[EditorCondition("allowCancel", true)]
		[EditorEndCondition(2)]
		[EditorDefaultValue(-1)]
		[EditorHide]
		public int cancelNext = -1;

		/// <summary>
		/// Use an actor's name as speaker.
		/// </summary>
		[EditorHelp("Use Speaker", "A selected actor will be used as speaker.\nYou can display the name of the speaker. The speaker's game object can be used to play an audio clip.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Speaker Settings")]
		public bool useSpeaker = false;
		/// <summary>
		/// Actor ID which speaks.
		/// </summary>
		[EditorHelp("Actor", "Select the actor that will be used as speaker.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 0)]
		[EditorCondition("useSpeaker", true)]
		public int actorID = 0;
		/// <summary>
		/// Show the dialogue at the position of the actor.
		/// </summary>
		[EditorHelp("Display At Actor", "The UI box will be displayed at the position of the actor.\nIf disabled or the actor has no game object, the UI box is placed as defined by the prefab.", "")]
		[EditorSeparator]
		public bool atActorPosition = false;
		/// <summary>
		/// Display the dialogue at the specified child object.
		/// </summary>
		[EditorHelp("Child Object", "The UI box is positioned at a child object of the actor.", "")]
		[EditorCondition("atActorPosition", true)]
		public ChildObjectSettings childObject = new ChildObjectSettings();
		/// <summary>
		/// Display the dialogue with an offset from the actor.
		/// </summary>
		[EditorHelp("Offset","Offset added to the object's position.","")]
		[EditorEndCondition]
		public Vector2 posOff = Vector2.zero;
		/// <summary>
		/// Show the name of the speaker.
		/// </summary>
		[EditorHelp("Show Name", "Show the name of the speaker in the title content of the UI box.", "")]
		[EditorSeparator]
		[EditorEndCondition]
		[EditorDefaultValue (false)]
		public bool speakerName = false;
		/// <summary>
		/// Show a title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the title content of the used UI box.", "")]
		[EditorSeparator]
		[EditorCondition("speakerName", false)]
		[EditorDefaultValue (false)]
		public bool useTitle = false;
		/// <summary>
		/// UI box title.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel ("<name> = speaker name, <shortname> = speaker short name (when using a speaker)")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// UI box message.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.","")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout]
		[EditorLabel ("<name> = speaker name, <shortname> = speaker short name (when using a speaker)")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();
		/// <summary>
		/// Whether to display portraits.
		/// </summary>
		[EditorHelp("Show Portraits", "Show portraits when displaying the dialogue.")]
		[EditorFoldout("Portrait Content", "Optionally show portraits in the dialogue.","")]
		public bool showPortraits = false;
		/// <summary>
		/// Portrait options.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("showPortraits", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public PortraitContent<ActorPortraitSelection> portraits;

		/// <summary>
		/// Play an audio clip.
		/// </summary>
		[EditorHelp("Play Audio", "Play an audio clip when displaying the dialogue.", "")]
		[EditorFoldout("Audio Options", "Optionally play an audio clip when displaying the dialogue.","")]
		public bool useAudio = false;
		/// <summary>
		/// Audio clip origin.
		/// </summary>
		[EditorHelp("Audio Clip", "Select the audio clip that will be played.", "")]
		[EditorCondition("useAudio", true)]
		[EditorAutoInit]
		public SchematicAudioClipSelection audioClip;
		/// <summary>
		/// Stop playback after closing the dialogue.
		/// </summary>
		[EditorHelp("Stop On Close", "Closing the dialogue will stop the playback.", "")]
		public bool stopAudio = true;
		
		/// <summary>
		/// Play the audio clip at the speaker's audio source.
		/// </summary>
		[EditorHelp("On Speaker", "The audio clip will be played on the object of the speaker.\nIf disabled, the audio clip will be played at the Makinom game object (e.g. like the cursor/accept sounds - use non 3D audio clips if you don't hear anything).", "")]
		[EditorCondition("useSpeaker", true)]
		[EditorDefaultValue(false)]
		public bool onSpeaker = false;
		/// <summary>
		/// The object the audio source is attached to.
		/// </summary>
		[EditorHelp("Child Object", "A child object of the speaker is used for to play the audio clip.", "")]
		[EditorCondition("onSpeaker", true)]
		[EditorEndCondition(2)]
		public ChildObjectSettings audioChildObject = new ChildObjectSettings();
		
		/// <summary>
		/// The sound channel used.
		/// </summary>
		[EditorHelp("Sound Channel (No Speaker)", "Define the sound channel that will used when not using a speaker or no speaker is found.\nThe default channel is 0.")]
		[EditorLimit(0f, false)]
		public int channel = 0;
		/// <summary>
		/// Audio playback settings.
		/// </summary>
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorEndCondition]
		[EditorAutoInit]
		public PlaySchematicAudioSettings audio;

		/// <summary>
		/// Refresh condition checks.
		/// </summary>
		[EditorHelp("Repeat Condition Checks", "Check the choice conditions repeatedly while displaying the dialogue.\nThis will only update the active/inactive state of already displayed choices, i.e. when they initially had valid conditions or have 'Show Inactive' enabled.\nIf disabled, the conditions are only checked when initially showing the dialogue.","")]
		[EditorFoldout ("Choice Settings", "Define the available choices.", "")]
		[EditorCondition("type",DialogueType.Choice)]
		public bool repeatChoiceConditionChecks = false;
		/// <summary>
		/// Choice objects.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Choice","Adds a choice to this dialogue.","","Remove","Removes this choice from the dialogue.","",isCopy=true,isMove=true,foldout=true,foldoutText=new string[]{"Choice","Define the text/icon of the choice.\nAlso each choice can be bound to certain variable conditions, if the conditions aren't met, the choice won't be displayed.",""})]
		[EditorEndCondition]
		[EditorAutoInit]
		public ChoiceOption[] choiceOption;
		/// <summary>
		/// Whether to store the selection in a variable.
		/// </summary>
		[EditorHelp("Store Selection", "Store/load the selection using an 'Int' variable.","")]
		public bool storeSelection = false;
		/// <summary>
		/// Selection variable.
		/// </summary>
		[EditorHelp("Variable Key", "Define the key of the variable used to store the selection.","")]
		[EditorCondition("storeSelection", true)]
		[EditorAutoInit]
		public Variable<SchematicObjectSelection> selectionVariable;
		/// <summary>
		/// Whether to define a default selection.
		/// </summary>
		[EditorHelp("Use Default Selection", "Define a default selection.\nIf disabled, either selects the first choice or no choice, based on the settings of the 'UI Box'.", "")]
		[EditorElseCondition]
		public bool useDefaultSelection = false;
		/// <summary>
		/// The selection to use as default.
		/// </summary>
		[EditorHelp("Default Selection", "Define the index of the choice that will be selected when showing the dialogue.","")]
		[EditorCondition("useDefaultSelection", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> defaultSelection;
		/// <summary>
		/// Header contents.
		/// </summary>
		[EditorFoldout ("Headers", "The headers displayed for the choices.", "")]
		[EditorEndFoldout]
		[EditorAutoInit]
		public Headers headerTexts;

		/// <summary>
		/// Sets the settings from a data object.
		/// </summary>
		public override void SetData (DataObject data)
		{
			// Base data is loaded first, and the legacy keys below then overwrite or upgrade the
			// fields it filled.
			base.SetData (data);

			// Older data stored the notification queue as a bool. True maps to Queue and false
			// maps to Replace, so Add can never come from old data.
			if(data.Contains<bool>("notificationQueue")){
				bool wait = false;
				data.Get("notificationQueue",ref wait);
				notificationQueue = wait ? NotificationQueueType.Queue : NotificationQueueType.Replace;
			}

			// This upgrades the box selection only when the old "uiBox" object is present. Newer
			// data that lacks it keeps what base.SetData loaded.
			if(data.Contains<DataObject>("uiBox")){
				box.Upgrade(data, "uiBox");
			}

			// Legacy child name keys are folded into the child object settings. The call is
			// unconditional, so the Upgrade methods have to cope with a missing key.
			childObject.Upgrade(data,"posChildName");
			audioChildObject.Upgrade(data,"childName");
		}

		/// <summary>
		/// Returns the displayed text.
		/// </summary>
		public override string ToString ()
		{
			// The speaker name takes priority over the title, matching Show. An example result is
			// "Actor 3: Hello".
			return (useSpeaker && speakerName ? "Actor "+actorID+": " : useTitle ? title.ToString ()+": " : "")+message.ToString ();
		}

		/// <summary>
		/// Runtime dialogue controller.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<ShowDialogueNode>, IUIBoxControl, IUIBoxInput
		{
			/// <summary>
			/// The UI box instance.
			/// </summary>
			protected IUIBox box;
			/// <summary>
			/// Choice options.
			/// </summary>
			protected List<UIButtonInputContent> choices;
			/// <summary>
			/// Actions of the choice options.
			/// </summary>
			protected List<int> choiceActions;

			/// <summary>
			/// The audio source playing the speaker's text, if any.
			/// </summary>
			protected AudioSource audioSource;
			
			/// <summary>
			/// Current node.
			/// </summary>
			protected int current = -1;

			/// <summary>
			/// Whether the user canceled the dialogue.
			/// </summary>
			protected bool canceled = false;

			/// <summary>
			/// Time until the next text update.
			/// </summary>
			protected float updateCheckTime = -1f;
			
			/// <summary>
			/// Initializes a new instance of the <see cref="Runtime"/> class.
			/// </summary>
			public Runtime (ShowDialogueNode settings, Schematic schematic) : base (settings, schematic)
			{

			}

			/// <summary>
			/// Gets the input ID.
			/// </summary>
			public int InputID{
				get{
					// Without a schematic, the box falls back to the global control's input ID.
					return schematic != null ? schematic.InputID : Maki.Control.InputID;
				}
			}

			/// <summary>
			/// Stop the node.
			/// </summary>
			public override void Stop ()
			{
				// Stop only acts on an open box. Control is cleared before Close so that BoxClosed
				// does not run the node-finished path a second time through this controller.
				if(box != null && box.IsOpen){
					// Remove input
					box.Control = null;
					
					// Close box again
					box.Close();
					
					// Proceed
					if((DialogueType.AutoClose == settings.dialogue.type && settings.dialogue.wait) || (DialogueType.Message == settings.dialogue.type && settings.dialogue.waitClose) || DialogueType.Choice == settings.dialogue.type){
						// The types that make the schematic wait must be released here, or the
						// schematic would never continue after a forced stop. The other types
						// already called NodeFinished in Show.
						schematic.NodeFinished(current);
					}
				}
			}

			/// <summary>
			/// Tick callback for input.
			/// </summary>
			/// <returns><c>true</c>, if input was ticked, <c>false</c> otherwise.</returns>
			public bool Tick(IUIBox origin){
				// Box update timer
				if(settings.dialogue.useUpdate){
					// Unscaled time keeps the countdown running while the game is paused or
					// time-scaled.
					updateCheckTime -= Time.unscaledDeltaTime;
					// When the timer reaches 0, it is reset to the interval and the content is
					// rebuilt. With an interval of 1 and 0.4 seconds left, the refresh happens
					// after 0.4 seconds and then every second.
					if(updateCheckTime <= 0f){
						updateCheckTime = settings.dialogue.updateInterval;
						
						Show(true);
						// Returning true consumes this tick, so the choice re-check below is
						// skipped on a refresh tick. Show(true) recreates the choices with fresh
						// availability anyway.
						return true;
					}
				}

				// choices and choiceActions are filled in parallel by CreateChoices, so index i in
				// both lists refers to the same displayed button.
				if(DialogueType.Choice == settings.dialogue.type && choiceActions != null && settings.dialogue.repeatChoiceConditionChecks){
					for(int i=0; i<choiceActions.Count; i++){
						// choiceActions holds indices into choiceOption, not button positions.
						// Hidden choices are skipped, so button 1 can map to option 3.
						choices[i].IsActive = settings.dialogue.choiceOption[choiceActions[i]].Available(schematic);
					}
				}
				return false;
			}

			/// <summary>
			/// Unfocused tick callback.
			/// </summary>
			/// <returns><c>true</c>, if input callback was completed, <c>false</c> otherwise.</returns>
			public bool UnfocusedTick(IUIBox origin){
				// Unfocused and not-controllable ticks do no work for dialogues.
				return false;
			}

			/// <summary>
			/// Not controlable tick callback.
			/// </summary>
			/// <returns><c>true</c>, if input callback was completed, <c>false</c> otherwise.</returns>
			public bool NotControlableTick(IUIBox origin){
				return false;
			}
			
			/// <summary>
			/// Called when the dialogue is opened.
			/// </summary>
			/// <param name="origin">Origin.</param>
			public void BoxOpened(IUIBox origin){

			}

			/// <summary>
			/// Called when the dialogue is closed.
			/// </summary>
			/// <param name="origin">Origin.</param>
			public void BoxClosed(IUIBox origin){
				// Only the box this runtime currently owns drives the schematic. A stale box is
				// just unregistered.
				if(box == origin){
					// Remove focus
					if(settings.dialogue.lockFocus){
						// This releases the focus lock set in Show and must mirror its lockFocus
						// check, or focus stays blocked.
						Maki.UI.FocusBlocked = false;
					}
					
					// Store choice configuration
					if(DialogueType.Choice == settings.dialogue.type && settings.dialogue.storeSelection){
						// Handler lists come from a pool and are returned after use.
						List<VariableHandler> handler = settings.dialogue.selectionVariable.GetHandlers(schematic);
						string key =settings.dialogue.selectionVariable.key.GetValue (schematic);
						
						for(int i=0; i<handler.Count; i++){
							if(handler[i] != null){
								// At this point current is still the selected choice index (set by
								// InputSelected or InputAccepted), not yet the next node. That is
								// why the store happens before the remap below.
								handler[i].Set(key, current);
							}
						}
						// The list is returned to the pool. It must not be used after this line.
						Maki.Pooling.VariableHandlerLists.Add(handler);
					}
					schematic.RemoveUIBox (box);

					// Clearing box before proceeding means a re-entrant Stop or Show will not
					// treat this closed box as still active.
					box = null;

					// Use selected
					if(DialogueType.Choice == settings.dialogue.type && !canceled && settings.dialogue.choiceOption != null && current >= 0 && current < settings.dialogue.choiceOption.Length){
						// An out-of-range or negative current, such as when nothing was selected,
						// is passed on to NodeFinished unchanged.
						current = settings.dialogue.choiceOption[current].next;
					}

					// Stop playing audio
					if(settings.dialogue.useAudio && settings.dialogue.stopAudio && audioSource != null){
						audioSource.Stop ();
					}
					
					// Proceed
					if((DialogueType.AutoClose == settings.dialogue.type && settings.dialogue.wait) || (DialogueType.Message == settings.dialogue.type && settings.dialogue.waitClose) || DialogueType.Choice == settings.dialogue.type){
						// This condition must match the one in Stop and be the complement of the
						// one at the end of Show, so NodeFinished runs exactly once per show.
						schematic.NodeFinished(current);
					}
				}else if(schematic != null){
					// A box that is not the current one only needs to be unregistered from the
					// schematic.
					schematic.RemoveUIBox (origin);
				}
			}

			/// <summary>
			/// Called when the box is focused.
			/// </summary>
			/// <param name="origin">Origin.</param>
			public void FocusGained(IUIBox origin){

			}

			/// <summary>
			/// Called when the box loses focus.
			/// </summary>
			/// <param name="origin">Origin.</param>
			public void FocusLost(IUIBox origin){

			}

			/// <summary>
			/// Called when the user clicks outside of the box.
			/// </summary>
			/// <param name="origin">Origin.</param>
			public void OutOfBoxClicked(IUIBox origin){

			}

			/// <summary>
			/// Requests content refresh on the box.
			/// </summary>
			/// <param name="origin">Origin.</param>
			public virtual void RequestRefresh(IUIBox origin){
				// An external refresh rebuilds the content in place without creating a new box.
				Show (true);
			}

			/// <summary>
			/// Whether the accept button is visible.
			/// </summary>
			public bool IsOkButtonVisible(IUIBox origin){
				// A non-waiting, not-controllable message hides both buttons. Only a 'Close All
				// Dialogues' node can close it.
				if(DialogueType.Message == settings.dialogue.type && !settings.dialogue.waitClose && settings.dialogue.waitCloseNotControlable)
					return false;

				return true;
			}
			
			/// <summary>
			/// Whether the accept button is interactable.
			/// </summary>
			public bool IsOkButtonActive(IUIBox origin){
				if(DialogueType.Message == settings.dialogue.type && !settings.dialogue.waitClose && settings.dialogue.waitCloseNotControlable)
					return false;

				// Accept is disabled only when timed types (AutoClose or Notification) have
				// blockAccept set. For all other types it stays active.
				return !(DialogueType.AutoClose == settings.dialogue.type || DialogueType.Notification == settings.dialogue.type) || !settings.dialogue.blockAccept;
			}

			/// <summary>
			/// Accepted.
			/// </summary>
			public void Accepted(IUIBox origin){
				if(box == origin){
					if(DialogueType.Choice == settings.dialogue.type){
						// For choices, accept is routed through InputAccepted so the selected
						// index is mapped to its option first.
						InputAccepted(origin, origin.SelectedIndex);
					}else if(DialogueType.Message == settings.dialogue.type && settings.dialogue.waitCloseKeepOpen){
						// With Keep Open, control is detached so that a later close does not
						// finish the node a second time. The schematic continues while the box
						// stays visible.
						box.Control = null;
						schematic.NodeFinished(current);
					}else{
						box.Close();	
					}
				}
			}

			/// <summary>
			/// Whether the cancel button is visible.
			/// </summary>
			public bool IsCancelButtonVisible(IUIBox origin){
				// This applies the same not-controllable rule as IsOkButtonVisible.
				if(DialogueType.Message == settings.dialogue.type && !settings.dialogue.waitClose && settings.dialogue.waitCloseNotControlable)
					return false;

				return true;
			}

			/// <summary>
			/// Whether the cancel button is interactable.
			/// </summary>
			public bool IsCancelButtonActive(IUIBox origin){
				if(DialogueType.Message == settings.dialogue.type && !settings.dialogue.waitClose && settings.dialogue.waitCloseNotControlable)
					return false;

				// Cancel is active only when the dialogue allows it. Canceled re-checks the same
				// flag.
				return settings.dialogue.allowCancel;
			}

			/// <summary>
			/// Canceled.
			/// </summary>
			public void Canceled(IUIBox origin){
				if(box == origin){
					if(settings.dialogue.allowCancel){
						// The cancel sound is played from the box's own audio settings before it
						// closes.
						box.BoxSettings.Audio.PlayCancel();
						
						// cancelNext is a node ID, not a choice index. The canceled flag stops
						// BoxClosed from treating it as a choice index.
						current = settings.dialogue.cancelNext;
						canceled = true;
						box.Close();
					}
				}else{
					// A foreign box that reports cancel is closed without affecting this dialogue.
					origin.Close();
				}
			}

			/// <summary>
			/// Show the dialogue.
			/// </summary>
			/// <param name="next">Node the dialogue proceeds with after being closed.</param>
			public void Show(int next){
				// This clears the previous audio source so that a speaker source from the last
				// show is not reused or stopped by mistake.
				audioSource = null;
				// next is kept as current until a choice replaces it. Non-choice types finish with
				// this value.
				current = next;
				canceled = false;
				
				// A new box is created here only if the old one is no longer active.
				Show (false);
			}

			/// <summary>
			/// Show the dialogue.
			/// </summary>
			/// <param name="isUpdate">If set to <c>true</c> is an update.</param>
			public void Show(bool isUpdate)
			{
				// Create UI
				if(!isUpdate && !UIBoxSetting.IsActive(box)){
					// An update never creates a box. If the box is gone, the update falls through
					// to NodeFinished below.
					box = settings.dialogue.box.Create();
				}

				if(box != null){
					// This handler supplies variable text codes for the title, message, headers
					// and choices.
					VariableHandler textHandler = settings.dialogue.textVariable.GetFirstHandler(schematic);
					
					// Control is set before the box opens so that its callbacks reach this
					// runtime.
					box.Control = this;

					// Set UI box context
					if(settings.dialogue.useSpeaker){
						SchematicRuntimeActor actor = schematic.GetActor(settings.dialogue.actorID);
						if(actor != null){
							// The speaker's objects become the context for the UI box's own
							// schematics.
							box.SchematicContext = actor.GetAllAsObjects(schematic);
						}
					}
					
					// Speech
					float waitTime = settings.dialogue.time;
					
					// Audio
					if(!isUpdate && settings.dialogue.useAudio){
						AudioClip clip = settings.dialogue.audioClip.GetAudioClip(schematic);
						
						if(clip != null){
							if(settings.dialogue.useSpeaker && settings.dialogue.onSpeaker){
								GameObject go = schematic.GetFirstActorObject(settings.dialogue.actorID);
								
								if(go != null){
									
									// A missing child object is resolved by GetChild. The
									// speaker's object has to carry its own AudioSource, or
									// playback falls back to the sound channel.
									go = settings.dialogue.audioChildObject.GetChild(go);
									
									audioSource = go.GetComponent<AudioSource>();
									
									if(audioSource != null){
										// With afterAudio, the close timer uses the clip length
										// instead of the fixed time. A 3.2 second clip closes the
										// dialogue after 3.2 seconds.
										float clipLength = settings.dialogue.audio.PlayAudio(audioSource, clip, schematic);

										if(settings.dialogue.afterAudio)
											waitTime = clipLength;
									}
								}
							}
							
							// This covers the cases where speaker playback is off, there is no
							// speaker object, or the object has no AudioSource. The channel's
							// source is remembered so that stopAudio can stop it.
							if(audioSource == null){
								SoundChannel channel = Maki.Audio.GetSoundChannel (settings.dialogue.channel);
								
								audioSource = channel.Source;
								
								float clipLength = settings.dialogue.audio.PlayAudio(channel, clip, schematic);
								
								if(settings.dialogue.afterAudio)
									waitTime = clipLength;
							}
						}
					}
					
					// Open in scene
					schematic.AddUIBox(box);
					
					// Set content
					UIContent titleFinal = null;
					// The speaker name takes priority over the custom title, and then <name> codes
					// are not replaced in the title.
					if(settings.dialogue.useSpeaker && settings.dialogue.speakerName){
						titleFinal = schematic.GetActorName (settings.dialogue.actorID);
					}else if(settings.dialogue.useTitle){
						// When there is no speaker, -1 is passed as the actor. The <name> and
						// <shortname> codes are then replaced with empty text.
						titleFinal = settings.dialogue.title.GetContent (schematic, settings.dialogue.useSpeaker ? settings.dialogue.actorID : -1, textHandler);
						titleFinal.Replace ("<name>", settings.dialogue.useSpeaker ? schematic.GetActorName (settings.dialogue.actorID) : "");
						titleFinal.Replace ("<shortname>", settings.dialogue.useSpeaker ? schematic.GetActorShortName (settings.dialogue.actorID) : "");
					}
					UIContent messageFinal = settings.dialogue.message.GetContent (schematic, settings.dialogue.useSpeaker ? settings.dialogue.actorID : -1, textHandler);

					messageFinal.Replace("<name>", settings.dialogue.useSpeaker ? schematic.GetActorName (settings.dialogue.actorID) : "");
					messageFinal.Replace("<shortname>", settings.dialogue.useSpeaker ? schematic.GetActorShortName (settings.dialogue.actorID) : "");

					box.SetContent(titleFinal, messageFinal);
					
					// Choices are rebuilt on every update, so their availability and text stay
					// current.
					if(DialogueType.Choice == settings.dialogue.type){
						CreateChoices (textHandler);
						
						// The preselection is applied only on the first show. Applying it on
						// updates would reset the player's current selection.
						if(!isUpdate){
							if(settings.dialogue.storeSelection){
								// load preselected option
								List<VariableHandler> handler = settings.dialogue.selectionVariable.GetHandlers(schematic);
								string key =settings.dialogue.selectionVariable.key.GetValue (schematic);
								
								for(int i=0; i<handler.Count; i++){
									// The first handler that has the int key wins. The stored
									// value is a choice index, not an option index.
									if(handler[i] != null && handler[i].KeyExistsInt(key)){
										box.SelectedIndex = handler[i].GetInt(key);
										break;
									}
								}
								// The handler list is returned to the pool after loading.
								Maki.Pooling.VariableHandlerLists.Add(handler);
							}else if(settings.dialogue.useDefaultSelection){
								// The default selection is a float value and is truncated to an
								// int index, so 1.9 selects index 1.
								box.SelectedIndex = (int)settings.dialogue.defaultSelection.GetValue(schematic);
							}
						}
					}
					
					// Portraits
					if(settings.dialogue.showPortraits){
						box.SetPortrait(settings.dialogue.portraits.GetPortrait (schematic));
					}
					
					// At actor
					if(settings.dialogue.useSpeaker){
						if(settings.dialogue.atActorPosition){
							// Retrieve actor object
							GameObject actorObject = schematic.GetFirstActorObject (settings.dialogue.actorID);
							
							// Box position
							if(actorObject != null){

								// The offset and anchor object are applied only when the actor has
								// a game object. Otherwise the prefab placement is kept.
								box.ScreenOffset = settings.dialogue.posOff;
								// Position this dialogue based on the actor
								box.AtGameObject = settings.dialogue.childObject.GetChild(actorObject);
							}
						}
					}

					// Control auto close
					if(DialogueType.AutoClose == settings.dialogue.type || DialogueType.Notification == settings.dialogue.type){
						// Start closing timer
						if(!isUpdate) box.CloseAfter (waitTime);

						// Block accept button
						box.IsControlable = !settings.dialogue.blockAccept;
					}else if(DialogueType.Message == settings.dialogue.type && !settings.dialogue.waitClose && settings.dialogue.waitCloseNotControlable){
						// This is the not-controllable message case. Only 'Close All Dialogues'
						// can close it.
						box.IsControlable = false;
					}

					// Open GUI
					if(DialogueType.Notification == settings.dialogue.type){
						// add to queue
						if(!isUpdate) Maki.UI.AddNotification(settings.dialogue.notificationKey.GetValue(schematic),box,settings.dialogue.notificationQueue,settings.dialogue.notificationQueueMaxDisplayCount);
					}else{
						// Enable use in pause if wanted
						UIBoxSetting.UseInPauseMode (box,settings.dialogue.inPause);
						
						// Hide autoclose box if defined
						if(DialogueType.AutoClose == settings.dialogue.type && Maki.UI.HideAutocloseDialogues && !settings.dialogue.ignoreHiddenAutoclose){
							// A hidden auto-close box still opens and runs its timer, so a waiting
							// schematic continues when it closes.
							box.IsHidden = true;
						}
						
						// Pause mode is set before Open so that it applies from the first frame.
						box.Open();
						
						if(settings.dialogue.lockFocus){
							// Block focus for player
							Maki.UI.FocusBlocked = true;
						}
					}

					if(settings.dialogue.useUpdate){
						// The update countdown restarts on every show, including updates triggered
						// by Tick.
						updateCheckTime = settings.dialogue.updateInterval;
					}

					// Proceed
					if(!isUpdate && ((DialogueType.Message == settings.dialogue.type && !settings.dialogue.waitClose) || (DialogueType.AutoClose == settings.dialogue.type && !settings.dialogue.wait) || DialogueType.Notification == settings.dialogue.type)){
						// Types that do not wait continue immediately. The waiting types continue
						// from BoxClosed instead.
						schematic.NodeFinished(current);
					}
				}else{
					// If no box could be created, the schematic continues rather than stalling on
					// this node.
					schematic.NodeFinished (current);
				}
			}

			/// <summary>
			/// Create the selection options.
			/// </summary>
			protected void CreateChoices(VariableHandler handler){
				// Set header labels
				if(settings.dialogue.headerTexts != null){
					// Headers are optional and are resolved with the same speaker and
					// text-variable context as the message.
					box.SetHeaderContent(settings.dialogue.headerTexts.GetContent (schematic, settings.dialogue.useSpeaker ? settings.dialogue.actorID : -1, handler));
				}
				
				// The button and action lists are reset before each rebuild so that they stay
				// parallel and only describe the current buttons.
				ArrayHelper.GetBlank (ref choices);
				ArrayHelper.GetBlank (ref choiceActions);
				
				// Use defined choices
				if(settings.dialogue.choiceOption != null && settings.dialogue.choiceOption.Length > 0){
					// This local current is the button index and shadows the runtime's current
					// node field.
					int current = 0;
					
					for(int i=0; i<settings.dialogue.choiceOption.Length; i++){
						// Get availability
						bool avail = settings.dialogue.choiceOption[i].Available (schematic);
						
						// Use choices that are available or when showing inactive choices
						if(avail || settings.dialogue.choiceOption[i].showInactive){
							// An inactive choice is still shown when showInactive is set, but it
							// is marked not active.
							UIButtonInputContent option = settings.dialogue.choiceOption[i].GetContent(schematic, settings.dialogue.useSpeaker ? settings.dialogue.actorID : -1, handler);
							option.IsActive = avail;
							// Buttons are numbered in order without gaps, so the button index
							// differs from i whenever choices are skipped.
							box.AddInput (current++, option);		// Add to UI box
							
							// Store for conditions & repeated availability check
							choices.Add (option);		// Gameobject/button
							choiceActions.Add (i);			// Choice index
						}
					}
					// Hide buttons that are not required
					box.ClearInputsFrom (current);
				}else{
					// Dont crash when using empty lists!
					Debug.LogWarning ("Warning: Choice dialogue without choices.");
				}
			}
			
			/// <summary>
			/// Called when a choice is accepted, the dialogue closes and proceeds with that choice.
			/// </summary>
			public void InputAccepted(IUIBox origin, int index)
			{
				if(box == origin){
					// Guarding the index keeps the previous current value for out-of-range or
					// non-choice input.
					if(DialogueType.Choice == settings.dialogue.type && choiceActions != null && index >= 0 && index < choiceActions.Count){
						// current now holds the option index, not the node. BoxClosed maps it to
						// the option's next node.
						current = choiceActions[index];
					}
					box.Close();
				}else{
					// A foreign box is just closed.
					origin.Close();
				}
			}

			/// <summary>
			/// Called when a choice is selected.
			/// </summary>
			/// <param name="origin">Origin.</param>
			public void InputSelected(IUIBox origin, int index){
				if(box == origin){
					if(DialogueType.Choice == settings.dialogue.type && choiceActions != null && index >= 0 && index < choiceActions.Count){
						// Selection only tracks the option index so that BoxClosed can store and
						// use it. It does not close the box.
						current = choiceActions[index];
					}
				}
			}
		}
	}
}
