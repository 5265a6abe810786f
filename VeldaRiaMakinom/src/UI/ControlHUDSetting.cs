namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Control HUD setting.
    /// </summary>
    [EditorSettingInfo("Control", "Displays control elements for click and touch input.")]
    public class ControlHUDSetting : BaseHUDSetting, IUISystemChanged
    {
        #region Variables
        /// <summary>
        /// The informations layout.
        /// </summary>
        [EditorFoldout("Control Settings", "Define the settings for this 'Control' HUD.", "")]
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
        public BaseUIControlHUDSettings settings = Maki.UISystem.settings.Create<BaseUIControlHUDSettings>();
        #endregion
        
        #region Methods
        /// <summary>
        /// Set the specified data.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void SetData(DataObject data)
        {
            // The UI settings are checked after loading, since the stored data may belong to
            // another UI system.
            base.SetData(data);
            CheckUIData();
        }
        /// <summary>
        /// Check if the data has the wrong ui setting.
        /// </summary>
        public virtual void CheckUIData()
        {
            // When the stored settings do not fit the current UI system, they are recreated for
            // it.
            if(!Maki.UISystem.settings.CheckType<BaseUIControlHUDSettings>(settings))
                UISystemChanged();
        }
        /// <summary>
        /// Called when the UI system changed.
        /// </summary>
        public virtual void UISystemChanged()
        {
            // The old settings' data is captured first so it can be reapplied to the settings
            // created for the current UI system.
            DataObject data = settings.GetData();
            settings = Maki.UISystem.settings.Create<BaseUIControlHUDSettings>();
            settings.SetData(data);
        }
        /// <summary>
        /// Create an instance based on this definition.
        /// </summary>
        /// <returns>The instance.</returns>
        /// <param name="settings">Settings.</param>
        public override HUDInstance CreateInstance(HUDSetting settings)
        {
            // Instance creation is handed to the UI system settings, passing this definition as
            // the type settings.
            return this.settings.CreateInstance(settings, this);
        }
        /// <summary>
        /// Create a UI based on this definition.
        /// </summary>
        /// <returns>The UI.</returns>
        /// <param name="settings">Settings.</param>
        public override IUIBase CreateHUD(HUDSetting settings)
        {
            // This returns whatever the UI system settings create, which is null for the base
            // settings.
            return this.settings.CreateHUD(settings);
        }
        /// <summary>
        /// Create a HUD based on this definition.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="parent">Parent.</param>
        public override object CreateHUD(object parent)
        {
            // Creation under a parent is handed to the UI system settings as well.
            return settings.CreateHUD(parent);
        }
        #endregion
    }
}
