/*
 * Wraps one selectable drop check. The type string names the chosen BaseDropCondition subclass,
 * settings holds an instance of it, and Check forwards to that instance. When the editor picks a
 * different type, EditorAutoSetup builds a new instance and hands it the old instance's data.
 */
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.Makinom
{
    public class DropCondition : BaseData
    {
        [EditorHelp("Drop Check", "Select the check that will be performed on the dropped content:")]
        [EditorInfo(settingBaseType = typeof(BaseDropCondition), settingAutoSetup = "settings")]
        public string type = typeof(ContentDropCondition).ToString();

        public BaseDropCondition settings = new ContentDropCondition();

        public override void EditorAutoSetup(string fieldName)
        {
            if("settings" == fieldName)
            {
                // Rebuilds only when the instance no longer matches type, so repeated calls leave
                // a matching instance alone.
                if(!settings.IsType(type))
                {
                    // The data is read before settings is replaced, so it can be handed to the new
                    // instance.
                    DataObject data = settings.GetData();
                    object objSettings = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseDropCondition));
                    if(objSettings is BaseDropCondition)
                    {
                        settings = (BaseDropCondition)objSettings;
                        settings.SetData(data);
                    }
                    else
                    {
                        // If type cannot be created as a BaseDropCondition, this falls back to the
                        // content check and rewrites type to match, keeping the string and the
                        // instance in step.
                        settings = new ContentDropCondition();
                        settings.SetData(data);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }

        public virtual bool Check(IDataCall call, DragInfo drag)
        {
            return settings.Check(call, drag);
        }
    }
}
