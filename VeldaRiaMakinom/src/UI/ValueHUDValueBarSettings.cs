using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Displays a defined value.
    /// </summary>
    [EditorSettingInfo("Value", "Displays a defined value.")]
    public class ValueHUDValueBarSettings : BaseHUDValueBarType, IHUDValueBarSettings
    {
        /// <summary>
        /// The displayed value.
        /// </summary>
        [EditorHelp("Display Value", "The displayed value of the bar.", ""),
         EditorCondition("useDisplayValue", true),
         EditorEndCondition]
        [EditorAutoInit()]
        public FloatValue<GameObjectSelection> displayValue;
        /// <summary>
        /// The current value.
        /// </summary>
        [EditorHelp("Value", "The current value the bar represents.", "")]
        public FloatValue<GameObjectSelection> value = new FloatValue<GameObjectSelection>();
        /// <summary>
        /// True if displayed value is different to the current value stored in this value bar (otherwise the displayed value is the same as value).
        /// </summary>
        [EditorHelp("Use Display Value", "Use a different value as displayed value.\nThis allows displaying positive and negative changes to the actual value ('Value' setting).", ""),
         EditorSeparator]
        public bool useDisplayValue = false;
        /// <summary>
        /// The minimum value (storage lower limit).
        /// </summary>
        [EditorHelp("Minimum Value", "The minimum value (lower limit) of the value bar.", ""),
         EditorSeparator]
        public FloatValue<GameObjectSelection> minValue = new FloatValue<GameObjectSelection>();
        /// <summary>
        /// The maximum value (storage upper limit).
        /// </summary>
        [EditorHelp("Maximum Value", "The maximum value (upper limit) of the value bar.", ""),
         EditorSeparator]
        public FloatValue<GameObjectSelection> maxValue = new FloatValue<GameObjectSelection>();

        /// <summary>
        /// Updates the value bar.
        /// </summary>
        /// <param name="valueBar">The value bar.</param>
        /// <param name="call">Data call additional information.</param>
        /// <returns>True if the value bar was updated, false if not.</returns>
        public override bool Update(IHUDValueBar valueBar, DataCall call)
        {
            float value = this.value.GetValue(call);
            // The displayed value is read only when enabled, because displayValue is only set up
            // by the editor at that point.
            valueBar.UpdateContent(call, value, useDisplayValue == true ? this.displayValue.GetValue(call) : value, this.minValue.GetValue(call), this.maxValue.GetValue(call));
            return true;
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
        public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
        {
            value = this.value.GetValue(call);
            displayedValue = useDisplayValue == true ? this.displayValue.GetValue(call) : value;
            minValue = this.minValue.GetValue(call);
            maxValue = this.maxValue.GetValue(call);
            return true;
        }

        /// <summary>
        /// Registers a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">The notify that will be called.</param>
        /// <param name="handlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
        {
            if (handlers == null)
            {
                // The list is created here and handed back through the ref parameter so Unregister
                // can later remove the notify from the same handlers.
                handlers = Maki.Pooling.VariableHandlerLists.Get();
            }
            this.value.GetUsedHandlers(ref handlers, call);
            if (useDisplayValue == true)
            {
                this.displayValue.GetUsedHandlers(ref handlers, call);
            }
            this.minValue.GetUsedHandlers(ref handlers, call);
            this.maxValue.GetUsedHandlers(ref handlers, call);
            // This loop subscribes every handler in the list, including any the caller had already
            // added, so a shared handler may get the notify more than once.
            for (int i = 0; i < handlers.Count; i++)
            {
                handlers[i].Changed += notify;
            }
        }

        /// <summary>
        /// Unregisters a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">The notify that will be called.</param>
        /// <param name="handlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
        {
            // The list is neither cleared nor returned to the pool; the caller keeps ownership.
            if (handlers != null)
            {
                for (int i = 0; i < handlers.Count; i++)
                {
                    handlers[i].Changed -= notify;
                }
            }
        }
    }
}
