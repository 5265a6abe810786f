/*
 * Holds one component condition: a type name picks the condition class, settings holds its data,
 * and autoCheck decides which kinds of check may use it. EditorAutoSetup keeps type and settings
 * in step, and callers ask CanCheck before Check.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
    public class ComponentCondition : BaseData, IFoldoutInfo
    {
        [EditorHelp("Condition Type", "Select the condition that will be checked:", "")]
        [EditorInfo(settingBaseType = typeof(BaseComponentCondition), settingAutoSetup = "settings")]
        public string type = typeof(VariableComponentCondition).ToString();

        [EditorHelp("Check On", "Select for which checks this condition is used:\n- Always: Auto checks and start checks.\n- Auto: Auto checks only.\n- Start: Start checks only.\n- Never: Never checked, disables the condition.", "")]
        public AutoCheckType autoCheck = AutoCheckType.Always;

        [EditorSeparator]
        public BaseComponentCondition settings = new VariableComponentCondition();

        public virtual string GetFoldoutInfo()
        {
            return settings.ToString();
        }

        public override void EditorAutoSetup(string fieldName)
        {
            if("settings" == fieldName)
            {
                // Runs only when the chosen type name no longer matches the live settings object.
                // The old data is read before the swap and written into the new instance.
                if(!settings.IsType(type))
                {
                    DataObject data = settings.GetData();
                    object obj = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseComponentCondition));

                    if(obj is BaseComponentCondition)
                    {
                        settings = (BaseComponentCondition)obj;
                        settings.SetData(data);
                    }
                    else
                    {
                        settings = new VariableComponentCondition();
                        settings.SetData(data);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }

        public bool CanCheck(bool isAutoCheck)
        {
            // Always passes both kinds, Auto only auto checks, Start only start checks, Never
            // neither; e.g. Start with isAutoCheck = true gives false.
            if (isAutoCheck)
                return AutoCheckType.Always == autoCheck || AutoCheckType.Auto == autoCheck;
            else
                return AutoCheckType.Always == autoCheck || AutoCheckType.Start == autoCheck;
        }

        public bool Check(DataCall call)
        {
            return settings.Check(call);
        }
    }
}
