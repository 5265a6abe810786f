using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
  /// <summary>
  /// Setup for a UI box to select an auto save slot from an aut save file list. It supports an optional cancel button and an optional selection acceptation question.
  /// </summary>
  [EditorLanguageExport("AutoSaveSlot")]
  public class AutoSaveSlotControl : BaseData, IUIBoxControl, IUIBoxInput
  {
    // *************************************************************
    // * Settings                                                  *
    // *************************************************************

    /// <summary>
    /// The UI box that should be used to display the dialogue.
    /// </summary>
    [EditorHelp("UI Box", "Select the UI box used to display the dialogue.", "")]
    public UIBoxLayoutSelection box = new UIBoxLayoutSelection();

    /// <summary>
    /// Use the delete key to delete the select auto save file.
    /// </summary>
    [EditorHelp("Use Delete Key", "Use the input key defined in the 'Delete File Settings' to delete the selected save file (choice).", "")]
    public bool useDeleteKey = false;

    /// <summary>
    /// The UI box displaying the auto save files will be closed during deletion (e.g. when displaying delete question dialogue).<br/>
    /// The UI box opens again after deletion has finished.
    /// </summary>
    [EditorHelp("Close File List", "The UI box displaying save games will be closed during deletion (e.g. when displaying delete question dialogue).\nThe UI box opens again after deletion has finished.")]
    [EditorIndent]
    [EditorCondition("useDeleteKey", true)]
    [EditorEndCondition]
    public bool deleteCloseFiles = false;

    /// <summary>
    /// Use option to define if and when the UI box can be controlled while the game is paused.
    /// </summary>
    [EditorHelp("In Pause", "Select if the UI box can be controlled when the game is paused:\n- Auto: Can be controlled if the game is paused when opening the UI box, otherwise not.\n- No: Can't be controlled.\n- Yes: Can be controlled.")]
    public InPauseMode inPause = InPauseMode.Auto;

    /// <summary>
    /// Focus on the UI box by locking the focus untill the UI box is closed.
    /// </summary>
    [EditorHelp("Lock Focus", "Focus is locked on this UI box.", "")]
    public bool lockFocus = false;

    /// <summary>
    /// Show a title.
    /// </summary>
    [EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
    [EditorSeparator]
    public bool useTitle = false;

    /// <summary>
    /// The title content.
    /// </summary>
    [EditorHelp("Title Content", "The title content of the box.", "")]
    [EditorFoldout("Title Content", "The title content of the box.", "")]
    [EditorEndFoldout]
    [EditorCondition("useTitle", true)]
    [EditorEndCondition]
    [EditorAutoInit]
    [EditorLanguageExport("Title")]
    public UI.Content title;

    /// <summary>
    /// The content of the message.
    /// </summary>
    [EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
    [EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
    [EditorEndFoldout]
    [EditorLanguageExport("Message")]
    public UI.Content message = new UI.Content();

    /// <summary>
    /// Allow canceling.
    /// </summary>
    [EditorHelp("Allow Cancel", "Allow canceling the auto save slot dialogue.\nCanceling will execute the 'Cancel' slot.", "")]
    [EditorSeparator]
    [EditorTitleLabel("Cancel Options")]
    public bool allowCancel = false;

    /// <summary>
    /// The cancel button.
    /// </summary>
    [EditorCondition("allowCancel", true)]
    [EditorEndCondition]
    [EditorLanguageExport("Cancel")]
    public AddCancelButton cancelButton = new AddCancelButton();

    /// <summary>
    /// Show an optional setting confirmation question on an already used save slot selection.
    /// </summary>
    [EditorHelp("Show Override Question", "Show a question dialogue when an already used auto save slot is selected.", "")]
    [EditorFoldout("Override Question", "Optionally display a question dialogue if an already used auto save slot should be overridden by a new game.", "")]
    public bool showOverrideQuestion = false;
    
    /// <summary>
    /// The override question content.
    /// </summary>
    [EditorEndFoldout]
    [EditorCondition("showOverrideQuestion", true)]
    [EditorEndCondition]
    [EditorAutoInit]
    public QuestionControl overrideQuestion;

    /// <summary>
    /// Override the default save menu UI background settings.
    /// </summary>
    [EditorHelp("Own UI Backgrounds", "Override the default save menu UI background settings.", "")]
    [EditorFoldout("UI Background", "Optionally override the default save menu UI backgrounds.", "")]
    public bool ownUIBackgrounds = false;

    /// <summary>
    /// The background array.
    /// </summary>
    [EditorEndFoldout]
    [EditorCondition("ownUIBackgrounds", true)]
    [EditorEndCondition]
    [EditorAutoInit]
    [EditorArray("Add UI Background", "Adds a UI background.", "", "Remove", "Removes this UI background.", "", isCopy = true, isMove = true,
        foldout = true, foldoutText = new string[] { "UI Background", "Select the background and UI layer it'll be displayed on.", "" })]
    public UIBackgroundSettings[] background;

    /// <summary>
    /// The UI background instances.
    /// </summary>
    protected UIBackgroundSettings.Instances uiBackgrounds;

    /// <summary>
    /// The instance of the UI box used to display input choices.
    /// </summary>
    protected IUIBox boxInstance;

    /// <summary>
    /// The input choices.
    /// </summary>
    protected List<UIButtonInputContent> choices;

    /// <summary>
    /// Callback after canceling the display menu.
    /// </summary>
    protected Notify cancelCallback;

    /// <summary>
    /// Callback after a selection has been made.
    /// </summary>
    protected Notify changedCallback;

    /// <summary>
    /// The input ID to validate the input questions.
    /// </summary>
    protected int inputID = 0;

    /// <summary>
    /// True if the general save menu backgrounds were opened by this control and have to be closed by it.
    /// </summary>
    protected bool closeGeneralBackgrounds = false;

    /// <summary>
    /// Sets the data and upgrades an old UI box setting.
    /// </summary>
    /// <param name="data">The data object.</param>
    public override void SetData(DataObject data)
    {
      // Older saved data stored the box under "uiBox". It is moved into the box selection after
      // the base data loads, so the newer setting wins.
      base.SetData(data);
      if (data.Contains<DataObject>("uiBox"))
      {
        box.Upgrade(data, "uiBox");
      }
    }

    // *************************************************************
    // * Getters and Setters                                       *
    // *************************************************************

    /// <summary>
    /// Gets the input ID of this input, that is used by question dialogues, UI controls and inputs to verify if the input is valid.
    /// </summary>
    /// <value>The input ID to use as part of the IUIControl interface.</value>
    public virtual int InputID
    {
      get
      {
        return inputID;
      }
    }

    // *************************************************************
    // * Public methods                                            *
    // *************************************************************

    /// <summary>
    /// The current selected choice.
    /// </summary>
    protected int current = 0;

    /// <summary>
    /// True during canceling the option selection.
    /// </summary>
    protected bool canceled = false;

    /// <summary>
    /// Closes this UI box control.
    /// </summary>
    public virtual void Close()
    {
      // While the override question is open, the list box is already closed. Closing therefore
      // cancels the question and tears down the backgrounds right away instead of waiting for
      // BoxClosed.
      if (showOverrideQuestion && overrideQuestion.IsOpen)
      {
        overrideQuestion.CloseNoAnswer();
        if (uiBackgrounds != null)
        {
          uiBackgrounds.Close(true);
        }

        if (closeGeneralBackgrounds)
        {
          Maki.UI.SaveMenuBackgrounds.Close(true);
          closeGeneralBackgrounds = false;
        }

        if (cancelCallback != null)
        {
          // The callback field is cleared before it is invoked. A callback that calls Show again
          // then neither sees the old callback nor runs it twice.
          Notify cancelHelper = cancelCallback;
          cancelCallback = null;
          cancelHelper();
        }
      }
      else if (UIBoxSetting.IsActive(boxInstance))
      {
        // The canceled flag makes BoxClosed treat the close as a cancel. The backgrounds are
        // closed without the flag here and closed fully in BoxClosed.
        canceled = true;
        boxInstance.Close();
        if (uiBackgrounds != null)
        {
          uiBackgrounds.Close(false);
        }
        if (closeGeneralBackgrounds)
        {
          Maki.UI.SaveMenuBackgrounds.Close(false);
        }
      }
    }

    /// <summary>
    /// Check all UI controls for input.<br/>
    /// Handles delete key for deleting the selected auto save file.
    /// </summary>
    /// <returns>True if input was handled, otherwise false.</returns>
    /// <param name="origin">The UI box that received the event.</param>
    public virtual bool Tick(IUIBox origin)
    {
      if (boxInstance == origin && useDeleteKey)
      {
        // Calculate auto save index.
        int offset = (allowCancel && cancelButton.First) ? current - 1 : current;
        if (offset >= 0 && Maki.SaveGameSettings.deleteFile.CheckKey(inputID))
        {
          // Close.
          if (deleteCloseFiles)
          {
            // The control is detached before closing, so this close does not reach BoxClosed and
            // is not read as a selection or a cancel.
            boxInstance.Control = null;
            boxInstance.Close();
            boxInstance = null;
          }

          // Erase the selected file.
          Maki.SaveGameSettings.deleteFile.DeleteFile(origin, SaveGameHandler.AUTOSAVE_INDEX - offset, inputID, Show, deleteCloseFiles ? new Notify(Show) : null);
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Called each frame while this UI control is not focused.
    /// </summary>
    /// <returns>True if input was handled, otherwise, false.</returns>
    /// <param name="origin">The UI box that received the event.</param>
    public virtual bool UnfocusedTick(IUIBox origin)
    {
      return false;
    }

    /// <summary>
    /// Called each frame while this UI control can't be controlled (e.g. because the game is paused and the box isn't flagged to update during pause).
    /// </summary>
    /// <returns>True if input was handled, otherwise, false.</returns>
    /// <param name="origin">The UI box that received the event.</param>
    public virtual bool NotControlableTick(IUIBox origin)
    {
      return false;
    }

    /// <summary>
    /// Called when the UI box is done with all opening animations.
    /// </summary>
    /// <param name="origin">The UI box that received the event.</param>
    public virtual void BoxOpened(IUIBox origin)
    {
    }

    /// <summary>
    /// Called when the UI box is done with all closing animations.
    /// </summary>
    /// <param name="origin">The UI box that received the event.</param>
    public virtual void BoxClosed(IUIBox origin)
    {
      // Every close of the list ends here. The canceled flag decides between the cancel path and
      // the selection path.
      if (canceled)
      {
        canceled = false;
        if (lockFocus)
        {
          Maki.UI.FocusBlocked = false;
        }
        if (uiBackgrounds != null)
        {
          uiBackgrounds.Close(true);
        }

        if (closeGeneralBackgrounds)
        {
          Maki.UI.SaveMenuBackgrounds.Close(true);
          closeGeneralBackgrounds = false;
        }

        Notify cancelHelper = cancelCallback;
        cancelCallback = null;
        // Both callbacks are cleared so that a later Show does not fire this cancel again through
        // its "cancel previous" step.
        changedCallback = null;
        if (cancelHelper != null)
        {
          cancelHelper();
        }
      }
      else
      {
        int offset = (allowCancel && cancelButton.First) ? current - 1 : current;
        // The override question only appears for a slot that already holds a file. Its answer
        // arrives through OverrideAutoSaveSlot, and focus and backgrounds stay up until then.
        if (showOverrideQuestion && Maki.SaveGame.FileExists(SaveGameHandler.AUTOSAVE_INDEX - offset))
        {
          overrideQuestion.Show(Maki.SaveGameSettings.GetAutoName(offset), InputID, OverrideAutoSaveSlot);
        }
        else
        {
          if (lockFocus)
          {
            Maki.UI.FocusBlocked = false;
          }
          if (uiBackgrounds != null)
          {
            uiBackgrounds.Close(true);
          }

          if (closeGeneralBackgrounds)
          {
            Maki.UI.SaveMenuBackgrounds.Close(true);
            closeGeneralBackgrounds = false;
          }

          // The same slot offset as in Tick. The cancel button is never chosen here, because
          // choosing it sets canceled in InputAccepted.
          Maki.Game.AutoSaveSlot = offset;

          Notify changeHelper = changedCallback;
          cancelCallback = null;
          changedCallback = null;
          if (changeHelper != null)
          {
            changeHelper();
          }
        }
      }
    }

    /// <summary>
    /// Called when the user is asked for confirmation to override a selected auto save slot by a new game.
    /// </summary>
    /// <param name="accepted">If accepted or not.</param>
    public virtual void OverrideAutoSaveSlot(bool accepted)
    {
      if (accepted)
      {
        if (lockFocus)
        {
          Maki.UI.FocusBlocked = false;
        }
        if (uiBackgrounds != null)
        {
          uiBackgrounds.Close(true);
        }

        if (closeGeneralBackgrounds)
        {
          Maki.UI.SaveMenuBackgrounds.Close(true);
          closeGeneralBackgrounds = false;
        }

        Maki.Game.AutoSaveSlot = (allowCancel && cancelButton.First) ? current - 1 : current;
        cancelCallback = null;

        if (changedCallback != null)
        {
          Notify changeHelper = changedCallback;
          changedCallback = null;
          changeHelper();
        }
      }
      else
      {
        // A declined override reopens the list so another slot can be chosen. The callbacks are
        // kept for that.
        Show();
      }
    }

    /// <summary>
    /// Called after the UI box (including its UI controls) gained focus.
    /// </summary>
    /// <param name="origin">The UI box that received the event.</param>
    public virtual void FocusGained(IUIBox origin)
    {
    }

    /// <summary>
    /// Called after the UI box (including its UI controls) lost focus.
    /// </summary>
    /// <param name="origin">The UI box that received the event.</param>
    public virtual void FocusLost(IUIBox origin)
    {
    }

    /// <summary>
    /// Called when getting clicked outside of the UI box.
    /// </summary>
    /// <param name="origin">The UI box that received the event.</param>
    public virtual void OutOfBoxClicked(IUIBox origin)
    {
    }

    /// <summary>
    /// Refreshes the UI box.
    /// </summary>
    /// <param name="origin">The UI box that received the event.</param>
    public virtual void RequestRefresh(IUIBox origin)
    {
      Show();
    }


    // *************************************************************
    // * Slots for ok button                                       *
    // *************************************************************

    /// <summary>
    /// Determines if the Ok button should be visible.
    /// </summary>
    /// <returns><c>true</c> if the UI element should be visible to the player; otherwise, <c>false</c>.</returns>
    /// <param name="origin">The UI box received the event.</param>
    public virtual bool IsOkButtonVisible(IUIBox origin)
    {
      return true;
    }

    /// <summary>
    /// Determines if the Ok button should be interactable.
    /// </summary>
    /// <returns><c>true</c> if UI element should be interactable; otherwise, <c>false</c>.</returns>
    /// <param name="origin">The UI box received the event.</param>
    public virtual bool IsOkButtonActive(IUIBox origin)
    {
      return true;
    }

    /// <summary>
    /// Called when the Ok button is clicked.
    /// </summary>
    /// <param name="origin">The UI box received the event.</param>
    public virtual void Accepted(IUIBox origin)
    {
      InputAccepted(origin, origin.SelectedIndex);
    }

    // *************************************************************
    // * Slots for cancel button                                   *
    // *************************************************************

    /// <summary>
    /// Determines if the Cancel button should be visible.
    /// </summary>
    /// <returns><c>true</c> if UI element should be visible to the player; otherwise, <c>false</c>.</returns>
    /// <param name="origin">The UI box received the event.</param>
    public virtual bool IsCancelButtonVisible(IUIBox origin)
    {
      return true;
    }

    /// <summary>
    /// Determines if the Cancel button should be interactable.
    /// </summary>
    /// <returns><c>true</c> if UI element should be interactable; otherwise, <c>false</c>.</returns>
    /// <param name="origin">The UI box received the event.</param>
    public virtual bool IsCancelButtonActive(IUIBox origin)
    {
      return allowCancel;
    }

    /// <summary>
    /// Called when the Cancel button is clicked.
    /// </summary>
    /// <param name="origin">The UI box received the event.</param>
    public virtual void Canceled(IUIBox origin)
    {
      if (boxInstance == origin)
      {
        if (allowCancel)
        {
          origin.BoxSettings.Audio.PlayCancel();
          canceled = true;
          boxInstance.Close();
          if (uiBackgrounds != null)
          {
            uiBackgrounds.Close(false);
          }
          if (closeGeneralBackgrounds)
          {
            Maki.UI.SaveMenuBackgrounds.Close(false);
          }
        }
      }
    }

    /// <summary>
    /// Displays the input UI box.
    /// </summary>
    /// <param name="cancelCallback">Cancel callback.</param>
    /// <param name="changedCallback">Changed callback, executed when the choice was successfully made.</param>
    /// <param name="inputID">The new input ID.</param>
    public virtual void Show(Notify cancelCallback, Notify changedCallback, int inputID)
    {
      // Prepare a callback (cancel previous).
      if (this.cancelCallback != null)
      {
        // A still-pending earlier request is cancelled first, so each caller gets exactly one
        // answer.
        Notify help = this.cancelCallback;
        this.cancelCallback = null;
        help();
      }
      this.cancelCallback = cancelCallback;
      this.changedCallback = changedCallback;
      this.inputID = inputID;

      // Set current to zero and show.
      current = 0;

      if (uiBackgrounds == null)
      {
        // The background instances are built only once, from the settings at first show. Later
        // changes to ownUIBackgrounds or background are not picked up.
        uiBackgrounds = new UIBackgroundSettings.Instances(ownUIBackgrounds ? background : Maki.SaveGameSettings.defaultBackground);
      }

      if (!Maki.UI.SaveMenuBackgrounds.IsOpen)
      {
        // The general save menu backgrounds are closed later only if this control opened them.
        closeGeneralBackgrounds = true;
        Maki.UI.SaveMenuBackgrounds.Open();
      }

      if (uiBackgrounds != null)
      {
        uiBackgrounds.Open();
      }
      Show();
    }

    /// <summary>
    /// Displays the input UI box.
    /// </summary>
    public virtual void Show()
    {
      // Prepare.
      canceled = false;

      // An active box is reused. Otherwise a new box is created, for example after deleting with
      // deleteCloseFiles cleared it.
      if (!UIBoxSetting.IsActive(boxInstance))
      {
        boxInstance = box.Create();
      }
      if (boxInstance != null)
      {
        UIBoxSetting.UseInPauseMode(boxInstance, inPause);
        boxInstance.Control = this;

        // Choices.
        choices = new List<UIButtonInputContent>();
        // Auto save choices come first and the cancel button is added after them. AddButton
        // decides whether it goes first or last, and that placement drives the offset math.
        Maki.SaveGame.GetAutoSaveSlotChoice(choices);
        if (allowCancel)
        {
          cancelButton.AddButton(choices);
        }
        boxInstance.SetContent(useTitle ? title.GetContent() : null, message.GetContent());
        boxInstance.SetInputs(choices);
        // Reopening keeps the last selected choice. Only Show with callbacks resets it to 0.
        boxInstance.SelectedIndex = current;

        // Show.
        boxInstance.Open();
        if (lockFocus)
        {
          Maki.UI.FocusBlocked = true;
        }
      }
      else if (cancelCallback != null)
      {
        // If no box could be created, the request is answered with the cancel callback so the
        // caller is not left waiting.
        Notify cancelHelper = cancelCallback;
        cancelCallback = null;
        changedCallback = null;
        cancelHelper();
      }
    }

    /// <summary>
    /// Called after the input was confirmed.
    /// </summary>
    /// <param name="origin">The UI box that received the event.</param>
    /// <param name="index">The index of the selected choice / UI input, or -1 if origin is not a list.</param>
    public virtual void InputAccepted(IUIBox origin, int index)
    {
      if (boxInstance == origin)
      {
        // Out-of-range indexes, including -1 for non-list origins, are ignored and the box stays
        // open.
        if (index >= 0 && index < choices.Count)
        {
          current = index;

          // Close.
          if (allowCancel && ((cancelButton.First && current == 0) || (cancelButton.Last && current == choices.Count - 1)))
          {
            canceled = true;
            if (uiBackgrounds != null)
            {
              uiBackgrounds.Close(false);
            }
            if (closeGeneralBackgrounds)
            {
              Maki.UI.SaveMenuBackgrounds.Close(false);
            }
          }
          // The box is closed in both cases. BoxClosed then acts on the canceled flag set above.
          boxInstance.Close();
        }
      }
    }

    /// <summary>
    /// Called when an input was selected.
    /// </summary>
    /// <param name="origin">The UI box that received the event.</param>
    /// <param name="index">The index of the selected choice / UI input.</param>
    public virtual void InputSelected(IUIBox origin, int index)
    {
      if (boxInstance == origin)
      {
        if (index >= 0 && index < choices.Count)
        {
          current = index;
        }
      }
    }
  }
}
