using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A control for the language selection.
    /// </summary>
    [EditorLanguageExport("LanguageDialogue")]
    public class LanguageControl : BaseData, IUIBoxControl, IUIBoxInput
    {
        // exposed

        /// <summary>
        /// The title content of the box.
        /// </summary>
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout]
        [EditorCondition("useTitle", true)]
        [EditorEndCondition]
        [EditorAutoInit, EditorLanguageExport("Title")]
        public Content title;

        /// <summary>
        /// The UI box used to display the dialogue.
        /// </summary>
        [EditorHelp("UI Box", "The UI box used to display the dialogue.", "")]
        public UIBoxLayoutSelection box = new UIBoxLayoutSelection();

        /// <summary>
        /// Select if the UI box can be controlled when the game is paused:
        /// - Auto: Can be controlled if the game is paused when opening the UI box, otherwise not.
        /// - No: Can't be controlled.
        /// - Yes: Can be controlled.
        /// </summary>
        [EditorHelp("In Pause", "Select if the UI box can be controlled when the game is paused:\n- Auto: Can be controlled if the game is paused when opening the UI box, otherwise not.\n- No: Can't be controlled.\n- Yes: Can be controlled.")]
        public InPauseMode inPause = InPauseMode.Auto;

        /// <summary>
        /// Focus is locked on this UI box.
        /// </summary>
        [EditorHelp("Lock Focus", "Focus is locked on this UI box.", "")]
        public bool lockFocus = false;

        /// <summary>
        /// Select the choice represeting the current language.
        /// </summary>
        [EditorHelp("Select Current Language", "Select the choice represeting the current language.", "")]
        public bool selectCurrentLanguage = true;

        /// <summary>
        /// Display a title in the title box of the used UI box.
        /// </summary>
        [EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
        [EditorSeparator]
        public bool useTitle = false;

        /// <summary>
        /// The content displayed in the dialogue.
        /// </summary>
        [EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
        [EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
        [EditorEndFoldout]
        [EditorLanguageExport("Message")]
        public Content message = new Content();

        /// <summary>
        /// The language selection can be canceled using the cancel button.
        /// </summary>
        [EditorHelp("Allow Cancel", "The language selection can be canceled using the cancel button.", "")]
        [EditorSeparator, EditorTitleLabel("Cancel Settings")]
        public bool allowCancel = false;

        /// <summary>
        /// Settings for the cancel button.
        /// </summary>
        [EditorSeparator]
        [EditorCondition("allowCancel", true)]
        [EditorEndCondition]
        public AddCancelButton cancelButton = new AddCancelButton();

        /// <summary>
        /// Define the layout of the language buttons.
        /// </summary>
        [EditorFoldout("Button Layout", "Define the layout of the language buttons.", "")]
        [EditorEndFoldout]
        public ButtonContentLayout contentLayout = new ButtonContentLayout();

        // protected

        /// <summary>
        /// The actual instance of the UI box.
        /// </summary>
        protected IUIBox boxInstance;

        /// <summary>
        /// The languages matching the displayed choices.
        /// </summary>
        protected List<Language> actions;

        /// <summary>
        /// The input identifier number.
        /// </summary>
        protected int inputID = 0;

        /// <summary>
        /// The selected choice.
        /// </summary>
        protected int selected = 0;

        /// <summary>
        /// Has the selection been canceled?
        /// </summary>
        protected bool canceled = false;

        /// <summary>
        /// The callback when the selection has been canceled.
        /// </summary>
        protected Notify cancelCallback;

        /// <summary>
        /// The callback when the selection has been accepted.
        /// </summary>
        protected Notify acceptCallback;

        // getter & setter

        /// <summary>
        /// The identifier number of the input.
        /// </summary>
        public virtual int InputID
        {
            get { return inputID; }
        }

        // system

        /// <summary>
        /// Create a new instance.
        /// </summary>
        public LanguageControl() : base()
        {
        }

        /// <summary>
        /// Set the data content.
        /// Overwrite this method to also load custom content.
        /// </summary>
        /// <param name="data">The data to load.</param>
        public override void SetData(DataObject data)
        {
            // load base
            base.SetData(data);

            // upgrade box
            if (data.Contains<DataObject>("uiBox")) box.Upgrade(data, "uiBox");
        }

        // string

        /// <summary>
        /// Overwritten to return the message, so it can be chosen when selecting the control in the inspector.
        /// </summary>
        /// <returns>The string representation of the control.</returns>
        public override string ToString()
        {
            return message.ToString();
        }

        // functions

        /// <summary>
        /// Close the current UI box if it is open.
        /// </summary>
        public virtual void Close()
        {
            // Setting canceled before closing makes BoxClosed report this as a cancel and leave
            // the game language unchanged.
            if (UIBoxSetting.IsActive(boxInstance))
            {
                canceled = true;
                boxInstance.Close();
            }
        }

        // interfaces: IUIBoxControl

        /// <summary>
        /// Tick in-box update.
        /// </summary>
        /// <param name="origin">The box calling the tick function.</param>
        /// <returns>True if the box should be closed, otherwise false.</returns>
        public virtual bool Tick(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        /// Tick in-box update used when not focussed.
        /// </summary>
        /// <param name="origin">The box calling the tick function.</param>
        /// <returns>True if the box should be closed, otherwise false.</returns>
        public virtual bool UnfocusedTick(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        /// Tick in-box update used when not controlable.
        /// </summary>
        /// <param name="origin">The box calling the tick function.</param>
        /// <returns>True if the box should be closed, otherwise false.</returns>
        public virtual bool NotControlableTick(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        /// The UI box has opened.
        /// </summary>
        /// <param name="origin">The box that is now open.</param>
        public virtual void BoxOpened(IUIBox origin)
        {
            // nothing to do
        }

        /// <summary>
        /// The UI box has closed.
        /// </summary>
        /// <param name="origin">The box that is now closed.</param>
        public virtual void BoxClosed(IUIBox origin)
        {
            // Close notifications from any box other than the one this control created are
            // ignored, so a stale box cannot apply a language or fire the callbacks.
            if (boxInstance != origin) return;
            // Focus is only released when this control locked it in Show, which keeps the two
            // lockFocus paths paired.
            if (lockFocus) Maki.UI.FocusBlocked = false;
            // apply setting
            if (!canceled)
            {
                // An index outside the action list applies no language but still counts as an
                // accept, so the accept callback runs with the language unchanged.
                if (selected >= 0 && selected < actions.Count)
                {
                    // A null entry in the action list makes the choice a cancel rather than a
                    // language change, so that choice reports through the cancel callback.
                    if (actions[selected] == null) canceled = true;
                    else Maki.Game.Language = actions[selected];
                }
            }
            // callback
            Notify callback = null;
            // Exactly one callback runs per close: cancel when canceled, otherwise accept.
            if (canceled) callback = cancelCallback;
            else callback = acceptCallback;
            // Both callbacks are cleared before invoking, so a callback that calls Show again
            // starts from empty fields and is not fired twice.
            cancelCallback = null;
            acceptCallback = null;
            if (callback != null) callback();
        }

        /// <summary>
        /// The UI box gained focus.
        /// </summary>
        /// <param name="origin">The box that is now open.</param>
        public virtual void FocusGained(IUIBox origin)
        {
            // nothing to do
        }

        /// <summary>
        /// The UI box lost focus.
        /// </summary>
        /// <param name="origin">The box that is now open.</param>
        public virtual void FocusLost(IUIBox origin)
        {
            // nothing to do
        }

        /// <summary>
        /// An out of box click was recognized.
        /// </summary>
        /// <param name="origin">The box that triggers the action.</param>
        public virtual void OutOfBoxClicked(IUIBox origin)
        {
            // nothing to do
        }

        /// <summary>
        /// The control should refresh the UI content and button assignment.
        /// </summary>
        /// <param name="origin">The box requesting the refresh.</param>
        public virtual void RequestRefresh(IUIBox origin)
        {
            // nothing to do
        }

        // interfaces: IUIBoxInput

        /// <summary>
        /// Is the ok button visible?
        /// </summary>
        /// <param name="origin">The UI box requesting.</param>
        /// <returns>True if visible.</returns>
        public virtual bool IsOkButtonVisible(IUIBox origin)
        {
            return true;
        }

        /// <summary>
        /// Is the ok button active?
        /// </summary>
        /// <param name="origin">The UI box requesting.</param>
        /// <returns>True if active.</returns>
        public virtual bool IsOkButtonActive(IUIBox origin)
        {
            return true;
        }

        /// <summary>
        /// The accept button was pressed.
        /// </summary>
        /// <param name="origin">The origin of the call.</param>
        public virtual void Accepted(IUIBox origin)
        {
            // Accepting with the ok button uses the box's current selection, the same path as
            // accepting a choice directly.
            InputAccepted(origin, origin.SelectedIndex);
        }

        /// <summary>
        /// Is the cancel button visible?
        /// </summary>
        /// <param name="origin">The UI box requesting.</param>
        /// <returns>True if visible.</returns>
        public virtual bool IsCancelButtonVisible(IUIBox origin)
        {
            // The cancel button is always visible, but it only works when allowCancel is set.
            return true;
        }

        /// <summary>
        /// Is the cancel button active?
        /// </summary>
        /// <param name="origin">The UI box requesting.</param>
        /// <returns>True if active.</returns>
        public virtual bool IsCancelButtonActive(IUIBox origin)
        {
            // The cancel button is only active when allowCancel is set.
            return allowCancel;
        }

        /// <summary>
        /// The cancel button was pressed.
        /// </summary>
        /// <param name="origin">The UI box trigerring.</param>
        public virtual void Canceled(IUIBox origin)
        {
            if (boxInstance != origin) return;
            // Without allowCancel the cancel input is ignored entirely, with no sound and no
            // close.
            if (!allowCancel) return;

            // The cancel sound comes from the origin box's settings, so it matches the box the
            // player used.
            origin.BoxSettings.Audio.PlayCancel();
            canceled = true;
            // Closing triggers BoxClosed, which fires the cancel callback because canceled was set
            // just before.
            boxInstance.Close();
        }

        // launch

        /// <summary>
        /// Show the UI box to let the player select a language.
        /// </summary>
        /// <param name="cancelCallback">The callback by selecting the cancel option.</param>
        /// <param name="acceptCallback">The callback by selecting the accept option.</param>
        /// <param name="inputID">The identifier number of the input.</param>
        public virtual void Show(Notify cancelCallback, Notify acceptCallback, int inputID)
        {
            // A previous Show that never closed still holds its cancel callback; it is fired and
            // cleared first so the earlier caller always gets an answer.
            Close();
            if (this.cancelCallback != null)
            {
                Notify callback = this.cancelCallback;
                this.cancelCallback = null;
                callback();
            }
            // load info
            this.cancelCallback = cancelCallback;
            this.acceptCallback = acceptCallback;
            // InputID only reflects the most recent Show call.
            this.inputID = inputID;
            // reset
            canceled = false;
            // start
            boxInstance = box.Create();
            // When no box can be created, the cancel callback runs immediately, so callers never
            // wait for a dialogue that never opened.
            if (boxInstance != null)
            {
                // setup ui controller
                UIBoxSetting.UseInPauseMode(boxInstance, inPause);
                boxInstance.Control = this;
                // set title and message
                UIContent title = null;
                if (useTitle)
                {
                    title = this.title.GetContent();
                }
                UIContent content = message.GetContent();
                boxInstance.SetContent(title, content);
                // set choice
                selected = 0;
                var choices = new List<UIButtonInputContent>();
                actions = new List<Language>();
                // add for each language
                for (int i = 0; i < Maki.Languages.Count; i++)
                {
                    Language language = Maki.Languages.Get(i);
                    // Choices and actions are filled in the same order, so a choice index is also
                    // the index of its language.
                    choices.Add(contentLayout.GetContent(language));
                    actions.Add(language);
                    // current selected language
                    if (Maki.Game.Language == language) selected = i;
                }
                // add cancel?
                if (allowCancel)
                {
                    // is first before the language choices?
                    if (cancelButton.First) selected++;
                    // add cancel button
                    cancelButton.AddButton(choices, actions);
                }
                // set inputs
                boxInstance.SetInputs(choices);
                // select current language
                if (selectCurrentLanguage) boxInstance.SelectedIndex = selected;
                // start box
                boxInstance.Open();
                // lock focus
                if (lockFocus) Maki.UI.FocusBlocked = true;
            }
            else
            {
                // callback
                Notify callback = this.cancelCallback;
                // Both callbacks are cleared here as well, so a later Show does not fire this
                // stale cancel callback again.
                this.cancelCallback = null;
                this.acceptCallback = null;
                if (callback != null) callback();
            }
        }

        /// <summary>
        /// A choice was accepted.
        /// </summary>
        /// <param name="origin">The UI box launching the action.</param>
        /// <param name="index">The selected index.</param>
        public virtual void InputAccepted(IUIBox origin, int index)
        {
            // not the expected box
            if (boxInstance != origin) return;
            // save selection
            selected = index;
            // close box
            boxInstance.Close();
        }

        /// <summary>
        /// A choice was selected.
        /// </summary>
        /// <param name="origin">The UI box launching the action.</param>
        /// <param name="index">The selected index.</param>
        public virtual void InputSelected(IUIBox origin, int index)
        {
            // not the expected box
            if (boxInstance != origin) return;
            // save selection
            selected = index;
        }
    }
}
