using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Manual information box control.
	/// </summary>
	[EditorLanguageExport("Information")]
	public class InformationControl : BaseData, IUIBoxControl
	{
		/// <summary>
		/// UI box title.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// UI box instance.
		/// </summary>
		protected IUIBox boxInstance;
		/// <summary>
		/// Called when the dialogue closes.
		/// </summary>
		protected Notify closeCallback;

		/// <summary>
		/// UI box settings.
		/// </summary>
		[EditorHelp("UI Box", "The UI box used to display the dialogue.","")]
		public UIBoxLayoutSelection box = new UIBoxLayoutSelection();
		/// <summary>
		/// Focus lock.
		/// </summary>
		[EditorHelp("Lock Focus", "Focus is locked on this UI box.", "")]
		public bool lockFocus = false;
		/// <summary>
		/// Show title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		/// <summary>
		/// UI box message.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.","")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("Message")]
		public Content message = new Content();

		/// <summary>
		/// Input checker priority.
		/// </summary>
		protected int inputID = 0;

		/// <summary>
		/// Sets the data from a data object.
		/// </summary>
		public override void SetData (DataObject data)
		{
			// The legacy "uiBox" data is upgraded only when present, after the base data has
			// loaded.
			base.SetData (data);
			if(data.Contains<DataObject>("uiBox")){
				box.Upgrade(data, "uiBox");
			}
		}

		// IUIBoxControl implementation -->
		/// <summary>
		/// Gets whether the box is open.
		/// </summary>
		public virtual bool IsOpen{
			get{
				// A box that was never created or has already closed counts as not open.
				return UIBoxSetting.IsActive(boxInstance);
			}
		}

		/// <summary>
		/// Gets the input ID.
		/// </summary>
		public virtual int InputID{
			get{
				return inputID;
			}
		}

		/// <summary>
		/// Closes the dialogue and the parent schematic.
		/// </summary>
		public virtual void Close(){
			// Closing through the box keeps Control set, so BoxClosed runs and fires the close
			// callback.
			if(UIBoxSetting.IsActive(boxInstance))
				boxInstance.Close();
		}

		/// <summary>
		/// Closes the dialogue and proceeds with the schematic.
		/// </summary>
		public virtual void CloseNoAnswer(){
			// Control is cleared before closing, so BoxClosed is not called on this object and the
			// callback stays pending. For that reason the focus lock is released here by hand.
			if(UIBoxSetting.IsActive(boxInstance)){
				if(lockFocus){
					Maki.UI.FocusBlocked = false;
				}
				boxInstance.Control = null;
				boxInstance.Close ();
			}
		}

		/// <summary>
		/// Tick callback for input.
		/// </summary>
		/// <returns><c>true</c>, if input was ticked, <c>false</c> otherwise.</returns>
		public virtual bool Tick(IUIBox origin){
			return false;
		}
		
		/// <summary>
		/// Unfocused tick callback.
		/// </summary>
		/// <returns><c>true</c>, if input callback was completed, <c>false</c> otherwise.</returns>
		public virtual bool UnfocusedTick(IUIBox origin){
			return false;
		}
		
		/// <summary>
		/// Not controlable tick callback.
		/// </summary>
		/// <returns><c>true</c>, if input callback was completed, <c>false</c> otherwise.</returns>
		public virtual bool NotControlableTick(IUIBox origin){
			return false;
		}

		/// <summary>
		/// Called when the dialogue is opened.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxOpened(IUIBox origin){
			
		}
		
		/// <summary>
		/// Called when the dialogue is closed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxClosed(IUIBox origin){
			// Only the current box runs the callback. Stale boxes are ignored.
			if(boxInstance == origin){
				// Remove focus
				if(lockFocus){
					Maki.UI.FocusBlocked = false;
				}
				
				boxInstance = null;
				
				// Proceed
				if(closeCallback != null){
					// The callback is cleared before it is invoked, so a callback that calls Show
					// again is not fired a second time or overwritten.
					Notify c = closeCallback;
					closeCallback = null;
					c();
				}
			}
		}
		
		/// <summary>
		/// Called when the box is focused.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusGained(IUIBox origin){
			
		}
		
		/// <summary>
		/// Called when the box loses focus.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusLost(IUIBox origin){
			
		}
		
		/// <summary>
		/// Called when the user clicks outside of the box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void OutOfBoxClicked(IUIBox origin){
			
		}
		
		/// <summary>
		/// Requests content refresh on the box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void RequestRefresh(IUIBox origin){
			if(boxInstance == origin){
				// The refresh rebuilds the message and optional title from the same content as
				// Show.
				UIContent content = message.GetContent ();
				
				UIContent titleFinal = null;
				if(useTitle){
					titleFinal = title.GetContent ();
				}
				
				boxInstance.SetContent(titleFinal,content);
			}
		}
		
		/// <summary>
		/// Whether the accept button is visible.
		/// </summary>
		public virtual bool IsOkButtonVisible(IUIBox origin){
			return true;
		}
		
		/// <summary>
		/// Whether the accept button is interactable.
		/// </summary>
		public virtual bool IsOkButtonActive(IUIBox origin){
			return true;
		}
		
		/// <summary>
		/// Accepted.
		/// </summary>
		public virtual void Accepted(IUIBox origin){
			if(boxInstance == origin){
				boxInstance.Close();
			}
		}
		
		/// <summary>
		/// Whether the cancel button is visible.
		/// </summary>
		public virtual bool IsCancelButtonVisible(IUIBox origin){
			return true;
		}
		
		/// <summary>
		/// Whether the cancel button is interactable.
		/// </summary>
		public virtual bool IsCancelButtonActive(IUIBox origin){
			return true;
		}
		
		/// <summary>
		/// Canceled.
		/// </summary>
		public virtual void Canceled(IUIBox origin){
			// The cancel button is always active, so cancelling behaves like accepting except for
			// the cancel sound.
			if(boxInstance == origin){
				origin.BoxSettings.Audio.PlayCancel();
				boxInstance.Close();
			}
		}
		// <-- IUIBoxControl implementation
		
		/// <summary>
		/// Show the dialogue.
		/// </summary>
		/// <param name="closeCallback">Node to proceed when closed.</param>
		/// <param name="inPause">If set to <c>true</c> is usable in pause.</param>
		/// <param name="inputID">Input priority.</param>
		public virtual void Show(Notify closeCallback, bool inPause, int inputID){
			// Reset previous dialogue
			CloseNoAnswer();
			if(this.closeCallback != null){
				Notify c = this.closeCallback;
				this.closeCallback = null;
				c();
			}
			
			this.closeCallback = closeCallback;
			// The input ID is stored for the InputID property and is used for input priority.
			this.inputID = inputID;
			
			boxInstance = box.Create();
			
			if(boxInstance != null){
				boxInstance.Control = this;
				
				// Set value as new message
				UIContent content = message.GetContent ();
				
				UIContent titleFinal = null;
				if(useTitle){
					titleFinal = title.GetContent ();
				}
				
				boxInstance.SetContent(titleFinal,content);
				// The pause flag is set before Open so that the box reacts correctly from the
				// start.
				boxInstance.InPause = inPause;
			
				boxInstance.Open ();
				
				if(lockFocus){
					// The focus lock is released in BoxClosed, or by hand in CloseNoAnswer.
					Maki.UI.FocusBlocked = true;
				}
			}else if(this.closeCallback != null){
				Notify c = this.closeCallback;
				this.closeCallback = null;
				c();
			}
		}
	}
}
