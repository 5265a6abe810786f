/*
 * Drives a load-game menu: a list of save files, then an optional confirmation question, an
 * optional loading box and an optional loaded info box, each opened as a UI box whose callbacks
 * come back here. Show pauses the save menu, raises the save block and opens the backgrounds and
 * the file list; picking a file leads through ShowQuestion to ShowLoading, which starts
 * Maki.SaveGame.Load. LoadSaveGame then receives a SceneChanger and shows the info box or closes
 * the remaining boxes. Every box callback reaches BoxClosed, which works out the next step from
 * the instance fields, backFlag and changer. When the list, loading and info boxes are all gone
 * and a changer is pending, LoadFinished undoes the pause, save block and backgrounds and starts
 * the changer; a back or cancel undoes them through the callbacks instead.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.UI {
    /// <summary>
    /// Each box callback gets the calling box as origin and compares it against boxInstance,
    /// questionBoxInstance, loadingBoxInstance and infoBoxInstance to decide which stage of the
    /// dialogue it belongs to; a stage's field is set to null once its box closes.
    /// </summary>
    public class LoadGameControl : BaseData, IUIBoxControl, IUIBoxInput, IUIBoxTab {
        // UI Box
        [EditorHelp("UI Box", "The UI box used to display the load game dialogue.", "")]
        public UIBoxLayoutSelection box = new UIBoxLayoutSelection();

        /// <summary>
        /// Used by ShowFiles only when the previously chosen file is not in the rebuilt list.
        /// </summary>
        [EditorHelp("Select Latest", "The latest save game that was saved to will automatically be selected when opening the load game menu.")]
        public bool selectLatest = false;

        [EditorHelp("Use Delete Key", "Use the input key defined in the 'Delete File Settings' to delete the selected save file (choice).", "")]
        public bool useDeleteKey = false;
        /// <summary>
        /// When set, Tick closes the file list before deleting and passes ShowFiles as the second
        /// callback to the delete settings.
        /// </summary>
        [EditorHelp("Close File List", "The UI box displaying save games will be closed during deletion (e.g. when displaying delete question dialogue).\nThe UI box opens again after deletion has finished.")]
        [EditorIndent]
        [EditorCondition("useDeleteKey", true)]
        [EditorEndCondition]
        public bool deleteCloseFiles = false;
        /// <summary>
        /// With this set, choosing a file closes the list first and BoxClosed opens the question
        /// afterwards; backing out of the question then rebuilds the list through ShowFiles instead
        /// of refocusing it.
        /// </summary>
        [EditorHelp("One Box", "Only one box is displayed at a time, i.e. question/info box will be displayed after the load box was closed.\nIf disabled, the question/info box will be displayed while still showing the load box (and block it).", "")]
        [EditorCondition("useQuestion", true)]
        [EditorCondition("useInfo", true)]
        [EditorDefaultValue(false)]
        [EditorEndCondition]
        public bool oneBox = false;
        [EditorHelp("All Auto Save Slots", "Shows all auto save slots in the load game menu (unused slots will be inactive, displaying an empty slot).\nIf disabled, only used auto save slots will be displayed.", "")]
        public bool allAutoSaveSlots = false;

        // Cancel button
        [EditorSeparator]
        public AddCancelButton cancelButton = new AddCancelButton();

        [EditorHelp("Separate Auto Save Slots", "Normal and auto save slots are displayed separately using tabs.")]
        [EditorSeparator]
        public bool separateAutoSaveSlots = false;


        [EditorFoldout("Normal Tab Button Content", "Define the content of the normal save game tab button.", "")]
        [EditorEndFoldout]
        [EditorCondition("separateAutoSaveSlots", true)]
        [EditorLanguageExport("NormalSaveGameTabButton")]
        public ContentInput normalTabButton = new ContentInput("Normal");
        [EditorFoldout("Auto Tab Button Content", "Define the content of the auto save game tab button.", "")]
        [EditorEndFoldout]
        [EditorEndCondition]
        [EditorLanguageExport("AutoSaveGameTabButton")]
        public ContentInput autoTabButton = new ContentInput("Auto");

        [EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
        [EditorSeparator]
        public bool useTitle = false;
        // Title Content
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout]
        [EditorCondition("useTitle", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("LoadGame.Title")]
        public Content title;

        // Content
        [EditorHelp("Message Content", "The content displayed in the load dialogue.", "")]
        [EditorFoldout("Message Content", "The content displayed in the load dialogue.", "")]
        [EditorEndFoldout]
        [EditorLanguageExport("LoadGame.Message")]
        public Content message = new Content();

        [EditorFoldout("File Button Custom Skin", "Optionally use a custom skin for saved save game buttons.", "")]
        [EditorEndFoldout]
        public UICustomInputSettings fileCustomInput = new UICustomInputSettings();
        [EditorFoldout("Empty Button Custom Skin", "Optionally use a custom skin for empty save game buttons.", "")]
        [EditorEndFoldout]
        public UICustomInputSettings emptyCustomInput = new UICustomInputSettings();


        // Load question
        [EditorHelp("Show Question", "Display a question dialogue before loading a selected save game file.", "")]
        [EditorFoldout("Load Question Dialogue", "A question dialogue can be displayed before loading the game.", "")]
        public bool useQuestion = false;
        [EditorHelp("UI Box", "The UI box used to display the load game question.", "")]
        [EditorCondition("useQuestion", true)]
        [EditorAutoInit]
        public UIBoxLayoutSelection questionBox;

        [EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
        [EditorSeparator]
        public bool useQTitle = false;
        // Title Content
        [EditorHelp("Title Content", "The title content of the question box.", "")]
        [EditorFoldout("Title Content", "The title content of the question box.", "")]
        [EditorEndFoldout]
        [EditorCondition("useQTitle", true)]
        [EditorEndCondition]
        [EditorLabel("<filename> = file name")]
        [EditorAutoInit]
        [EditorLanguageExport("LoadQuestion.Title")]
        public Content qTitle;
        // Content
        [EditorHelp("Message Content", "The content displayed in the load question dialogue.", "")]
        [EditorFoldout("Message Content", "The content displayed in the load question dialogue.", "")]
        [EditorEndFoldout]
        [EditorLabel("<filename> = file name")]
        [EditorAutoInit]
        [EditorLanguageExport("LoadQuestion.Message")]
        public Content qMessage;

        [EditorEndFoldout]
        [EditorSeparator]
        [EditorEndCondition]
        public YesNoChoiceButtons choiceSettings = new YesNoChoiceButtons();


        // Loading info
        [EditorHelp("Show Loading Info", "Display an information dialogue while loading.", "")]
        [EditorFoldout("Loading Info Dialogue", "An information dialogue can be displayed while loading the game.", "")]
        public bool useLoadingInfo = false;
        [EditorHelp("UI Box", "The UI box used to display the loading info.", "")]
        [EditorCondition("useLoadingInfo", true)]
        [EditorAutoInit]
        public UIBoxLayoutSelection loadingBox;

        [EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
        [EditorSeparator]
        public bool useLoadingTitle = false;
        // Title Content
        [EditorHelp("Title Content", "The title content of the info box.", "")]
        [EditorFoldout("Title Content", "The title content of the info box.", "")]
        [EditorEndFoldout]
        [EditorCondition("useLoadingTitle", true)]
        [EditorEndCondition]
        [EditorLabel("<filename> = file name")]
        [EditorAutoInit]
        [EditorLanguageExport("LoadingInfo.Title")]
        public Content loadingTitle;
        // Content
        [EditorHelp("Message Content", "The content displayed in the loading dialogue.", "")]
        [EditorFoldout("Message Content", "The content displayed in the loading dialogue.", "")]
        [EditorEndFoldout(2)]
        [EditorEndCondition]
        [EditorLabel("<filename> = file name")]
        [EditorAutoInit]
        [EditorLanguageExport("LoadingInfo.Message")]
        public Content loadingMessage;


        // Loaded info
        [EditorHelp("Show Loaded Info", "Display a information dialogue after the save game has been loaded.", "")]
        [EditorFoldout("Loaded Info Dialogue", "An information dialogue can be displayed after loading the game.", "")]
        public bool useInfo = false;
        [EditorHelp("UI Box", "The UI box used to display the game loaded info.", "")]
        [EditorCondition("useInfo", true)]
        [EditorAutoInit]
        public UIBoxLayoutSelection infoBox;

        [EditorSeparator]
        [EditorHelp("Auto Close", "Automatically close the loaded info after a defined time.", "")]
        public bool iAutoClose = false;
        [EditorCondition("iAutoClose", true)]
        [EditorHelp("Close After (s)", "The time in seconds until the dialogue closes automatially.", "")]
        [EditorIndent]
        public float iCloseAfter = 3;
        [EditorHelp("Block Accept Button", "The accept button is blocked - the dialogue will only close after it's time ran up.", "")]
        [EditorIndent]
        [EditorEndCondition]
        public bool iBlockAccept = false;

        [EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
        [EditorSeparator]
        public bool useITitle = false;
        // Title Content
        [EditorHelp("Title Content", "The title content of the info box.", "")]
        [EditorFoldout("Title Content", "The title content of the info box.", "")]
        [EditorEndFoldout]
        [EditorCondition("useITitle", true)]
        [EditorEndCondition]
        [EditorLabel("<filename> = file name")]
        [EditorAutoInit]
        [EditorLanguageExport("LoadInfo.Title")]
        public Content iTitle;
        // Content
        [EditorHelp("Message Content", "The content displayed in the game loaded dialogue.", "")]
        [EditorFoldout("Message Content", "The content displayed in the game loaded dialogue.", "")]
        [EditorEndFoldout(2)]
        [EditorEndCondition]
        [EditorLabel("<filename> = file name")]
        [EditorAutoInit]
        [EditorLanguageExport("LoadInfo.Message")]
        public Content iMessage;

        // Background
        [EditorSeparator]
        [EditorHelp("Own UI Backgrounds", "Override the default save menu UI background settings.", "")]
        [EditorFoldout("UI Background", "Optionally override the default save menu UI backgrounds.", "")]
        public bool ownUIBackgrounds = false;
        [EditorEndFoldout]
        [EditorCondition("ownUIBackgrounds", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorArray("Add UI Background", "Adds a UI background.", "", "Remove", "Removes this UI background.", "",
            foldout = true, foldoutText = new string[] { "UI Background", "Select the background and UI layer it'll be displayed on.", "" }, isCopy = true, isMove = true)]
        public UIBackgroundSettings[] background;
        /// <summary>
        /// Created once, on the first Show, from either the own background array or the save game
        /// defaults, and reused on later opens.
        /// </summary>
        protected UIBackgroundSettings.Instances uiBackgrounds;


        /// <summary>
        /// Input ID passed to Show and used by Tick to check the delete key.
        /// </summary>
        protected int inputID = 0;
        protected IUIBox boxInstance = null;
        protected IUIBox questionBoxInstance = null;
        protected IUIBox loadingBoxInstance = null;
        protected IUIBox infoBoxInstance = null;
        /// <summary>
        /// fileChoice and fileAction are filled in step by GetFileList: fileChoice[i] is the button
        /// shown, fileAction[i] the file index it stands for, with -1 used for the cancel button.
        /// </summary>
        protected List<UIButtonInputContent> fileChoice = null;
        protected List<int> fileAction = null;
        /// <summary>
        /// True only when Show opened the general save menu backgrounds itself, so only then does
        /// this control close them again.
        /// </summary>
        protected bool closeGeneralBackgrounds = false;

        /// <summary>
        /// Marks the next BoxClosed as a back or cancel step rather than a step forward in the load
        /// sequence.
        /// </summary>
        protected bool backFlag = false;
        /// <summary>
        /// The file currently selected or chosen; int.MinValue is kept until a file is selected.
        /// </summary>
        protected int file = int.MinValue;
        /// <summary>
        /// 0 lists normal save slots and 1 lists auto save slots when separateAutoSaveSlots is set.
        /// </summary>
        protected int tabIndex = 0;
        protected Notify backCallback = null;
        protected NotifyBool finishedCallback = null;
        /// <summary>
        /// Set once loading has produced a changer; while set, closing the file list no longer
        /// opens the question, and BoxClosed calls LoadFinished once the list, loading and info
        /// boxes are all closed.
        /// </summary>
        protected VeldaRia.Makinom.Components.SceneChanger changer = null;


        public LoadGameControl() {
        }

        /// <summary>
        /// Upgrades data that still stores its box selection under "uiBox": the main box and the
        /// question, loading and info boxes are read from their own keys, and each optional box
        /// only when its feature is enabled.
        /// </summary>
        public override void SetData(DataObject data) {
            base.SetData(data);

            if (data.Contains<DataObject>("uiBox")) {
                box.Upgrade(data, "uiBox");

                if (useQuestion) {
                    questionBox = new UIBoxLayoutSelection();
                    questionBox.Upgrade(data, "questionUIBox");
                }
                if (useLoadingInfo) {
                    loadingBox = new UIBoxLayoutSelection();
                    loadingBox.Upgrade(data, "loadingUIBox");
                }
                if (useInfo) {
                    infoBox = new UIBoxLayoutSelection();
                    infoBox.Upgrade(data, "infoUIBox");
                }
            }
        }


        public int InputID {
            get { return inputID; }
        }


        /// <summary>
        /// Returns true only when the delete key was handled on the file list, false for every
        /// other box or tick.
        /// </summary>
        public bool Tick(IUIBox origin) {
            // delete key/input
            if (boxInstance == origin) {
                if (useDeleteKey && Maki.SaveGameSettings.deleteFile.CheckKey(inputID)) {
                    // Control is cleared before closing so this close is not handled as a file
                    // choice; the box is detached and forgotten, and ShowFiles later creates a new
                    // one.
                    if (deleteCloseFiles) {
                        boxInstance.Control = null;
                        boxInstance.Close();
                        boxInstance = null;
                    }

                    // Deletes the currently selected file; ShowFiles is passed as the first
                    // callback in both cases and also as the second only when the list was closed,
                    // so the list can be rebuilt after the deletion.
                    Maki.SaveGameSettings.deleteFile.DeleteFile(origin, file, inputID, ShowFiles, deleteCloseFiles ? ShowFiles : (Notify)null);
                    return true;
                }
            }

            return false;
        }
        public bool UnfocusedTick(IUIBox origin) {
            return false;
        }
        public bool NotControlableTick(IUIBox origin) {
            return false;
        }


        /// <summary>
        /// The load starts only after the loading box has opened, so that box is already up while
        /// the save game loads.
        /// </summary>
        public void BoxOpened(IUIBox origin) {
            if (loadingBoxInstance == origin) {
                Maki.SaveGame.Load(file);
            }
        }

        /// <summary>
        /// Handles every box close: a close marked by backFlag steps back, any other close moves
        /// the load sequence forward.
        /// </summary>
        public void BoxClosed(IUIBox origin) {
            if (backFlag) {
                backFlag = false;

                // Leaving the file list ends the dialogue without loading: the pause and the save
                // block from Show are undone, and backCallback is preferred over
                // finishedCallback(false).
                if (boxInstance == origin) {
                    boxInstance = null;
                    Maki.SaveGameSettings.SaveMenuPause(false);

                    if (backCallback != null)
                        backCallback();
                    else if (finishedCallback != null)
                        finishedCallback(false);

                    if (uiBackgrounds != null)
                        uiBackgrounds.Close(true);
                    if (closeGeneralBackgrounds) {
                        Maki.UI.SaveMenuBackgrounds.Close(true);
                        closeGeneralBackgrounds = false;
                    }

                    // Balances the SetSaveBlock(1) made in Show.
                    Maki.Control.SetSaveBlock(-1);
                }
                else if (questionBoxInstance == origin) {
                    questionBoxInstance = null;
                    Maki.UI.FocusBlocked = false;

                    // With oneBox the list was already closed, so it is rebuilt; otherwise it is
                    // still open under the question and only needs focus back.
                    if (oneBox)
                        ShowFiles();
                    else
                        boxInstance.RequestFocus();
                }

                return;
            }


            if (boxInstance == origin) {
                boxInstance = null;

                // Closing the list with no changer pending means a file was chosen in oneBox mode,
                // so the question comes next; with a changer pending the list is just being
                // cleared at the end of loading.
                if (changer == null)
                    ShowQuestion();
            }
            else if (questionBoxInstance == origin) {
                questionBoxInstance = null;
                Maki.UI.FocusBlocked = false;

                ShowLoading(file);
            }
            else if (loadingBoxInstance == origin) {
                loadingBoxInstance = null;
                Maki.UI.FocusBlocked = false;

                // Calls LoadSaveGame again with the stored changer; loadingBoxInstance is now
                // null, so that call goes on to the info box or to closing the list.
                LoadSaveGame(changer);
            }
            else if (infoBoxInstance == origin) {
                infoBoxInstance = null;
            }
            // The load only finishes when a changer is pending and the list, loading and info
            // boxes are all closed; with the auto close option the list closes before the info
            // box, and this check then waits until the info box is gone.
            if (changer != null && loadingBoxInstance == null && infoBoxInstance == null && boxInstance == null) {
                LoadFinished();
            }
        }

        /// <summary>
        /// The final cleanup after a load, handing over to the pending changer.
        /// </summary>
        protected virtual void LoadFinished() {
            // Must only run with changer set, since it starts the changer's interaction; it undoes
            // the pause, focus block, backgrounds and save block and reports success before the
            // scene change starts.
            Maki.SaveGameSettings.SaveMenuPause(false);
            Maki.UI.FocusBlocked = false;

            if (uiBackgrounds != null)
                uiBackgrounds.Close(true);
            if (closeGeneralBackgrounds) {
                Maki.UI.SaveMenuBackgrounds.Close(true);
                closeGeneralBackgrounds = false;
            }

            if (finishedCallback != null)
                finishedCallback(true);

            Maki.Control.SetSaveBlock(-1);

            changer.StartInteraction(null);
            changer = null;
            backCallback = null;
        }

        public void FocusGained(IUIBox origin) {
        }

        public void FocusLost(IUIBox origin) {
        }

        public void OutOfBoxClicked(IUIBox origin) {
        }

        public virtual void RequestRefresh(IUIBox origin) {
        }


        public bool IsOkButtonVisible(IUIBox origin) {
            return true;
        }
        public bool IsOkButtonActive(IUIBox origin) {
            // The file list uses its own file buttons, so the OK button only acts on the question
            // and info boxes.
            return questionBoxInstance == origin || infoBoxInstance == origin;
        }
        /// <summary>
        /// Accepting the question closes it without backFlag, so BoxClosed goes on to ShowLoading.
        /// </summary>
        public void Accepted(IUIBox origin) {
            if (questionBoxInstance == origin) {
                questionBoxInstance.Close();
            }
            else if (infoBoxInstance == origin) {
                // The list is closed before the info box, so when BoxClosed handles the info box,
                // boxInstance is already null and LoadFinished can run.
                if (boxInstance != null)
                    boxInstance.Close();
                infoBoxInstance.Close();

                if (uiBackgrounds != null)
                    uiBackgrounds.Close(false);
                if (closeGeneralBackgrounds)
                    Maki.UI.SaveMenuBackgrounds.Close(false);
            }
        }

        public bool IsCancelButtonVisible(IUIBox origin) {
            return true;
        }
        public bool IsCancelButtonActive(IUIBox origin) {
            // Cancel works on the file list and the question; the loading and info boxes cannot be
            // cancelled.
            return boxInstance == origin || questionBoxInstance == origin;
        }
        /// <summary>
        /// Both branches set backFlag before closing, so BoxClosed treats the close as stepping
        /// back instead of going on with the load.
        /// </summary>
        public void Canceled(IUIBox origin) {
            if (boxInstance == origin) {
                origin.BoxSettings.Audio.PlayCancel();
                backFlag = true;
                boxInstance.Close();

                if (uiBackgrounds != null)
                    uiBackgrounds.Close(false);
                if (closeGeneralBackgrounds)
                    Maki.UI.SaveMenuBackgrounds.Close(false);
            }
            else if (questionBoxInstance == origin) {
                origin.BoxSettings.Audio.PlayCancel();
                backFlag = true;
                questionBoxInstance.Close();
            }
        }


        /// <summary>
        /// Entry point from outside: stores the callbacks and input ID, pauses the save menu and
        /// sets the save block, all of which are undone either when the list is left or in
        /// LoadFinished.
        /// </summary>
        public void Show(Notify backCallback, NotifyBool finishedCallback, int inputID) {
            this.backCallback = backCallback;
            this.finishedCallback = finishedCallback;
            this.inputID = inputID;

            Maki.SaveGameSettings.SaveMenuPause(true);
            Maki.Control.SetSaveBlock(1);
            Show();
        }
        /// <summary>
        /// The general save menu backgrounds are only opened, and flagged for closing, if they are
        /// not already open.
        /// </summary>
        public void Show() {
            if (uiBackgrounds == null)
                uiBackgrounds = new UIBackgroundSettings.Instances(ownUIBackgrounds ? background : Maki.SaveGameSettings.defaultBackground);
            if (!Maki.UI.SaveMenuBackgrounds.IsOpen) {
                closeGeneralBackgrounds = true;
                Maki.UI.SaveMenuBackgrounds.Open();
            }
            if (uiBackgrounds != null)
                uiBackgrounds.Open();

            ShowFiles();
        }

        /// <summary>
        /// Builds or rebuilds the file list; an active box is reused, so tab switches and deletions
        /// refresh the same box.
        /// </summary>
        protected void ShowFiles() {
            if (!UIBoxSetting.IsActive(boxInstance))
                boxInstance = box.Create();

            // Clears any back flag left over from a question that was backed out of.
            backFlag = false;

            if (boxInstance != null) {
                boxInstance.Control = this;
                boxInstance.InPause = true;

                boxInstance.SetContent(useTitle ? title.GetContent() : null, message.GetContent());
                fileChoice = new List<UIButtonInputContent>();
                fileAction = new List<int>();

                // With separate tabs only one kind of slot is listed at a time: tab 0 asks
                // GetFileList for normal slots only and tab 1 for auto slots only.
                if (separateAutoSaveSlots) {
                    List<UIButtonInputContent> tabs = new List<UIButtonInputContent>();
                    tabs.Add(normalTabButton.GetContent());
                    tabs.Add(autoTabButton.GetContent());
                    boxInstance.SetTabButtons(tabs);
                    boxInstance.SelectTab(tabIndex, false);

                    Maki.SaveGame.GetFileList(true, tabIndex == 0, tabIndex == 1, allAutoSaveSlots, fileChoice, fileAction, cancelButton, fileCustomInput, emptyCustomInput);
                }
                else {
                    Maki.SaveGame.GetFileList(true, true, true, allAutoSaveSlots, fileChoice, fileAction, cancelButton, fileCustomInput, emptyCustomInput);
                }

                boxInstance.SetInputs(fileChoice);

                // The previously chosen file keeps its place after a rebuild, e.g. with fileAction
                // [3, 0, -1] and file 0, index 1 is selected; only if it is missing and
                // selectLatest is set does the latest saved file get selected.
                bool found = false;
                for (int i = 0; i < fileAction.Count; i++) {
                    if (fileAction[i] == file) {
                        boxInstance.SelectedIndex = i;
                        found = true;
                        break;
                    }
                }
                if (!found && selectLatest) {
                    for (int i = 0; i < fileAction.Count; i++) {
                        if (fileAction[i] == Maki.SaveGame.LatestSaveIndex) {
                            boxInstance.SelectedIndex = i;
                            break;
                        }
                    }
                }

                boxInstance.Open();
            }
            else {
                if (backCallback != null)
                    backCallback();
                else if (finishedCallback != null)
                    finishedCallback(false);
            }
        }

        /// <summary>
        /// Without a question box (disabled, or Create returned null), the flow skips straight to
        /// loading the chosen file.
        /// </summary>
        protected void ShowQuestion() {
            backFlag = false;

            if (useQuestion) {
                questionBoxInstance = questionBox.Create();
            }

            if (questionBoxInstance != null) {
                questionBoxInstance.Control = this;
                questionBoxInstance.InPause = true;

                // The message, and the title when shown, are passed with the file index to
                // GetFileNumber; the editor labels name a <filename> placeholder for these texts.
                UIContent txt = qMessage.GetContent();
                Maki.SaveGame.GetFileNumber(file, txt);
                UIContent qt = null;
                if (useQTitle) {
                    qt = qTitle.GetContent();
                    Maki.SaveGame.GetFileNumber(file, qt);
                }

                questionBoxInstance.SetContent(qt, txt);

                choiceSettings.AddButtons(questionBoxInstance);

                questionBoxInstance.Open();
                // Blocks focus on other boxes while the question is open; BoxClosed releases it
                // when the question closes.
                Maki.UI.FocusBlocked = true;
            }
            else {
                ShowLoading(file);
            }
        }

        /// <summary>
        /// Public, so a load can start here with a file index directly; it stores the index for
        /// BoxOpened and the later info texts.
        /// </summary>
        public void ShowLoading(int index) {
            file = index;

            if (useLoadingInfo) {
                loadingBoxInstance = loadingBox.Create();
            }

            if (loadingBoxInstance != null) {
                loadingBoxInstance.Control = this;
                loadingBoxInstance.InPause = true;
                // The loading box takes no input, so it only closes when LoadSaveGame closes it.
                loadingBoxInstance.IsControlable = false;

                UIContent txt = loadingMessage.GetContent();
                Maki.SaveGame.GetFileNumber(file, txt);
                UIContent it = null;
                if (useLoadingTitle) {
                    it = loadingTitle.GetContent();
                    Maki.SaveGame.GetFileNumber(file, it);
                }

                loadingBoxInstance.SetContent(it, txt);

                loadingBoxInstance.Open();
                Maki.UI.FocusBlocked = true;
            }
            else {
                // Without a loading box the game loads immediately.
                Maki.SaveGame.Load(file);
            }
        }

        /// <summary>
        /// Runs twice when a loading box is open: the first call stores the changer and closes that
        /// box, and BoxClosed calls it again with the box gone, so the second call shows the info
        /// box or clears the file list.
        /// </summary>
        public void LoadSaveGame(SceneChanger changer) {
            if (loadingBoxInstance != null) {
                this.changer = changer;
                loadingBoxInstance.Close();
            }
            else {
                // The changer is cleared first and only set again on a path that leads on to
                // LoadFinished.
                this.changer = null;
                backFlag = false;

                if (useInfo) {
                    infoBoxInstance = infoBox.Create();
                }

                if (infoBoxInstance != null) {
                    this.changer = changer;
                    infoBoxInstance.Control = this;
                    infoBoxInstance.InPause = true;

                    UIContent txt = iMessage.GetContent();
                    Maki.SaveGame.GetFileNumber(file, txt);
                    UIContent it = null;
                    if (useITitle) {
                        it = iTitle.GetContent();
                        Maki.SaveGame.GetFileNumber(file, it);
                    }

                    infoBoxInstance.SetContent(it, txt);

                    // With auto close the info box closes itself after iCloseAfter seconds and the
                    // list closes now; if iBlockAccept is set the info box takes no input and only
                    // the timer closes it.
                    if (iAutoClose) {
                        infoBoxInstance.CloseAfter(iCloseAfter);
                        infoBoxInstance.IsControlable = !iBlockAccept;

                        if (boxInstance != null)
                            boxInstance.Close();
                    }

                    infoBoxInstance.Open();
                    Maki.UI.FocusBlocked = true;
                }
                else {
                    // Without an info box the list still has to be closed, and BoxClosed then
                    // calls LoadFinished through the pending changer; with no list either, loading
                    // is finished right here.
                    if (boxInstance != null) {
                        this.changer = changer;
                        boxInstance.Close();

                        uiBackgrounds.Close(false);
                        if (closeGeneralBackgrounds)
                            Maki.UI.SaveMenuBackgrounds.Close(false);
                    }
                    else {
                        this.changer = changer;
                        LoadFinished();
                    }
                }
            }
        }


        /// <summary>
        /// Routes button presses: file choices on the list, Yes or No on the question, and closing
        /// the info box.
        /// </summary>
        public void InputAccepted(IUIBox origin, int index) {
            if (boxInstance == origin) {
                // The index is checked against fileAction before use, so a press outside the
                // current list does nothing.
                if (index >= 0 && index < fileAction.Count) {
                    file = fileAction[index];

                    // The cancel button entry backs out like Canceled, closing the backgrounds as
                    // well.
                    if (file == -1) {   // Cancel Button
                        backFlag = true;
                        boxInstance.Close();

                        if (uiBackgrounds != null)
                            uiBackgrounds.Close(false);
                        if (closeGeneralBackgrounds)
                            Maki.UI.SaveMenuBackgrounds.Close(false);
                    }
                    else if (oneBox) {
                        boxInstance.Close();
                    }
                    else {
                        ShowQuestion();
                    }
                }
            }
            else if (questionBoxInstance == origin) {
                // Index 0 is the Yes choice; any other choice backs out to the file list.
                if (index != 0)
                    backFlag = true;

                questionBoxInstance.Close();
            }
            else if (infoBoxInstance == origin) {
                if (boxInstance != null)
                    boxInstance.Close();
                infoBoxInstance.Close();

                if (uiBackgrounds != null)
                    uiBackgrounds.Close(false);
                if (closeGeneralBackgrounds)
                    Maki.UI.SaveMenuBackgrounds.Close(false);
            }
        }
        /// <summary>
        /// Keeps file in line with the highlighted entry, so the delete key and the reselection in
        /// ShowFiles use it.
        /// </summary>
        public void InputSelected(IUIBox origin, int index) {
            if (boxInstance == origin) {
                if (index >= 0 && index < fileAction.Count) {
                    file = fileAction[index];
                }
            }
        }

        /// <summary>
        /// Only the file list's tabs switch the slot kind, and only with separateAutoSaveSlots; the
        /// list is rebuilt for the new tab index.
        /// </summary>
        public void TabAccepted(IUIBox origin, int index) {
            if (separateAutoSaveSlots && boxInstance == origin) {
                tabIndex = index;
                ShowFiles();
            }
        }
    }
}
