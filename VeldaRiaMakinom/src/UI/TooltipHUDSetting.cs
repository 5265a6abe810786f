namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Tooltip HUD setting.
    /// </summary>
    [EditorSettingInfo("Tooltip", "Displays information about something the cursor hovers over, e.g. scene objects.")]
    public class TooltipHUDSetting : BaseHUDSetting, IUISystemChanged
    {
        #region Variables
        /// <summary>
        /// The informations layout.
        /// </summary>
        [EditorFoldout("Tooltip Settings", "Define the settings for this 'Tooltip' HUD.", "")]
        public UILayoutSelection layout = new UILayoutSelection();
        /// <summary>
        /// The tooltips needed.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one tooltip checks must be valid.", "")]
        [EditorSeparator]
        public Needed needed = Needed.One;
        /// <summary>
        /// List of tooltip checks.
        /// </summary>
        [EditorLabel("Add no tooltip check to display all tooltips.\n" +
            "If a tooltip check is added, only tooltips that match one of the checks will be displayed.")]
        [EditorArray("Add Tooltip Check", "Adds a type of tooltip that will be displayed by this HUD.", "", "Remove", "Removes this tooltip type check.", "", isCopy = true, isMove = false, foldout = true, foldoutText = new string[] { "Tooltip Check", "Define the type of tooltip that will be displayed.", "" })]
        [EditorEndFoldout]
        public TooltipCheck[] tooltipCheck = new TooltipCheck[0];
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
        public BaseUITooltipHUDSettings settings = Maki.UISystem.settings.Create<BaseUITooltipHUDSettings>();
        #endregion
        
        #region Methods
        /// <summary>
        /// Set the specified data.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void SetData(DataObject data)
        {
            // The UI settings are checked after the base data is loaded, so a settings type from
            // another UI system is replaced.
            base.SetData(data);
            // This runs after base.SetData so the loaded settings are the ones checked.
            CheckUIData();
        }
        /// <summary>
        /// Check if the data has the wrong ui setting.
        /// </summary>
        public virtual void CheckUIData()
        {
            // A mismatching settings type triggers a rebuild that keeps the stored data.
            if(!Maki.UISystem.settings.CheckType<BaseUITooltipHUDSettings>(settings))
                UISystemChanged();
        }
        /// <summary>
        /// Called when the UI system changed.
        /// </summary>
        public virtual void UISystemChanged()
        {
            // The data is read from the old settings before they are discarded.
            DataObject data = settings.GetData();
            // Replacement settings come from the current UI system.
            settings = Maki.UISystem.settings.Create<BaseUITooltipHUDSettings>();
            // Stored values are restored into the new settings.
            settings.SetData(data);
        }
        /// <summary>
        /// Create an instance based on this definition.
        /// </summary>
        /// <returns>The instance.</returns>
        /// <param name="settings">Settings.</param>
        public override HUDInstance CreateInstance(HUDSetting settings)
        {
            // This definition is passed on so the instance can reach tooltipCheck and needed.
            return this.settings.CreateInstance(settings, this);
        }
        /// <summary>
        /// Create a UI based on this definition.
        /// </summary>
        /// <returns>The UI.</returns>
        /// <param name="settings">Settings.</param>
        public override IUIBase CreateHUD(HUDSetting settings)
        {
            // The base tooltip settings return null here.
            return this.settings.CreateHUD(settings);
        }
        /// <summary>
        /// Create a HUD based on this definition.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="parent">Parent.</param>
        public override object CreateHUD(object parent)
        {
            // The parent is passed through unchanged.
            return settings.CreateHUD(parent);
        }
        /// <summary>
        /// Check the tooltip.
        /// </summary>
        /// <param name="content">The tooltip.</param>
        public virtual bool CheckTooltip(IContent content)
        {
            // Null content is always rejected, even when tooltipCheck is empty, where any non-null
            // content passes.
            if(content != null)
                return TooltipCheck.Check(content, tooltipCheck, needed);
            return false;
        }
        #endregion
    }
}
