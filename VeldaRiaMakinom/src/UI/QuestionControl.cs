using System;
using UnityEngine;
using System.Linq;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A control for a yes/no question dialogue.
    /// </summary>
    [EditorLanguageExport("Question")]
    public class QuestionControl : BaseData, IUIBoxControl, IUIBoxInput
    {
        // exposed

        /// <summary>
        /// The title content of the box.
        /// </summary>
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout, EditorLabel("<info> = information")]
        [EditorCondition("useTitle", true)]
        [EditorEndCondition]
        [EditorAutoInit, EditorLanguageExport("Title")]
        public Content title;

        /// <summary>
        /// The UI box used to display the question dialogue.
        /// </summary>
        [EditorHelp("UI Box", "The UI box used to display the question dialogue.", "")]
        public UIBoxLayoutSelection box = new UIBoxLayoutSelection();

        /// <summary>
        /// Display a title in the title box of the used UI box.
        /// </summary>
        [EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
        [EditorSeparator]
        public bool useTitle = false;

        /// <summary>
        /// The content displayed in the question dialogue.
        /// </summary>
        [EditorHelp("Message Content", "The content displayed in the question dialogue.", "")]
        [EditorFoldout("Message Content", "The content displayed in the question dialogue.", "")]
        [EditorEndFoldout, EditorLabel("<info> = information")]
        [EditorLanguageExport("Message")]
        public Content message = new Content();

        /// <summary>
        /// Settings for the button choices.
        /// </summary>
        [EditorSeparator]
        public YesNoChoiceButtons choiceSettings = new YesNoChoiceButtons();

        // protected

        /// <summary>
        /// The actual instance of the UI box.
        /// </summary>
        protected IUIBox boxInstance;

        /// <summary>
        /// The translated info string.
        /// </summary>
        protected string infoText;

        /// <summary>
        /// The input identifier number.
        /// </summary>
        protected int inputID = 0;

        /// <summary>
        /// The current choice.
        /// </summary>
        protected int current = -1;

        /// <summary>
        /// The parent collecting the answeres.
        /// </summary>
        protected QuestionClosed parent;

        // getter & setter

        /// <summary>
        /// Is the ui currently open.
        /// </summary>
        public virtual bool IsOpen
        {
            // True only while the box created by the last Show is still active.
            get { return UIBoxSetting.IsActive(boxInstance); }
        }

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
        public QuestionControl() : base()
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

        // functions

        /// <summary>
        /// Close the current UI box if it is open.
        /// </summary>
        public virtual void Close()
        {
            if (UIBoxSetting.IsActive(boxInstance))
            {
                // Resetting to -1 makes BoxClosed report false, the same result as a cancel.
                current = -1;
                boxInstance.Close();
            }
        }

        /// <summary>
        /// Close the current UI box if it is open without calling answer.
        /// </summary>
        public virtual void CloseNoAnswer()
        {
            
            if (UIBoxSetting.IsActive(boxInstance))
            {
                // Focus is unlocked here because BoxClosed will not run once the control is
                // detached.
                Maki.UI.FocusBlocked = false;
                // Detaching the control before closing means BoxClosed is not delivered to this
                // control, so the parent delegate is not called.
                boxInstance.Control = null;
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
        /// The dialogue box has opened.
        /// </summary>
        /// <param name="origin">The box that is now open.</param>
        public virtual void BoxOpened(IUIBox origin)
        {
            // nothing to do
        }

        /// <summary>
        /// The dialogue box has closed.
        /// </summary>
        /// <param name="origin">The box that is now closed.</param>
        public virtual void BoxClosed(IUIBox origin)
        {
            // remove info
            Maki.UI.FocusBlocked = false;
            // The box reference is dropped before the callback runs, so a callback that calls Show
            // again gets its new box kept.
            boxInstance = null;
            // call delegate
            QuestionClosed callback = parent;
            // The parent is cleared before it is invoked, so the answer is delivered at most once
            // per Show.
            parent = null;
            if (callback != null)
            {
                // Only choice index 0 counts as yes; every other index, and -1 from a cancel or
                // Close, is reported as no.
                callback(current == 0);
            }
        }

        /// <summary>
        /// The dialogue box gained focus.
        /// </summary>
        /// <param name="origin">The box that is now open.</param>
        public virtual void FocusGained(IUIBox origin)
        {
            // nothing to do
        }

        /// <summary>
        /// The dialogue box lost focus.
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
            // Refreshes from other boxes are ignored, so the content is only rebuilt on this
            // control's own box.
            if (boxInstance != origin) return;
            // Content is rebuilt from the templates each time, so the info text is applied again
            // to fresh content rather than to content already replaced.
            var message = this.message.GetContent();
            message.Replace("<info>", infoText);
            UIContent title = null;
            if (useTitle)
            {
                title = this.title.GetContent();
                title.Replace("<info>", infoText);
            }
            boxInstance.SetContent(title, message);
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
        /// <param name="origin">The UI box trigerring.</param>
        public virtual void Accepted(IUIBox origin)
        {
            if (boxInstance != origin) return;
            // The ok button maps to index 0, the same value a yes choice gives, so it answers yes.
            current = 0;
            boxInstance.Close();
        }

        /// <summary>
        /// Is the cancel button visible?
        /// </summary>
        /// <param name="origin">The UI box requesting.</param>
        /// <returns>True if visible.</returns>
        public virtual bool IsCancelButtonVisible(IUIBox origin)
        {
            return true;
        }

        /// <summary>
        /// Is the cancel button active?
        /// </summary>
        /// <param name="origin">The UI box requesting.</param>
        /// <returns>True if active.</returns>
        public virtual bool IsCancelButtonActive(IUIBox origin)
        {
            return true;
        }

        /// <summary>
        /// The cancel button was pressed.
        /// </summary>
        /// <param name="origin">The UI box trigerring.</param>
        public virtual void Canceled(IUIBox origin)
        {
            if (boxInstance != origin) return;
            origin.BoxSettings.Audio.PlayCancel();
            // A cancel is reported as no, since -1 is not 0.
            current = -1;
            boxInstance.Close();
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
            current = index;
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
            // not used
        }

        // launch

        /// <summary>
        /// Show the UI box to ask the player a yes/no question.
        /// </summary>
        /// <param name="infoText">The information content.</param>
        /// <param name="inputID">The unique input identifier.</param>
        /// <param name="parent">The delegate used to collect answer.</param>
        public virtual void Show(string infoText, int inputID, QuestionClosed parent)
        {
            // load info
            this.infoText = infoText;
            // infoText is stored so that RequestRefresh can apply the same replacement later.
            this.inputID = inputID;
            this.parent = parent;
            // start
            boxInstance = box.Create();
            // When no box can be created, the parent is answered with false at once, so callers
            // always get a result.
            if(boxInstance != null)
            {
                // setup ui controller
                boxInstance.Control = this;
                // set title and message
                var message = this.message.GetContent();
                // Every "<info>" marker in the message is replaced with the info text given to
                // Show.
                message.Replace("<info>", this.infoText);
                UIContent title = null;
                if (useTitle)
                {
                    title = this.title.GetContent();
                    // The title gets the same replacement, but only when the title is shown.
                    title.Replace("<info>", this.infoText);
                }
                boxInstance.SetContent(title, message);
                // set choice
                choiceSettings.AddButtons(boxInstance);
                // always in pause
                boxInstance.InPause = true;
                // start box
                boxInstance.Open();
                // lock focus
                Maki.UI.FocusBlocked = true;
            }
            else if (this.parent != null)
            {
                // The parent field is not cleared on this path, unlike in BoxClosed.
                this.parent(false);
            }
        }
    }
}
