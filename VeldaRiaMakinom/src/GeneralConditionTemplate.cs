/*
 * Holds a named, reusable set of general conditions and lets it be used as a single condition
 * elsewhere. The template condition builds a fresh data call with its own user and target objects
 * and checks the stored template asset against it. That call keeps the caller's variables,
 * selected data and input ID. Registration and handler queries go to the template's condition
 * setting. Two more condition types are defined: one looks for an active tagged machine with
 * matching tags, and one checks variable conditions and subscribes to the variable handlers they
 * use.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Condition template that can be used to check general conditions.
    /// </summary>
    [Serializable]
    public class GeneralConditionTemplate : BaseIndexData
    {
        /// <summary>
        /// Used as the editor name through EditorName.
        /// </summary>
        [EditorFoldout("Template Settings", "Define the name of this general condition template.", "")]
        [EditorEndFoldout]
        [EditorHelp("Name", "The name of the general condition template.", "")]
        [EditorWidth(true)]
        public string name = "";
        [EditorFoldout("Conditions", "Define the general conditions of this template.\n" +
            "You can use this template in other general conditions, e.g. in 'Game Object Manager' components.", "")]
        [EditorEndFoldout]
        public GeneralConditionSetting<GameObjectSelection> condition = new GeneralConditionSetting<GameObjectSelection>();

        public GeneralConditionTemplate() { }
        /// <summary>
        /// Passes the name to the base index data as well as storing it in the field.
        /// </summary>
        public GeneralConditionTemplate(string name) : base(name)
        {
            this.name = name;
        }

        /// <summary>
        /// Editor renaming reads and writes the name field directly.
        /// </summary>
        public override string EditorName
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Defers to the condition setting, so a template with no conditions is valid.
        /// </summary>
        public bool Check(DataCall call)
        {
            return condition.Check(call);
        }
    }

    [Serializable]
    [EditorSettingInfo("General Condition Template", "Check a general condition template.")]
    public class GeneralConditionTemplateGeneralCondition<T> : BaseGeneralCondition<T> where T : IObjectSelection, new()
    {
        /// <summary>
        /// Check and the registration methods do nothing useful until an asset is stored here;
        /// without one, Check is false.
        /// </summary>
        [EditorHelp("Template", "Select the general condition template that will be used.")]
        public AssetSelection<GeneralConditionTemplateAsset> template = new AssetSelection<GeneralConditionTemplateAsset>();
        /// <summary>
        /// userObject and targetObject are resolved against the incoming call and become the user
        /// and target of the call the template sees.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("User Object")]
        public T userObject = new T();
        [EditorSeparator]
        [EditorTitleLabel("Target Object")]
        public T targetObject = new T();

        public GeneralConditionTemplateGeneralCondition() { }

        public override string ToString()
        {
            return "Template (" + template.ToString() + ")";
        }

        /// <summary>
        /// The template is checked with the objects chosen here as user and target. Variables,
        /// selected data and input ID come from the outer call.
        /// </summary>
        public override bool Check(IDataCall call)
        {
            if (template.StoredAsset != null)
            {
              return template.StoredAsset.Settings.Check(new DataCall(userObject.GetObject(call),
                                                                      targetObject.GetObject(call),
                                                                      call.Variables,
                                                                      call.SelectedData,
                                                                      call.InputID));  
            }
            return false;
        }
        /// <summary>
        /// Registration and handler lookup get the outer call itself, not the rebuilt call that
        /// Check uses.
        /// </summary>
        public override void Register(IDataCall call, Notify notify, ref System.Collections.Generic.List<VariableHandler> unregisterHandlers)
        {
            if (template.StoredAsset != null) { template.StoredAsset.Settings.condition.Register(call, notify, ref unregisterHandlers); }
        }
        public override void Unregister(IDataCall call, Notify notify)
        {
            if (template.StoredAsset != null) { template.StoredAsset.Settings.condition.Unregister(call, notify); }
        }
        public override void GetUsedHandlers(ref System.Collections.Generic.List<VariableHandler> list, IDataCall call)
        {
            if (template.StoredAsset != null) { template.StoredAsset.Settings.condition.GetUsedHandlers(ref list, call); }
        }
    }

    [Serializable]
    [EditorSettingInfo("Has Tagged Machine", "Checks if a game object has a tagged machine with defined tags.")]
    public class HasTaggedMachineGeneralCondition<T> : BaseGeneralCondition<T> where T : IObjectSelection, new()
    {
        public T usedObject = new T();
        [EditorSeparator]
        [EditorTitleLabel("Tag Settings")]
        [EditorHelp("Needed Tags", "Either all or only one of the tags must match.", "")]
        public Needed neededTags = Needed.One;
        [EditorArray("Add Tag", "Adds a tag that will be checked.", "",
            "Remove", "Removes this tag.", "", isHorizontal = true)]
        [EditorHelp("Tag", "Define the tag that will be checked.", "")]
        public string[] tag = new string[0];

        public HasTaggedMachineGeneralCondition() { }

        public override string ToString()
        {
            return "Has Tagged Machine";
        }
        /// <summary>
        /// GetComponentsInChildren includes the object itself as well as its children. Inactive or
        /// disabled machines are skipped, and the first machine whose start settings match tag
        /// under neededTags makes the condition true. A null object gives false.
        /// </summary>
        public override bool Check(IDataCall call)
        {
            GameObject o = usedObject.GetObject(call);
            if (o != null)
            {
                var machines = o.GetComponentsInChildren<Makinom.Components.TaggedMachineComponent>();
                for (int i = 0; i < machines.Length; i++)
                {
                    if (machines[i] != null && machines[i].isActiveAndEnabled &&
                        machines[i].settings.startSetting.CheckTags(tag, neededTags)) { return true; }
                }
            }
            return false;
        }
    }

    [Serializable]
    [EditorSettingInfo("Variable", "Check variable conditions.")]
    public class VariableGeneralCondition<T> : BaseGeneralCondition<T> where T : IObjectSelection, new()
    {
        public VariableCondition<T> variableCondition = new VariableCondition<T>();

        public VariableGeneralCondition() { }

        public override string ToString()
        {
            return "Variable";
        }

        public override bool Check(IDataCall call)
        {
            return variableCondition.CheckVariables(call);
        }
        /// <summary>
        /// Gathers the used handlers into a temporary pooled list. notify is subscribed once to
        /// each handler not already in unregisterHandlers, and that handler is recorded so
        /// GeneralConditionSetting.Unregister can remove it. unregisterHandlers is taken from the
        /// pool only when there is something to add. The temporary list then goes back to the pool.
        /// </summary>
        public override void Register(IDataCall call, Notify notify, ref System.Collections.Generic.List<VariableHandler> unregisterHandlers)
        {
            if (variableCondition.Has)
            {
                var list = Maki.Pooling.VariableHandlerLists.Get();
                variableCondition.GetUsedHandlers(ref list, call);
                if (list.Count > 0)
                {
                    if (unregisterHandlers == null) { unregisterHandlers = Maki.Pooling.VariableHandlerLists.Get(); }
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (!unregisterHandlers.Contains(list[i]))
                        {
                            list[i].Changed += notify;
                            unregisterHandlers.Add(list[i]);
                        }
                    }
                }
                Maki.Pooling.VariableHandlerLists.Add(list);
            }
        }
        public override void GetUsedHandlers(ref System.Collections.Generic.List<VariableHandler> list, IDataCall call)
        {
            variableCondition.GetUsedHandlers(ref list, call);
        }
    }
}
