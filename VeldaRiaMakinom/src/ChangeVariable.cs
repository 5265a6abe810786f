/*
 * Applies a variable change either through one embedded change definition or through a selected
 * template asset, depending on changeType. In template mode, the user and target objects are
 * resolved against the incoming call and packed, along with its variables, selected data and input
 * ID, into a new call for the template's settings. ToString gives an editor label for whichever
 * mode is active, and GetFoldoutInfo reuses that label.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;


namespace VeldaRia.Makinom
{
    public class ChangeVariable<T> : BaseData, IFoldoutInfo where T : IObjectSelection, new()
    {
        [EditorSeparator]

        [EditorCondition("changeType", VariableChangeType.Variable)]
        [EditorEndCondition]
        [EditorAutoInit]
        public ChangeVariableBase<T> variable;

        [EditorHelp("Template", "Select the variable change template that will be used.", "")]
        [EditorCondition("changeType", VariableChangeType.Template)]
        [EditorAutoInit]
        public AssetSelection<VariableChangeTemplateAsset> template;


        [EditorSeparator]

        [EditorTitleLabel("User Object")]
        [EditorAutoInit]
        public T userObject;


        [EditorSeparator]

        [EditorTitleLabel("Target Object")]
        [EditorEndCondition]
        [EditorAutoInit]
        public T targetObject;


        [EditorHelp("Change Type", "Select what will be changed:\n" +
            "- Variable: A single variable will be changed.\n" +
            "- Template: A variable change template will be used.", "")]

        public VariableChangeType changeType = VariableChangeType.Variable;

        #region Methods
        /// <summary>
        /// In Variable mode the caller's call is forwarded unchanged, so userObject and
        /// targetObject play no part. In Template mode, if no asset is selected, nothing runs and
        /// handlers is left as it was.
        /// </summary>
        public void Change(IDataCall call, ref List<VariableHandler> handlers)
        {
            if (changeType == VariableChangeType.Variable)
            {
                variable.Change(call, ref handlers);
            }
            else if (VariableChangeType.Template == changeType)
            {
                var asset = (VariableChangeTemplateAsset)template;
                if (asset != null)
                {
                    // The template acts on the resolved user and target objects rather than on the
                    // caller's own.
                    asset.Settings.Change(new DataCall(userObject.GetObject(call), targetObject.GetObject(call), call.Variables, call.SelectedData, call.InputID), ref handlers);
                }
            }
        }
        #endregion

        #region Override Methods
        public override string ToString()
        {
            if (changeType == VariableChangeType.Variable)
            {
                // A null selection gives an empty label rather than throwing.
                return variable != null ? variable.ToString() : "";
            }
            else if (VariableChangeType.Template == changeType)
            {
                return template != null ? template.ToString() : "";
            }

            // Any changeType other than Variable or Template gives an empty label.
            return "";
        }
        #endregion

        #region IFoldoutInfo Methods
        public virtual string GetFoldoutInfo()
        {
            return this.ToString();
        }
        #endregion
    }
}
