/*
 * Component condition that evaluates a selected general condition template, using user and target
 * objects resolved from the incoming call.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("General Condition Template", "Check a general condition template.")]
    public class GeneralConditionTemplateComponentCondition : BaseComponentCondition
    {
        [EditorHelp("Template", "Select the general condition template that will be used.")]
        public AssetSelection<GeneralConditionTemplateAsset> template = new AssetSelection<GeneralConditionTemplateAsset>();
        
        [EditorSeparator, EditorTitleLabel("User Object")]
        public GameObjectSelection userObject = new GameObjectSelection(GameObjectType.User);
        [EditorSeparator, EditorTitleLabel("Target Object")]
        public GameObjectSelection targetObject = new GameObjectSelection(GameObjectType.Target);

        public override string ToString()
        {
            return "General Condition Template";
        }

        public override bool Check(DataCall call)
        {
            // Builds a fresh DataCall that keeps the call's variables, selected data and input ID
            // but swaps in the selected user and target objects. If no template asset is stored,
            // the check fails.
            if(template.StoredAsset != null)
                return template.StoredAsset.Settings.Check(new DataCall(userObject.GetObject(call), targetObject.GetObject(call), call.Variables, call.SelectedData, call.InputID));
            return false;
        }
    }
}
