/*
 * Wraps one selectable machine start trigger. The type string names a BaseNotifyMachineStart
 * subclass, and settings holds an instance of it, defaulting to the global variable change
 * trigger. EditorAutoSetup swaps the instance when the editor selects a different type and hands
 * over the old data.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    public class NotifyMachineStart : BaseData
    {
        [EditorHelp("Started By", "Select the action that will start the machine:")]
        [EditorInfo(settingBaseType = typeof(BaseNotifyMachineStart), settingAutoSetup = "settings")]
        public string type = typeof(GlobalVariableChangeNotifyMachineStart).ToString();
        [EditorSeparator]
        public BaseNotifyMachineStart settings = new GlobalVariableChangeNotifyMachineStart();

        public override void EditorAutoSetup(string fieldName)
        {
            if("settings" == fieldName)
            {
                // Rebuilds only on a mismatch between settings and type. The old instance is
                // dropped together with any handler fields it holds.
                if(!settings.IsType(type))
                {
                    DataObject data = settings.GetData();
                    object objSettings = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseNotifyMachineStart));
                    if(objSettings is BaseNotifyMachineStart)
                    {
                        settings = (BaseNotifyMachineStart)objSettings;
                        settings.SetData(data);
                    }
                    else
                    {
                        // If type cannot be created as a BaseNotifyMachineStart, this falls back
                        // to the global variable trigger and resets type to match it.
                        settings = new GlobalVariableChangeNotifyMachineStart();
                        settings.SetData(data);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }
    }
}
