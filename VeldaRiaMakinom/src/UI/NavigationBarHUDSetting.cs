namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Navigation HUD setting.
    /// </summary>
    [EditorSettingInfo("Navigation Bar", "Displays a navigation bar, e.g. cardinal directions, nearby interactions, etc.")]
    public class NavigationBarHUDSetting : BaseHUDSetting, IUISystemChanged
    {
        #region Variables
        /// <summary>
        /// The informations layout.
        /// </summary>
        [EditorFoldout("Navigation Settings", "Define the settings for this 'Navigation' HUD.", "")]
        [EditorEndFoldout]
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
        public BaseUINavigationBarHUDSettings settings = Maki.UISystem.settings.Create<BaseUINavigationBarHUDSettings>();
        #endregion
        
        #region Methods
        /// <summary>
        /// Set the specified data.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void SetData(DataObject data)
        {
            // After the base data is loaded, the UI settings are checked for the current UI
            // system.
            base.SetData(data);
            // A settings object from another UI system is replaced here, keeping its data.
            CheckUIData();
        }
        /// <summary>
        /// Check if the data has the wrong ui setting.
        /// </summary>
        public virtual void CheckUIData()
        {
            // The settings are recreated only on a type mismatch; matching settings stay
            // untouched.
            if(!Maki.UISystem.settings.CheckType<BaseUINavigationBarHUDSettings>(settings))
                UISystemChanged();
        }
        /// <summary>
        /// Called when the UI system changed.
        /// </summary>
        public virtual void UISystemChanged()
        {
            // The old settings' data is saved before the swap.
            DataObject data = settings.GetData();
            // New settings come from the current UI system.
            settings = Maki.UISystem.settings.Create<BaseUINavigationBarHUDSettings>();
            // The saved data is reapplied to the new settings so configured values carry over.
            settings.SetData(data);
        }
        /// <summary>
        /// Create an instance based on this definition.
        /// </summary>
        /// <returns>The instance.</returns>
        /// <param name="settings">Settings.</param>
        public override HUDInstance CreateInstance(HUDSetting settings)
        {
            // The instance receives both the HUD settings and this navigation bar definition.
            return this.settings.CreateInstance(settings, this);
        }
        /// <summary>
        /// Create a UI based on this definition.
        /// </summary>
        /// <returns>The UI.</returns>
        /// <param name="settings">Settings.</param>
        public override IUIBase CreateHUD(HUDSetting settings)
        {
            // The base navigation settings return null here.
            return this.settings.CreateHUD(settings);
        }
        /// <summary>
        /// Create a HUD based on this definition.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="parent">Parent.</param>
        public override object CreateHUD(object parent)
        {
            // The parent object is passed through unchanged.
            return settings.CreateHUD(parent);
        }
        #endregion
    }
}
