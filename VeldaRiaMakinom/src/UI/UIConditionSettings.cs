using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A condition for UI infos.
	/// </summary>
	public class HUDCondition : BaseData, IFoldoutInfo
    {
		/// <summary>
		/// Select the condition that will be checked:
		/// - Variable: Check variables if they are set up correctly.
		/// </summary>
		[EditorHelp("Condition Type", "Select the condition that will be checked:")]
        [EditorInfo(settingBaseType = typeof(BaseHUDCondition), settingAutoSetup = "settings")]
        public string type = typeof(VariableHUDCondition).ToString();
        /// <summary>
        /// Condition settings to check.
        /// </summary>
        [EditorSeparator]
        public BaseHUDCondition settings = new VariableHUDCondition();

        /// <summary>
        /// Gets the foldout information of this settings class.
        /// </summary>
        /// <returns>The foldout string.</returns>
        public virtual string GetFoldoutInfo()
        {
            // The settings' ToString gives the condition's display name used in the foldout.
            return settings.ToString();
        }

        /// <summary>
        /// Make sure that the settings are set up in Editor.
        /// </summary>
        /// <param name="fieldName">The field to setup.</param>
        public override void EditorAutoSetup(string fieldName)
        {
            // Check settings.
            if ("settings" == fieldName)
            {
                // Check if the settings are of the specified type.
                if (!settings.IsType(type))
                {
                    // Create the specified type.
                    var sData = settings.GetData();
                    // The stored type name may not resolve to a BaseHUDCondition, so the instance
                    // is checked before use.
                    var instance = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseHUDCondition));
                    // Check if using the created type will not cause deserialization issues and restore data.
                    if (instance is BaseHUDCondition)
                    {
                        // Old data is carried over so fields shared by both types keep their
                        // values.
                        settings = (BaseHUDCondition)instance;
                        settings.SetData(sData);
                    }
                    // Otherwise use default settings for fallback.
                    else
                    {
                        // When the type cannot be created, the variable condition is used with the
                        // old data.
                        settings = new VariableHUDCondition();
                        settings.SetData(sData);
                        // type is synced to the fallback so later calls don't try the bad type
                        // again.
                        type = settings.GetType().ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Checks if the condition is valid or not.
        /// </summary>
        /// <param name="call">The call to the ui's user (machine object) and target (starting object).</param>
        /// <returns>The condition check result..</returns>
        public virtual bool Check(DataCall call)
        {
            // The result comes entirely from the selected condition type.
            return settings.Check(call);
        }
    }

    /// <summary>
    /// A customized condition settings to define and check.
    /// </summary>
    public class HUDConditionSettings : BaseData
    {
        /// <summary>
		/// Determines how condition(s) are used:
		/// - All: All conditions must be valid (and conditional statement).
		/// - One: Only one condition must be valid (or conditional statement).
		/// </summary>
		[EditorHelp("Needed", "Either all or just one of the conditions needs to be valid.")]
        public Needed needed = Needed.All;
        /// <summary>
        /// All different kind of conditions that are allowed for UI infos.
        /// </summary>
        [EditorArray("Add Condition", "Add a condition that must be valid.", "", "Remove", "Removes this condition.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Condition", "Define the condition that must be valid.", "" })]
        public HUDCondition[] condition = new HUDCondition[0];

        /// <summary>
        /// Determines if conditions are defined.
        /// </summary>
        public virtual bool Has
        {
            get
            {
                // Used to tell whether any condition is set, since Check returns true for an empty
                // array.
                return condition.Length > 0;
            }
        }

        /// <summary>
        /// Checks if the condition is met, will always return true if the conditions are not defined (e.g. none defined).
        /// </summary>
        /// <param name="call">The call to the user.</param>
        /// <returns>True if condition is met.</returns>
        public virtual bool Check(DataCall call)
        {
            // Check if there are any conditions.
            if (condition.Length > 0)
            {
                // Go through all conditions.
                for (var i = 0; i < condition.Length; i++)
                {
                    // Check the condition.
                    if (condition[i].Check(call))
                    {
                        // Check if any of the conditions are valid.
                        if (Needed.One == needed)
                        {
                            // The machine condition is valid.
                            return true;
                        }
                    }
                    // All are required but one is invalid.
                    else if (needed == Needed.All)
                    {
                        // The machine condition is not valid.
                        return false;
                    }
                }
                // Check if all are required.
                if (needed == Needed.All)
                {
                    // The machine condition is valid.
                    return true;
                }
                // One is required, but not of all was valid.
                return false;
            }
            // The machine condition is always valid if there are no conditions.
            return true;
        }

        /// <summary>
        /// Registers the condition settings of some custom data so onchange handlers can be used to update states (e.g. variable updates, etc.).
        /// </summary>
        /// <param name="call">The data call of the user.</param>
        /// <param name="notify">The notify function that is used on condition changes.</param>
        /// <param name="unregisterHandlers">Unregister functions that are returned by the condition types that need to unregister handlers in the future (must be removed from the notify when unregistering).</param>
        public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
        {
            // Each condition type decides what to subscribe to; handlers it adds to
            // unregisterHandlers must be removed again in Unregister.
            for (var i = 0; i < condition.Length; i++)
            {
                condition[i].settings.Register(call, notify, ref unregisterHandlers);
            }
        }

        /// <summary>
        /// Unregisters the condition settings of some custom data so onchange handlers no longer update states (e.g. variable updates, etc.).
        /// </summary>
        /// <param name="call">The data call of the user.</param>
        /// <param name="notify">The notify function that is used on condition changes.</param>
        /// <param name="unregisterHandlers">Unregister functions that are returned by the condition types that need to unregister handlers (must be removed from the notify).</param>
        public virtual void Unregister(DataCall call, Notify notify, List<VariableHandler> unregisterHandlers)
        {
            // Must get the same notify as Register, because delegate removal only takes off a
            // matching subscription.
            for (var i = 0; i < condition.Length; i++)
            {
                condition[i].settings.Unregister(call, notify);
            }
            // A null list is allowed for conditions that added no handlers.
            if (unregisterHandlers != null)
            {
                for (var i = 0; i < unregisterHandlers.Count; i++)
                {
                    // The notify is removed from each collected handler, but the list is not
                    // cleared; the caller owns it and must not reuse it unchanged.
                    unregisterHandlers[i].Changed -= notify;
                }
            }
        }
    }

    /// <summary>
    /// A base for settings that are used to check a condition when opening/jumping to a state (if parent UI can open).
    /// HUD state changes can be cancelled or redirected if conditions are not met.
    /// Every derived type can store the actual settings that can be serialized.
    /// </summary>
    public abstract class BaseHUDCondition : BaseTypeData
    {
        /// <summary>
        /// Checks if the condition is met.
        /// </summary>
        /// <param name="call">The call to the user.</param>
        /// <returns>True if condition is met.</returns>
        public abstract bool Check(DataCall call);

        /// <summary>
        /// Registers the condition type of some custom data so onchange handlers can be used to update the state (e.g. variable updates, etc.).
        /// </summary>
        /// <param name="call">The data call of the user.</param>
        /// <param name="notify">The notify function that is used on condition changes.</param>
        /// <param name="unregisterHandlers">Unregister functions that are returned by this condition type that need to unregister handlers in the future (must be removed from the notify when unregistering).</param>
        public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers) { }

        /// <summary>
        /// Unregisters the condition type of some custom data so onchange handlers no longer update the state (e.g. variable updates, etc.).
        /// </summary>
        /// <param name="call">The data call of the user.</param>
        /// <param name="notify">The notify function that is used on condition changes.</param>
        public virtual void Unregister(DataCall call, Notify notify) { }
    }

    /// <summary>
    /// The game state condition checks for game states.
    /// </summary>
    [EditorSettingInfo("Game State", "Check if game states are active or inactive.")]
    public class GameStateHUDCondition : BaseHUDCondition
    {
        /// <summary>
        /// The game states to check if they are active or not.
        /// </summary>
        public GameStateCondition gameStates = new GameStateCondition();

        /// <summary>
        /// Gets the name of the condition.
        /// </summary>
        /// <returns>The condition name.</returns>
        public override string ToString()
        {
            return "Game State";
        }

        /// <summary>
        /// Checks if the condition is met.
        /// </summary>
        /// <param name="call">The call to the user.</param>
        /// <returns>True if condition is met.</returns>
        public override bool Check(DataCall call)
        {
            // Check if the state conditions are met.
            return gameStates.Check();
        }

        /// <summary>
        /// Registers the condition type of some custom data so onchange handlers can be used to update the state (e.g. variable updates, etc.).
        /// </summary>
        /// <param name="call">The data call of the user.</param>
        /// <param name="notify">The notify function that is used on condition changes.</param>
        /// <param name="unregisterHandlers">Unregister functions that are returned by this condition type that need to unregister handlers in the future (must be removed from the notify when unregistering).</param>
        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
        {
            // Register game states.
            Maki.GameStates.Changed += notify;
        }

        /// <summary>
        /// Unregisters the condition type of some custom data so onchange handlers no longer update the state (e.g. variable updates, etc.).
        /// </summary>
        /// <param name="call">The data call of the user.</param>
        /// <param name="notify">The notify function that is used on condition changes.</param>
        public override void Unregister(DataCall call, Notify notify)
        {
            // Unregister game states.
            Maki.GameStates.Changed -= notify;
        }
    }

    /// <summary>
    /// A general template.
    /// Using a general condition template and forwarding the user and target of the UI box.
    /// </summary>
    [EditorSettingInfo("General Condition Template", "Check a general condition template.")]
    public class GeneralConditionTemplateHUDCondition : BaseHUDCondition
    {
        /// <summary>
        /// The general condition template asset that is used for condition checking.
        /// </summary>
        [EditorHelp("Template", "Select the general condition template that will be used.")]
        public AssetSelection<GeneralConditionTemplateAsset> template = new AssetSelection<GeneralConditionTemplateAsset>();
        /// <summary>
        /// The 'User Object'.
        /// The user of the HUD.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("User Object")]
        public GameObjectSelection userObject = new GameObjectSelection(GameObjectType.User);
        /// <summary>
        /// The 'Target Object'.
        /// The target used to access the current HUD.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Target Object")]
        public GameObjectSelection targetObject = new GameObjectSelection(GameObjectType.Target);

        /// <summary>
        /// Gets the name of the condition.
        /// </summary>
        /// <returns>The condition name.</returns>
        public override string ToString()
        {
            return "General Condition Template";
        }

        /// <summary>
        /// Checks if the condition is met.
        /// </summary>
        /// <param name="call">The call to the user.</param>
        /// <returns>True if condition is met.</returns>
        public override bool Check(DataCall call)
        {
            // Check if there is a template.
            if (template.StoredAsset != null)
            {
                // Check if all condition are met.
                var user = userObject.GetObject(call);
                // The user and target are resolved from the HUD's call and then passed as user and
                // target of a new call that keeps its variables, selected data and input ID.
                var target = targetObject.GetObject(call);
                // A missing template makes the condition fail, unlike an empty
                // HUDConditionSettings, which passes.
                return template.StoredAsset.Settings.Check(new DataCall(user, target, call.Variables, call.SelectedData, call.InputID));
            }
            // No condition template to check.
            return false;
        }

        /// <summary>
        /// Registers the condition type of some custom data so onchange handlers can be used to update the state (e.g. variable updates, etc.).
        /// </summary>
        /// <param name="call">The data call of the user.</param>
        /// <param name="notify">The notify function that is used on condition changes.</param>
        /// <param name="unregisterHandlers">Unregister functions that are returned by this condition type that need to unregister handlers in the future (must be removed from the notify when unregistering).</param>
        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
        {
            // Check if there is a template.
            if (template.StoredAsset != null)
            {
                // Register all conditions for updates.
                template.StoredAsset.Settings.condition.Register(call, notify, ref unregisterHandlers);
            }
        }

        /// <summary>
        /// Unregisters the condition type of some custom data so onchange handlers no longer update the state (e.g. variable updates, etc.).
        /// </summary>
        /// <param name="call">The data call of the user.</param>
        /// <param name="notify">The notify function that is used on condition changes.</param>
        public override void Unregister(DataCall call, Notify notify)
        {
            // Check if there is a template.
            if (template.StoredAsset != null)
            {
                // Unregister all conditions for updates.
                template.StoredAsset.Settings.condition.Unregister(call, notify);
            }
        }
    }
}
