using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Dialogue with inputs for setting game options or variables.
	/// </summary>
	[EditorLanguageExport("ValueOption")]
	public class ValueOptionControl : BaseData
	{
		/// <summary>
		/// The runtime class.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<ValueOptionDialogueNode>, IUIBoxControl, IUIBoxInput, IUIBoxInputChanged
		{

			// The GUIBox used to display the content.
			private IUIBox box = null;

			// The current input content.
			private List<UIInputContent> input = null;

			// The next node to run after this one.
			private int current = -1;

			/// <summary>
			/// Kept so that closing the box can stop the clip that this dialogue started, whether
			/// it ran on the speaker or on a sound channel.
			/// </summary>
			private AudioSource audioSource = null;

			/// <summary>
			/// Set by either cancel path so that closing the box skips writing the inputs back as
			/// new values.
			/// </summary>
			private bool canceled = false;


			/// <summary>
			/// Initializes a new instance of the <see cref="ValueOptionControl.Runtime"/> class.
			/// </summary>
			/// <param name="settings">Settings.</param>
			/// <param name="schematic">Schematic.</param>
			public Runtime(ValueOptionDialogueNode settings, Schematic schematic)
				: base(settings, schematic)
			{
			}


			/// <summary>
			/// Gets the input ID of the schematic.
			/// </summary>
			/// <value>The input ID.</value>
			public int InputID
			{
				get
				{
					// Outside a schematic the global control input ID is used instead.
					return base.schematic != null ? base.schematic.InputID : Maki.Control.InputID;
				}
			}


			/// <summary>
			/// Stops the Schematic Node.
			/// </summary>
			public override void Stop()
			{
				// box is null again after BoxClosed and also when no UI box asset is selected.
				if(box != null && box.IsOpen)
				{
					// Control is cleared before closing so that the close does not call back into
					// BoxClosed and finish the node a second time.
					box.Control = null;
					box.Close();
				}
			}

			#region UIBoxControl interface
			/// <summary>
			/// Called when the box can be controlled.
			/// </summary>
			/// <returns><c>true</c> if this instance tick the specified button; otherwise, <c>false</c>.</returns>
			/// <param name="origin">Origin.</param>
			public bool Tick(IUIBox origin)
			{
				// The box handles its own input, so these ticks never consume the button.
				return false;
			}

			/// <summary>
			/// Called when an unfocused GUIBox uses the IInputControllable interface.
			/// </summary>
			/// <returns><c>true</c> if this instance tick unfocused the specified button; otherwise, <c>false</c>.</returns>
			/// <param name="origin">Origin.</param>
			public bool UnfocusedTick(IUIBox origin)
			{
				return false;
			}

			/// <summary>
			/// Called when uncontrollable GUIBox uses the IInputControllable interface.
			/// </summary>
			/// <returns><c>true</c> if this instance no controlable tick the specified button; otherwise, <c>false</c>.</returns>
			/// <param name="origin">Origin.</param>
			public bool NotControlableTick(IUIBox origin)
			{
				return false;
			}

			/// <summary>
			/// Called when a box was closed.
			/// </summary>
			/// <param name="origin">UIBox instance.</param>
			public void BoxClosed(IUIBox origin)
			{
				// Callbacks from any other box only unregister that box; only this dialogue's box
				// finishes the node.
				if(box == origin)
				{
					if(settings.dialogue.lockFocus)
					{
						// Releases the focus lock taken in Show after the box opened.
						Maki.UI.FocusBlocked = false;
					}

					// On accept every input is written, including live-update ones already written
					// during editing. A cancel cleared input and set canceled, so nothing is
					// written.
					if(input != null && !canceled)
					{
						// Indexing assumes input has one entry per inputOption, as Show builds it.
						for(int i =0; i < settings.dialogue.inputOption.Length; i++)
						{
							settings.dialogue.inputOption[i].settings.SetNewValue(schematic, input[i]);
						}
					}
				
					// The box is unregistered and dropped before NodeFinished, so code that runs
					// on from the next node never sees a stale box.
					schematic.RemoveUIBox(box);
					box = null;

					if(settings.dialogue.useAudio && settings.dialogue.stopAudio && audioSource != null)
					{
						audioSource.Stop();
					}

					// current is the next node passed to Show, or cancelNext after a cancel.
					schematic.NodeFinished(current);
				}
				else if(schematic != null)
				{
					schematic.RemoveUIBox(origin);
				}
			}
			

			/// <summary>
			/// Called when a box gained focus.
			/// </summary>
			/// <param name="origin">UIBox instance.</param>
			public void FocusGained(IUIBox origin)
			{
			}
		
			/// <summary>
			/// Called when a box lost focus.
			/// </summary>
			/// <param name="origin">UIBox instance.</param>
			public void FocusLost(IUIBox origin)
			{
			}

			/// <summary>
			/// If out-of-box clicking is enabled, this methid is called when the UI is focused and a not UIBox object was clicked, so all boxes get no focus.
			/// </summary>
			/// <param name="origin">UIBox instance.</param>
			public void OutOfBoxClicked(IUIBox origin)
			{
			}
			#endregion

			#region IUIBoxInput interface
			/// <summary>
			/// Called to check if the visibility of the ok button should be changed.
			/// </summary>
			/// <returns><c>true</c>, if ok button visible was ised, <c>false</c> otherwise.</returns>
			/// <param name="origin">UIBox instance.</param>
			public bool IsOkButtonVisible(IUIBox origin)
			{
				// An input that itself acts as the accept control replaces the box's OK button.
				for(int i = 0; i < settings.dialogue.inputOption.Length; i++)
				{
					if(settings.dialogue.inputOption[i].settings.IsAccept)
					{
						return false;
					}
				}

				return true;
			}

			/// <summary>
			/// Called to check if the interaction of the ok button should be changed.
			/// </summary>
			/// <returns><c>true</c>, if ok button active was issed, <c>false</c> otherwise.</returns>
			/// <param name="origin">UIBox instance.</param>
			public bool IsOkButtonActive(IUIBox origin)
			{
				return true;
			}

			/// <summary>
			/// Called when the ok button was pushed.
			/// </summary>
			/// <param name="origin">UIBox instance.</param>
			public void Accepted(IUIBox origin)
			{
				if(box == origin)
				{
					box.Close();
				}
			}
			

			/// <summary>
			/// Called to check if the visibility of the cancel button should be changed.
			/// </summary>
			/// <returns><c>true</c>, if cancel button visible was ised, <c>false</c> otherwise.</returns>
			/// <param name="origin">UIBox instance.</param>
			public bool IsCancelButtonVisible(IUIBox origin)
			{
				// An input that acts as the cancel control hides the cancel button, even when
				// allowCancel is set.
				for(int i = 0; i < settings.dialogue.inputOption.Length; i++)
				{
					if(settings.dialogue.inputOption[i].settings.IsCancel)
					{
						return false;
					}
				}
				
				return settings.dialogue.allowCancel;
			}
			
			/// <summary>
			/// Called to check if the interaction of the cancel button should be changed.
			/// </summary>
			/// <returns><c>true</c>, if cancel button active was issed, <c>false</c> otherwise.</returns>
			/// <param name="origin">UIBox instance.</param>
			public bool IsCancelButtonActive(IUIBox origin)
			{
				return settings.dialogue.allowCancel;
			}
			
			/// <summary>
			/// Called when the cancel button was pushed.
			/// </summary>
			/// <param name="origin">UIBox instance.</param>
			public void Canceled(IUIBox origin)
			{
				if(box == origin)
				{
					// Without allowCancel the cancel button is ignored and the dialogue stays
					// open.
					if(settings.dialogue.allowCancel)
					{
						if(input != null)
						{
							// Live-update inputs already changed the real values, so they are
							// reset to their originals. Other inputs were never applied.
							for(int i = 0; i < input.Count; i++)
							{
								if(settings.dialogue.inputOption[i].isLiveUpdate)
								{
									settings.dialogue.inputOption[i].settings.ResetValue(schematic, input[i]);
								}
							}

							// Clearing input makes BoxClosed skip the write-back as well.
							input = null;
						}

						box.BoxSettings.Audio.PlayCancel();
						current = settings.dialogue.cancelNext;
						canceled = true;
						box.Close();
					}
				}
				else
				{
					// A cancel from a box this node does not own just closes that box.
					origin.Close();
				}
			}

			/// <summary>
			/// Called when an input of an UIBox was accepted.
			/// </summary>
			/// <param name="origin">UIBox instance.</param>
			/// <param name="index">Index of the accepted input.</param>
			public void InputAccepted(IUIBox origin, int index)
			{
				// An input accept from a box this node does not own just closes that box.
				if(box != origin)
				{
					origin.Close();
					return;
				}

				BaseInputOption option = settings.dialogue.inputOption[index].settings;

				// An option flagged as both accept and cancel counts as accept. Only pure cancel
				// options take the cancel branch.
				if(!option.IsAccept && option.IsCancel)
				{
					if(input != null)
					{
						for(int i = 0; i < input.Count; i++)
						{
							if(settings.dialogue.inputOption[i].isLiveUpdate)
							{
								settings.dialogue.inputOption[i].settings.ResetValue(schematic, input[i]);
							}
						}

						input = null;
					}

					current = settings.dialogue.cancelNext;
					canceled = true;
				}

				// Any other input accepts the dialogue; BoxClosed then writes all values and
				// continues with current.
				box.Close();
			}
			#endregion


			#region IUIBoxInputChanged interface
			/// <summary>
			/// Called when the input of an UIBox changed.
			/// </summary>
			/// <param name="origin">UIBox instance.</param>
			/// <param name="index">Index of the changed input.</param>
			public void InputSelected(IUIBox origin, int index)
			{
			}
			
			/// <summary>
			/// Called when the input of an UIBox changed.
			/// </summary>
			/// <param name="origin">UIBox instance.</param>
			/// <param name="index">Index of the changed input.</param>
			public void InputChanged(IUIBox origin, int index)
			{
				if(box == origin)
				{
					// Range-checks index, since the box may report inputs outside the configured
					// options.
					if(input != null && index >= 0 && index < settings.dialogue.inputOption.Length)
					{
						if(settings.dialogue.inputOption[index].isLiveUpdate)
						{
							// Only live-update inputs are applied immediately. The others wait for
							// the box to close on accept.
							settings.dialogue.inputOption[index].settings.SetNewValue(schematic, input[index]);
						}
					}
				}
			}
			#endregion

			/// <summary>
			/// Shows this UIBox.
			/// </summary>
			/// <param name="next">The node running after this node.</param>
			public void Show(int next)
			{
				// Reset so that a clip from an earlier showing is not stopped when this box
				// closes.
				audioSource = null;

				current = next;
				canceled = false;
				// With no UI box asset selected there is nothing to show, and the node finishes at
				// once in the else branch.
				UIBoxAsset uiBoxAsset = (UIBoxAsset)settings.dialogue.uiBox;
				box = uiBoxAsset != null ? uiBoxAsset.Settings.Create() : null;

				if(box != null)
				{
					VariableHandler text = settings.dialogue.textVariable.GetFirstHandler(schematic);
					// Control is set before Open so that callbacks during opening already reach
					// this node.
					box.Control = this;

					// --------------- Audio ---------------
					if(settings.dialogue.useAudio)
					{
						AudioClip audioClip = settings.dialogue.audioClip.GetAudioClip(schematic);

						if(audioClip != null)
						{
							// Speaker playback needs an AudioSource already on the actor.
							// Otherwise it falls back to the sound channel below.
							if(settings.dialogue.useSpeaker && settings.dialogue.onSpeaker)
							{
								GameObject actorObj = schematic.GetFirstActorObject(settings.dialogue.actorID);

								if(actorObj != null)
								{
									GameObject sourceObj = TransformHelper.GetChildObject(settings.dialogue.childName, actorObj);
									audioSource = sourceObj != null ? sourceObj.GetComponent<AudioSource>() : null;

									if(audioSource != null)
									{
										settings.dialogue.audio.PlayAudio(audioSource, audioClip, schematic);
									}
								}
							}

							// Also reached when the speaker has no object or no AudioSource.
							if(audioSource == null)
							{
								SoundChannel channel = Maki.Audio.GetSoundChannel(settings.dialogue.channel);
								audioSource = channel.Source;
								settings.dialogue.audio.PlayAudio(channel, audioClip, schematic);
							}
						}
					}
					//----------------------------------




					schematic.AddUIBox(box);
					
					// --------------- Dialogue Content ---------------
					UIContent title = null;

					// The speaker name takes priority over the title content. The editor shows
					// useTitle only while speakerName is off.
					if(settings.dialogue.useSpeaker && settings.dialogue.speakerName)
					{
						// The speaker name replaces the title content entirely, so no placeholder
						// replacement is needed.
						title = (UIContent)schematic.GetActorName(settings.dialogue.actorID);
					}
					else if(settings.dialogue.useTitle)
					{
						title = settings.dialogue.title.GetContent(schematic, settings.dialogue.useSpeaker ? settings.dialogue.actorID : -1, text);
						// Without a speaker the placeholders are replaced with null.
						title.Replace("<name>", settings.dialogue.useSpeaker ? schematic.GetActorName(settings.dialogue.actorID) : null);
						title.Replace("<shortname>", settings.dialogue.useSpeaker ? schematic.GetActorShortName(settings.dialogue.actorID) : null);
					}
					
					UIContent message = settings.dialogue.message.GetContent(schematic, settings.dialogue.useSpeaker ? settings.dialogue.actorID : -1, text);
					message.Replace("<name>", settings.dialogue.useSpeaker ? schematic.GetActorName(settings.dialogue.actorID) : null);
					message.Replace("<shortname>", settings.dialogue.useSpeaker ? schematic.GetActorShortName(settings.dialogue.actorID) : null);

					box.SetContent(title, message);
					// ------------------------------------------------


					// --------------- Inputs ---------------
					input = new List<UIInputContent>();

					for(int i = 0; i < settings.dialogue.inputOption.Length; i++)
					{
						UIInputContent content = settings.dialogue.inputOption[i].settings.GetContent(schematic, settings.dialogue.useSpeaker ? settings.dialogue.actorID : -1, text);
						input.Add(content);
						box.AddInput(i, content);
					}
					// --------------------------------------


					if(settings.dialogue.showPortraits)
					{
						box.SetPortrait(settings.dialogue.portraits.GetPortrait(schematic));
					}

					if(settings.dialogue.useSpeaker)
					{
						if(settings.dialogue.atActorPosition)
						{
							GameObject obj = schematic.GetFirstActorObject(settings.dialogue.actorID);

							if(obj != null)
							{
								// Applied only when the actor object exists. Otherwise the box
								// keeps the placement from its prefab.
								box.ScreenOffset = settings.dialogue.posOff;
								box.AtGameObject = TransformHelper.GetChildObject(settings.dialogue.posChildName, obj);
							}
						}
					}

					box.Open();

					// Focus is locked after Open so that the lock applies to this box. BoxClosed
					// releases it.
					if(settings.dialogue.lockFocus)
					{
						Maki.UI.FocusBlocked = true;
					}
				}
				else
				{
					// Without a box the dialogue is skipped and no values are changed.
					schematic.NodeFinished(current);
				}
			}
		}


		// ---------- Title Content ---------- //
		/// <summary>
		/// Title Content.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.")]
		[EditorFoldout("Title Content", "The title content of the box.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = speaker name, <shortname> = speaker short name (when using a speaker)")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title = null;


		// ---------- Portrait Content ---------- //
		/// <summary>
		/// Whether to use portraits.
		/// </summary>
		[EditorHelp("Show Portraits", "Show portraits when displaying the dialogue.")]
		[EditorFoldout("Portrait Content", "Optionally show portraits in the dialogue.")]
		public bool showPortraits = false;

		/// <summary>
		/// The settings used to show images.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("showPortraits", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public PortraitContent<ActorPortraitSelection> portraits = null;



		// ---------- Audio ---------- //
		/// <summary>
		/// Whether to use SE.
		/// </summary>
		[EditorHelp("Play Audio", "Play an audio clip when displaying the dialogue.")]
		[EditorFoldout("Audio Options", "Optionally play an audio clip when displaying the dialogue.")]
		public bool useAudio = false;

		/// <summary>
		/// The selected audio clip.
		/// </summary>
		[EditorHelp("Audio Clip", "Select the audio clip that will be played.")]
		[EditorCondition("useAudio", true)]
		[EditorAutoInit]
		public SchematicAudioClipSelection audioClip = null;

		/// <summary>
		/// Whether the audio clip stops when the dialogue closes.
		/// </summary>
		[EditorHelp("Stop On Close", "Closing the dialogue will stop the playback.")]
		public bool stopAudio = true;

		/// <summary>
		/// Whether the audio clip is played on the speaker's game object.
		/// </summary>
		[EditorHelp("On Speaker", "The audio clip will be played on the object of the speaker.\nIf disabled, the audio clip will be played at the Makinom game object (e.g. like the cursor/accept sounds - use non 3D audio clips if you don't hear anything).")]
		[EditorCondition("useSpeaker", true)]
		[EditorDefaultValue(false)]
		public bool onSpeaker = false;

		/// <summary>
		/// The name of the child of the speaker's object used to play the audio clip.
		/// </summary>
		[EditorHelp("On Child", "A child object of the speaker is used for to play the audio clip (e.g. Path/to/Child).\nLeave empty if you don't want to use a child object.")]
		[EditorCondition("onSpeaker", true)]
		[EditorEndCondition(2)]
		[EditorWidth(true)]
		public string childName = "";

		/// <summary>
		/// The sound channel used when no speaker is used or found.
		/// </summary>
		[EditorHelp("Sound Channel (No Speaker)", "Define the sound channel that will used when not using a speaker or no speaker is found.\nThe default channel is 0.")]
		[EditorLimit(0f, false)]
		public int channel = 0;

		/// <summary>
		/// The audio settings.
		/// </summary>
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorEndCondition]
		[EditorAutoInit]
		public PlayAudioSettings audio = null;



		// ---------- Box Style ---------- //

		/// <summary>
		/// The UI box asset used to display the dialogue.
		/// </summary>
		[EditorHelp("UI Box", "The UI box used to display the dialogue.")]
		public AssetSelection<UIBoxAsset> uiBox = new AssetSelection<UIBoxAsset>();

		/// <summary>
		/// Whether to lock focus on the next shown UI box.
		/// </summary>
		[EditorHelp("Lock Focus", "Focus is locked on this GUI box.")]
		public bool lockFocus = false;



		// ---------- Text Variable Source ---------- //
		/// <summary>
		/// Select the origin of the text code variable.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Text Code Variable Origin")]
		public VariableOrigin<SchematicObjectSelection> textVariable = new VariableOrigin<SchematicObjectSelection>();



		// ---------- Speaker Settings ---------- //
		/// <summary>
		/// Whether to use a speaker.
		/// </summary>
		[EditorHelp("Use Speaker", "A selected actor will be used as speaker.\nYou can display the name of the speaker. The speaker's game object can be used to play an audio clip.")]
		[EditorSeparator]
		[EditorTitleLabel("Speaker Settings")]
		public bool useSpeaker = false;

		/// <summary>
		/// The ID of the actor object.
		/// </summary>
		[EditorHelp("Actor", "Select the actor that will be used as speaker.")]
		[EditorInfo(isTabPopup=true, tabPopupID = 0)]
		[EditorCondition("useSpeaker", true)]
		public int actorID = 0;

		/// <summary>
		/// Whether the UIBox position will be set at the position of the object of the speaker.
		/// </summary>
		[EditorHelp("Display At Actor", "The UI box will be displayed at the position of the actor.\nIf disabled or the actor has no game object, the UI box is placed as defined by the prefab.")]
		[EditorSeparator]
		public bool atActorPosition = false;

		/// <summary>
		/// The name of the child of the speaker's object on which the UIBox should be set.
		/// </summary>
		[EditorHelp("Path to Child", "The UI box is positioned at a child object of the actor.\nLeave empty if no child object should be used.")]
		[EditorWidth(true)]
		[EditorCondition("atActorPosition", true)]
		public string posChildName = "";

		/// <summary>
		/// The screen position offset.
		/// </summary>
		[EditorHelp("Offset", "Offset added to the object's position.")]
		[EditorEndCondition]
		public Vector2 posOff = Vector2.zero;

		/// <summary>
		/// Whether to use the name of the speaker as title.
		/// </summary>
		[EditorHelp("Show Name", "Show the name of the speaker in the title content of the UI box.")]
		[EditorSeparator]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool speakerName = false;

		/// <summary>
		/// Whether to use a title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the title content of the used UI box.")]
		[EditorSeparator]
		[EditorCondition("speakerName", false)]
		[EditorDefaultValue(false)]
		public bool useTitle = false;



		// ---------- Dialogue Content ---------- //
		/// <summary>
		/// The message content.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = speaker name, <shortname> = speaker short name (when using a speaker)")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();



		// ---------- Input Settings ---------- //
		/// <summary>
		/// Whether you can cancel the dialogue.
		/// </summary>
		[EditorHelp("Allow Cancel", "The input can be canceled using the cancel button.")]
		[EditorFoldout("Input Settings", "Define the available value inputs.")]
		public bool allowCancel = false;

		/// <summary>
		/// The branch ID of the first cancel node.
		/// </summary>
		[EditorCondition("allowCancel", true)]
		[EditorEndCondition]
		[EditorDefaultValue(-1)]
		[EditorHide]
		public int cancelNext = -1;

		/// <summary>
		/// The inputs.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Input", "Adds a value input to this dialogue.", "Remove", "Removes this value input from the dialogue.", isCopy=true, isMove=true, noRemoveCount = 1, foldout=true, foldoutText=new string[]{"Value Input", "Define the game option or variable that will be used.", ""})]
		public InputOption[] inputOption = new InputOption[]{new InputOption()};




		/// <summary>
		/// Initializes a new instance of the <see cref="ValueOptionControl"/> class.
		/// </summary>
		public ValueOptionControl()
		{
		}


		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="ValueOptionControl"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="ValueOptionControl"/>.</returns>
		public override string ToString()
		{
			// Mirrors the title priority in Show: speaker name first, then the title, then
			// nothing.
			string speaker = (useSpeaker && speakerName) ? "Actor " + actorID + ": " : (useTitle ? title.ToString() + ": " : "");
			return speaker + message.ToString();
		}
	}
}
