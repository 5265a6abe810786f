/*
 * Defines pluggable condition types that are checked against a data call, plus containers that
 * hold and combine them. Each condition implements Check. It can also subscribe a notify callback
 * to the state it depends on through Register and release it through Unregister. GeneralCondition
 * holds one condition and rebuilds it when its stored type name changes, carrying the existing
 * data across. GeneralConditionSetting evaluates an array of these with all-or-one logic and
 * passes registration calls on to each condition.
 */
using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// The base Register, Unregister and GetUsedHandlers do nothing. A condition that doesn't
    /// depend on changing state only needs to override Check.
    /// </summary>
    public abstract class BaseGeneralCondition : BaseTypeData
    {
        public abstract bool Check(IDataCall call);
        public virtual void Register(IDataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers) { }
        public virtual void Unregister(IDataCall call, Notify notify) { }
        public virtual void GetUsedHandlers(ref List<VariableHandler> list, IDataCall call) { }
    }

    /// <summary>
    /// T is the object selection type used by the fields of derived conditions. GeneralCondition
    /// closes the stored condition type over it with MakeGenericType.
    /// </summary>
    public abstract class BaseGeneralCondition<T> : BaseGeneralCondition where T : IObjectSelection, new() { }

    [Serializable]
    [EditorSettingInfo("Chance", "The condition is valid based on a defined chance.")]
    public class ChanceGeneralCondition<T> : BaseGeneralCondition<T> where T : IObjectSelection, new()
    {
        [EditorHelp("Chance", "The chance this condition will be valid.")]
        public FloatValue<T> value = new FloatValue<T>();

        public ChanceGeneralCondition() { }

        public override string ToString()
        {
            return "Chance";
        }

        /// <summary>
        /// The chance value is resolved per call and handed to the game settings' random check, so
        /// repeated calls can give different results.
        /// </summary>
        public override bool Check(IDataCall call)
        {
            return Maki.GameSettings.CheckRandom(value.GetValue(call));
        }
    }

    [Serializable]
    [EditorSettingInfo("Check Value", "Compares a value with a different value.")]
    public class CheckValueGeneralCondition<T> : BaseGeneralCondition<T> where T : IObjectSelection, new()
    {
        [EditorHelp("Value", "The value that will be checked.")]
        public FloatValue<T> value = new FloatValue<T>();
        [EditorSeparator]
        [EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than a defined value.\n" +
            "Range inclusive checks if the value is between two defined values, including the values.\n" +
            "Range exclusive checks if the value is between two defined values, excluding the values.\n" +
            "Approximately checks if the value is similar to the defined value.")]
        public ValueCheck<T> check = new ValueCheck<T>();

        public CheckValueGeneralCondition() { }

        public override string ToString()
        {
            return "Check Value";
        }

        /// <summary>
        /// Resolves the value, then lets ValueCheck compare it, passing the call so the
        /// comparison's own values resolve against it.
        /// </summary>
        public override bool Check(IDataCall call)
        {
            return check.Check(value.GetValue(call), call);
        }
    }

    [Serializable]
    [EditorSettingInfo("Game State", "Check if game states are active or inactive.")]
    public class GameStateGeneralCondition<T> : BaseGeneralCondition<T> where T : IObjectSelection, new()
    {
        public GameStateCondition gameStates = new GameStateCondition();

        public GameStateGeneralCondition() { }

        public override string ToString()
        {
            return "Game State";
        }

        public override bool Check(IDataCall call)
        {
            // Ignores the call; the result depends only on the global game state check.
            return gameStates.Check();
        }
        /// <summary>
        /// Subscribes notify directly to the game state Changed event and adds nothing to
        /// unregisterHandlers. Only Unregister removes it.
        /// </summary>
        public override void Register(IDataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
        {
            Maki.GameStates.Changed += notify;
        }
        public override void Unregister(IDataCall call, Notify notify)
        {
            Maki.GameStates.Changed -= notify;
        }
    }

    [Serializable]
    public class GeneralCondition<T> : BaseData, IFoldoutInfo where T : IObjectSelection, new()
    {
        /// <summary>
        /// Generic type name of the chosen condition. EditorAutoSetup compares it with settings and
        /// rebuilds settings on a mismatch.
        /// </summary>
        [EditorInfo(settingBaseType = typeof(BaseGeneralCondition), settingAutoSetup = "settings")]
        [EditorHelp("Condition Type", "Select the condition that will be checked:", "")]
        public string type = "";

        [EditorSeparator]
        public BaseGeneralCondition<T> settings = new VariableGeneralCondition<T>();

        /// <summary>
        /// Keeps type in step with the default Variable condition.
        /// </summary>
        public GeneralCondition()
        {
            type = settings.GetGenericTypeName();
        }
        /// <summary>
        /// Sets the type name first, then builds the matching settings instance through
        /// EditorAutoSetup.
        /// </summary>
        public GeneralCondition(Type settingsType)
        {
            type = ReflectionTypeHandler.GetGenericTypeName(settingsType);
            EditorAutoSetup("settings");
        }

        public virtual string GetFoldoutInfo()
        {
            return settings.ToString();
        }

        /// <summary>
        /// When settings no longer match type, the current data is read out and a new instance of
        /// the named condition, closed over T, is created with that data applied. If the name
        /// doesn't resolve, or the instance isn't a BaseGeneralCondition&lt;T&gt;, a Variable
        /// condition is used instead and type is rewritten to match.
        /// </summary>
        public override void EditorAutoSetup(string fieldName)
        {
            if (!settings.IsType(type))
            {
                DataObject data = settings.GetData();
                Type baseType = ReflectionTypeHandler.Instance.GetType(type, typeof(BaseGeneralCondition));
                if (baseType != null)
                {
                    object newSettings = ReflectionTypeHandler.Instance.CreateInstance(baseType.MakeGenericType(typeof(T)));
                    if (newSettings is BaseGeneralCondition<T>)
                    {
                        settings = (BaseGeneralCondition<T>)newSettings;
                        settings.SetData(data);
                    }
                    else
                    {
                        settings = new VariableGeneralCondition<T>();
                        settings.SetData(data);
                        type = settings.GetGenericTypeName();
                    }
                }
                else
                {
                    settings = new VariableGeneralCondition<T>();
                    settings.SetData(data);
                    type = settings.GetGenericTypeName();
                }
            }
        }
    }

    [Serializable]
    public class GeneralConditionSetting<T> : BaseData where T : IObjectSelection, new()
    {
        [EditorHelp("Needed", "Either all or just one of the conditions needs to be valid.", "")]
        public Needed needed = Needed.All;
        [EditorArray("Add Condition", "Adds a new condition.", "",
            "Remove", "Removes the condition.", "", isMove = true, isCopy = true,
            foldout = true, foldoutText = new string[] { "Condition", "Define the condition that must be valid.", "" })]
        public GeneralCondition<T>[] condition = new GeneralCondition<T>[0];

        public GeneralConditionSetting() { }

        public bool Has { get { return condition.Length > 0; } }

        /// <summary>
        /// An empty array counts as valid. With All, the first failing condition returns false;
        /// with One, the first passing condition returns true, so later conditions aren't
        /// evaluated. Example: One with results false, true returns true at the second element.
        /// Reaching the end means All passed or no condition passed for One.
        /// </summary>
        public bool Check(IDataCall call)
        {
            if (condition.Length > 0)
            {
                for (int i = 0; i < condition.Length; i++)
                {
                    var c = condition[i];
                    if (c.settings.Check(call))
                    {
                        if (Needed.One == needed) { return true; }
                    }
                    else if (needed == Needed.All) { return false; }
                }

                if (needed == Needed.All) { return true; }
                else { return false; }
            }
            return true;
        }
        
        /// <summary>
        /// Each condition may add handlers to unregisterHandlers, and the list may be created along
        /// the way, hence ref.
        /// </summary>
        public virtual void Register(IDataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
        {
            for (int i = 0; i < condition.Length; i++)
            {
                condition[i].settings.Register(call, notify, ref unregisterHandlers);
            }
        }
        /// <summary>
        /// Besides asking each condition to unregister, removes notify from every handler collected
        /// during Register.
        /// </summary>
        public virtual void Unregister(IDataCall call, Notify notify, List<VariableHandler> unregisterHandlers)
        {
            for (int i = 0; i < condition.Length; i++)
            {
                condition[i].settings.Unregister(call, notify);
            }
            if (unregisterHandlers != null)
            {
                for (int i = 0; i < unregisterHandlers.Count; i++)
                {
                    unregisterHandlers[i].Changed -= notify;
                }
            }
        }
        /// <summary>
        /// Only asks each condition to unregister. Handlers collected into a list during Register
        /// keep the subscription.
        /// </summary>
        public virtual void Unregister(IDataCall call, Notify notify)
        {
            for (int i = 0; i < condition.Length; i++)
            {
                condition[i].settings.Unregister(call, notify);
            }
        }
        public void GetUsedHandlers(ref List<VariableHandler> list, IDataCall call)
        {
            for (int i = 0; i < condition.Length; i++)
            {
                condition[i].settings.GetUsedHandlers(ref list, call);
            }
        }
    }
}
