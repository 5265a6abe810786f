using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The type of value bars.
    /// </summary>
    public class HUDValueBarSettings : BaseData, IHUDValueBarSettings
    {
        /// <summary>
        /// The type of this value bar.
        /// </summary>
        [EditorHelp("Value Type", "Select which value will be displayed by the value bar:", ""),
         EditorInfo(settingBaseType = typeof(BaseHUDValueBarType), settingAutoSetup = "settings")]
        public string type = typeof(ValueHUDValueBarSettings).ToString();
        /// <summary>
        /// The value bar of the defined type.
        /// </summary>
        public BaseHUDValueBarType settings = new ValueHUDValueBarSettings();

        /// <summary>
        /// Auto setup for 'settings' to set suitable type.
        /// </summary>
        /// <param name="fieldName">The field name to auto setup.</param>
        public override void EditorAutoSetup(string fieldName)
        {
            if ("settings" == fieldName)
            {
                if (settings.IsType(type) == false)
                {
                    DataObject data = settings.GetData();
                    object newSetting = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseHUDValueBarType));
                    if (newSetting is BaseHUDValueBarType)
                    {
                        settings = (BaseHUDValueBarType)newSetting;
                        settings.SetData(data);
                    }
                    else
                    {
                        settings = new ValueHUDValueBarSettings();
                        settings.SetData(data);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the data of this object.
        /// </summary>
        /// <param name="data">The data of this object.</param>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // Data without a type entry is read as a Value bar, and the whole data object becomes
            // its settings.
            if(data.Contains<string>("type") == false)
            {
                //set data sets the settings's values only, type must be determined from data
                settings = new ValueHUDValueBarSettings();
                settings.SetData(data);
                type = settings.GetType().ToString();
            }
        }

        /// <summary>
        /// Updates the value bar.
        /// </summary>
        /// <param name="valueBar">The value bar.</param>
        /// <param name="call">Data call additional information.</param>
        /// <returns>True if the value bar was updated, false if not.</returns>
        public virtual bool Update(IHUDValueBar valueBar, DataCall call)
        {
            // All value bar calls pass straight through to the selected type.
            return settings.Update(valueBar, call);
        }

        /// <summary>
        /// Gets the current values.
        /// </summary>
        /// <param name="call">The calling data.</param>
        /// <param name="value">The current value.</param>
        /// <param name="displayedValue">The displayed value.</param>
        /// <param name="minValue">The minimum value that can be displayed.</param>
        /// <param name="maxValue">The maximum value that can be displayed.</param>
        /// <returns>Return true, if there is a value for this type, false if no value exists.</returns>
        public virtual bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
        {
            return settings.GetValues(call, ref value, ref displayedValue, ref minValue, ref maxValue);
        }

        /// <summary>
        /// Registers a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">The notify that will be called.</param>
        /// <param name="handlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
        {
            settings.Register(call, notify, ref handlers);
        }

        /// <summary>
        /// Unregisters a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">The notify that will be called.</param>
        /// <param name="handlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public virtual void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
        {
            settings.Unregister(call, notify, ref handlers);
        }
    }
}
