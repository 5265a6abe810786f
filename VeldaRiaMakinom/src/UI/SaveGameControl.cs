using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The behaviour of a save game UI box displaying the list of save games and offering (after selecting one) to save the game in that slot.
	/// </summary>
	public class SaveGameControl : BaseData, IUIBoxControl, IUIBoxInput
	{
		[EditorEndFoldout]
		[EditorCondition("ownUIBackgrounds", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorArray("Add UI Background", "Adds a UI background.", "", "Remove", "Removes this UI background.", "",
					isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "UI Background", "Select the background and UI layer it'll be displayed on.", "" })]
		public UIBackgroundSettings[] background;
		/// <summary>
		/// Instances for either the own backgrounds or the default save menu backgrounds, chosen
		/// when first shown.
		/// </summary>
		private UIBackgroundSettings.Instances uiBackgrounds;

		/// <summary>
		/// The UI box used to display the save game question.
		/// </summary>
		[EditorHelp("UI Box",		"The UI box used to display the save game question.",				"")]
		[EditorAutoInit]
		public UIBoxLayoutSelection questionBox;

		/// <summary>
		/// The UI box used to display the saving info.
		/// </summary>
		[EditorHelp("UI Box",		"The UI box used to display the saving info.",				"")]
		[EditorCondition("useSavingInfo", true)]
		[EditorAutoInit]
		public UIBoxLayoutSelection savingBox;

		/// <summary>
		/// The UI box used to display the game saved info.
		/// </summary>
		[EditorHelp("UI Box",		"The UI box used to display the game saved info.",			"")]
		[EditorCondition("useInfo", true)]
		[EditorAutoInit]
		public UIBoxLayoutSelection infoBox;


		/// <summary>
		/// The UI box used to display the save game dialogue.
		/// </summary>
		[EditorHelp("UI Box",		"The UI box used to display the save game dialogue.",				"")]
		public UIBoxLayoutSelection box = new UIBoxLayoutSelection();

		/// <summary>
		/// The latest save game that was saved to will automatically be selected when opening the save game menu.
		/// </summary>
		[EditorHelp("Select Latest", "The latest save game that was saved to will automatically be selected when opening the save game menu.")]
		public bool selectLatest = false;

		/// <summary>
		/// Use the input key defined in the 'Delete File Settings' to delete the selected save file (choice).
		/// </summary>
		[EditorHelp("Use Delete Key",	"Use the input key defined in the 'Delete File Settings' to delete the selected save file (choice).",	"")]
		public bool useDeleteKey = false;

		/// <summary>
		/// The UI box displaying save games will be closed during deletion (e.g. when displaying delete question dialogue).
		/// The UI box opens again after deletion has finished.
		/// </summary>
		[EditorHelp("Close File List",	"The UI box displaying save games will be closed during deletion (e.g. when displaying delete question dialogue).\nThe UI box opens again after deletion has finished.")]
		[EditorIndent]
		[EditorCondition("useDeleteKey", true)]
		[EditorEndCondition]
		public bool deleteCloseFiles = false;

		/// <summary>
		/// Stop the game after saving.
		/// </summary>
		[EditorHelp("Exit After Save",	"Stop the game after saving.",	"")]
		public bool exitAfterSave = false;

		/// <summary>
		/// Show the 'Exit Game Question' defined in 'UI > UI Settings' before exiting the game.
		/// If disabled, the game will exit without asking the player.
		/// </summary>
		[EditorCondition("exitAfterSave", true)]
		[EditorHelp("Show Exit Question",	"Show the 'Exit Game Question' defined in 'UI > UI Settings' before exiting the game.\nIf disabled, the game will exit without asking the player.",	"")]
		[EditorEndCondition]
		public bool showExitQuestion = false;


		/// <summary>
		/// Only one box is displayed at a time, i.e. question/info box will be displayed after the save box was closed.
		/// If disabled, the question/info box will be displayed while still showing the save box (and block it).
		/// </summary>
		[EditorCondition("useQuestion", true)]
		[EditorCondition("useInfo",		true)]
		[EditorHelp("One Box",		"Only one box is displayed at a time, i.e. question/info box will be displayed after the save box was closed.\nIf disabled, the question/info box will be displayed while still showing the save box (and block it).", "")]
		[EditorDefaultValue(false)]
		[EditorEndCondition]
		public bool oneBox = false;


		[EditorSeparator]
		public AddCancelButton cancelButton = new AddCancelButton();

		/// <summary>
		/// Show a title in the title box of the used UI box.
		/// </summary>
		[EditorHelp("Show Title",	"Display a title in the title box of the used UI box.",	"")]
		[EditorSeparator]
		public bool useTitle = false;

		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorHelp("Title Content",	"The title content of the box.",				"")]
		[EditorFoldout("Title Content", "The title content of the box.",				"")]
		[EditorEndFoldout]
		[EditorCondition("useTitle", true)]
		[EditorLanguageExport("SaveGame.Title")]
		[EditorEndCondition]
		[EditorAutoInit]
		public Content title;

		/// <summary>
		/// The content displayed in the save dialogue.
		/// </summary>
		[EditorHelp("Message Content",	"The content displayed in the save dialogue.",	"")]
		[EditorFoldout("Message Content", "The content displayed in the save dialogue.","")]
		[EditorEndFoldout]
		[EditorLanguageExport("SaveGame.Message")]
		public Content message = new Content();

		/// <summary>
		/// Optionally use a custom skin for saved save game buttons.
		/// </summary>
		[EditorFoldout("File Button Custom Skin",	"Optionally use a custom skin for saved save game buttons.",	"")]
		[EditorEndFoldout]
		public UICustomInputSettings fileCustomInput = new UICustomInputSettings();

		/// <summary>
		/// Optionally use a custom skin for empty save game buttons.
		/// </summary>
		[EditorFoldout("Empty Button Custom Skin",	"Optionally use a custom skin for empty save game buttons.",	"")]
		[EditorEndFoldout]
		public UICustomInputSettings emptyCustomInput = new UICustomInputSettings();


		/// <summary>
		/// Show a question dialogue before saving a selected save game file.
		/// </summary>
		[EditorHelp("Show Question",			"Display a question dialogue before saving a selected save game file.",	"")]
		[EditorFoldout("Save Question Dialogue",		"A question dialogue can be displayed before saving the game.",			"")]
		public bool useQuestion = false;

		/// <summary>
		/// Define the default value of the 'Save Confirmation' option.
		/// The 'Save Confirmation' option defines if the save question dialogue is displayed or not and can be toggled on/off by the player.
		/// </summary>
		[EditorCondition("useQuestion", true)]
		[EditorHelp("Save Confirmation Option", "Define the default value of the 'Save Confirmation' option.\nThe 'Save Confirmation' option defines if the save question dialogue is displayed or not and can be toggled on/off by the player.")]
		public bool saveConfirmationDefault = true;

		/// <summary>
		/// Only display the save question dialogue when overriding an existing save game.
		/// If disabled, the save question dialogue is displayed when saving in empty and existing save game slots.
		/// </summary>
		[EditorHelp("Only For Override",		"Only display the save question dialogue when overriding an existing save game.\nIf disabled, the save question dialogue is displayed when saving in empty and existing save game slots.")]
		public bool questionOnlyForOverride = false;

		/// <summary>
		/// Show a title in the title box of the used UI box.
		/// </summary>
		[EditorHelp("Show Title",				"Display a title in the title box of the used UI box.",	"")]
		[EditorSeparator]
		public bool useQTitle = false;

		/// <summary>
		/// The title content of the question box.
		/// </summary>
		[EditorHelp("Title Content",				"The title content of the question box.",		"")]
		[EditorFoldout("Title Content",		"The title content of the question box.",		"")]
		[EditorEndFoldout]
		[EditorCondition("useQTitle", true)]
		[EditorLabel("<filename> = file name")]
		[EditorLanguageExport("SaveQuestion.Title")]
		[EditorEndCondition]
		[EditorAutoInit]
		public Content qTitle;

		/// <summary>
		/// The content displayed in the save question dialogue.
		/// </summary>
		[EditorHelp("Message Content",			"The content displayed in the save question dialogue.",	"")]
		[EditorFoldout("Message Content",		"The content displayed in the save question dialogue.",	"")]
		[EditorEndFoldout]
		[EditorLabel("<filename> = file name")]
		[EditorLanguageExport("SaveQuestion.Message")]
		[EditorAutoInit]
		public Content qMessage;

		[EditorEndFoldout]
		[EditorSeparator]
		[EditorEndCondition]
		public YesNoChoiceButtons choiceSettings = new YesNoChoiceButtons();


		/// <summary>
		/// Show an information dialogue while saving.
		/// </summary>
		[EditorHelp("Show Saving Info",			"Display an information dialogue while saving.",				"")]
		[EditorFoldout("Saving Info Dialogue",		"An information dialogue can be displayed while saving the game.",									"")]
		public bool useSavingInfo = false;

		/// <summary>
		/// Show a title in the title box of the used UI box.
		/// </summary>
		[EditorHelp("Show Title",				"Display a title in the title box of the used UI box.",	"")]
		[EditorSeparator]
		public bool useSavingTitle = false;

		/// <summary>
		/// The title content of the info box.
		/// </summary>
		[EditorHelp("Title Content",				"The title content of the info box.",			"")]
		[EditorFoldout("Title Content",		"The title content of the info box.",			"")]
		[EditorEndFoldout]
		[EditorCondition("useSavingTitle", true)]
		[EditorLabel("<filename> = file name")]
		[EditorLanguageExport("SavingInfo.Title")]
		[EditorEndCondition]
		[EditorAutoInit]
		public Content savingTitle;

		/// <summary>
		/// The content displayed in the saving dialogue.
		/// </summary>
		[EditorHelp("Message Content",		"The content displayed in the saving dialogue.",		"")]
		[EditorFoldout("Message Content",		"The content displayed in the saving dialogue.",		"")]
		[EditorEndFoldout(2)]
		[EditorLabel("<filename> = file name")]
		[EditorLanguageExport("SavingInfo.Message")]
		[EditorEndCondition]
		[EditorAutoInit]
		public Content savingMessage;


		/// <summary>
		/// Show an information dialogue after the save game has been saved.
		/// </summary>
		[EditorHelp("Show Saved Info",			"Display an information dialogue after the save game has been saved.",				"")]
		[EditorFoldout("Saved Info Dialogue",		"An information dialogue can be displayed after saving the game.",		"")]
		public bool useInfo = false;

		/// <summary>
		/// Automatically close the saved info after a defined time.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Auto Close",				"Automatically close the saved info after a defined time.",				"")]
		public bool iAutoClose = false;

		/// <summary>
		/// The time in seconds until the dialogue closes automatially.
		/// </summary>
		[EditorCondition("iAutoClose", true)]
		[EditorIndent]
		[EditorHelp("Close After (s)",			"The time in seconds until the dialogue closes automatially.",				"")]
		public float iCloseAfter = 3;

		/// <summary>
		/// The accept button is blocked - the dialogue will only close after it's time ran up.
		/// </summary>
		[EditorIndent]
		[EditorEndCondition]
		[EditorHelp("Block Accept Button",		"The accept button is blocked - the dialogue will only close after it's time ran up.",	"")]
		public bool iBlockAccept = false;

		/// <summary>
		/// Show a title in the title box of the used UI box.
		/// </summary>
		[EditorHelp("Show Title",				"Display a title in the title box of the used UI box.",	"")]
		[EditorSeparator]
		public bool useITitle = false;

		/// <summary>
		/// The title content of the info box.
		/// </summary>
		[EditorHelp("Title Content",				"The title content of the info box.",			"")]
		[EditorFoldout("Title Content",		"The title content of the info box.",			"")]
		[EditorEndFoldout]
		[EditorCondition("useITitle", true)]
		[EditorLabel("<filename> = file name")]
		[EditorLanguageExport("SaveInfo.Title")]
		[EditorEndCondition]
		[EditorAutoInit]
		public Content iTitle;

		/// <summary>
		/// The content displayed in the game saved dialogue.
		/// </summary>
		[EditorHelp("Message Content",		"The content displayed in the game saved dialogue.",	"")]
		[EditorFoldout("Message Content",		"The content displayed in the game saved dialogue.",	"")]
		[EditorEndFoldout(2)]
		[EditorLabel("<filename> = file name")]
		[EditorLanguageExport("SaveInfo.Message")]
		[EditorAutoInit]
		[EditorEndCondition]
		public Content iMessage;


		/// <summary>
		/// Override the default save menu UI background settings.
		/// </summary>
		[EditorHelp("Own UI Backgrounds",		"Override the default save menu UI background settings.",				"")]
		[EditorFoldout("UI Background",		"Optionally override the default save menu UI backgrounds.",	"")]
		public bool ownUIBackgrounds = false;

		private int inputID = 0;
		private bool closeGeneralBackgrounds = false;
		private IUIBox boxInstance;
		private IUIBox questionBoxInstance;
		private IUIBox savingBoxInstance;
		private IUIBox infoBoxInstance;
		private List<UIButtonInputContent> fileChoice;
		private List<int> fileAction;

		/// <summary>
		/// Routes BoxClosed. When true, a close means backing out or finishing. When false, a close
		/// moves on to the next step: file list, then question, then saving notice, then saved
		/// info.
		/// </summary>
		private bool backFlag = false;
		private bool savedFlag = false;

		/// <summary>
		/// int.MinValue means no slot chosen yet, so ShowFiles matches no entry and falls back to
		/// selectLatest. Show does not reset it, so reopening the menu reselects the last slot
		/// used.
		/// </summary>
		private int file = int.MinValue;
		private Notify backCallback;
		private Notify savedCallback;


		/// <summary>
		/// Older data holding a single "uiBox" entry is upgraded. The separate boxes are created
		/// only for options that are enabled.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<DataObject>("uiBox"))
			{
				box.Upgrade(data, "uiBox");
				if (useQuestion)
				{
					questionBox = new UIBoxLayoutSelection();
					questionBox.Upgrade(data, "questionUIBox");
				}
				if (useSavingInfo)
				{
					savingBox = new UIBoxLayoutSelection();
					savingBox.Upgrade(data, "savingUIBox");
				}
				if (useInfo)
				{
					infoBox = new UIBoxLayoutSelection();
					infoBox.Upgrade(data, "infoUIBox");
				}
			}
		}


		public int InputID
		{
			get
			{
				return inputID;
			}
		}

		/// <summary>
		/// Only the file list handles the delete key. Returning true reports the input as used.
		/// </summary>
		public bool Tick(IUIBox origin)
		{
			if (boxInstance == origin && useDeleteKey && Maki.SaveGameSettings.deleteFile.CheckKey(inputID))
			{
				if (deleteCloseFiles)
				{
					// Control is cleared before closing, so this box no longer reports to this
					// control. If its close reached BoxClosed with backFlag false, it would go on
					// to ShowQuestion as if a slot had been chosen.
					boxInstance.Control = null;
					boxInstance.Close();
					boxInstance = null;
				}
				// ShowFiles is always passed as the first callback. The second callback is set
				// only when the list was closed, so the list is reopened after deletion.
				Maki.SaveGameSettings.deleteFile.DeleteFile(origin, file, inputID, ShowFiles, deleteCloseFiles ? (Notify)ShowFiles : null);
				return true;
			}
			else
				return false;
		}

		public bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		public bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		public void BoxOpened(IUIBox origin)
		{
			if (savingBoxInstance == origin)
			{
				// The save starts only once the saving notice has opened, so the notice is on
				// screen before saving begins.
				Maki.SaveGame.Save(file);
			}
		}

		/// <summary>
		/// Moves through the menu steps as each box closes, with backFlag choosing between going
		/// forward and finishing.
		/// </summary>
		public void BoxClosed(IUIBox origin)
		{
			if (backFlag)
			{
				backFlag = false;
				// backcallback
				if (boxInstance == origin)
				{
					boxInstance = null;
					if (savedFlag && exitAfterSave)
					{
						ExitAfterSave();
					}
					else
					{
						Maki.SaveGameSettings.SaveMenuPause(false);
						// Only one callback fires, and savedCallback wins once anything has been
						// saved.
						if (savedFlag && savedCallback != null)
						{
							savedCallback();
						}
						else
						if (backCallback != null)
						{
							backCallback();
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
						// Balances the SetSaveBlock(1) from Show.
						Maki.Control.SetSaveBlock(-1);
					}
				}
				else
				if (questionBoxInstance == origin)
				{
					questionBoxInstance = null;
					Maki.UI.FocusBlocked = false;
					// In one-box mode the list was closed before the question, so it is rebuilt.
					// Otherwise it is still open behind the question and only needs focus back.
					if (oneBox)
						ShowFiles();
					else
						boxInstance.RequestFocus();
				}
			}
			else
			{
				if (boxInstance == origin)
				{
					// With backFlag false, the list only closes this way after a slot was accepted
					// in one-box mode, so the question follows.
					boxInstance = null;
					ShowQuestion();
				}
				else
				if (questionBoxInstance == origin)
				{
					questionBoxInstance = null;
					Maki.UI.FocusBlocked = false;
					ShowSaving(file);
				}
				else
				if (savingBoxInstance == origin)
				{
					savingBoxInstance = null;
					Maki.UI.FocusBlocked = false;
					SavedGame(file);
				}
				else
				if (infoBoxInstance == origin)
				{
					infoBoxInstance = null;
					Maki.UI.FocusBlocked = false;
					// A list that is still open means one-box mode is off. It is closed with
					// backFlag set, so the back branch above finishes with exit or callbacks.
					if (boxInstance != null)
					{
						backFlag = true;
						boxInstance.Close();
						if (uiBackgrounds != null)
						{
							uiBackgrounds.Close(true);
						}
						if (closeGeneralBackgrounds)
						{
							Maki.UI.SaveMenuBackgrounds.Close(true);
							closeGeneralBackgrounds = false;
						}
					}
					else
					if (exitAfterSave)
					{
						ExitAfterSave();
					}
					else
					{
						Maki.SaveGameSettings.SaveMenuPause(false);
						if (savedFlag && savedCallback != null)
						{
							savedCallback();
						}
						else
						if (backCallback != null)
						{
							backCallback();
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
						Maki.Control.SetSaveBlock(-1);
					}
				}
			}
		}

		public void FocusGained(IUIBox origin)
		{
		}

		public void FocusLost(IUIBox origin)
		{
		}

		public void OutOfBoxClicked(IUIBox origin)
		{
		}

		public virtual void RequestRefresh(IUIBox origin)
		{
		}

		public bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		public bool IsOkButtonActive(IUIBox origin)
		{
			// OK only applies to the question and info boxes. The file list works through its
			// inputs.
			return questionBoxInstance == origin || infoBoxInstance == origin;
		}

		public void Accepted(IUIBox origin)
		{
			if (questionBoxInstance == origin)
			{
				questionBoxInstance.Close();
			}
			else
			if (infoBoxInstance == origin)
			{
				infoBoxInstance.Close();
			}
		}

		public bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		public bool IsCancelButtonActive(IUIBox origin)
		{
			// The saving notice and the saved info cannot be cancelled.
			return boxInstance == origin || questionBoxInstance == origin;
		}

		public void Canceled(IUIBox origin)
		{
			if (boxInstance == origin)
			{
				origin.BoxSettings.Audio.PlayCancel();
				backFlag = true;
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
			else
			if (questionBoxInstance == origin)
			{
				origin.BoxSettings.Audio.PlayCancel();
				backFlag = true;
				questionBoxInstance.Close();
			}
		}

		/// <summary>
		/// Pauses and raises the save block by 1. Every finishing path (BoxClosed, SavedGame,
		/// ExitQuestionClosed) lowers it by 1, so exactly one of them must run per Show.
		/// </summary>
		public void Show(Notify backCallback, Notify savedCallback, int inputID)
		{
			this.backCallback	= backCallback;
			this.savedCallback	= savedCallback;
			backFlag			= false;
			savedFlag			= false;
			this.inputID		= inputID;
			Maki.SaveGameSettings.SaveMenuPause(true);
			Maki.Control.SetSaveBlock(1);
			Show();
		}

		/// <summary>
		/// Reuses the callbacks and inputID from the last Show call and does not pause or raise the
		/// save block itself.
		/// </summary>
		public void Show()
		{
			if (uiBackgrounds == null)
			{
				// Created only once and then cached, so changing ownUIBackgrounds after the first
				// Show has no effect.
				uiBackgrounds = new UIBackgroundSettings.Instances(ownUIBackgrounds ? background : Maki.SaveGameSettings.defaultBackground);
			}
			// The flag is set only when this control opened the general save menu backgrounds, so
			// it closes only what it opened.
			if (!Maki.UI.SaveMenuBackgrounds.IsOpen)
			{
				closeGeneralBackgrounds = true;
				Maki.UI.SaveMenuBackgrounds.Open();
			}
			if (uiBackgrounds != null)
			{
				uiBackgrounds.Open();
			}
			ShowFiles();
		}

		private void ShowFiles()
		{
			// An active box is reused, for example after deleting without closing the list. The
			// entries are rebuilt on every call, so deleted files disappear.
			if (!UIBoxSetting.IsActive(boxInstance))
			{
				boxInstance = box.Create();
			}
			// The back flow may have left backFlag set. It must be false, or the next list close
			// would be treated as leaving the menu.
			backFlag = false;
			if (boxInstance != null)
			{
				boxInstance.Control = this;
				boxInstance.InPause = true;
				boxInstance.SetContent(useTitle ? title.GetContent() : null, message.GetContent());
				fileChoice = new List<UIButtonInputContent>();
				fileAction = new List<int>();
				Maki.SaveGame.GetFileList(false, true, false, false, fileChoice, fileAction, cancelButton, fileCustomInput, emptyCustomInput);
				boxInstance.SetInputs<UIButtonInputContent>(fileChoice);
				bool foundFile = false;
				// Keeps the current slot highlighted when the list is rebuilt, such as after
				// deleting or after declining the question in one-box mode.
				for (int i = 0; i < fileAction.Count; i++)
				{
					if (fileAction[i] == file)
					{
						boxInstance.SelectedIndex = i;
						foundFile = true;
						break;
					}
				}
				if (!foundFile && selectLatest)
				{
					for (int i = 0; i < fileAction.Count; i++)
					{
						if (fileAction[i] == Maki.SaveGame.LatestSaveIndex)
						{
							boxInstance.SelectedIndex = i;
							break;
						}
					}
				}
				boxInstance.Open();
			}
			else
			if (backCallback != null)
			{
				backCallback();
			}
		}

		private void ShowQuestion()
		{
			backFlag = false;
			// The question appears only if it is enabled, the player's Save Confirmation option is
			// on, and, with questionOnlyForOverride, the slot already holds a save.
			if (useQuestion && Maki.Game.SaveConfirmation && (!questionOnlyForOverride || Maki.SaveGame.FileExists(file)))
			{
				questionBoxInstance = questionBox.Create();
			}
			if (questionBoxInstance != null)
			{
				questionBoxInstance.Control = this;
				questionBoxInstance.InPause = true;
				UIContent compContent = qMessage.GetContent();
				Maki.SaveGame.GetFileNumber(file, compContent);
				UIContent titleContent = null;
				if (useQTitle)
				{
					titleContent = qTitle.GetContent();
					Maki.SaveGame.GetFileNumber(file, titleContent);
				}
				questionBoxInstance.SetContent(titleContent, compContent);
				choiceSettings.AddButtons(questionBoxInstance);
				questionBoxInstance.Open();
				// Keeps focus away from the file list that may still be open behind the dialogue.
				// Every dialogue close clears it again.
				Maki.UI.FocusBlocked = true;
			}
			else
			{
				// Without a question, saving starts at once with the current slot.
				ShowSaving(file);
			}
		}

		/// <summary>
		/// Sets the slot itself, so it can be called with any index.
		/// </summary>
		public void ShowSaving(int index)
		{
			file = index;

			if (useSavingInfo)
			{
				savingBoxInstance = savingBox.Create();
			}
			if (savingBoxInstance != null)
			{
				savingBoxInstance.Control = this;
				savingBoxInstance.InPause = true;
				// No input can close the saving notice. Only SavedGame closes it.
				savingBoxInstance.IsControlable = false;
				UIContent compContent = savingMessage.GetContent();
				Maki.SaveGame.GetFileNumber(file, compContent);
				UIContent titleContent = null;
				if (useSavingTitle)
				{
					titleContent = savingTitle.GetContent();
					Maki.SaveGame.GetFileNumber(file, titleContent);
				}
				savingBoxInstance.SetContent(titleContent, compContent);
				savingBoxInstance.Open();
				Maki.UI.FocusBlocked = true;
			}
			else
			{
				// Without a saving notice, the game is saved directly.
				Maki.SaveGame.Save(file);
			}
		}

		/// <summary>
		/// Called twice per save when a saving notice is shown. The first call only closes the
		/// saving box, and BoxClosed then calls it again with savingBoxInstance cleared, which
		/// moves on to the saved info or the final close.
		/// </summary>
		public void SavedGame(int index)
		{
			// Marks that a save happened, so later closes choose savedCallback or exit instead of
			// backCallback.
			savedFlag = true;
			file = index;

			if (savingBoxInstance != null)
			{
				savingBoxInstance.Close();
			}
			else
			{
				backFlag = false;

				if (useInfo)
				{
					infoBoxInstance = infoBox.Create();
				}
				if (infoBoxInstance != null)
				{
					infoBoxInstance.Control = this;
					infoBoxInstance.InPause = true;
					UIContent compContent = iMessage.GetContent();
					Maki.SaveGame.GetFileNumber(file, compContent);
					UIContent titleContent = null;
					if (useITitle)
					{
						titleContent = iTitle.GetContent();
						Maki.SaveGame.GetFileNumber(file, titleContent);
					}
					infoBoxInstance.SetContent(titleContent, compContent);
					// IsControlable is only changed with auto close, so iBlockAccept has no effect
					// without it.
					if (iAutoClose)
					{
						infoBoxInstance.CloseAfter(iCloseAfter);
						infoBoxInstance.IsControlable = !iBlockAccept;
					}
					infoBoxInstance.Open();
					Maki.UI.FocusBlocked = true;
				}
				else
				{
					// No saved info box, so the menu ends here the same way as when the info box
					// closes.
					if (boxInstance != null)
					{
						backFlag = true;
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
					else
					if (exitAfterSave)
					{
						ExitAfterSave();
					}
					else
					{
						// On this path only savedCallback is called, with no fallback to
						// backCallback.
						Maki.SaveGameSettings.SaveMenuPause(false);
						if (savedCallback != null)
						{
							savedCallback();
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
						Maki.Control.SetSaveBlock(-1);
					}
				}
			}
		}

		public void ExitAfterSave()
		{
			// Public, so it checks the option again before exiting.
			if (exitAfterSave)
			{
				if (showExitQuestion)
				{
					// The result of the exit question arrives in ExitQuestionClosed.
					Maki.UISettings.exitGameQuestion.Show("", inputID, ExitQuestionClosed);
				}
				else
				{
					ExitQuestionClosed(true);
				}
			}
		}

		/// <summary>
		/// Cleanup runs before stopping the game or calling back. If the player declines exiting,
		/// savedCallback is still preferred.
		/// </summary>
		public void ExitQuestionClosed(bool accepted)
		{
			Maki.SaveGameSettings.SaveMenuPause(false);
			if (uiBackgrounds != null)
			{
				uiBackgrounds.Close(true);
			}
			if (closeGeneralBackgrounds)
			{
				Maki.UI.SaveMenuBackgrounds.Close(true);
				closeGeneralBackgrounds = false;
			}
			Maki.Control.SetSaveBlock(-1);
			if (accepted)
			{
				Maki.Game.StopGame(true);
			}
			else
			if (savedCallback != null)
			{
				savedCallback();
			}
			else
			if (backCallback != null)
			{
				backCallback();
			}
		}

		public void InputAccepted(IUIBox origin, int index)
		{
			if (boxInstance == origin)
			{
				if (index >= 0 && index < fileAction.Count)
				{
					file = fileAction[index];
					// An entry with action -1 closes the menu as going back, like Canceled but
					// without the cancel sound.
					if (file == -1)
					{
						backFlag = true;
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
					else
					{
						// In one-box mode the list closes first, and BoxClosed then opens the
						// question.
						if (oneBox)
							boxInstance.Close();
						else
							ShowQuestion();
					}
				}
			}
			else
			if (questionBoxInstance == origin)
			{
				// Only index 0 continues to saving. Any other choice returns to the file list.
				if (index != 0)
					backFlag = true;
				questionBoxInstance.Close();
			}
			else
			if (infoBoxInstance == origin)
			{
				infoBoxInstance.Close();
			}
		}

		public void InputSelected(IUIBox origin, int index)
		{
			if (boxInstance == origin)
			{
				if (index >= 0 && index < fileAction.Count)
				{
					// Tracks the highlighted slot so the delete key acts on it.
					file = fileAction[index];
				}
			}
		}
	}
}
