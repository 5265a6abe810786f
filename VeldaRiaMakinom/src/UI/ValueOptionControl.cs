/*
 * Drives a UI box dialogue that shows a title, a message and one value input per InputOption, and
 * writes the edited values back through each option's settings. Show stores the call and the three
 * callbacks, builds one UIInputContent per option, and opens the box. The box then calls back into
 * Tick, InputChanged, InputAccepted, Accepted, Canceled and BoxClosed. Live-update options write
 * their value on every change and are reset on cancel unless they keep the value. Every option is
 * written in BoxClosed unless the dialogue was canceled, and the canceled flag decides whether the
 * cancel or the accept callback fires.
 */
using VeldaRia.Makinom.Schematics;
using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
	[EditorLanguageExport("ValueOption")]
	public class ValueOptionControl<T> : BaseData, IUIBoxControl, IUIBoxInput, IUIBoxInputChanged where T : IObjectSelection, new()
	{
		[EditorHelp("UI Box", "The UI box used to display the dialogue.", "")]
		public UIBoxLayoutSelection box = new UIBoxLayoutSelection();
		[EditorHelp("In Pause", "Select if the UI box can be controlled when the game is paused:\n- Auto: Can be controlled if the game is paused when opening the UI box, otherwise not.\n- No: Can't be controlled.\n- Yes: Can be controlled.")]
		public InPauseMode inPause = InPauseMode.Auto;

		[EditorHelp("Lock Focus", "Focus is locked on this UI box.", "")]
		public bool lockFocus = false;
		[EditorHelp("Show Title", "Display a title in the title content of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;

		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("Message")]
		public Content message = new Content();

		[EditorFoldout("Reset Key", "The input key used to reset the currently selected option to it's original value.\nDepending on the option this can be either the last value it had when opening the dialogue or a default value.", "")]
		[EditorEndFoldout]
		public AudioInputSelection resetInput = new AudioInputSelection();

		[EditorHelp("Allow Cancel", "The input can be canceled using the cancel button.", "")]
		[EditorFoldout("Input Settings", "Define the available value inputs.", "")]
		public bool allowCancel = false;

		[EditorEndFoldout]
		[EditorArray("Add Input", "Adds a value input to this dialogue.", "", "Remove", "Removes this value input from the dialogue.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new string[] { "Value Input", "Define the game option or variable that will be used.", "" })]
		public InputOption<T>[] inputOption = new InputOption<T>[]
		{
			new InputOption<T>()
		};

		protected IDataCall call;
		protected IUIBox boxInstance;
		protected int inputID = 0;
		/// <summary>
		/// Index of the input last selected, changed or accepted. Tick uses it to decide which
		/// option the reset key applies to.
		/// </summary>
		protected int current = 0;
		/// <summary>
		/// Set on every cancel path before the box closes. BoxClosed reads it to skip writing
		/// values and to choose cancelCallback over acceptCallback.
		/// </summary>
		protected bool canceled = false;
		/// <summary>
		/// Parallel to inputOption: entry i is built from inputOption[i], so the indices must stay
		/// aligned. It is set to null after a cancel resets values, which leaves BoxClosed nothing
		/// to write.
		/// </summary>
		protected List<UIInputContent> input;

		/// <summary>
		/// Each callback is cleared before it is invoked, so it fires at most once per Show.
		/// </summary>
		protected Notify cancelCallback;
		protected Notify acceptCallback;
		protected Notify selectCallback;

		#region Input Handler Access

		// The input identification value of this instance.
		public virtual int InputID => inputID;

		#endregion

		#region Data

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Upgrade from old data.
			if (data.Contains<DataObject>("uiBox"))
			{
				// Older saved data stored the box under the key uiBox. It is converted into the
				// current box selection after the base data is loaded.
				box.Upgrade(data, "uiBox");
			}
		}

		public override string ToString()
		{
			return message.ToString();
		}

		#endregion

		#region IUIBoxControl Implementation

		public virtual IUIBox Box => boxInstance;

		public virtual bool Tick(IUIBox origin)
		{
			// Reset input value.
			if (input != null && current >= 0 && current < inputOption.Length && inputOption[current].settings.CanReset && resetInput.GetButton())
			{
				// Only options whose settings allow a reset react to the reset key. After
				// ResetValue, the content is rebuilt from the restored value and all inputs are
				// pushed to the box again. Returns true only when a reset happened.
				inputOption[current].settings.ResetValue(call, input[current]);
				// Get the new content.
				input[current] = inputOption[current].settings.GetContent(call);
				// Set the inputs.
				boxInstance.SetInputs(input);
				return true;
			}
			return false;
		}

		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		public virtual void BoxOpened(IUIBox origin)
		{
		}

		public virtual void Close(bool immediately)
		{
			// Reset live updated values?
			if (UIBoxSetting.IsActive(boxInstance))
			{
				if (input != null)
				{
					for (int i = 0; i < input.Count; i++)
					{
						// Live-update options already wrote their values while being edited, so
						// closing from outside puts the original value back unless
						// keepLiveUpdateValue is set.
						if (inputOption[i].isLiveUpdate && !inputOption[i].keepLiveUpdateValue)
						{
							inputOption[i].settings.ResetValue(call, input[i]);
						}
					}
					// Clearing input stops BoxClosed from writing the edited values, so a Close
					// call always discards the edits.
					input = null;
				}
				// Close.
				if (immediately)
				{
					// The control is detached before CloseImmediately, and the cleanup BoxClosed
					// would otherwise do is done here: unlocking focus, clearing references and
					// invoking the cancel notify.
					if (lockFocus)
					{
						Maki.UI.FocusBlocked = false;
					}
					boxInstance.Control = null;
					boxInstance.CloseImmediately();
					boxInstance = null;
					call = null;
					// Notify cancel.
					var cc = cancelCallback;
					cancelCallback = null;
					cc?.Invoke();
				}
				else
				{
					// Marks the close as a cancel, so the BoxClosed that follows invokes
					// cancelCallback instead of acceptCallback.
					canceled = true;
					boxInstance.Close();
				}
			}
		}

		public virtual void BoxClosed(IUIBox origin)
		{
			// Ignores close events from any box other than the one created by Show.
			if (boxInstance == origin)
			{
				// Unlock focus?
				if (lockFocus)
				{
					Maki.UI.FocusBlocked = false;
				}
				// Apply new values (depending on options set in choice).
				if (input != null && !canceled)
				{
					// Set the value.
					for (int i = 0; i < inputOption.Length; i++)
					{
						// Uses index i for both lists, which relies on Show having built exactly
						// one input per option.
						inputOption[i].settings.SetNewValue(call, input[i]);
					}
				}
				boxInstance = null;
				call = null;
				// Find the closed notifier to call.
				Notify notifier = null;
				// Canceled?
				if (canceled)
				{
					notifier = cancelCallback;
				}
				// Ok pressed?
				else
				{
					notifier = acceptCallback;
				}
				cancelCallback = null;
				acceptCallback = null;
				selectCallback = null;
				// Notify.
				notifier?.Invoke();
			}
		}

		public virtual void FocusGained(IUIBox origin)
		{
		}

		public virtual void FocusLost(IUIBox origin)
		{
		}

		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		public virtual void RequestRefresh(IUIBox origin)
		{
		}

		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			for (int i = 0; i < inputOption.Length; i++)
			{
				// If any option already acts as an accept input, the box's own OK button is
				// hidden.
				if (inputOption[i].settings.IsAccept)
				{
					return false;
				}
			}
			return true;
		}

		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		public virtual void Accepted(IUIBox origin)
		{
			if (boxInstance == origin)
			{
				boxInstance.Close();
			}
		}

		// Checks if an accept input is limited to accepting only here.
		protected virtual bool HasLimitAcceptInput()
		{
			for (int i = 0; i < inputOption.Length; i++)
			{
				// Only an accept option that is also limited to accepting here stops plain value
				// inputs from closing the box in InputAccepted.
				if (inputOption[i].settings.IsAccept && inputOption[i].settings.AcceptOnlyHere)
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			for (int i = 0; i < inputOption.Length; i++)
			{
				if (inputOption[i].settings.IsCancel)
				{
					return false;
				}
			}
			// Even without a cancel option, the cancel button is shown only when allowCancel is
			// set.
			return allowCancel;
		}

		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return allowCancel;
		}

		public virtual void Canceled(IUIBox origin)
		{
			if (boxInstance == origin)
			{
				// A cancel option limited to canceling here disables the general cancel, so
				// canceling can only happen through that option.
				if (allowCancel && !HasLimitCancelInput())
				{
					// Reset live updated values?
					if (input != null)
					{
						for (int i = 0; i < input.Count; i++)
						{
							if (inputOption[i].isLiveUpdate && !inputOption[i].keepLiveUpdateValue)
							{
								inputOption[i].settings.ResetValue(call, input[i]);
							}
						}
						input = null;
					}
					// Play cancel.
					boxInstance.BoxSettings.Audio.PlayCancel();
					// Cancel.
					canceled = true;
					boxInstance.Close();
				}
			}
			// Not this box - just close.
			else
			{
				// Cancel input coming from another box simply closes that box.
				origin.Close();
			}
		}

		// Checks if a cancel input is limited to canceling only here.
		protected virtual bool HasLimitCancelInput()
		{
			for (int i = 0; i < inputOption.Length; i++)
			{
				if (inputOption[i].settings.IsCancel && inputOption[i].settings.CancelOnlyHere)
				{
					return true;
				}
			}
			return false;
		}

		#region IUIBpxInput Implementation

		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (boxInstance == origin)
			{
				current = index;
				// Special input: Accept?
				if (inputOption[index].settings.IsAccept)
				{
					boxInstance.Close();
				}
				// Special input: cancel.
				else if (inputOption[index].settings.IsCancel)
				{
					// Reset live updated values?
					if (input != null)
					{
						for (int i = 0; i < input.Count; i++)
						{
							if (inputOption[i].isLiveUpdate && !inputOption[i].keepLiveUpdateValue)
							{
								inputOption[i].settings.ResetValue(call, input[i]);
							}
						}
						input = null;
					}
					canceled = true;
					boxInstance.Close();
				}
				// Special input: button?
				else if (inputOption[index].settings.IsButton)
				{
					// A button option runs its action in place and leaves the box open.
					inputOption[index].settings.UseButton(this, call, input[index]);
				}
				else if (!HasLimitAcceptInput())
				{
					boxInstance.Close();
				}
			}
			// Close if not the box we want...
			else
			{
				origin.Close();
			}
		}

		#endregion

		#region IUIBoxInputChanged Implementation

		public virtual void InputSelected(IUIBox origin, int index)
		{
			// Info for box.
			if (boxInstance == origin)
			{
				current = index;
				selectCallback?.Invoke();
			}
		}

		public virtual void InputChanged(IUIBox origin, int index)
		{
			if (boxInstance == origin)
			{
				current = index;
				// Update?
				if (input != null && index >= 0 && index < inputOption.Length && inputOption[index].isLiveUpdate)
				{
					inputOption[index].settings.SetNewValue(call, input[index]);
				}
			}
		}

		#endregion

		#endregion

		#region Manage

		public virtual void Show(IDataCall call, Notify cancelCallback, Notify acceptCallback, Notify selectCallback, int inputID)
		{
			// Notify the previous caller before replacing it.
			if (this.cancelCallback != null)
			{
				Notify previous = this.cancelCallback;
				this.cancelCallback = null;
				previous();
			}
			this.call = call;
			this.cancelCallback = cancelCallback;
			this.acceptCallback = acceptCallback;
			this.selectCallback = selectCallback;
			this.inputID = inputID;
			// Cleared so that a cancel from an earlier dialogue does not carry over into this
			// dialogue's BoxClosed.
			canceled = false;
			// Create a new UI box.
			boxInstance = box.Create();
			// If created.
			if (boxInstance != null)
			{
				// The pause mode, control, content and inputs are all set on the box before Open
				// is called.
				UIBoxSetting.UseInPauseMode(boxInstance, inPause);
				boxInstance.Control = this;
				UIContent t = null;
				if (useTitle)
				{
					t = title.GetContent();
				}
				UIContent m = message.GetContent();
				boxInstance.SetContent(t, m);
				// Get the input.
				input = new List<UIInputContent>();
				// One content per option, in option order, which keeps input aligned with
				// inputOption.
				for (int i = 0; i < inputOption.Length; i++)
				{
					UIInputContent content = inputOption[i].settings.GetContent(this.call);
					input.Add(content);
				}
				boxInstance.SetInputs(input);
				boxInstance.Open();
				// Lock focus.
				if (lockFocus)
				{
					Maki.UI.FocusBlocked = true;
				}
			}
			// Not created, just call cancel (to exit).
			else if (this.cancelCallback != null)
			{
				Notify notify = this.cancelCallback;
				this.cancelCallback = null;
				notify();
			}
		}

		// Updates the input contents.
		public virtual void Refresh()
		{
			// Updates the existing content objects in place and fires their change events instead
			// of rebuilding the list.
			if (input != null)
			{
				for (int i = 0; i < input.Count; i++)
				{
					inputOption[i].settings.UpdateContent(call, input[i]);
					// Update UI elements!
					input[i].FireChanged();
				}
			}
		}

		#endregion
	}
}
