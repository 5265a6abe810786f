using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Interaction HUD setting.
    /// </summary>
    [EditorSettingInfo("Interaction", "Display available interactions (i.e. an interactable object is inside the trigger of the interaction controller of the player).")]
    public class InteractionHUDSetting : BaseHUDSetting, IUISystemChanged
    {
        #region Variables
        /// <summary>
        /// The interaction's HUD placement.
        /// </summary>
        [EditorHelp("HUD Placement", "Select where the HUD is displayed:\n" +
            "- Default: Using the default placement (e.g. when using the 'Unity UI' system, using the defined prefab's position).\n" +
            "- UI Layout: Using a UI layout.\n" +
            "- Interaction: At the position of the interaction's game object.\n" +
            "- Player: At the position of the player's game object.")]
        [EditorFoldout("Interaction Settings", "Define the settings for this 'Interaction' HUD.", "")]
        public InteractionHUDPlacement placement = InteractionHUDPlacement.Default;
        /// <summary>
        /// The interaction's HUD layout.
        /// </summary>
        [EditorCondition("placement", InteractionHUDPlacement.UILayout)]
        [EditorEndCondition]
        public UILayoutSelection layout = new UILayoutSelection();
        /// <summary>
        /// Child Object
        /// </summary>
        [EditorHelp("Child Object", "The HUD is positioned at a child object of the game object.", "")]
        [EditorCondition("placement", InteractionHUDPlacement.Interaction)]
        [EditorCondition("placement", InteractionHUDPlacement.Player)]
        public ChildObjectSettings childObject = new ChildObjectSettings();
        /// <summary>
        /// Offset
        /// </summary>
        [EditorHelp("Offset", "Offset added to the game object's position.", "")]
        [EditorEndFoldout]
        [EditorEndCondition]
        public Vector2 offset = Vector2.zero;
        /// <summary>
        /// The interaction source.
        /// </summary>
        [EditorHelp("Interaction Source", "Select where the interaction is coming from:\n" +
            "- Interaction Control: Only from the selected interaction control of the player.\n" +
            "- Cursor: Only from the game object the cursor is currently placed above.\n" +
            "- Interaction Control First: Uses both IC and cursor, checking the IC first.\n" +
            "- Cursor First: Uses both IC and cursor, checking the cursor first.", "")]
        [EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
            new string[] { "Interactions", "Define for which interactions the HUD will be displayed.", "" })]
        public InteractionSource interactionSource = InteractionSource.InteractionControl;
        /// <summary>
        /// The interaction accepted.
        /// </summary>
        [EditorSeparator]
        [EditorEndFoldout]
        public InteractionCheck interaction = new InteractionCheck();
        /// <summary>
        /// The game state condition.
        /// </summary>
        [EditorFoldout("Game State Condition", "Check for defined game state conditions.", "")]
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
        public BaseUIInteractionHUDSettings settings = Maki.UISystem.settings.Create<BaseUIInteractionHUDSettings>();
        #endregion
        
        #region Methods
        /// <summary>
        /// Set the specified data.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void SetData(DataObject data)
        {
            // The base data is loaded before the child object upgrade reads from the same data.
            base.SetData(data);
            // Older data stored only a child name under "childName"; the upgrade moves it into the
            // child object settings.
            childObject.Upgrade(data, "childName");
            // The UI settings check comes last so the settings match the current UI system after
            // loading.
            CheckUIData();
        }
        /// <summary>
        /// Check if the data has the wrong ui setting.
        /// </summary>
        public virtual void CheckUIData()
        {
            // When the type check fails, the settings are rebuilt through UISystemChanged, which
            // keeps the old data.
            if(!Maki.UISystem.settings.CheckType<BaseUIInteractionHUDSettings>(settings))
                UISystemChanged();
        }
        /// <summary>
        /// Called when the UI system changed.
        /// </summary>
        public virtual void UISystemChanged()
        {
            // The data is kept across the swap so values survive a change of UI system.
            DataObject data = settings.GetData();
            // The new settings come from the current UI system's factory.
            settings = Maki.UISystem.settings.Create<BaseUIInteractionHUDSettings>();
            // The previous data is applied to the newly created settings.
            settings.SetData(data);
        }
        /// <summary>
        /// Create an instance based on this definition.
        /// </summary>
        /// <returns>The instance.</returns>
        /// <param name="settings">Settings.</param>
        public override HUDInstance CreateInstance(HUDSetting settings)
        {
            // An interaction HUD instance is created through the UI system settings with this
            // definition.
            return this.settings.CreateInstance(settings, this);
        }
        /// <summary>
        /// Create a UI based on this definition.
        /// </summary>
        /// <returns>The UI.</returns>
        /// <param name="settings">Settings.</param>
        public override IUIBase CreateHUD(HUDSetting settings)
        {
            // The result may be null when the UI system settings do not create a HUD.
            return this.settings.CreateHUD(settings);
        }
        /// <summary>
        /// Create a HUD based on this definition.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="parent">Parent.</param>
        public override object CreateHUD(object parent)
        {
            // Creation under a parent is delegated like the other creation methods.
            return settings.CreateHUD(parent);
        }
        #endregion
    }
}
