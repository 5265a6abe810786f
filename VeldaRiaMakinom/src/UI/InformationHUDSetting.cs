using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Information HUD setting.
    /// </summary>
    [EditorSettingInfo("Information", "Displays information, e.g. game time, variables, etc.")]
    public class InformationHUDSetting : BaseHUDSetting, IUISystemChanged
    {
        #region Variables
        /// <summary>
        /// The find object settings.
        /// </summary>
        [EditorEndCondition]
        [EditorAutoInit]
        public FindObjectSetting findObject;
        /// <summary>
        /// The user.
        /// </summary>
        [EditorHelp("User", "Select which game object is the user of this HUD:\n" +
            "- None: No user.\n" +
            "- Player: The player.\n" +
            "- Selected Data: Game objects stored in the global selected data.\n" +
            "- Selected Object: The currently selected object.\n" +
            "- Find Objects: Search for game objects, range is based on the player's position.\n" +
            "The HUD will be displayed for each user game object.", "")]
        [EditorFoldout("Information Settings", "Define the settings for this 'Information' HUD.", "")]
        [EditorTitleLabel("HUD User")]
        public HUDUser user = HUDUser.None;
        /// <summary>
        /// Display Without User
        /// </summary>
        [EditorHelp("Display Without User", "Show a HUD without a user.\n" +
            "If disabled, this HUD will only be displayed if a user is added (e.g. via an 'Add HUD' component).", "")]
        [EditorCondition("user", HUDUser.None)]
        [EditorEndCondition]
        public bool displayWithoutUser = false;
        /// <summary>
        /// Data Key
        /// </summary>
        [EditorHelp("Data Key", "The key used to store the game objects in the global selected data.\n" +
            "You can store multiple sets of different data by using different keys.", "")]
        [EditorWidth(true)]
        [EditorCondition("user", HUDUser.SelectedData)]
        [EditorEndCondition]
        public string dataKey = "";
        /// <summary>
        /// Search Timeout
        /// </summary>
        [EditorHelp("Search Timeout (s)", "The time in seconds between searching game objects.", "")]
        [EditorCondition("user", HUDUser.FindObjects)]
        [EditorLimit(0f, false)]
        public float searchTimeout = 1f;
        /// <summary>
        /// At Object
        /// </summary>
        [EditorHelp("Display at Object", "Display the HUD at the position of the user's game object.", "")]
        [EditorSeparator]
        public bool atObject = false;
        /// <summary>
        /// Child Object
        /// </summary>
        [EditorHelp("Child Object", "A child object of the user's game object is used.", "")]
        [EditorCondition("atObject", true)]
        public ChildObjectSettings childObject = new ChildObjectSettings();
        /// <summary>
        /// Cursor Over
        /// </summary>
        [EditorHelp("Cursor Over", "The HUD is only displayed when the cursor is over the user's game object.", "")]
        public bool cursorOver = false;
        /// <summary>
        /// Offset
        /// </summary>
        [EditorHelp("Offset", "The offset to the position of the user's game object (in screen space).", "")]
        public Vector2 offset = Vector2.zero;
        /// <summary>
        /// The informations layout.
        /// </summary>
        [EditorEndFoldout]
        [EditorElseCondition]
        [EditorEndCondition]
        public UILayoutSelection layout = new UILayoutSelection();
        /// <summary>
        /// The game state condition.
        /// </summary>
        [EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
            new string[] { "Game State Condition", "Check for defined game state conditions.", "" })]
        [EditorEndFoldout]
        public GameStateCondition gameState = new GameStateCondition();
        /// <summary>
        /// Variable condition.
        /// </summary>
        [EditorFoldout("Variable Conditions", "Check for defined variable conditions.", "")]
        [EditorEndFoldout(2)]
        public VariableCondition<GameObjectSelection> variableCondition = new VariableCondition<GameObjectSelection>();
        /// <summary>
        /// The UI settings.
        /// </summary>
        public BaseUIInformationHUDSettings settings = Maki.UISystem.settings.Create<BaseUIInformationHUDSettings>();
        #endregion
        
        #region Methods
        /// <summary>
        /// Set the specified data.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void SetData(DataObject data)
        {
            // Loading happens in order: base data first, then the child object upgrade, then the
            // UI settings check.
            base.SetData(data);
            // The child object settings are upgraded from the stored "childName" entry so older
            // data still fills the child object.
            childObject.Upgrade(data, "childName");
            // This runs last so the UI settings are checked against the fully loaded data.
            CheckUIData();
        }
        /// <summary>
        /// Check if the data has the wrong ui setting.
        /// </summary>
        public virtual void CheckUIData()
        {
            // Settings that do not belong to the current UI system are replaced, keeping their
            // data.
            if(!Maki.UISystem.settings.CheckType<BaseUIInformationHUDSettings>(settings))
                UISystemChanged();
        }
        /// <summary>
        /// Called when the UI system changed.
        /// </summary>
        public virtual void UISystemChanged()
        {
            // The existing data is read before the settings are replaced, otherwise it would be
            // lost.
            DataObject data = settings.GetData();
            settings = Maki.UISystem.settings.Create<BaseUIInformationHUDSettings>();
            // Fields that the new settings type shares with the old one receive their stored
            // values.
            settings.SetData(data);
        }
        /// <summary>
        /// Create an instance based on this definition.
        /// </summary>
        /// <returns>The instance.</returns>
        /// <param name="settings">Settings.</param>
        public override HUDInstance CreateInstance(HUDSetting settings)
        {
            // This definition is passed along so the instance can read its placement, user and
            // condition settings.
            return this.settings.CreateInstance(settings, this);
        }
        /// <summary>
        /// Create a UI based on this definition.
        /// </summary>
        /// <returns>The UI.</returns>
        /// <param name="settings">Settings.</param>
        public override IUIBase CreateHUD(HUDSetting settings)
        {
            // The base information settings return null here; the UI system's own settings decide
            // what is created.
            return this.settings.CreateHUD(settings);
        }
        /// <summary>
        /// Create a HUD based on this definition.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="parent">Parent.</param>
        public override object CreateHUD(object parent)
        {
            // The parent is passed through unchanged to the UI system settings.
            return settings.CreateHUD(parent);
        }
        #endregion
    }
}
